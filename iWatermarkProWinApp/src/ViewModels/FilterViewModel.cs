/*
 * Binds the filter settings page to a FilterModel seeded from the persisted properties and keeps
 * it in step with other views through Prism events. Toggling the IsFilerImagesEnabled switch
 * publishes EnableFilterEvent, and incoming publications of that event set the switch; setting
 * edits publish FilterPagePropertyChangeEvent. Reset, from this page's command or from a
 * ResetToDefaultMessageEvent, restores fixed defaults and publishes the switch state. Subscription
 * tokens are static, so each new instance removes the previous instance's handlers before adding
 * its own.
 */
using iWatermarkPro.Core;
using iWatermarkProWinApp.Models;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// FilterViewModel class
    /// </summary>
    /// <seealso cref="iWatermarkProWinApp.ViewModels.BaseViewModel" />
    internal class FilterViewModel : BaseViewModel
    {
        #region Fields
        #region Private

        private FilterModel _filter;
        /// <summary>
        /// Taken from EventAggregatorManager when the instance is created; all publishing and
        /// subscribing in this class goes through it.
        /// </summary>
        private IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

        /// <summary>
        /// Static, so shared by all instances: each constructor unsubscribes whichever instance
        /// subscribed before it, leaving the last-created instance as the one whose handlers stay
        /// registered.
        /// </summary>
        private static SubscriptionToken _eventSubscriptionToken = null;
        private static SubscriptionToken _resetAllEventSubscriptionToken = null;

        #endregion Private
        #endregion Fields
        #region Properties
        #region Public

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>
        /// The filter.
        /// </value>
        public FilterModel Filter
        {
            get { return _filter; }
            set
            {
                // Assigning an equal model returns early, so no change notification is raised.
                if (object.Equals(_filter, value))
                {
                    return;
                }
                _filter = value;
                OnPropertyChanged(() => Filter);
            }
        }

        #region Commands
        private ICommand _resetToDefaultsCommand;

        /// <summary>
        /// Gets or sets the reset to defaults command.
        /// </summary>
        /// <value>
        /// The reset to defaults command.
        /// </value>
        public ICommand ResetToDefaultsCommand
        {
            get => _resetToDefaultsCommand;
            set
            {
                if (object.Equals(_resetToDefaultsCommand, value))
                {
                    return;
                }
                _resetToDefaultsCommand = value;
                OnPropertyChanged(() => ResetToDefaultsCommand);
            }
        }

        private ICommand _filterSettingChangeCommand;

        /// <summary>
        /// Gets or sets the filter setting change command.
        /// </summary>
        /// <value>
        /// The filter setting change command.
        /// </value>
        public ICommand FilterSettingChangeCommand
        {
            get => _filterSettingChangeCommand;
            set
            {
                if (object.Equals(_filterSettingChangeCommand, value))
                {
                    return;
                }
                _filterSettingChangeCommand = value;
                OnPropertyChanged(() => FilterSettingChangeCommand);
            }
        }
        private ICommand _fileSizeSettingChangeCommand;
        /// <summary>
        /// Gets or sets the file size setting change command.
        /// </summary>
        /// <value>
        /// The file size setting change command.
        /// </value>
        public ICommand FileSizeSettingChangeCommand
        {
            get => _fileSizeSettingChangeCommand;
            set
            {
                if (object.Equals(_fileSizeSettingChangeCommand, value))
                {
                    return;
                }
                _fileSizeSettingChangeCommand = value;
                OnPropertyChanged(() => FileSizeSettingChangeCommand);
            }
        }
        private ICommand _onToggleFilterCommand;
        /// <summary>
        /// Gets or sets the on toggle filter command.
        /// </summary>
        /// <value>
        /// The on toggle filter command.
        /// </value>
        public ICommand OnToggleFilterCommand
        {
            get => _onToggleFilterCommand;
            set
            {
                if (object.Equals(_onToggleFilterCommand, value))
                {
                    return;
                }
                _onToggleFilterCommand = value;
                OnPropertyChanged(() => OnToggleFilterCommand);
            }
        }
        private ICommand _closeCommand;
        /// <summary>
        /// Gets or sets the close command.
        /// </summary>
        /// <value>
        /// The close command.
        /// </value>
        public ICommand CloseCommand
        {
            get => _closeCommand;
            set
            {
                if (object.Equals(_closeCommand, value))
                {
                    return;
                }
                _closeCommand = value;
                OnPropertyChanged(() => CloseCommand);
            }
        }

        #endregion Commands
        #endregion Public
        #endregion Properties

        #region Constructor
        public FilterViewModel() : base()
        {
            Trace.WriteLine("ctor FilterViewModel called");
            // Every field is copied from the persisted properties; the stored size unit is a
            // number cast to FilterFileSize.Sizes, and a number with no matching member still
            // casts without error.
            Filter = new FilterModel()
            {
                IsFilerImagesEnabled = BaseViewModel.PersistentProps.IsFilterOnImageFilesEnabled,
                IsFilesNameEnabled = BaseViewModel.PersistentProps.isFileNameContains,
                FilesNameContains = BaseViewModel.PersistentProps.filesNameContains,
                IsFilesLargerEnabled = BaseViewModel.PersistentProps.isLargerFilesEnabled,
                SelectedSizeOption = (FilterFileSize.Sizes)BaseViewModel.PersistentProps.filterFileSize,
                LargerFilesSize = BaseViewModel.PersistentProps.largerFilesSize,
                IsFilesSmallerEnabled = BaseViewModel.PersistentProps.isSmallerFilesEnabled,
                SmallerFilesSize = BaseViewModel.PersistentProps.smallerFilesSize,
                IsJPEGImagesEnabled = BaseViewModel.PersistentProps.isJPEGFilterEnabled,
                IsRAWImagesEnabled = BaseViewModel.PersistentProps.isRAWFilterEnabled,
                IsTIFFImagesEnabled = BaseViewModel.PersistentProps.isTIFFFilterEnabled,
                IsPNGImagesEnabled = BaseViewModel.PersistentProps.isPNGFilterEnabled,
                IsWEBPImagesEnabled = BaseViewModel.PersistentProps.isWebPFilterEnabled,
                IsPSDImagesEnabled = BaseViewModel.PersistentProps.isPSDFilterEnabled,
                IsGIFImagesEnabled = BaseViewModel.PersistentProps.isGIFFilterEnabled,
                IsHEICImagesEnabled = BaseViewModel.PersistentProps.isHEICFilterEnabled,
                IsOtherImagesEnabled = BaseViewModel.PersistentProps.isOtherFilterEnabled,
                IsKeywordsEnabled = BaseViewModel.PersistentProps.isKeywordFilterEnabled,
                Keywords = BaseViewModel.PersistentProps.keywords,
                IsMetadataEnabled = BaseViewModel.PersistentProps.isMetadataFilterEnabled,
                Metadata = BaseViewModel.PersistentProps.metadata
            };

            // The unit choices are built here rather than restored: Bytes, KB and MB, each paired
            // with its Sizes member.
            Filter.SizeOptions = new ObservableCollection<FilterFileSize>()
            {
                new FilterFileSize("Bytes", FilterFileSize.Sizes.Byte),
                new FilterFileSize("KB", FilterFileSize.Sizes.KB),
                new FilterFileSize("MB", FilterFileSize.Sizes.MB)
            };

            // The selected unit is assigned again now that SizeOptions holds its three entries;
            // the initializer's assignment ran before this list was attached.
            Filter.SelectedSizeOption = (FilterFileSize.Sizes)BaseViewModel.PersistentProps.filterFileSize;

            // OnResetToDefault ignores its bool, so passing false here behaves the same as a reset
            // arriving by event.
            ResetToDefaultsCommand = new BaseCommand(obj => OnResetToDefault(false), obj => true);

            OnToggleFilterCommand = new BaseCommand(obj =>
            {
                // Publishes the current switch value; because this instance also subscribes to
                // EnableFilterEvent, its own handler receives the value and writes it back
                // unchanged.
                _eventAgreegator.GetEvent<EnableFilterEvent>().Publish(Filter.IsFilerImagesEnabled);
            }, obj => true
            );

            FilterSettingChangeCommand = new BaseCommand(obj =>
            {
                // Publishes true on every setting change; the payload carries no detail of which
                // setting changed.
                _eventAgreegator.GetEvent<FilterPagePropertyChangeEvent>().Publish(true);

            }, obj => true
            );


            // A null or non-Window parameter does nothing, because of the as-cast and the
            // null-conditional call.
            CloseCommand = new BaseCommand(obj => (obj as Window)?.Close(), obj => true);

            // Dropping the earlier instance's handler first keeps a recreated page from leaving an
            // older model that still reacts to toggles.
            if (_eventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<EnableFilterEvent>().Unsubscribe(_eventSubscriptionToken);
            }
            _eventSubscriptionToken = _eventAgreegator.GetEvent<EnableFilterEvent>().Subscribe(OnToggleEnableFilter);


            if (_resetAllEventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Unsubscribe(_resetAllEventSubscriptionToken);
            }
            // As with the toggle event, reset broadcasts reach only the most recently created
            // instance's handler.
            _resetAllEventSubscriptionToken = _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Subscribe(OnResetToDefault);
        }
        #endregion

        private void OnToggleEnableFilter(bool isEnabled)
        {
            Trace.WriteLine($"EnableFilterEvent Received in FilterViewModel OldValue: {Filter.IsFilerImagesEnabled}" + " NewValue: " + isEnabled.ToString());
            // Sets only the model and publishes nothing, so the round trip started by
            // OnToggleFilterCommand ends here.
            Filter.IsFilerImagesEnabled = isEnabled;
        }

        private void OnResetToDefault(bool reset)
        {
            // Restores fixed defaults: the main switch and the name, size, keyword and metadata
            // filters off, every file-type toggle on, unit KB, sample texts for the name, keyword
            // and metadata fields, and sizes from globalDefines.
            Filter.IsFilerImagesEnabled = false;
            Filter.IsFilesNameEnabled = false;
            Filter.FilesNameContains = "DSC";
            Filter.IsFilesLargerEnabled = false;
            Filter.LargerFilesSize = globalDefines.filesLargerSize;
            Filter.SelectedSizeOption = FilterFileSize.Sizes.KB;
            Filter.IsFilesSmallerEnabled = false;
            Filter.SmallerFilesSize = globalDefines.filesSmallerSize;
            Filter.IsJPEGImagesEnabled = true;
            Filter.IsRAWImagesEnabled = true;
            Filter.IsTIFFImagesEnabled = true;
            Filter.IsPNGImagesEnabled = true;
            Filter.IsWEBPImagesEnabled = true;
            Filter.IsPSDImagesEnabled = true;
            Filter.IsGIFImagesEnabled = true;
            Filter.IsHEICImagesEnabled = true;
            Filter.IsOtherImagesEnabled = true;
            Filter.IsKeywordsEnabled = false;
            Filter.Keywords = "People,Portrait";
            Filter.IsMetadataEnabled = false;
            Filter.Metadata = "Comments";

            // Tells other views the switch is now off; this instance's own EnableFilterEvent
            // handler also receives it and sets the value, which is already false.
            _eventAgreegator.GetEvent<EnableFilterEvent>().Publish(Filter.IsFilerImagesEnabled);
        }
    }
}
