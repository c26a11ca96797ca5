/*
 * Writes watermarks to disk as XML property lists: a plist root holding one dict with the metadata
 * keys, a WatermarkItems array with one dict per item, optional IPTC/XMP and stegomark blocks,
 * embedded base64 pictures, a preview image and a version key. SaveWatermarkToFile writes a named
 * list to a given path. SaveInFile and ExportAndUpdateWatermarkMetadatInformationToFile write to
 * the path held by the first item and can add IPTC data. Each item's type picks a Save…toFile
 * routine, which chains small Add… helpers that each write a key and then a typed value.
 * Graphic-like items are copied into the content folder first, because the later keys read the
 * relative path that the copy sets.
 */
using ImageMagick;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Exif.Makernotes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;
using System.Dynamic;
using System.Globalization;
using iWatermarkProWinApp.Models;


namespace iWatermarkProWinApp
{
    partial class IWKExporter
    {

        /// <summary>
        /// Sets nothing up. The methods shown keep no fields; the writer, the items and the models
        /// all arrive as arguments, and the rest comes from app-wide helpers such as globalDefines
        /// and iWatermarkPro.mainViewModel.
        /// </summary>
        public IWKExporter()
        {
        }

        /// <summary>
        /// Writes watermarksList to fileName as one plist. Returns false only after an error
        /// outside the per-item loop, which is logged and shown in a message box. An error inside
        /// one item is logged with a popup and the loop moves on, so the method can still return
        /// true with that item missing. Unlike the export path, hidden stego items are written
        /// inside the WatermarkItems array, and no IPTC block or root-level stegomark dict is
        /// produced.
        /// </summary>
        public bool SaveWatermarkToFile(string fileName, List<WatermarkItem> watermarksList, string watermarkName)
        {
            try
            {
                // Every element from here on is nested through start/end pairs on this one writer,
                // so each WriteStartElement below has a matching WriteEndElement further down.
                // Reordering the blocks changes which dict or array a key lands in.
                PListWriter xmlWriter = new PListWriter(fileName);

                xmlWriter.WriteStartDocument();

                xmlWriter.WriteDocType("", "", "", "");

                xmlWriter.WriteStartElement("plist");
                xmlWriter.WriteAttributeString("version", "1.0");

                // Passing true makes WriteMetadatInformation open the root dict and write the
                // metadata keys as its first entries. That dict stays open until the
                // WriteEndElement after the version key.
                WriteMetadatInformation(xmlWriter, watermarksList, watermarkName, true);
                xmlWriter.WriteWhitespace("\r\n");
                
                // This key and the array after it form one dict entry, so nothing else may be
                // written between them.
                xmlWriter.WriteElementString("key", "WatermarkItems");
                xmlWriter.WriteWhitespace("\r\n");
                
                xmlWriter.WriteStartElement("array");

                
                // Items are written in list order. Each handled item gets its own dict inside the
                // array, opened before the type check and closed after it.
                foreach (WatermarkItem item in watermarksList)
                {
                    try
                    {
                        // Items of type ios_INVALID are skipped before their dict opens, so they leave no
                        // empty dict in the array.
                        if (item.Type == WatermarkTypes.ios_INVALID) { continue;}

                        xmlWriter.WriteWhitespace("\r\n");
                        xmlWriter.WriteStartElement("dict");
                        // Hidden stego items are written inline here: the type, the visible text,
                        // and then the strength, hidden text and password keys. Text therefore
                        // appears under both string_UTF8TEXT and string_UTF8Stego.
                        if (item.Type == WatermarkTypes.ios_HIDDENStego)
                        {
                            AddWatermarkType(xmlWriter, item);

                            xmlWriter.WriteWhitespace("\r\n");
                            xmlWriter.WriteElementString("key", "string_UTF8TEXT");
                            xmlWriter.WriteWhitespace("\r\n");
                            xmlWriter.WriteElementString("string", item.Text);

                            SaveStegomarkValuesWatermarktoFile(xmlWriter, item);
                        }
                        else if (item.Type == WatermarkTypes.ios_TEXT)
                            SaveTextwatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_BANNER_TEXT)
                            SaveTextBannerwatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_ARC_TEXT)
                            SaveArcTextwatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_QR_CODE)
                        {
                            // The picture is copied only when the source file exists and its path
                            // does not contain GetISBNFolderRelativePath. The copy must run before
                            // SaveQRCodewatermarktoFile, because it can change
                            // EmbeddedGraphicsRelativePath, which becomes the graphicsPath key.
                            if (System.IO.File.Exists(item.FileFullyQualifiedName) && !item.FileFullyQualifiedName.Contains(globalDefines.GetISBNFolderRelativePath()))
                            {
                                SaveWatermarkFileandGenerateRelativePath(item);
                            }

                            SaveQRCodewatermarktoFile(xmlWriter, item);
                        }
                        else if (item.Type == WatermarkTypes.ios_GRAPHIC || item.Type == WatermarkTypes.ios_SIGNATURE || item.Type == WatermarkTypes.ios_VECTOR)
                        {
                            // Signature and vector items take the same copy route as plain
                            // graphics. Inside the copy, only ios_GRAPHIC keeps its source format;
                            // the other two are re-encoded as PNG.
                            if (System.IO.File.Exists(item.FileFullyQualifiedName) && !item.FileFullyQualifiedName.Contains(globalDefines.GetISBNFolderRelativePath()))
                            {
                                SaveWatermarkFileandGenerateRelativePath(item);
                            }

                            SaveGraphicswatermarktoFile(xmlWriter, item);
                        }
                        else if (item.Type == WatermarkTypes.ios_X_LINES)
                            SaveLineswatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_EXIF_TAGS)
                            SaveMetaDatawatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_BORDER)
                            SaveBorderWatermarktoFile(xmlWriter, item);
                        else
                            Console.WriteLine("unsupported type:" + item.Type.ToString());

