using iWatermarkProWinApp.Models;
using System.Collections.Generic;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// One row of the IPTC/XMP metadata set: the field, its current value and whether it is
    /// written into the outputs. The properties notify (woven), so grid edits show at once.
    /// </summary>
    public class IPTCModel : BaseModel
    {
        /// <summary>
        /// The row's position in the full field list.
        /// </summary>
        public int ID { get; set; }
        public string IPTCtitle { get; set; }
        public string IPTCcoreKey { get; set; }
        /// <summary>
        /// The Magick.NET IptcTag name the value is written to and read back from.
        /// </summary>
        public string IPTCmapping { get; set; } = string.Empty;
        public int IPTCmaxCharacters { get; set; }
        public string IPTCvalue { get; set; } = string.Empty;
        public bool IPTCenabled { get; set; } = true;
        /// <summary>
        /// The cell kind, TextBox, ComboBox or DatePicker; the grid shows it with the template
        /// keyed DisplayAs + "Template".
        /// </summary>
        public string DisplayAs { get; set; } = "TextBox";
        /// <summary>
        /// The pick list of a ComboBox cell.
        /// </summary>
        public List<string> IPTCStringList { get; set; }
    }
}
