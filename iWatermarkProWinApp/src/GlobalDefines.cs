/*
 * Holds the app's fixed settings in one static class: interface texts, presets, file-type lists,
 * log categories and service values, plus helpers for file names and folders. Most path builders
 * produce a short relative path and pass it to GetPathInUserRoamaingDataDirectory or
 * GetPathInUserLocalDataDirectory, which trim it and join it to a per-user data folder. The
 * first-run helpers compare the product name and the build timestamp read from the PE header with
 * stored settings, and record new values only after demo watermarks extract without error. The
 * colour-profile lists, RequestToken and the registration flags are static, so every caller in the
 * process shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Management;
using System.Net.Http;
using System.ComponentModel;
using System.Windows;
using System.Web;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using iWatermarkProWinApp.Models;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq.Expressions;
using System.Security.Principal;
using iWatermarkProWinApp.Properties;
using System.Text.Json;
using ImageMagick;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Globalization;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Static catalogue of settings for the whole app. Most members are fixed texts, presets and
    /// path builders; the mutable state is the colour-profile lists, RequestToken and the
    /// registration flags.
    /// </summary>
    [Serializable]
    public class globalDefines
    {
        /// <summary>
        /// Matches the version segment that appears in each Dropbox base address below and in
        /// DropboxShareUrl, so a change of version has to be made in all of them.
        /// </summary>
        public const string ApiVersion = "1";
        //Dropbox
        public const string BaseUri = "https://api.dropbox.com/1/";
        /// <summary>
        /// The account-authorisation base sits on a different host from BaseUri. Each base ends in
        /// a slash, so a relative route can be appended without adding one.
        /// </summary>
        public const string AuthorizeBaseUri = "https://www.dropbox.com/1/";
        /// <summary>
        /// A third base for file content, also ending in a slash. Nothing in this class builds
        /// requests from these three bases.
        /// </summary>
        public const string ApiContentServer = "https://api-content.dropbox.com/1/";

        /// <summary>
        /// Reads the assembly's embedded Resources table. The localised strings below are looked up
        /// through it once, when the type is initialised.
        /// </summary>
        public static System.Resources.ResourceManager gResx = new System.Resources.ResourceManager("iWatermarkProWinApp.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Numeric log categories. They run parallel to the string names of the same name in the
        /// LogFilter region, so a new category needs an entry in both places.
        /// </summary>
        public static class pLogStatus
        {
            /// <summary>
            /// Values run from 1 to 12 with no gaps. The number, not the text name, is what goes to
            /// LogManager.GoLogMessage, as GetImageFormat does with WRITE_EDITOR_LOG and the
            /// extraction helpers do with WRITE_WRITEFILE_LOG.
            /// </summary>
            public const int WRITE_FILTERING_LOG = 1;
            public const int WRITE_SCANNING_LOG = 2;
            public const int WRITE_IPTC_LOG = 3;
            public const int WRITE_WRITEFILE_LOG = 4;
            public const int WRITE_IMPORTV3PREFERENCES_LOG = 5;
            public const int WRITE_LOADINGPREFERENCES_LOG = 6;
            public const int WRITE_WRITINGPREFERENCES_LOG = 7;
            public const int WRITE_EDITOR_LOG = 8;
            public const int WRITE_GENERAL_LOG = 9;
            public const int WRITE_WATERMARKLAYOUT_LOG = 10;
            /// <summary>
            /// Profiling and debug-info categories sit at the end of the numbering, so a new
            /// category added after them would start at 13.
            /// </summary>
            public const int WRITE_PROFILING_LOG = 11;
            public const int WRITE_DEBUGINFO_LOG = 12;
        }

        /// <summary>
        /// Static fields are filled once, with the culture of the thread that first touches the
        /// type. A later culture change does not update these texts.
        /// </summary>
        public static string noExtensionSelectionMessage = gResx.GetString("noExtensionSelectionMessage", System.Threading.Thread.CurrentThread.CurrentCulture);
        /// <summary>
        /// ResourceManager.GetString returns null when a key is missing from the resource table, so
        /// any of these fields can hold null if a key is renamed in the resources.
        /// </summary>
        public static string metadataEmptyString = gResx.GetString("metadataEmptyString", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string valueLargerThanSmallerError = gResx.GetString("valueLargerThanSmallerError", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string filteringIsOff = gResx.GetString("filteringIsOff", System.Threading.Thread.CurrentThread.CurrentCulture);
        /// <summary>
        /// Unlike its neighbours this is a plain literal rather than a resource lookup, so it stays
        /// in English whatever the culture.
        /// </summary>
        public static string resizeImageOther = "Other";
        /// <summary>
        /// Resource keys sizeOption1 to sizeOption6 fill the six sizing options in that order.
        /// Renaming a key in the resources leaves the matching field null without any error.
        /// </summary>
        public static string sizingOptionFitWidthAndHeightInBox = gResx.GetString("sizeOption1", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string sizingOptionFitToHeight = gResx.GetString("sizeOption2", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string sizingOptionFitToWidth = gResx.GetString("sizeOption3", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string sizingOptionPercentageOfWHinBox = gResx.GetString("sizeOption4", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string sizingOptionPercentageofWidth = gResx.GetString("sizeOption5", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string sizingOptionPercentageofHeight = gResx.GetString("sizeOption6", System.Threading.Thread.CurrentThread.CurrentCulture);
        /// <summary>
        /// The key's spelling differs from the field name, so a search for the field name will not
        /// find the resource entry.
        /// </summary>
        public static string sameAsInput = gResx.GetString("SameasInput", System.Threading.Thread.CurrentThread.CurrentCulture);
        public static string imageFormatOrignal = gResx.GetString("KeepOriginalFormat", System.Threading.Thread.CurrentThread.CurrentCulture);

        /// <summary>
        /// Includes the leading dot, unlike thumbnailDefaultExtension, so the two cannot be
        /// appended to a file name the same way.
        /// </summary>
        public static string defaultImageExtension = ".jpg";

        /// <summary>
        /// The three lists start empty and are shared by the whole process, one list per colour
        /// space. Plain List&lt;T&gt; has no locking, so filling and reading them from different
        /// threads at once is not coordinated here.
        /// </summary>
        public static List<ICSProfile> _profilesRGB = new List<ICSProfile>();
        public static List<ICSProfile> _profilesCMYK = new List<ICSProfile>();
        /// <summary>
        /// The gray list follows the same pattern as the RGB and CMYK lists and is also empty until
        /// other code adds to it.
        /// </summary>
        public static List<ICSProfile> _profilesGRAY = new List<ICSProfile>();

        /// <summary>
        /// Watermark images accept only these raster types. Source images accept the wider lists
        /// below.
        /// </summary>
        public static readonly string[] SupportedWatermarkItemImageExtensions = new string[] { ".jpg", ".jpeg", ".jpe", ".tif", ".tiff", ".bmp", ".png" };
        //New Version 3 Additions
        private static string[] _supportedSourceImagesExtensions = new string[] { ".jpg", ".jpeg", ".jpe", ".tiff", ".tif", ".bmp", ".png", ".gif", ".psd", ".heic", ".webp" };
        /// <summary>
        /// RAW types are kept apart from the standard types and are joined to them only in
        /// SupportedSourceImagesExtensions.
        /// </summary>
        public static string[] _supportedSourceRAWImagesExtensions = new string[] { ".dng", ".nef", ".cr2", ".orf", ".pbm", ".pef", ".arw", ".dcr", ".mrw", ".raf", ".orf" };

        /// <summary>
        /// Flat list of pairs: a short genre name followed by its description. Index 2n is a name
        /// and index 2n+1 is its description, so entries must be added or removed two at a time.
        /// </summary>
        private static string[] IntellectualGenere = new string[]{
                                "Current","Current: The object content is about event taking place at the time of reporting.",
    "Analysis","Analysis: The object contains data and conclusion drawn by a journalist who has reached the story in depth.",
    "Archive material","Archive material: The object contain material distributed previously that has been selected from originator's archive.",
    "Background","Backgorund: The object provides some scene and explanation for the event being reported.",
    "Feature","Feature: The object content is about a particular event or individual that may not be significant to be the current breaking news.",
    "Forecast","Forecast: The object contains opinion as to outcome of a future event.",
    "History","History: The object content is based on previous rather that current events.",
    "Obituary","Obituary: The object contain a narrative about an individual's life and achievements for publication after his death.",
    "Opinion","Opinion: The object contains an editorial comment that reflects the views of the author.",
    "Polls and Surveys","Polls abd Surveys: The object contains numeric or other information that produced as a result of questionnaires or interviews.",
    "Profile","Profile: The object contians a description of the life or activity of a news subject (often a living individual)",
    "Result Listing and Statistics","Result Listing and Statistics: The object contains alphanumeric data suitable for presentation in tabular form.",
    "Summary","Summary: The object contains a single item synopsis of a number of news stories (generally unrelated)",
    "Transcript and Verbatim","Transcript and Verbatim: The object contains a word for word report of a discussion or briefing without significant journalistic intervention",
    "Interview","Interview: The object contains a report of a dialogue with a news source that give it significant voice (includes Q and A)",
    "From the scene","From the scene: The object contains a report from the scene of an event",
    "Retrospective","Retrospective: The object contains material that looks back on a specific (generally long)  period of time such as season, quarter, year or decade",
    "Update","Update: The object contains an intraday snapshot (as electronic service) of a single news object",
    "Wrapup","Wrapup: The object contains a recap of a running story (such as the end of the day)",
    "Press Release","Press Release: The object contains promotional material or information provided to a news organisation",
    "Synopsis","Synopsis: The object contains a condensed version of a single news item",
    "Quote","Quote: The object contains a one or two sentence verbatim in a direct quote",
    "Press-Digest","Press-Digest: The object contains an editorial comment by anohter medium complete or in parts without significant journalistic changes",
    "Review","Review: The object contains a critique of a creative activity or service (for example, a book, a film or a restaurant",
    "Curtain Raiser","Curtain Raiser: The object contains information about the staging and outcome of an immediately upcoming event",
    "Actuality","Actuality: The object contains the recording of the event.",
    "Question and Answer Session","Question and Answer Session: The object contains the interviewer and subject questions and answers.",
    "Music","Music: The object contains music alone.",
    "Response to a Question","Response to a Question: The object contains a reply to a question",
    "Raw Sound","Raw Sound: The object contains unedited sounds",
    "Scener","Scener: The object contains a description of the event circumstances",
    "Text only","Text only: The object contains a transcription of text",
    "Voicer","Voicer: The object contains only voice",
    "Fixture","Fixture: The object contains data that occurs often and predictably.",
    "Wrap","Wrap: The object contains complete summary of the event",
    "Day book","Day book: Items field on a regular basis that are lists of upcoming events with time and place, designed to inform others of events for planning purposes.",
    "Special Report","Special Report: In-depth examination of a single subject requiring extensive research and usually presented at great length, either as a single item or as series of items.",
    "Advice","Advice: The object contains advices, typically letters and answers about personal problems, that are publishable.",
    "Program","Program: A news item giving lists of intended events and a time to be covered by the news provider. Each program covers a day, a week, a month or a year. The covered period is referenced as keyword.",
    "Exclusive","Exclusive: Information content, in any form, that is unique to a special service provider.",
    "Anniversary","Anniversary: Stories about the anniversary of some important event that took place in recent history, ususally bringing a short review of the event itself.",
    "Side bar and supporting information","Side bar and supporting information: The object contains a related story that provides additional insight into the news event being reported.",
    "Horoscope","Horoscope: Astrological forecasts.",
    "Almance","Almance: List of data, including birthdays of famous people and items of historical significance, for a given day."
};
        /// <summary>
        /// A plain text fragment. No method in this class reads it or the two size values that
        /// follow, apart from filesLargerSize in RetrieveApplicationBuildTimestamp.
        /// </summary>
        public const string filesNameContains = "DSC";
        /// <summary>
        /// Also used as the number of header bytes read in RetrieveApplicationBuildTimestamp, so
        /// changing it changes that read.
        /// </summary>
        public const int filesLargerSize = 2048;
        public const int filesSmallerSize = 30720;

        //Metadata decriptions
        public const string bytesFilter = "Bytes";
        /// <summary>
        /// Unit texts for size values. Code that compares against them must use these exact
        /// spellings and letter cases.
        /// </summary>
        public const string kilobytesFilter = "KB";
        public const string megabytesFilter = "MB";

        //IPTC 
        public const string keywords = "People,Portrait";
        /// <summary>
        /// The keyword text is comma-separated, so splitting it on ',' gives two keywords.
        /// </summary>
        public const string metadata = "Comments";


        //Resize Image Option
        public const string resizeImage480x272 = "480 x 272 - Sony Playstation Portable";
        public const string resizeImage480x320 = "480 x 320 - Palm (WideScreen)";
        public const string resizeImage480x360 = "480 x 360 - Multimedia Messages (Cell phone)";
        /// <summary>
        /// The escaped quote puts an inch mark in the text.
        /// </summary>
        public const string resizeImage512x384 = "512 x 384 -9\" Monitor (Classic Macintosh)";
        public const string resizeImage640x480 = "640 x 480 - VGA (Video Graphics Adapter), 0.3 Megapixel";
        public const string resizeImage720x480 = "720 x 480 - DVD (NTSC)";
        public const string resizeImage720x576 = "720 x 576 - DVD (PAL)";
        public const string resizeImage800x480 = "800 x 480 - WGA (Widescreen Graphics Adapter)";
        public const string resizeImage800x600 = "800 x 600 - SVGA (Super VGA)";
        public const string resizeImage1024x480 = "1024 x 480 - Sony PictureBook";
        public const string resizeImage1024x768 = "1024 x 768 - XGA (eXtended GA) iMac G3/4.12\" iBook, PB G4";
        public const string resizeImage1120x832 = "1120 x 832 - NeXT Cube";
        public const string resizeImage1152x768 = "1152 x 768 - 15\" PowerBook G4 (400-667MHz)";
        public const string resizeImage1280x720 = "1280 x 720 - HDTV 720p";
        public const string resizeImage1280x800 = "1280 x 800 - WXGA (Widescreen Extended Graphics Adapter)";
        public const string resizeImage1280x854 = "1280 x 854 - 15\" PowerBook G4 (800-1.67GHz)";
        public const string resizeImage1280x960 = "1280 x 960 - 1.2 Megapixel";
        public const string resizeImage1280x1024 = "1280 x 1024 - SXGA (Super eXtended GA)";
        public const string resizeImage1440x900 = "1440 x 900 - WSXGA, WXGA iMac G5. 17\": 15\" PB G4. MacBook";
        public const string resizeImage1600x1200 = "1600 x 1200 - UXGA (Ultra-eXtended GA) 2.0 Megapixel";
        public const string resizeImage1680x1050 = "1680 x 1050 - 20\" Cinema Display. IMac G5. 17\" PowerBook G4";
        public const string resizeImage1920x1080 = "1920 x 1080 - HDTV 1080i";
        public const string resizeImage1920x1200 = "1920 x 1200 - 23\" Cinema Display";
        public const string resizeImage2048x1536 = "2048 x 1536 - 3.1 Megapixel";
        public const string resizeImage2288x1712 = "2288 x 1712 - 4.0 Megapixel";
        public const string resizeImage2560x1600 = "2560 x 1600 - 3.0\" Cinema Display";
        public const string resizeImage2560x1920 = "2560 x 1920 - 5.0 Megapixel";
        public const string resizeImage2592x1944 = "2592 x 1944 - 5.1 Megapixel";
        public const string resizeImage3088x2056 = "3088 x 2056 - 6.3 Megapixel";
        public const string resizeImage3264x2448 = "3264 x 2448 - 8.0 Megapixel";
        public const string resizeImage3680x2760 = "3680 x 2760 - 10.0 Megapixel";
        public const string resizeImage4064x2704 = "4064 x 2704 - 11.1 Megapixel";
        
        //Resample Image Option
        public const string resampleImage60dpi = "60 dpi";
        /// <summary>
        /// Each resample text is a number followed by " dpi", so the number is the part before the
        /// first space.
        /// </summary>
        public const string resampleImage72dpi = "72 dpi";
        public const string resampleImage96dpi = "96 dpi";
        public const string resampleImage144dpi = "144 dpi";
        public const string resampleImage300dpi = "300 dpi";
        public const string resampleImage360dpi = "360 dpi";

        //Image  size
        public static int BottomPanelImageWidth { get { return 100; } }
        public static int BottomPanelImageHeight { get { return 100; } }

        #region Resize After Watermarking Variables
        //Resize After Watermarking
        public const int resizeImageWithinWidthDefault = 1024;
        public const int resizeImageWithinHeightDefault = 768;
        /// <summary>
        /// A percentage, so 50 means half of the width or height.
        /// </summary>
        public const int textPercentageWHDefault = 50;
        #endregion
        #region Resample Resolution Values
        //Image Default Resolution
        public const float imageDefaultResolution = 96;
        #endregion
        #region Bottom Image Values
        //Bottom Image Default Resolution
        public const int bottomImageDefaultResolution = 48;
        #endregion
        #region Save As Thumbnail Values
        //Save As Thumbnail
        public const string thumbnailDefaultExtension = "thumb";
        /// <summary>
        /// Thumbnails default to a 256 by 256 box.
        /// </summary>
        public const int thumbnailDefaultHeight = 256;
        public const int thumbnailDefaultWidth = 256;
        /// <summary>
        /// Same value as defaultQualityValue below. The two are separate constants, so changing one
        /// does not change the other.
        /// </summary>
        public const int thumbnailDefaultQuality = 65;

        #endregion

        #region  Rename Values
        //Rename
        public const string defaultRenameTags = "[Counter][ModDate][ModTime][Year][Month][MonthNo][MonthAbr][Day][Hour][Min][DPI][Model][Prefix][Suffix][File_Name][FileExt][Space][-][.]";
        /// <summary>
        /// The dot between [File_Name] and [FileExt] is literal text, because the [FileExt] tag
        /// carries no dot of its own.
        /// </summary>
        public const string defaultEditBoxTags = "[Prefix][Counter][File_Name].[FileExt]";
        /// <summary>
        /// Preview pattern with the same literal dot before [FileExt].
        /// </summary>
        public const string defaultNamePreview = "[InputFileName].[FileExt]";

        /// <summary>
        /// Minimum width and height are both 15.
        /// </summary>
        public const int defaultMinHeight = 15;
        public const int defaultMinWidth = 15;
        /// <summary>
        /// The rename counter starts at 1 by default.
        /// </summary>
        public const int defaultCounterValue = 1;
        public const int defaultQualityValue = 65;
        //Folder Structures
        public const string flatStructureFolder = "Flat Structure(no Sub-folders)";
        public const string portraitLanscapeFolder = "Portrait Landscape(Sub-folders)";
        public const string modificationDateFolder = "Modification Date(Sub-folders)";
        public const string creationDateFolder = "Creation Date(YYYY-MM)(Sub-folders)";
        public const string cameraMakeFolder = "Camera Make(Sub-folders)";
        public const string cameraModelFolder = "Camera Model(Sub-folders)";
        public const string lensModelFolder = "Lens Model(Sub-folders)";
        public const string todayDateFolder = "Today's Date(YYYY-MM-DD)(Sub-folders)";
        public const string watermarkNameFolder = "Watermark's Name(Sub-folders)";
        public const string mirrorInputStructureFolder = "Mirror Input Structure";
        /// <summary>
        /// The two date-and-time choices differ only in the order of the date parts in the top
        /// folder: year first here, month first in the next one.
        /// </summary>
        public const string dateAndTimeFolder = "Date (YY-MM-DD) topfolder & Time (HH-MM-SS) subfolders";
        public const string dateAndTimeFolder2 = "Date (MM-DD-YY) topfolder & Time (HH-MM-SS) subfolders";
        #endregion
        //Line Spacing Option
        public const string lineSpacingSingle = "single";
        public const string lineSpacingDouble = "double";
        public const string lineSpacingOther = "other";

        #region Paragraph Formatting
        //constants for setting paragraph spacing
        public const int PFM_SPACEBEFORE = 0x00000040;
        /// <summary>
        /// Mask flags of the Win32 PARAFORMAT structure: space before, space after and line
        /// spacing. They can be combined with bitwise OR.
        /// </summary>
        public const int PFM_SPACEAFTER = 0x00000080;
        public const int PFM_LINESPACING = 0x00000100;
        /// <summary>
        /// Selection flag for the rich-edit formatting messages: the change applies to the current
        /// selection.
        /// </summary>
        public const int SCF_SELECTION = 0x0001;
        /// <summary>
        /// 0x400 is WM_USER, so this is WM_USER + 71, the rich-edit message that sets paragraph
        /// formatting.
        /// </summary>
        public const int EM_SETPARAFORMAT = 0x00000400 + 71;
        #endregion

        #region Text Effects
        /// <summary>
        /// Text-effect names are display texts. The two Background effects are separate entries
        /// from plain Embossed and Engraved.
        /// </summary>
        public const string TextEffectNormal = "Normal";
        public const string TextEffectInverse = "Inverse";
        public const string TextEffectInverseOutline = "Inverse Outline";
        public const string TextEffectEmbossed = "Embossed";
        public const string TextEffectEmbossedBackground = "Embossed Background";
        public const string TextEffectEngraved = "Engraved";
        public const string TextEffectEngravedBackground = "Engraved Background";
        public const string TextEffectBlackShadow = "Black Shadow";
        public const string TextEffectWhiteShadow = "White Shadow";
        public const string TextEffectOutlined = "Outlined";
        #endregion

        #region Scale Option
        /// <summary>
        /// Three scale choices: none, horizontal or vertical.
        /// </summary>
        public const string ScaleActual = "No Scaling";
        public const string ScaleHorizontal = "Horizontal Scale To";
        public const string ScaleVertical = "Vertical Scale To";
        #endregion

        #region Wstermark Editor Options
        /// <summary>
        /// The bracketed notes in these position texts say which offset is ignored for each anchor:
        /// centre anchors drop the offset on their centred axis.
        /// </summary>
        public const string TopLeft = "Top Left";
        public const string TopCenter = "Top Center (x offset disabled)";
        public const string TopRight = "Top Right";
        public const string CenterLeft = "Center Left (y offset disabled)";
        /// <summary>
        /// Both offsets are ignored here, since the anchor is centred on both axes.
        /// </summary>
        public const string CenerCenter = "Center Center (x & y offset disabled)";
        public const string CenterRight = "Center Right(y offset disabled)";
        public const string BottomLeft = "Bottom Left";
        public const string BottomCenter = "Bottom Center(x offset disabled)";
        public const string BottomRight = "Bottom Right";
        /// <summary>
        /// The tiling choice is kept in the same list as the anchor positions.
        /// </summary>
        public const string RepeatToCover = "Tile To Cover Image";
        #endregion

        #region Rotate Angle
        /// <summary>
        /// Rotation angles are strings, not numbers, in quarter turns from 0 to 270.
        /// </summary>
        public const string ZeroDegree = "0";
        public const string NintyDegree = "90";
        public const string OneEightyDegree = "180";
        public const string TwoSeventyDegree = "270";
        #endregion

        #region QR Code
        /// <summary>
        /// Display texts for the four QR error-correction levels. The percentage is the share of a
        /// damaged code that can still be recovered.
        /// </summary>
        public const String L = "L (7% of image can be restored)";
        /// <summary>
        /// The levels run L, M, Q, H, from the least to the most recoverable.
        /// </summary>
        public const String M = "M (15% of image can be restored)";
        public const String Q = "Q (25% of image can be restored)";
        public const String H = "H (30% of image can be restored)";
        #endregion

        #region IPTC Ranges
        /// <summary>
        /// Three IPTC field ranges, from Basic through Professional to Corporate.
        /// </summary>
        public const String IPTCBasicRange = "Basic";
        public const String IPTCProfessionalRange = "Professional";
        public const String IPTCCorporateRange = "Corporate";
        #endregion

        #region LogFilter
        /// <summary>
        /// Text names for the log categories, parallel to the numbers in pLogStatus with the same
        /// field names. Because the field names are shared, the class that qualifies a reference
        /// decides whether it means the number or the text.
        /// </summary>
        public const string WRITE_FILTERING_LOG = "Filtering";
        public const string WRITE_SCANNING_LOG = "Scanning";
        public const string WRITE_IPTC_LOG = "IPTC";
        public const string WRITE_WRITEFILE_LOG = "Write File";
        public const string WRITE_IMPORTV3PREFERENCES_LOG = "Import V3 Preferences";
        public const string WRITE_LOADINGPREFERENCES_LOG = "Loading Preferences";
        public const string WRITE_WRITINGPREFERENCES_LOG = "Writing Preferences";
        public const string WRITE_EDITOR_LOG = "Editor";
        public const string WRITE_GENERAL_LOG = "General";
        public const string WRITE_WATERMARKLAYOUT_LOG = "Watermark Layout";
        public const string WRITE_PROFILING_LOG = "Profiling";
        public const string WRITE_DEBUGINFO_LOG = "DebugInfo";

        #endregion

        #region registeration
        public const string RegistrationKeyFormat = "iw-xxxxx-yyyyy-rm";
        #endregion

        #region Image Formats
        /// <summary>
        /// Format names are upper case and carry no dot, unlike the extension lists above.
        /// </summary>
        public const string imageFormateJPEG = "JPEG";
        public const string imageFormatePNG = "PNG";
        public const string imageFormateTIFF = "TIFF";
        public const string imageFormateBMP = "BMP";
        public const string imageFormateJP2 = "JP2";
        public const string imageFormatePSD = "PSD";
        public const string imageFormateDNG = "DNG";
        public const string imageFormateNEF = "NEF";
        public const string imageFormateCR2 = "CR2";
        public const string imageFormateORF = "ORF";
        public const string imageFormatePBM = "PBM";
        public const string imageFormatePEF = "PEF";
        public const string imageFormateARW = "ARW";
        public const string imageFormateDCR = "DCR";
        public const string imageFormateMRW = "MRW";
        /// <summary>
        /// The thumbnail JPEG name has the same text as imageFormateJPEG but is a separate
        /// constant.
        /// </summary>
        public const string thumbImageFormateJPEG = "JPEG";
        public const string thumbImageFormateTIFF = "TIFF";
        /// <summary>
        /// The thumbnail PSD entry uses a longer display text than imageFormatePSD.
        /// </summary>
        public const string thumbImageFormatePSD = "PhotoShop PSD";
        public const string thumbImageFormatePNG = "PNG";

        /// <summary>
        /// Upper case with a dot, so comparing it against an extension read from a file name needs
        /// a case-insensitive comparison.
        /// </summary>
        public static string RTFExtension
        {
            get { return ".RTF"; }
        }
        /// <summary>
        /// Two wildcard patterns joined by '|'.
        /// </summary>
        public static string SupportedTextExtensions
        {
            get { return "*.rtf|*.txt"; }
        }
        /// <summary>
        /// The save default is ".png", while defaultImageExtension above is ".jpg"; the two
        /// defaults are independent.
        /// </summary>
        public static string DefaultExtensionForImageSave
        {
            get { return ".png"; }
        }
        #endregion
        //Barcodes
        public static string QRCodes
        {
            // Each barcode property returns a fixed text on every read.
            get { return "QRCodes"; }
        }

        public static string ISBNBarcodes
        {
            get { return "ISBN Barcodes"; }
        }
        //Corporate Licese
        public static string CorporateLicenseFileName
        {
            // Read from the folder of the running executable by
            // GetCorporateLicenseFullyQualifiedPath.
            get { return "iWatermarkPro.licx"; }
        }

        //Freshdesk
        public static string Freshdesk_Key
        {
            get { return "YOUR_FRESHDESK_API_KEY"; }
        }

        public static string Freshdesk_Subject
        {
            // Subject and tags are fixed texts, the same on every call.
            get { return "Feedback from iWatermark Pro 2"; }
        }

        public static string Freshdesk_Tags
        {
            get { return "iwpro2 win"; }
        }
        public static string Freshdesk_URL
        {
            get { return "https://norbetor.freshdesk.example"; }
        }

        private static string LibraryZipFolderName
        {
            // Despite the property name, this is a file name.
            // GetLibraryRerourcesZIPArchiveFullyQualifiedPath joins it to the Contents folder of
            // the install directory.
            get { return "Library.zip"; }
        }

        private static string LibraryResourcesFolderName
        {
            get { return "iWatermark Pro 2"; }
        }

        private static string TextFolderName
        {
            // Joined to the library root by GetTextFolderFullyQualifiedPath.
            get { return "Text"; }
        }

        private static string ImageFolderName
        {
            get { return "Images"; }
        }

        public static string SoftwareOS
        {
            // A fixed operating-system label.
            get { return "Windows"; }
        }

        private static string TempFolderName
        {
            // Used under the local data folder by GetTempFolderFullyQualifiedPath and
            // GetPhotonotaryFolderFullyQualifiedPath.
            get { return "temp"; }
        }

        //Photonotary
        public static string MemoryMappedFileName
        {
            get
            {
                // A name under which a memory-mapped file is opened. Every process that shares a
                // mapping must use exactly the same name.
                return "iWatermarkProMMF";
            }

        }

        //Registeration
        public static string RegistrationProtocolScheme
        {
            get
            {
                // Ends in "://", so a full link is this prefix followed by the rest.
                return "iWatermarkPro2://";
            }
        }

        private static string ApplicationFolderNameInDataDirectories
        {
            // The same folder name is used under both the Roaming and the Local data folders, so
            // changing it moves the libraries, preferences, watermarks, logs, backups and temp
            // files together.
            get { return "iWatermark Pro 2"; }
        }

        /// <summary>
        /// Despite the name, this returns an absolute path under the roaming data folder, ending in
        /// a backslash.
        /// </summary>
        public static string GetTextFilesRelativePath()
        {
            // Resolves to the same folder as GetTextFolderFullyQualifiedPath, because the library
            // root is the roaming application folder itself, but this version ends in a backslash
            // and that one does not.
            return UserRoamingDataDirectory + "\\Text\\";
        }
        /// <summary>
        /// An empty string makes the library root the roaming application folder itself. Every
        /// relative path built on it therefore starts with "\\", and
        /// GetPathInUserRoamaingDataDirectory strips that before combining.
        /// </summary>
        private static string GetLibrariesRelativePath()
        {
            return "";
        }
        private static string GetWatermarksFolderRelativePath()
        {
            // With the empty library root this gives "\\watermarks", and the leading backslash is
            // later trimmed.
            return GetLibrariesRelativePath() + "\\watermarks";
        }
        private static string GetPreferencesRelativePath()
        {
            // Preferences sit beside watermarks at the top of the roaming application folder.
            return GetLibrariesRelativePath() + "\\preferences";
        }
        public static string GetQRCodeFolderRelativePath()
        {
            // Three levels deep: Images, then User Created, then QR Code. Spaces in these names
            // are kept as they are.
            return GetLibrariesRelativePath() + "\\Images\\User Created\\QR Code";
        }
        public static string GetISBNFolderRelativePath()
        {
            // The sibling of the QR Code folder under Images\User Created.
            return GetLibrariesRelativePath() + "\\Images\\User Created\\ISBN";
        }
        public static string GetImageFolderRelativePath()
        {
            return GetLibrariesRelativePath() + "\\Images";
        }
        private static string GetBackupsFolderRelativePath()
        {
            // This relative path is resolved under Local rather than Roaming data by
            // GetBackupsFolderFullyQualifiedPath.
            return GetLibrariesRelativePath() + "\\iWatermark Pro 2 Backups";
        }

        /// <summary>
        /// The result is the ColorProfiles subfolder of the roaming application folder.
        /// </summary>
        public static string getiWatermarkProColorDirectory()
        {
            // Separators are trimmed from the end so that Path.Combine gets a root with no
            // trailing separator.
            return Path.Combine(GetLibraryResourcesFullyQualifiedPath().TrimEnd(new[] { '\\', '/' }), "ColorProfiles");
        }
        public static string getiWatermarkProColorZipDirectory()
        {
            // Despite the name, only a file name is returned. ExtractColorProfileFiles joins it to
            // the Contents folder of the install directory.
            return "ColorProfiles.zip";
        }
        public static string GetResourceImagesFolder()
        {
            // Resolved against the install directory, not a user data folder, so this and the next
            // path point at content shipped with the app.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Contents\\Resources\\WaterMarkEditorDefaultBackground");
        }
        private static string GetDemoWatermarksZipFileFullyQualifiedPath()
        {
            // The demo archive sits in the same Contents folder as the library and colour-profile
            // archives.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Contents\\DemoWatermarks.zip");
        }
        public static string GetWatermarksFolderFullyQualifiedPath()
        {
            // With the current values this is the roaming application folder plus "watermarks".
            return GetPathInUserRoamaingDataDirectory(GetWatermarksFolderRelativePath());
        }
        public static string GetLibrariesFolderFullyQualifiedPath()
        {
            // Returns the same value as GetLibraryResourcesFullyQualifiedPath, since both pass the
            // empty library root through the same helper.
            return GetPathInUserRoamaingDataDirectory(GetLibrariesRelativePath());
        }
        public static string GetPreferencesFolderFullyQualifiedPath()
        {
            // The roaming application folder plus "preferences".
            return GetPathInUserRoamaingDataDirectory(GetPreferencesRelativePath());
        }
        public static string CurrentWorkingDirectory
        {
            // Taken from the main module's file name, so this is the folder of the executable, not
            // the process's current directory. The two differ when the app is started from
            // elsewhere.
            get { return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName); }
        }
        private static string UserRoamingDataDirectory
        {
            // Rebuilt on every read. Nothing here creates the folder, so callers that write into
            // it may need to create it first.
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), ApplicationFolderNameInDataDirectories); }
        }
        private static string UserLocalDataDirectory
        {
            // Local counterpart of the roaming folder, used for logs, temp files and backups.
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), ApplicationFolderNameInDataDirectories); }
        }
        /// <summary>
        /// Leading and trailing spaces and backslashes are trimmed first. Path.Combine drops the
        /// first argument when the second is rooted, so "\\preferences" has to become "preferences"
        /// to stay under the data folder.
        /// </summary>
        private static string GetPathInUserLocalDataDirectory(string path)
        {
            // Calls Trim on the argument, so a null path throws.
            return Path.Combine(UserLocalDataDirectory, path.Trim(new[] { ' ', '\\' }));
        }
        /// <summary>
        /// Same trimming as the local variant. For example, "\\watermarks" gives
        /// "&lt;Roaming&gt;\\iWatermark Pro 2\\watermarks", and an empty path gives the application
        /// data folder itself.
        /// </summary>
        private static string GetPathInUserRoamaingDataDirectory(string path)
        {
            // Trim also removes backslashes inside a leading run, so "\\\\x" becomes "x" as well.
            return Path.Combine(UserRoamingDataDirectory, path.Trim(new[] { ' ', '\\' }));
        }
        public static string GetWatermarkFullyQualifiedPath(string path)
        {
            // The argument is taken relative to the roaming application folder, not to the
            // watermarks folder. For example, "a.iwk4" gives the application folder plus "a.iwk4".
            // A null argument throws in the helper's Trim.
            return GetPathInUserRoamaingDataDirectory(path);
        }
        public static string GetTextFolderFullyQualifiedPath()
        {
            // The library root has no trailing separator, so Path.Combine inserts one before
            // "Text".
            return Path.Combine(GetLibraryResourcesFullyQualifiedPath(), TextFolderName);
        }
        public static string GetImageFolderFullyQualifiedPath()
        {
            // The roaming application folder plus "Images".
            return GetPathInUserRoamaingDataDirectory(GetImageFolderRelativePath());
        }
        /// <summary>
        /// The folder of the pictures a watermark embeds (the Images folder), ending in a
        /// separator so that a file name can be appended.
        /// </summary>
        public static string GetWatermarkChildContentImageFolder()
        {
            // Adds the platform separator, a backslash on Windows, so a file name can be
            // concatenated directly.
            return GetImageFolderFullyQualifiedPath() + Path.DirectorySeparatorChar;
        }
        public static string GetQRCodeFolderFullyQualifiedPath()
        {
            // The roaming application folder plus Images\User Created\QR Code.
            return GetPathInUserRoamaingDataDirectory(GetQRCodeFolderRelativePath());
        }
        public static string GetISBNBarcodeFolderFullyQualifiedPath()
        {
            // The same folder layout as the QR folder, ending in ISBN.
            return GetPathInUserRoamaingDataDirectory(GetISBNFolderRelativePath());
        }
        public static string GetJpegPath()
        {
            // Has the form of a BitmapMetadata query path: the IPTC block within the resource
            // block of a JPEG's APP13 segment. The trailing slash lets a field name be appended.
            return "/app13/irb/8bimiptc/iptc/";
        }
        public static string GetDefaultImageFullyQualifiedPath()
        {
            // The relative path has no leading backslash. The helper's trim handles both forms, so
            // the result is the same.
            return GetPathInUserRoamaingDataDirectory(GetDefaultImageRelativePath());
        }
        private static string GetDefaultImageRelativePath()
        {
            // The sample preview picture sits in Images\Samples\Images under the roaming
            // application folder.
            return "Images\\Samples\\Images\\SamplePreview.JPG";
        }
        public static string GetNoPreviewImageFullyQualifiedPath()
        {
            // A second fixed picture in the same Samples folder as the default preview.
            return GetPathInUserRoamaingDataDirectory(GetNoPreviewImageRelativePath());
        }
        private static string GetNoPreviewImageRelativePath()
        {
            return "Images\\Samples\\Images\\NoPreview.JPG";
        }
        public static string GetLibraryResourcesFullyQualifiedPath()
        {
            // The library root, which is the roaming application folder itself because
            // GetLibrariesRelativePath returns an empty string.
            return GetPathInUserRoamaingDataDirectory(GetLibrariesRelativePath());
        }
        public static string GetOldLibraryResourcesFullyQualifiedPath()
        {
            // A deeper folder layout under the same roaming application folder, kept apart from
            // the current library root.
            return GetPathInUserRoamaingDataDirectory("Library\\Application Support\\Norbetor");
        }
        public static string GetLibraryRerourcesZIPArchiveFullyQualifiedPath()
        {
            // Three-part combine: install directory, Contents, then the archive file name.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Contents", LibraryZipFolderName);
        }
        private static string GetLibraryResourcesZipFolderRelativePath()
        {
            // Relative and not resolved against any folder. No method in this class calls it.
            return Path.Combine("Library", LibraryZipFolderName);
        }
        public static string GetCorporateLicenseFullyQualifiedPath()
        {
            // Placed next to the executable because CurrentWorkingDirectory is the main module's
            // folder.
            return Path.Combine(CurrentWorkingDirectory, CorporateLicenseFileName);
        }
        public static string GetBackupsFolderFullyQualifiedPath()
        {
            // Backups live under Local, not Roaming, data, so they do not roam with the user
            // profile.
            return GetPathInUserLocalDataDirectory(GetBackupsFolderRelativePath());
        }
        /// <summary>
        /// Nothing is created here, so the returned folder may not exist yet.
        /// </summary>
        public static string GetAutomaticOutputFolderFullyQualifiedPath()
        {
            // Default output goes to a folder named after the message-box title inside the user's
            // Pictures folder.
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), iWatermarkProMessageBoxTitle);
        }
        public static string GetTempFolderFullyQualifiedPath()
        {
            // The local application folder plus "temp".
            return GetPathInUserLocalDataDirectory(TempFolderName);
        }

        /// <summary>
        /// The set includes '.', '-' and '_', so a name such as "a.b" or "my_file" counts as having
        /// special characters. A null argument throws.
        /// </summary>
        public static bool HasSpecialCharacters(string str)
        {
            // In a regular C# string "\\\\" is two backslash characters and \" is a quote. '%'
            // appears twice, which has no effect on the result. A space is not in the set, so "my
            // file" returns false.
            char[] specialCharacters = "%!@#$%^&*()?/>.<,:;'\\\\|}]{[_~`+=-\"".ToCharArray();
            // IndexOfAny returns -1 only when no character of the set occurs, so an empty string
            // returns false.
            return str.IndexOfAny(specialCharacters) != -1;
        }

        /// <summary>
        /// Only characters that Windows rejects in file names are checked. Leading or trailing
        /// spaces make the name invalid only when ignoreLeadingTrailingSpaces is false; for
        /// example, " x" passes by default but fails with false.
        /// </summary>
        public static bool IsValidFileName(string filename, bool ignoreLeadingTrailingSpaces = true)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // Scans every character against the platform's invalid file-name set. An empty name
            // counts as valid, and a null name throws.
            bool isValid = !filename.Any(ch => invalidChars.Contains(ch));
            if (isValid && !ignoreLeadingTrailingSpaces)
            {
                // Only ordinary spaces are checked. Tabs are not spaces here, and they are already
                // rejected by the invalid-character set.
                if (filename.StartsWith(" ") || filename.EndsWith(" "))
                    isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Each invalid character becomes a space, so the length is kept. For example, "a:b"
        /// becomes "a b", and an empty input gives an empty output.
        /// </summary>
        public static string GetValidFileName(string filename)
        {
            // Builds the result by repeated concatenation, one character at a time. A null input
            // throws when the foreach starts.
            char[] invalidChars = Path.GetInvalidFileNameChars();
            string validName = string.Empty;
            foreach (char ch in filename)
            {
                validName += invalidChars.Contains(ch) ? " " : ch.ToString();
            }
            return validName;
        }

        /// <summary>
        /// Same replacement as GetValidFileName but against the smaller invalid-path set, so
        /// separators and ':' are kept.
        /// </summary>
        public static string GetValidPath(string path)
        {
            // The invalid-path set is smaller than the invalid file-name set and does not include
            // ':', '\\' or '/'. For example, "C:\\a|b" becomes "C:\\a b".
            char[] invalidChars = Path.GetInvalidPathChars();
            string validPath = string.Empty;
            foreach (char ch in path)
            {
                validPath += invalidChars.Contains(ch) ? " " : ch.ToString();
            }
            return validPath;
        }

        public static string GetTextWatermarksVersion()
        {
            // The text-watermark format version is a string, not a number.
            return "0.1";
        }

        #region Dropbox Client
        public static string ProcessOneButtonText
        {
            // Button texts are fixed English literals, not resource lookups, so they do not change
            // with the culture.
            get { return "One By One"; }
        }
        public static string ProcessBatchButtonText
        {
            get { return "Batch All"; }
        }
        public static string StopButtonText
        {
            get { return "Stop"; }
        }
        /// <summary>
        /// Unit suffixes: "px" for pixels and "%" for percentages.
        /// </summary>
        public static string PixelText
        {
            get { return "px"; }
        }
        public static string PercentageText
        {
            get { return "%"; }
        }
        #endregion
        public static string StartupMessageFirstContent
        {
            // Environment.NewLine is "\r\n" on Windows, so the message has a blank line after the
            // first sentence and then two numbered steps.
            get { return "To start watermarking your photos only 2 things are required." + System.Environment.NewLine + System.Environment.NewLine + "1. Select a photo or photos by dropping them in the imagewell." + System.Environment.NewLine + "2. Select a watermark on the left side."; }
        }
        public static string GraphicsPictureBoxText
        {
            // Three lines of prompt text, joined with the platform line break.
            get { return "Click to Select" + System.Environment.NewLine + "Logo (.png) or Graphic (.jpg)" + System.Environment.NewLine + "or Drag Here"; }
        }
        public static string StartupMessageSecondContent
        {
            // Begins with a line break so that it can be appended directly after
            // StartupMessageFirstContent.
            get { return System.Environment.NewLine + "Tap the ? icon in the right bottom corner of main window for contextual help."; }
        }
        public static string LemonSqueezy_Key
        {
            get { return "YOUR_LEMONSQUEEZY_KEY"; }
        }
        public static string LemonSqueezy_BaseFileName
        {
            // Two different file names. Nothing here ties them to a folder.
            get { return "LSK.txt"; }
        }
        public static string LemonSqueezy_ActualFileName
        {
            get { return "LSKOriginal.txt"; }
        }
        public static string LemonSqueezyProductID
        {
            get
            {
                return "YOUR_LEMONSQUEEZY_PRODUCT_ID";
            }
        }

        #region URLS
        public static string iWaterMarkWebPageURL
        {
            get { return "https://norbetor.example/"; }
        }

        public static string purchaseOnlineURL
        {
            get
            {
                // Returns the same text as purchaseOnlineLemonSqueezyURL. The two are separate
                // literals, so editing one does not update the other.
                return "https://norbetor.lemonsqueezy.example/buy/YOUR_CHECKOUT_ID";
            }
        }
        public static string purchaseOnlineLemonSqueezyURL
        {
            get
            {
                return "https://norbetor.lemonsqueezy.example/buy/YOUR_CHECKOUT_ID";
            }
        }
        public static string accountLemonSqueezyURL
        {
            // The account sign-in page of the payment service.
            get { return "https://app.lemonsqueezy.com/login"; }
        }

        public static string technicalSupportURL
        {
            get
            {
                // Returns the same text as sendFeedBackURL. Each is its own literal.
                return "https://norbetor.example/contact-tech-support/";
            }
        }

        public static string upgradeURL
        {
            get
            {
                return "http://norbetor.example/index.php?cID=346";
            }
        }

        public static string retriveSerialNumberURL
        {
            get
            {
                return "https://legacy.norbetor.example/lost-license/";
            }
        }

        public static string helpManualURL
        {
            get
            {
                // Points to the manual for the Windows edition, while problemRegisteringURL points
                // to a section of a different manual page.
                return "https://norbetor.example/iwatermark-pro-2-win-manual/";
            }
        }

        public static string problemRegisteringURL
        {
            get
            {
                return "https://norbetor.example/iwatermark-pro-manual/#registering";
            }
        }

        public static string sendFeedBackURL
        {
            get
            {
                return "https://norbetor.example/contact-tech-support/";
            }
        }

        public static string downloadAndriodURL
        {
            // The download addresses differ only in their platform query value, except the Mac
            // one, which has none.
            get { return "https://norbetor.example/?platform=Android"; }
        }
        public static string downloadMACURL
        {
            get { return "https://norbetor.example/"; }
        }
        public static string downloadWindowsURL
        {
            get { return "https://norbetor.example/?platform=Windows"; }
        }
        public static string downloadMacOSURL
        {
            get { return "https://norbetor.example/?platform=iOS/"; }
        }
        #endregion

        #region New editor Version 3+ and Version 3 Preferences Migration
        public static string watermarkProMainFormTitleText
        {
            // The same title text is also returned by iWatermarkProMessageBoxTitle and used as the
            // data folder name. Each is a separate literal.
            get { return "iWatermark Pro 2"; }
        }

        public static string DefaultGraphicImageName
        {
            // File name only, with no folder. A caller joins it to a folder such as
            // GetImageFolderFullyQualifiedPath.
            get { return "DefaultImage.png"; }
        }

        public static string DefaultQRCodeImageName
        {
            // The default QR picture name ends in _0 and has a .jpg extension.
            get { return "QRCODE_0.jpg"; }
        }

        public static string AppIconName
        {
            get { return "AppIcon.ico"; }
        }

        public static int ImageListMaxSize
        {
            // A fixed cap of 10 on the image list size.
            get { return 10; }
        }


        #region Dropbox

        /// <summary>
        /// The only settable property among the Dropbox values. It is null until assigned and is
        /// shared by every caller in the process.
        /// </summary>
        public static string RequestToken
        {
            get;
            set;
        }
        public static string DropboxConsumerKey
        {
            get { return "YOUR_DROPBOX_CONSUMER_KEY"; }
        }
        public static string DropboxConsumerSecretKey
        {
            get { return "YOUR_DROPBOX_CONSUMER_SECRET"; }
        }
        public static string DropboxShareUrl
        {
            // Begins with the same base as BaseUri and adds the shares route, ending in a slash.
            get { return "https://api.dropbox.com/1/shares/"; }
        }
        public static string DropboxFolderPath
        {
            // A relative folder path using forward slashes and a trailing slash.
            get { return "Apps/iWatermark/Watermarks/"; }
        }
        #endregion


        public static string DefaultWatermarkName
        {
            // The name given to a watermark that has not been named yet.
            get { return "Untitled Watermark"; }
        }

        #endregion

        #region Label Text
        /// <summary>
        /// Both registration flags are false until some code sets them, and
        /// RegisterationStateMessage reads isRegistered on every access.
        /// </summary>
        public static bool isRegistered { get; set; }
        
        public static bool isCorporateRegisteration { get; set; }

        #region Registration
        public static string RegisterationStateMessage
        {
            get
            {

                // Registered users get an empty string, so a label bound to this message shows
                // nothing.
                if (isRegistered)
                {
                    return "";
                }
                // Unlike the static fields at the top, these go through the generated Resources
                // class on every read, so they follow that class's culture at the time of the
                // call.
                return iWatermarkProWinApp.Properties.Resources.Unregistered;
            }
        }
        public static string UnregisteredLabelMessage
        {
            // Each label message is a direct resource read with no condition; the caller chooses
            // which one to show.
            get { return iWatermarkProWinApp.Properties.Resources.afterPurchase; }
        }

        public static string RegisteredLabelMessage
        {
            get { return iWatermarkProWinApp.Properties.Resources.thanks; }
        }
        public static string UnRegisteredLabelMessage
        {

            get { return iWatermarkProWinApp.Properties.Resources.UnRegisterMessage; }
        }
        #endregion

        #region ISBN BarCodes
        public static string ISBNBarcodeFormatError
        {
            // A localised error text for a badly formed ISBN value.
            get { return iWatermarkProWinApp.Properties.Resources.ISBNBarcodeFormatError; }
        }
        #endregion

        public static string GetConvertExe
        {
            // A relative path. It resolves against whatever base the caller joins it to, or
            // against the process's current directory if it is used as it stands.
            get
            { return "packages\\ImageMagik\\convert.exe"; }
        }

        #region windows explorer args
        public static string WindowsExplorerApp
        {
            // Only the executable name, which Windows finds on its search path.
            get { return "explorer.exe"; }
        }
        #endregion


        /// <summary>
        /// Reads the linker timestamp from the PE header of the calling assembly.
        /// </summary>
        public static DateTime RetrieveApplicationBuildTimestamp()
        {
            // GetCallingAssembly is the assembly of the direct caller. IsThisFirstRun and
            // FirstRunSettingsDone sit in this class, so both read the same file and their values
            // can be compared.
            string filePath = Assembly.GetCallingAssembly().Location;
            // Offset 60 (0x3C) in the DOS header holds the file offset of the PE signature.
            const int c_PeHeaderOffset = 60;
            // The PE signature is 4 bytes, and the timestamp is 4 bytes into the COFF header that
            // follows, so it sits 8 bytes past the signature.
            const int c_LinkerTimestampOffset = 8;

            // Only the first filesLargerSize (2048) bytes are read. The PE header offset plus 8
            // plus 4 must fall inside that buffer, or ToInt32 throws.
            byte[] b = new byte[filesLargerSize];
            // The stream is closed in finally, so the file handle is released even if Read throws.
            // Opening a missing file throws, and that exception reaches the caller.
            System.IO.Stream s = null;
            try
            {
                s = new FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // A single Read is issued. For a file shorter than 2048 bytes, the tail of the
                // buffer stays zero.
                s.Read(b, 0, filesLargerSize);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }
            // For example, if e_lfanew is 0x80, the timestamp is read from bytes 0x88 to 0x8B.
            int peHeaderOffset = System.BitConverter.ToInt32(b, c_PeHeaderOffset);
            // The timestamp counts seconds since 1970-01-01 UTC.
            int secondsSince1970 = System.BitConverter.ToInt32(b, peHeaderOffset + c_LinkerTimestampOffset);
            // The epoch has an unspecified DateTime kind, so the result carries no UTC or local
            // marker.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
            DateTime buildTimestamp = epoch.AddSeconds(secondsSince1970);
            // Only whole hours of the local UTC offset are added; offsets such as +5:30 lose their
            // minutes. The result is compared with a stored value in IsThisFirstRun, so it must be
            // computed the same way each time.
            buildTimestamp = buildTimestamp.AddHours(TimeZoneInfo.Local.GetUtcOffset(buildTimestamp).Hours);
            // The value is compared with the stored setting exactly, to the second.
            return buildTimestamp;
        }

        #region Log

        private static string LogFolderName
        {
            get
            {
                return "Logs";
            }
        }

        public static string GetLogFolderFullyQualifiedPath()
        {
            // Logs go under Local data, next to the temp and backup folders.
            return GetPathInUserLocalDataDirectory(LogFolderName);
        }

        public static string LogFileName
        {
            get
            {
                // The product name followed by a hyphen. It ends in '-', so it serves as the start
                // of a log file name.
                return AssemblyData.Product + "-";
            }
        }
        #endregion

        #region overwrite watermark
        public static string ReplaceWatermarkMessage
        {
            // A localised text read from the resources on every access.
            get { return iWatermarkProWinApp.Properties.Resources.ReplaceWatermarkMessage; }

        }

        public static string WatermarkDropletMessage
        {
            // Another localised text, also read on every access.
            get { return iWatermarkProWinApp.Properties.Resources.WatermarkDropletMessage; }

        }

        public static string dropboxCreationURL
        {
            // A fixed link for creating a Dropbox account.
            get { return "https://db.tt/YOUR_REFERRAL_CODE"; }
        }

        #endregion

        public static string iWatermarkProMessageBoxTitle
        {
            // Also used as the name of the default output folder in
            // GetAutomaticOutputFolderFullyQualifiedPath.
            get { return "iWatermark Pro 2"; }
        }

        #region Me Contact Card
        public static string GetMeContactCardfiedPath()
        {
            // The library root has no trailing separator, so adding a backslash gives a single
            // separator before the file name.
            return GetLibraryResourcesFullyQualifiedPath() + "\\MeContactCard.xml";
        }
        #endregion

        #region IPTC
        /// <summary>
        /// Returns names and descriptions interleaved, as they are stored.
        /// </summary>
        public static List<String> GetIntellectualGenreList()
        {
            // ToList makes a new list, so callers can change it without altering the stored array.
            // Its count is twice the number of genres.
            return IntellectualGenere.ToList<string>();
        }

        /// <summary>
        /// Many cultures share a region (for example en-US and es-US), so codes are de-duplicated
        /// and then sorted alphabetically.
        /// </summary>
        public static List<String> GetCountryCodeList()
        {
            // Distinct keeps the first occurrence of each code, and Sort then orders the codes
            // using the current culture's string comparison.
            var regions = new List<string>();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                // RegionInfo is built from each specific culture's name, so en-US and es-US both
                // yield "US".
                regions.Add(new RegionInfo(culture.Name).TwoLetterISORegionName);
            }

            var codes = regions.Distinct().ToList();
            codes.Sort();
            return codes;
        }
        #endregion

        /// <summary>
        /// Maps the stored output-format index to a format: 0 Jpg, 1 Png, 2 Tiff, 3 Bmp, 4 Psd. Any
        /// other stored value falls back to Jpg, so the order must match the choices shown in the
        /// settings UI.
        /// </summary>
        public static ImageMagick.MagickFormat GetOutputImageFileFormat()
        {
            MagickFormat oif;
            // The stored setting is an int, so each case casts an OutputImageFormat.Formats value
            // to compare against it.
            switch (Properties.iWatermarkProWinApp.Default.outputImageFormat)
            {
                case (int)OutputImageFormat.Formats.JPEG:
                    oif = MagickFormat.Jpg;
                    break;
                case (int)OutputImageFormat.Formats.PNG:
                    oif = MagickFormat.Png;
                    break;
                case (int)OutputImageFormat.Formats.TIFF:
                    oif = MagickFormat.Tiff;
                    break;
                case (int)OutputImageFormat.Formats.BMP:
                    oif = MagickFormat.Bmp;
                    break;
                case (int)OutputImageFormat.Formats.PSD:
                    oif = MagickFormat.Psd;
                    break;
                default:
                    oif = MagickFormat.Jpg;
                    break;
            }
            return oif;
        }

        public static BitmapCodecInfo GetEncoder(BitmapSource source)
        {
            // The source argument is not read, and null is returned on every call.
            return null;
        }


        #region Utility

        public static string SourceImagesExtensionFilter
        {
            // Narrower than SupportedSourceImagesExtensions: it leaves out .jpe, .heic, .webp and
            // every RAW type.
            get { return "*.jpg|*.jpeg|*.png|*.tif|*.tiff|*.bmp|*.gif|*.psd"; }
        }

        #region new Version 3+ Additions
        /// <summary>
        /// Builds a new array on every call, standard types first and RAW types appended after
        /// them, so callers can change the result without touching the stored lists. With the
        /// current lists the length is 11 + 11 = 22.
        /// </summary>
        public static string[] SupportedSourceImagesExtensions
        {
            get
            {
                // The length is the sum of both arrays, so copying the second array at the end of
                // the first fills every slot exactly.
                string[] destinationArray = new string[_supportedSourceImagesExtensions.Length + _supportedSourceRAWImagesExtensions.Length];
                _supportedSourceImagesExtensions.CopyTo(destinationArray, 0);
                _supportedSourceRAWImagesExtensions.CopyTo(destinationArray, _supportedSourceImagesExtensions.Length);
                return destinationArray;
            }

        }
        #endregion

        public static string ChooseImageFilter
        {
            // A file-dialog filter alternates description and pattern across '|', and ';'
            // separates the patterns inside one entry. All Files comes first, so it is the entry
            // shown when the dialog's filter index is 1.
            get { return "All Files (*.*)|*.*|JPG Files (*.jpg,*.jpeg,*.jpe)|*.jpg;*.jpeg;*.jpe|Tiff Files TIFF|*.tif;*.tiff|PNG Files (*.png)|*.png|GIF Files (*.gif)|*.gif|BMP Fils (*.bmp)|*.bmp|PSD Fils (*.psd)|*.psd|RAW Files (*.dng,*.nef,*.cr2,*.ORF,*.PBM,*.PEF,*.ARW,*.dcr,*.MRW)|*.dng;*.nef;*.cr2;*.ORF;*.PBM;*.PEF;*.ARW;*.dcr;*.MRW"; }
        }

        public static string ImageWatermarkExtensionFilter
        {
            // The supported entry lists five patterns, while the RAW entry repeats the RAW list
            // from ChooseImageFilter.
            get { return "Supported Files|*.bmp;*.jpg;*.gif;*.png;*.tif|Bitmap Files|*.bmp|Gif Files|*.gif|JPEG Files|*.jpg|PNG Files|*.png|TIFF Files|*.tif|RAW Files (*.dng,*.nef,*.cr2,*.ORF,*.PBM,*.PEF,*.ARW,*.dcr,*.MRW)|*.dng;*.nef;*.cr2;*.ORF;*.PBM;*.PEF;*.ARW;*.dcr;*.MRW"; }
        }

        public static string ImageWatermarkDefaultExternsion
        {
            // Has no dot, while ImageDefaultExtensionFilter below is a "*." wildcard for the same
            // type.
            get { return "bmp"; }
        }

        public static string ImageDefaultExtensionFilter
        {
            get { return "*.bmp"; }
        }

        public static string ResourceImageExtensionFilter
        {
            get { return "*.png"; }
        }


        public static string WaterMarkImagesExtensions
        {
            // Four dotted extensions joined by '|'. This is not a file-dialog filter, because
            // there is no description part.
            get { return ".jpg|.jpeg|.png|.bmp"; }
        }
        #region Version 3+ New Version for Watermarks in IWK4

        public static string IWKFileExtension
        {
            // Built from the no-dot property, so the two forms cannot drift apart.
            get { return "." + IWKFileExtensionWithOutDot; }
        }

        public static string IWKFileExtensionWithOutDot
        {
            get { return "iwk4"; }
        }

        public static string IWMKMetaSetExtension
        {
            // Same pattern as IWKFileExtension, with the dot added to the no-dot form.
            get { return "." + IWMKMetaSetExtensionWithoutDot; }
        }

        public static string IWMKMetaSetExtensionWithoutDot
        {
            get { return "iwmkMetaSet"; }
        }
        #endregion

        /// <summary>
        /// The extension is compared in lower case. Any extension not listed, or no extension at
        /// all, falls through to Orf, as does any exception.
        /// </summary>
        public static ImageMagick.MagickFormat GetImageFormat(string imagePath)
        {
            try
            {
                // GetExtension returns an empty string for a path with no extension, which falls
                // through to Orf. A null path gives null, so ToLower throws, and the catch returns
                // Orf after logging.
                string ext = System.IO.Path.GetExtension(imagePath).ToLower();
                // For example, "a.JPEG" is lowered to ".jpeg" and gives Jpg, while ".jpe", ".bmp"
                // and ".psd" all reach the final else and give Orf.
                if (ext == ".jpg" || ext == ".jpeg")
                    return MagickFormat.Jpg;
                else if (ext == ".png")
                    return MagickFormat.Png;
                else if (ext == ".gif")
                    return MagickFormat.Gif;
                else if (ext == ".tiff" || ext == ".tif")
                    return MagickFormat.Tiff;
                else
                    return MagickFormat.Orf;
            }
            catch (Exception ex)
            {
                // Logged under the editor category, and the Orf result is returned below.
                LogManager.GetInstance().GoLogMessage("Cannot get image format from file : " + imagePath + " Error details are " + ex.Message, pLogStatus.WRITE_EDITOR_LOG, true);
                return MagickFormat.Orf;
            }
        }
        #endregion

        #region initialize
        /// <summary>
        /// True whenever the stored product name or the stored build timestamp differs from the
        /// running build, so every new build counts as a first run again.
        /// </summary>
        public static bool IsThisFirstRun()
        {
            // The || stops early, so the build timestamp is read from disk only when the stored
            // product name matches. Each read opens the assembly file again.
            return (Properties.iWatermarkProWinApp.Default.FirstRunVersion != AssemblyData.Product || Properties.iWatermarkProWinApp.Default.FirstRunDateTime != RetrieveApplicationBuildTimestamp());
        }

        /// <summary>
        /// Records the current product and build timestamp so that IsThisFirstRun becomes false
        /// until the next build, then saves settings at once.
        /// </summary>
        private static void FirstRunSettingsDone()
        {
            // Both values are written before the single Save, so they are stored together.
            Properties.iWatermarkProWinApp.Default.FirstRunVersion = iWatermarkProWinApp.Models.AssemblyData.Product;
            Properties.iWatermarkProWinApp.Default.FirstRunDateTime = RetrieveApplicationBuildTimestamp();
            // Save persists user settings at once, so a crash later in startup does not undo the
            // first-run record.
            Properties.iWatermarkProWinApp.Default.Save();

        }



        /// <summary>
        /// Unpacks the bundled colour-profile archive into the library root. Failures are logged
        /// and reported as false rather than thrown.
        /// </summary>
        public static bool ExtractColorProfileFiles()
        {
            try
            {
                // The destination passed is the library root, not getiWatermarkProColorDirectory.
                // If the archive is missing, the exception is caught below and the method returns
                // false.
                ZipUtil.Extract(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Contents", getiWatermarkProColorZipDirectory()), GetLibraryResourcesFullyQualifiedPath());
            }
            catch (Exception ex)
            {
                // The message and the exception text are joined with no separator between them.
                LogManager.GetInstance().GoLogMessage("Failed to extract ColorProfile files" + ex.Message, pLogStatus.WRITE_WRITEFILE_LOG, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes the library from the bundled archive. If deleting the Text folder throws,
        /// extraction is skipped and false is returned after logging.
        /// </summary>
        public static bool ExtractLibraryFiles()
        {
            try
            {
                var source = GetLibraryRerourcesZIPArchiveFullyQualifiedPath();
                // The Text folder is removed before extraction so that text files dropped from the
                // bundled archive do not linger from an earlier run.
                var destination = GetLibraryResourcesFullyQualifiedPath() + @"\Text";
                if (Directory.Exists(destination))
                {
                    // A recursive delete removes every file and subfolder of Text.
                    Directory.Delete(destination, true);
                }
                // Extraction runs into the same root whose Text folder was just removed.
                ZipUtil.Extract(source, GetLibraryResourcesFullyQualifiedPath());
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Failed to extract Library files from '" + GetLibraryRerourcesZIPArchiveFullyQualifiedPath() + "' in to '" + GetLibraryResourcesFullyQualifiedPath() + "'. Error details: " + ex.Message, pLogStatus.WRITE_WRITEFILE_LOG, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// force defaults to true, so a call with no argument always re-extracts. With force false,
        /// extraction happens only on a first run or when the watermarks folder is missing.
        /// </summary>
        public static bool ExtractDemoWatermarks(bool force = true)
        {
            // With force true, the || stops early, so IsThisFirstRun is not evaluated and the
            // build timestamp is not read.
            if (force || IsThisFirstRun() || !System.IO.Directory.Exists(GetWatermarksFolderFullyQualifiedPath()))
            {
                try
                {
                    // FirstRunSettingsDone runs after a forced extraction as well, so a forced run
                    // also records the current build.
                    ZipUtil.Extract(GetDemoWatermarksZipFileFullyQualifiedPath(), GetWatermarksFolderFullyQualifiedPath());
                    // First-run state is recorded only after a successful extraction, so a failed
                    // extraction is retried on the next start.
                    FirstRunSettingsDone();
                }
                catch (Exception ex)
                {
                    LogManager.GetInstance().GoLogMessage("Failed to extract Demo Watermarks in '" + GetWatermarksFolderFullyQualifiedPath() + "'. Error details: " + ex.Message, pLogStatus.WRITE_WRITEFILE_LOG, true);
                    // Returns false with first-run state unchanged, so IsThisFirstRun stays true
                    // for the next call.
                    return false;
                }
            }
            // True also when no extraction was needed.
            return true;
        }

        #endregion

        #region name watermarks
        /// <summary>
        /// The leading backslash lets the result be appended directly to a folder path. For
        /// example, 3 gives "\\3imageshadow".
        /// </summary>
        public static string GetImageShadowName(int count)
        {
            // The count is written in the invariant form ToString gives for an int, so a negative
            // count gives "\\-1imageshadow".
            return @"\" + count.ToString() + "imageshadow";
        }

        public static string GetTextShadowName(int count)
        {
            // The text counterpart of GetImageShadowName; for example, 3 gives "\\3textshadow".
            return @"\" + count.ToString() + "textshadow";
        }
        #endregion

        #region get files by extensions
        /// <summary>
        /// Searches only the top directory. Matching ignores case, and extensions must include the
        /// dot (".jpg"), because FileInfo.Extension does.
        /// </summary>
        public static IEnumerable<FileInfo> GetFilesByExtensions(DirectoryInfo dirInfo, params string[] extensions)
        {
            // Passing no extensions makes the set empty, so nothing matches. Duplicate extensions
            // that differ only in case collapse into one entry.
            var allowedExtensions = new HashSet<string>(extensions, StringComparer.OrdinalIgnoreCase);
            // Where runs as the caller enumerates, so files are listed only when the result is
            // read.
            return dirInfo.EnumerateFiles().Where(f => allowedExtensions.Contains(f.Extension));
        }
        #endregion

        #region Save Color Dialog Custom Colors
        /// <summary>
        /// Each value is followed by '|', so [255, 0] is stored as "255|0|". An empty array stores
        /// an empty string.
        /// </summary>
        public static void SaveCustomColorsForColorDialog(int[] customColors)
        {
             // A null array throws when the foreach starts.
             String colors = string.Empty;

            foreach (int c in customColors)
            {
                // Each value is written with int.ToString, and negative colour values keep their
                // minus sign, which TryParse reads back.
                colors = String.Concat(colors,c.ToString() + "|");
            }
            Properties.iWatermarkProWinApp.Default.ColorDialogCustomColors = colors;
            // Written to the settings at once, like the first-run values.
            Properties.iWatermarkProWinApp.Default.Save();
        }

        /// <summary>
        /// The colour dialog uses 16 custom-colour slots. Extra stored entries are ignored, missing
        /// ones stay 0, and the empty piece after the trailing '|' fails to parse and leaves its
        /// slot at 0. For example, "255|0|" gives [255, 0, 0, ...].
        /// </summary>
        public static int[] GetCustomColorsForColorDialog()
        {
            // Splitting "255|0|" gives three pieces: "255", "0" and an empty string.
            string[] ccs = Properties.iWatermarkProWinApp.Default.ColorDialogCustomColors.Split('|');

            int[] customColors = new int[16];
            // The loop stops at whichever is shorter, the stored pieces or the 16 slots.
            for (int i = 0; i < Math.Min(ccs.Count(), customColors.Count()); i++)
            {
                int clr;
                // A piece that does not parse, such as an empty one, is skipped and its slot stays
                // 0.
                if(Int32.TryParse(ccs[i], out clr))
                {
                    customColors[i] = clr;
                }
            }
            return customColors;
        }
        #endregion

        #region Photonotary
        /// <summary>
        /// Each call creates a new folder stamped with the time to the second, under
        /// temp\\Photonotary. An empty string is returned if creation throws IOException; other
        /// exceptions propagate.
        /// </summary>
        public static string GetPhotonotaryFolderFullyQualifiedPath()
        {
            // Path.Combine gets a single argument here, so the path is plain concatenation of the
            // temp folder, "\\Photonotary\\" and a fourteen-digit yyyyMMddHHmmss stamp in local
            // time.
            string photonotaryFolderPath = Path.Combine(GetPathInUserLocalDataDirectory(TempFolderName) +
                                                       "\\Photonotary\\"
                                                       + DateTime.Now.ToString("yyyyMMddHHmmss"));
            try
            {
                // CreateDirectory does nothing when the folder already exists, so two calls within
                // the same second return the same folder.
                Directory.CreateDirectory(photonotaryFolderPath);
            }
            catch (System.IO.IOException ex)
            {
                LogManager.GetInstance().GoLogMessage("Error Creating Temporary Directory for Photonotary. Error details:" + ex.Message, pLogStatus.WRITE_GENERAL_LOG, true);
                return string.Empty;
            }
            return photonotaryFolderPath;
        }

        public static bool DeleteUploadedPhotonotaryImage(string _path)
        {
            try
            {
                // File.Delete does not throw for a missing file. Only IOException is caught; other
                // exceptions, such as UnauthorizedAccessException, reach the caller.
                File.Delete(_path);
            }
            catch (IOException ex)
            {
                LogManager.GetInstance().GoLogMessage("Error Deleting Uploaded Photonotary Image. Error details:" + ex.Message, pLogStatus.WRITE_GENERAL_LOG, true);
                return false;
            }
            // Once the last file is gone, the per-upload folder is removed too. Delete is
            // non-recursive, so it is skipped while anything remains.
            if (Directory.GetFiles(Directory.GetParent(_path).ToString()).Length == 0)
            {
                // The non-recursive delete is reached only when no files remain. It still throws
                // if a subfolder remains, since only files are counted.
                Directory.Delete(Directory.GetParent(_path).ToString(), false);
            }
            return true;
        }

        /// <summary>
        /// Instance method; reports any failure during recursive deletion as false instead of
        /// throwing.
        /// </summary>
        bool DeletePhotonotaryOutputFolder(string _path)
        {
            try
            {
                // Because these are instance members, they need a globalDefines object to be
                // called.
                DeleteDirectory(_path);
            }
            catch
            {
                // The bare catch turns every exception, including one from a missing folder, into
                // false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Attributes are reset to Normal first so that read-only files can be deleted. Subfolders
        /// are emptied depth-first, then the now-empty folder is removed non-recursively.
        /// </summary>
        void DeleteDirectory(string target_dir)
        {
            // Both lists are read before anything is deleted, so each loop works on a fixed
            // snapshot.
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                // Resetting to Normal clears the read-only attribute, which would otherwise make
                // File.Delete throw.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                // Recursion goes depth-first, so each subfolder is empty by the time its own
                // non-recursive delete runs.
                DeleteDirectory(dir);
            }

            // The final delete is non-recursive. It succeeds only because both loops above have
            // emptied the folder first.
            Directory.Delete(target_dir, false);
        }
        #endregion
        #endregion


    }
}
