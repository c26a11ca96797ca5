/*
 * Wraps a lines watermark model and offers one command that lets the user pick the watermark's
 * background colour in a colour dialog. The constructor stores the model, routes the caller's
 * change handler to both the model and this view model, and builds the command. When the command
 * runs, it writes the picked brush back to the model.
 */
namespace iWatermarkProWinApp.ViewModels {
    using iWatermarkProWinApp.Models;
    using iWatermarkProWinApp.Views;
    using System;
    using System.Windows.Input;
    using System.Windows.Media;
    public class LinesWatermarkViewModel : WatermarkBaseViewModel {

        #region ICommands
        private ICommand _BackgroundColorCommand;
        #endregion


        #region Public Propeties
        public ICommand BackgroundColorCommand { get => _BackgroundColorCommand; set { if (Equals(_BackgroundColorCommand, value)) { return; } _BackgroundColorCommand = value; OnPropertyChanged("BackgroundColorCommand"); } }
        #endregion

        public LinesWatermarkViewModel(IWatermarkBaseModel model, System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler) {
            System.Diagnostics.Trace.WriteLine($"ctor LinesWatermarkViewModel called");
            this.Model = model;

            // Removing the handler before adding it means the model calls it only once, even if
            // the same handler was already attached.
            if (propertyChangedEventHandler != null) {
                this.Model.PropertyChanged -= propertyChangedEventHandler;
                this.Model.PropertyChanged += propertyChangedEventHandler;
            } else {
                // Model has already been assigned when this throws, so a null handler still leaves
                // the model set.
                throw new System.ArgumentNullException("LinesWatermarkViewModel null PropertyChangedEventHandler");
            }

            this.BackgroundColorCommand = new BaseCommand(this.OnBackgroundColorChange, (object obj) => {
                return true;
            });

            // The same handler also hears this view model's own notifications, such as the command
            // being replaced.
            this.PropertyChanged += propertyChangedEventHandler;
        }

        private void OnBackgroundColorChange(object obj) {
            // Assumes the model is a LinesWatermarkModel; any other model makes linesModel null and the
            // dialog call fails.
            var linesModel = (this.Model as LinesWatermarkModel);
            Brush brush = ColorDialogEx.Show(linesModel.BackgroundColor);
            // A null or non-solid result from the dialog leaves the current colour unchanged.
            linesModel.BackgroundColor = (brush as SolidColorBrush) ?? linesModel.BackgroundColor;
        }
    }
}
