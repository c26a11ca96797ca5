namespace iWatermarkProWinApp
{
    /// <summary>
    /// An ICC colour profile found on disk: the name shown and stored in the settings, and its file.
    /// </summary>
    public class ICSProfile
    {
        public string Name { get; set; }

        public string FilePath { get; set; }
    }
}
