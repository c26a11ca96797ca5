namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Pairs a display name with the unit of the file size filters for list items.
    /// </summary>
    public class FilterFileSize
    {
        public enum Sizes
        {
            Byte, KB, MB
        }

        public string Name { get; set; }
        public Sizes Option { get; set; }

        public FilterFileSize(string name, Sizes option)
        {
            Name = name;
            Option = option;
        }
    }
}
