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

        public WatermarkItem Load(string path)
        {
            // This function reads an IWK Watermark and parses it for the data.
            // The function result is a WatermarkItem containing all the watermark's settable properties.
            this.Clear();

            XDocument doc = null;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                };
                // DTD processing is ignored and no resolver is set, so any DOCTYPE header in the
                // plist is skipped without fetching external resources.
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    doc = XDocument.Load(reader);
                }
            }
            catch
            {
            }
            // Every read or parse error is collapsed into this single exception naming the path.
            if (doc == null)
            {
                throw new Exception("Error occured while loading Xml file '" + path + "'.");
            }

            // The layout must be plist > dict. If either element is missing, a
            // NullReferenceException is thrown here.
            IEnumerable<XElement> elements = doc.Element("plist").Element("dict").Elements();
            // Watermarks are saved as a complex dictionary,so we need to parse them using this loop
            ParseTopLevel(this, elements);

            return this.MyWatermarkItem;
        }

        // The methods below parse low level items in the dictionary, initializing the correct datatypes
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
            // The top level also steps through key/value pairs. The Name key sets the item here
            // and may be set again from nested dicts, where the later value wins.
            for (i = 0; i < elements.Count(); i = i + 2)
            {
                XElement key = ((XElement)elements.ElementAt(i));
                XElement value = ((XElement)elements.ElementAt((i + 1)));

                string ss = key.ToString();

                // Every value is parsed before the key is tested. A top-level dict value therefore
                // runs ParseObjectType as a side effect, and that fills MyWatermarkItem.
                dict[key.Value] = this.ParseValue1(value);

                if ((ss == "<key>Enabled</key>"))
                {
                    // These dynamic assignments need the parsed type to match the property, for
                    // example a bool for Enabled. A mismatch throws out of Load, because this loop
                    // has no catch.
                    this.MyWatermarkItem.IsEnabled = dict[key.Value];
                }
                else if ((ss == "<key>ID</key>"  ))
                {
                    this.MyWatermarkItem.WMK_GUID = dict[key.Value];
                    continue;
                }
                else if ((ss == "<key>LastModified</key>"   ))
                {
                    this.MyWatermarkItem.ModifiedDateTime = dict[key.Value];
                }
                else if ((ss == "<key>imbedded</key>"))
                {
                    // The array of embedded images is written to disk instead of being kept as a
                    // value.
                    this.ParseEmbeddedArray(value);
                    continue;
                }
                else if ((ss == "<key>Name</key>"  ))
                {
                    this.MyWatermarkItem.Name = dict[key.Value];
                }
                else if ((ss == "<key>ReadOnly</key>"))
                {
                    this.MyWatermarkItem.IsReadOnly = dict[key.Value];
                }
                else if ((ss == "<key>Shared</key>" ))
                {
                    this.MyWatermarkItem.IsDropbox = dict[key.Value];
                }
            }
        }

        /// <summary>
        /// Each entry is parsed only for its side effects on MyWatermarkItem. The returned list
        /// always holds that one shared item, whatever the array contained.
        /// </summary>
        private List<WatermarkItem> ParseArrayWatermarkItems(IEnumerable<XElement> elements)
        {
            foreach (var value in elements)
            {
                try
                {
                    this.ParseValue1(value);
                }
                catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException E)
                {
                    Debug.WriteLine("Error: " + E.Message);
                    continue;
                }
            }

            List<WatermarkItem> wm = new List<WatermarkItem>() { this.MyWatermarkItem };
            return wm;
        }

        // The methods below parse low level items in the dictionary, initializing the correct datatypes
        private dynamic ParseValue1(XElement val)
        {
            // This functions parses low level properties in the file and returns an OBJECT representing them
            // It is a recursive function that parses arrays and dictionaries within arrays and dictionaries, to create a complex object.
            try
            {
                // Any exception inside this switch, including an unsupported element type or a
                // malformed number, makes the method return null. Callers then see null in the
                // dictionary.
                switch (val.Name.ToString())
                {
                    case "bool":
                        // A bool element must contain "True" or "False" in any letter case,
                        // because bool.Parse is used.
                        return bool.Parse(((string)val.Value));

                    case "string":
                        return val.Value;

                    // Integer on Mac is the same as an Int32. A Long is a different animal.
                    case "integer":
                        // Integers use the current culture and must fit Int32. An overflowing
                        // value becomes null.
                        return Int32.Parse(val.Value);

                    case "real":
                        return float.Parse(((string)val.Value), System.Globalization.CultureInfo.InvariantCulture);

                    case "true":
                        return true;

                    case "false":
                        return false;

                    case "date":
                        // Dates and base64 data are kept as raw text.
                        return val.Value;

                    case "data":
                        return val.Value;

                    case "dict":
                        // The returned item is new and empty. The dict's contents go into
                        // MyWatermarkItem through ParseObjectType.
                        WatermarkItem objks = new WatermarkItem();
                        this.ParseObjectType(this, val.Elements());
                        return  objks;
 
                    case "array":
                        IEnumerable<XElement> objarry = (IEnumerable<XElement>)val.Elements();
                        return ParseArrayWatermarkItems(objarry);

                    default:
                        throw new System.ArgumentException(string.Concat("(ParseValue1) Unsupported data type: ",  val.Name.ToString()));
                }
            }
            catch 
            {
                return null;
            }
        }

        private string ParseEmbeddedImages(IEnumerable<XElement> elements)
        {
            // This function just finds the EmbeddedArray and calls ParseEmbeddedArray()

            try
            {
                int i;

                // The loop stops at the version or WatermarkReferences keys, so an imbedded key
                // after them is never found. A missing key gives "", and a malformed pair gives
                // null.
                for (i = 0; i < elements.Count(); i += 2)
                {
                    var key = ((XElement)elements.ElementAt(i));
                    var value = ((XElement)elements.ElementAt((i + 1)));

                    if ((key.ToString() == "<key>imbedded</key>"))
                    {
                        return ParseEmbeddedArray(value);
                    }
                    else if ((key.ToString() == "<key>version</key>") || (key.ToString() == "<key>WatermarkReferences</key>"))
                    {
                        break;
                    }
                }
                return "";
            }
            catch 
            {
                return null;
            }

        }

        private string ParseEmbeddedArray(XElement val)
        {
            if ((val.Name.ToString() == "array"))
            {
                return this.ParseEmbeddedData(((IEnumerable<XElement>)val.Elements()));
            }
            else
            {
                throw new System.ArgumentException("ParseEmbeddedArray: Unsupported");
            }
        }

        /// <summary>
        /// The array alternates a file name string with its base64 data. Each data entry is saved
        /// under the most recent name, and a data entry with no name before it stops processing and
        /// returns "".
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
                    fileName = ((string)(this.ParseValue1(value)));
                    fileName = GetWatermarkEmbeddedImageFullyQualifiedPath(fileName);
                }
                else if ((value.Name == "data"))
                {
                    // if the file name does not exist then we do not save 
                    // this file.
                    if (string.IsNullOrEmpty(fileName))
                    {
                        return "";
                    }

                    Base64Converter.SaveBase64StringToFile((string)(this.ParseValue1(value)), globalDefines.GetWatermarkFullyQualifiedPath(fileName));
                }
            }
            // The return value is the full local path of the last name seen, or null when there
            // were no string entries.
            return fileName;
        }

        // This function takes the elements, and dict values into node sets and 
        // parses them accordingly to the documentation.
        private void ParseObjectType(IWKParser dict, IEnumerable<XElement> elements)
        {
            WatermarkItem objWIinComparison = MyWatermarkItem;

                XElement elem_idk = null;
                int j;
                int j_max;
                XElement keyn;                                             
                XElement valn;
                string verifyNNCoder;
                dynamic isRepeat;
                double opacity;
                double fontSize;
                string tempgraphicsWidth;
                int embeddedStrength;

                // Children of a plist dict alternate key and value, so the loop steps by two.
                // An odd count makes ElementAt(j + 1) throw for the last key, which is skipped.
                for (j_max = elements.Count(), j = 0; j < j_max; j = j + 2)
                {
                // Any failed cast or parse skips only its own key; the keys before and after it
                // are still mapped. The failure is only traced.
                try
                {
                        elem_idk = elements.ElementAt(j);
                        keyn = elements.ElementAt(j);                                     
                        valn = elements.ElementAt((j + 1));    
                        verifyNNCoder = keyn.ToString();

                    // WatermarkItems is stored but not mapped to any property. Its array is parsed
                    // recursively, and nested dicts write into this same parser and the same
                    // MyWatermarkItem.
                    if ((verifyNNCoder == "<key>WatermarkItems</key>"))
                        {
                            dict[keyn.Value] = this.ParseValue1(valn);

                        }
                        else if (!((verifyNNCoder == "<key>EmbeddedHTMLSummary</key>") || ((verifyNNCoder == "<key>kWmkEmbeddedPreview</key>") || ((verifyNNCoder == "<key>EmbeddedIPTCXMP</key>") || ((verifyNNCoder == "<key>version</key>") || ((verifyNNCoder == "<key>Software</key>") || ((verifyNNCoder == "<key>SoftwareOS</key>") || (verifyNNCoder == "<key>WatermarkReferences</key>"))))))))
                        {
                            // The value is stored in the shared dictionary before mapping, so a
                            // later key with the same name overwrites the earlier value.
                            dict[keyn.Value] = this.ParseValue1(valn);

                        // Every mapping below writes into the single MyWatermarkItem. Nested dicts
                        // therefore merge into one watermark, and when a key repeats, the last
                        // occurrence wins.
                        if (objWIinComparison != null)
                        {
                                Console.WriteLine(" key: " + verifyNNCoder + "Value: " + dict[keyn.Value]);

                                if ((verifyNNCoder == "<key>watermarkType_iOS</key>"))
                                {
                                    objWIinComparison.Type = (WatermarkTypes)Convert.ToInt32(dict[keyn.Value]);
                                }
                                else if ((verifyNNCoder == "<key>Name</key>"))
                                {
                                    objWIinComparison.Name = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>ID</key>")) 
                                {
                                    objWIinComparison.WMK_GUID = dict[keyn.Value];

                                }

                                else if ((verifyNNCoder == "<key>Shared</key>"  ))
                                {
                                    // ParseBool receives the ToString of the stored value, so a
                                    // plist true/false element arrives as "True"/"False", and an
                                    // integer arrives as "0"/"1". A null value throws here.
                                    objWIinComparison.IsDropbox = ParseBool(dict[keyn.Value].ToString());
                                
                                }

                                else if ((verifyNNCoder == "<key>ReadOnly</key>"))
                                {

                                    objWIinComparison.IsReadOnly = ParseBool(dict[keyn.Value].ToString());
                               
                                }
                                else if ((verifyNNCoder == "<key>Enabled</key>")) 
                                {
                                    objWIinComparison.IsEnabled = ParseBool(dict[keyn.Value].ToString());

                                }

                                else if ((verifyNNCoder == "<key>LastModified</key>")) 
                                {
                                    objWIinComparison.ModifiedDateTime = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>QRCodeError</key>")) 
                                {
                                    objWIinComparison.QRCodeError = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>textArcSizeToFit_iOS</key>")) 
                                {
                                    objWIinComparison.IsAutoRadius = ParseBool(dict[keyn.Value].ToString());
                                }

                                else if ((verifyNNCoder == "<key>textArcRadius_iOS</key>")) 
                                {
                                    // The direct int casts here and elsewhere take a plist integer
                                    // or real; a real is truncated, so 12.7 gives 12.
                                    objWIinComparison.ArcRadius = ((int)(dict[keyn.Value]));
                                }

                                else if ((verifyNNCoder == "<key>textArcOutward_iOS</key>")) 
                                {
                                    objWIinComparison.IsInvertText = ParseBool(dict[keyn.Value].ToString());
                                
                                }

                                else if ((verifyNNCoder == "<key>textArcAngle0_iOS</key>")) 
                                {
                                    objWIinComparison.RotationAngle = ((int)(dict[keyn.Value]));
                                }
                                else if ((verifyNNCoder == "<key>faceAndSmilesKeywords</key>")) 
                                {
                                    objWIinComparison.MetaFaceAndSmilesKeywords = ParseBool(dict[keyn.Value].ToString());

                                }
                                else if ((verifyNNCoder == "<key>Headline</key>")) 
                                {
                                    objWIinComparison.MetaHeadline = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>ObjectName</key>"))
                                {
                                    objWIinComparison.MetaObjectName = dict[keyn.Value];
                                }
                                else if ((verifyNNCoder == "<key>authorTag_iOS</key>")) 
                                {
                                    objWIinComparison.MetaAuthorTag = dict[keyn.Value];

                                }
                                else if ((verifyNNCoder == "<key>commentsTag_iOS</key>")) 
                                {
                                    objWIinComparison.MetaCommentTag = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>copyrightTag_iOS</key>"))
                                {
                                    objWIinComparison.MetaCopyrightTag = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>keywordsTag_iOS</key>")) 
                                {
                                    objWIinComparison.MetaKeywordTag = dict[keyn.Value];
                                }
                                else if ((verifyNNCoder == "<key>cityTag_iOS</key>")) 
                                {
                                    objWIinComparison.MetaCityTag = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>stateTag_iOS</key>"))
                                {
                                    objWIinComparison.MetaStateTag = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>countryTag_iOS</key>")) 
                                {
                                    objWIinComparison.MetaCountryTag = dict[keyn.Value];

                                }
                                else if ((verifyNNCoder == "<key>textboxPadding</key>")) 
                                {
                                    objWIinComparison.TextboxPadding = ((int)(dict[keyn.Value]));
                                }

                                else if ((verifyNNCoder == "<key>textAlignment</key>") || (verifyNNCoder == "<key>textAlignment_iOS</key>")) 
                                {
                                    objWIinComparison.TextAlignment = WinMacConversion.ToWindowTextAlignment(dict[keyn.Value]);

                                }

                                else if ((verifyNNCoder == "<key>textRotation</key>"))
                                {
                                    // textRotation and textArcOutward_iOS both set IsInvertText,
                                    // so whichever appears later in the file wins.
                                    objWIinComparison.IsInvertText = ParseBool(dict[keyn.Value].ToString());

                                }

                                else if ((verifyNNCoder == "<key>vertical</key>")) 
                                {
                                    objWIinComparison.BannerVertical = ParseBool(dict[keyn.Value].ToString());
                                }           

                                else if ((verifyNNCoder == "<key>PlusLineTemplate</key>"))
                                {
                                    objWIinComparison.LinePlusTemplate = ParseBool(dict[keyn.Value].ToString());
                                }

                                else if ((verifyNNCoder == "<key>XLineTemplate</key>")) 
                                {
                                    objWIinComparison.LineXTemplate = ParseBool(dict[keyn.Value].ToString());
                                }

                                else if ((verifyNNCoder == "<key>vSpace</key>")) 
                                {
                                    objWIinComparison.LineVSpace = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>hSpace</key>") )
                                {
                                    objWIinComparison.LineHSpace = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>bSpace</key>"))
                                {
                                    objWIinComparison.LineBSpace = dict[keyn.Value];
                                }

                                else if ((verifyNNCoder == "<key>lineWidth</key>")) 
                                {
                                    // Parsing through the value's string uses the current culture,
                                    // so a float formatted with a decimal comma may parse
                                    // differently.
                                    objWIinComparison.LineWidth = (float.Parse(Convert.ToString(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>lineColorStartRGBA</key>"))
                                {
                                    objWIinComparison.LineColorStart = (GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((verifyNNCoder == "<key>lineColorEndRGBA</key>"))
                                {
                                    objWIinComparison.LineColorEnd = (GetColor(((string)(dict[keyn.Value]))));
                                }
                                else if ((verifyNNCoder == "<key>backgroundColorRGBA</key>"))
                                {
                                    objWIinComparison.BackgroundColor = (GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((verifyNNCoder == "<key>foregroundColorRGBA</key>"))
                                {
                                    objWIinComparison.TextColor = (GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((verifyNNCoder == "<key>borderColorRGBA</key>")) 
                                {
                              
                                    // Reading by literal name gives the same entry as keyn.Value,
                                    // because the key text was just matched.
                                    objWIinComparison.BorderColor = GetColor(((string)(dict[("borderColorRGBA")])));
                                }

                                else if ((verifyNNCoder == "<key>frameThickness</key>")) 
                                {
                                    objWIinComparison.BorderThickness = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((verifyNNCoder == "<key>cornerRadius</key>")) 
                                {
                                    objWIinComparison.BorderCornerRadius = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>dropshadowDirection</key>"))
                                {
                                    objWIinComparison.ShadowAngle = (int)(Convert.ToInt32(dict[keyn.Value]));
                                }

                                else if ((verifyNNCoder == "<key>dropshadow</key>"))
                                {
                                    objWIinComparison.ShadowOffset = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((verifyNNCoder == "<key>dropshadowRadius</key>"))
                                {
                                    objWIinComparison.ShadowBlur = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((verifyNNCoder == "<key>dropshadowColorRGBA</key>"))
                                {
                                    objWIinComparison.ShadowColor = (this.GetColor(((string)(dict[keyn.Value]))));
                                }

                                else if ((verifyNNCoder == "<key>dropshadowText</key>"))
                                {
                                    objWIinComparison.DropshadowTextOnOff = ParseBool(dict[keyn.Value].ToString());
                                }
                                else if ((verifyNNCoder == "<key>LabelEffect</key>"))
                                {
                                    objWIinComparison.EffectTemplate = GetEffect(((int)(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>knockOutWhite</key>")) 
                                {
                                    // The stored flag is inverted. A file value of true turns
                                    // MakeWhiteTransparent off.
                                    objWIinComparison.MakeWhiteTransparent = !ParseBool(dict[("knockOutWhite")].ToString());
                                }
                                else if ((verifyNNCoder == "<key>location</key>"))
                                {
                                    try
                                    {
                                        // If the conversion fails, for example because the value
                                        // is null, the position falls back to TopCenter.
                                        objWIinComparison.Position = (WatermarkLocation.Options)Convert.ToInt32(dict[keyn.Value]);
                                    }
                                    catch (Exception E)
                                    {
                                        objWIinComparison.Position = WatermarkLocation.Options.TopCenter;
                                    }
                                }
                                else if ((verifyNNCoder == "<key>locationUnits</key>"))
                                {
                                    objWIinComparison.LocationUnit = (WatermarkItem.LocationUnits)Convert.ToInt32(dict[keyn.Value]);

                                }
                                else if ((verifyNNCoder == "<key>offsetX</key>"))
                                {
                                    objWIinComparison.OffsetX = Convert.ToInt32(dict[keyn.Value]);
                                }
                                else if ((verifyNNCoder == "<key>offsetY</key>"))
                                {
                                    objWIinComparison.OffsetY = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((verifyNNCoder == "<key>outlineColorRGBA</key>"))
                                {
                                    objWIinComparison.OutlineColor = ((System.Windows.Media.Color)(this.GetColor(((string)(dict[keyn.Value])))));
                                }

                                else if ((verifyNNCoder == "<key>outlineThickness</key>"))
                                {
                                    objWIinComparison.OutlineThickness = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }

                                else if ((verifyNNCoder == "<key>repeat</key>")) 
                                {
                                    // Only a true repeat overrides Position. A false value leaves
                                    // whatever location set, and a location key that comes later
                                    // replaces RepeatToCover.
                                    isRepeat = System.Convert.ToBoolean(dict[keyn.Value]);
                                    if ((isRepeat == true))
                                    {
                                        objWIinComparison.Position = (WatermarkLocation.Options)((int)(WatermarkLocation.Options.RepeatToCover));
                                    }
                                }
                                else if ((verifyNNCoder == "<key>tileGap_iOS</key>"))
                                {
                                    objWIinComparison.RepeatToCoverGap = ((int)(dict[keyn.Value]));
                                }
                                else if ((verifyNNCoder == "<key>opacity</key>")) 
                                {
                                    // Opacity is stored as a fraction. For example 0.75 * 100 =
                                    // 75. Convert.ToInt32 uses banker's rounding, so 0.125 gives
                                    // 12.
                                    opacity = dict[keyn.Value] * 100;
                                    objWIinComparison.Opacity = Convert.ToInt32(opacity);
                                }
                               
                                else if ((verifyNNCoder == "<key>rotation</key>"))
                                {

                                    objWIinComparison.Rotation = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>scale</key>"))
                                {
                                    objWIinComparison.ScalePercent = ((int)(Convert.ToInt32(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>scaleType</key>"))
                                {
                                    objWIinComparison.ScaleOrientation = (GetScaleOrientation((int)((int)(dict[keyn.Value]))));
                                }
                                else if ((verifyNNCoder == "<key>string_RTF</key>"))
                                {
                                    objWIinComparison.Rtf = (((string)(dict[keyn.Value])));
                                }

                                else if ((verifyNNCoder == "<key>string_UTF8TEXT</key>")) 
                                {
                                    objWIinComparison.Text = (((string)(dict[keyn.Value])));
                                    
                                    // This resets IsBold to false, so an isBold key that comes
                                    // later in the file wins over this reset.
                                    this.GetTextStylesAndColor(objWIinComparison);
                                
                                }
                                else if ((verifyNNCoder == "<key>textFontName</key>")) 
                                {
                                    objWIinComparison.FontName = (((string)(dict[("textFontName")])));
                                }
                                else if ((verifyNNCoder == "<key>textFontSize</key>"))
                                {
                                    fontSize = Convert.ToDouble(dict[("textFontSize")]);

                                    objWIinComparison.FontSize = (float)fontSize;
                                }
                                else if ((verifyNNCoder == "<key>textFontStyle</key>")) 
                                {
                                    objWIinComparison.fontStyle = GetFontStyle((int)((int)(dict[("textFontStyle")])));
                                }
                                else if ((verifyNNCoder == "<key>CGBlendMode</key>"))
                                {
                                    objWIinComparison.BlendModes = GetBlendMode((int)((int)(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>graphicsHeight</key>")) 
                                {
                                    objWIinComparison.GraphicsHeight = (Convert.ToInt32(dict[keyn.Value]));
                                }
                                else if ((verifyNNCoder == "<key>graphicsWidth</key>"))
                                {
                                    objWIinComparison.GraphicsWidth = (Convert.ToInt32(dict[keyn.Value]));
                                }
                                else if ((verifyNNCoder == "<key>graphicsPath</key>")) 
                                {
                                    tempgraphicsWidth = (((string)(dict[("graphicsPath")])));
                                    // Only the file name of the stored path is kept, and it is
                                    // placed under the local image folder.
                                    objWIinComparison.EmbeddedGraphicsRelativePath = GetWatermarkEmbeddedImageFullyQualifiedPath(tempgraphicsWidth);
                                }
                                else if ((verifyNNCoder == "<key>isBold</key>")) 
                                {
                                    objWIinComparison.IsBold = (((bool)(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>isItalic</key>")) 
                                {
                                    objWIinComparison.IsItalic = (((bool)(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>isUnderline</key>"))
                                {
                                    objWIinComparison.IsUnderline = (((bool)(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>isStrikeOut</key>")) 
                                {
                                    objWIinComparison.IsStrikeOut = (((bool)(dict[keyn.Value])));
                                }
                                else if ((verifyNNCoder == "<key>effect</key>")) 
                                {
                                    objWIinComparison.Effect = (dict[keyn.Value]);
                                }
                                else if ((verifyNNCoder == "<key>hFlip_iOS</key>")) 
                                {
                                    objWIinComparison.hFlip_iOS = ParseBool(dict[keyn.Value].ToString());
                                }
                                else if ((verifyNNCoder == "<key>vFlip_iOS</key>")) 
                                {
                                    objWIinComparison.vFlip_iOS = ParseBool(dict[keyn.Value].ToString());
                                }
                                else if ((verifyNNCoder == "<key>embeddedStrength</key>"))
                                {
                                    // The string cast succeeds only when the value was a plist
                                    // string. An integer element makes the cast throw and skips
                                    // this key. A non-numeric string falls back to 50.
                                    if (!int.TryParse((string)(dict[keyn.Value]), out embeddedStrength))
                                    {
                                        embeddedStrength = 50;
                                    }
                                    // Strength is kept within 1 to 100. Any value outside that
                                    // range falls back to 50.
                                    if ((embeddedStrength < 1) || (embeddedStrength > 100))
                                    {
                                        embeddedStrength = 50;
                                    }
                                    objWIinComparison.StegomarkEmbeddedStrength = embeddedStrength;
                                }
                                else if ((verifyNNCoder == "<key>string_UTF8Stego</key>")) 
                                {
                                    // A hidden-mark text replaces any visible text read earlier
                                    // and forces the type to ios_HIDDENStego, even if
                                    // watermarkType_iOS set something else.
                                    objWIinComparison.Text = (((string)(dict[("string_UTF8Stego")])));
                                    objWIinComparison.Type = WatermarkTypes.ios_HIDDENStego;
                                }
                                else if ((verifyNNCoder == "<key>string_UTF8StegoPassword</key>")) 
                                {
                                    string temp5Strength = (((string)(dict[("string_UTF8StegoPassword")])));
                                    objWIinComparison.StegomarkPassword = temp5Strength;
                                }
                                else if ((elem_idk.ToString() == "<key>imbedded</key>")) 
                                {
                                    ParseEmbeddedArray(valn);
                                }
                          
                            }
                        }
                        }
                catch 
                {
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
            byte red = (byte)Math.Round(((float.Parse((colorString.Substring(5, 8)), System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) * 255));
            // Each component is a fraction from 0 to 1, scaled to a byte and rounded, so a colour
            // saved with six decimals comes back as it was: 2/255 is written 0.007843, and
            // 0.007843 * 255 = 1.99997 gives 2 again.
            byte green = (byte)Math.Round(float.Parse(((colorString)).Substring(14, 8), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 255);
            byte blue = (byte)Math.Round(float.Parse(((colorString)).Substring(23, 8), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 255);
            byte alpha = (byte)Math.Round(float.Parse(((colorString)).Substring(32, 8), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 255);
            // FromArgb takes alpha first, although the file stores alpha last.
            return System.Windows.Media.Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// 0 maps to Actual, 1 to Horizontal and 2 to Vertical. Any other value falls back to
        /// Actual.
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
        /// 0 maps to Normal, 1 to Oblique and 2 to Italic. Any other value gives Normal.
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

        private WatermarkItem.EffectTemplates GetEffect(int code)
        {
            // Codes 1 to 20 map directly onto EffectTemplates. Any other code, including 0, gives
            // None.
            if (code >= 1 && code <= 20)
            {
                return (WatermarkItem.EffectTemplates)code;
            }
            return WatermarkItem.EffectTemplates.None;
        }

        private WatermarkItem.BlendingMode GetBlendMode(int code)
        {
            try
            {
                // An enum cast never throws, so an unknown code passes through unchanged rather
                // than falling back to Normal.
                return (WatermarkItem.BlendingMode)code;
            }
            catch
            {
                return WatermarkItem.BlendingMode.Normal;
            }
        }
        private int ParseInteger(string Value)
        {
            return int.Parse(Value);
        }

        /// <summary>
        /// "1" and "0" are accepted as well as "true"/"false" in any letter case. Any other text
        /// throws FormatException.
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

            return bool.Parse(Value);
        }

        private FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }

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
        /// Null or empty input gives an empty string, which Path.GetFileName then passes through
        /// unchanged.
        /// </summary>
        private string ConvertPathToWinSpecific(string genericPath)
        {
            string winPath = string.Empty;

            if (!string.IsNullOrEmpty(genericPath))
            {
                // Strip the ~ sign (representing the home folder on the Mac) from the path.
                winPath = genericPath.Replace("~/", "/");

                // Doubled slashes are collapsed once. A run of three or more slashes still leaves
                // a doubled slash.
                winPath = winPath.Replace("//", "/");

                // Convert all slashes to backslashes.
                winPath = winPath.Replace("\\\\", "/");
                // Every forward slash becomes a backslash. For example "~/Pictures/a.png" becomes
                // "\Pictures\a.png".
                winPath = winPath.Replace("/", "\\");
            }

            return winPath;
        }

        private void GetTextStylesAndColor(WatermarkItem WMinfo)
        {
            WMinfo.IsBold = false;
        }

        private string GetWatermarkEmbeddedImageFullyQualifiedPath(string embeddedImageRelativePath)
        {
            // This returns a String that is a full global filepath to a local file.
            return System.IO.Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), System.IO.Path.GetFileName(ConvertPathToWinSpecific(embeddedImageRelativePath)));
        }
        #endregion misc.methods

        #endregion Methods
    }
}
