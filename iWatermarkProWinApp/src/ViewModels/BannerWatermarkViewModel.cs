/*
 * Supplies the view model for a banner text watermark, which adds nothing of its own to the text
 * watermark base class. Its public constructor binds a model and routes both that model's change
 * events and this object's own to one supplied handler.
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
    /// Viewmodel of TextWatermarkBanner
    /// </summary>
    public class BannerWatermarkViewModel : TextWatermarkViewModel
    {
        #region Properties
        #endregion

        #region Constructors
        /// <summary>
        /// Runs the base construction only. The public constructor chains through it before it
        /// assigns the model.
        /// </summary>
        protected BannerWatermarkViewModel() : base()
        {

        }
        ///<summary>Initializes a new instance of the class with TextWatermark model data BannerWatermarkViewModel</summary>
        public BannerWatermarkViewModel(IWatermarkBaseModel model, System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler) : this()
        {
            Trace.WriteLine("ctor BannerWatermarkViewModel called");
            Model = model;
            // A null handler throws here. The remove-then-add order stops the handler from firing
            // twice per change when the model already had it.
            Model.PropertyChanged -= (propertyChangedEventHandler == null) ? throw new ArgumentNullException("BannerWatermarkViewModel null PropertyChangedEventHandler") : propertyChangedEventHandler;
            Model.PropertyChanged += propertyChangedEventHandler;
            PropertyChanged += propertyChangedEventHandler;
        }
        #endregion
    }
}
