/*
 * Reads an XML property-list watermark file and maps its keys onto a single WatermarkItem. It also
 * keeps every parsed value in the parser itself, which is a string-keyed dictionary. Load reads
 * the XML and hands the top-level key/value pairs to ParseTopLevel. ParseValue converts each value
 * element and recurses: a nested dict goes to ParseObjectType, which writes its keys into the same
 * dictionary and onto the same item, and an array parses each of its elements the same way. Nested
 * dictionaries are therefore flattened, and a key that appears more than once keeps the last value
 * read. Entries under an imbedded key are decoded from base64 and written as image files.
 */
using iWatermarkPro.Core;
using iWatermarkProWinApp.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Parses a Macintosh .iwk file.
    /// </summary>
    public class IWKParser : Dictionary<string, dynamic>
    {
        #region Fields

        /// <summary>
        /// The one item that every recognised key, at any nesting depth, is mapped onto. It is
        /// created once per parser instance and returned by Load.
        /// </summary>
        private WatermarkItem MyWatermarkItem;

        #endregion Fields

        #region Constructors

        public IWKParser()
        {
            // The following line creates the WatermarkItem that is populated and returned by Load.
            this.MyWatermarkItem = new WatermarkItem();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Clear empties only the dictionary and leaves this item as it is. A second Load on the
        /// same instance therefore maps onto the same object, and any property the second file
        /// doesn't set keeps its value from the first file.
        /// </summary>
        public WatermarkItem Load(string path)
        {
            // This function reads an IWK Watermark and parses it for the data.
            // The function result is a WatermarkItem containing all the watermark's settable properties.
            this.Clear();

            // Stays null when reading fails, which is how the check below detects a failed read.
            XDocument doc = null;
            try
            {
                // DTD processing is off and no resolver is set, so a DOCTYPE line pointing at an
                // external DTD is skipped rather than fetched.
                XmlReaderSettings settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                };
                // Disposing the reader after XDocument.Load is fine because the document has
                // already been built in memory by then.
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    doc = XDocument.Load(reader);
                }
            }
            catch
            {
            }
            // Any failure while reading, such as a missing file or malformed XML, is swallowed
            // above and reported here with the path only; the original exception is not kept.
            if (doc == null)
            {
                // This throw is not caught in this class, so it leaves Load.
                throw new Exception("Error occured while loading Xml file '" + path + "'.");
            }

            // A file whose root is not plist, or has no dict child, gives a NullReferenceException
            // out of Load.
            IEnumerable<XElement> elements = doc.Element("plist").Element("dict").Elements();
            // Watermarks are saved as a complex dictionary,so we need to parse them using this loop
            ParseTopLevel(this, elements);

            return this.MyWatermarkItem;
        }

        // The method below parses top level items in the dictionary, initializing the correct datatypes
        private void ParseTopLevel(IWKParser dict, IEnumerable<XElement> elements)
        {
            // This function parses the top level of the iWK file's XML document, caring about only the current property(child node in XML)
            //
            // This function currently adds the following nodes to the dictionary:
            // - EmbeddedHTMLSummary 
            // - imbedded 
            // - kWmkEmbeddedPreview 
            // - EmbeddedIPTCXMP 
            // - Enabled 
            // - ID 
            // - LastModified 
            // - Name* 
            // - ReadOnly 
            // - Software 
            // - SoftwareOS 
            // - Type
            // - WatermarkItems
            int i;
            // Children alternate key then value, so each step consumes two. Count and ElementAt
            // re-enumerate the sequence on every pass. An odd count makes ElementAt(i + 1) throw,
            // and nothing here catches it, so Load fails.
            for (i = 0; i < elements.Count(); i = i + 2)
            {
                XElement key = elements.ElementAt(i);
                XElement value = elements.ElementAt((i + 1));

                // The element's XML text is compared, not just its value, so only a plain key
                // element with no attributes matches one of the cases below.
                string keyXml = key.ToString();

                // Every top-level value is stored before any mapping is done. A nested dict is
                // parsed here too, so its keys reach the item and the dictionary during this call.
                dict[key.Value] = this.ParseValue(value);

                // Unlike ParseObjectType, these top-level assignments go straight from the dynamic
                // value with no ParseBool. The value must therefore convert implicitly to the
                // property's type, and a failed conversion is not caught here.
                if ((keyXml == "<key>Enabled</key>"))
                {
                    this.MyWatermarkItem.IsEnabled = dict[key.Value];
                }
                else if ((keyXml == "<key>ID</key>"  ))
                {
                    this.MyWatermarkItem.WMK_GUID = dict[key.Value];
                    continue;
                }
                else if ((keyXml == "<key>LastModified</key>"   ))
                {
                    this.MyWatermarkItem.ModifiedDateTime = dict[key.Value];
                }
                else if ((keyXml == "<key>imbedded</key>"))
                {
                    // The value was already parsed and stored at the line above; this second pass
                    // writes the embedded files. An element other than an array throws, and the
                    // exception leaves Load.
                    this.ParseEmbeddedArray(value);
                    continue;
                }
                else if ((keyXml == "<key>Name</key>"  ))
                {
                    this.MyWatermarkItem.Name = dict[key.Value];
                }
                else if ((keyXml == "<key>ReadOnly</key>"))
                {
                    this.MyWatermarkItem.IsReadOnly = dict[key.Value];
                }
                else if ((keyXml == "<key>Shared</key>" ))
                {
                    // The Shared key sets IsDropbox.
                    this.MyWatermarkItem.IsDropbox = dict[key.Value];
                }
            }
        }

        /// <summary>
        /// Each array element is parsed only for its side effects on the shared item and the
        /// dictionary; the returned values are dropped.
        /// </summary>
        private List<WatermarkItem> ParseArrayWatermarkItems(IEnumerable<XElement> elements)
        {
            foreach (var value in elements)
            {
                try
                {
                    this.ParseValue(value);
                }
                catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException E)
                {
                    Debug.WriteLine("Error: " + E.Message);
                    continue;
                }
            }

            // The result is a one-element list holding the shared item, whatever the array held
            // and even when it was empty.
            List<WatermarkItem> wm = new List<WatermarkItem>() { this.MyWatermarkItem };
            return wm;
        }

        // The methods below parse low level items in the dictionary, initializing the correct datatypes
        private dynamic ParseValue(XElement val)
        {
            // This functions parses low level properties in the file and returns an OBJECT representing them
            // It is a recursive function that parses arrays and dictionaries within arrays and dictionaries, to create a complex object.
            try
            {
                // Dispatches on the plist element name. Scalars become bool, string, int or float,
                // date and data stay as raw text, and dict and array recurse.
                switch (val.Name.ToString())
                {
                    case "bool":
                        // bool.Parse accepts True or False in any letter case.
                        return bool.Parse(val.Value);

                    case "string":
                        return val.Value;

                    // Integer on Mac is the same as an Int32. A Long is a different animal.
                    case "integer":
                        // A value outside the Int32 range, such as 3000000000, throws
                        // OverflowException. The catch below then turns it into null.
                        return Int32.Parse(val.Value);

                    case "real":
                        // Invariant culture makes "0.5" parse the same under any system locale.
                        // The result is a float, so the later direct int casts truncate it.
                        return float.Parse(val.Value, System.Globalization.CultureInfo.InvariantCulture);

                    case "true":
                        return true;

                    case "false":
                        return false;

                    case "date":
                        return val.Value;

                    // Data stays as base64 text; ParseEmbeddedData decodes it when saving.
                    case "data":
                        return val.Value;

                    case "dict":
                        // The returned object is a fresh, empty item. The dict's contents go only
                        // to the shared item and this dictionary.
                        WatermarkItem emptyItem = new WatermarkItem();
                        this.ParseObjectType(this, val.Elements());
                        return  emptyItem;
 
                    case "array":
                        IEnumerable<XElement> objarry = val.Elements();
                        // Returns the shared item wrapped in a list.
                        return ParseArrayWatermarkItems(objarry);

                    default:
                        // An unknown element name ends up as null through the catch below, like
                        // any other failure.
                        throw new System.ArgumentException(string.Concat("(ParseValue) Unsupported data type: ",  val.Name.ToString()));
                }
            }
            catch 
            {
                // Every failure becomes null, so callers store null for that key. In
                // ParseObjectType, a later ToString or cast on that null fails and skips the key.
                return null;
            }
        }

        /// <summary>
        /// Scans key/value pairs for imbedded and returns whatever ParseEmbeddedArray returns.
        /// </summary>
        private string ParseEmbeddedImages(IEnumerable<XElement> elements)
        {
            // This function just finds the EmbeddedArray and calls ParseEmbeddedArray()

            try
            {
                int i;

                for (i = 0; i < elements.Count(); i += 2)
                {
                    var key = elements.ElementAt(i);
                    var value = elements.ElementAt((i + 1));

                    if ((key.ToString() == "<key>imbedded</key>"))
                    {
                        return ParseEmbeddedArray(value);
                    }
                    else if ((key.ToString() == "<key>version</key>") || (key.ToString() == "<key>WatermarkReferences</key>"))
                    {
                        // Scanning stops at a version or WatermarkReferences key, so an imbedded
                        // key after either of them is not reached.
                        break;
                    }
                }
                // An empty string means no imbedded key was found before the end or a stop key.
                return "";
            }
            catch 
            {
                // Null means the scan threw, for example on an odd child count or a non-array
                // imbedded value.
                return null;
            }

        }

        private string ParseEmbeddedArray(XElement val)
        {
            // Only an array holds embedded entries; any other element throws ArgumentException to
            // the caller.
            if ((val.Name.ToString() == "array"))
            {
                return this.ParseEmbeddedData(val.Elements());
            }
            else
            {
                throw new System.ArgumentException("ParseEmbeddedArray: Unsupported");
            }
        }

        /// <summary>
        /// Walks the array in order, pairing each data entry with the most recent string entry. If
        /// two data entries follow one string, both are written to the same path. Returns the last
        /// resolved file name, or null when the array has no string or data children.
        /// </summary>
        private string ParseEmbeddedData(IEnumerable<XElement> elements)
        {
            string fileName = null;
            // A string entry holds a system dependent filename.
            // The data entry that follows it is saved to that file.
            foreach (var value in elements)
            {
                if ((value.Name == "string"))
                {
                    // A string element always parses to its text, so this cast does not meet a
                    // null.
                    fileName = ((string)(this.ParseValue(value)));
                    // Only the file name survives; the stored folders are replaced by the image
                    // folder. For example, ~/Pictures/logo.png becomes logo.png inside that
                    // folder.
                    fileName = GetWatermarkEmbeddedImageFullyQualifiedPath(fileName);
                }
                else if ((value.Name == "data"))
                {
                    // if the file name does not exist then we do not save 
                    // this file.
                    if (string.IsNullOrEmpty(fileName))
                    {
                        // A data entry that comes before any string entry ends the walk, and later
                        // pairs in the array are not saved.
                        return "";
                    }

                    // The already resolved path is passed through GetWatermarkFullyQualifiedPath
                    // once more before the decoded bytes are written.
                    Base64Converter.SaveBase64StringToFile((string)(this.ParseValue(value)), globalDefines.GetWatermarkFullyQualifiedPath(fileName));
                }
            }
            return fileName;
        }

        // This function takes the elements, and dict values into node sets and 
        // parses them accordingly to the documentation.
        private void ParseObjectType(IWKParser dict, IEnumerable<XElement> elements)
        {
            // Nested dicts at every depth map onto this same item, so a key in a later dict
            // overwrites the same key from an earlier one.
            WatermarkItem watermarkItem = MyWatermarkItem;

                XElement keyElement = null;
                int j;
                int j_max;
                XElement keyn;                                             
                XElement valn;
                string keyXml;
                dynamic isRepeat;
                double opacity;
                double fontSize;
                string graphicsPath;
                int embeddedStrength;

                // Children of a plist dict alternate key and value, so the loop steps by two.
                // An odd count makes ElementAt(j + 1) throw for the last key, which is skipped.
                for (j_max = elements.Count(), j = 0; j < j_max; j = j + 2)
                {
                // Any failed cast or parse skips only its own key; the keys before and after it
                // are still mapped. The failure is only traced.
                try
                {
                        // keyElement and keyn hold the same element; the imbedded branch further
                        // down tests keyElement.
                        keyElement = elements.ElementAt(j);
                        keyn = elements.ElementAt(j);                                     
                        valn = elements.ElementAt((j + 1));    
                        keyXml = keyn.ToString();

                    // WatermarkItems is stored and parsed recursively, which maps its nested
                    // dicts, but it is not mapped onto a property itself.
                    if ((keyXml == "<key>WatermarkItems</key>"))
                        {
                            dict[keyn.Value] = this.ParseValue(valn);

                        }
                        else if (!((keyXml == "<key>EmbeddedHTMLSummary</key>") || ((keyXml == "<key>kWmkEmbeddedPreview</key>") || ((keyXml == "<key>EmbeddedIPTCXMP</key>") || ((keyXml == "<key>version</key>") || ((keyXml == "<key>Software</key>") || ((keyXml == "<key>SoftwareOS</key>") || (keyXml == "<key>WatermarkReferences</key>"))))))))
                        {
                            // The excluded keys are neither stored nor mapped at this level. Every
                            // other key is stored, even when no branch below maps it.
                            dict[keyn.Value] = this.ParseValue(valn);

                        if (watermarkItem != null)
                        {
                                // Every stored key and its value are written to the console as a
                                // trace.
                                Console.WriteLine(" key: " + keyXml + "Value: " + dict[keyn.Value]);

                                if ((keyXml == "<key>watermarkType_iOS</key>"))
                                {
                                    // An enum cast does not check its range, so a number with no
                                    // named WatermarkTypes member is kept as an unnamed value.
                                    watermarkItem.Type = (WatermarkTypes)Convert.ToInt32(dict[keyn.Value]);
                                }
                                else if ((keyXml == "<key>Name</key>"))
                                {
                                    watermarkItem.Name = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>ID</key>")) 
                                {
                                    watermarkItem.WMK_GUID = dict[keyn.Value];

                                }

                                else if ((keyXml == "<key>Shared</key>"  ))
                                {
                                    // ParseBool accepts an integer 1 or 0 and a plist true or
                                    // false, because bool.ToString gives True or False.
                                    watermarkItem.IsDropbox = ParseBool(dict[keyn.Value].ToString());
                                
                                }

                                else if ((keyXml == "<key>ReadOnly</key>"))
                                {

                                    watermarkItem.IsReadOnly = ParseBool(dict[keyn.Value].ToString());
                               
                                }
                                else if ((keyXml == "<key>Enabled</key>")) 
                                {
                                    watermarkItem.IsEnabled = ParseBool(dict[keyn.Value].ToString());

                                }

                                else if ((keyXml == "<key>LastModified</key>")) 
                                {
                                    watermarkItem.ModifiedDateTime = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>QRCodeError</key>")) 
                                {
                                    // Assigned from the dynamic value as parsed, so the property
                                    // must accept whatever type the file stored.
                                    watermarkItem.QRCodeError = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>textArcSizeToFit_iOS</key>")) 
                                {
                                    watermarkItem.IsAutoRadius = ParseBool(dict[keyn.Value].ToString());
                                }

                                else if ((keyXml == "<key>textArcRadius_iOS</key>")) 
                                {
                                    // The direct int casts here and elsewhere take a plist integer
                                    // or real; a real is truncated, so 12.7 gives 12.
                                    watermarkItem.ArcRadius = ((int)(dict[keyn.Value]));
                                }

                                else if ((keyXml == "<key>textArcOutward_iOS</key>")) 
                                {
                                    watermarkItem.IsInvertText = ParseBool(dict[keyn.Value].ToString());
                                
                                }

                                else if ((keyXml == "<key>textArcAngle0_iOS</key>")) 
                                {
                                    // The textArcAngle0_iOS key sets RotationAngle, which is a
                                    // separate property from Rotation set by the rotation key.
                                    watermarkItem.RotationAngle = ((int)(dict[keyn.Value]));
                                }
                                else if ((keyXml == "<key>faceAndSmilesKeywords</key>")) 
                                {
                                    watermarkItem.MetaFaceAndSmilesKeywords = ParseBool(dict[keyn.Value].ToString());

                                }
                                else if ((keyXml == "<key>Headline</key>")) 
                                {
                                    watermarkItem.MetaHeadline = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>ObjectName</key>"))
                                {
                                    watermarkItem.MetaObjectName = dict[keyn.Value];
                                }
                                else if ((keyXml == "<key>authorTag_iOS</key>")) 
                                {
                                    watermarkItem.MetaAuthorTag = dict[keyn.Value];

                                }
                                else if ((keyXml == "<key>commentsTag_iOS</key>")) 
                                {
                                    watermarkItem.MetaCommentTag = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>copyrightTag_iOS</key>"))
                                {
                                    watermarkItem.MetaCopyrightTag = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>keywordsTag_iOS</key>")) 
                                {
                                    watermarkItem.MetaKeywordTag = dict[keyn.Value];
                                }
                                else if ((keyXml == "<key>cityTag_iOS</key>")) 
                                {
                                    watermarkItem.MetaCityTag = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>stateTag_iOS</key>"))
                                {
                                    watermarkItem.MetaStateTag = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>countryTag_iOS</key>")) 
                                {
                                    watermarkItem.MetaCountryTag = dict[keyn.Value];

                                }
                                else if ((keyXml == "<key>textboxPadding</key>")) 
                                {
                                    watermarkItem.TextboxPadding = ((int)(dict[keyn.Value]));
                                }

                                else if ((keyXml == "<key>textAlignment</key>") || (keyXml == "<key>textAlignment_iOS</key>")) 
                                {
                                    watermarkItem.TextAlignment = WinMacConversion.ToWindowTextAlignment(dict[keyn.Value]);

                                }

                                else if ((keyXml == "<key>textRotation</key>"))
                                {
                                    // textRotation sets the same IsInvertText as
                                    // textArcOutward_iOS, so whichever key comes later in the dict
                                    // wins.
                                    watermarkItem.IsInvertText = ParseBool(dict[keyn.Value].ToString());

                                }

                                else if ((keyXml == "<key>vertical</key>")) 
                                {
                                    watermarkItem.BannerVertical = ParseBool(dict[keyn.Value].ToString());
                                }           

                                else if ((keyXml == "<key>PlusLineTemplate</key>"))
                                {
                                    watermarkItem.LinePlusTemplate = ParseBool(dict[keyn.Value].ToString());
                                }

                                else if ((keyXml == "<key>XLineTemplate</key>")) 
                                {
                                    watermarkItem.LineXTemplate = ParseBool(dict[keyn.Value].ToString());
                                }

                                else if ((keyXml == "<key>vSpace</key>")) 
                                {
                                    // The spacing values are passed through as parsed, int or
                                    // float, with no conversion.
                                    watermarkItem.LineVSpace = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>hSpace</key>") )
                                {
                                    watermarkItem.LineHSpace = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>bSpace</key>"))
                                {
                                    watermarkItem.LineBSpace = dict[keyn.Value];
                                }

                                else if ((keyXml == "<key>lineWidth</key>")) 
                                {
                                    // The value goes through text under the current culture and
                                    // back, so 1.5 gives "1.5" and then 1.5 again, and an integer
                                    // 2 gives 2.
                                    watermarkItem.LineWidth = (float.Parse(Convert.ToString(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>lineColorStartRGBA</key>"))
                                {
                                    // All colours go through GetColor, so each must be a string in
                                    // its fixed-width layout or the key is skipped.
                                    watermarkItem.LineColorStart = (GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((keyXml == "<key>lineColorEndRGBA</key>"))
                                {
                                    watermarkItem.LineColorEnd = (GetColor(((string)(dict[keyn.Value]))));
                                }
                                else if ((keyXml == "<key>backgroundColorRGBA</key>"))
                                {
                                    watermarkItem.BackgroundColor = (GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((keyXml == "<key>foregroundColorRGBA</key>"))
                                {
                                    watermarkItem.TextColor = (GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((keyXml == "<key>borderColorRGBA</key>")) 
                                {
                              
                                    watermarkItem.BorderColor = GetColor(((string)(dict[("borderColorRGBA")])));
                                }

                                else if ((keyXml == "<key>frameThickness</key>")) 
                                {
                                    // Convert.ToInt32 rounds half to even where the direct casts
                                    // truncate, so 2.7 gives 3 and 2.5 gives 2.
                                    watermarkItem.BorderThickness = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((keyXml == "<key>cornerRadius</key>")) 
                                {
                                    watermarkItem.BorderCornerRadius = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>dropshadowDirection</key>"))
                                {
                                    watermarkItem.ShadowAngle = (int)(Convert.ToInt32(dict[keyn.Value]));
                                }

                                else if ((keyXml == "<key>dropshadow</key>"))
                                {
                                    watermarkItem.ShadowOffset = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((keyXml == "<key>dropshadowRadius</key>"))
                                {
                                    watermarkItem.ShadowBlur = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((keyXml == "<key>dropshadowColorRGBA</key>"))
                                {
                                    watermarkItem.ShadowColor = (this.GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((keyXml == "<key>dropshadowText</key>"))
                                {
                                    watermarkItem.DropshadowTextOnOff = ParseBool(dict[keyn.Value].ToString());
                                }
                                else if ((keyXml == "<key>LabelEffect</key>"))
                                {
                                    // The cast needs an int; a real stored here throws and skips
                                    // the key. GetEffect then limits the code to 1 through 20.
                                    watermarkItem.EffectTemplate = GetEffect(((int)(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>knockOutWhite</key>")) 
                                {
                                    // The stored flag is inverted, so knockOutWhite true sets
                                    // MakeWhiteTransparent false.
                                    watermarkItem.MakeWhiteTransparent = !ParseBool(dict[("knockOutWhite")].ToString());
                                }
                                else if ((keyXml == "<key>location</key>"))
                                {
                                    try
                                    {
                                        // The enum cast keeps out-of-range numbers; only a value
                                        // Convert.ToInt32 cannot read, such as non-numeric text,
                                        // falls back to TopCenter.
                                        watermarkItem.Position = (WatermarkLocation.Options)Convert.ToInt32(dict[keyn.Value]);
                                    }
                                    catch (Exception E)
                                    {
                                        watermarkItem.Position = WatermarkLocation.Options.TopCenter;
                                    }
                                }
                                else if ((keyXml == "<key>locationUnits</key>"))
                                {
                                    // As with the other enum casts, the number is not checked
                                    // against the named LocationUnits members.
                                    watermarkItem.LocationUnit = (WatermarkItem.LocationUnits)Convert.ToInt32(dict[keyn.Value]);

                                }
                                else if ((keyXml == "<key>offsetX</key>"))
                                {
                                    watermarkItem.OffsetX = Convert.ToInt32(dict[keyn.Value]);
                                }
                                else if ((keyXml == "<key>offsetY</key>"))
                                {
                                    watermarkItem.OffsetY = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((keyXml == "<key>outlineColorRGBA</key>"))
                                {
                                    watermarkItem.OutlineColor = (this.GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((keyXml == "<key>outlineThickness</key>"))
                                {
                                    watermarkItem.OutlineThickness = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((keyXml == "<key>repeat</key>")) 
                                {
                                    // When true, the repeat key overrides Position. A location key
                                    // later in the same dict sets Position again, so the last of
                                    // the two wins. A false value leaves Position alone.
                                    isRepeat = System.Convert.ToBoolean(dict[keyn.Value]);
                                    if ((isRepeat == true))
                                    {
                                        watermarkItem.Position = WatermarkLocation.Options.RepeatToCover;
                                    }
                                }
                                else if ((keyXml == "<key>tileGap_iOS</key>"))
                                {
                                    // A direct cast, so a real is truncated: 12.7 gives 12.
                                    watermarkItem.RepeatToCoverGap = ((int)(dict[keyn.Value]));
                                }
                                else if ((keyXml == "<key>opacity</key>")) 
                                {
                                    // The opacity key is a fraction, and times 100 it becomes a
                                    // percentage. For example, 0.125 gives 12.5, which
                                    // Convert.ToInt32 rounds half to even to 12, and 0.75 gives
                                    // 75.
                                    opacity = dict[keyn.Value] * 100;
                                    watermarkItem.Opacity = Convert.ToInt32(opacity);
                                }
                               
                                else if ((keyXml == "<key>rotation</key>"))
                                {

                                    // Rounded rather than truncated because of Convert.ToInt32.
                                    watermarkItem.Rotation = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>scale</key>"))
                                {
                                    watermarkItem.ScalePercent = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>scaleType</key>"))
                                {
                                    // GetScaleOrientation turns codes other than 1 or 2 into
                                    // Actual.
                                    watermarkItem.ScaleOrientation = (GetScaleOrientation((int)(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>string_RTF</key>"))
                                {
                                    watermarkItem.Rtf = (((string)(dict[keyn.Value])));
                                }

                                else if ((keyXml == "<key>string_UTF8TEXT</key>")) 
                                {
                                    watermarkItem.Text = (((string)(dict[keyn.Value])));
                                    
                                    // Setting the text clears IsBold. An isBold key later in the
                                    // dict sets it again, while one earlier is lost, so key order
                                    // decides the result.
                                    this.ResetBold(watermarkItem);
                                
                                }
                                else if ((keyXml == "<key>textFontName</key>")) 
                                {
                                    watermarkItem.FontName = (((string)(dict[("textFontName")])));
                                }
                                else if ((keyXml == "<key>textFontSize</key>"))
                                {
                                    fontSize = Convert.ToDouble(dict[("textFontSize")]);

                                    // Read as a double so that both integer and real sizes are
                                    // accepted, then narrowed to float.
                                    watermarkItem.FontSize = (float)fontSize;
                                }
                                else if ((keyXml == "<key>textFontStyle</key>")) 
                                {
                                    // The cast needs an int; a real stored here makes this key
                                    // fail.
                                    watermarkItem.fontStyle = GetFontStyle((int)(dict[("textFontStyle")]));
                                }
                                else if ((keyXml == "<key>CGBlendMode</key>"))
                                {
                                    // GetBlendMode keeps the code as is, even when it names no
                                    // member.
                                    watermarkItem.BlendModes = GetBlendMode((int)(dict[keyn.Value]));
                                }
                                else if ((keyXml == "<key>graphicsHeight</key>")) 
                                {
                                    watermarkItem.GraphicsHeight = (Convert.ToInt32(dict[keyn.Value]));
                                }
                                else if ((keyXml == "<key>graphicsWidth</key>"))
                                {
                                    watermarkItem.GraphicsWidth = (Convert.ToInt32(dict[keyn.Value]));
                                }
                                else if ((keyXml == "<key>graphicsPath</key>")) 
                                {
                                    graphicsPath = (((string)(dict[("graphicsPath")])));
                                    // Like embedded image names, only the file name is kept, and
                                    // it is placed in the image folder.
                                    watermarkItem.EmbeddedGraphicsRelativePath = GetWatermarkEmbeddedImageFullyQualifiedPath(graphicsPath);
                                }
                                else if ((keyXml == "<key>isBold</key>")) 
                                {
                                    // The bool casts accept only a plist true or false. An integer
                                    // 1 or 0 makes the cast fail, and the key is skipped, unlike
                                    // the keys read through ParseBool.
                                    watermarkItem.IsBold = (((bool)(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>isItalic</key>")) 
                                {
                                    watermarkItem.IsItalic = (((bool)(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>isUnderline</key>"))
                                {
                                    watermarkItem.IsUnderline = (((bool)(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>isStrikeOut</key>")) 
                                {
                                    watermarkItem.IsStrikeOut = (((bool)(dict[keyn.Value])));
                                }
                                else if ((keyXml == "<key>effect</key>")) 
                                {
                                    // Stored as parsed, with no conversion.
                                    watermarkItem.Effect = (dict[keyn.Value]);
                                }
                                else if ((keyXml == "<key>hFlip_iOS</key>")) 
                                {
                                    watermarkItem.hFlip_iOS = ParseBool(dict[keyn.Value].ToString());
                                }
                                else if ((keyXml == "<key>vFlip_iOS</key>")) 
                                {
                                    watermarkItem.vFlip_iOS = ParseBool(dict[keyn.Value].ToString());
                                }
                                else if ((keyXml == "<key>embeddedStrength</key>"))
                                {
                                    // The string cast succeeds only when the value was a plist
                                    // string. An integer element makes the cast throw and skips
                                    // this key. A non-numeric string falls back to 50.
                                    if (!int.TryParse((string)(dict[keyn.Value]), out embeddedStrength))
                                    {
                                        embeddedStrength = 50;
                                    }
                                    if ((embeddedStrength < 1) || (embeddedStrength > 100))
                                    {
                                        embeddedStrength = 50;
                                    }
                                    // Only values from 1 through 100 pass; 0 or 150 become 50.
                                    watermarkItem.StegomarkEmbeddedStrength = embeddedStrength;
                                }
                                else if ((keyXml == "<key>string_UTF8Stego</key>")) 
                                {
                                    watermarkItem.Text = (((string)(dict[("string_UTF8Stego")])));
                                    // Forces the hidden type and replaces Text. A
                                    // watermarkType_iOS key later in the dict sets Type again.
                                    watermarkItem.Type = WatermarkTypes.ios_HIDDENStego;
                                }
                                else if ((keyXml == "<key>string_UTF8StegoPassword</key>")) 
                                {
                                    string stegoPassword = (((string)(dict[("string_UTF8StegoPassword")])));
                                    watermarkItem.StegomarkPassword = stegoPassword;
                                }
                                else if ((keyElement.ToString() == "<key>imbedded</key>")) 
                                {
                                    // Writes the embedded files; a non-array value throws and is
                                    // caught below, skipping only this key.
                                    ParseEmbeddedArray(valn);
                                }
                          
                            }
                        }
                        }
                catch 
                {
                    // Only a generic line is traced, with no key name or exception detail.
                    System.Diagnostics.Trace.WriteLine("Exception occured while parsind .iwk4 file");
                }
                }
        }

        #region misc.methods

        /// <summary>
        /// Colour strings are read at fixed positions: four 8-character decimal fields starting at
        /// offsets 5, 14, 23 and 32, each one character after the end of the field before it. A
        /// string shorter than 40 characters throws ArgumentOutOfRangeException, which reaches the
        /// catch in ParseObjectType and skips that key.
        /// </summary>
        private System.Windows.Media.Color GetColor(string colorString)
        {
            // Watermarks have colors listed in a normalized sense. The following lines convert them back to usable colors.
            // Each component is a fraction from 0 to 1, scaled to a byte and rounded, so a colour
            // saved with six decimals comes back as it was: 2/255 is written 0.007843, and
            // 0.007843 * 255 = 1.99997 gives 2 again.
            byte red = (byte)Math.Round(float.Parse(colorString.Substring(5, 8), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 255);
            // Each field is eight characters long and sits one character after the previous one: 5
            // to 12, 14 to 21, 23 to 30 and 32 to 39.
            byte green = (byte)Math.Round(float.Parse(colorString.Substring(14, 8), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 255);
            byte blue = (byte)Math.Round(float.Parse(colorString.Substring(23, 8), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 255);
            byte alpha = (byte)Math.Round(float.Parse(colorString.Substring(32, 8), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 255);
            // FromArgb takes alpha first, even though the string stores it last.
            return System.Windows.Media.Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// Maps 1 to Horizontal and 2 to Vertical; 0 and every other code give Actual.
        /// </summary>
        private WatermarkItem.ScaleOrientations GetScaleOrientation(int orient)
        {
            WatermarkItem.ScaleOrientations result;
            switch (orient)
            {
                case 0:
                    result = WatermarkItem.ScaleOrientations.Actual;
                    break;

                case 1:
                    result = WatermarkItem.ScaleOrientations.Horizontal;
                    break;

                case 2:
                    result = WatermarkItem.ScaleOrientations.Vertical;
                    break;

                default:
                    result = WatermarkItem.ScaleOrientations.Actual;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps 1 to Oblique and 2 to Italic; 0 and every other code give Normal.
        /// </summary>
        private System.Windows.FontStyle GetFontStyle(int fs)
        {
            System.Windows.FontStyle result;
            switch (fs)
            {
                case 0:
                    result = System.Windows.FontStyles.Normal;
                    break;

                case 1:
                    result = System.Windows.FontStyles.Oblique;
                    break;

                case 2:
                    result = System.Windows.FontStyles.Italic;
                    break;

                default:
                    result = System.Windows.FontStyles.Normal;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Codes 1 through 20 are cast directly to the enum; anything else, such as 0 or 21, gives
        /// None.
        /// </summary>
        private WatermarkItem.EffectTemplates GetEffect(int code)
        {
            if (code >= 1 && code <= 20)
            {
                return (WatermarkItem.EffectTemplates)code;
            }
            return WatermarkItem.EffectTemplates.None;
        }

        /// <summary>
        /// An int-to-enum cast does not check its value, so the number is kept as is, named member
        /// or not.
        /// </summary>
        private WatermarkItem.BlendingMode GetBlendMode(int code)
        {
            try
            {
                return (WatermarkItem.BlendingMode)code;
            }
            catch
            {
                return WatermarkItem.BlendingMode.Normal;
            }
        }
        /// <summary>
        /// int.Parse throws on empty text, non-numeric text or out-of-range text.
        /// </summary>
        private int ParseInteger(string Value)
        {
            return int.Parse(Value);
        }

        /// <summary>
        /// Accepts 1 and 0 as well as anything bool.Parse reads: True or False in any letter case,
        /// with surrounding white space allowed. Other text throws FormatException, and null throws
        /// ArgumentNullException.
        /// </summary>
        private bool ParseBool(string Value)
        {
            // A boolean value may be represented differently on either platform.
            if (Value.Equals("1") || Value.Equals("0"))
            {
                return Value switch
                {
                    "0" => false,
                    "1" => true,
                    _ => false,
                };
            }

            // This is the path for textual booleans, including the True and False text of a parsed
            // plist bool.
            return bool.Parse(Value);
        }

        /// <summary>
        /// Clears only the given bits and keeps every other attribute flag.
        /// </summary>
        private FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }

        /// <summary>
        /// Clears the ReadOnly flag only when it is set, so other attributes are written back
        /// unchanged.
        /// </summary>
        private void CheckFileReadOnly(string file)
        {
            FileAttributes attributes = File.GetAttributes(file);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                File.SetAttributes(file, attributes);
            }
        }

        /// <summary>
        /// Turns a stored path into a Windows-style relative one; null or empty gives an empty
        /// string. For example, ~/Pictures/logo.png becomes /Pictures/logo.png, then
        /// \Pictures\logo.png.
        /// </summary>
        private string ConvertPathToWinSpecific(string genericPath)
        {
            string winPath = string.Empty;

            if (!string.IsNullOrEmpty(genericPath))
            {
                // Strip the ~ sign (representing the home folder on the Mac) from the path.
                winPath = genericPath.Replace("~/", "/");

                // Collapses the double slash left by ~/ when the path already began with a slash,
                // as in ~//a.
                winPath = winPath.Replace("//", "/");

                // Convert doubled backslashes to forward slashes.
                winPath = winPath.Replace("\\\\", "/");
                // Runs after the other replacements so that every separator, original or produced
                // above, ends up as a backslash.
                winPath = winPath.Replace("/", "\\");
            }

            return winPath;
        }

        /// <summary>
        /// Used after the text is set, so an isBold key read earlier in the same dict is cleared.
        /// </summary>
        private void ResetBold(WatermarkItem item)
        {
            item.IsBold = false;
        }

        /// <summary>
        /// Keeps only the final file name and joins it to the image folder, so two images with the
        /// same name in different stored folders resolve to the same path.
        /// </summary>
        private string GetWatermarkEmbeddedImageFullyQualifiedPath(string embeddedImageRelativePath)
        {
            // This returns a String that is a full global filepath to a local file.
            return System.IO.Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), System.IO.Path.GetFileName(ConvertPathToWinSpecific(embeddedImageRelativePath)));
        }
        #endregion misc.methods

        #endregion Methods
    }
}
