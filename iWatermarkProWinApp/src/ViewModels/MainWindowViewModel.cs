/*
 * Backs the main window: it holds the five feature toggles (watermark in editor, filter, resize,
 * rename, thumbnails), the preview bitmaps with their "n of m" caption, and the commands bound to
 * the window's buttons and menus. Each toggle setter stores the new value in PersistentProps,
 * saves it and publishes an aggregator event. The constructor subscribes handlers to those same
 * events and writes incoming values back through the setters, where the equality guard ends the
 * echo. Image navigation reads and moves the shared file list and index on MainWindow, loads the
 * chosen file into MainImageReader and SourceImage, reloads the selected watermarks and publishes
 * ImagesLoadMessageEvent, which OnImageLoad handles to refresh the caption. The constructor's
 * order matters: it creates the commands, then loads the toggles from settings, then subscribes.
 */
namespace iWatermarkProWinApp.ViewModels
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using global::iWatermarkPro.Core;
    using System.Windows.Media.Imaging;
    using System.IO;
    using System.Diagnostics;
    using iWatermarkProWinApp.Utilities;
    using Prism.Events;
    using iWatermarkProWinApp.Models;
    using iWatermarkProWinApp.Views;
    using ImageMagick;
    using System.Windows.Forms;
    using Application = System.Windows.Application;

    /// <summary>
    /// This is the main window's view model. It holds the toggle states for watermarking,
    /// filtering, resizing, renaming and thumbnails, and keeps them in step with the persistent
    /// settings and the event aggregator in both directions.
    /// </summary>
    public class MainWindowViewModel : BaseViewModel
    {
        private Page _framePage;
        /// <summary>
        /// The aggregator is obtained in a field initializer, which runs before the constructor
        /// body. It is therefore ready when the constructor publishes from the toggle setters and
        /// then subscribes. Every publish and subscribe in this class goes through this one
        /// reference.
        /// </summary>
        private IEventAggregator _eventAgreegator = EventAggregatorManager.Get();
        private BitmapSource _sourceImage;
        private BitmapSource _sampleImage;
        private ImageReader _mainImageReader;
        /// <summary>
        /// Shared by all instances, so a newly built view model can remove the image-load
        /// subscription left by the one built before it. It stays null until the first constructor
        /// finishes subscribing.
        /// </summary>
        private static SubscriptionToken _loadImageEventToken = null;
        /// <summary>
        /// Backing fields for the five toggles. Each is written only inside its own setter, which
        /// also writes the matching PersistentProps value, so after any change made through a
        /// setter the field and the stored setting agree.
        /// </summary>
        private bool _isWatermarkEnabled = false;
        private bool _isFilterEnabled = false;
        private bool _isResizeEnabled = false;
        private bool _isThumbnailsEnabled = false;
        private bool _isRenameEnabled = false;

        // The image helper that strips EXIF data and the temp folder (ending in a separator, as file
        // names are appended to it).
        public NativeProcessor nativeProcessor = new NativeProcessor();
        public string tempPath = globalDefines.GetTempFolderFullyQualifiedPath() + Path.DirectorySeparatorChar;

        #region Commands
        /// <summary>
        /// Each command field is filled once by the constructor through its property. Every command
        /// is a BaseCommand whose can-execute test returns true.
        /// </summary>
        private ICommand _watermarkCommand;
        private ICommand _filterCommand;
        private ICommand _resizeCommand;
        private ICommand _renameCommand;
        private ICommand _thumbnailsCommand;
        private ICommand _metadataCommand;
        private ICommand _outputCommand;
        private ICommand _advancedCommand;
        private ICommand _registerCommand;
        private ICommand _addTextWatermarkCommand;
        private ICommand _addArcTextWatermarkCommand;
        private ICommand _addBannerWatermarkCommand;
        private ICommand _addGraphicslWatermarkCommand;
        private ICommand _addLinesWatermarkCommand;
        private ICommand _addQRCodeWatermarkCommand;
        private ICommand _addStegomarkWatermarkCommand;
        private ICommand _importWatermarkCommand;
        private ICommand _exportWatermarkCommand;
        private ICommand _setInputFolderCommand;
        private ICommand _setOutputFolderCommand;
        private ICommand _setThumbnailOutputFolderCommand;
        private ICommand _stegoViewerCommand;
        private ICommand _photoInfoCommand;
        private ICommand _systemInfoCommand;
        private ICommand _onlineManualCommand;
        private ICommand _purchaseOnlineCommand;
        private ICommand _retriveRegistrationKeyCommand;
        private ICommand _appWebPageCommand;
        private ICommand _aboutCommand;
        private ICommand _techSupportCommand;
        private ICommand _sendFeedbackCommand;
        private ICommand _downloadWindowsCommand;
        private ICommand _exitApplicationCommand;
        private ICommand _downloadMacOSCommand;
        private ICommand _downloadIOSCommand;
        private ICommand _downloadAndroidCommand;
        private ICommand _checkForUpdatesCommand;

        /// <summary>
        /// The caption starts as an empty string, so a bound text shows nothing until the first
        /// navigation or image-load message writes "n of m".
        /// </summary>
        private BitmapSource _centerImage;
        private string _centerImageText = string.Empty;
        private ICommand _nextImageCommand;
        private ICommand _previousImageCommand;
        private string _appVersionNumber;
        private ICommand _appInfoCommand;
        #endregion

        #region Public Properties
        /// <summary>
        /// This guarded setter pattern is repeated by every property below. When object.Equals
        /// reports the new value equal to the stored one, the setter returns before notifying.
        /// PropertyChanged is raised only for a different reference, or for a value whose Equals
        /// returns false.
        /// </summary>
        public Page FramePage
        {
            get { return _framePage; }
            set
            {
                if (object.Equals(_framePage, value))
                {
                    return;
                }

                _framePage = value;
                OnPropertyChanged<Page>(x => x.FramePage);
            }
        }

        /// <summary>
        /// The navigation commands replace this with the bitmap read from the newly selected file.
        /// Because the setter compares with object.Equals, a newly produced bitmap of the same file
        /// still counts as a change and notifies.
        /// </summary>
        public BitmapSource SourceImage
        {
            get
            {
                return this._sourceImage;
            }
            set
            {
                if (object.Equals(this._sourceImage, value))
                {
                    return;
                }

                this._sourceImage = value;
                OnPropertyChanged<BitmapSource>(x => x.SourceImage);
            }
        }

        /// <summary>
        /// Current Sample image, Source image with optional Watermark applied
        /// Source Image is Original Input Image Loaded from file
        /// </summary>
        public BitmapSource SampleImage
        {
            get
            {
                return this._sampleImage;
            }
            set
            {
                if (object.Equals(this._sampleImage, value))
                {
                    return;
                }

                this._sampleImage = value;
                OnPropertyChanged<BitmapSource>(x => x.SampleImage);
            }
        }

        /// <summary>
        /// MainImageReader provides data on Source Image metadata
        /// </summary>
        public ImageReader MainImageReader
        {
            get
            {
                return this._mainImageReader;
            }
            set
            {
                if (object.Equals(this._mainImageReader, value))
                {
                    return;
                }

                // The navigation commands assign this property before SourceImage. A listener to
                // this property's change therefore sees the new reader while SourceImage still
                // holds the previous picture.
                this._mainImageReader = value;
                OnPropertyChanged<ImageReader>(x => x.MainImageReader);
            }
        }

        /// <summary>
        /// Unlike the filter, resize and rename toggles, this setter does not call
        /// SaveSettingsforShellExtension. A change here updates PersistentProps and the event
        /// subscribers but leaves the shell extension settings as they were.
        /// </summary>
        public bool IsWatermarkEnabled
        {
            get { return _isWatermarkEnabled; }
            set
            {
                // Assigning the current value returns at once. No save, no publish and no trace
                // happen, so repeated writes of the same state cost nothing and cannot loop.
                if (_isWatermarkEnabled != value)
                {
                    _isWatermarkEnabled = value;
                    OnPropertyChanged<bool>(x => x.IsWatermarkEnabled);
                    // The value is saved to the persistent settings before the event is published,
                    // so subscribers that read the settings already see the new state.
                    PersistentProps.ApplyWatermarkInEditor = value;
                    PersistentProps.Save();
                    // This publish also reaches OnToggleApplyWatermarkInEditor in this instance,
                    // which shows or hides the last selected watermark. The editor thus follows
                    // the toggle without a direct call from the setter. That handler does not
                    // assign IsWatermarkEnabled, so no second publish comes from it.
                    _eventAgreegator.GetEvent<ApplyWatermarkInEditorEvent>().Publish(_isWatermarkEnabled);
                    Trace.WriteLine(string.Format("ApplyWatermarkInEditorEvent Publish from MainWindowViewModel value: {0}", _isWatermarkEnabled));
                }
            }
        }

        public bool IsFilterEnabled
        {
            get { return _isFilterEnabled; }
            set
            {
                if (_isFilterEnabled != value)
                {
                    _isFilterEnabled = value;
                    OnPropertyChanged<bool>(x => x.IsFilterEnabled);

                    // The steps run in this order: field, change notification, settings save,
                    // event, then shell extension settings. Subscribers to EnableFilterEvent run
                    // before the shell extension settings are rewritten.
                    PersistentProps.IsFilterOnImageFilesEnabled = value;
                    PersistentProps.Save();
                    // Subscribers run inside this call, before SaveSettingsforShellExtension.
                    // IsRenameEnabled does these two steps the other way round.
                    _eventAgreegator.GetEvent<EnableFilterEvent>().Publish(_isFilterEnabled);
                    Trace.WriteLine("EnableFilterEvent Publish from MainWindowViewModel value: " + _isFilterEnabled.ToString());

                    //Save the Core Data to the INI for sharing with Extensions
                    iWatermarkPro.SaveSettingsforShellExtension();
                }
            }
        }

        public bool IsResizeEnabled
        {
            get { return _isResizeEnabled; }
            set
            {
                if (_isResizeEnabled != value)
                {
                    _isResizeEnabled = value;
                    OnPropertyChanged<bool>(x => x.IsResizeEnabled);

                    // The same order as IsFilterEnabled: the settings are saved and
                    // EnableResizeEvent is published before the shell extension settings are
                    // rewritten.
                    PersistentProps.IsResizeImagesEnabled = value;
                    PersistentProps.Save();
                    // A subscriber that assigns this property the same value during the event
                    // stops at the inequality test, so the nested call publishes nothing.
                    _eventAgreegator.GetEvent<EnableResizeEvent>().Publish(_isResizeEnabled);
                    Trace.WriteLine("EnableResizeEvent Publish from MainWindowViewModel value: " + _isResizeEnabled.ToString());

                    //Save the Core Data to the INI for sharing with Extensions
                    iWatermarkPro.SaveSettingsforShellExtension();
                }
            }
        }

        public bool IsThumbnailsEnabled
        {
            get { return _isThumbnailsEnabled; }
            set
            {
                if (_isThumbnailsEnabled != value)
                {
                    _isThumbnailsEnabled = value;
                    OnPropertyChanged<bool>(x => x.IsThumbnailsEnabled);

                    // The thumbnail toggle, like the watermark toggle, saves PersistentProps and
                    // publishes, but never rewrites the shell extension settings. Only filter,
                    // resize and rename do.
                    PersistentProps.IsCreateThumbnailsEnabled = value;
                    PersistentProps.Save();
                    _eventAgreegator.GetEvent<EnableThumbnailsEvent>().Publish(_isThumbnailsEnabled);
                    Trace.WriteLine("EnableThumbnailEvent Publish from MainWindowViewModel value: " + _isThumbnailsEnabled.ToString());
                }
            }
        }

        public bool IsRenameEnabled
        {
            get { return _isRenameEnabled; }
            set
            {
                if (_isRenameEnabled != value)
                {
                    _isRenameEnabled = value;
                    OnPropertyChanged<bool>(x => x.IsRenameEnabled);

                    // For rename the shell extension settings are written before the event is
                    // published, the reverse of filter and resize. Subscribers to
                    // EnableRenameEvent run after that write has completed.
                    PersistentProps.IsRenameImagesEnabled = value;
                    PersistentProps.Save();

                    //Save the Core Data to the INI for sharing with Extensions
                    iWatermarkPro.SaveSettingsforShellExtension();
                    // If a subscriber throws here, the settings and the shell extension settings
                    // have already been saved with the new value. The field also already holds it,
                    // so the stored state is not rolled back.
                    _eventAgreegator.GetEvent<EnableRenameEvent>().Publish(_isRenameEnabled);
                    Trace.WriteLine("EnableRenameEvent Publish from MainWindowViewModel value: " + _isRenameEnabled.ToString());
                }
            }
        }
        /// <summary>
        /// This is read-only and forwards the stored setting each time. No change notification is
        /// raised for it.
        /// </summary>
        public bool IsForNorbeTorSite
        {
            get
            {
                return PersistentProps.IsForNorbeTorSite;
            }
        }
        /// <summary>
        /// Each command property has this same setter. The constructor is the only place in this
        /// class that assigns them, and the guard keeps a second assignment of the same command
        /// object from raising PropertyChanged.
        /// </summary>
        public ICommand WatermarkCommand
        {
            get { return _watermarkCommand; }
            set
            {
                if (object.Equals(_watermarkCommand, value))
                {
                    return;
                }

                _watermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.WatermarkCommand);
            }
        }

        public ICommand FilterCommand
        {
            get { return _filterCommand; }
            set
            {
                if (object.Equals(_filterCommand, value))
                {
                    return;
                }

                _filterCommand = value;
                OnPropertyChanged<ICommand>(x => x.FilterCommand);
            }
        }

        public ICommand ResizeCommand
        {
            get { return _resizeCommand; }
            set
            {
                if (object.Equals(_resizeCommand, value))
                {
                    return;
                }

                _resizeCommand = value;
                OnPropertyChanged<ICommand>(x => x.ResizeCommand);
            }
        }

        public ICommand RenameCommand
        {
            get { return _renameCommand; }
            set
            {
                if (object.Equals(_renameCommand, value))
                {
                    return;
                }

                _renameCommand = value;
                OnPropertyChanged<ICommand>(x => x.RenameCommand);
            }
        }

        public ICommand ThumbnailsCommand
        {
            get { return _thumbnailsCommand; }
            set
            {
                if (object.Equals(_thumbnailsCommand, value))
                {
                    return;
                }

                _thumbnailsCommand = value;
                OnPropertyChanged<ICommand>(x => x.ThumbnailsCommand);
            }
        }

        public ICommand MetadataCommand
        {
            get { return _metadataCommand; }
            set
            {
                if (object.Equals(_metadataCommand, value))
                {
                    return;
                }

                _metadataCommand = value;
                OnPropertyChanged<ICommand>(x => x.MetadataCommand);
            }
        }

        public ICommand OutputCommand
        {
            get { return _outputCommand; }
            set
            {
                if (object.Equals(_outputCommand, value))
                {
                    return;
                }

                _outputCommand = value;
                OnPropertyChanged<ICommand>(x => x.OutputCommand);
            }
        }

        public ICommand AdvancedCommand
        {
            get { return _advancedCommand; }
            set
            {
                if (object.Equals(_advancedCommand, value))
                {
                    return;
                }

                _advancedCommand = value;
                OnPropertyChanged<ICommand>(x => x.AdvancedCommand);
            }
        }

        public ICommand RegisterCommand
        {
            get { return _registerCommand; }
            set
            {
                if (object.Equals(_registerCommand, value))
                {
                    return;
                }

                _registerCommand = value;
                OnPropertyChanged<ICommand>(x => x.RegisterCommand);
            }
        }

        public ICommand AddTextWatermarkCommand
        {
            get { return _addTextWatermarkCommand; }
            set
            {
                if (object.Equals(_addTextWatermarkCommand, value))
                {
                    return;
                }

                _addTextWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.AddTextWatermarkCommand);
            }
        }

        public ICommand AddArcTextWatermarkCommand
        {
            get { return _addArcTextWatermarkCommand; }
            set
            {
                if (object.Equals(_addArcTextWatermarkCommand, value))
                {
                    return;
                }

                _addArcTextWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.AddArcTextWatermarkCommand);
            }
        }
        public ICommand AddBannerWatermarkCommand
        {
            get { return _addBannerWatermarkCommand; }
            set
            {
                if (object.Equals(_addBannerWatermarkCommand, value))
                {
                    return;
                }

                _addBannerWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.AddBannerWatermarkCommand);
            }
        }
        public ICommand AddGraphicsWatermarkCommand
        {
            get { return _addGraphicslWatermarkCommand; }
            set
            {
                if (object.Equals(_addGraphicslWatermarkCommand, value))
                {
                    return;
                }

                _addGraphicslWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.AddGraphicsWatermarkCommand);
            }
        }

        public ICommand AddLinesWatermarkCommand
        {
            get { return _addLinesWatermarkCommand; }
            set
            {
                if (object.Equals(_addLinesWatermarkCommand, value))
                {
                    return;
                }

                _addLinesWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.AddLinesWatermarkCommand);
            }
        }

        public ICommand AddQRCodeWatermarkCommand
        {
            get { return _addQRCodeWatermarkCommand; }
            set
            {
                if (object.Equals(_addQRCodeWatermarkCommand, value))
                {
                    return;
                }

                _addQRCodeWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.AddQRCodeWatermarkCommand);
            }
        }

        public ICommand AddStegomarkWatermarkCommand
        {
            get { return _addStegomarkWatermarkCommand; }
            set
            {
                if (object.Equals(_addStegomarkWatermarkCommand, value))
                {
                    return;
                }

                _addStegomarkWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.AddStegomarkWatermarkCommand);
            }
        }

        public ICommand ImportWatermarkCommand
        {
            get { return _importWatermarkCommand; }
            set
            {
                if (object.Equals(_importWatermarkCommand, value))
                {
                    return;
                }

                _importWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.ImportWatermarkCommand);
            }
        }

        /// <summary>
        /// The property is spelled ExportWatermarkComand while its field is
        /// _exportWatermarkCommand. The name raised in PropertyChanged and used by a binding is the
        /// property's, so any binding has to match that spelling exactly.
        /// </summary>
        public ICommand ExportWatermarkComand
        {
            get { return _exportWatermarkCommand; }
            set
            {
                if (object.Equals(_exportWatermarkCommand, value))
                {
                    return;
                }

                _exportWatermarkCommand = value;
                OnPropertyChanged<ICommand>(x => x.ExportWatermarkComand);
            }
        }

        public ICommand SetInputFolderCommand
        {
            get { return _setInputFolderCommand; }
            set
            {
                if (object.Equals(_setInputFolderCommand, value))
                {
                    return;
                }

                _setInputFolderCommand = value;
                OnPropertyChanged<ICommand>(x => x.SetInputFolderCommand);
            }
        }

        public ICommand SetOutputFolderCommand
        {
            get { return _setOutputFolderCommand; }
            set
            {
                if (object.Equals(_setOutputFolderCommand, value))
                {
                    return;
                }

                _setOutputFolderCommand = value;
                OnPropertyChanged<ICommand>(x => x.SetOutputFolderCommand);
            }
        }

        public ICommand SetThumbnailOutputFolderCommand
        {
            get { return _setThumbnailOutputFolderCommand; }
            set
            {
                if (object.Equals(_setThumbnailOutputFolderCommand, value))
                {
                    return;
                }

                _setThumbnailOutputFolderCommand = value;
                OnPropertyChanged<ICommand>(x => x.SetThumbnailOutputFolderCommand);
            }
        }

        public ICommand StegoViewerCommand
        {
            get { return _stegoViewerCommand; }
            set
            {
                if (object.Equals(_stegoViewerCommand, value))
                {
                    return;
                }

                _stegoViewerCommand = value;
                OnPropertyChanged<ICommand>(x => x.StegoViewerCommand);
            }
        }

        public ICommand PhotoInfoCommand
        {
            get { return _photoInfoCommand; }
            set
            {
                if (object.Equals(_photoInfoCommand, value))
                {
                    return;
                }

                _photoInfoCommand = value;
                OnPropertyChanged<ICommand>(x => x.PhotoInfoCommand);
            }
        }

        public ICommand SystemInfoCommand
        {
            get { return _systemInfoCommand; }
            set
            {
                if (object.Equals(_systemInfoCommand, value))
                {
                    return;
                }

                _systemInfoCommand = value;
                OnPropertyChanged<ICommand>(x => x.SystemInfoCommand);
            }
        }

        public ICommand OnlineManualCommand
        {
            get { return _onlineManualCommand; }
            set
            {
                if (object.Equals(_onlineManualCommand, value))
                {
                    return;
                }

                _onlineManualCommand = value;
                OnPropertyChanged<ICommand>(x => x.OnlineManualCommand);
            }
        }

        public ICommand PurchaseOnlineCommand
        {
            get { return _purchaseOnlineCommand; }
            set
            {
                if (object.Equals(_purchaseOnlineCommand, value))
                {
                    return;
                }

                _purchaseOnlineCommand = value;
                OnPropertyChanged<ICommand>(x => x.PurchaseOnlineCommand);
            }
        }

        public ICommand RetriveRegistrationKeyCommand
        {
            get { return _retriveRegistrationKeyCommand; }
            set
            {
                if (object.Equals(_retriveRegistrationKeyCommand, value))
                {
                    return;
                }

                _retriveRegistrationKeyCommand = value;
                OnPropertyChanged<ICommand>(x => x.RetriveRegistrationKeyCommand);
            }
        }

        public ICommand AppWebPageCommand
        {
            get { return _appWebPageCommand; }
            set
            {
                if (object.Equals(_appWebPageCommand, value))
                {
                    return;
                }

                _appWebPageCommand = value;
                OnPropertyChanged<ICommand>(x => x.AppWebPageCommand);
            }
        }

        public ICommand AboutCommand
        {
            get { return _aboutCommand; }
            set
            {
                if (object.Equals(_aboutCommand, value))
                {
                    return;
                }

                _aboutCommand = value;
                OnPropertyChanged<ICommand>(x => x.AboutCommand);
            }
        }

        public ICommand TechSupportCommand
        {
            get { return _techSupportCommand; }
            set
            {
                if (object.Equals(_techSupportCommand, value))
                {
                    return;
                }

                _techSupportCommand = value;
                OnPropertyChanged<ICommand>(x => x.TechSupportCommand);
            }
        }

        public ICommand SendFeedbackCommand
        {
            get { return _sendFeedbackCommand; }
            set
            {
                if (object.Equals(_sendFeedbackCommand, value))
                {
                    return;
                }

                _sendFeedbackCommand = value;
                OnPropertyChanged<ICommand>(x => x.SendFeedbackCommand);
            }
        }

        public ICommand DownloadWindowsCommand
        {
            get { return _downloadWindowsCommand; }
            set
            {
                if (object.Equals(_downloadWindowsCommand, value))
                {
                    return;
                }

                _downloadWindowsCommand = value;
                OnPropertyChanged<ICommand>(x => x.DownloadWindowsCommand);
            }
        }

        public ICommand ExitApplicationCommand
        {
            get { return _exitApplicationCommand; }
            set
            {
                if (object.Equals(_exitApplicationCommand, value))
                {
                    return;
                }

                _exitApplicationCommand = value;
                OnPropertyChanged<ICommand>(x => x.ExitApplicationCommand);
            }
        }

        public ICommand DownloadMacOSCommand
        {
            get { return _downloadMacOSCommand; }
            set
            {
                if (object.Equals(_downloadMacOSCommand, value))
                {
                    return;
                }

                _downloadMacOSCommand = value;
                OnPropertyChanged<ICommand>(x => x.DownloadMacOSCommand);
            }
        }

        public ICommand DownloadIOSCommand
        {
            get { return _downloadIOSCommand; }
            set
            {
                if (object.Equals(_downloadIOSCommand, value))
                {
                    return;
                }

                _downloadIOSCommand = value;
                OnPropertyChanged<ICommand>(x => x.DownloadIOSCommand);
            }
        }

        public ICommand DownloadAndroidCommand
        {
            get { return _downloadAndroidCommand; }
            set
            {
                if (object.Equals(_downloadAndroidCommand, value))
                {
                    return;
                }

                _downloadAndroidCommand = value;
                OnPropertyChanged<ICommand>(x => x.DownloadAndroidCommand);
            }
        }
        public ICommand CheckForUpdatesCommand
        {
            get { return _checkForUpdatesCommand; }
            set
            {
                if (object.Equals(_checkForUpdatesCommand, value))
                {
                    return;
                }

                _checkForUpdatesCommand = value;
                OnPropertyChanged<ICommand>(x => x.CheckForUpdatesCommand);
            }
        }

        public BitmapSource CenterImage
        {
            get
            {
                return this._centerImage;
            }
            set
            {
                if (object.Equals(this._centerImage, value))
                {
                    return;
                }

                this._centerImage = value;
                OnPropertyChanged<BitmapSource>(x => x.CenterImage);
            }
        }

        /// <summary>
        /// This caption is written by both navigation commands and again by OnImageLoad. The
        /// ordinal comparison makes the second write of the same "n of m" text return early, so
        /// each navigation raises one change notification for it.
        /// </summary>
        public string CenterImageText
        {
            get
            {
                return this._centerImageText;
            }
            set
            {
                if (string.Equals(this._centerImageText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._centerImageText = value;
                OnPropertyChanged<string>(x => x.CenterImageText);
            }
        }

        public ICommand NextImageCommand
        {
            get { return _nextImageCommand; }
            set
            {
                if (object.Equals(_nextImageCommand, value))
                {
                    return;
                }

                _nextImageCommand = value;
                OnPropertyChanged<ICommand>(x => x.NextImageCommand);
            }
        }

        public ICommand PreviousImageCommand
        {
            get { return _previousImageCommand; }
            set
            {
                if (object.Equals(_previousImageCommand, value))
                {
                    return;
                }

                _previousImageCommand = value;
                OnPropertyChanged<ICommand>(x => x.PreviousImageCommand);
            }
        }

		/// <summary>
		/// Set once in the constructor from the executing assembly's version. That text has the
		/// form major.minor.build.revision when the assembly version defines all four parts.
		/// </summary>
		public string AppVersionNumber
		{
			get
			{
				return this._appVersionNumber;
			}
			set
			{
				// The comparison is ordinal, so only an exact character-for-character change
				// raises PropertyChanged.
				if (String.Equals(this._appVersionNumber, value, StringComparison.Ordinal))
				{
					return;
				}

				this._appVersionNumber = value;
				OnPropertyChanged<string>(x => x.AppVersionNumber);
			}
		}
        public ICommand AppInfoCommand
        {
            get { return _appInfoCommand; }
            set
            {
                if (object.Equals(_appInfoCommand, value))
                {
                    return;
                }

                _appInfoCommand = value;
                OnPropertyChanged<ICommand>(x => x.AppInfoCommand);
            }
        }
        #endregion

        /// <summary>
        /// MainWindowViewModel Default Constructor
        /// </summary>
        public MainWindowViewModel()
        {
            // Every can-execute predicate returns true, so controls bound to these commands are
            // never disabled by the commands themselves. Any gating must happen inside the
            // handlers.
            WatermarkCommand = new BaseCommand(ExecuteWatermarkCommand, obj => { return true; });
            FilterCommand = new BaseCommand(ExecuteFilterCommand, obj => { return true; });
            ResizeCommand = new BaseCommand(ExecuteResizeCommand, obj => { return true; });
            RenameCommand = new BaseCommand(ExecuteRenameCommand, obj => { return true; });
            ThumbnailsCommand = new BaseCommand(ExecuteThumbnailsCommand, obj => { return true; });
            MetadataCommand = new BaseCommand(ExecuteMetadataCommand, obj => { return true; });
            OutputCommand = new BaseCommand(ExecuteOutputCommand, obj => { return true; });
            AdvancedCommand = new BaseCommand(ExecuteAdvancedCommand, obj => { return true; });
            RegisterCommand = new BaseCommand(ExecuteRegisterCommand, obj => { return true; });
            AddTextWatermarkCommand = new BaseCommand(ExecuteAddTextWatermarkCommand, obj => { return true; });
            AddArcTextWatermarkCommand = new BaseCommand(ExecuteAddArcTextWatermarkCommand, obj => { return true; });
            AddBannerWatermarkCommand = new BaseCommand(ExecuteAddBannerWatermarkCommand, obj => { return true; });
            AddGraphicsWatermarkCommand = new BaseCommand(ExecuteAddGraphicsWatermarkCommand, obj => { return true; });
            AddLinesWatermarkCommand = new BaseCommand(ExecuteAddLinesWatermarkCommand, obj => { return true; });
            AddQRCodeWatermarkCommand = new BaseCommand(ExecuteAddQRCodeWatermarkCommand, obj => { return true; });
            AddStegomarkWatermarkCommand = new BaseCommand(ExecuteAddStegomarkWatermarkCommand, obj => { return true; });
            ImportWatermarkCommand = new BaseCommand(ExecuteImportWatermarkCommand, obj => { return true; });
            ExportWatermarkComand = new BaseCommand(ExecuteExportWatermarkComand, obj => { return true; });
            SetInputFolderCommand = new BaseCommand(ExecuteSetInputFolderCommand, obj => { return true; });
            SetOutputFolderCommand = new BaseCommand(ExecuteSetOutputFolderCommand, obj => { return true; });
            SetThumbnailOutputFolderCommand = new BaseCommand(ExecuteSetThumbnailOutputFolderCommand, obj => { return true; });
            // ExitApplicationCommand is wired to ExecuteApplicationExitCommand. Here the handler
            // name does not follow the property-name pattern used for the other commands.
            ExitApplicationCommand = new BaseCommand(ExecuteApplicationExitCommand, obj => { return true; });
            StegoViewerCommand = new BaseCommand(ExecuteStegoViewerCommand, obj => { return true; });
            PhotoInfoCommand = new BaseCommand(ExecutePhotoInfoCommand, obj => { return true; });
            SystemInfoCommand = new BaseCommand(ExecuteSystemInfoCommand, obj => { return true; });
            OnlineManualCommand = new BaseCommand(ExecuteOnlineManualCommand, obj => { return true; });
            PurchaseOnlineCommand = new BaseCommand(ExecutePurchaseOnlineCommand, obj => { return true; });
            RetriveRegistrationKeyCommand = new BaseCommand(ExecuteRetriveRegistrationKeyCommand, obj => { return true; });
            AppWebPageCommand = new BaseCommand(ExecuteAppWebPageCommand, obj => { return true; });
            AboutCommand = new BaseCommand(ExecuteAboutCommand, obj => { return true; });
            TechSupportCommand = new BaseCommand(ExecuteTechSupportCommand, obj => { return true; });
            SendFeedbackCommand = new BaseCommand(ExecuteSendFeedbackCommand, obj => { return true; });
            DownloadWindowsCommand = new BaseCommand(ExecuteDownloadWindowsCommand, obj => { return true; });
            DownloadMacOSCommand = new BaseCommand(ExecuteDownloadMacOSCommand, obj => { return true; });
            DownloadIOSCommand = new BaseCommand(ExecuteDownloadIOSCommand, obj => { return true; });
            DownloadAndroidCommand = new BaseCommand(ExecuteDownloadAndroidCommand, obj => { return true; });
            CheckForUpdatesCommand = new BaseCommand(ExecuteCheckForUpdatesCommand, obj => { return true; });

            // These assignments run the full setters, so each one that differs from the false
            // field default saves the settings, publishes its event and, for filter, resize and
            // rename, rewrites the shell extension settings. The subscriptions below are made only
            // afterwards, so this instance does not receive its own start-up events.
            IsWatermarkEnabled = PersistentProps.ApplyWatermarkInEditor;
            IsFilterEnabled = PersistentProps.IsFilterOnImageFilesEnabled;
            IsResizeEnabled = PersistentProps.IsResizeImagesEnabled;
            IsRenameEnabled = PersistentProps.IsRenameImagesEnabled;
            IsThumbnailsEnabled = PersistentProps.IsCreateThumbnailsEnabled;

            // The two navigation commands are created after the toggles are loaded. Nothing in the
            // constructor runs them, so this position has no effect on the start-up publishes
            // above.
            NextImageCommand = new BaseCommand(ExecuteNextImage, obj => { return true; });
            PreviousImageCommand = new BaseCommand(ExecutePreviousImage, obj => { return true; });

            // After this point, every setter that publishes also reaches its own handler. The
            // guard in each setter stops the loop: the handler assigns the value just stored, the
            // setter sees no change, and nothing is published again.
            _eventAgreegator.GetEvent<ApplyWatermarkInEditorEvent>().Subscribe(OnToggleApplyWatermarkInEditor);
            _eventAgreegator.GetEvent<EnableFilterEvent>().Subscribe(OnToggleEnableFilter);
            _eventAgreegator.GetEvent<EnableResizeEvent>().Subscribe(OnToggleEnableResize);
            _eventAgreegator.GetEvent<EnableRenameEvent>().Subscribe(OnToggleEnableRename);
            // Each handler is added once per instance and is never removed in this class. Only the
            // image-load subscription keeps a token for later removal.
            _eventAgreegator.GetEvent<EnableThumbnailsEvent>().Subscribe(OnToggleEnableThumbnail);

            // On the first construction the static token is still null, so there is nothing to
            // unsubscribe and the subscribe below runs alone.
            if (!(null == _loadImageEventToken))
            {
                _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Unsubscribe(_loadImageEventToken);
            }
            // The token is static, so it outlives any single instance; unsubscribing the previous
            // token first keeps a second view model from leaving an earlier OnImageLoad handler
            // attached and getting every image-load message twice.
            _loadImageEventToken = _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Subscribe(OnImageLoad);

			// GetExecutingAssembly returns the assembly that holds this view model. Since
			// _appVersionNumber starts null, this first assignment always differs and raises
			// PropertyChanged.
			AppVersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // This command opens the same manual address as OnlineManualCommand, but it ignores
            // failures silently instead of logging them.
            AppInfoCommand = new BaseCommand(obj =>
            {
                try
                {
                    // The address is passed as an argument to the program named in
                    // globalDefines.WindowsExplorerApp. The download commands below instead open
                    // their address through the shell.
                    Process.Start(globalDefines.WindowsExplorerApp, globalDefines.helpManualURL);
                }
                catch
                {
                    // skip and continue, do not die here
                }
                return;
            }, obj => { return true; });

		}

		/// <summary>
		/// Item1 is the one-based position of the shown image and Item2 is the count; for example
		/// (3, 10) displays "3 of 10". The selected watermarks are reloaded so they are drawn onto
		/// the newly loaded image.
		/// </summary>
		private void OnImageLoad(Tuple<int, int> positionAndCount)
        {
            // The tuple is formatted as given; nothing checks its values. Item1 first, then Item2,
            // so a message of (1, 1) shows "1 of 1", and a message of (0, 0) would show "0 of 0".
            CenterImageText = string.Format("{0} of {1}",positionAndCount.Item1, positionAndCount.Item2);
            // SelectedWatermarks is read when the message is handled. The watermarks drawn are
            // whatever is selected at that moment, not at the moment the image was chosen.
            iWatermarkPro.LoadSelectedWatermark(iWatermarkPro.SelectedWatermarks);
        }

        #region Event Subscriptions
        /// <summary>
        /// Called for every ApplyWatermarkInEditorEvent, including the ones this class publishes
        /// itself. It does not set IsWatermarkEnabled; it only shows or hides the last selected
        /// watermark, or passes null when nothing is selected.
        /// </summary>
        private void OnToggleApplyWatermarkInEditor(bool isEnabled)
        {
            // LastOrDefault gives the final element of SelectedWatermarks. With three selected
            // watermarks only the third is passed to ShowWatermarkInEditor together with the flag.
            iWatermarkPro.ShowWatermarkInEditor(iWatermarkPro.SelectedWatermarks.LastOrDefault(), isEnabled);
        }

        /// <summary>
        /// The trace runs before the assignment, so its old value is the one held before the event.
        /// When the event came from this view model's own setter, the two values already match and
        /// the assignment does nothing.
        /// </summary>
        private void OnToggleEnableFilter(bool isEnabled)
        {
            System.Diagnostics.Trace.WriteLine("EnableFilterEvent Received in MainWindowViewModel OldValue: "+ IsFilterEnabled + " New Value: " + isEnabled.ToString());
            // A value published by another component runs the full setter here. That saves the
            // settings, publishes EnableFilterEvent again and rewrites the shell extension
            // settings. The republished event comes back to this handler with an equal value and
            // stops.
            IsFilterEnabled = isEnabled;
        }

        private void OnToggleEnableResize(bool isEnabled)
        {
            Trace.WriteLine("EnableResizeEvent Received in MainWindowViewModel value: " + isEnabled.ToString());
            // The echo works as for filter. A new value from another publisher is saved,
            // republished and written to the shell extension settings. The nested publish comes
            // back here equal and stops.
            IsResizeEnabled = isEnabled;
        }

        private void OnToggleEnableRename(bool isEnabled)
        {
            Trace.WriteLine("EnableRenameEvent Received in MainWindowViewModel value: " + isEnabled.ToString());
            // A new value from another publisher is written to the shell extension settings and
            // then republished from inside this handler. Every subscriber, including the first
            // publisher's own handler if it has one, receives the same value a second time.
            IsRenameEnabled = isEnabled;
        }

        private void OnToggleEnableThumbnail(bool isEnabled)
        {
            Trace.WriteLine("EnableThumbnailEvent Received in MainWindowViewModel value: " + isEnabled.ToString());
            // For thumbnails the echo saves the settings and republishes EnableThumbnailsEvent,
            // but the shell extension settings are not written.
            IsThumbnailsEnabled = isEnabled;
        }

        #endregion Event Subscriptions

        #region Command Handlers
        /// <summary>
        /// When the command parameter is a bool, for example the checked state of a toggle button,
        /// that value is used directly. Any other parameter, including null, flips the current
        /// state.
        /// </summary>
        private void ExecuteWatermarkCommand(object obj)
        {
            if ((null != obj) && obj is bool)
            {
                IsWatermarkEnabled = (bool)obj;

            }
            else
            {
                //call the Toogle button event
                IsWatermarkEnabled = !IsWatermarkEnabled;
            }
        }

        private void ExecuteFilterCommand(object obj)
        {
            // This handler, like the resize, rename, thumbnails, metadata, output, advanced and
            // register handlers, only opens a page with the current main window. Turning a feature
            // on or off goes through the matching Is...Enabled property, not through these page
            // commands.
            FilterPage.Show(Application.Current.MainWindow);
        }

        private void ExecuteResizeCommand(object obj)
        {
            ResizePage.Show(Application.Current.MainWindow);
        }

        private void ExecuteRenameCommand(object obj)
        {
            RenamePage.Show(Application.Current.MainWindow);
        }

        private void ExecuteThumbnailsCommand(object obj)
        {
            ThumbnailPage.Show(Application.Current.MainWindow);
        }

        private void ExecuteMetadataCommand(object obj)
        {
            MetadataPage.Show(Application.Current.MainWindow);
        }

        private void ExecuteOutputCommand(object obj)
        {
            OutputPage.Show(Application.Current.MainWindow);
        }

        private void ExecuteAdvancedCommand(object obj)
        {
            AdvancePage.Show(Application.Current.MainWindow);
        }

        private void ExecuteRegisterCommand(object obj)
        {
            RegisterPage.Show(Application.Current.MainWindow);
        }

        private void ExecuteAddTextWatermarkCommand(object obj)
        {
            // The new watermark is created in the full watermark collection, while export acts
            // only on the selected watermarks.
            iWatermarkPro.CreateTextWatermark(iWatermarkPro.AllWatermarks);
        }

        private void ExecuteAddArcTextWatermarkCommand(object obj)
        {
            // All the Add...Watermark handlers follow the pattern noted for text watermarks. Each
            // passes iWatermarkPro.AllWatermarks and nothing from the command parameter.
            iWatermarkPro.CreateArcTextWatermark(iWatermarkPro.AllWatermarks);
        }

        private void ExecuteAddBannerWatermarkCommand(object obj)
        {
            iWatermarkPro.CreateBannerWatermark(iWatermarkPro.AllWatermarks);
        }

        private void ExecuteAddGraphicsWatermarkCommand(object obj)
        {
            iWatermarkPro.CreateGraphicsWatermark(iWatermarkPro.AllWatermarks);
        }

        private void ExecuteAddLinesWatermarkCommand(object obj)
        {
            iWatermarkPro.CreateLinesWatermark(iWatermarkPro.AllWatermarks);
        }

        private void ExecuteAddQRCodeWatermarkCommand(object obj)
        {
            iWatermarkPro.CreateQRCodeWatermark(iWatermarkPro.AllWatermarks);
        }

        private void ExecuteAddStegomarkWatermarkCommand(object obj)
        {
            iWatermarkPro.CreateStegomarkWatermark(iWatermarkPro.AllWatermarks);
        }

        private void ExecuteImportWatermarkCommand(object obj)
        {
            // No collection is passed here, unlike the create handlers and export. Which
            // collection an imported watermark joins is left to ImportWatermark.
            iWatermarkPro.ImportWatermark();
        }

        private void ExecuteExportWatermarkComand(object obj)
        {
            // SelectedWatermarks is passed as it is. This handler does not check for an empty
            // selection before exporting.
            iWatermarkPro.ExportWatermark(iWatermarkPro.SelectedWatermarks);
        }

        private void ExecuteSetInputFolderCommand(object obj)
        {
            // The input folder is picked by iWatermarkPro itself. The two output-folder handlers
            // below instead show their own dialog and publish the chosen path as an event.
            iWatermarkPro.ChooseInputFolder();
        }

        private void ExecuteSetOutputFolderCommand(object obj)
        {
            using FolderBrowserDialog FolderBrowserDialog1 = new FolderBrowserDialog();
            // Rooting the dialog at MyComputer lets the user pick any drive.
            FolderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;

            // ShowDialog blocks until the user closes the dialog. The using declaration disposes
            // the dialog only when the method returns, after SelectedPath has been read for the
            // publish.
            DialogResult diaResult = FolderBrowserDialog1.ShowDialog();
            // Only an OK result publishes SelectedPath to the SetOutputFolderEvent subscribers.
            // Unlike the thumbnail version, this method has no try block, so an exception from the
            // dialog propagates.
            if (diaResult == DialogResult.OK)
            {
                SetOutputFolderEvent setOutputFolderEvent = _eventAgreegator.GetEvent<SetOutputFolderEvent>();
                // The path is published as the dialog returns it. This method does not store it,
                // so keeping it is left to the SetOutputFolderEvent subscribers.
                setOutputFolderEvent.Publish(FolderBrowserDialog1.SelectedPath);
            }
        }

        private void ExecuteSetThumbnailOutputFolderCommand(object obj)
        {
            // The try also covers creating and showing the dialog. With the empty catch, any
            // failure ends the command quietly: no event is published and nothing is logged.
            try
            {
                using FolderBrowserDialog FolderBrowserDialog1 = new FolderBrowserDialog();
                FolderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;

                DialogResult diaResult = FolderBrowserDialog1.ShowDialog();
                if (diaResult == DialogResult.OK)
                {
                    SetThumbnailsFolderEvent setThumbnailsFolderEvent = _eventAgreegator.GetEvent<SetThumbnailsFolderEvent>();
                    // As with the output folder, only the event carries the path. The thumbnail
                    // folder is not written to PersistentProps here.
                    setThumbnailsFolderEvent.Publish(FolderBrowserDialog1.SelectedPath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shutdown ends the application even when other windows are open; any exception during
        /// shutdown is ignored.
        /// </summary>
        private void ExecuteApplicationExitCommand(object obj)
        {
            try
            {
                // Shutdown is called on the current Application object. The empty catch means a
                // failure here leaves the application running with no message and no log entry.
                Application.Current.Shutdown();
            }
            catch
            {

            }
        }

        private void ExecuteStegoViewerCommand(object obj)
        {
            // The viewer, photo info and system info windows are opened with
            // Application.Current.MainWindow, read at the moment the command runs.
            StegoViewer.Show(Application.Current.MainWindow);
        }

        private void ExecutePhotoInfoCommand(object obj)
        {
            PhotoInfoView.Show(Application.Current.MainWindow);
        }

        private void ExecuteSystemInfoCommand(object obj)
        {
            SystemInfo.Show(Application.Current.MainWindow);
        }

        private void ExecuteOnlineManualCommand(object obj)
        {
            try
            {
                // The manual address is given as the argument of the program named in
                // WindowsExplorerApp, not opened through the shell. A failure to start that
                // program is logged to the general log and not rethrown, so the command simply
                // does nothing visible.
                Process.Start(globalDefines.WindowsExplorerApp, globalDefines.helpManualURL);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error on #. Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecutePurchaseOnlineCommand(object obj)
        {
            try
            {
                // This handler launches like the manual command, with the purchase address from
                // globalDefines in its place.
                Process.Start(globalDefines.WindowsExplorerApp, globalDefines.purchaseOnlineURL);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error on #. Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecuteRetriveRegistrationKeyCommand(object obj)
        {
            try
            {
                // The launch and logging are the same as for the manual command; only the address
                // differs.
                Process.Start(globalDefines.WindowsExplorerApp, globalDefines.retriveSerialNumberURL);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error on #. Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecuteAppWebPageCommand(object obj)
        {
            try
            {
                // The launch and logging are the same as for the manual command; only the address
                // differs.
                Process.Start(globalDefines.WindowsExplorerApp, globalDefines.iWaterMarkWebPageURL);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error on #. Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecuteAboutCommand(object obj)
        {
            AboutPage.Show(Application.Current.MainWindow);
        }

        private void ExecuteTechSupportCommand(object obj)
        {
            try
            {
                // This launch is the same as the handlers above, but its log message is shorter.
                Process.Start(globalDefines.WindowsExplorerApp, globalDefines.technicalSupportURL);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecuteSendFeedbackCommand(object obj)
        {
            FeedbackPage.Show(Application.Current.MainWindow);
        }

        private void ExecuteDownloadWindowsCommand(object obj)
        {
            try
            {
                // With UseShellExecute set to true, the address is opened by the system's default
                // handler. On .NET Core this property defaults to false, and an address given as
                // FileName would then fail to start.
                Process.Start(new ProcessStartInfo
                {
                    FileName = globalDefines.downloadWindowsURL,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecuteDownloadMacOSCommand(object obj)
        {
            try
            {
                // This uses the same shell launch as the Windows download, with the address taken
                // from downloadMACURL.
                Process.Start(new ProcessStartInfo
                {
                    FileName = globalDefines.downloadMACURL,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecuteDownloadIOSCommand(object obj)
        {
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = globalDefines.downloadMacOSURL,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        private void ExecuteDownloadAndroidCommand(object obj)
        {
            try
            {
                // The address from downloadAndriodURL is opened through the shell. A failure is
                // logged in the same way as the other downloads.
                Process.Start(new ProcessStartInfo
                {
                    FileName = globalDefines.downloadAndriodURL,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        async void ExecuteCheckForUpdatesCommand(object obj)
        {
            try
            {

                // Corporate registrations skip the update check entirely; the command returns
                // without showing any message.
                if (globalDefines.isCorporateRegisteration)
                {
                    return;
                }

                // The appcast address is fixed in this method, unlike the other addresses, which
                // come from globalDefines. The updater reads its list of releases from this
                // location.
                string appcastUrl = "https://updates.vendor.example/iwatermark-pro-2-windows/appcast.xml";
                // This XML-encoded DSA public key is used exactly as written. In Strict mode any
                // change to its text causes every update signed with the server's key to fail
                // verification.
                string dsaPublicKey = "<DSAKeyValue><P>kQzhDfEnpFLM87j4nEDrkNKAeW9LyOTxVNGdlsQ4SZ2JCc7yAKrxUHGGJIMYLhaAgfOtQkxIW5B026C7c+ubUz1qP+QvH57eLeY7z99/RCOVc2+fdPvf8kx4dRGqt8aqpk9T+5AYo+sG7wbIW6toIwkG2Cb/drUO8yL8/0Fjc2k=</P><Q>qwRbP6CKOe2NAcGUgC7ct4XqN0c=</Q><G>gdoLy31z6l3H5tE0nE1DbY0Gncta3Pb+HQxe+ibnbnzn6HUFLh8tjf3l1jE4VdutV+Da6Rf1Rg2wzVQlLoJUUd3x/XRbTsznMmAOyOtwCZjCW0A5GcQ51XTMrR5BuhgbQ8tzJ4ztLV6PgksyCHmAYKB8KrtFuUupitOklgNwQDE=</G><Y>jRc9E4U+8kYF9/JcNkNavw4ptJCtVMMOtbQLSpxo2FrB7sNDUTfoQhmeJ/5SyCJir/nKPyRB0cyctXPe9ui1YwraixckbGg5xw3cQeY6XPaBGYIX9/0KMFBVWbFeM8CWIL4N7Xv7WTmPMKtuWsZ8mewfYZw8QVEOQ4I9nmy2B2s=</Y><Seed>GJidE6PlB9O/gxxRuif+DqVTgN4=</Seed><PgenCounter>Kg==</PgenCounter></DSAKeyValue>";

                // The icon file is loaded on every check. If the file is missing, the constructor
                // throws, and the catch below logs it, so no update check happens.
                var icon = new System.Drawing.Icon(Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), globalDefines.AppIconName));

                // Strict security mode with the DSA public key means an update is accepted only if
                // its signature matches that key. The key and the appcast URL have to change
                // together with the server's signing key.
                var sparkle = new NetSparkle.Sparkle(appcastUrl, icon, NetSparkle.Enums.SecurityMode.Strict, dsaPublicKey)
                {
                    SecurityProtocolType = System.Net.SecurityProtocolType.Tls12, // force TLS 1.2
                    RelaunchAfterUpdate = true,
                    HideSkipButton = true,
                    LogWriter = { PrintDiagnosticToConsole = PersistentProps.IsGeneralLog }
                };

                // This method is async void, so the catch below is the only place where failures
                // from the check are handled. Exceptions are logged and are not seen by the caller
                // of the command.
                await sparkle.CheckForUpdatesAtUserRequest();
            }
            catch (Exception ex)
            {
                // Update failures go to the write-file log, not the general log used by the other
                // handlers. They are written whatever the value of IsGeneralLog.
                LogManager.GetInstance().GoLogMessage("Exception updating iWatermarkpro  " + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
            }
        }

        private void ExecuteNextImage(object obj)
        {
            try
            {
                // With an empty file list the command does nothing except clear the cursor
                // override in the finally block.
                if (MainWindow._sourceImageFilesList.Count() > 0)
                {
                    // On the last image this test fails and the command does nothing. The index is
                    // not wrapped around to the first image.
                    if (MainWindow.imageIndex + 1 < MainWindow._sourceImageFilesList.Count())
                    {

                        // The wait cursor is set only inside the branch, but the finally block
                        // below always clears the override, including when the command did
                        // nothing.
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                        // The preview flag moves from the old entry to the new one before the file
                        // is read. If the read throws, the new entry stays flagged and the index
                        // stays advanced, even though SourceImage still holds the old picture.
                        MainWindow._sourceImageFilesList[MainWindow.imageIndex].IsPreviwerImage = false;
                        // The increment is a prefix, so the shared index moves before it is used.
                        // At index 4, entry 4 loses the preview flag and entry 5 gains it, and
                        // every later line reads 5.
                        MainWindow._sourceImageFilesList[++MainWindow.imageIndex].IsPreviwerImage = true;

                        // The reader for the new path is stored in MainImageReader first. The same
                        // reader then produces SourceImage, so both properties refer to the same
                        // file.
                        MainImageReader = new ImageReader(MainWindow._sourceImageFilesList[MainWindow.imageIndex].ImageFullyQualifiedPath);
                        // LoadImage and ToBitmapSource run on the calling thread. The wait cursor
                        // set above stays visible for as long as this read takes.
                        SourceImage = MainImageReader.LoadImage().ToBitmapSource();
                        iWatermarkPro.LoadSelectedWatermark(iWatermarkPro.SelectedWatermarks);

                        // The index is zero-based and the text is one-based: index 2 in a list of
                        // 10 gives imagePosition 3 and "3 of 10". The list is known to be non-empty here, so
                        // the 0 branch is never taken.
                        int imagePosition = MainWindow._sourceImageFilesList.Count() > 0 ? MainWindow.imageIndex + 1 : 0;
                        CenterImageText = string.Format("{0} of {1}", imagePosition, MainWindow._sourceImageFilesList.Count());
                        // This view model also subscribes to this event, so OnImageLoad runs as
                        // well: it writes the same text again and reloads the selected watermarks
                        // a second time.
                        _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Publish(new Tuple<int, int>(imagePosition, MainWindow._sourceImageFilesList.Count()));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged to the general log and not rethrown. SourceImage keeps
                // the previous picture while the list's preview flag and index have already moved.
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
            finally
            {
                // Clearing the override gives every element its own cursor back.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void ExecutePreviousImage(object obj)
        {
            try {
                // With an empty list nothing runs. The cursor is never set on that path, so having
                // no finally block does no harm there.
                if (MainWindow._sourceImageFilesList.Count() > 0)
                {
                    // At index 0 the command does nothing. Going back from the first image does
                    // not wrap to the last one.
                    if (MainWindow.imageIndex > 0)
                    {
                        // In this method the index moves before the wait cursor is set, the
                        // reverse of ExecuteNextImage. There is no finally block here, so the
                        // override is cleared in the branch and in the catch but not on any other
                        // path.
                        MainWindow._sourceImageFilesList[MainWindow.imageIndex].IsPreviwerImage = false;
                        // The prefix decrement changes the shared index before it is used, so
                        // every later line reads the new position.
                        MainWindow._sourceImageFilesList[--MainWindow.imageIndex].IsPreviwerImage = true;

                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                        // The loading steps are the same as in ExecuteNextImage and in the same
                        // order: reader, then bitmap, then the watermarks are reloaded onto the
                        // new picture.
                        MainImageReader = new ImageReader(MainWindow._sourceImageFilesList[MainWindow.imageIndex].ImageFullyQualifiedPath);
                        SourceImage = MainImageReader.LoadImage().ToBitmapSource();
                        iWatermarkPro.LoadSelectedWatermark(iWatermarkPro.SelectedWatermarks);

                        // After the decrement, index 0 gives position 1. Going back from the
                        // second of 10 images therefore shows "1 of 10".
                        int imagePosition = MainWindow._sourceImageFilesList.Count() > 0 ? MainWindow.imageIndex + 1 : 0;
                        CenterImageText = string.Format("{0} of {1}", imagePosition, MainWindow._sourceImageFilesList.Count());
                        // As in ExecuteNextImage, this instance's OnImageLoad also handles the
                        // publish, rewriting the caption with equal text and reloading the
                        // watermarks again.
                        _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Publish(new Tuple<int, int>(imagePosition, MainWindow._sourceImageFilesList.Count()));

                        // This is reached only when every step above completed without an
                        // exception.
                        System.Windows.Input.Mouse.OverrideCursor = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // The override is cleared here whether the failure happened before or after the
                // wait cursor was set. Clearing an override that was never set leaves the cursor
                // unchanged.
                System.Windows.Input.Mouse.OverrideCursor = null;
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }
        #endregion
    }
}
