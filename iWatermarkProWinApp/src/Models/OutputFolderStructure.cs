namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Pairs a display name with an output sub-folder structure for list items. The numbers are
    /// those stored in the outputFolderStructure setting.
    /// </summary>
    public class OutputFolderStructure
    {
        public enum Structures
        {
            flat, portraitLanscape, modificationDate, creationDate, cameraMake, cameraModel,
            lensModel, todayDate, watermarkName, mirrorInput, dateAndTime, dateAndTime2
        }

        public string Name { get; set; }
        public Structures Option { get; set; }

        public OutputFolderStructure(string name, Structures option)
        {
            Name = name;
            Option = option;
        }
    }
}
