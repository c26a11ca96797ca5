/*
 * Adds no members of its own for a stegomark watermark: the constructor stores the model and sends
 * the model's and this object's property changes to the caller's handler. It throws
 * ArgumentNullException when that handler is null.
 */
namespace iWatermarkProWinApp.ViewModels {
    using iWatermarkProWinApp.Models;
    using System;
    using System.ComponentModel;
    public class StegomarkWatermarkViewModel : WatermarkBaseViewModel, IWatermarkBaseViewModel {        
        public StegomarkWatermarkViewModel(IWatermarkBaseModel model, PropertyChangedEventHandler propertyChangedEventHandler) {
            System.Diagnostics.Trace.WriteLine($"ctor StegomarkWatermarkViewModel called");
            this.Model = model;

            if (propertyChangedEventHandler != null) {
                this.Model.PropertyChanged -= propertyChangedEventHandler;
                this.Model.PropertyChanged += propertyChangedEventHandler;
            } else {
                throw new ArgumentNullException("StegomarkWatermarkViewModel null PropertyChangedEventHandler");
            }

            this.PropertyChanged += propertyChangedEventHandler;
        }
    }
}
