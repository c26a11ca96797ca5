namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Size, opacity, rotation and placement shared by the visible watermark kinds.
    /// </summary>
    public class WatermarkCommonModel : WatermarkBaseModel, IWatermarkCommonModel
    {
        /// <summary>
        /// True when sizes and offsets are pixels, false when they are percentages of the image.
        /// </summary>
        public bool IsPixelMode { get; set; }
        public WatermarkScaling.Options SelectedScaling { get; set; }
        public int ScaleSize { get; set; }
        /// <summary>
        /// Percentage from 0 to 100.
        /// </summary>
        public int Opacity { get; set; }
        public RotateWatermark.Options SelectedRotation { get; set; }
        public int Rotation { get; set; }
        public int TileToCoverGap { get; set; }
        public WatermarkLocation.Options SelectedLocation { get; set; }
        public int OffsetXLocation { get; set; }
        /// <summary>
        /// A negative value places the watermark outside the image, and the run first extends the
        /// image by that much.
        /// </summary>
        public int OffsetYLocation { get; set; }
        /// <summary>
        /// Not edited here; kept so that a saved file keeps the blend mode it was read with.
        /// </summary>
        public WatermarkItem.BlendingMode BlendModes { get; set; } = WatermarkItem.BlendingMode.Normal;

        /// <summary>
        /// A new watermark starts half opaque at the top centre, as a new WatermarkItem does.
        /// </summary>
        protected WatermarkCommonModel()
        {
            Opacity = 50;
            SelectedLocation = WatermarkLocation.Options.TopCenter;
        }

        protected WatermarkCommonModel(WatermarkItem item) : base(item)
        {
            IsPixelMode = item.LocationUnit == WatermarkItem.LocationUnits.Pixel;
            // Both enums list Actual, Horizontal and Vertical in the same order.
            SelectedScaling = (WatermarkScaling.Options)item.ScaleOrientation;
            ScaleSize = (int)item.ScalePercent;
            Opacity = item.Opacity;
            Rotation = item.Rotation;
            TileToCoverGap = item.RepeatToCoverGap;
            SelectedLocation = item.Position;
            OffsetXLocation = (int)item.OffsetX;
            OffsetYLocation = (int)item.OffsetY;
            BlendModes = item.BlendModes;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item = base.ToWatermarkItem(item);
            item.LocationUnit = IsPixelMode ? WatermarkItem.LocationUnits.Pixel : WatermarkItem.LocationUnits.Percentage;
            item.ScaleOrientation = (WatermarkItem.ScaleOrientations)SelectedScaling;
            item.ScalePercent = ScaleSize;
            item.Opacity = Opacity;
            item.Rotation = Rotation;
            item.RepeatToCoverGap = TileToCoverGap;
            item.Position = SelectedLocation;
            item.OffsetX = OffsetXLocation;
            item.OffsetY = OffsetYLocation;
            item.BlendModes = BlendModes;
            return item;
        }
    }
}
