/*
 * Drives the text watermark editor with commands that insert strings at the caret, open colour
 * dialogs for text, shadow, background and border, set alignment, and open the tags menu and the
 * border-detail window. Most state lives in the TextWatermarkModel held in Model, and the border
 * and padding properties forward to it. The public constructor first runs the protected one, which
 * builds every command, and then attaches the model and the caller's change handler. CaretIndex
 * decides where inserted text goes. Padding is checked against 0–100 through IDataErrorInfo.
 */
namespace iWatermarkProWinApp.ViewModels {
    using iWatermarkProWinApp.Models;
    using iWatermarkProWinApp.Views;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    public class TextWatermarkViewModel : WatermarkBaseViewModel, IBorderDetailViewModel, IBorderDetailModel, IDataErrorInfo {

        #region Fields
        /// <summary>
        /// Insertion point within WatermarkText; ExecuteAddNewString inserts there and then moves
        /// it past the inserted string.
        /// </summary>
        private int _caretIndex;
        /// <summary>
        /// Menu obtained from the TextTagsContextMenu singleton; ExecuteAddTags sets its
        /// DataContext before opening it.
        /// </summary>
        private ContextMenu _tagsContextMenu;
        #endregion Fields

        #region ICommands
        private ICommand _addNewLineCommand;
        private ICommand _addCopyrightCommand;
        private ICommand _addTrademarkCommand;
        private ICommand _addDotCommand;
        private ICommand _addTagsCommand;
        private ICommand _textColorCommand;
        private ICommand _dropShadowColorCommand;
        private ICommand _directionCommand;
        private ICommand _borderDetailsCommand;
        private ICommand _alignLeftCommand;
        private ICommand _alignCenterCommand;
        private ICommand _alignRightCommand;
        private ICommand _tagsMenuItemCommand;
        private ICommand _backgroundColorCommand;
        private ICommand _borderColorCommand;
        private ICommand _closeCommand;
        #endregion
               
        /// <summary>
        /// Raises a change notification only when the value actually differs, so the view can keep
        /// it bound two-way.
        /// </summary>
        public int CaretIndex { get => _caretIndex; set { if (_caretIndex == value) { return; } _caretIndex = value; OnPropertyChanged("CaretIndex"); } }

        public ContextMenu TagsContextMenu { get => _tagsContextMenu; set { if (Equals(_tagsContextMenu, value)) { return; } _tagsContextMenu = value; OnPropertyChanged("TagsContextMenu"); } }

        public ICommand AddNewLineCommand { get => _addNewLineCommand; set { if (Equals(_addNewLineCommand, value)) { return; } _addNewLineCommand = value; OnPropertyChanged("AddNewLineCommand"); } }
        public ICommand AddCopyrightCommand { get => _addCopyrightCommand; set { if (Equals(_addCopyrightCommand, value)) { return; } _addCopyrightCommand = value; OnPropertyChanged("AddCopyrightCommand"); } }
        public ICommand AddTrademarkCommand { get => _addTrademarkCommand; set { if (Equals(_addTrademarkCommand, value)) { return; } _addTrademarkCommand = value; OnPropertyChanged("AddTrademarkCommand"); } }
        public ICommand AddDotCommand { get => _addDotCommand; set { if (Equals(_addDotCommand, value)) { return; } _addDotCommand = value; OnPropertyChanged("AddDotCommand"); } }
        public ICommand AddTagsCommand { get => _addTagsCommand; set { if (Equals(_addTagsCommand, value)) { return; } _addTagsCommand = value; OnPropertyChanged("AddTagsCommand"); } }

        public ICommand TextColorCommand { get => _textColorCommand; set { if (Equals(_textColorCommand, value)) { return; } _textColorCommand = value; OnPropertyChanged("TextColorCommand"); } }
        public ICommand DropShadowColorCommand { get => _dropShadowColorCommand; set { if (Equals(_dropShadowColorCommand, value)) { return; } _dropShadowColorCommand = value; OnPropertyChanged("DropShadowColorCommand"); } }
        public ICommand DirectionCommand { get => _directionCommand; set { if (Equals(_directionCommand, value)) { return; } _directionCommand = value; OnPropertyChanged("DirectionCommand"); } }
        public ICommand BorderDetailsCommand { get => _borderDetailsCommand; set { if (Equals(_borderDetailsCommand, value)) { return; } _borderDetailsCommand = value; OnPropertyChanged("BorderDetailsCommand"); } }
        public ICommand AlignLeftCommand { get => _alignLeftCommand; set { if (Equals(_alignLeftCommand, value)) { return; } _alignLeftCommand = value; OnPropertyChanged("AlignLeftCommand"); } }
        public ICommand AlignCenterCommand { get => _alignCenterCommand; set { if (Equals(_alignCenterCommand, value)) { return; } _alignCenterCommand = value; OnPropertyChanged("AlignCenterCommand"); } }
        public ICommand AlignRightCommand { get => _alignRightCommand; set { if (Equals(_alignRightCommand, value)) { return; } _alignRightCommand = value; OnPropertyChanged("AlignRightCommand"); } }
        public ICommand TagsMenuItemCommand { get => _tagsMenuItemCommand; set { if (Equals(_tagsMenuItemCommand, value)) { return; } _tagsMenuItemCommand = value; OnPropertyChanged("TagsMenuItemCommand"); } }

        /// <summary>
        /// These properties read and write through a cast to TextWatermarkModel, so with any other
        /// model the cast gives null and the access throws NullReferenceException. Each setter
        /// compares with the current model value first, so writing the same value raises nothing,
        /// and otherwise it raises a notification under the view model's own name.
        /// </summary>
        public Brush BackgroundColor { get => (this.Model as TextWatermarkModel).BackgroundColor; set { if (Equals(BackgroundColor, value)) { return; } (this.Model as TextWatermarkModel).BackgroundColor = value; OnPropertyChanged("BackgroundColor"); } }
        public Brush BorderColor { get => (this.Model as TextWatermarkModel).BorderColor; set { if (Equals(BorderColor, value)) { return; } (this.Model as TextWatermarkModel).BorderColor = value; OnPropertyChanged("BorderColor"); } }
        public int BorderCornerRadius { get => (this.Model as TextWatermarkModel).BorderCornerRadius; set { if (BorderCornerRadius == value) { return; } (this.Model as TextWatermarkModel).BorderCornerRadius = value; OnPropertyChanged("BorderCornerRadius"); } }
        public int BorderThickness { get => (this.Model as TextWatermarkModel).BorderThickness; set { if (BorderThickness == value) { return; } (this.Model as TextWatermarkModel).BorderThickness = value; OnPropertyChanged("BorderThickness"); } }
        /// <summary>
        /// The value is stored as given, with no clamping; out-of-range padding is only reported by
        /// the indexer further down.
        /// </summary>
        public int Padding { get => (this.Model as TextWatermarkModel).Padding; set { if (Padding == value) { return; } (this.Model as TextWatermarkModel).Padding = value; OnPropertyChanged("Padding"); } }
        public bool IsPixelMode { get => (this.Model as TextWatermarkModel).IsPixelMode; set { if (IsPixelMode == value) { return; } (this.Model as TextWatermarkModel).IsPixelMode = value; OnPropertyChanged("IsPixelMode"); } }

        public ICommand BackgroundColorCommand { get => _backgroundColorCommand; set { if (Equals(_backgroundColorCommand, value)) { return; } _backgroundColorCommand = value; OnPropertyChanged("BackgroundColorCommand"); } }
        public ICommand BorderColorCommand { get => _borderColorCommand; set { if (Equals(_borderColorCommand, value)) { return; } _borderColorCommand = value; OnPropertyChanged("BorderColorCommand"); } }
        public ICommand CloseCommand { get => _closeCommand; set { if (Equals(_closeCommand, value)) { return; } _closeCommand = value; OnPropertyChanged("CloseCommand"); } }
        /// <summary>
        /// Built anew on each read: ten effects, each with a display label and its option value.
        /// </summary>
        public static ObservableCollection<Models.TextEffects> TextEffectOptions {
            get {
                return new ObservableCollection<Models.TextEffects>() {
                    new Models.TextEffects("Normal", Models.TextEffects.Options.Normal),
                    new Models.TextEffects("Inverse", Models.TextEffects.Options.Inverse),
                    new Models.TextEffects("Inverse Outline",Models.TextEffects.Options.InverseOutline),
                    new Models.TextEffects("Embossed", Models.TextEffects.Options.Embossed),
                    new Models.TextEffects("Embossed Background",Models.TextEffects.Options.EmbossedBackground),
                    new Models.TextEffects("Engraved", Models.TextEffects.Options.Engraved),
                    new Models.TextEffects("Engraved Background",Models.TextEffects.Options.EngravedBackground),
                    new Models.TextEffects("Black Shadow", Models.TextEffects.Options.BlackShadow),
                    new Models.TextEffects("White Shadow", Models.TextEffects.Options.WhiteShadow),
                    new Models.TextEffects("Outlined", Models.TextEffects.Options.Outlined)
                };
            }
        }
        /// <summary>
        /// Calls FontsHelper on every read, so each evaluation lists the installed fonts again.
        /// </summary>
        public static ObservableCollection<string> FontsList {
            get {
                return new ObservableCollection<string>(FontsHelper.GetInstalledFonts());
            }
        }

        /// <summary>
        /// Builds all commands but leaves Model unset, so no command that touches the model may run
        /// until a model is assigned.
        /// </summary>
        protected TextWatermarkViewModel() {
            // Fetched once here; ExecuteAddTags only reopens it.
            this.TagsContextMenu = TextTagsContextMenu.Instance.GetTagsContextMenu();

            this.TextColorCommand = new BaseCommand(this.OnTextColorChange, (object obj) => {
                return true;
            });

            this.DropShadowColorCommand = new BaseCommand(this.OnDropShadowColorChange, (object obj) => {
                return true;
            });

            // On Windows Environment.NewLine is two characters, so the caret advances by 2.
            this.AddNewLineCommand = new BaseCommand((object obj) => {
                this.ExecuteAddNewString(Environment.NewLine);
            }, (object obj) => {
                return true;
            });
            this.AddCopyrightCommand = new BaseCommand((object obj) => {
                this.ExecuteAddNewString("©");
            }, (object obj) => {
                return true;
            });
            this.AddTrademarkCommand = new BaseCommand((object obj) => {
                this.ExecuteAddNewString("™");
            }, (object obj) => {
                return true;
            });
            this.AddDotCommand = new BaseCommand((object obj) => {
                this.ExecuteAddNewString("•");
            }, (object obj) => {
                return true;
            });
            this.AddTagsCommand = new BaseCommand(this.ExecuteAddTags, (object obj) => {
                return true;
            });

            // The command parameter must be a Button with a ContextMenu; any other value throws
            // NullReferenceException. The command opens that button's own menu.
            this.DirectionCommand = new BaseCommand((object obj) => {
                (obj as Button).ContextMenu.IsOpen = true;
            }, (object obj) => {
                return true;
            });

            this.BorderDetailsCommand = new BaseCommand(this.OnOpenBorderDetailsMenu, (object obj) => {
                return true;
            });

            // Alignment is written straight to the model; only the model's own notifications
            // report it.
            this.AlignLeftCommand = new BaseCommand((object obj) => {
                (this.Model as TextWatermarkModel).TextAlignment = TextAlignment.Left;
            }, (object obj) => {
                return true;
            });
            this.AlignCenterCommand = new BaseCommand((object obj) => {
                (this.Model as TextWatermarkModel).TextAlignment = TextAlignment.Center;
            }, (object obj) => {
                return true;
            });
            this.AlignRightCommand = new BaseCommand((object obj) => {
                (this.Model as TextWatermarkModel).TextAlignment = TextAlignment.Right;
            }, (object obj) => {
                return true;
            });

            this.TagsMenuItemCommand = new BaseCommand((object obj) => {
                // Wraps the clicked item's header in angle brackets. For example, a header "Date"
                // inserts "<Date>" at the caret and moves the caret forward by 6.
                this.ExecuteAddNewString("<" + (obj as MenuItem).Header.ToString() + ">");
            }, (object obj) => {
                return true;
            });

            this.BackgroundColorCommand = new BaseCommand(this.OnBackgroundColorChange, (object obj) => {
                return true;
            });
            this.BorderColorCommand = new BaseCommand(this.OnBorderColorChange, (object obj) => {
                return true;
            });

            // The parameter is the window to close; a non-Window value is ignored through the
            // null-conditional call.
            this.CloseCommand = new BaseCommand(w => (w as Window)?.Close(), (object obj) => {
                return true;
            });
        }
        /// <summary>
        /// Chains to the protected constructor, so every command exists before the model is
        /// attached.
        /// </summary>
        public TextWatermarkViewModel(IWatermarkBaseModel model, PropertyChangedEventHandler propertyChangedEventHandler) : this() {
            System.Diagnostics.Trace.WriteLine($"ctor TextWatermarkViewModel called");
            this.Model = model;

            if (propertyChangedEventHandler != null) {
                // Detach-then-attach keeps the handler on the model exactly once.
                this.Model.PropertyChanged -= propertyChangedEventHandler;
                this.Model.PropertyChanged += propertyChangedEventHandler;
            } else {
                throw new ArgumentNullException("TextWatermarkViewModel null PropertyChangedEventHandler");
            }

            // The handler also hears this view model's own changes, such as CaretIndex or the
            // forwarded border properties.
            this.PropertyChanged += propertyChangedEventHandler;
        }

        private void OnTextColorChange(object obj) {
            var textModel = (this.Model as TextWatermarkModel);
            Brush brush = ColorDialogEx.Show(textModel.TextColor);
            // A null or non-solid dialog result keeps the current text colour.
            textModel.TextColor = (brush as SolidColorBrush) ?? textModel.TextColor;
        }
        private void OnDropShadowColorChange(object obj) {
            var textModel = (this.Model as TextWatermarkModel);
            Brush brush = ColorDialogEx.Show(textModel.DropshadowColor);
            textModel.DropshadowColor = (brush as SolidColorBrush) ?? textModel.DropshadowColor;
        }
        /// <summary>
        /// The caret is saved before the text changes and then set to the saved position plus the
        /// inserted length. For example, text "AB" with caret 1 and str "©" becomes "A©B", with
        /// caret 2.
        /// </summary>
        private void ExecuteAddNewString(string str) {
            int prev = this.CaretIndex;
            TextWatermarkModel textModel = this.Model as TextWatermarkModel;
            // string.Insert throws ArgumentOutOfRangeException when CaretIndex is larger than the
            // text length, so the caret must stay within the current text.
            textModel.WatermarkText = textModel?.WatermarkText.Insert(this.CaretIndex, str);
            this.CaretIndex = prev + str.Length;
        }
        /// <summary>
        /// The DataContext is set before the menu opens, so its bindings resolve against this view
        /// model.
        /// </summary>
        private void ExecuteAddTags(object obj) {
            this.TagsContextMenu.DataContext = this;
            this.TagsContextMenu.IsOpen = true;
        }
        private void OnOpenBorderDetailsMenu(object obj) {
            // Passes this view model, which implements the border interfaces, so edits made in the
            // window go to the model through the forwarding properties.
            new BorderDetailPage(this).Show();
        }
        private void OnBackgroundColorChange(object obj) {
            // Goes through the forwarding property rather than the model directly, so this view
            // model also raises BackgroundColor.
            Brush brush = ColorDialogEx.Show(this.BackgroundColor);
            this.BackgroundColor = (brush as SolidColorBrush) ?? this.BackgroundColor;
        }
        private void OnBorderColorChange(object obj) {
            // As with the background colour, a null or non-solid result leaves the border colour
            // unchanged.
            Brush brush = ColorDialogEx.Show(this.BorderColor);
            this.BorderColor = (brush as SolidColorBrush) ?? this.BorderColor;
        }

        #region IDataErrorInfo Members
        /// <summary>
        /// The whole-object error is always empty; per-property messages come only from the
        /// indexer.
        /// </summary>
        public string Error {
            get {
                return string.Empty;
            }
        }
        /// <summary>
        /// Only "Padding" is validated. For example, 120 or -1 returns the message, while 0 and 100
        /// pass; every other property name returns an empty string, which counts as valid.
        /// </summary>
        public string this[string propertyName] {
            get {
                string result = string.Empty;

                if (propertyName == "Padding") {
                    if (this.Padding < 0 || this.Padding > 100) {
                        result = "Must be between 0 to 100";
                    }
                }

                return result;
            }
        }
        #endregion IDataErrorInfo Members
    }
}
