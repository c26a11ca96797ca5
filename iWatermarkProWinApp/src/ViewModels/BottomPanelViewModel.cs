/*
 * Keeps a thumbnail strip of at most ten resized images over MainWindow._sourceImageFilesList and
 * drives the process buttons beneath the main view. StartIndex marks the first shown file, so
 * thumbnail i is file StartIndex + i; SetImagesToBottomPanel fills the strip, the next and
 * previous commands slide it by one file, and OnImageClick turns a strip position back into a list
 * index. A click either previews that file in the main view or, while one-by-one processing is on,
 * watermarks it. The constructor builds every command, restores the saved input-folder choice from
 * PersistentProps, and subscribes to shared Prism events that enable the buttons, reset state,
 * clear thumbnails or report filtering. It also serves as the drop target, so dropped files are
 * loaded into the shared list before the strip is filled again.
 */
using GongSolutions.Wpf.DragDrop;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DragDrop = GongSolutions.Wpf.DragDrop;
using MessageBox = System.Windows.MessageBox;

using ImageMagick;
using System.Windows.Controls;
using System.Management;

using Prism.Events;

using iWatermarkPro.Core;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.Views;
using System.ComponentModel;

namespace iWatermarkProWinApp.ViewModels
{
    class BottomPanelViewModel : BaseViewModel, DragDrop.IDropTarget
    {
        /// <summary>
        /// Lives only while one thumbnail is read; each use creates a new reader and sets this back
        /// to null once the bitmap is taken.
        /// </summary>
        private ImageReader imageReader;

        /// <summary>
        /// Thumbnails in strip order; the code here fills it to ten at most, and slot i shows the
        /// file at StartIndex + i in the shared source list.
        /// </summary>
        private ObservableCollection<BitmapSource> bottomPanelImageList;
        /// <summary>
        /// Index in the shared source list of the file shown in the first slot; it is 0 whenever
        /// the strip is cleared.
        /// </summary>
        private int startIndex;
        /// <summary>
        /// Slot of the selected thumbnail within the strip, not within the source list; -1 means no
        /// selection and makes OnImageClick return at once.
        /// </summary>
        private int selectIndex;
        private string processBatchBtnText;
        private string processOneBtnText;
        private bool isMessageShow;
        /// <summary>
        /// Four input-folder choices; setting one of them to true stores its code (1, 2, 4 or 6) in
        /// PersistentProps.inputFolderSettingEnum and saves, while setting one to false stores
        /// nothing.
        /// </summary>
        private bool _isRememberInput;
        private bool _isClearInputOnStartup;
        private bool _isClearInputAfterFinishProcessing, _isClearInputAferStartupAndFinishProcessing;

        /// <summary>
        /// Backing values for the processing and enabled flags that steer both process buttons and
        /// gate OnImageClick.
        /// </summary>
        private bool IsProcessingSelectionStarted;
        private bool IsProcessingBatchStarted;
        private bool IsProcessSelectionEnabledValue;
        private bool IsProcessBatchEnabledValue;

        /// <summary>
        /// One aggregator shared by every instance, taken from EventAggregatorManager when the type
        /// is first used.
        /// </summary>
        private static IEventAggregator _eventAgreegator = EventAggregatorManager.Get();
        /// <summary>
        /// Static tokens let a newly built instance drop the subscription made by the previous one
        /// before subscribing itself, so these subscriptions are never stacked.
        /// </summary>
        private static SubscriptionToken _canExecuteWatermarkJobToken = null;
        private static SubscriptionToken _resetAllEventSubscriptionToken = null;
        private static SubscriptionToken _removeThumbnailsSubscriptionToken = null;
        static SubscriptionToken _filterImagesMessageEventToken = null;

        private ICommand nextImageCommand;
        private ICommand prevImageCommand;
        private ICommand processBatchImageCommand;
        private ICommand processOneImageCommand;

        private ICommand openInputFileMenuCommand;
        private ICommand adjustInputFiltersCommand;
        private ICommand chooseImageCommand;
        private ICommand chooseFolderCommand;
        private ICommand removeInputFilesCommand;
        private ICommand getInfoCommand;

        private ICommand showOutputFolderCommand;
        private ICommand openOutputMenuCommand;
        private ICommand setOutputFolderCommand;
        private ICommand outputSettingsCommand;
        private ICommand photoInfoCommand;
        private ICommand onImageClickCommand;

