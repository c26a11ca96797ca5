/*
 * Builds on GraphicsWatermarkViewModel for a QR-code watermark and adds the list of
 * error-correction levels that a view can bind to. The constructor only stores the model and
 * routes property-change notifications from both the model and this view model to the caller's
 * handler.
 */
namespace iWatermarkProWinApp.ViewModels {
    using System.Collections.ObjectModel;
    public class QRCodeWatermarkViewModel : GraphicsWatermarkViewModel {
        #region Public Propeties
        
        /// <summary>
        /// Every read builds a fresh collection of the four levels, so edits to a returned list are
        /// not kept. Each label pairs a level with how much of the code can be restored.
        /// </summary>
        public static ObservableCollection<Models.QRCodeErrorCorrection> ErrorCorrectionOptions {
            get {
                return new ObservableCollection<Models.QRCodeErrorCorrection>() {
                    new Models.QRCodeErrorCorrection("L (7% of image can be restored)", Models.QRCodeErrorCorrection.Options.L),
                    new Models.QRCodeErrorCorrection("M (15% of image can be restored)", Models.QRCodeErrorCorrection.Options.M),
                    new Models.QRCodeErrorCorrection("Q (25% of image can be restored)", Models.QRCodeErrorCorrection.Options.Q),
                    new Models.QRCodeErrorCorrection("H (30% of image can be restored)", Models.QRCodeErrorCorrection.Options.H),
                };
            }
        }
        #endregion

        public QRCodeWatermarkViewModel(Models.IWatermarkBaseModel model, System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler) {
            System.Diagnostics.Trace.WriteLine($"ctor QRCodeWatermarkViewModel called");
            this.Model = model;

            // Removing the handler before adding it keeps it subscribed to the model only once.
            if (propertyChangedEventHandler != null) {
                this.Model.PropertyChanged -= propertyChangedEventHandler;
                this.Model.PropertyChanged += propertyChangedEventHandler;
            } else {
                throw new System.ArgumentNullException("QRCodeWatermarkViewModel null PropertyChangedEventHandler");
            }

            // The handler receives this view model's notifications as well as the model's.
            this.PropertyChanged += propertyChangedEventHandler;
        }
    }
}
