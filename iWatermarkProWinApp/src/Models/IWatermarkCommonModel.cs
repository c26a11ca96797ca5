/*
 * Extends the base watermark contract with settings that watermarks share: scaling, opacity,
 * rotation, tiling gap and location with offsets. It also requires cloning and property-change
 * notification.
 */
using System;
using System.ComponentModel;

namespace iWatermarkProWinApp.Models
{
    public interface IWatermarkCommonModel : IWatermarkBaseModel, ICloneable, INotifyPropertyChanged
    {
        #region Properties

        bool IsPixelMode { get; set; }

        public WatermarkScaling.Options SelectedScaling { get; set; }

        public int ScaleSize { get; set; }

        public int Opacity { get; set; }

        public RotateWatermark.Options SelectedRotation { get; set; }
        public int Rotation { get; set; }
        public int TileToCoverGap { get; set; }

        public WatermarkLocation.Options SelectedLocation { get; set; }
        /// <summary>
        /// These offsets sit beside SelectedLocation, and the interface puts no range or rule on
        /// either value.
        /// </summary>
        public int OffsetXLocation { get; set; }
        public int OffsetYLocation { get; set; }

        #endregion
    }
}
