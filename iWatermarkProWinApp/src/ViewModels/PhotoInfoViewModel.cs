/*
 * Shows the metadata of the image the main window is previewing, and lets the user step through
 * the loaded file list from this window. The constructor fills a PhotoInfoModel from shared state:
 * the main view model's SourceImage and MainImageReader, plus MainWindow.imageIndex and
 * MainWindow._sourceImageFilesList. The next and previous commands move that shared index, load
 * the new file into the main view model, refresh the model, and publish ImagesLoadMessageEvent
 * with the 1-based position and the file count. OnImageLoad handles that event by rereading the
 * same shared state, so any code that changes the current image and publishes it can update this
 * window.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Diagnostics;
using iWatermarkProWinApp.Models;
using System.IO;
using iWatermarkPro.Core;
using iWatermarkProWinApp.Utilities;
using ImageMagick;
using System.Windows;
using Prism.Events;

namespace iWatermarkProWinApp.ViewModels
{
    class PhotoInfoViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Static, as in RegisterViewModel, so a new instance finds and drops the subscription of
        /// the window opened before it.
        /// </summary>
        private static SubscriptionToken _loadImageEventToken = null;

        private PhotoInfoModel _photoInfo;
        /// <summary>
        /// Bound model for the view. In this class only the constructor assigns it; the commands
        /// and the event handler change its members in place.
        /// </summary>
        public PhotoInfoModel PhotoInfo
        {
            get => _photoInfo;
            set
            {
                if (Equals(_photoInfo, value)) return;
                _photoInfo = value;
                OnPropertyChanged(Clue.PhotoInfo);
            }
        }

        #region Commands

        private ICommand _nextLeftImageCommand;
        public ICommand NextLeftImageCommand
        {
            get { return _nextLeftImageCommand; }
            set
            {
                if (Equals(_nextLeftImageCommand, value)) return;
                _nextLeftImageCommand = value;
                OnPropertyChanged(Clue.NextLeftImageCommand);
            }
        }

        private ICommand _nextRightImageCommand;
        public ICommand NextRightImageCommand
        {
            get { return _nextRightImageCommand; }
            set
            {
                if (Equals(_nextRightImageCommand, value)) return;
                _nextRightImageCommand = value;
                OnPropertyChanged(Clue.NextRightImageCommand);
            }
        }
        private ICommand _exploreImageFolderCommand;
        public ICommand ExploreImageFolderCommand
        {
            get { return _exploreImageFolderCommand; }
            set
            {
                if (Equals(_exploreImageFolderCommand, value)) return;
                _exploreImageFolderCommand = value;
                OnPropertyChanged(Clue.ExploreImageFolderCommand);
            }
        }
        #endregion

        /// <summary>
        /// Used both to publish ImagesLoadMessageEvent after navigation and to receive it in
        /// OnImageLoad.
        /// </summary>
        private IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

        #endregion
        public PhotoInfoViewModel()
        {
            Trace.WriteLine("ctor PhotoInfoViewModel called");
            // ImageIndex turns the 0-based shared index into a 1-based label: index 0 with 7 files
            // reads "1 of 7".
            PhotoInfo = new PhotoInfoModel() { SourceImage = iWatermarkPro.mainViewModel.SourceImage
                                               ,ImageIndex = (MainWindow.imageIndex + 1).ToString() + " of " + MainWindow._sourceImageFilesList.Count.ToString()
                                               ,ImageName = Path.GetFileName(iWatermarkPro.mainViewModel.MainImageReader.sourceImagePath)
                                               ,ImageModificationDate = iWatermarkPro.mainViewModel.MainImageReader.modificationTime
                                               ,ImageSize = iWatermarkPro.mainViewModel.MainImageReader.imgSize
                                               ,PhotoInfoGeneralList = iWatermarkPro.GetGeneralPhotoInformation()
                                               ,PhotoInfoEXIFList = iWatermarkPro.GetEXIFPhotoInformation()
                                               ,PhotoInfoIPTCList = iWatermarkPro.GetIPTCPhotoInformation()
                                               ,PhotoInfoGPSList = iWatermarkPro.GetGPSPhotoInformation()
                                               ,PhotoInfoTIFFList = iWatermarkPro.GetTIFFPhotoInformation() };

            // Must follow the list assignments above, because the headers are built from those
            // lists' counts.
            SetItemCountToGridsHeader();

            NextRightImageCommand = new BaseCommand(ExecuteNextImage, m => true);
            NextLeftImageCommand = new BaseCommand(ExecutePreviousImage, m => true);
            ExploreImageFolderCommand = new BaseCommand((m) =>
                                         {
                                             // The directory is wrapped in quotes so a path with
                                             // spaces reaches the Explorer process as a single
                                             // argument.
                                             Process.Start(globalDefines.WindowsExplorerApp, "\"" + Path.GetDirectoryName(iWatermarkPro.mainViewModel.MainImageReader.sourceImagePath) + "\"");
                                         }, m => true);

            // Only the newest instance stays subscribed.
            if (_loadImageEventToken is not null)
            {
                _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Unsubscribe(_loadImageEventToken);
            }
            // When this is the newest instance, its own publication in OnUpdatePhotoInfo also
            // reaches OnImageLoad, which rereads the same values.
            _loadImageEventToken = _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Subscribe(OnImageLoad);
        }

        /// <summary>
        /// Moves forward only if another file exists. With 5 files, index 3 moves to 4 and the
        /// label becomes "5 of 5", while index 4 leaves everything unchanged. The preview flag is
        /// cleared on the old entry before the increment and set on the new one.
        /// </summary>
        private void ExecuteNextImage(object obj)
        {
            try
            {
                if (MainWindow._sourceImageFilesList.Count > 0 &&
                    (MainWindow.imageIndex < MainWindow._sourceImageFilesList.Count - 1))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    MainWindow._sourceImageFilesList[MainWindow.imageIndex].IsPreviwerImage = false;
                    MainWindow._sourceImageFilesList[++MainWindow.imageIndex].IsPreviwerImage = true;
                    // The reader must be replaced before OnUpdatePhotoInfo, which reads the file
                    // name, modification time and size from it.
                    iWatermarkPro.mainViewModel.MainImageReader = new iWatermarkProWinApp.Utilities.ImageReader(MainWindow._sourceImageFilesList[MainWindow.imageIndex].ImageFullyQualifiedPath);

                    // One BitmapSource goes to both the main view model and this model, so the
                    // main preview and this window show the same image.
                    iWatermarkPro.mainViewModel.SourceImage = PhotoInfo.SourceImage = iWatermarkPro.mainViewModel.MainImageReader.LoadImage().ToBitmapSource();


                    OnUpdatePhotoInfo(MainWindow.imageIndex + 1);
                    Mouse.OverrideCursor = Cursors.Arrow;

                }
            }
            catch (Exception ex)
            {
                // Resets the wait cursor and logs the error. Any index and preview-flag changes
                // made earlier in the try are kept.
                Mouse.OverrideCursor = Cursors.Arrow;
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, ILogManager.LogLevels.Error, true);
            }
        }

        /// <summary>
        /// Steps back in the same way as ExecuteNextImage. It does nothing at index 0, and from
        /// index 2 it moves to 1 with the label "2 of N".
        /// </summary>
        private void ExecutePreviousImage(object obj)
        {
            try
            {
                if (MainWindow._sourceImageFilesList.Count > 0 &&
                    (MainWindow.imageIndex > 0))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    MainWindow._sourceImageFilesList[MainWindow.imageIndex].IsPreviwerImage = false;
                    MainWindow._sourceImageFilesList[--MainWindow.imageIndex].IsPreviwerImage = true;
                    iWatermarkPro.mainViewModel.MainImageReader = new iWatermarkProWinApp.Utilities.ImageReader(MainWindow._sourceImageFilesList[MainWindow.imageIndex].ImageFullyQualifiedPath);

                    iWatermarkPro.mainViewModel.SourceImage = PhotoInfo.SourceImage = iWatermarkPro.mainViewModel.MainImageReader.LoadImage().ToBitmapSource();


                    OnUpdatePhotoInfo(MainWindow.imageIndex + 1);
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, ILogManager.LogLevels.Error, true);
            }
        }

        /// <summary>
        /// imageNumber is 1-based because both callers pass imageIndex + 1. The method refreshes
        /// every displayed field from the replaced reader, then publishes the new position to
        /// subscribers of ImagesLoadMessageEvent.
        /// </summary>
        private void OnUpdatePhotoInfo(int imageNumber)
        {
            PhotoInfo.ImageIndex = imageNumber.ToString() + " of " + MainWindow._sourceImageFilesList.Count.ToString();
            PhotoInfo.ImageName = Path.GetFileName(iWatermarkPro.mainViewModel.MainImageReader.sourceImagePath);
            PhotoInfo.ImageModificationDate = iWatermarkPro.mainViewModel.MainImageReader.modificationTime;
            PhotoInfo.ImageSize = iWatermarkPro.mainViewModel.MainImageReader.imgSize;
            PhotoInfo.PhotoInfoGeneralList = iWatermarkPro.GetGeneralPhotoInformation();
            PhotoInfo.PhotoInfoEXIFList = iWatermarkPro.GetEXIFPhotoInformation();
            PhotoInfo.PhotoInfoIPTCList = iWatermarkPro.GetIPTCPhotoInformation();
            PhotoInfo.PhotoInfoGPSList = iWatermarkPro.GetGPSPhotoInformation();
            PhotoInfo.PhotoInfoTIFFList = iWatermarkPro.GetTIFFPhotoInformation();

            SetItemCountToGridsHeader();

            // Item1 is the 1-based position and Item2 the file count, the order in which
            // OnImageLoad formats them.
            _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Publish(new Tuple<int, int>(imageNumber, MainWindow._sourceImageFilesList.Count));
        }

        /// <summary>
        /// Takes the image already loaded into the main view model instead of reading the file
        /// again. A payload of (3, 10) shows "3 of 10".
        /// </summary>
        private void OnImageLoad(Tuple<int, int> position)
        {
            PhotoInfo.ImageIndex = string.Format("{0} of {1}", position.Item1, position.Item2);
            PhotoInfo.SourceImage = iWatermarkPro.mainViewModel.SourceImage;
            PhotoInfo.ImageName = Path.GetFileName(iWatermarkPro.mainViewModel.MainImageReader.sourceImagePath);
            PhotoInfo.ImageModificationDate = iWatermarkPro.mainViewModel.MainImageReader.modificationTime;
            PhotoInfo.ImageSize = iWatermarkPro.mainViewModel.MainImageReader.imgSize;

            PhotoInfo.PhotoInfoGeneralList = iWatermarkPro.GetGeneralPhotoInformation();
            PhotoInfo.PhotoInfoEXIFList = iWatermarkPro.GetEXIFPhotoInformation();
            PhotoInfo.PhotoInfoIPTCList = iWatermarkPro.GetIPTCPhotoInformation();
            PhotoInfo.PhotoInfoGPSList = iWatermarkPro.GetGPSPhotoInformation();
            PhotoInfo.PhotoInfoTIFFList = iWatermarkPro.GetTIFFPhotoInformation();

            SetItemCountToGridsHeader();
        }

        /// <summary>
        /// Builds header labels from the list counts: 12 EXIF entries give "EXIF, 12 Items". For a
        /// null list the null-conditional yields null, which concatenates as empty, giving "GPS,
        /// Items". The TIFF label has no comma, as in "TIFF 4 Items".
        /// </summary>
        private void SetItemCountToGridsHeader()
        {
            PhotoInfo.GeneralGridHeader = "General, " + PhotoInfo.PhotoInfoGeneralList?.Count.ToString() + " Items";
            PhotoInfo.EXIFGridHeader = "EXIF, " + PhotoInfo.PhotoInfoEXIFList?.Count.ToString() + " Items";
            PhotoInfo.IPTCGridHeader = "IPTC, " + PhotoInfo.PhotoInfoIPTCList?.Count.ToString() + " Items";
            PhotoInfo.GPSGridHeader = "GPS, " + PhotoInfo.PhotoInfoGPSList?.Count.ToString() + " Items";
            PhotoInfo.TIFFGridHeader = "TIFF " + PhotoInfo.PhotoInfoTIFFList?.Count.ToString() + " Items";
        }
    }
}
