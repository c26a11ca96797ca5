using System.IO;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// One input image, with the folder (or file) the user dropped or chose that brought it in;
    /// the "Mirror Input Structure" output rebuilds the folders below that root.
    /// </summary>
    public class DragDropImageInfo
    {
        public DragDropImageInfo(string droppedRootPath, string filePath)
        {
            ImageRootFolder = droppedRootPath;
            ImageFullyQualifiedPath = filePath;
            ImageFolder = Path.GetDirectoryName(filePath);
            ImageFileNameOnly = Path.GetFileName(filePath);
        }

        public string ImageRootFolder { get; private set; }

        public string ImageFullyQualifiedPath { get; private set; }

        public string ImageFolder { get; private set; }

        /// <summary>
        /// File name with its extension.
        /// </summary>
        public string ImageFileNameOnly { get; private set; }

        /// <summary>
        /// True for the image shown in the editor.
        /// </summary>
        public bool IsPreviwerImage { get; set; }
    }
}
