/*
 * Shows the progress of a watermarking run in a window that listens to two events. The constructor
 * replaces any earlier instance's subscriptions, held in static tokens, with its own, so the
 * newest window receives ProcessWatermarkEvent and ApplicationMessageEvent. OnProcessWatermark
 * turns each per-image payload into a percentage, a count message, a thumbnail preview and the
 * output path, deleting the thumbnail file once it is read. OnApplicationMessage shows the run's
 * text and starts or stops the busy ring on "Started" and "Finished".
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ImageMagick;
using iWatermarkPro.Core;
using Prism.Events;

namespace iWatermarkProWinApp.ViewModels
{
    class ProcessOutputViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Static, like the tokens below, so a new instance unsubscribes the previous instance's
        /// handlers through the same field.
        /// </summary>
        private static IEventAggregator _eventAgreegator = EventAggregatorManager.Get();
        private static SubscriptionToken _processWatermarkEventToken = null;
        private static SubscriptionToken _applicationMessageEventToken = null;

        private int _processStatus;
        /// <summary>
        /// Progress percentage, computed in OnProcessWatermark and reset to 0 when a message
        /// containing "Started" arrives.
        /// </summary>
        public int ProcessStatus
        {
            get => _processStatus;
            set
            {
                if (_processStatus == value) return;
                _processStatus = value;
                OnPropertyChanged(Clue.ProcessStatus);
            }
        }

        private BitmapSource _processedImage;
        public BitmapSource ProcessedImage
        {
            get => _processedImage;
            set
            {
                if (Equals(_processedImage, value)) return;
                _processedImage = value;
                OnPropertyChanged(Clue.ProcessedImage);
            }
        }

        private string _statusMessage;
        public string StatusMessage
        {
            get => _statusMessage;
            set
            {
                // Ordinal comparison means a change only in letter case still counts as a new
                // value and raises a notification.
                if (string.Equals(_statusMessage, value, StringComparison.Ordinal) ) return;
                _statusMessage = value;
                OnPropertyChanged(Clue.StatusMessage);
            }
        }

        private string _processingText;
        public string ProcessingText
        {
            get => _processingText;
            set
            {
                if (string.Equals(_processingText, value, StringComparison.Ordinal)) return;
                _processingText = value;
                OnPropertyChanged(Clue.ProcessingText);
            }
        }

        private string _imagePath;
        public string ImagePath
        {
            get => _imagePath;
            set
            {
                if (string.Equals(_imagePath, value, StringComparison.Ordinal)) return;
                _imagePath = value;
                OnPropertyChanged(Clue.ImagePath);
            }
        }

        private bool _isRingActive;
        public bool IsRingActive
        {
            get => _isRingActive;
            set
            {
                if (_isRingActive == value) return;
                _isRingActive = value;
                OnPropertyChanged(Clue.IsRingActive);
            }
        }

        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set
            {
                if (Equals(_closeCommand, value)) return;
                _closeCommand = value;
                OnPropertyChanged(Clue.CloseCommand);
            }
        }

        #endregion

        #region Methods
        public ProcessOutputViewModel()
        {
            // Closes the window passed as the command parameter. For any other parameter,
            // including null, the as-cast gives null and the call is skipped.
            CloseCommand = new BaseCommand( obj => (obj as Window)?.Close(), m => true);
            IsRingActive = false;

            if (_processWatermarkEventToken is not null)
            {
                _eventAgreegator.GetEvent<ProcessWatermarkEvent>().Unsubscribe(_processWatermarkEventToken);
            }
            _processWatermarkEventToken = _eventAgreegator.GetEvent<ProcessWatermarkEvent>().Subscribe(OnProcessWatermark);


            if (_applicationMessageEventToken is not null)
            {
                _eventAgreegator.GetEvent<ApplicationMessageEvent>().Unsubscribe(_applicationMessageEventToken);
            }
            _applicationMessageEventToken = _eventAgreegator.GetEvent<ApplicationMessageEvent>().Subscribe(OnApplicationMessage);
        }

        private void OnProcessWatermark(WatermarkProcessEventPayload payload)
        {
            try
            {
                try
                {
                    // The float cast keeps the fraction: 3 of 8 gives 37.5, and the int cast
                    // truncates it to 37.
                    ProcessStatus = ((int)((float)payload.CurrentCount / payload.Total * 100.0f));
                }
                catch(DivideByZeroException e)
                {
                    LogManager.GetInstance().GoLogMessage(e.Message, ILogManager.LogLevels.Warning, BaseViewModel.PersistentProps.IsWritingFilesLog);
                }
                StatusMessage = payload.CurrentCount.ToString() + " image(s) processed";
                if (!string.IsNullOrWhiteSpace(payload.ThumbnailPath))
                {
                    // If reading or converting the thumbnail throws, the outer catch swallows it,
                    // and the ImagePath update and file deletion below do not run.
                    iWatermarkProWinApp.Utilities.ImageReader thumbReader = new iWatermarkProWinApp.Utilities.ImageReader(payload.ThumbnailPath);
                    BitmapSource bitmap = thumbReader.getImage().ToBitmapSource();
                    // Freeze makes the bitmap immutable, so WPF lets threads other than the one
                    // that created it read it.
                    bitmap.Freeze();
                    ProcessedImage = bitmap;
                }
                else
                {
                    // Clears the previous thumbnail so a payload without one doesn't leave an
                    // older image on screen.
                    ProcessedImage = null;
                }
                ImagePath = payload.ImagePath;

                if (File.Exists(payload.ThumbnailPath))
                {
                    // The thumbnail file is removed once it has been loaded, so each file serves a
                    // single payload.
                    File.Delete(payload.ThumbnailPath);
                }
            }
            catch
            {
                //ignore errors
            }
        }

        /// <summary>
        /// Matching is a case-sensitive substring search. The two checks are independent, so a
        /// message containing both words ends with the ring off.
        /// </summary>
        private void OnApplicationMessage(ApplicationMessageEventPayload payload)
        {
            ProcessingText = payload.Message;
            if (ProcessingText.Contains("Started"))
            {
                IsRingActive = true;
                // Resets progress so a new run starts from 0 rather than from the previous run's
                // last value.
                ProcessStatus = 0;
            }

            if (ProcessingText.Contains("Finished"))
            {
                IsRingActive = false;
            }
        }
        #endregion
    }
}
