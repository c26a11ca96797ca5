/*
 * Drives the editor for an image watermark. Most properties forward straight to a
 * GraphicsWatermarkModel held in Model, and the commands built in the protected constructor open
 * file and colour dialogs, flip the image, and show a border details page given this same object.
 * An image picked in the dialog or dropped on the view passes the same extension check and then
 * goes to OnImageLoad. That method decodes the image for preview, records its size and copies the
 * file to the model's embedded path, while OnImageDelete puts a default graphic back in its place.
 * Padding is validated through IDataErrorInfo, and failures while loading or deleting are written
 * to the general log instead of being raised.
 */
using GongSolutions.Wpf.DragDrop;
using ImageMagick;
using iWatermarkPro;
using iWatermarkProWinApp.BL;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.Views;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using static iWatermarkProWinApp.BL.StringExtensions;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Viewmodel of graphics watermark
    /// </summary>
    public class GraphicsWatermarkViewModel : WatermarkBaseViewModel, IBorderDetailViewModel, IBorderDetailModel, System.ComponentModel.IDataErrorInfo, IDropTarget
    {
        #region Properties

        ///<summary>Gets or sets the value of SelectImageCommand</summary>
        private ICommand _selectImageCommand;
        /// <summary>
        /// Bound to the image picker. Like the other command properties, it is assigned once in the
        /// protected constructor, and the setter notifies only when the instance changes.
        /// </summary>
        public ICommand SelectImageCommand
        {
            get
            {
                return _selectImageCommand;
            }
            set
            {
                if (object.Equals(_selectImageCommand, value))
                    return;
                _selectImageCommand = value;
                NotifyPropertyChanged(nameof(this.SelectImageCommand));
            }
        }
        ///<summary>Gets or sets the value of DeleteImageCommand</summary>
        private ICommand _deleteImageCommand;
        public ICommand DeleteImageCommand
        {
            get
            {
                return _deleteImageCommand;
            }
            set
            {
                if (object.Equals(_deleteImageCommand, value))
                    return;
                _deleteImageCommand = value;
                NotifyPropertyChanged(nameof(this.DeleteImageCommand));
            }
        }

        ///<summary>Gets or sets the value of FlipHorizontalyCommand</summary>
        private ICommand _fliphorizontaly;
        /// <summary>
        /// Each flip command only toggles a flag on the model. This view model raises no
        /// notification for it, so any refresh depends on the model's own change events.
        /// </summary>
        public ICommand FlipHorizontalyCommand
        {
            get { return _fliphorizontaly; }
            set
            {
                if (object.Equals(_fliphorizontaly, value))
                    return;
                _fliphorizontaly = value;
                NotifyPropertyChanged(nameof(this.FlipHorizontalyCommand));
            }
        }

        ///<summary>Gets or sets the value of FlipVerticallyCommand</summary>
        private ICommand _flipVerticaly;
        public ICommand FlipVerticallyCommand
        {
            get { return _flipVerticaly; }
            set
            {
                if (object.Equals(_flipVerticaly, value))
                    return;
                _flipVerticaly = value;
                NotifyPropertyChanged(nameof(this.FlipVerticallyCommand));
            }
        }

        ///<summary>Gets or sets the value of BorderDetailsCommand</summary>
        private ICommand _borderDetailsCommand;
        public ICommand BorderDetailsCommand
        {
            get
            {
                return _borderDetailsCommand;
            }
            set
            {
                if (object.Equals(_borderDetailsCommand, value))
                    return;
                _borderDetailsCommand = value;
                NotifyPropertyChanged(nameof(this.BorderDetailsCommand));
            }
        }

        ///<summary>Gets or sets the value of BackgroundColor</summary>
        public Brush BackgroundColor
        {
            get
            {
                // Reads and writes go straight to the model. Model must therefore be a
                // GraphicsWatermarkModel for this property and the border properties below to
                // work.
                return (Model as GraphicsWatermarkModel).BackgroundColor;
            }
            set
            {
                // Compares with the model's current brush, so assigning an equal brush leaves the
                // model untouched and raises nothing.
                if (object.Equals(BackgroundColor, value))
                    return;
                (Model as GraphicsWatermarkModel).BackgroundColor = value;
                NotifyPropertyChanged(nameof(this.BackgroundColor));
            }
        }
        ///<summary>Gets or sets the value of BorderColor</summary>
        public Brush BorderColor
        {
            get
            {
                return (Model as GraphicsWatermarkModel).BorderColor;
            }
            set
            {
                if (object.Equals(BorderColor, value))
                    return;
                (Model as GraphicsWatermarkModel).BorderColor = value;
                NotifyPropertyChanged(nameof(this.BorderColor));
            }
        }
        ///<summary>Gets or sets the value of BorderCornerRadius</summary>
        public int BorderCornerRadius
        {
            get
            {
                return (Model as GraphicsWatermarkModel).BorderCornerRadius;
            }
            set
            {
                // Same pattern for the integer border settings: an unchanged value returns early,
                // and any other value is written to the model and then announced.
                if (BorderCornerRadius == value)
                    return;
                (Model as GraphicsWatermarkModel).BorderCornerRadius = value;
                NotifyPropertyChanged(nameof(this.BorderCornerRadius));
            }
        }
        ///<summary>Gets or sets the value of BorderThickness</summary>
        public int BorderThickness
        {
            get
            {
                return (Model as GraphicsWatermarkModel).BorderThickness;
            }
            set
            {
                if (BorderThickness == value)
                    return;
                (Model as GraphicsWatermarkModel).BorderThickness = value;
                NotifyPropertyChanged(nameof(this.BorderThickness));
            }
        }
        ///<summary>Gets or sets the value of Padding</summary>
        public int Padding
        {
            get
            {
                return (Model as GraphicsWatermarkModel).Padding;
            }
            set
            {
                // No range is enforced on write. A value outside 0 to 100 is stored and then
                // reported by the indexer below.
                if (Padding == value)
                    return;
                (Model as GraphicsWatermarkModel).Padding = value;
                NotifyPropertyChanged(nameof(this.Padding));
            }
        }
        ///<summary>Gets or sets the value of IsPixelMode</summary>
        public bool IsPixelMode
        {
            get
            {
                return (Model as GraphicsWatermarkModel).IsPixelMode;
            }
            set
            {
                if (IsPixelMode == value)
                    return;
                (Model as GraphicsWatermarkModel).IsPixelMode = value;
                NotifyPropertyChanged(nameof(this.IsPixelMode));
            }
        }

        ///<summary>Gets or sets the value of BackgroundColorCommand</summary>
        private ICommand _backgroundColorCommand;
        public ICommand BackgroundColorCommand
        {
            get
            {
                return _backgroundColorCommand;
            }
            set
            {
                if (object.Equals(_backgroundColorCommand, value))
                    return;
                _backgroundColorCommand = value;
                NotifyPropertyChanged(nameof(this.BackgroundColorCommand));
            }
        }

        ///<summary>Gets or sets the value of BorderColorCommand</summary>
        private ICommand _borderColorCommand;
        public ICommand BorderColorCommand
        {
            get
            {
                return _borderColorCommand;
            }
            set
            {
                if (object.Equals(_borderColorCommand, value))
                    return;
                _borderColorCommand = value;
                NotifyPropertyChanged(nameof(this.BorderColorCommand));
            }
        }

        ///<summary>Gets or sets the value of CloseCommand</summary>
        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand;
            }
            set
            {
                if (object.Equals(_closeCommand, value))
                    return;
                _closeCommand = value;
                NotifyPropertyChanged(nameof(this.CloseCommand));
            }
        }
        #endregion

        #region Constructors        
        ///<summary>Base class constructor</summary>
        protected GraphicsWatermarkViewModel() : base()
        {
            //Commands
            BorderDetailsCommand = new BaseCommand(OnOpenBorderDetailsMenu, obj => true);
            // Pattern matching skips the toggle when Model is not a GraphicsWatermarkModel, unlike
            // the forwarding properties.
            FlipHorizontalyCommand = new BaseCommand(obj =>
            {
                if (Model is GraphicsWatermarkModel model)
                    model.IsFlipHorizontaly = !model.IsFlipHorizontaly;
            }, obj => true);
            FlipVerticallyCommand = new BaseCommand(obj =>
            {
                if (Model is GraphicsWatermarkModel model)
                    model.IsFlipVertically = !model.IsFlipVertically;
            }, obj => true);
            // Shows a single-selection file dialog. On OK, only the first selected file is
            // considered.
            SelectImageCommand = new BaseCommand(obj => 
            {
                #nullable enable
                OpenFileDialog file_dialog = new OpenFileDialog()
                {
                    FilterIndex = 1,
                    Multiselect = false,
                    RestoreDirectory = true
                };
                if(file_dialog.ShowDialog() == true)
                {
                    string[]? selectedFiles = file_dialog.FileNames;

                    // The extension is lower-cased before the lookup, so .JPG is compared as .jpg.
                    // A file whose extension is not in the supported list is ignored with no
                    // message.
                    if (globalDefines.SupportedSourceImagesExtensions.Contains(Path.GetExtension(selectedFiles?[0]).ToLower()))
                    {
                        OnImageLoad(selectedFiles?[0]);
                    }
                }
            }, obj => true);
            // Delete restores the default graphic instead of leaving the watermark without an
            // image.
            DeleteImageCommand = new BaseCommand(OnImageDelete, obj => true);

            BackgroundColorCommand = new BaseCommand(OnBackgroundColorChange, obj => true);
            BorderColorCommand = new BaseCommand(OnBorderColorChange, obj => true);

            // Expects the window as the command parameter. Any other value, or null, does nothing.
            CloseCommand = new BaseCommand(obj => (obj as Window)?.Close(), obj => true);
        }
        ///<summary>Initializes a new instance of the class with GraphicsWatermark model data GraphicsWatermarkViewModel</summary>
        public GraphicsWatermarkViewModel(IWatermarkBaseModel model, System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler) : this()
        {
            Trace.WriteLine("ctor GraphicsWatermarkViewModel called");
            // The chained constructor has already built the commands. Assigning Model here makes
            // the forwarding properties usable.
            Model = model;
            // Throws on a null handler. Removing before adding keeps the handler from being
            // attached twice.
            Model.PropertyChanged -= (propertyChangedEventHandler == null) ? throw new ArgumentNullException("GraphicsWatermarkViewModel null PropertyChangedEventHandler") : propertyChangedEventHandler;
            Model.PropertyChanged += propertyChangedEventHandler;
            PropertyChanged += propertyChangedEventHandler;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Creates a new BorderDetailPage on every call and shows it with Show, passing this object
        /// so the page works against the same model.
        /// </summary>
        private void OnOpenBorderDetailsMenu(object obj)
        {
            var borderDetail = new BorderDetailPage(this);
            borderDetail.Show();
        }
        #endregion

        #region IDataErrorInfo
        ///<summary>Gets an error message indicating what is wrong with this object.</summary>
        ///<value>return error or string.empty.</value>
        public string Error {
            get
            {
                // No whole-object error is ever reported. Validation happens per property through
                // the indexer.
                return string.Empty;
            }
        }
        ///<summary>Gets the error message for the property with the given name.</summary>
        ///<value>returns the error msg with propoerty name or string empty</value>
        public string this[string propertyName] {
            get
            {
                string propertyValidateResult = string.Empty;
                // Only Padding is checked: 0 and 100 pass, while -1 or 101 produce the message.
                // Every other property name returns an empty string, meaning valid.
                switch (propertyName)
                {
                    case nameof(Padding):
                        if (Padding < 0 || Padding > 100)
                        {
                            propertyValidateResult = "Must be between 0 to 100";
                        }
                        break;
                }
                return propertyValidateResult;
            }
        }
        #endregion

        #region Private methods
        private void OnBackgroundColorChange(object obj)
        {
            // The dialog starts from the current brush. A result that is not a SolidColorBrush,
            // null included, keeps the existing colour.
            Brush pickedBrush = ColorDialogEx.Show(BackgroundColor);
            BackgroundColor = pickedBrush as SolidColorBrush ?? BackgroundColor;
        }

        private void OnBorderColorChange(object obj)
        {
            Brush pickedBrush = ColorDialogEx.Show(BorderColor);
            BorderColor = pickedBrush as SolidColorBrush ?? BorderColor;
        }

        /// <summary>
        /// The image is decoded before the file copy. A file that cannot be read therefore throws
        /// before anything is copied, and the model keeps its previous image. If the copy itself
        /// fails, the preview and size have already changed. Any exception is logged and not
        /// rethrown.
        /// </summary>
        private void OnImageLoad(string path)
        {
            #nullable enable
            try
            {
                GraphicsWatermarkModel graphicsModel = Model as GraphicsWatermarkModel;

                ImageReader imageReader = new ImageReader(path);

                graphicsModel.WatermarkImage = imageReader.getImage().ToBitmapSource();
                // Stores the size as text; for example, a 640 by 480 image gives "640 x 480".
                graphicsModel.GraphicsSize = $"{imageReader.imgWidth} x {imageReader.imgHeight}";

                // Overwrites whatever is at the model's embedded path with the chosen file's bytes
                // unchanged, whatever extension that path has.
                File.Copy(path, globalDefines.GetWatermarkFullyQualifiedPath(graphicsModel.EmbeddedGraphicsRelativePath), true);
                // Clears the caption that OnImageDelete sets, once a real image is in place.
                graphicsModel.GraphicsText = string.Empty;

            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, BaseViewModel.PersistentProps.IsGeneralLog);
            }
        }
        /// <summary>
        /// Reverses OnImageLoad: it rewrites the embedded path, fills it with the default graphic,
        /// reloads the preview and restores the caption. Errors are logged, as in loading.
        /// </summary>
        private void OnImageDelete(object obj)
        {
            #nullable enable
            try
            {
                GraphicsWatermarkModel graphicsModel = Model as GraphicsWatermarkModel;

                // Keeps the file name stem but forces a .png extension under Images, so
                // "Images\logo.jpg" becomes "Images\logo.png".
                graphicsModel.EmbeddedGraphicsRelativePath = Path.Combine("Images", Path.GetFileNameWithoutExtension(graphicsModel.EmbeddedGraphicsRelativePath) + ".png");
                string default_embedded_path = Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), globalDefines.DefaultGraphicImageName);

                // Copies the default graphic over that file name with overwrite on, so a previous
                // file there is replaced.
                File.Copy(default_embedded_path, Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), Path.GetFileName(graphicsModel.EmbeddedGraphicsRelativePath)), true);

                // Reloads the preview from the freshly written file rather than decoding the
                // default graphic directly.
                ImageReader imageReader = new ImageReader(globalDefines.GetWatermarkFullyQualifiedPath(graphicsModel.EmbeddedGraphicsRelativePath));
                graphicsModel.WatermarkImage = imageReader.getImage().ToBitmapSource();
                // Puts the caption back and clears the size text, the opposite of what loading
                // sets.
                graphicsModel.GraphicsText = globalDefines.GraphicsPictureBoxText;
                graphicsModel.GraphicsSize = string.Empty;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, BaseViewModel.PersistentProps.IsGeneralLog);
            }
        }
        #endregion

        #region Drag & drop
        /// <summary>
        /// Accepts every drag with the copy effect and a highlight. Filtering by file type is left
        /// to Drop.
        /// </summary>
        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            dropInfo.Effects = DragDropEffects.Copy;
            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
        }

        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            #nullable enable
            try
            {
                // Only the first dropped path is used. A drop without a file list yields null and
                // is skipped, and data that is not a DataObject throws inside the try and is
                // silently ignored.
                string[]? files = (string[])((DataObject)(dropInfo.Data)).GetData(DataFormats.FileDrop);
                if (files != null)
                {
                    // Applies the same lower-cased extension check as the file dialog.
                    if (globalDefines.SupportedSourceImagesExtensions.Contains(Path.GetExtension(files?[0]).ToLower()))
                    {
                        OnImageLoad(files?[0]);
                    }
                }
            }
            catch { }
        }

        void IDropTarget.DropHint(IDropHintInfo dropHintInfo)
        {
        }

        void IDropTarget.DragEnter(IDropInfo dropInfo)
        {

        }

        void IDropTarget.DragLeave(IDropInfo dropInfo)
        {

        }
        #endregion
    }
}