                        // The dict opened above is closed for every type that reaches this point.
                        // That includes ios_BORDER, whose routine writes nothing, and any
                        // unsupported type, so both leave an empty dict in the array.
                        xmlWriter.WriteWhitespace("\r\n");
                        xmlWriter.WriteEndElement(); //dict
                    }
                    catch (Exception e)
                    {
                        // The error names the item, the watermark and the target file. No dict end
                        // is written from here.
                        LogManager.GetInstance().GoLogMessage("Failed to save an element '" + item.Name + "' of watermark '" + watermarkName + "' to file '" + fileName + "'. Error details: " + e.Message, EventType.ERROR, isDisplayPopupMessage: true);
                    }
                }

                //closing array
                xmlWriter.WriteWhitespace("\r\n");
                // Closes the WatermarkItems array. The embedding steps that follow are entries of
                // the root dict, not of the array.
                xmlWriter.WriteEndElement();

                // Both embedding steps run after the item loop, so they read the
                // EmbeddedGraphicsRelativePath values that the copies above may have just
                // rewritten.
                EmbeddBase64InfoToFile(xmlWriter, watermarksList);
                EmbedWatermarkedDefaultImageToFile(xmlWriter, watermarksList);

                xmlWriter.WriteWhitespace("\r\n");
                // The application version is the last key written into the root dict.
                xmlWriter.WriteElementString("key", "version");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", AssemblyData.Version);

                // closing dict
                xmlWriter.WriteWhitespace("\r\n");
                // Closes the root dict that WriteMetadatInformation opened.
                xmlWriter.WriteEndElement();

                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteFullEndElement(); // closing plist document
                //close the writer to save the xml to disk
                xmlWriter.Flush();
                xmlWriter.Close();
            }
            catch (Exception e)
            {
                // Any failure outside the per-item try is reported twice, once through the log
                // with a popup flag and once in a message box. This includes creating the writer
                // and the scan in the embedding step that decides whether an imbedded array is
                // needed.
                LogManager.GetInstance().GoLogMessage(string.Format("Failed to save watermark '{0}' to file '{1}'.", watermarkName, fileName) + ". Error details: " + e.Message, EventType.ERROR, isDisplayPopupMessage: true);
                MessageBox.Show("Failed to save watermark '" + watermarkName + "' to file '" + fileName + "'.",
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies an item's graphic into the watermark content image folder and points
        /// EmbeddedGraphicsRelativePath at the copy. Text types and missing source files are left
        /// untouched, and so is an item from a model: its FileFullyQualifiedName is the .iwk4 file
        /// being written, while its picture is already in the content folder.
        /// </summary>
        void SaveWatermarkFileandGenerateRelativePath(WatermarkItem wmitem)
        {
            // The bare source name is also the name the copy gets. For example, C:\pics\logo.png
            // gives logo.png, which later becomes the stored relative path.
            string wmkFileName = System.IO.Path.GetFileName(wmitem.FileFullyQualifiedName);

            if (System.IO.File.Exists(wmitem.FileFullyQualifiedName) && !(wmitem.Type == WatermarkTypes.ios_TEXT || wmitem.Type == WatermarkTypes.ios_BANNER_TEXT ||
                 wmitem.Type == WatermarkTypes.ios_ARC_TEXT) && System.IO.Path.GetExtension(wmitem.FileFullyQualifiedName) != globalDefines.IWKFileExtension)
            {
                if (string.IsNullOrEmpty(wmkFileName))
                {
                    // With no usable name, a fresh GUID string becomes the file name, so the PNG
                    // written below carries no extension.
                    wmkFileName = Guid.NewGuid().ToString();
                    string relativePath = null;

                    //File might have no path, skip it if its the case
                    if (!string.IsNullOrEmpty(wmitem.FileFullyQualifiedName))
                    {
                        // The source is decoded with Magick.NET and its format switched to PNG
                        // before any write.
                        using (MagickImage image = new MagickImage(wmitem.FileFullyQualifiedName))
                        {
                            image.Format = MagickFormat.Png;
                            // If the current relative path already contains
                            // GetISBNFolderRelativePath, nothing is written and that path is kept.
                            // Otherwise the PNG goes into the content image folder, and a
                            // watermark-level relative path is built from the written file.
                            if (!wmitem.EmbeddedGraphicsRelativePath.Contains(globalDefines.GetISBNFolderRelativePath()))
                            {
                                image.Write(globalDefines.GetWatermarkChildContentImageFolder() + wmkFileName);
                                relativePath = utilFileIOAndImage.GenerateWMKLevelRelativePath(globalDefines.GetWatermarkChildContentImageFolder() + wmkFileName);
                            }
                            else
                            {
                                relativePath = wmitem.EmbeddedGraphicsRelativePath;
                            }

                        }
                    }

                    // A non-empty result replaces the stored path only when it differs. A null
                    // result, left when no image was read, clears the stored path to an empty
                    // string.
                    if (!string.IsNullOrEmpty(relativePath))
                    {
                        if (relativePath != wmitem.EmbeddedGraphicsRelativePath)
                        {
                            wmitem.EmbeddedGraphicsRelativePath = relativePath;
                        }
                    }
                    else
                    {
                        wmitem.EmbeddedGraphicsRelativePath = "";
                    }
                }
                else
                {
                    // The destination keeps the source file name. For C:\pics\logo.png it is the
                    // content image folder combined with logo.png.
                    var sourcePath = System.IO.Path.GetDirectoryName(wmitem.FileFullyQualifiedName);
                    var destPath = globalDefines.GetWatermarkChildContentImageFolder();

                    var destFileName = System.IO.Path.Combine(destPath, wmkFileName);
                    // Any earlier file with the same name at the destination is removed first, so
                    // the new copy replaces it; a source already at the destination is kept.
                    if (System.IO.File.Exists(destFileName) && wmitem.FileFullyQualifiedName != destFileName)
                    {
                        System.IO.File.Delete(destFileName);
                    }

                    // A copy is tried only when the source's directory exists. The destination
                    // folder is created when missing, so a first save into an empty content area
                    // works.
                    if (System.IO.Directory.Exists(sourcePath))
                    {
                        if (!System.IO.Directory.Exists(destPath)) System.IO.Directory.CreateDirectory(destPath);

                        // Every failure inside the copy is swallowed. Whether the copy worked is
                        // judged afterwards only by the destination file existing.
                        try
                        {
                            if (wmitem.Type == WatermarkTypes.ios_GRAPHIC)
                            {
                                //move the file and create a new relative path for it
                                if (iWatermarkPro.mainViewModel.nativeProcessor.bNativeLibAvailable && utilUIandExt.GetExtension(wmitem.FileFullyQualifiedName) == ".jpg")
                                {
                                    // For JPEGs, when the native library is loaded, EXIF data is
                                    // stripped into a temp file named by a new GUID plus the
                                    // source extension. That file is then moved over the
                                    // destination.
                                    try
                                    {
                                        string outputfile = iWatermarkPro.mainViewModel.tempPath + Guid.NewGuid() + System.IO.Path.GetExtension(wmitem.FileFullyQualifiedName);
                                        if (File.Exists(outputfile))
                                        {
                                            File.Delete(outputfile);
                                        }
                                        // The arguments are passed to the native stripper as they
                                        // stand. It writes its result to outputfile, which the
                                        // move below depends on.
                                        iWatermarkPro.mainViewModel.nativeProcessor.StripAllExifViaNative(0, wmitem.FileFullyQualifiedName, true, outputfile);
                                        
                                        // The overwrite flag lets the move replace an existing
                                        // destination file instead of throwing.
                                        File.Move(outputfile, destFileName, true);
                                    }
                                    catch (Exception) { }
                                }
                                else
                                {
                                    // we also need to process non jpg files in order to not save files with extension .png if they are saved as JPEG
                                    try
                                    {
                                        // Other formats, and JPEGs when the native library is
                                        // missing, are re-encoded by Magick.NET. The format comes
                                        // from GetMagickImageFormat for the source name, and the
                                        // result goes through a GUID-named temp file that is then
                                        // moved into place.
                                        string outputfile = iWatermarkPro.mainViewModel.tempPath + Guid.NewGuid() + System.IO.Path.GetExtension(wmitem.FileFullyQualifiedName);
                                        if (File.Exists(outputfile))
                                        {
                                            File.Delete(outputfile);
                                        }

                                        // The item's own file is written in the format that
                                        // matches its extension.
                                        using (MagickImage image = new MagickImage(wmitem.FileFullyQualifiedName))
                                        {
                                            image.Format = utilUIandExt.GetMagickImageFormat(wmitem.FileFullyQualifiedName);
                                            image.Write(outputfile);
                                        }

                                        File.Move(outputfile, destFileName, true);
                                    }
                                    catch (Exception) { }
                                }
                            }
                            else
                            {
                                // Signature, vector and QR items are decoded and written straight
                                // to destFileName as PNG, under the source file name and
                                // extension.
                                using (MagickImage image = new MagickImage(wmitem.FileFullyQualifiedName))
                                {
                                    image.Format = MagickFormat.Png;
                                    image.Write(destFileName);
                                }
                            }

                        }
                        catch (Exception) { }
                    }

                    try
                    {
                        // The relative path becomes the bare file name only when the source is not
                        // already the destination file and the copy is in place; a failed copy
                        // keeps the earlier path.
                        if (wmitem.FileFullyQualifiedName != destFileName && System.IO.File.Exists(destFileName))
                        {
                            wmitem.EmbeddedGraphicsRelativePath = wmkFileName;
                        }
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Writes the root metadata keys from a newly made WatermarkBaseModel. Only its Name is
        /// set, from watermarkName when given, so LastModified, ReadOnly and Shared take whatever
        /// values a new model starts with. When addDictEntry is true it first opens the root dict
        /// and leaves it open for the caller to close. The built model is returned.
        /// </summary>
        WatermarkBaseModel WriteMetadatInformation(PListWriter xmlWriter, List<WatermarkItem> watermarksList, string watermarkName = null, bool addDictEntry = false)
        {
            WatermarkBaseModel wmModel = new WatermarkBaseModel();
            if (watermarkName != null)
            {
                wmModel.Name = watermarkName;
            }

            if (addDictEntry)
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteStartElement("dict");
            }

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "EmbeddedHTMLSummary");
            xmlWriter.WriteWhitespace("\r\n");
            // The HTML summary is computed from the item list and this new model before its key's
            // value is written, so it sees the name set above.
            string summary = GetEmbeddedHTMLSummary(watermarksList, wmModel);

            xmlWriter.WriteElementString("string", summary);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Enabled");
            xmlWriter.WriteWhitespace("\r\n");
            // A plist boolean is an empty element named true or false. A saved watermark is
            // enabled, as in UpdateMetadatInformation.
            xmlWriter.WriteElementString("true", "");

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "ID");
            xmlWriter.WriteWhitespace("\r\n");

            // A new ID is made on every save, so saving the same watermark twice gives two
            // different IDs. The "D" format gives 32 hex digits in hyphenated 8-4-4-4-12 groups,
            // upper-cased here.
            xmlWriter.WriteElementString("string", Guid.NewGuid().ToString("D").ToUpper());

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "LastModified");
            xmlWriter.WriteWhitespace("\r\n");

            // The date element takes the model's Modified string unchanged. The export path writes
            // the current time from GetToDate instead.
            xmlWriter.WriteElementString("date", wmModel.Modified);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Name");
            xmlWriter.WriteWhitespace("\r\n");

            xmlWriter.WriteElementString("string", wmModel.Name);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "ReadOnly");
            xmlWriter.WriteWhitespace("\r\n");

            // ReadOnly and Shared become empty elements named by the lower-cased bool text; False
            // becomes an element named false.
            xmlWriter.WriteElementString(wmModel.IsReadOnly.ToString().ToLower(), "");

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Shared");
            xmlWriter.WriteWhitespace("\r\n");

            xmlWriter.WriteElementString(wmModel.IsDropbox.ToString().ToLower(), "");

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Software");
            xmlWriter.WriteWhitespace("\r\n");

            xmlWriter.WriteElementString("string", AssemblyData.Product);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "SoftwareOS");
            xmlWriter.WriteWhitespace("\r\n");

            xmlWriter.WriteElementString("string", globalDefines.SoftwareOS);

            return wmModel;
        }

        /// <summary>
        /// Writes the outline colour and thickness. The colour key is filled from Colors.White for
        /// every item; only the thickness comes from the item, as an invariant real such as 1.5.
        /// </summary>
        private void AddOutLineEffect(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "outlineColorRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", System.Windows.Media.Colors.White.ToIWK4String());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "outlineThickness");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("real", element.OutlineThickness.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteWhitespace("\r\n");

        }

        /// <summary>
        /// Writes the border colour, corner radius and frame thickness. The radius is written at
        /// full precision. The thickness uses N1, which rounds to one decimal, so 2 becomes 2.0.
        /// </summary>
        private void AddBoardertoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "borderColorRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.BorderColor.ToIWK4String());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "cornerRadius");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("real", element.BorderCornerRadius.ToString(CultureInfo.InvariantCulture));

            var border = element.BorderThickness;
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "frameThickness");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("real", border.ToString("N1", CultureInfo.InvariantCulture));
            xmlWriter.WriteWhitespace("\r\n");
        }

        /// <summary>
        /// Writes five shadow keys. The on/off flag is an empty boolean element, the angle and blur
        /// are integers from plain ToString, the offset is an invariant real, and the colour uses
        /// ToIWK4String.
        /// </summary>
        private void AddDropshadowtoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "dropshadowText");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString(element.DropshadowTextOnOff.ToString().ToLower(), "");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "dropshadowDirection");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.ShadowAngle.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "dropshadow");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("real", element.ShadowOffset.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "dropshadowRadius");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.ShadowBlur.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "dropshadowColorRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.ShadowColor.ToIWK4String());
            xmlWriter.WriteWhitespace("\r\n");
        }

        /// <summary>
        /// The background key takes BackgroundColor, and the foreground key takes the item's
        /// TextColor, both through ToIWK4String.
        /// </summary>
        private void AddBackgroundForegroundColor(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "backgroundColorRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.BackgroundColor.ToIWK4String());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "foregroundColorRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.TextColor.ToIWK4String());
        }

        private void AddLocationUnits(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "locationUnits");
            xmlWriter.WriteWhitespace("\r\n");
            // Any unit other than Percentage is written as 1, so the file only ever carries
            // the codes 0 and 1.
            xmlWriter.WriteElementString("integer", (element.LocationUnit == WatermarkItem.LocationUnits.Percentage ? 0 : 1).ToString());
        }

        /// <summary>
        /// Units are written by AddLocationUnits and the anchor by AddLocation. These two keys then
        /// give the shift from that anchor.
        /// </summary>
        private void AddLocationOffsets(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "offsetX");
            xmlWriter.WriteWhitespace("\r\n");
            // Nonzero offsets are written as real and zero as integer, both in the invariant
            // culture with no thousands separator: 1234.6 stays "1234.6".
            if (element.OffsetX != 0.0)
            {
                xmlWriter.WriteElementString("real", element.OffsetX.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                xmlWriter.WriteElementString("integer", element.OffsetX.ToString(CultureInfo.InvariantCulture));
            }
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "offsetY");
            xmlWriter.WriteWhitespace("\r\n");
            if (element.OffsetY != 0.0)
            {
                xmlWriter.WriteElementString("real", element.OffsetY.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                xmlWriter.WriteElementString("integer", element.OffsetY.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The location key holds the Position enum's number. A RepeatToCover position is written
        /// here as its number and also makes AddRepeat write true.
        /// </summary>
        private void AddLocation(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "location");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", ((int)element.Position).ToString());
        }

        /// <summary>
        /// Writes ScalePercent as an integer, followed by scaleType, which is the ScaleOrientation
        /// enum's number from GetScaleTypeCode.
        /// </summary>
        private void AddScaletoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "scale");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.ScalePercent.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "scaleType");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", GetScaleTypeCode(element).ToString());
        }

        /// <summary>
        /// Writes the height and width as integers, then graphicsPath. That is
        /// EmbeddedGraphicsRelativePath with backslashes turned into slashes and ~/ in front, so
        /// logo.png becomes ~/logo.png. Any picture copy has to happen before this runs.
        /// </summary>
        private void AddGraphictoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "graphicsHeight");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.GraphicsHeight.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "graphicsWidth");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.GraphicsWidth.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "graphicsPath");
            xmlWriter.WriteWhitespace("\r\n");
            var genericStyledFormatPath = ConvertPathToGenericFormat(element.EmbeddedGraphicsRelativePath);
            xmlWriter.WriteElementString("string", genericStyledFormatPath);
        }

        /// <summary>
        /// Each flip key is written only when its flag is true, so an unflipped graphic carries
        /// neither key. When a key is written, its value is always the element true.
        /// </summary>
        private void AddFlipInfotoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            if (element.hFlip_iOS == true)
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "hFlip_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString(element.hFlip_iOS.ToString().ToLower(), "");
            }
            if (element.vFlip_iOS == true)
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "vFlip_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString(element.vFlip_iOS.ToString().ToLower(), "");
            }
        }

        /// <summary>
        /// The CGBlendMode key carries the number from GetBlendModeCode, which is the BlendModes
        /// enum's value.
        /// </summary>
        private void AddEffectBlendTags(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "CGBlendMode");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", GetBlendModeCode(element).ToString());
        }

        /// <summary>
        /// Effect's ToString text is written unchanged inside an integer element.
        /// </summary>
        private void AddEffect(PListWriter xmlWriter, WatermarkItem element)
        {
           
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "effect");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.Effect.ToString());
        }

        /// <summary>
        /// The watermarkType_iOS key holds the WatermarkTypes enum's number. Each Save routine
        /// writes it first, and the inline hidden-stego case calls it directly.
        /// </summary>
        private void AddWatermarkType(PListWriter xmlWriter, WatermarkItem element)
        {
            var number = (int)element.Type;
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "watermarkType_iOS");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", number.ToString());
        }

        private void AddOpacity(PListWriter xmlWriter, WatermarkItem element)
        {
            
            // Opacity is divided by 100 and written with two decimals, so 75 becomes 0.75 and 100
            // becomes 1.00.
            double number = Convert.ToDouble(element.Opacity) / 100;
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "opacity");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("real", number.ToString("N2", CultureInfo.InvariantCulture));
        }

        private void AddRepeat(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "repeat");
            xmlWriter.WriteWhitespace("\r\n");

            // The repeat flag is derived from Position, not stored separately: only RepeatToCover
            // gives true.
            bool repeat = element.Position == WatermarkLocation.Options.RepeatToCover;
            xmlWriter.WriteElementString(repeat.ToString().ToLower(), "");
        }

        private void AddRotation(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "rotation");
            xmlWriter.WriteWhitespace("\r\n");
            // The invariant culture keeps a dot as the decimal mark, so 12.5 is written as 12.5
            // even under a culture that uses a comma.
            xmlWriter.WriteElementString("real", element.Rotation.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The string_RTF key is written only when Rtf is non-empty. The plain text, font name and
        /// font size are always written, the size as an integer element from FontSize's ToString.
        /// </summary>
        private void AddTextAndSettings(PListWriter xmlWriter, WatermarkItem element)
        {
            if (!string.IsNullOrEmpty(element.Rtf))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "string_RTF");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.Rtf);
            }
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "string_UTF8TEXT");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.Text);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textFontName");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.FontName);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textFontSize");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.FontSize.ToString() );
        }

        private void AddTextAlignment(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textAlignment");
            xmlWriter.WriteWhitespace("\r\n");
            // The Windows alignment value is turned into its Mac code by
            // WinMacConversion.ToMacTextAlignment before it is written.
            xmlWriter.WriteElementString("integer", WinMacConversion.ToMacTextAlignment(element.TextAlignment).ToString());

        }

        private void AddPadding(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textboxPadding");
            xmlWriter.WriteWhitespace("\r\n");
            // TextboxPadding is written as an integer from plain ToString.
            xmlWriter.WriteElementString("integer", element.TextboxPadding.ToString());
        }

        private void AddTileGap(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "tileGap_iOS");
            xmlWriter.WriteWhitespace("\r\n");
            // RepeatToCoverGap is written as an invariant real under the tileGap_iOS key, next to
            // the repeat flag it belongs with.
            xmlWriter.WriteElementString("real", element.RepeatToCoverGap.ToString(CultureInfo.InvariantCulture));
        }

        private void AddDropAmount(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "DropAmount");
            xmlWriter.WriteWhitespace("\r\n");
            // DropAmount is written as an integer from plain ToString.
            xmlWriter.WriteElementString("integer", element.DropAmount.ToString());
        }

        private void AddOutline(PListWriter xmlWriter, WatermarkItem element)
        {
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Outline");
            xmlWriter.WriteWhitespace("\r\n");
            // Outline's ToString text is written as a string element, whatever its type.
            xmlWriter.WriteElementString("string", element.Outline.ToString());
        }

        /// <summary>
        /// Writes the full key set for plain text items: type, blend, border, shadow, outline,
        /// colours, placement, opacity, rotation, repeat and gap, scale, text and font, alignment,
        /// padding, and the drop, outline and effect keys. Each helper writes complete key/value
        /// pairs, so a new key only needs one more call here while the item dict is open.
        /// </summary>
        private void SaveTextwatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {

            AddWatermarkType(xmlWriter, element);

            AddEffectBlendTags(xmlWriter, element);
            AddBoardertoFile(xmlWriter, element);
            AddDropshadowtoFile(xmlWriter, element);
            AddOutLineEffect(xmlWriter, element);
            AddBackgroundForegroundColor(xmlWriter, element);

            AddLocationUnits(xmlWriter, element);
            AddLocation(xmlWriter, element);
            AddLocationOffsets(xmlWriter, element);

            AddOpacity(xmlWriter, element);
            AddRotation(xmlWriter, element);
            AddRepeat(xmlWriter, element);
            AddTileGap(xmlWriter, element);

            AddScaletoFile(xmlWriter, element);
            AddTextAndSettings(xmlWriter, element);
            AddTextAlignment(xmlWriter, element);
            AddPadding(xmlWriter, element);

            AddDropAmount(xmlWriter, element);
            AddOutline(xmlWriter, element);
            AddEffect(xmlWriter, element);
        }

        /// <summary>
        /// Arc text shares most helpers with plain text but writes no textAlignment. It adds
        /// LocationOnImage from ToString and four arc keys at the end: the auto-radius flag, the
        /// radius as an invariant real, the outward flag from IsInvertText, and the start angle
        /// from RotationAngle as an integer.
        /// </summary>
        private void SaveArcTextwatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            AddWatermarkType(xmlWriter, element);

            AddEffectBlendTags(xmlWriter, element);
            AddBackgroundForegroundColor(xmlWriter, element);
            AddDropshadowtoFile(xmlWriter, element);
            AddBoardertoFile(xmlWriter, element);

            AddLocationUnits(xmlWriter, element);
            AddLocation(xmlWriter, element);
            AddLocationOffsets(xmlWriter, element);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "LocationOnImage");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.LocationOnImage.ToString());
            AddLocation(xmlWriter, element);

            AddOpacity(xmlWriter, element);
            AddOutLineEffect(xmlWriter, element);
            AddRotation(xmlWriter, element);
            AddScaletoFile(xmlWriter, element);
            AddRepeat(xmlWriter, element);
            AddTileGap(xmlWriter, element);

            AddTextAndSettings(xmlWriter, element);
            AddPadding(xmlWriter, element);

            AddDropAmount(xmlWriter, element);
            AddOutline(xmlWriter, element);
            AddEffect(xmlWriter, element);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textArcSizeToFit_iOS");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString(element.IsAutoRadius.ToString().ToLower(), "");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textArcRadius_iOS");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("real", element.ArcRadius.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textArcOutward_iOS");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString(element.IsInvertText.ToString().ToLower(), "");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textArcAngle0_iOS");
            xmlWriter.WriteWhitespace("\r\n");

            xmlWriter.WriteElementString("integer", element.RotationAngle.ToString());

        }

        /// <summary>
        /// Banner text skips the border, rotation, repeat and tile gap keys. It adds the vertical
        /// flag, and writes both textAlignment and textAlignment_iOS with the same converted
        /// alignment code.
        /// </summary>
        private void SaveTextBannerwatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {

            AddWatermarkType(xmlWriter, element);

            AddEffectBlendTags(xmlWriter, element);
            AddDropshadowtoFile(xmlWriter, element);
            AddBackgroundForegroundColor(xmlWriter, element);

            AddLocationUnits(xmlWriter, element);
            AddLocation(xmlWriter, element);
            AddLocationOffsets(xmlWriter, element);

            AddEffect(xmlWriter, element);
            AddOpacity(xmlWriter, element);
            AddOutLineEffect(xmlWriter, element);

            AddScaletoFile(xmlWriter, element);
            AddTextAndSettings(xmlWriter, element);
            AddTextAlignment(xmlWriter, element);
            AddPadding(xmlWriter, element);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "vertical");
            xmlWriter.WriteWhitespace("\r\n");
            // BannerVertical becomes an empty boolean element named true or false.
            xmlWriter.WriteElementString(element.BannerVertical.ToString().ToLower(), "");

            AddDropAmount(xmlWriter, element);
            AddOutline(xmlWriter, element);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "textArcOutward_iOS");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString(element.IsInvertText.ToString().ToLower(), ""); 
            xmlWriter.WriteWhitespace("\r\n");

            xmlWriter.WriteElementString("key", "textAlignment_iOS"); 
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", WinMacConversion.ToMacTextAlignment(element.TextAlignment).ToString());
            xmlWriter.WriteWhitespace("\r\n");

            // textRotation is written once, from the flag IWKParser reads it into.
            xmlWriter.WriteElementString("key", "textRotation"); 
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString(element.IsInvertText.ToString().ToLower(), "");
        }

        /// <summary>
        /// Holds the settings shared by graphic and QR items: blend, background colour with no
        /// foreground, border, shadow, placement, padding, opacity, rotation, repeat, tile gap and
        /// scale. It writes no type key, so callers write watermarkType_iOS before calling it.
        /// </summary>
        private void SaveGraphicsSettings(PListWriter xmlWriter, WatermarkItem element)
        {
            AddEffectBlendTags(xmlWriter, element);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "backgroundColorRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.BackgroundColor.ToIWK4String());

            AddBoardertoFile(xmlWriter, element);

            AddDropshadowtoFile(xmlWriter, element);

            AddLocationUnits(xmlWriter, element);
            AddLocation(xmlWriter, element);
            AddLocationOffsets(xmlWriter, element);

            AddPadding(xmlWriter, element);
            AddOpacity(xmlWriter, element);
            AddRotation(xmlWriter, element);
            AddRepeat(xmlWriter, element);
            AddTileGap(xmlWriter, element);

            AddScaletoFile(xmlWriter, element);

        }

        /// <summary>
        /// The knockOutWhite key appears only when MakeWhiteTransparent is true; when it is false,
        /// no key is written at all.
        /// </summary>
        private void AddGraphicsKnockOutWhite(PListWriter xmlWriter, WatermarkItem element)
        {
            if (element.MakeWhiteTransparent == true)
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "knockOutWhite");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString((!element.MakeWhiteTransparent).ToString().ToLower(), "");
            }
        }

        /// <summary>
        /// Writes graphic, signature and vector items: the type, the shared graphics settings,
        /// shadow and outline, the size and path keys, knock-out and flips. The path is whatever
        /// EmbeddedGraphicsRelativePath holds at the moment of the call.
        /// </summary>
        private void SaveGraphicswatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            AddWatermarkType(xmlWriter, element);
            SaveGraphicsSettings(xmlWriter, element);
            AddDropshadowtoFile(xmlWriter, element);
            AddOutLineEffect(xmlWriter, element);
            AddGraphictoFile(xmlWriter, element);

            AddGraphicsKnockOutWhite(xmlWriter, element);
       
            AddFlipInfotoFile(xmlWriter, element);
        }

        /// <summary>
        /// QR items write the type, the encoded text and the QRCodeError value as an integer first.
        /// The shared graphics settings, the size and path keys and the knock-out key follow, but
        /// no flip keys.
        /// </summary>
        private void SaveQRCodewatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            AddWatermarkType(xmlWriter, element);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "string_UTF8TEXT");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.Text);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "QRCodeError");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.QRCodeError.ToString());

            SaveGraphicsSettings(xmlWriter, element);
            AddGraphictoFile(xmlWriter, element);
            AddGraphicsKnockOutWhite(xmlWriter, element);
        }

        /// <summary>
        /// Line items use none of the placement helpers except AddLocationUnits. CGBlendMode and
        /// effect get the fixed values 1000 and 1, whatever the item holds.
        /// </summary>
        private void SaveLineswatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {

            AddWatermarkType(xmlWriter, element);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "CGBlendMode");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", "1000");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "effect");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", "1");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "PlusLineTemplate");
            xmlWriter.WriteWhitespace("\r\n");
            // Both template flags are written as lower-cased ToString text inside string elements,
            // not as empty boolean elements as the other flags are.
            xmlWriter.WriteElementString("string", element.LinePlusTemplate.ToString().ToLower());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "XLineTemplate");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.LineXTemplate.ToString().ToLower());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "bSpace");
            xmlWriter.WriteWhitespace("\r\n");
            // The three spacings are integers from plain ToString. The colours use ToIWK4String,
            // and the width is an invariant real.
            xmlWriter.WriteElementString("integer", element.LineBSpace.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "hSpace");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.LineHSpace.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "vSpace");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("integer", element.LineVSpace.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "lineColorStartRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.LineColorStart.ToIWK4String());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "lineColorEndRGBA");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.LineColorEnd.ToIWK4String());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "lineWidth");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("real", element.LineWidth.ToString(CultureInfo.InvariantCulture));

            // The line renderer applies the opacity, so it is saved like the other kinds'.
            AddOpacity(xmlWriter, element);
            AddLocationUnits(xmlWriter, element);
          
        }

        private void SaveBorderWatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {
         
        }

        /// <summary>
        /// The faceAndSmilesKeywords key is always written from ToString. Each other tag key
        /// appears only when its text is non-null and non-empty, so a blank tag leaves no key.
        /// </summary>
        private void SaveMetaDatawatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            AddWatermarkType(xmlWriter, element);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "faceAndSmilesKeywords");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.MetaFaceAndSmilesKeywords.ToString());
            if (!string.IsNullOrEmpty(element.MetaHeadline))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "Headline");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaHeadline);
            }
            if (!string.IsNullOrEmpty(element.MetaObjectName))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "ObjectName");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaObjectName);
            }
            if (!string.IsNullOrEmpty(element.MetaAuthorTag))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "authorTag_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaAuthorTag);
            }
            if (!string.IsNullOrEmpty(element.MetaCommentTag))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "commentsTag_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaCommentTag);
            }
            if (!string.IsNullOrEmpty(element.MetaCopyrightTag))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "copyrightTag_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaCopyrightTag);
            }
            if (!string.IsNullOrEmpty(element.MetaKeywordTag))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "keywordsTag_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaKeywordTag);
            }
            if (!string.IsNullOrEmpty(element.MetaCityTag))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "cityTag_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaCityTag);
            }
            if (!string.IsNullOrEmpty(element.MetaStateTag))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "stateTag_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaStateTag);
            }
            if (!string.IsNullOrEmpty(element.MetaCountryTag))
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "countryTag_iOS");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", element.MetaCountryTag);
            }
        }

        /// <summary>
        /// Finds the first hidden stego item and writes its values in a root-level stegomark dict.
        /// Later hidden items are ignored, and with none the method writes nothing.
        /// </summary>
        private void SaveStegomarkWatermarktoFile(PListWriter xmlWriter, List<WatermarkItem> elements)
        {
            WatermarkItem sgElement = null;
            foreach(var item in elements)
            {
                if(item.Type == WatermarkTypes.ios_HIDDENStego)
                {
                    sgElement = item;
                    break;
                };
            }

            if (sgElement != null)
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "stegomark");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteStartElement("dict");
                SaveStegomarkValuesWatermarktoFile(xmlWriter, sgElement);
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteEndElement();
            }
        }
        /// <summary>
        /// Writes the strength from ToString, the item's Text as the hidden text, and the password.
        /// A null password is written as an empty string, so the password key always has a value
        /// element.
        /// </summary>
        private void SaveStegomarkValuesWatermarktoFile(PListWriter xmlWriter, WatermarkItem element)
        {
            string spwd = element.StegomarkPassword;

            if (spwd == null)
            {
                spwd = string.Empty;
            }

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "embeddedStrength");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.StegomarkEmbeddedStrength.ToString());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "string_UTF8Stego");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", element.Text);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "string_UTF8StegoPassword");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", spwd);
        }
        /// <summary>
        /// The enum's numeric value is what goes into the file; the BlendingMode members have
        /// explicit codes, so reordering them does not change saved files.
        /// </summary>
        private int GetBlendModeCode(WatermarkItem wm)
        {
            int result = (int)wm.BlendModes;
            return result;


        }

        /// <summary>
        /// Returns the EffectTemplate enum's numeric value unchanged.
        /// </summary>
        private int GetEffectCode(WatermarkItem wm)
        {
            int result = (int)wm.EffectTemplate;
            return result;
        }

        /// <summary>
        /// Returns the ScaleOrientation enum's numeric value, which AddScaletoFile writes as
        /// scaleType.
        /// </summary>
        private int GetScaleTypeCode(WatermarkItem wm)
        {
            int result = (int)wm.ScaleOrientation;
            return result;

        }

        /// <summary>
        /// Returns 3 for any font style passed in.
        /// </summary>
        private int GetFontStyleCode(FontStyle fs)
        {
            return 3;
        }

        /// <summary>
        /// Builds a one-paragraph HTML snippet for a text item. For FontName Arial, FontSize 12,
        /// ShadowAngle 45 and ShadowOffset 2, the style reads font: 12px 'Arial' and text-shadow:
        /// 45px 2px followed by the text colour. The same ARGB hex colour is used for the text and
        /// the shadow.
        /// </summary>
        private string ConvertTEXTtoHTML(WatermarkItem wm)
        {
            string hexColor = wm.TextColor.ToHexARGBString();

            string outStr = "<p style=\"margin: 0.0px 0.0px 0.0px 0.0px\">";
            outStr += "<font face=\"" + wm.FontName + "\" ";
            outStr += "size=\"" + wm.FontSize.ToString() + "\" ";
            outStr += "color=\"" + hexColor + "\" ";
            outStr += "style=\"font: " + wm.FontSize.ToString() + "px '" + wm.FontName + "'; color: " + hexColor + "; ";
            outStr += "text-shadow: " + wm.ShadowAngle.ToString() + "px " + wm.ShadowOffset.ToString() + "px " + hexColor + "\">";
            outStr += wm.Text;
            outStr += "</font></p>";

            return outStr;
        }

        /// <summary>
        /// Converts one model into a single WatermarkItem and exports it. The output path is that
        /// item's FileFullyQualifiedName, so the model must carry the target file name. When
        /// iptcList is null, tags may first be read from that same file.
        /// </summary>
        public void SaveInFile(iWatermarkProWinApp.Models.IWatermarkBaseModel wm, List<IPTCModel> iptcList = null)
        {
            List<WatermarkItem> tempList = new List<WatermarkItem>() { wm.ToWatermarkItem(new WatermarkItem()) };
            ExportAndUpdateWatermarkMetadatInformationToFile(tempList, wm, iptcList);
        }

        /// <summary>
        /// Rewrites the file named by the first item's FileFullyQualifiedName. One root dict
        /// receives an optional EmbeddedIPTCXMP array, the metadata keys from watermarkModel, an
        /// optional stegomark dict and the WatermarkItems array. An error in one item shows a log
        /// popup and a message box, and the loop continues. Other errors are caught at the end and
        /// reported the same way, and nothing is returned.
        /// </summary>
        public void ExportAndUpdateWatermarkMetadatInformationToFile(List<WatermarkItem> watermarksList, IWatermarkBaseModel watermarkModel, List<IPTCModel> iptcxmpInformationList)
        {
            string fileName = watermarksList[0]?.FileFullyQualifiedName;
            try
            {
                // This tracks whether the root dict still has to be opened. The IPTC block opens it;
                // otherwise UpdateMetadatInformation has to open it, so the file ends up with
                // exactly one root dict, which the WriteEndElement after the version key closes.
                bool rootDictPending = true;

                // When no IPTC list is passed and the model is marked IPTC, tags are read from the
                // same file that is about to be rewritten. This read comes before the writer is
                // created on that path.
                if (iptcxmpInformationList == null && watermarkModel.IsIPTC)
                {
                    iptcxmpInformationList = utilIPTC.ReadAllIPTCTags(fileName);
                }

                PListWriter xmlWriter = new PListWriter(fileName);
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteDocType("", "", "", "");
                xmlWriter.WriteStartElement("plist");
                xmlWriter.WriteAttributeString("version", "1.0");

                // An empty IPTC list is treated like none: no dict is opened here and no
                // EmbeddedIPTCXMP key is written.
                if (iptcxmpInformationList != null && iptcxmpInformationList.Count > 0)
                {
                    xmlWriter.WriteWhitespace("\r\n");
                    xmlWriter.WriteStartElement("dict");
                    rootDictPending = false;

                    xmlWriter.WriteWhitespace("\r\n");
                    xmlWriter.WriteElementString("key", "EmbeddedIPTCXMP");
                    xmlWriter.WriteWhitespace("\r\n");

                    xmlWriter.WriteStartElement("array");
                    ExportIPTCXMPInfo(xmlWriter, iptcxmpInformationList);
                    xmlWriter.WriteEndElement();
                }

                // Passing rootDictPending lets this method open the root dict only when the IPTC block
                // above did not.
                UpdateMetadatInformation(xmlWriter, watermarksList, watermarkModel, rootDictPending);

                // The stegomark dict comes after the metadata keys, inside the root dict, and
                // before the item array.
                SaveStegomarkWatermarktoFile(xmlWriter, watermarksList);

                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "WatermarkItems");
                xmlWriter.WriteWhitespace("\r\n");

                xmlWriter.WriteStartElement("array");

                foreach (WatermarkItem item in watermarksList)
                {
                    try
                    {
                        // Hidden marks are skipped here because SaveStegomarkWatermarktoFile has
                        // already written the first one as a root-level "stegomark" dict. Items of
                        // type ios_INVALID produce nothing at all.
                        if (item.Type == WatermarkTypes.ios_HIDDENStego || item.Type == WatermarkTypes.ios_INVALID) { continue;}

                        xmlWriter.WriteWhitespace("\r\n");
                        xmlWriter.WriteStartElement("dict");

                        // Any type without a branch here, ios_BORDER included, leaves an empty
                        // dict in the array. Unlike the save path, nothing is written to the
                        // console for it.
                        if (item.Type == WatermarkTypes.ios_TEXT)
                            SaveTextwatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_ARC_TEXT)
                            SaveArcTextwatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_BANNER_TEXT)
                            SaveTextBannerwatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_QR_CODE)
                        {
                            if (System.IO.File.Exists(item.FileFullyQualifiedName) && !item.FileFullyQualifiedName.Contains(globalDefines.GetISBNFolderRelativePath()))
                            {
                                // This is the same copy guard as in SaveWatermarkToFile, placed
                                // before the QR keys so graphicsPath sees the updated relative
                                // path.
                                SaveWatermarkFileandGenerateRelativePath(item);
                            }

                            SaveQRCodewatermarktoFile(xmlWriter, item);
                        }
                        else if (item.Type == WatermarkTypes.ios_GRAPHIC || item.Type == WatermarkTypes.ios_SIGNATURE || item.Type == WatermarkTypes.ios_VECTOR)
                        {
                            if (System.IO.File.Exists(item.FileFullyQualifiedName) && !item.FileFullyQualifiedName.Contains(globalDefines.GetISBNFolderRelativePath()))
                            {
                                SaveWatermarkFileandGenerateRelativePath(item);
                            }

                            SaveGraphicswatermarktoFile(xmlWriter, item);
                        }
                        else if (item.Type == WatermarkTypes.ios_X_LINES)
                            SaveLineswatermarktoFile(xmlWriter, item);
                        else if (item.Type == WatermarkTypes.ios_EXIF_TAGS)
                            SaveMetaDatawatermarktoFile(xmlWriter, item);

                        xmlWriter.WriteWhitespace("\r\n");
                        xmlWriter.WriteEndElement(); 

                    }
                    catch (Exception e)
                    {
                        LogManager.GetInstance().GoLogMessage("Failed to save an element '" + item.Name + "' of watermark '' to file '" + fileName + "'. Error details: " + e.Message, EventType.ERROR, isDisplayPopupMessage: true);
                        MessageBox.Show("Failed to save watermark '" + item.Name + "' to file '" + fileName + "'.",
                                 globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                //closing array
                xmlWriter.WriteWhitespace("\r\n");
                // Closes the WatermarkItems array. The embedded pictures, preview and version key
                // that follow belong to the root dict.
                xmlWriter.WriteEndElement();

                EmbeddBase64InfoToFile(xmlWriter, watermarksList);
                EmbedWatermarkedDefaultImageToFile(xmlWriter, watermarksList);

                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "version");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", AssemblyData.Version);

                // closing dict
                xmlWriter.WriteWhitespace("\r\n");
                // Closes the single root dict, whichever of the two places opened it.
                xmlWriter.WriteEndElement();

                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteFullEndElement(); // closing plist document
                //close the writer to save the xml to disk
                xmlWriter.Flush();
                xmlWriter.Close();


            }
            catch (Exception e)
            {
                LogManager.GetInstance().GoLogMessage("Failed to export watermark metadata information to file '" + fileName + "'. Error details: " + e.Message, EventType.EXCEPTION, isDisplayPopupMessage: true);
                MessageBox.Show("Failed to export watermark metadata information to file: " + fileName,
                                     globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the same keys in the same order as WriteMetadatInformation, but the values come
        /// from watermarkModel. LastModified is the current time from GetToDate rather than a model
        /// field, and the ID is a new upper-case GUID on each export.
        /// </summary>
        private void UpdateMetadatInformation(PListWriter xmlWriter, List<WatermarkItem> watermarksList, IWatermarkBaseModel watermarkModel, bool addDictEntry)
        {
            if (addDictEntry)
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteStartElement("dict");
            }

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "EmbeddedHTMLSummary");
            xmlWriter.WriteWhitespace("\r\n");
            string summary = GetEmbeddedHTMLSummary(watermarksList, watermarkModel);
            xmlWriter.WriteElementString("string", summary);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Enabled");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("true", "");

            string id = System.Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture).ToUpper();
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "ID");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", id);

            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "LastModified");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("date", GetToDate());
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Name");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", watermarkModel.Name);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "ReadOnly");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString(watermarkModel.IsReadOnly.ToString().ToLower(), "");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Shared");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString(watermarkModel.IsDropbox.ToString().ToLower(), "");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "Software");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", AssemblyData.Product);
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("key", "SoftwareOS");
            xmlWriter.WriteWhitespace("\r\n");
            xmlWriter.WriteElementString("string", globalDefines.SoftwareOS);
        }

        private string GetToDate()
        {
            // Builds the shape yyyy-MM-ddTHH:mm:ssZ from DateTime.Now, read once for the date part
            // and once for the time part.
            return DateTime.Now.ToString("yyyy-MM-dd") + "T" + DateTime.Now.ToString("HH:mm:ss") + "Z";
        }

        /// <summary>
        /// Writes one dict per IPTC entry into the array its caller opened, with the entries in
        /// list order.
        /// </summary>
        private void ExportIPTCXMPInfo(PListWriter xmlWriter, List<IPTCModel> iptcList)
        {
            foreach (IPTCModel item in iptcList)
            {
                xmlWriter.WriteStartElement("dict");
                // IPTCEnabled is written only for disabled entries, as an empty false element.
                if (!item.IPTCenabled)
                {
                    xmlWriter.WriteElementString("key", "IPTCEnabled");
                    xmlWriter.WriteWhitespace("\r\n");
                    xmlWriter.WriteElementString("false", "");
                    xmlWriter.WriteWhitespace("\r\n");
                }
                // Only an exactly empty mapping string is left out.
                if (item.IPTCmapping != string.Empty)
                {
                    xmlWriter.WriteElementString("key", "IPTCMapping");
                    xmlWriter.WriteWhitespace("\r\n");
                    xmlWriter.WriteElementString("string", item.IPTCmapping);
                    xmlWriter.WriteWhitespace("\r\n");
                }
                xmlWriter.WriteElementString("key", "IPTCMaxChars");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("integer", item.IPTCmaxCharacters.ToString());
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "IPTCTitle");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", item.IPTCtitle);
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "IPTCcoreKey");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", item.IPTCcoreKey);
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "IPTCvalue");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("string", item.IPTCvalue);
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteWhitespace("\r\n");
            }
        }

        /// <summary>
        /// The imbedded array exists only if some item is a graphic, signature or QR; vector items
        /// never get an entry. For each qualifying item it writes a name string and then a data
        /// element holding the base64 of the file at the watermark path for
        /// EmbeddedGraphicsRelativePath, so entries come in name/data pairs.
        /// </summary>
        private void EmbeddBase64InfoToFile(PListWriter xmlWriter, List<WatermarkItem> watermarksList)
        {
            bool hasEmbeddableGraphic = false;
            for (int i = 0; i < watermarksList.Count; i++)
            {
                if (watermarksList[i].Type == WatermarkTypes.ios_GRAPHIC || watermarksList[i].Type == WatermarkTypes.ios_SIGNATURE
                     ||watermarksList[i].Type == WatermarkTypes.ios_QR_CODE)
                {
                    hasEmbeddableGraphic = true;
                    break;
                }
            }
            if (hasEmbeddableGraphic)
            {
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteElementString("key", "imbedded");
                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteStartElement("array");
                foreach (var item in watermarksList)
                {
                    try
                    {
                        if (item.Type == WatermarkTypes.ios_QR_CODE || item.Type == WatermarkTypes.ios_GRAPHIC ||
                            item.Type == WatermarkTypes.ios_SIGNATURE)
                        {
                            var graphicName = string.Empty;
                            // File.Exists on a relative path resolves against the process's
                            // current directory. If found there, the name becomes the image
                            // folder's relative path plus the bare file name. If found only under
                            // the watermark folder, the stored path is used. If neither exists,
                            // the name stays empty, but the data element is still attempted.
                            if (File.Exists(item.EmbeddedGraphicsRelativePath))
                            {
                                graphicName = ConvertPathToGenericFormat(Path.Combine(globalDefines.GetImageFolderRelativePath(), Path.GetFileName(item.EmbeddedGraphicsRelativePath)));
                            }
                            else if (File.Exists(globalDefines.GetWatermarkFullyQualifiedPath(item.EmbeddedGraphicsRelativePath)))
                            {
                                graphicName = ConvertPathToGenericFormat(item.EmbeddedGraphicsRelativePath);
                            }
                            
                            xmlWriter.WriteWhitespace("\r\n");
                            xmlWriter.WriteElementString("string", graphicName);
                            xmlWriter.WriteWhitespace("\r\n");
                            xmlWriter.WriteElementString("data", Base64Converter.ConvertFromImageToBase64(globalDefines.GetWatermarkFullyQualifiedPath(item.EmbeddedGraphicsRelativePath)));
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure for one item is logged and shown in a message box, and the
                        // loop goes on to the next item.
                        LogManager.GetInstance().GoLogMessage("Failed to embedd base64 info in watermark file. Error details: " + e.Message, EventType.ERROR, isDisplayPopupMessage: true);
                        MessageBox.Show("Error writing watermark to file.",
                                      globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                xmlWriter.WriteWhitespace("\r\n");
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Swaps every backslash for a slash and adds ~/ in front, so Images\logo.png becomes
        /// ~/Images/logo.png. A path that already starts with ~/ would get a second prefix, and a
        /// null path throws.
        /// </summary>
        private static string ConvertPathToGenericFormat(string winSpecificPath)
        {
            var genericFormatPath = winSpecificPath.Replace("\\", "/");
            genericFormatPath = "~/" + genericFormatPath;
            return genericFormatPath;
        }

        /// <summary>
        /// Writes kWmkEmbeddedPreview only when the default image file exists. Its value is the
        /// base64 of that image, encoded in the format globalDefines.GetImageFormat picks from its
        /// extension. Errors are logged and shown in a message box without being rethrown, so the
        /// caller carries on with the version key.
        /// </summary>
        private void EmbedWatermarkedDefaultImageToFile(PListWriter xmlWriter, List<WatermarkItem> watermarksList)
        {
            try
            {
                if (File.Exists(globalDefines.GetDefaultImageFullyQualifiedPath()))
                {
                    xmlWriter.WriteWhitespace("\r\n");
                    xmlWriter.WriteElementString("key", "kWmkEmbeddedPreview");
                    xmlWriter.WriteWhitespace("\r\n");

                    utilFileIOAndImage.ResizeImageBasedOnAspectRatio(iWatermarkPro.mainViewModel.SourceImage, new Size(iWatermarkPro.mainViewModel.SourceImage.Height, iWatermarkPro.mainViewModel.SourceImage.Width), iWatermarkPro.mainViewModel.SourceImage.DpiX, iWatermarkPro.mainViewModel.SourceImage.DpiY);

                    using (MagickImage image = new MagickImage(globalDefines.GetDefaultImageFullyQualifiedPath()))
                    {
                        xmlWriter.WriteElementString("data", Base64Converter.ConvertFromImageToBase64(image, globalDefines.GetImageFormat(globalDefines.GetDefaultImageFullyQualifiedPath())));
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.GetInstance().GoLogMessage("Failed to embedd preview image tag in watermark file. Error details: " + e.Message, EventType.ERROR, isDisplayPopupMessage: true);
                MessageBox.Show("Error writing sample watermark preview to file.",
                              globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Wraps a tag name in angle brackets: "b" gives &lt;b&gt;, and "b" with closing true gives
        /// &lt;/b&gt;.
        /// </summary>
        private string ToHTMLMetaTag(string tag, bool closing = false)
        {
           return "<" + ((closing) ? "/" : "") + tag + ">";
            
        }
        /// <summary>
        /// Returns true once a '&gt;' follows an earlier '&lt;'. So "x&lt;b&gt;y" and "&lt;&gt;"
        /// give true, while "a&gt;b&lt;" and "&lt;&lt;" give false, and a null or empty string
        /// gives false.
        /// </summary>
        private bool IsIPTCXMPTagExist(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            bool insideTag = false;

            StringBuilder builder = new StringBuilder();

            foreach (char ch in str)
            {
                if (ch == '<')
                {
                    if (insideTag == false)
                    {
                        insideTag = true;
                        continue;
                    }
                }
                if (ch == '>')
                {
                    if (insideTag == true)
                    {
                        builder.Clear();
                        return true;
                    }
                }

                if (insideTag)
                {
                    builder.Append(ch);
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a file extension to a Magick.NET format, ignoring case, so .JPEG and .jpg both give
        /// Jpeg. A name with no extension throws ArgumentException, and any unknown extension such
        /// as .webp falls back to Png.
        /// </summary>
        private static MagickFormat GetImageFormat(string fileName)
        {
            var extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
                throw new ArgumentException(string.Format("Unable to determine file extension for fileName: {0}", fileName));

            switch (extension.ToLower())
            {
                case ".bmp":
                    return MagickFormat.Bmp;
                case ".gif":
                    return MagickFormat.Gif;
                case ".jpg":
                case ".jpeg":
                    return MagickFormat.Jpeg;
                case ".png":
                    return MagickFormat.Png;
                case ".tif":
                case ".tiff":
                    return MagickFormat.Tiff;
                default:
                    return MagickFormat.Png;
            }
        }
    }
}
