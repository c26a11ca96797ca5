/*
 * Backs the thumbnail settings view. It seeds a ThumbnailModel from the persisted settings, then
 * lets the user change the output folder by dialog, by drag and drop or by clearing it, and reset
 * everything to fixed defaults. It keeps the enabled flag in step with other views through the
 * Prism event aggregator: it publishes EnableThumbnailsEvent and listens for that event,
 * SetThumbnailsFolderEvent and ResetToDefaultMessageEvent. The subscription tokens are static, so
 * each new instance first removes the handlers the previous instance registered, leaving only the
 * newest instance subscribed.
 */
using GongSolutions.Wpf.DragDrop;
using iWatermarkPro;
using iWatermarkPro.Core;
using iWatermarkProWinApp.BL;
using iWatermarkProWinApp.Models;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Forms = System.Windows.Forms;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Viewmodel of thumbnail
    /// </summary>
    internal class ThumbnailViewModel : BaseViewModel, IDropTarget
    {
        #region PubSubEvent Tokens
        /// <summary>
        /// Static so they outlive the instance that subscribed. The constructor uses them to
        /// unsubscribe an earlier instance before registering its own handler.
        /// </summary>
        private static SubscriptionToken _eventSubscriptionToken;
        private static SubscriptionToken _thumbnailsFolderChangeEventToken;
        private static SubscriptionToken _resetAllEventSubscriptionToken;
        #endregion
        #region Fields
        #endregion
        #region Properties
        private ThumbnailModel _thumbnail;
        /// <summary>
        /// All bound settings live on this model. The commands and event handlers below write its
        /// properties directly.
        /// </summary>
        public ThumbnailModel Thumbnail
        {
            get
            {
                return _thumbnail;
            }
            set
            {
                if (Equals(_thumbnail, value))
                    return;
                _thumbnail = value;
                NotifyPropertyChanged(nameof(this.Thumbnail));
            }
        }
        private ICommand _settingChangeCommand;
        public ICommand SettingChangeCommand
        {
            get
            {
                return _settingChangeCommand;
            }
            set
            {
                if (object.Equals(_settingChangeCommand, value))
                    return;
                _settingChangeCommand = value;
                NotifyPropertyChanged(nameof(this.SettingChangeCommand));
            }
        }

        #region ICommands
        private ICommand _setOutputFolderPathCommand;
        public ICommand SetOutputFolderPathCommand
        {
            get
            {
                return _setOutputFolderPathCommand;
            }
            set
            {
                if (object.Equals(_setOutputFolderPathCommand, value))
                    return;
                _setOutputFolderPathCommand = value;
                NotifyPropertyChanged(nameof(this.SetOutputFolderPathCommand));
            }
        }
        private ICommand _exploreOutPutFolderPathCommand;
        public ICommand ExploreOutPutFolderPathCommand
        {
            get
            {
                return _exploreOutPutFolderPathCommand;
            }
            set
            {
                if (object.Equals(_exploreOutPutFolderPathCommand, value))
                    return;
                _exploreOutPutFolderPathCommand = value;
                NotifyPropertyChanged(nameof(this.ExploreOutPutFolderPathCommand));
            }
        }

        private ICommand _setOutputFolderPathEmptyCommand;
        public ICommand SetOutputFolderPathEmptyCommand
        {
            get
            {
                return _setOutputFolderPathEmptyCommand;
            }
            set
            {
                if (object.Equals(_setOutputFolderPathEmptyCommand, value))
                    return;
                _setOutputFolderPathEmptyCommand = value;
                NotifyPropertyChanged(nameof(this.SetOutputFolderPathEmptyCommand));
            }
        }

        private ICommand _resetToDefaultsCommand;
        public ICommand ResetToDefaultsCommand
        {
            get
            {
                return _resetToDefaultsCommand;
            }
            set
            {
                if (object.Equals(_resetToDefaultsCommand, value))
                    return;
                _resetToDefaultsCommand = value;
                NotifyPropertyChanged(nameof(this.ResetToDefaultsCommand));
            }
        }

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
        #endregion

        /// <summary>
        /// Obtained from EventAggregatorManager.Get() when the instance is created. Publishing and
        /// subscribing both go through it.
        /// </summary>
        private Prism.Events.IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

        #region Constructors
        public ThumbnailViewModel() : base()
        {
            Trace.WriteLine($"ctor ThumbnailViewModel called");
            // Initial values come from BaseViewModel.PersistentProps. This class never writes them
            // back itself.
            Thumbnail = new ThumbnailModel
            {
                IsThumbnailImagesEnabled = BaseViewModel.PersistentProps.IsCreateThumbnailsEnabled,
                IsUseSeparateFolderForThumbnails = BaseViewModel.PersistentProps.checkBoxSeparateFolderThumbnails,
                ThumbnailImagesExtension = BaseViewModel.PersistentProps.textBoxThumbnailExtension,
                ThumbnailImagesWidth = BaseViewModel.PersistentProps.textBoxThumbnailWidth,
                ThumbnailImagesHeight = BaseViewModel.PersistentProps.textBoxThumbnailHeight,
                ThumbnailImagesQuality = BaseViewModel.PersistentProps.trackBarThumbnailQuality,
                ThumbnailOutputFoldePath = BaseViewModel.PersistentProps.ThumbnailFolderPath
            };

            //Output format
            Thumbnail.ThumbnailOutputFormat = new ObservableCollection<string>() { "JPEG", "PNG", "PhotoShop PSD", "TIFF" };
            // Set after the list is filled, from the persisted choice. A reset later selects
            // "JPEG", one of the listed names.
            Thumbnail.SelectedThumbnailOutputFormat = BaseViewModel.PersistentProps.comboBoxThumbnailFormat;

            // Cancelling the dialog leaves the folder unchanged. Any exception from the dialog is
            // swallowed.
            SetOutputFolderPathCommand = new BaseCommand(obj =>
            {
                try
                {
                    using Forms.FolderBrowserDialog folderDlg = new Forms.FolderBrowserDialog();
                    folderDlg.RootFolder = System.Environment.SpecialFolder.MyComputer;

                    if (folderDlg.ShowDialog() == Forms.DialogResult.OK)
                    {
                        Thumbnail.ThumbnailOutputFoldePath = folderDlg.SelectedPath;
                    }
                }
                catch { }
            }, obj => true);
            
            ExploreOutPutFolderPathCommand = new BaseCommand(obj =>
            {
                // Opens the folder stored in the persistent settings, not
                // Thumbnail.ThumbnailOutputFoldePath.
                Process.Start(globalDefines.WindowsExplorerApp, BaseViewModel.PersistentProps.ThumbnailFolderPath);
            }, obj => true);

            SetOutputFolderPathEmptyCommand = new BaseCommand(obj =>
            {
                Thumbnail.ThumbnailOutputFoldePath = string.Empty;
            }, obj => true);

            // Runs the same reset that a ResetToDefaultMessageEvent triggers.
            ResetToDefaultsCommand = new BaseCommand(obj =>
            {
                OnResetToDefault(false);
            }, obj => true);

            SettingChangeCommand = new BaseCommand(obj =>
            {
                // Publishes the current flag so other listeners match it. This instance is
                // subscribed too, so OnToggleEnableThumbnail receives the same value back.
                _eventAgreegator.GetEvent<EnableThumbnailsEvent>().Publish(Thumbnail.IsThumbnailImagesEnabled);
                Trace.WriteLine($"EnableThumbnailEvent Publish from ThumbnailViewModel value: " + Thumbnail.IsThumbnailImagesEnabled);
            }, obj => true);
            
            // Unsubscribing through the shared token first means a recreated view model replaces
            // the previous handler rather than adding a second one. The same is done for the two
            // events below.
            if(_eventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<EnableThumbnailsEvent>().Unsubscribe(_eventSubscriptionToken);
            }
            _eventSubscriptionToken = _eventAgreegator.GetEvent<EnableThumbnailsEvent>().Subscribe(OnToggleEnableThumbnail);

            if(_thumbnailsFolderChangeEventToken != null)
            {
                _eventAgreegator.GetEvent<SetThumbnailsFolderEvent>().Unsubscribe(_thumbnailsFolderChangeEventToken);
            }
            _thumbnailsFolderChangeEventToken = _eventAgreegator.GetEvent<SetThumbnailsFolderEvent>().Subscribe(OnThumbnailsFolderChange);

            if(_resetAllEventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Unsubscribe(_resetAllEventSubscriptionToken);
            }
            _resetAllEventSubscriptionToken = _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Subscribe(OnResetToDefault);

            CloseCommand = new BaseCommand(obj => (obj as Window)?.Close(), obj => true);
        }

        /// <summary>
        /// Applies an enabled flag published anywhere in the app, including by this instance's own
        /// SettingChangeCommand.
        /// </summary>
        private void OnToggleEnableThumbnail(bool isEnabled)
        {
            Trace.WriteLine($"EnableThumbnailEvent Received in ThumbnailViewModel OldValue: {Thumbnail.IsThumbnailImagesEnabled} NewValue: " + isEnabled);
            Thumbnail.IsThumbnailImagesEnabled = isEnabled;
        }

        /// <summary>
        /// Takes a folder published by another part of the app as the thumbnail output path.
        /// </summary>
        private void OnThumbnailsFolderChange(string folderPath)
        {
            Thumbnail.ThumbnailOutputFoldePath = folderPath;
        }

        #region Drag & drop
        /// <summary>
        /// Accepts every drag. Drop decides what to do with the data.
        /// </summary>
        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            dropInfo.Effects = DragDropEffects.Copy;
            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
        }

        /// <summary>
        /// Uses the first dropped path: a folder is taken as is, and a file gives its containing
        /// folder, so dropping "Photos\a.jpg" sets "Photos". A blank first entry returns early, and
        /// a missing file list or any other failure is swallowed.
        /// </summary>
        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            try
            {
                string[] files = (string[])((DataObject)dropInfo.Data).GetData(DataFormats.FileDrop);
                
                if (files[0].IsNullOrWhiteSpace())
                    return;

                if (files[0].IsDirectoryPath())
                {
                    Thumbnail.ThumbnailOutputFoldePath = files[0];
                }
                else
                {
                    Thumbnail.ThumbnailOutputFoldePath = Path.GetDirectoryName(files[0]);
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
        #endregion

        /// <summary>
        /// Restores fixed defaults property by property, then publishes the now-false enabled flag
        /// so other subscribers switch thumbnails off too. That flag also comes back to this
        /// instance's own handler.
        /// </summary>
        private void OnResetToDefault(bool reset)
        {
            Thumbnail.IsThumbnailImagesEnabled = false;
            Thumbnail.ThumbnailImagesExtension = "thumb";
            Thumbnail.ThumbnailImagesWidth = globalDefines.thumbnailDefaultWidth;
            Thumbnail.ThumbnailImagesHeight = globalDefines.thumbnailDefaultHeight;
            Thumbnail.SelectedThumbnailOutputFormat = "JPEG";
            Thumbnail.ThumbnailImagesQuality = globalDefines.thumbnailDefaultQuality;
            Thumbnail.IsUseSeparateFolderForThumbnails = false;
            Thumbnail.ThumbnailOutputFoldePath = string.Empty;

            _eventAgreegator.GetEvent<EnableThumbnailsEvent>().Publish(Thumbnail.IsThumbnailImagesEnabled);
        }
    }
}
