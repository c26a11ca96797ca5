/// <summary>
/// Internal class holding only two string constants with version numbers.
/// </summary>
internal class iWatermarkProWinApp_ProcessedByFody
{
    internal const string FodyVersion = "6.6.4.0";
    internal const string PropertyChanged = "4.1.0.0";
}
