namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Pairs a display name with an IPTC/XMP field range for list items. The numbers are those
    /// stored in the IPTCXMPMetadataRange setting.
    /// </summary>
    public class MetadataRange
    {
        public enum Ranges
        {
            Basic, Professional, Corporate
        }

        public string Name { get; set; }
        public Ranges Option { get; set; }

        public MetadataRange(string name, Ranges option)
        {
            Name = name;
            Option = option;
        }
    }
}
