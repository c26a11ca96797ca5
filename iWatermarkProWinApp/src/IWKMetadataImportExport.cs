using ImageMagick;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Reads and writes the IPTC/XMP set file (*.iwmkMetaSet), and takes a set from an image's IPTC
    /// block. The file is XML: an IPTCXMPMetadata root with one IPTC element per row, keyed by the
    /// row's core key, holding its value and whether it is written.
    /// </summary>
    public class IWKMetadataImportExport
    {
        public static IWKMetadataImportExport Instance { get; } = new IWKMetadataImportExport();

        /// <summary>
        /// Puts the file's values (and switches) on the rows of the range with the same core key and
        /// returns the same list. A file that is not a set throws.
        /// </summary>
        public List<IPTCModel> ImportMetadataFromXML(string file, int range, List<IPTCModel> current)
        {
            XElement root = XElement.Load(file);
            if (root.Name != "IPTCXMPMetadata")
            {
                throw new InvalidDataException("Not an IPTC/XMP metadata set: " + file);
            }
            List<IPTCModel> rows = current.Take(IPTCListContainer.GetRangeCount(range)).ToList();
            foreach (XElement item in root.Elements("IPTC"))
            {
                IPTCModel row = rows.Find(r => r.IPTCcoreKey == (string)item.Attribute("key"));
                if (row == null)
                {
                    continue;
                }
                row.IPTCvalue = item.Value;
                row.IPTCenabled = (bool?)item.Attribute("enabled") ?? row.IPTCenabled;
            }
            return current;
        }

        /// <summary>
        /// Replaces the values of the current set's rows in the range with the image's IPTC values
        /// (repeated tags joined by ", ", IIM dates shown as dates). An image without an IPTC block
        /// throws, as an unreadable one does.
        /// </summary>
        public void populateImageInformation(string imageFile, int range)
        {
            using (MagickImage image = new MagickImage())
            {
                image.Ping(imageFile);
                IIptcProfile iptc = image.GetIptcProfile() ?? throw new InvalidDataException("No IPTC metadata in " + imageFile);
                foreach (IPTCModel row in new IPTCListContainer().IPTCList.Take(IPTCListContainer.GetRangeCount(range)))
                {
                    string value = Enum.TryParse(row.IPTCmapping, out IptcTag tag) ? string.Join(", ", iptc.GetAllValues(tag).Select(v => v.Value)) : string.Empty;
                    row.IPTCvalue = row.DisplayAs == "DatePicker" && DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date.ToShortDateString() : value;
                }
            }
        }

        /// <summary>
        /// Writes the values, in row order, for the rows of the range, with the current set's
        /// switches. A null value is written as empty.
        /// </summary>
        public void exportToXML(string file, int range, string[] values)
        {
            List<IPTCModel> rows = new IPTCListContainer().IPTCList.Take(IPTCListContainer.GetRangeCount(range)).ToList();
            new XElement("IPTCXMPMetadata", new XAttribute("range", range),
                rows.Select((row, i) => new XElement("IPTC", new XAttribute("key", row.IPTCcoreKey), new XAttribute("enabled", row.IPTCenabled), values[i])))
                .Save(file);
        }
    }
}