        #region Properties
        /// <summary>
        /// How many input images the filter left out, e.g. "(3 File(s) Filtered)"; empty when none.
        /// </summary>
        public string FilterMessage { get; set; }
        /// <summary>
        /// Setting the same collection instance again raises no change notification, as
        /// ObservableCollection compares by reference here.
        /// </summary>
        public ObservableCollection<BitmapSource> ImageList
        {
            get
            {
                return bottomPanelImageList;
            }
            set
            {
                if (Equals(bottomPanelImageList, value))
                {
                    return;
                }

                bottomPanelImageList = value;
                OnProperyChanged(MemberName.ImageList);
            }
        }
        /// <summary>
        /// Moved only by the slide, refill and clear code; a change notification is raised only
        /// when the value differs.
        /// </summary>
        public int StartIndex
        {
            get
            {
                return startIndex;
            }
            set
            {
                if (startIndex == value)
                {
                    return;
                }

                startIndex = value;
                OnProperyChanged(MemberName.StartIndex);
            }
        }
        /// <summary>
        /// Set from the view; OnImageClick reads it and resets it to -1 after processing a clicked
        /// file.
        /// </summary>
        public int SelectIndex
        {
            get
            {
                return selectIndex;
            }
            set
            {
                if (selectIndex == value)
                {
                    return;
                }

                selectIndex = value;
                OnProperyChanged(MemberName.SelectIndex);
            }
        }
        /// <summary>
        /// Switches between the normal batch label and the stop label; ordinal comparison means
        /// only an exact text change raises a notification.
        /// </summary>
        public string ProcessBatchBtnText
        {
            get
            {
                return processBatchBtnText;
            }
            set
            {
                if (string.Equals(processBatchBtnText, value, StringComparison.Ordinal))
                {
                    return;
                }

                processBatchBtnText = value;
                OnProperyChanged(MemberName.ProcessBatchBtnText);
            }
        }
        public string ProcessOneBtnText
        {
            get
            {
                return processOneBtnText;
            }
            set
            {
                if (string.Equals(processOneBtnText, value, StringComparison.Ordinal))
                {
                    return;
                }

                processOneBtnText = value;
                OnProperyChanged(MemberName.ProcessOneBtnText);
            }
        }
        /// <summary>
        /// Follows PersistentProps.IsFilterOnImageFilesEnabled at construction and on every filter
        /// reload; a reset to defaults sets it to false.
        /// </summary>
        public bool IsShowFilterMessage
        {
            get
            {
                return isMessageShow;
            }
            set
            {
                if (isMessageShow == value)
                {
                    return;
                }

                isMessageShow = value;
                OnProperyChanged(MemberName.IsShowFilterMessage);
            }
        }
        /// <summary>
        /// When set to true, code 1 is written and saved at once, so the constructor's restore step
        /// also rewrites the stored value.
        /// </summary>
        public bool IsRememberInput
        {
            get
            {
                return _isRememberInput;
            }
            set
            {
                if (_isRememberInput == value)
                {
                    return;
                }

                _isRememberInput = value;
                OnProperyChanged(MemberName.IsRememberInput);
                if (_isRememberInput)
                {
                    //Set folder settings
                    PersistentProps.inputFolderSettingEnum = 1;
                    PersistentProps.Save();
                }
            }
        }
        /// <summary>
        /// When set to true, code 2 is written to the shared input-folder setting and saved.
        /// </summary>
        public bool IsClearInputOnStartup
        {
            get
            {
                return _isClearInputOnStartup;
            }
            set
            {
                if (_isClearInputOnStartup == value)
                {
                    return;
                }

                _isClearInputOnStartup = value;
                OnProperyChanged(MemberName.IsClearInputOnStartup);
                if (_isClearInputOnStartup)
                {
                    //Set folder settings
                    PersistentProps.inputFolderSettingEnum = 2;
                    PersistentProps.Save();
                }
            }
        }
        /// <summary>
        /// When set to true, code 4 is written to the shared input-folder setting and saved.
        /// </summary>
        public bool IsClearInputAfterFinishProcessing
        {
            get
            {
                return _isClearInputAfterFinishProcessing;
            }
            set
            {
                if (_isClearInputAfterFinishProcessing == value)
                {
                    return;
                }

                _isClearInputAfterFinishProcessing = value;
                OnProperyChanged(MemberName.IsClearInputAfterFinishProcessing);
                if (_isClearInputAfterFinishProcessing)
                {
                    //Set folder settings                
                    PersistentProps.inputFolderSettingEnum = 4;
                    PersistentProps.Save();
                }
            }
        }
        /// <summary>
        /// When set to true, code 6 is written to the shared input-folder setting and saved.
        /// </summary>
        public bool IsClearInputAferStartupAndFinishProcessing
        {
            get
            {
                return _isClearInputAferStartupAndFinishProcessing;
            }
            set
            {
                if (_isClearInputAferStartupAndFinishProcessing == value)
                {
                    return;
                }

                _isClearInputAferStartupAndFinishProcessing = value;
                OnProperyChanged(MemberName.IsClearInputAferStartupAndFinishProcessing);
                if (_isClearInputAferStartupAndFinishProcessing)
                {
                    //Set folder settings                
                    PersistentProps.inputFolderSettingEnum = 6;
                    PersistentProps.Save();
                }
            }
        }

