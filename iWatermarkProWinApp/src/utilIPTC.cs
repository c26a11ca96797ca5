/*
 * Loads a plist-style XML watermark file and turns each dict in the array that follows the
 * EmbeddedIPTCXMP key into an IPTCModel, numbered in file order. The single static method keeps no
 * state, so calls can come in any order and repeated calls on the same file give equal lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace iWatermarkProWinApp
{
    public static class utilIPTC
    {
        /// <summary>
        /// The EmbeddedIPTCXMP rows of a watermark file, as IWKExporter writes them (a missing
        /// IPTCEnabled key means enabled). A file that does not exist yet, or has no such block,
        /// gives an empty list.
        /// </summary>
        public static List<IPTCModel> ReadAllIPTCTags(string iwk4File)
        {
            List<IPTCModel> tags = new List<IPTCModel>();
            if (!File.Exists(iwk4File))
            {
                return tags;
            }
            XDocument doc;
            // DTDs are ignored and no resolver is set, so a DOCTYPE line in the plist neither
            // fails the load nor makes the reader fetch anything outside the file.
            using (XmlReader reader = XmlReader.Create(iwk4File, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                doc = XDocument.Load(reader);
            }
            XElement key = doc.Descendants("key").FirstOrDefault(k => k.Value == "EmbeddedIPTCXMP");
            if (key == null)
            {
                return tags;
            }
            // The key must be followed by an array sibling; if it is not, First throws
            // InvalidOperationException instead of returning an empty list.
            foreach (XElement dict in key.ElementsAfterSelf("array").First().Elements("dict"))
            {
                // ID is the row's position in the result, so the first dict gets 0, the second 1,
                // and so on.
                IPTCModel tag = new IPTCModel() { ID = tags.Count };
                foreach (XElement name in dict.Elements("key"))
                {
                    // Plist pairs are a key element followed directly by its value element, so the
                    // value is the key's next sibling; a key that ends the dict makes First throw.
                    XElement value = name.ElementsAfterSelf().First();
                    switch (name.Value)
                    {
                        case "IPTCEnabled":
                            // Plist booleans are empty elements such as <true/> and <false/>, so
                            // the element name decides; any element other than false counts as
                            // enabled.
                            tag.IPTCenabled = value.Name != "false";
                            break;
                        case "IPTCMapping":
                            tag.IPTCmapping = value.Value;
                            break;
                        case "IPTCMaxChars":
                            // int.Parse throws FormatException on text that is not an integer,
                            // which aborts the whole read.
                            tag.IPTCmaxCharacters = int.Parse(value.Value);
                            break;
                        case "IPTCTitle":
                            tag.IPTCtitle = value.Value;
                            break;
                        case "IPTCcoreKey":
                            tag.IPTCcoreKey = value.Value;
                            break;
                        case "IPTCvalue":
                            tag.IPTCvalue = value.Value;
                            break;
                    }
                }
                tags.Add(tag);
            }
            return tags;
        }
    }
}
