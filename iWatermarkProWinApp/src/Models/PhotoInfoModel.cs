/*
 * Holds the state for a photo-information view: the current image, four toolbar strings, five
 * section header strings and five name/value lists of metadata, one each for general, EXIF, IPTC,
 * GPS and TIFF data. Every property uses the same setter pattern: compare with the stored value,
 * return early if unchanged, otherwise store it and call OnPropertyChanged with the text from
 * ToString on a PropertyName enum member. An enum member's ToString yields its identifier, so each
 * PropertyName member must spell its property's name exactly, or listeners matching by name will
 * miss the change. The class only stores and announces values; nothing here computes or loads
 * them.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using iWatermarkProWinApp.Common;
using static iWatermarkProWinApp.Common.Enums;

namespace iWatermarkProWinApp.Models
{
    public class PhotoInfoModel : BaseModel
    {
        #region variables

        private BitmapSource _sourceImage;

        #region toolbar
        /// <summary>
        /// Toolbar values are held as plain strings, so any formatting of the date, size or index
        /// is done by the caller before assignment.
        /// </summary>
        private string _imageName;
        private string _imageModificationDate;
        private string _imageSize;
        private string _imageIndex;
        #endregion

        #region expander header
        /// <summary>
        /// Header texts for the five metadata sections, each paired by name with one of the lists
        /// below; changing a header never touches its list, and vice versa.
        /// </summary>
        private string _generalGridHeader;
        private string _eXIFGridHeader;
        private string _iPTCGridHeader;
        private string _gPSGridHeader;
        private string _tIFFGridHeader;
        #endregion

        #region expander grids
        /// <summary>
        /// Each list holds PhotoInfoValue name/value rows for one section.
        /// </summary>
        private ObservableCollection<PhotoInfoValue> _photoInfoGeneralList;
        private ObservableCollection<PhotoInfoValue> _photoInfoEXIFList;
        private ObservableCollection<PhotoInfoValue> _photoInfoIPTCList;
        private ObservableCollection<PhotoInfoValue> _photoInfoGPSList;
        private ObservableCollection<PhotoInfoValue> _photoInfoTIFFList;
        #endregion

        #endregion

        #region properies

        public BitmapSource SourceImage
        {
            get => _sourceImage;
            set
            {
                // Static Equals tolerates null on either side, so clearing an image that is
                // already null raises nothing.
                if (Equals(_sourceImage, value))
                    return;

                _sourceImage = value;
                OnPropertyChanged(PropertyName.SourceImage.ToString());
                // SourceImage is the only property in this class that asks WPF's CommandManager to
                // re-query CanExecute, so commands that read the image update right away instead
                // of waiting for the next input event.
                CommandManager.InvalidateRequerySuggested();
            }
        }


        #region toolbar
        public string ImageName
        {
            get => _imageName;
            set
            {
                // Ordinal comparison is case-sensitive and culture-independent: changing "a.jpg"
                // to "A.JPG" raises a notification, while two nulls count as equal and raise
                // nothing.
                if (string.Equals(_imageName, value, System.StringComparison.Ordinal))
                    return;

                _imageName = value;
                OnPropertyChanged(PropertyName.ImageName.ToString());
            }
        }
        /// <summary>
        /// Kept as text, so whatever date format the caller chose is shown verbatim.
        /// </summary>
        public string ImageModificationDate
        {
            get => _imageModificationDate;
            set
            {
                if (string.Equals(_imageModificationDate, value, System.StringComparison.Ordinal))
                    return;

                _imageModificationDate = value;
                OnPropertyChanged(PropertyName.ImageModificationDate.ToString());
            }
        }
        public string ImageSize
        {
            get => _imageSize;
            set
            {
                if (string.Equals(_imageSize, value, System.StringComparison.Ordinal))
                    return;

                _imageSize = value;
                OnPropertyChanged(PropertyName.ImageSize.ToString());
            }
        }
        public string ImageIndex
        {
            get => _imageIndex;
            set
            {
                if (string.Equals(_imageIndex, value, System.StringComparison.Ordinal))
                    return;

                _imageIndex = value;
                OnPropertyChanged(PropertyName.ImageIndex.ToString());
            }
        }
        #endregion

        #region expander header
        public string GeneralGridHeader
        {
            get => _generalGridHeader;
            set
            {
                if (string.Equals(_generalGridHeader, value, System.StringComparison.Ordinal))
                    return;

                _generalGridHeader = value;
                OnPropertyChanged(PropertyName.GeneralGridHeader.ToString());
            }
        }
        public string EXIFGridHeader
        {
            get => _eXIFGridHeader;
            set
            {
                if (string.Equals(_eXIFGridHeader, value, System.StringComparison.Ordinal))
                    return;

                _eXIFGridHeader = value;
                OnPropertyChanged(PropertyName.EXIFGridHeader.ToString());
            }
        }
        public string IPTCGridHeader
        {
            get => _iPTCGridHeader;
            set
            {
                if (string.Equals(_iPTCGridHeader, value, System.StringComparison.Ordinal))
                    return;

                _iPTCGridHeader = value;
                OnPropertyChanged(PropertyName.IPTCGridHeader.ToString());
            }
        }
        public string GPSGridHeader
        {
            get => _gPSGridHeader;
            set
            {
                if (string.Equals(_gPSGridHeader, value, System.StringComparison.Ordinal))
                    return;

                _gPSGridHeader = value;
                OnPropertyChanged(PropertyName.GPSGridHeader.ToString());
            }
        }
        public string TIFFGridHeader
        {
            get => _tIFFGridHeader;
            set
            {
                if (string.Equals(_tIFFGridHeader, value, System.StringComparison.Ordinal))
                    return;

                _tIFFGridHeader = value;
                OnPropertyChanged(PropertyName.TIFFGridHeader.ToString());
            }
        }
        #endregion

        #region expander grids
        public ObservableCollection<PhotoInfoValue> PhotoInfoGeneralList
        {
            get => _photoInfoGeneralList;
            set
            {
                // For these collections Equals compares references, so assigning a new instance
                // notifies, while adding or removing rows in the current instance never reaches
                // this setter and is announced only by the collection's own CollectionChanged
                // event.
                if (Equals(_photoInfoGeneralList, value))
                    return;

                _photoInfoGeneralList = value;
                OnPropertyChanged(PropertyName.PhotoInfoGeneralList.ToString());
            }
        }
        public ObservableCollection<PhotoInfoValue> PhotoInfoEXIFList
        {
            get => _photoInfoEXIFList;
            set
            {
                if (Equals(_photoInfoEXIFList, value))
                    return;

                _photoInfoEXIFList = value;
                OnPropertyChanged(PropertyName.PhotoInfoEXIFList.ToString());
            }
        }
        public ObservableCollection<PhotoInfoValue> PhotoInfoIPTCList
        {
            get => _photoInfoIPTCList;
            set
            {
                if (Equals(_photoInfoIPTCList, value))
                    return;

                _photoInfoIPTCList = value;
                OnPropertyChanged(PropertyName.PhotoInfoIPTCList.ToString());
            }
        }
        public ObservableCollection<PhotoInfoValue> PhotoInfoGPSList
        {
            get => _photoInfoGPSList;
            set
            {
                if (Equals(_photoInfoGPSList, value))
                    return;

                _photoInfoGPSList = value;
                OnPropertyChanged(PropertyName.PhotoInfoGPSList.ToString());
            }
        }
        public ObservableCollection<PhotoInfoValue> PhotoInfoTIFFList
        {
            get => _photoInfoTIFFList;
            set
            {
                if (Equals(_photoInfoTIFFList, value))
                    return;

                _photoInfoTIFFList = value;
                OnPropertyChanged(PropertyName.PhotoInfoTIFFList.ToString());
            }
        }
        #endregion

        #endregion
    }
}