        /// <summary>
        /// True while one-by-one mode is on; OnImageClick watermarks a clicked file only when this
        /// and IsProcessSelectionEnabled are both true, and otherwise previews it.
        /// </summary>
        public bool IsProcessingSelection
        {
            get
            {
                return IsProcessingSelectionStarted;
            }
            set
            {
                if (IsProcessingSelectionStarted == value)
                {
                    return;
                }

                IsProcessingSelectionStarted = value;
                OnProperyChanged(MemberName.IsProcessingSelection);
            }
        }
        /// <summary>
        /// True from the first press of the batch button; OnEnableDisableProcessButton sets it to
        /// the opposite of its canExecute argument.
        /// </summary>
        public bool IsProcessingBatch
        {
            get
            {
                return IsProcessingBatchStarted;
            }
            set
            {
                if (IsProcessingBatchStarted == value)
                {
                    return;
                }

                IsProcessingBatchStarted = value;
                OnProperyChanged(MemberName.IsProcessingBatch);
            }
        }
        /// <summary>
        /// Paired with IsProcessBatchEnabled: when exactly one of the two is true, a run is in
        /// progress and input removal is refused.
        /// </summary>
        public bool IsProcessSelectionEnabled
        {
            get
            {
                return IsProcessSelectionEnabledValue;
            }
            set
            {
                if (IsProcessSelectionEnabledValue == value)
                {
                    return;
                }

                IsProcessSelectionEnabledValue = value;
                OnProperyChanged(MemberName.IsProcessSelectionEnabled);
            }
        }
        public bool IsProcessBatchEnabled
        {
            get
            {
                return IsProcessBatchEnabledValue;
            }
            set
            {
                if (IsProcessBatchEnabledValue == value)
                {
                    return;
                }

                IsProcessBatchEnabledValue = value;
                OnProperyChanged(MemberName.IsProcessBatchEnabled);
            }
        }
        /// <summary>
        /// Every command property below is assigned once in the constructor; each setter raises a
        /// notification only when a different command instance is stored.
        /// </summary>
        public ICommand NextImageCommand
        {
            get
            {
                return nextImageCommand;
            }
            set
            {
                if (Equals(nextImageCommand, value))
                {
                    return;
                }

                nextImageCommand = value;
                OnProperyChanged(MemberName.NextImageCommand);
            }
        }
        public ICommand PreviousImageCommand
        {
            get
            {
                return prevImageCommand;
            }
            set
            {
                if (Equals(prevImageCommand, value))
                {
                    return;
                }

                prevImageCommand = value;
                OnProperyChanged(MemberName.PreviousImageCommand);
            }
        }
        public ICommand ProcessBatchImageCommand
        {
            get
            {
                return processBatchImageCommand;
            }
            set
            {
                if (Equals(processBatchImageCommand, value))
                {
                    return;
                }

                processBatchImageCommand = value;
                OnProperyChanged(MemberName.ProcessBatchImageCommand);
            }
        }
        public ICommand ProcessOneImageCommand
        {
            get
            {
                return processOneImageCommand;
            }
            set
            {
                if (Equals(processOneImageCommand, value))
                {
                    return;
                }

                processOneImageCommand = value;
                OnProperyChanged(MemberName.ProcessOneImageCommand);
            }
        }

        public ICommand OpenInputFileMenuCommand
        {
            get
            {
                return openInputFileMenuCommand;
            }
            set
            {
                if (Equals(openInputFileMenuCommand, value))
                {
                    return;
                }

                openInputFileMenuCommand = value;
                OnProperyChanged(MemberName.OpenInputFileMenuCommand);
            }
        }
        public ICommand AdjustInputFiltersCommand
        {
            get
            {
                return adjustInputFiltersCommand;
            }
            set
            {
                if (Equals(adjustInputFiltersCommand, value))
                {
                    return;
                }

                adjustInputFiltersCommand = value;
                OnProperyChanged(MemberName.AdjustInputFiltersCommand);
            }
        }
        public ICommand ChooseImageCommand
        {
            get
            {
                return chooseImageCommand;
            }
            set
            {
                if (Equals(chooseImageCommand, value))
                {
                    return;
                }

                chooseImageCommand = value;
                OnProperyChanged(MemberName.ChooseImageCommand);
            }
        }
        public ICommand ChooseFolderCommand
        {
            get
            {
                return chooseFolderCommand;
            }
            set
            {
                if (Equals(chooseFolderCommand, value))
                {
                    return;
                }

                chooseFolderCommand = value;
                OnProperyChanged(MemberName.ChooseFolderCommand);
            }
        }
        public ICommand RemoveInputFilesCommand
        {
            get
            {
                return removeInputFilesCommand;
            }
            set
            {
                if (Equals(removeInputFilesCommand, value))
                {
                    return;
                }

                removeInputFilesCommand = value;
                OnProperyChanged(MemberName.RemoveInputFilesCommand);
            }
        }
        public ICommand GetInfoCommand
        {
            get
            {
                return getInfoCommand;
            }
            set
            {
                if (Equals(getInfoCommand, value))
                {
                    return;
                }

                getInfoCommand = value;
                OnProperyChanged(MemberName.GetInfoCommand);
            }
        }

