using System;
using System.Globalization;
using System.IO;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// What every watermark kind has: its name in the library, its .iwk4 file and its lock. The
    /// properties of the watermark models are auto-properties; PropertyChanged.Fody makes each
    /// setter raise OnPropertyChanged when the value changes.
    /// </summary>
    public class WatermarkBaseModel : BaseModel, IWatermarkBaseModel
    {
        public string Name { get; set; }
        /// <summary>
        /// Last change, in the plist date form yyyy-MM-ddTHH:mm:ssZ.
        /// </summary>
        public string Modified { get; set; }
        public bool IsIPTC { get; set; }
        public bool IsDropbox { get; set; }
        public bool IsReadOnly { get; set; }
        public WatermarkTypes Type { get; set; }

        /// <summary>
        /// The file in the watermarks folder named after the watermark, for example
        /// "&lt;Roaming&gt;\iWatermark Pro 2\watermarks\Logo.iwk4".
        /// </summary>
        public string WatermarkFileFullPath
        {
            get { return Path.Combine(globalDefines.GetWatermarksFolderFullyQualifiedPath(), Name + globalDefines.IWKFileExtension); }
        }

        public WatermarkBaseModel()
        {
            Modified = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        public WatermarkBaseModel(WatermarkItem item)
        {
            Name = item.Name;
            Modified = item.ModifiedDateTime;
            IsDropbox = item.IsDropbox;
            IsReadOnly = item.IsReadOnly;
            Type = item.Type;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Also names the watermark's own file as FileFullyQualifiedName, the file that
        /// IWKExporter.SaveInFile writes.
        /// </summary>
        public virtual WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item.Name = Name;
            item.ModifiedDateTime = Modified;
            item.IsDropbox = IsDropbox;
            item.IsReadOnly = IsReadOnly;
            item.Type = Type;
            item.FileFullyQualifiedName = WatermarkFileFullPath;
            return item;
        }
    }
}
