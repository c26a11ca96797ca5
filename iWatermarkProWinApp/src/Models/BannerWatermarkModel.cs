/*
 * Holds banner text watermark settings on top of the text model: a vertical/horizontal flag and
 * text inversion. It also offers static location lists that fit each orientation. Values load from
 * a WatermarkItem in one constructor and are written back by ToWatermarkItem after the base
 * fields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace iWatermarkProWinApp.Models
{
    public class BannerWatermarkModel : TextWatermarkModel
    {
        /// <summary>
        /// The initializer gives true, but the protected constructor resets it to false. So only
        /// the item constructor, which then overwrites it, ever starts from true.
        /// </summary>
        private bool _isVerticalBanner = true;
        private bool _isInvertText;

        #region Properties

        public bool IsVerticalBanner
        {
            get => _isVerticalBanner;
            set
            {
                if (_isVerticalBanner == value) return;
                _isVerticalBanner = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read builds a new collection of the three centre-row placements for vertical
        /// banners. Changes to a returned list do not reach later reads.
        /// </summary>
        public static ObservableCollection<WatermarkLocation> VerticalLocationOptions
        {
            get
            {
                return new ObservableCollection<WatermarkLocation>
                {
                    new WatermarkLocation("Center Left (y offset disabled)", WatermarkLocation.Options.CenterLeft),
                    new  WatermarkLocation("Center Center (x & y offset disabled)", WatermarkLocation.Options.CenterCenter),
                    new  WatermarkLocation("Center Right(y offset disabled)", WatermarkLocation.Options.CenterRight),
                };
            }
        }

        /// <summary>
        /// Same pattern for horizontal banners, using the three centre-column placements.
        /// </summary>
        public static ObservableCollection<WatermarkLocation> HorizontalLocationOptions
        {
            get
            {
                return new ObservableCollection<WatermarkLocation>
                {
                    new WatermarkLocation("Top Center (x offset disabled)", WatermarkLocation.Options.TopCenter),
                    new WatermarkLocation("Center Center (x & y offset disabled)", WatermarkLocation.Options.CenterCenter),
                    new WatermarkLocation("Bottom Center(x offset disabled)", WatermarkLocation.Options.BottomCenter),
                };
            }
        }

        public bool IsInvertText
        {
            get => _isInvertText;
            set
            {
                if (_isInvertText == value) return;
                _isInvertText = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Protected, so outside code must supply a name or an item. New banners start horizontal
        /// and not inverted.
        /// </summary>
        protected BannerWatermarkModel()
        {
            IsVerticalBanner = false;
            IsInvertText = false;
        }

        public BannerWatermarkModel(string name) : this()
        {
            Type = WatermarkTypes.ios_BANNER_TEXT;
            Name = name;
        }

        /// <summary>
        /// Calls base(item) rather than this(), so both flags come straight from the item.
        /// </summary>
        public BannerWatermarkModel(WatermarkItem item) : base(item)
        {
            IsVerticalBanner = item.BannerVertical;
            IsInvertText = item.IsInvertText;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item = base.ToWatermarkItem(item);
            item.BannerVertical = IsVerticalBanner;
            item.IsInvertText = IsInvertText;
            return item;
        }
    }
}