        public ICommand ShowOutputFolderCommand
        {
            get
            {
                return showOutputFolderCommand;
            }
            set
            {
                if (Equals(showOutputFolderCommand, value))
                {
                    return;
                }

                showOutputFolderCommand = value;
                OnProperyChanged(MemberName.ShowOutputFolderCommand);
            }
        }
        public ICommand OpenOutputMenuCommand
        {
            get
            {
                return openOutputMenuCommand;
            }
            set
            {
                if (Equals(openOutputMenuCommand, value))
                {
                    return;
                }

                openOutputMenuCommand = value;
                OnProperyChanged(MemberName.OpenOutputMenuCommand);
            }
        }
        public ICommand SetOutputFolderCommand
        {
            get
            {
                return setOutputFolderCommand;
            }
            set
            {
                if (Equals(setOutputFolderCommand, value))
                {
                    return;
                }

                setOutputFolderCommand = value;
                OnProperyChanged(MemberName.SetOutputFolderCommand);
            }
        }
        public ICommand ShowOutputSettingsCommand
        {
            get
            {
                return outputSettingsCommand;
            }
            set
            {
                if (Equals(outputSettingsCommand, value))
                {
                    return;
                }

                outputSettingsCommand = value;
                OnProperyChanged(MemberName.ShowOutputSettingsCommand);
            }
        }
        public ICommand ShowPhotoInfoCommand
        {
            get
            {
                return photoInfoCommand;
            }
            set
            {
                if (Equals(photoInfoCommand, value))
                {
                    return;
                }

                photoInfoCommand = value;
                OnProperyChanged(MemberName.ShowPhotoInfoCommand);
            }
        }

