/*
 * Holds static state shared across the app's main partial class, together with static helpers that
 * work on it. Two overloads grow an image's pixel height by a percentage derived from a vertical
 * offset. They return the input unchanged when extension is off, when nothing is to be added, or
 * on an error. Other helpers find the previewed source file, save a watermark model and clear the
 * unsaved-changes flag, and write current output options to a text file, one value per line.
 * Colour profiles are gathered from several directories into the three global lists in
 * globalDefines and deduplicated by name. The editor image can be passed through ImageMagick
 * colour-profile adjustment when the user setting asks for it.
 */
using iWatermarkProWinApp;
using iWatermarkPro.Core;
using iWatermarkPro.Stegomark;
using iWatermarkProRegisteration;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Properties;
using iWatermarkProWinApp.ViewModels;
using ImageMagick;
using Microsoft.Win32;
using Prism.Events;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace iWatermarkProWinApp
{
    public partial class iWatermarkPro
    {
        private static readonly IEventAggregator _eventAgreegator = EventAggregatorManager.Get();
        private static SubscriptionToken _filterPropertyChangeEventToken = null;
        private static SubscriptionToken _filterEnableDisableEventToken = null;
        public static readonly System.Resources.ResourceManager gResx = globalDefines.gResx;
        /// <summary>
        /// Cleared by SaveWatermark once the exporter returns.
        /// </summary>
        public static bool _unSavedChanges = false;
        public static int _processImageCount = 0;
        public static double _processImageTime = 0;
        /// <summary>
        /// Initial count 1, so at most one caller holds it at a time between Wait and Release.
        /// </summary>
        private static readonly SemaphoreSlim globalLock = new SemaphoreSlim(1);
        public static CancellationTokenSource tokenSource = null;
        public static ObservableCollection<IWatermarkBaseModel> AllWatermarks = new ObservableCollection<IWatermarkBaseModel>();

        /// Working on watermarks
        private static TextWatermark _textWatermark = null;
        private static GraphicsWatermark _graphicsWatermark = null;
        private static ArcTextWatermark _arcTextWatermark = null;
        private static BannerWatermark _bannerWatermark = null;
        private static QRCodeWatermark _qrCodeWatermark = null;
        private static LinesWatermark _linesWatermark = null;
        private static StegoMarkWatermark _stegomarkWatermark = null;
        /// <summary>
        /// Only a negative offset adds height; zero or a positive value yields no extension, and
        /// the same image object is returned. The added rows come from CopyToCanvas with the larger
        /// height and the original DPI. Any exception also returns the input.
        /// </summary>
        public static BitmapSource ExtendProcessingImagebyHeightNew(BitmapSource underProcessImage, int yOffset)
        {
            if (iWatermarkPro.PersistentProps.checkBoxAllowExtendImage == false) return underProcessImage;
            try
            {
                BitmapSource returnedImage = underProcessImage;
                float yAbsoluteOffset = 0;
                // yOffset + yOffset * -2 equals -yOffset; for example, -10 becomes 10.
                yAbsoluteOffset = yOffset + yOffset * -2;
                // The percentage is of the current pixel height. For example, a 600 px image with
                // yAbsoluteOffset 10 gives 60 px.
                int imageHeightoffset = (int)(((double)underProcessImage.PixelHeight) * ((yAbsoluteOffset) / 100f));
                BitmapSource _resultImage = null;
                if (imageHeightoffset > 0)
                {
                    _resultImage = returnedImage.CopyToCanvas(returnedImage.PixelHeight + imageHeightoffset, returnedImage.DpiX, returnedImage.DpiY);
                }
                if (_resultImage == null) return (underProcessImage);
                else return (_resultImage);
            }
            catch
            {
                return (underProcessImage);
            }
        }

        /// <summary>
        /// Float variant that also pads for a drop shadow and rotation, with a minimum of 7 rows
        /// when the percentage comes to zero. Negative results, such as those from a positive
        /// yOffset, skip extension and return the input.
        /// </summary>
        public static BitmapSource ExtendProcessingImagebyHeightNew(BitmapSource underProcessImage, float yOffset, int shodowOffset, int rotation, int shodowAngle)
        {
            if (iWatermarkPro.PersistentProps.checkBoxAllowExtendImage == false) return underProcessImage;
            try
            {
                BitmapSource returnedImage = underProcessImage;
                float yAbsoluteOffset = 0;
                // Casting to int first truncates toward zero, so -5.8 is sized as -5, while the
                // check against -1 below still uses the float.
                yAbsoluteOffset = (int)yOffset + (int)yOffset * -2;
                int imageHeightoffset = (int)(((double)underProcessImage.PixelHeight) * ((yAbsoluteOffset) / 100f));
                BitmapSource _resultImage = null;
                int prevWaterMarkoffset = 0;
                // For offsets below -1, the percentage rows are recorded as already covered and
                // subtracted below. For example, yOffset -5 on 600 px gives 30 and prev 30, so
                // with no shadow padding nothing is added.
                if (yOffset < -1) prevWaterMarkoffset = imageHeightoffset;
                // A zero result still pads; for example, yOffset 0 gives prev 0 and an image of
                // PixelHeight + 7.
                if (imageHeightoffset == 0) imageHeightoffset = 7;
                // Shadow padding applies only for angles strictly between 80 and 270 with a
                // positive shadow offset, and adds shadowOffset - 10 plus any positive rotation.
                // With yOffset -5 on 600 px, angle 135, shadow 20 and rotation 15 give 30 + 10 +
                // 15 = 55; less the recorded 30, that adds 25 rows for a 625 px result.
                if ((shodowAngle > 80 && shodowAngle < 270) && shodowOffset > 0)
                {
                    if (shodowOffset > 0) imageHeightoffset = imageHeightoffset + shodowOffset - 10;
                    if (rotation > 0 && shodowOffset > 0) imageHeightoffset = imageHeightoffset + rotation;
                    if (rotation == 0 && shodowOffset == 0) imageHeightoffset = imageHeightoffset + 5;
                }
                if (imageHeightoffset > 0 && imageHeightoffset > prevWaterMarkoffset)
                {
                    imageHeightoffset -= prevWaterMarkoffset;
                    _resultImage = returnedImage.CopyToCanvas(returnedImage.PixelHeight + imageHeightoffset, returnedImage.DpiX, returnedImage.DpiY);
                }
                if (_resultImage == null) return (underProcessImage);
                else return (_resultImage);
            }
            catch
            {
                return (underProcessImage);
            }
        }

        public static string GetSelectedSourceImageFilePath()
        {
            if (MainWindow._sourceImageFilesList.Count > 0)
            {
                // An empty list returns null. In a non-empty list one item must have
                // IsPreviwerImage set; otherwise FirstOrDefault yields null and reading its path
                // throws.
                return (MainWindow._sourceImageFilesList.Where(srImage => srImage.IsPreviwerImage == true).FirstOrDefault().ImageFullyQualifiedPath);
            }
            return (null);
        }
        /// <summary>
        /// The flag is cleared only after SaveInFile returns, so an exception from the exporter
        /// leaves it set.
        /// </summary>
        public static void SaveWatermark(IWatermarkBaseModel model)
        {
            IWKExporter wKExporter = new IWKExporter();
            wKExporter.SaveInFile(model, null);
            iWatermarkPro._unSavedChanges = false;
        }
        /// <summary>
        /// Overwrites currentSettings.txt in the text folder with eight lines in a fixed order:
        /// filter flag, resize flag, width, height, output folder, copy-metadata flag, remove-GPS
        /// flag and file-name pattern. A line's position is its only key, so adding or reordering
        /// lines changes the format.
        /// </summary>
        public static void SaveSettingsforShellExtension()
        {
            try
            {
                using (StreamWriter setingsFile = new StreamWriter(Path.Combine(globalDefines.GetTextFolderFullyQualifiedPath(), "currentSettings.txt")))
                {
                    setingsFile.WriteLine(PersistentProps.IsFilterOnImageFilesEnabled.ToString());
                    setingsFile.WriteLine(PersistentProps.IsResizeImagesEnabled.ToString());
                    setingsFile.WriteLine(PersistentProps.ResizeImageWithinWidth.ToString());
                    setingsFile.WriteLine(PersistentProps.ResizeImageWithinHeight.ToString());
                    // In automatic mode the resolved automatic folder is written instead of
                    // outputFolderPath, so the line holds the folder actually in use.
                    if (PersistentProps.IsOutputAutomatic)
                    {
                        setingsFile.WriteLine(globalDefines.GetAutomaticOutputFolderFullyQualifiedPath());
                    }
                    else
                    {
                        setingsFile.WriteLine(PersistentProps.outputFolderPath);
                    }
                    // Booleans are written as True or False.
                    setingsFile.WriteLine(PersistentProps.IsCopyMetadataFromInputtoOutputFiles);
                    setingsFile.WriteLine(PersistentProps.IsRemoveGPSData);
                    if (PersistentProps.IsRenameImagesEnabled)
                    {
                        setingsFile.WriteLine(PersistentProps.FileNamePattern);
                    }
                    else
                    {
                        // A fixed pattern is written when renaming is off, so the eighth line is
                        // present in both cases.
                        setingsFile.WriteLine("[InputFileName].[FileExt]");
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged under General and otherwise ignored.
                LogManager.GetInstance().GoLogMessage("Error saving shell extension settings in file: currentSettings.txt'. Detail of error is:\n" + e.Message, (int)logCategory.General);
            }
        }
        // load all color profiles for use in different parts of the app
        public static void loadColorProfiles()
        {
            // The first GetProfiles call for each colour space replaces the global list and later
            // calls append to it. Directories are read in the order system, then the three others,
            // and earlier entries win during deduplication.
            try
            {
                ColorProfile colorProfiles = new ColorProfile();
                globalDefines._profilesRGB = colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_RGB, colorProfiles._systemColorDirectory);
                globalDefines._profilesCMYK = colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_CMYK, colorProfiles._systemColorDirectory);
                globalDefines._profilesGRAY = colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_GRAY, colorProfiles._systemColorDirectory);

                globalDefines._profilesRGB.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_RGB, colorProfiles._nikonColorDirectory));
                globalDefines._profilesCMYK.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_CMYK, colorProfiles._nikonColorDirectory));
                globalDefines._profilesGRAY.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_GRAY, colorProfiles._nikonColorDirectory));

                globalDefines._profilesRGB.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_RGB, colorProfiles._canonColorDirectory));
                globalDefines._profilesCMYK.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_CMYK, colorProfiles._canonColorDirectory));
                globalDefines._profilesGRAY.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_GRAY, colorProfiles._canonColorDirectory));

                globalDefines._profilesRGB.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_RGB, colorProfiles._iWatermarkProColorDirectory));
                globalDefines._profilesCMYK.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_CMYK, colorProfiles._iWatermarkProColorDirectory));
                globalDefines._profilesGRAY.AddRange(colorProfiles.GetProfiles(ColorProfile.ColorSpaces.SPACE_GRAY, colorProfiles._iWatermarkProColorDirectory));

                // Deduplication runs last, so an exception above leaves the globals partly filled
                // and with duplicates, and the error goes only to the console.
                globalDefines._profilesRGB = removeDuplicateProfiles(globalDefines._profilesRGB);
                globalDefines._profilesCMYK = removeDuplicateProfiles(globalDefines._profilesCMYK);
                globalDefines._profilesGRAY = removeDuplicateProfiles(globalDefines._profilesGRAY);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error " + e.Message);
            }
        }
        /// <summary>
        /// Keeps the first profile with each Name, in input order, using case-sensitive string
        /// equality; for example, names A, B, A, C give A, B, C. Each item is checked against all
        /// earlier ones, so the cost grows with the square of the count. An empty list returns an
        /// empty list.
        /// </summary>
        private static List<ICSProfile> removeDuplicateProfiles(List<ICSProfile> colorProfiles)
        {
            List<ICSProfile> returnedColorProfiles = new List<ICSProfile>();
            for (int i = 0; i < colorProfiles.Count; i++)
            {
                bool duplicateFound = false;
                for (int j = 0; j < i; j++)
                {
                    if (colorProfiles[j].Name == colorProfiles[i].Name)
                    {
                        duplicateFound = true;
                        break;
                    }
                }
                if (duplicateFound == false)
                {
                    returnedColorProfiles.Add(colorProfiles[i]);
                }
            }
            return (returnedColorProfiles);
        }
        /// <summary>
        /// When the setting is on, the bitmap goes to ImageMagick, through colorProfileAdjustments
        /// with the two profile flags, and back as a JPEG-encoded BitmapImage; JPEG carries no
        /// alpha, so transparency is not kept. When the setting is off, or on any error (logged
        /// under General), the input object is returned as is.
        /// </summary>
        public static BitmapSource SetColorProfileToEditorImage(BitmapSource bitmapSource)
        {
            try
            {
                if (iWatermarkPro.PersistentProps.IsApplyColorProfileToEditor == true)
                {
                    Stream outImageStream = new MemoryStream();
                    MagickImage underProcessMagickImage = new MagickImage(bitmapSource.ToByteArray());
                    underProcessMagickImage = iWatermarkPro.mainViewModel.MainImageReader.ColorSpaceConverter.colorProfileAdjustments(underProcessMagickImage, iWatermarkPro.PersistentProps.IsAddNonDefinedProfile, iWatermarkPro.PersistentProps.IsAddDefinedProfile);
                    underProcessMagickImage.Write(outImageStream, MagickFormat.Jpeg);
                    BitmapImage returnedImage = new BitmapImage();
                    returnedImage.BeginInit();
                    // OnLoad decodes the whole stream during EndInit, so the image does not depend
                    // on the stream afterwards.
                    returnedImage.CacheOption = BitmapCacheOption.OnLoad;
                    // Write leaves the stream at its end; rewinding lets the decoder read from the
                    // start.
                    outImageStream.Position = 0;
                    returnedImage.StreamSource = outImageStream;
                    returnedImage.EndInit();
                    return (returnedImage);
                }
                else
                {
                    return (bitmapSource);
                }
            }
            catch (Exception loadException)
            {
                LogManager.GetInstance().GoLogMessage(loadException.Message, (int)logCategory.General);
                return (bitmapSource);
            }
        }
        public static void ApplyColorProfileToEditorImage()
        {
            // LastOrDefault gives null when no watermark is selected.
            iWatermarkPro.ShowWatermarkInEditor(SelectedWatermarks.LastOrDefault(), PersistentProps.ApplyWatermarkInEditor);
        }
    }
}
