/*
 * Backs the output settings window. It seeds an OutputModel from PersistentProps, fills the format
 * and folder-structure choice lists, and selects the persisted entries by casting stored integers
 * to their enums. Format changes travel through ChangeOutputFormatEvent: SelectionChangeCommand
 * publishes the model's current format, and OnChangeOutputFormat applies whatever format arrives.
 * A folder dialog command saves a new output path to settings and the shell extension, then asks
 * iWatermarkPro to re-evaluate the watermark job. Two static tokens keep at most one instance of
 * this class subscribed to each of the format and reset events.
 */
using iWatermarkPro.Core;
using Prism.Events;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    class OutputViewModel : BaseViewModel
    {
        /// <summary>
        /// These static tokens are shared by all instances. Each constructor unsubscribes the
        /// previous instance's handlers before subscribing its own.
        /// </summary>
        static private SubscriptionToken _eventSubscriptionToken = null;
        static private SubscriptionToken _resetAllEventSubscriptionToken = null;
        /// <summary>
        /// Comes from EventAggregatorManager and is used here for both the format event and the
        /// reset event.
        /// </summary>
        private IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

        private Models.OutputModel _output;
        public Models.OutputModel Output
        {
            get { return _output; }
            set
            {
                // Equals skips the change notification when the same model is assigned again.
                if (Equals(_output, value))
                {
                    return;
                }

                _output = value;
                RaisePropertyChanged(nameof(Output));
            }
        }


        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set
            {
                if (Equals(_closeCommand, value))
                {
                    return;
                }

                _closeCommand = value;
                RaisePropertyChanged(nameof(CloseCommand));
            }
        }

        //on selection Change command
        private ICommand _selectionChangeCommand;
        public ICommand SelectionChangeCommand
        {
            get { return _selectionChangeCommand; }
            set
            {
                if (Equals(_selectionChangeCommand, value))
                {
                    return;
                }

                _selectionChangeCommand = value;
                RaisePropertyChanged(nameof(SelectionChangeCommand));
            }
        }

        //set output Folder Command
        private ICommand _setOutputFolderCommand;
        public ICommand SetOutputFolderCommand
        {
            get { return _setOutputFolderCommand; }
            set
            {
                if (Equals(_setOutputFolderCommand, value))
                {
                    return;
                }

                _setOutputFolderCommand = value;
                RaisePropertyChanged(nameof(SetOutputFolderCommand));
            }
        }



        public OutputViewModel()
        {
            Trace.WriteLine("ctor OutputViewModel called");

            Output = new Models.OutputModel()
            {
                FileExtension = PersistentProps.LowercaseExtension,
                IsLowerCaseExtension = PersistentProps.IsLowerCaseExtension,
                IsUseJPEGProgressive = PersistentProps.IsUseJPEGProgressive,
                ImageQuality = PersistentProps.OutputImageQuality,
                IsAutomatic = PersistentProps.IsOutputAutomatic,
                OutputPath = PersistentProps.outputFolderPath,
                IsSharpenImage = PersistentProps.IsSharpenImage,
                SharpenImageIntensity = PersistentProps.outputIntensity,
                SharpenImagePixel = PersistentProps.outputPixels,
                IsRedEyeCorrectionFilter = PersistentProps.checkBoxRedEye,
                IsFaceBalanceFilter = PersistentProps.checkBoxFaceBalance,
                IsVibranceFilter = PersistentProps.checkBoxVibrance,
                IsToneCurveFilter = PersistentProps.checkBoxToneCurve,
                IsHighlightShadowFilter = PersistentProps.checkBoxHighLight,
                IsBlackWhiteAddtionalFolder = PersistentProps.checkBoxBlackWhite,   
                IsSepiaToneAddtionalFolder = PersistentProps.checkBoxSapiaTone
            };


            // Six formats, the last one labelled with globalDefines.imageFormatOrignal. The model
            // selects by a Formats value, not by position in this list.
            Output.OutPutFormatOptions = new System.Collections.ObjectModel.ObservableCollection<Models.OutputImageFormat>()
            {
                 new Models.OutputImageFormat("JPEG",  Models.OutputImageFormat.Formats.JPEG) ,
                  new Models.OutputImageFormat("PNG",  Models.OutputImageFormat.Formats.PNG) ,
                    new Models.OutputImageFormat("TIFF",  Models.OutputImageFormat.Formats.TIFF) ,
                     new Models.OutputImageFormat("BMP",  Models.OutputImageFormat.Formats.BMP) ,
                      new Models.OutputImageFormat("PSD",  Models.OutputImageFormat.Formats.PSD) ,
                        new Models.OutputImageFormat(globalDefines.imageFormatOrignal, Models.OutputImageFormat.Formats.Orignal)
            };
           // There is no range check on this cast, so an integer outside Formats still becomes an
           // enum value.
           Output.SelectedOutputFormat = (Models.OutputImageFormat.Formats)PersistentProps.outputImageFormat;


            
           
             // Twelve folder layouts; some labels spell out the date or time pattern they use.
             Output.DuplicateOutputFolderOptions = new System.Collections.ObjectModel.ObservableCollection<Models.OutputFolderStructure>()
            {
                 new Models.OutputFolderStructure("Flat Structure(no Sub-folders)", Models.OutputFolderStructure.Structures.flat) ,
                  new Models.OutputFolderStructure("Portrait Landscape(Sub-folders)", Models.OutputFolderStructure.Structures.portraitLanscape) ,
                    new Models.OutputFolderStructure("Modification Date(Sub-folders)", Models.OutputFolderStructure.Structures.modificationDate) ,
                     new Models.OutputFolderStructure("Creation Date(YYYY-MM)(Sub-folders)", Models.OutputFolderStructure.Structures.creationDate) ,
                      new Models.OutputFolderStructure("Camera Make(Sub-folders)", Models.OutputFolderStructure.Structures.cameraMake) ,
                        new Models.OutputFolderStructure("Camera Model(Sub-folders)", Models.OutputFolderStructure.Structures.cameraModel),
                         new Models.OutputFolderStructure("Lens Model(Sub-folders)", Models.OutputFolderStructure.Structures.lensModel),
                          new Models.OutputFolderStructure("Today's Date(YYYY-MM-DD)(Sub-folders)", Models.OutputFolderStructure.Structures.todayDate),
                          new Models.OutputFolderStructure("Watermark's Name(Sub-folders)", Models.OutputFolderStructure.Structures.watermarkName),
                          new Models.OutputFolderStructure("Mirror Input Structure", Models.OutputFolderStructure.Structures.mirrorInput),
                           new Models.OutputFolderStructure("Date (YY-MM-DD) topfolder & Time (HH-MM-SS) subfolders", Models.OutputFolderStructure.Structures.dateAndTime),
                            new Models.OutputFolderStructure("Date (MM-DD-YY) topfolder & Time (HH-MM-SS) subfolders", Models.OutputFolderStructure.Structures.dateAndTime2)
            };

          // Cast from the persisted integer the same way as the format, also with no range check.
          Output.SelectedStructure = (Models.OutputFolderStructure.Structures)PersistentProps.outputFolderStructure;
            



            // command to close  window
            CloseCommand = new BaseCommand(
               obj => {
                   (obj as Window)?.Close();
               },
              obj => true);

            // command to change Output Format
            SelectionChangeCommand = new BaseCommand(
               obj => {

                   // Publishes the model's current format as an int. The newest OutputViewModel's
                   // OnChangeOutputFormat receives it and assigns the value back, and any other
                   // subscriber to the event sees the change too.
                   _eventAgreegator.GetEvent<ChangeOutputFormatEvent>().Publish((int)Output.SelectedOutputFormat);

               },
             obj => true);

            //Change Output Folder
            SetOutputFolderCommand = new BaseCommand(
               obj => {
                   try
                   {
                       // The dialog starts at My Computer. Cancel leaves every setting as it was,
                       // and any exception is swallowed.
                       var dialog = new System.Windows.Forms.FolderBrowserDialog();
                       dialog.RootFolder = Environment.SpecialFolder.MyComputer;
                       System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                       if (result ==System.Windows.Forms.DialogResult.OK)
                       {
                           // The path is persisted and saved first, then copied to the model and
                           // the shell extension settings, and the watermark job check is
                           // republished last.
                           PersistentProps.outputFolderPath = dialog.SelectedPath;
                           PersistentProps.Save();
                           Output.OutputPath = PersistentProps.outputFolderPath;
                           //save current setting for the shell extension
                           iWatermarkPro.SaveSettingsforShellExtension();
                           //enable watermarking button
                           iWatermarkPro.PublishCanExecuteWatermarkJob();
                       }


                   }
                   catch
                   {

                   }
               },
             obj => true);

            //set up the event to handle change outputimage commad
            if (_eventSubscriptionToken != null)
            {
                // Drops the earlier instance's format handler so that only the newest model reacts
                // to a published format.
                _eventAgreegator.GetEvent<ChangeOutputFormatEvent>().Unsubscribe(_eventSubscriptionToken);
            }
            _eventSubscriptionToken = _eventAgreegator.GetEvent<ChangeOutputFormatEvent>().Subscribe(OnChangeOutputFormat);

            //reset 
            if (_resetAllEventSubscriptionToken != null)
            {
                // The same single-subscriber rule applies to the reset event.
                _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Unsubscribe(_resetAllEventSubscriptionToken);
            }
            _resetAllEventSubscriptionToken = _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Subscribe(OnResetToDefault);


        }

        //event raised when the output format is changed
        private void OnChangeOutputFormat(int outputFormat)
        {
            // Casts the published integer back to Formats with no range check, reversing the cast
            // in SelectionChangeCommand.
            Output.SelectedOutputFormat = (Models.OutputImageFormat.Formats)outputFormat;
        }

        // For Reset to Default command from the hamburger menu window
        private void OnResetToDefault(bool reset)
        {
            // The model's setters save each default.
            Output.FileExtension = "JPEG";
            // The reset flag is not read, so any published value applies these defaults.
            Output.IsLowerCaseExtension = true;
            Output.IsUseJPEGProgressive = true;
            Output.ImageQuality = globalDefines.defaultQualityValue;
            Output.SelectedOutputFormat = Models.OutputImageFormat.Formats.JPEG;
            // OutputPath is reassigned the persisted folder, so a reset keeps the current output
            // folder rather than clearing it.
            Output.OutputPath = PersistentProps.outputFolderPath;
            Output.IsAutomatic = true;
            // The sharpen and filter options seeded in the constructor are not touched here, so a
            // reset leaves them as persisted.
            Output.SelectedStructure = Models.OutputFolderStructure.Structures.dateAndTime2;

        }




    }
}