        public ICommand OnImageClickCommand
        {
            get
            {
                return onImageClickCommand;
            }
            set
            {
                if (Equals(onImageClickCommand, value))
                {
                    return;
                }

                onImageClickCommand = value;
                OnProperyChanged(MemberName.OnImageClickCommand);
            }
        }
        #endregion
        /// <summary>
        /// Steps run in a set order: labels and flags first, then the saved input-folder choice,
        /// then the commands, then the event subscriptions, and only last the first fill of the
        /// strip, which needs ImageList to exist.
        /// </summary>
        public BottomPanelViewModel()
        {
            ProcessBatchBtnText = globalDefines.ProcessBatchButtonText;
            ProcessOneBtnText = globalDefines.ProcessOneButtonText;

            ImageList = new ObservableCollection<BitmapSource>();
            // The field starts at 0, so this assignment differs and raises a notification that
            // shows no selection in the view.
            SelectIndex = -1;
            IsProcessingSelection = false;
            IsProcessingBatch = false;
            IsProcessSelectionEnabled = false;
            IsProcessBatchEnabled = false;
            IsShowFilterMessage = PersistentProps.IsFilterOnImageFilesEnabled;
            // Maps the stored code back to one flag; that flag's setter saves the code again. An
            // unknown stored value, such as 3, falls to the default branch, which sets
            // IsRememberInput and so overwrites the stored value with 1.
            switch (PersistentProps.inputFolderSettingEnum)
            {
                case 1:
                    {
                        IsRememberInput = true;
                        break;
                    }
                case 2:
                    {
                        IsClearInputOnStartup = true;
                        break;
                    }
                case 4:
                    {
                        IsClearInputAfterFinishProcessing = true;
                        break;
                    }
                case 6:
                    {
                        IsClearInputAferStartupAndFinishProcessing = true;
                        break;
                    }
                default:
                    {
                        IsRememberInput = true;
                        break;
                    }
            }

            // Both paging commands can always run; the handlers themselves skip the move when
            // there is no file to show.
            NextImageCommand = new BaseCommand(ExecuteNextImage, obj =>
            {
                return true;
            });
            PreviousImageCommand = new BaseCommand(ExecutePreviousImage, obj =>
            {
                return true;
            });

            AdjustInputFiltersCommand = new BaseCommand(obj =>
            {
                FilterPage.Show(MainWindow.main);
            },
            obj =>
            {
                return true;
            });
            // After files are chosen the strip is topped up, but SetImagesToBottomPanel returns at
            // once when ten thumbnails are already shown.
            ChooseImageCommand = new BaseCommand(obj =>
            {
                iWatermarkPro.ChooseInputFiles();
                SetImagesToBottomPanel();
            },
            obj =>
            {
                return true;
            });
            ChooseFolderCommand = new BaseCommand(obj =>
            {
                iWatermarkPro.ChooseInputFolder();
                SetImagesToBottomPanel();
            },
            obj =>
            {
                return true;
            });
            // Clears every input file after a confirmation prompt; nothing happens when the shared
            // list is empty.
            RemoveInputFilesCommand = new BaseCommand(obj =>
            {
                if (MainWindow._sourceImageFilesList.Count == 0)
                {
                    return;
                }

                // Exactly one enabled flag means a run is active: one-by-one mode leaves selection
                // enabled and batch disabled, and a batch run does the reverse. Both true means
                // idle and ready, and both false means no job can run; neither case blocks
                // removal.
                if ((IsProcessSelectionEnabled && !IsProcessBatchEnabled) || (!IsProcessSelectionEnabled && IsProcessBatchEnabled))
                {
                    MessageBox.Show("Processing under progress, stop processing to remove input images", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                MessageBoxResult dlgResult = MessageBox.Show("Are you sure want to clear input images from imagewell?", "Confirmation!", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dlgResult == MessageBoxResult.Yes)
                {
                    // The shared list is emptied first and then the strip, and StartIndex goes
                    // back to 0 so the next fill starts at the first file.
                    iWatermarkPro.RemoveInputFiles();
                    ImageList.Clear();
                    StartIndex = 0;
                }

            },
            obj =>
            {
                return true;
            });
            GetInfoCommand = new BaseCommand(obj =>
            {

            },
            obj =>
            {
                return true;
            });

            // The command parameter is taken to be the button whose own context menu is opened.
            OpenInputFileMenuCommand = new BaseCommand(obj =>
             {
                 (obj as Button).ContextMenu.IsOpen = true;
             },
            obj =>
            {
                return true;
            });
            // Opens the output folder in the explorer app: with automatic output this is a
            // subfolder of the user's Pictures folder named by
            // globalDefines.iWatermarkProMessageBoxTitle, otherwise the stored folder, which is
            // skipped when empty. The wait cursor covers the launch, and any failure is dropped
            // without a message.
            ShowOutputFolderCommand = new BaseCommand(obj =>
             {
                 try
                 {
                     if (PersistentProps.IsOutputAutomatic)
                     {
                         Mouse.OverrideCursor = Cursors.Wait;
                         Process.Start(globalDefines.WindowsExplorerApp, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), globalDefines.iWatermarkProMessageBoxTitle));
                         Mouse.OverrideCursor = Cursors.Arrow;
                     }
                     else
                     {
                         Mouse.OverrideCursor = Cursors.Wait;
                         if (PersistentProps.outputFolderPath != string.Empty)
                         {
                             Process.Start(globalDefines.WindowsExplorerApp, PersistentProps.outputFolderPath);
                         }
                         Mouse.OverrideCursor = Cursors.Arrow;
                     }
                 }
                 catch
                 {

                 }
             },
            obj =>
            {
                return true;
            });
            OpenOutputMenuCommand = new BaseCommand(obj =>
             {
                 (obj as Button).ContextMenu.IsOpen = true;
             },
            obj =>
            {
                return true;
            });
            // Lets the user choose the output folder with the Windows Forms folder dialog, rooted
            // at My Computer. Only an OK result saves the path and then calls
            // PublishCanExecuteWatermarkJob; cancelling changes nothing, and errors are dropped.
            SetOutputFolderCommand = new BaseCommand(obj =>
             {
                 try
                 {

                     System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                     dlg.RootFolder = Environment.SpecialFolder.MyComputer;
                     if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                     {
                         PersistentProps.outputFolderPath = dlg.SelectedPath;
                         PersistentProps.Save();
                         iWatermarkPro.PublishCanExecuteWatermarkJob();
                     }
                 }
                 catch
                 {

                 }
             },
            obj =>
            {
                return true;
            });
            ShowOutputSettingsCommand = new BaseCommand(obj =>
             {
                 OutputPage.Show(MainWindow.main);
             },
              obj =>
              {
                  return true;
              });
            ShowPhotoInfoCommand = new BaseCommand(obj =>
             {
                 PhotoInfoView.Show(MainWindow.main);
             },
              obj =>
              {
                  return true;
              });

            OnImageClickCommand = new BaseCommand(OnImageClick, obj =>
            {
                return true;
            });
            // The first press starts one-by-one mode, in which each click on a thumbnail
            // watermarks that file through OnImageClick. The mode resets the overwrite choice to
            // Unknown, zeroes the count and time totals, clears the stego apply-to-all choice,
            // shows the progress page and posts a progress event of 0 of N along with the user
            // instructions. A later press asks for confirmation and then leaves the mode, enables
            // batch again and hides the page.
            ProcessOneImageCommand = new BaseCommand(obj =>
             {
                 if (IsProcessingSelection == false)
                 {
                     ProcessOneBtnText = globalDefines.StopButtonText;
                     IsProcessingSelection = true;
                     IsProcessBatchEnabled = false;
                     iWatermarkPro._overwriteOutput = OverwriteOutputChoice.Unknown;
                     // Clears any selection left from browsing so the first click in this mode
                     // must pick a thumbnail anew.
                     SelectIndex = -1;
                     iWatermarkPro._processImageCount = 0;
                     iWatermarkPro._processImageTime = 0;
                     PersistentProps.checkBoxStegoApplyToAll = false;
                     PersistentProps.Save();
                     ProcessOutputPage.Show(MainWindow.main);
                     _eventAgreegator.GetEvent<ProcessWatermarkEvent>().Publish(new WatermarkProcessEventPayload(0, MainWindow._sourceImageFilesList.Count, "", "", 0));
                     _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(new ApplicationMessageEventPayload { Type = ApplicationMessageTypes.Info, Message = "To watermark tap each individual photo in the imagewell." + Environment.NewLine + "Tap 'Stop' to finish." });
                 }
                 else if (MessageBox.Show("Are you sure want to stop watermarking process?", "Confirmation!", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                 {
                     IsProcessingSelection = false;
                     IsProcessBatchEnabled = true;
                     ProcessOneBtnText = globalDefines.ProcessOneButtonText;
                     ProcessOutputPage.Hide(MainWindow.main);
                 }
             },obj => 
             {
                 return true;
             });

            // The first press switches the label to stop, disables one-by-one mode, shows the
            // progress page and starts the batch run. A later confirmed press cancels the run
            // through the shared token source, enables one-by-one mode again and restores the
            // label.
            ProcessBatchImageCommand = new BaseCommand(obj =>
             {
                 if (IsProcessingBatch == false)
                 {
                     ProcessBatchBtnText = globalDefines.StopButtonText;
                     IsProcessingBatch = true;
                     IsProcessSelectionEnabled = false;
                     ProcessOutputPage.Show(MainWindow.main);
                     iWatermarkPro.StartWatermarkProcessing();
                 }
                 else if (MessageBox.Show("Are you sure want to stop watermarking process?", "Confirmation!", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                 {
                     // The null-conditional call skips the cancel when no token source has been
                     // created.
                     iWatermarkPro.tokenSource?.Cancel();
                     IsProcessSelectionEnabled = true;
                     ProcessBatchBtnText = globalDefines.ProcessBatchButtonText;
                 }

             },obj =>
             {
                 return true;
             });

            // Each event is unsubscribed through the stored static token before the new
            // subscription, so only the latest instance's handlers receive these events.
            if (_canExecuteWatermarkJobToken != null)
            {
                _eventAgreegator.GetEvent<CanExecuteWatermarkJob>().Unsubscribe(_canExecuteWatermarkJobToken);
            }
            _canExecuteWatermarkJobToken = _eventAgreegator.GetEvent<CanExecuteWatermarkJob>().Subscribe(OnEnableDisableProcessButton);

            if (_resetAllEventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Unsubscribe(_resetAllEventSubscriptionToken);
            }
            _resetAllEventSubscriptionToken = _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Subscribe(OnResetToDefault);

            if (_removeThumbnailsSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<RemoveBottomPanelThumbnailsEvent>().Unsubscribe(_removeThumbnailsSubscriptionToken);
            }
            _removeThumbnailsSubscriptionToken = _eventAgreegator.GetEvent<RemoveBottomPanelThumbnailsEvent>().Subscribe(OnRemoveThumbnails);
 
            if (_filterImagesMessageEventToken != null)
            {
                _eventAgreegator.GetEvent<FilterImagesMessageEvent>().Unsubscribe(_filterImagesMessageEventToken);
            }
            // A filter message sets FilterMessage and rebuilds the strip from file 0 through
            // OnFilterPagePropertyChange.
            _filterImagesMessageEventToken = _eventAgreegator.GetEvent<FilterImagesMessageEvent>().Subscribe(message =>
            {
                FilterMessage = message;
                // Published after every reload of the input list, filter changes included, so the
                // strip is rebuilt from the reloaded list.
                OnFilterPagePropertyChange(true);
            });

            // Shows whatever files are already in the shared list when the view model is built.
            SetImagesToBottomPanel();
        }

        /// <summary>
        /// Appends thumbnails until the strip holds ten or its count equals the source list count.
        /// Example: with StartIndex 0, four files and an empty strip, files 0 to 3 are read and the
        /// loop stops at four. An index past the end or an unreadable file throws inside the inner
        /// try and ends the filling at that point, so the strip can end up short. The finally block
        /// puts the arrow cursor back on every path, the early return included.
        /// </summary>
        private void SetImagesToBottomPanel()
        {
            try
            {
                if (ImageList.Count >= 10)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                while (ImageList.Count < 10)
                {
                    // This compares the strip count with the whole list count, without subtracting
                    // StartIndex.
                    if (MainWindow._sourceImageFilesList.Count == ImageList.Count)
                    {
                        break;
                    }

                    try
                    {
                        // The path is the folder and bare file name joined with a backslash.
                        string path = MainWindow._sourceImageFilesList[StartIndex + ImageList.Count].ImageFolder + "\\" + MainWindow._sourceImageFilesList[StartIndex + ImageList.Count].ImageFileNameOnly;
                        imageReader = new ImageReader(path);
                        ImageList.Add(imageReader.getResizedBitmapSource(globalDefines.BottomPanelImageWidth, globalDefines.BottomPanelImageHeight));
                        imageReader = null;
                    }
                    catch
                    {
                        break;
                    }
                 }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage($"Error details: {ex.Message}", LogLevel.Critical, true);
            }
            finally
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Sets both buttons from one flag. With true, both are enabled, neither is marked as
        /// processing and both labels are restored; with false, both are disabled and both
        /// processing flags become true.
        /// </summary>
        private void OnEnableDisableProcessButton(Boolean canExecute)
        {
            IsProcessSelectionEnabled = canExecute;
            IsProcessBatchEnabled = canExecute;
            IsProcessingBatch = !canExecute;
            IsProcessingSelection = !canExecute;
            ProcessBatchBtnText = globalDefines.ProcessBatchButtonText;
            ProcessOneBtnText = globalDefines.ProcessOneButtonText;
        }

        /// <summary>
        /// Slides the strip forward by one file when a file exists just past the last slot.
        /// Example: with 25 files, StartIndex 0 and ten shown, file 10 is read, slot 0 is dropped,
        /// the new thumbnail is appended and StartIndex becomes 1. At StartIndex 15, 15 + 10 is not
        /// below 25, so nothing moves. Errors are logged at critical level.
        /// </summary>
        private void ExecuteNextImage(object obj)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (MainWindow._sourceImageFilesList.Count > 0)
                {
                    if (MainWindow._sourceImageFilesList.Count > (StartIndex + ImageList.Count))
                    {
                        DragDropImageInfo item = MainWindow._sourceImageFilesList.ElementAt(StartIndex + ImageList.Count);
                        string path = item.ImageFolder + "\\" + item.ImageFileNameOnly;
                        // The reader is built before slot 0 is dropped, so a file that cannot be
                        // opened leaves the strip as it was.
                        imageReader = new ImageReader(path);
                        ImageList.RemoveAt(0);
                        ImageList.Add(imageReader.getResizedBitmapSource(globalDefines.BottomPanelImageWidth, globalDefines.BottomPanelImageHeight));
                        StartIndex++;
                        imageReader = null;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage($"Error details: {ex.Message}", LogLevel.Critical, true);
            }
            finally
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Slides the strip back by one file; this needs StartIndex above 0 and a full strip.
        /// Example: at StartIndex 3, slot 9 is dropped, file 2 is inserted at the front and
        /// StartIndex becomes 2. With fewer than ten thumbnails, nothing moves.
        /// </summary>
        private void ExecutePreviousImage(object obj)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (MainWindow._sourceImageFilesList.Count > 0)
                {
                    if (StartIndex != 0 && ImageList.Count >= 10)
                    {
                        DragDropImageInfo item = MainWindow._sourceImageFilesList.ElementAt(StartIndex - 1);
                        string path = item.ImageFolder + "\\" + item.ImageFileNameOnly;
                        imageReader = new ImageReader(path);
                        ImageList.RemoveAt(9);
                        ImageList.Insert(0, imageReader.getResizedBitmapSource(globalDefines.BottomPanelImageWidth, globalDefines.BottomPanelImageHeight));
                        StartIndex--;
                        imageReader = null;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage($"Error details: {ex.Message}", LogLevel.Critical, true);
            }
            finally
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Maps the selected slot to a source index, keeps it in MainWindow.imageIndex, and then
        /// either watermarks that file in one-by-one mode or shows it as the main preview. Every
        /// error is dropped, and the cursor is reset in finally.
        /// </summary>
        private void OnImageClick(object obj)
        {
            try
            {
                if (SelectIndex == -1)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                // Example: StartIndex 5 and slot 2 give index 7, stored both locally and in
                // MainWindow.imageIndex.
                int imageIndex = MainWindow.imageIndex = StartIndex + SelectIndex;
                if (IsProcessingSelection && IsProcessSelectionEnabled)
                {
                    _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(new ApplicationMessageEventPayload { Type = ApplicationMessageTypes.Info, Message = "Processing Started" });
                    // Only the clicked file is processed here; each further click in the strip
                    // processes one more file.
                    iWatermarkPro.StartSelectedWatermarkProcessing(MainWindow._sourceImageFilesList[imageIndex].ImageFullyQualifiedPath);

                    // For these two input-folder settings the processed file also leaves the
                    // shared list and the strip, so it cannot be picked again.
                    if (PersistentProps.inputFolderSettingEnum == (int)Models.InputFolderEnum.ImagesDrag || PersistentProps.inputFolderSettingEnum == (int)Models.InputFolderEnum.MyPicturesLibrary)
                    {
                        iWatermarkPro.RemoveSelectedInputFile(imageIndex);
                        ImageList.RemoveAt(SelectIndex);
                        // When more than 9 files remain, the strip is refilled back to 10 slots.
                        // It pulls the file before the window if the window is not at the start;
                        // otherwise it appends the file that follows the strip.
                        if (MainWindow._sourceImageFilesList.Count > 9)
                        {
                            // Example: with 30 files, StartIndex 5 and slot 2 clicked, file 7 is
                            // removed (29 remain) and the strip shows files 5 to 13 in nine slots;
                            // file 4 is then inserted at the front and StartIndex becomes 4, so
                            // ten slots show files 4 to 13.
                            if (StartIndex != 0)
                            {
                                imageReader = new ImageReader(MainWindow._sourceImageFilesList[StartIndex - 1].ImageFullyQualifiedPath);
                                ImageList.Insert(0, imageReader.getResizedBitmapSource(globalDefines.BottomPanelImageWidth, globalDefines.BottomPanelImageHeight));
                                StartIndex--;
                                imageReader = null;
                            }
                            else
                            {
                                // At StartIndex 0 the strip shows files 0 to 8 after the removal,
                                // so the file at index 9 fills the last slot.
                                imageReader = new ImageReader(MainWindow._sourceImageFilesList[StartIndex + ImageList.Count].ImageFullyQualifiedPath);
                                ImageList.Add(imageReader.getResizedBitmapSource(globalDefines.BottomPanelImageWidth, globalDefines.BottomPanelImageHeight));
                                imageReader = null;
                            }
                        }
                    }
                    // Clears the selection so the same slot is not processed again without a new
                    // pick.
                    SelectIndex = -1;
                }
                else
                {
                    // Preview mode: only the clicked file is flagged as the preview image, its
                    // full image is loaded into the main view model, the selected watermarks are
                    // applied again and a 1-based position is posted, for example (8, 30) for
                    // index 7 of 30 files.
                    MainWindow._sourceImageFilesList.ForEach(image => image.IsPreviwerImage = false);
                    MainWindow._sourceImageFilesList[MainWindow.imageIndex].IsPreviwerImage = true;
                    iWatermarkPro.mainViewModel.MainImageReader = new ImageReader(MainWindow._sourceImageFilesList[MainWindow.imageIndex].ImageFullyQualifiedPath);
                    iWatermarkPro.mainViewModel.SourceImage = iWatermarkPro.mainViewModel.MainImageReader.LoadImage().ToBitmapSource();
                    iWatermarkPro.LoadSelectedWatermark(iWatermarkPro.SelectedWatermarks);
                    _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Publish(new Tuple<int, int>(imageIndex + 1, MainWindow._sourceImageFilesList.Count));

                }
            }
            catch
            {

            }
            finally
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Empties the strip and returns to the first file without reading any thumbnails; a later
        /// fill starts from file 0.
        /// </summary>
        private void OnRemoveThumbnails(bool obj)
        {
            ImageList.Clear();
            StartIndex = 0;
        }

        /// <summary>
        /// A reload, after a filter change among others, can alter which files are in the source
        /// list, so the strip is rebuilt from the first file and the filter notice is refreshed.
        /// </summary>
        private void OnFilterPagePropertyChange(bool obj)
        {
            // The clear and the StartIndex reset must come before the fill, as
            // SetImagesToBottomPanel only appends and returns early when the strip is full.
            ImageList.Clear();
            StartIndex = 0;
            SetImagesToBottomPanel();
            IsShowFilterMessage = PersistentProps.IsFilterOnImageFilesEnabled;
        }

        /// <summary>
        /// Restores the defaults for this panel: all input files are removed, the output folder is
        /// cleared and saved, the strip is emptied, the can-execute check is published again and
        /// the filter notice is hidden.
        /// </summary>
        private void OnResetToDefault(bool reset)
        {
            iWatermarkPro.RemoveInputFiles();
            PersistentProps.outputFolderPath = string.Empty;
            PersistentProps.Save();
            ImageList.Clear();
            StartIndex = 0;
            iWatermarkPro.PublishCanExecuteWatermarkJob();
            IsShowFilterMessage = false;
        }

        /// <summary>
        /// Any drag over the strip is accepted as a copy and highlighted, as the dropped files are
        /// only read; the content is only checked on drop.
        /// </summary>
        void DragDrop.IDropTarget.DragOver(IDropInfo dropInfo)
        {
            dropInfo.Effects = DragDropEffects.Copy;
            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
        }

        /// <summary>
        /// Loads dropped files and folders into the shared list, then posts the position, applies
        /// the selected watermarks again, publishes the can-execute check and tops up the strip.
        /// Any exception ends the drop without a message.
        /// </summary>
        void DragDrop.IDropTarget.Drop(IDropInfo dropInfo)
        {
            try
            {
                if (PersistentProps.IsFilterOnImageFilesEnabled)
                {
                    // When filtering is on but every type filter is off, the user is told so and
                    // JPEG is switched on and saved, so the load has at least one type to keep.
                    if (!PersistentProps.isJPEGFilterEnabled && !PersistentProps.isOtherFilterEnabled && !PersistentProps.isRAWFilterEnabled && 
                        !PersistentProps.isGIFFilterEnabled && !PersistentProps.isPSDFilterEnabled && !PersistentProps.isPNGFilterEnabled &&
                        !PersistentProps.isTIFFFilterEnabled && !PersistentProps.isHEICFilterEnabled && !PersistentProps.isWebPFilterEnabled)
                    {
                        MessageBox.Show(MainWindow.main.gResx.GetString("InputImageFilter", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                        //If no filter choice available, select JPEG as default
                        PersistentProps.isJPEGFilterEnabled = true;
                        PersistentProps.Save();
                    }
                }
                // Only a DataObject that carries FileDrop paths is loaded; other data ends in the
                // catch or yields a null array, and loading is then skipped.
                string[] files = (string[])(dropInfo.Data as DataObject).GetData(DataFormats.FileDrop);
                if (files != null)
                {
                    iWatermarkPro.LoadInputFilesFolders(files);
                    // With files present, the posted position is the current image index plus one;
                    // with an empty list it is 0, giving (0, 0).
                    int imagePosition = MainWindow._sourceImageFilesList.Count > 0 ? MainWindow.imageIndex + 1 : 0;
                    _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Publish(new Tuple<int, int>(imagePosition, MainWindow._sourceImageFilesList.Count));
                    iWatermarkPro.LoadSelectedWatermark(iWatermarkPro.SelectedWatermarks);
                    iWatermarkPro.PublishCanExecuteWatermarkJob();
                    SetImagesToBottomPanel();
                }

                // The filter summary is shown after every drop while filtering is on, even when
                // nothing was loaded.
                if (PersistentProps.IsFilterOnImageFilesEnabled)
                {
                    MessageBox.Show(iWatermarkPro.GetImageFilesFilterMessage(), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// These interface members do nothing; the drop effect and the highlight are set only in
        /// DragOver.
        /// </summary>
        void DragDrop.IDropTarget.DropHint(IDropHintInfo dropHintInfo)
        {

        }
        void DragDrop.IDropTarget.DragEnter(IDropInfo dropInfo)
        {
        }

        void DragDrop.IDropTarget.DragLeave(IDropInfo dropInfo)
        {
        }
    }
}
