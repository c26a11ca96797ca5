/*
 * Holds the view model for an arc-shaped text watermark. It reuses the text watermark behaviour of
 * its base class and adds a MaxRadius setting that raises change notifications. The constructor
 * binds a model and attaches one supplied change handler to both the model and this view model.
 */
using iWatermarkPro;
using iWatermarkPro.Core;
using iWatermarkProWinApp.BL;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.Views;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Viewmodel of TextWatermarkArc
    /// </summary>
    public class ArcTextWatermarkViewModel : TextWatermarkViewModel
    {
        #region Properties        
        ///<summary>Gets or sets the value of MaxRadius</summary>
        private int _maxRadius = 100;
        /// <summary>
        /// Starts at 100. The setter returns early on the current value, so bindings get no
        /// redundant change notification.
        /// </summary>
        public int MaxRadius 
        {
            get{ return _maxRadius; } 
            set
            {
                if (_maxRadius == value) return;
                _maxRadius= value;
                NotifyPropertyChanged(nameof(MaxRadius)); 
            }
        }
        #endregion

        #region Constructors        
        ///<summary>Initializes a new instance of the class with TextWatermark model data ArcTextWatermarkViewModel</summary>
        public ArcTextWatermarkViewModel(IWatermarkBaseModel model, System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler)
        {
            Trace.WriteLine("ctor ArcTextWatermarkViewModel called");
            Model = model;
            // A null handler throws ArgumentNullException here, before anything is attached.
            // Removing the handler before adding it keeps it from being attached twice to a model
            // that already carries it, so it fires once per change.
            Model.PropertyChanged -= (propertyChangedEventHandler == null) ? throw new ArgumentNullException("ArcTextWatermarkViewModel null PropertyChangedEventHandler") : propertyChangedEventHandler;
            Model.PropertyChanged += propertyChangedEventHandler;
            // The same handler also hears this view model's own notifications, such as MaxRadius.
            PropertyChanged += propertyChangedEventHandler;
        }
        #endregion
	}
}
