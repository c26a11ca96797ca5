namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Pairs a display name with an output format for list items. The numbers are those stored in
    /// the outputImageFormat setting.
    /// </summary>
    public class OutputImageFormat
    {
        public enum Formats
        {
            JPEG = 0, PNG = 1, TIFF = 2, BMP = 3, PSD = 4,
            /// <summary>
            /// Keep the source image's format.
            /// </summary>
            Orignal = 5
        }

        public string Name { get; set; }
        public Formats Option { get; set; }

        public OutputImageFormat(string name, Formats option)
        {
            Name = name;
            Option = option;
        }
    }

    /// <summary>
    /// The outputImageFormat values the processing checks: JPG output, and RAW, which the
    /// "same as source" format gives for a RAW input.
    /// </summary>
    public enum OutputImageFormatEnum
    {
        JPG = OutputImageFormat.Formats.JPEG,
        RAW = OutputImageFormat.Formats.Orignal
    }
}
