/*
 * Builds the final watermark text by replacing each angle-bracket tag with a value for the image
 * being processed. GetWatermarkTextString scans the text character by character and passes each
 * tag name to GetMetadataTagValue, which routes it by name. Contact card tags read saved settings,
 * file and date tags read the file's path, creation time or the current clock, and "image (w x h)"
 * reads the image's pixel size. A tag that names a field of ImageReader is resolved by reflection,
 * and any other tag becomes the third IPTC grid value.
 */
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace iWatermarkProWinApp
{
    public static class WatermarkTagValues
    {
        /// <summary>
        /// The watermark text with each &lt;tag&gt; replaced by its value for the image at
        /// srcImgPath, whose metadata the reader has loaded.
        /// </summary>
        public static String GetWatermarkTextString(ImageReader reader, String watermarkText, String srcImgPath)
        {
            // sb collects the output; sb_MetadataTagString collects the name of the tag currently
            // open.
            StringBuilder sb = new StringBuilder();
            List<String> metadataTagsEntered = new List<String>();
            Boolean inMetadataTag = false;
            StringBuilder sb_MetadataTagString = new StringBuilder();

            foreach (char ch in watermarkText)
            {
                if (ch == '<' && inMetadataTag == false)
                {
                    inMetadataTag = true;
                    continue;
                }
                else if (ch == '>' && inMetadataTag == true)
                {
                    inMetadataTag = false;
                    metadataTagsEntered.Add(sb_MetadataTagString.ToString());
                    // The tag is replaced by its value immediately, so the output keeps the tags'
                    // positions in the text.
                    sb.Append(GetMetadataTagValue(reader, sb_MetadataTagString.ToString(), srcImgPath));
                    sb_MetadataTagString.Clear();
                    continue;
                }
                else if (inMetadataTag == true)
                {
                    sb_MetadataTagString.Append(ch);
                    continue;
                }
                else
                {
                    sb.Append(ch);
                }
            }
            // A '<' left unclosed starts no tag: it and the text after it are kept as typed.
            if (inMetadataTag)
            {
                sb.Append('<').Append(sb_MetadataTagString);
            }

            return sb.ToString();
        }
        /// <summary>
        /// The value the user entered in row index of the IPTC grid.
        /// </summary>
        public static string GetValuesOfIPTCGridCellValue(int index)
        {
            // A new container is created on each call, and row index is read from its list.
            return new IPTCListContainer().IPTCList[index].IPTCvalue;
        }

        private static String GetMetadataTagValue(ImageReader reader, String tag, String srcImgPath)
        {
            // Tag matching ignores case. A tag named after one of the reader's metadata fields,
            // spaces left out ("<Date Time Original>" is datetimeoriginal), gets this image's
            // value. Any other tag not listed, including an empty "<>", gets the IPTC grid cell
            // value.
            switch (tag.ToLower())
            {
                // These tag names are passed to GetAddressBookMetadata with their original casing;
                // it lowers the case again before matching.
                case "me":
                case "url":
                case "email":
                case "ab.company":
                case "ab.hompage":
                case "ab.email":
                case "ab.email1":
                case "ab.phone1":
                case "ab.email2":
                case "ab.phone2":
                case "ab.email3":
                case "ab.email4":
                case "ab.email5":
                case "ab.email6":
                case "ab.url":
                    return GetAddressBookMetadata(tag);

                case "year":
                case "year created":
                case "file size":
                case "file type":
                case "file name":
                case "day created":
                case "current year":
                case "current time":
                case "current time 24":
                case "file extension":
                case "file name no extension":
                case "day":
                case "month":
                case "month name":
                case "day##":
                case "month##":
                case "month abr":
                    return GetFileAttributeMetadata(tag, srcImgPath);
                // Gives the pixel size as width, then height, for example "4000 x 3000".
                case "image (w x h)":
                    var sz = utilFileIOAndImage.GetImageDimensions(srcImgPath);
                    return sz.Width.ToString() + " x " + sz.Height.ToString();
                default:
                    // The field is matched ignoring case and without spaces. A null reader skips
                    // the lookup, and a field whose value is not a string gives null.
                    FieldInfo readerField = reader == null ? null : typeof(ImageReader).GetField(tag.Replace(" ", ""), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (readerField != null)
                    {
                        return readerField.GetValue(reader) as String;
                    }
                    // Every unmatched tag reads the same grid row, index 2.
                    return WatermarkTagValues.GetValuesOfIPTCGridCellValue(2);
            }
        }
        /// <summary>
        /// The tags below return the contact card (Advanced settings), which registration also
        /// fills with the licensee's name and e-mail. Other address book tags are logged and
        /// become empty.
        /// </summary>
        private static String GetAddressBookMetadata(String tag)
        {
            // A null or empty tag yields empty text without a log entry.
            if (tag == null || tag == String.Empty)
            {
                return String.Empty;
            }

            switch (tag.ToLower())
            {
                case "me":
                    return Properties.iWatermarkProWinApp.Default.Name;
                // Three tag names share the saved URL, and three share the saved e-mail.
                case "url":
                case "ab.url":
                case "ab.hompage":
                    return Properties.iWatermarkProWinApp.Default.URL;
                case "email":
                case "ab.email1":
                case "ab.email":
                    return Properties.iWatermarkProWinApp.Default.Email;
                case "ab.company":
                    return Properties.iWatermarkProWinApp.Default.Company;
                case "ab.phone1":
                    return Properties.iWatermarkProWinApp.Default.Phone;
                default:
                    // The remaining listed tags, such as ab.email2 or ab.phone2, are logged and
                    // replaced with empty text.
                    LogManager.GetInstance().GoLogMessage("AddressBook metadata support is not implemented. Returning blank text for tag " + tag, globalDefines.pLogStatus.WRITE_IPTC_LOG, true);
                    return String.Empty;

            }
        }
        private static String GetFileAttributeMetadata(String tag, String srcImgPath)
        {
            if (tag == null && tag == String.Empty && srcImgPath == null && srcImgPath == String.Empty)
            {
                return String.Empty;
            }
            String attributeValue = String.Empty;
            try
            {
                // The creation time is read before the tag is checked, so a failure here also ends
                // any other tag.
                DateTime createTime = File.GetCreationTime(srcImgPath);
                switch (tag.ToLower())
                {
                    case "year created":
                        // "year created" and the day and month tags use the file's creation time,
                        // but "year" and "current year" use today's date.
                        attributeValue = createTime.ToString("yyyy");
                        break;

                    case "file size":
                        FileInfo f = new FileInfo(srcImgPath);
                        long s = f.Length; // Filesize in bytes
                        // Integer division truncates the size: 1536 bytes gives 1 KB and 2,500,000
                        // bytes gives 2 MB.
                        if (s < 1024)
                        {
                            attributeValue = s + " B"; // Filesize in Bytes  
                        }
                        else if (s < 1048576)
                        {
                            attributeValue = (s / 1024) + " KB"; // Filesize in KBs  
                        }
                        else
                            attributeValue = (s / 1048576) + " MB"; // Filesize in MBs  
                        break;

                    case "file type":
                        // The extension includes its dot and keeps its case, so ".JPG" matches
                        // after ToLower.
                        String s_FileExtension = Path.GetExtension(srcImgPath);
                        switch (s_FileExtension.ToLower())
                        {
                            case ".jpg":
                            case ".jpeg":
                                attributeValue = "JPEG Image";
                                break;
                            case ".png":
                                attributeValue = "Portable Network Graphics image";
                                break;
                            case ".tiff":
                                attributeValue = "Tagged Image File Format";
                                break;
                            case ".bmp":
                                attributeValue = "Bitmap Image";
                                break;
                            case ".psd":
                                attributeValue = "Adobe Photoshop file";
                                break;
                            default:
                                // Extensions not listed are shown in upper case without the dot:
                                // ".gif" gives "GIF File", and a file with no extension gives "
                                // File".
                                attributeValue = s_FileExtension.Trim('.').ToUpper() + " File";
                                break;
                        }
                        break;

                    case "file name":
                        attributeValue = Path.GetFileName(srcImgPath);
                        break;

                    case "day created":
                        attributeValue = createTime.Day.ToString();
                        break;

                    case "current year":
                    case "year":
                        // Year, month-name and time formats follow the current culture's settings.
                        attributeValue = DateTime.Now.ToString("yyyy");
                        break;


                    case "current time":
                        // "T" is the culture's long time pattern, while "current time 24" always
                        // uses hours 00 to 23.
                        attributeValue = DateTime.Now.ToString("T");
                        break;

                    case "day":
                        attributeValue = createTime.Day.ToString();
                        break;

                    case "month":
                        attributeValue = createTime.Month.ToString();
                        break;

                    case "month name":
                        attributeValue = createTime.ToString("MMMM");
                        break;
                    case "month##":
                        attributeValue = createTime.ToString("MM");
                        break;
                    case "day##":
                        attributeValue = createTime.ToString("dd");
                        break;
                    case "current time 24":
                        attributeValue = DateTime.Now.ToString("HH:mm:ss");
                        break;
                    case "month abr":
                        attributeValue = createTime.ToString("MMM");
                        break;
                    case "file extension":
                        // Includes the leading dot, for example ".jpg".
                        attributeValue = Path.GetExtension(srcImgPath);
                        break;
                    case "file name no extension":
                        attributeValue = Path.GetFileNameWithoutExtension(srcImgPath);
                        break;
                }//switch
            }//try
            catch (Exception ex)
            {
                // Errors are logged, and the value set so far, usually empty text, is returned.
                LogManager.GetInstance().GoLogMessage("Error occured while retrieving metadata tag " + tag + "\n" + ex.Message, globalDefines.pLogStatus.WRITE_IPTC_LOG, true);
            }

            return attributeValue;
        }
        private static BitmapSource ApplyBlendMode(BitmapSource srcImage, BitmapSource watermarkImage, Rectangle watermarkPosition, WatermarkItem.BlendingMode blendMode)
        {
           return watermarkImage;
        }
    }
}
