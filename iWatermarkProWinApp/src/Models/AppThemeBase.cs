namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Base settings for the Themes
    /// </summary>
    public enum AppThemeBase
    {
        /// <summary>
        /// Default comes first, so it is the zero value an unset field takes.
        /// </summary>
        Default,
        Light,
        Dark
    }
}
