using ImageMagick;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Iptc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Size = System.Windows.Size;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// File and image helpers of the watermarking run: output names and folders, backups,
    /// thumbnails, resizing and the input keyword filter.
    /// </summary>
    public static class utilFileIOAndImage
    {
        private static Properties.iWatermarkProWinApp PersistentProps
        {
            get { return Properties.iWatermarkProWinApp.Default; }
        }

        /// <summary>
        /// Expands one tag of the rename pattern (globalDefines.defaultRenameTags) for the image
        /// being named. Date and time tags describe the source file's last modification; any
        /// other text, such as "-" or ".", stands for itself.
        /// </summary>
        public static string ReturnValueBasedOnString(string tag, string fileName, int index, int total, string sourcePath,
            string prefix, string suffix, string extension, bool lowerCaseExt, string cameraModel, string dpi)
        {
            DateTime modified = File.GetLastWriteTime(sourcePath);
            switch (tag)
            {
                // index counts the images already named in this run, so the first one gets the
                // counter start.
                case "Counter": return (PersistentProps.CounterStart + index).ToString();
                case "ModDate": return modified.ToString("yyyy-MM-dd");
                case "ModTime": return modified.ToString("HH-mm-ss");
                case "Year": return modified.ToString("yyyy");
                case "Month": return modified.ToString("MMMM", CultureInfo.InvariantCulture);
                case "MonthNo": return modified.ToString("MM");
                case "MonthAbr": return modified.ToString("MMM", CultureInfo.InvariantCulture);
                case "Day": return modified.ToString("dd");
                case "Hour": return modified.ToString("HH");
                case "Min": return modified.ToString("mm");
                case "DPI": return dpi;
                case "Model": return globalDefines.GetValidFileName(cameraModel);
                case "Prefix": return prefix;
                case "Suffix": return suffix;
                case "File_Name": return Path.GetFileNameWithoutExtension(fileName);
                // MakeOutputFileName appends the extension after the whole name.
                case "FileExt": return string.Empty;
                case "Space": return " ";
                default: return tag;
            }
        }

        /// <summary>
        /// The sub-folder, relative to the output folder, that the chosen folder structure gives
        /// this image; empty for the flat structure. The date-and-time structures are built by
        /// the caller.
        /// </summary>
        public static string GetOutputFolder(DragDropImageInfo imageInfo, int outputTo, int outputStructure, int outputRootLength,
            string watermarkName, int folderStructure, string model, string make, string lensModel)
        {
            string imagePath = imageInfo.ImageFullyQualifiedPath;
            switch ((OutputFolderStructure.Structures)folderStructure)
            {
                case OutputFolderStructure.Structures.portraitLanscape:
                    var size = GetImageDimensions(imagePath);
                    return size.Height > size.Width ? "Portrait" : "Landscape";
                case OutputFolderStructure.Structures.modificationDate:
                    return File.GetLastWriteTime(imagePath).ToString("yyyy-MM-dd");
                case OutputFolderStructure.Structures.creationDate:
                    return File.GetCreationTime(imagePath).ToString("yyyy-MM");
                case OutputFolderStructure.Structures.cameraMake:
                    return globalDefines.GetValidFileName(make);
                case OutputFolderStructure.Structures.cameraModel:
                    return globalDefines.GetValidFileName(model);
                case OutputFolderStructure.Structures.lensModel:
                    return globalDefines.GetValidFileName(lensModel);
                case OutputFolderStructure.Structures.todayDate:
                    return DateTime.Now.ToString("yyyy-MM-dd");
                case OutputFolderStructure.Structures.watermarkName:
                    return globalDefines.GetValidFileName(watermarkName);
                case OutputFolderStructure.Structures.mirrorInput:
                    // The folders between the dropped folder and the image. A file straight in the
                    // dropped folder, or one handed on by itself as one-by-one does, goes to the
                    // output folder.
                    string relativeFolder = Path.GetRelativePath(imageInfo.ImageRootFolder, imageInfo.ImageFolder);
                    return relativeFolder == "." || relativeFolder.StartsWith("..") ? string.Empty : relativeFolder;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Width and height of the image as it is shown: a photo stored on its side (EXIF
        /// orientation 5 to 8) is reported upright. Only the file's header is read.
        /// </summary>
        public static System.Drawing.Size GetImageDimensions(string path)
        {
            using (var image = new MagickImage())
            {
                image.Ping(path);
                return image.Orientation >= OrientationType.LeftTop
                    ? new System.Drawing.Size((int)image.Height, (int)image.Width)
                    : new System.Drawing.Size((int)image.Width, (int)image.Height);
            }
        }

        /// <summary>
        /// Copies the input file into the run's backup folder, replacing a copy of the same name.
        /// </summary>
        public static void BackupInputFile(this string sourceFilePath, string backupFolderPath)
        {
            File.Copy(sourceFilePath, Path.Combine(backupFolderPath, Path.GetFileName(sourceFilePath)), true);
        }

        /// <summary>
        /// A thumbnail side under the minimum (15 pixels) is refused.
        /// </summary>
        public static bool ValidWidthHeightofThumb(int width, int height)
        {
            return width >= globalDefines.defaultMinWidth && height >= globalDefines.defaultMinHeight;
        }

        /// <summary>
        /// Writes the thumbnail of the watermarked image, fitted into the thumbnail size with the
        /// thumbnail quality; the format follows the extension of thumbnailFilePath.
        /// </summary>
        public static void GenerateThumbnailImage(ImageReader imageReader, BitmapSource watermarkedImage, string sourceFilePath,
            string thumbnailFilePath, bool addNonDefinedProfile, bool removeOldAddNewProfile)
        {
            var thumbnail = watermarkedImage.ResizeImageBasedOnAspectRatio(
                new Size(PersistentProps.textBoxThumbnailWidth, PersistentProps.textBoxThumbnailHeight),
                watermarkedImage.DpiX, watermarkedImage.DpiY);
            using (var image = new MagickImage(thumbnail.ToByteArray()))
            {
                image.Quality = (uint)PersistentProps.trackBarThumbnailQuality;
                imageReader.GetColorSpaceConverter()
                    .colorProfileAdjustments(image, addNonDefinedProfile, removeOldAddNewProfile)
                    .Write(thumbnailFilePath);
            }
        }

        /// <summary>
        /// The pixel size of a width x height image fitted into the box with its aspect ratio
        /// kept. A side of Int16.MaxValue leaves that side free.
        /// </summary>
        public static (int Width, int Height) FitInBox(int width, int height, double boxWidth, double boxHeight)
        {
            double scale = Math.Min(boxWidth / width, boxHeight / height);
            return ((int)Math.Round(width * scale), (int)Math.Round(height * scale));
        }

        public static BitmapSource ResizeImageBasedOnAspectRatio(this BitmapSource source, Size box, double dpiX, double dpiY)
        {
            var size = FitInBox(source.PixelWidth, source.PixelHeight, box.Width, box.Height);
            return source.ResizeImage(new Size(size.Width, size.Height), dpiX, dpiY);
        }

        /// <summary>
        /// Scales the image to exactly the given pixel size and gives it the given resolution.
        /// </summary>
        public static BitmapSource ResizeImage(this BitmapSource source, Size size, double dpiX, double dpiY)
        {
            var scaled = new TransformedBitmap(source,
                new ScaleTransform(size.Width / source.PixelWidth, size.Height / source.PixelHeight));
            return scaled.CopyToCanvas(scaled.PixelHeight, dpiX, dpiY);
        }

        /// <summary>
        /// A copy of the image, with the given resolution, at the top of a canvas pixelHeight high;
        /// rows below the image stay empty (transparent). The copy is frozen, so the run's worker
        /// threads and the UI thread can share it.
        /// </summary>
        public static BitmapSource CopyToCanvas(this BitmapSource source, int pixelHeight, double dpiX, double dpiY)
        {
            int stride = (source.PixelWidth * source.Format.BitsPerPixel + 7) / 8;
            var pixels = new byte[stride * pixelHeight];
            source.CopyPixels(pixels, stride, 0);
            var copy = BitmapSource.Create(source.PixelWidth, pixelHeight, dpiX, dpiY, source.Format,
                source.Palette, pixels, stride);
            copy.Freeze();
            return copy;
        }

        /// <summary>
        /// Passes when one of the comma-separated keywords is among the image's IPTC or Windows
        /// keywords, ignoring case and surrounding spaces. An unreadable file does not pass.
        /// </summary>
        public static bool IsKeyWordFilterTestPassedImpl(string file, string keywords)
        {
            try
            {
                var imageKeywords = new List<string>();
                foreach (var directory in ImageMetadataReader.ReadMetadata(file))
                {
                    if (directory is IptcDirectory)
                        imageKeywords.AddRange(directory.GetStringArray(IptcDirectory.TagKeywords) ?? new string[0]);
                    else if (directory is ExifIfd0Directory)
                        imageKeywords.AddRange((directory.GetDescription(ExifDirectoryBase.TagWinKeywords) ?? "").Split(';'));
                }
                return keywords.Split(',').Select(k => k.Trim()).Any(k => k.Length > 0 &&
                    imageKeywords.Any(i => string.Equals(i.Trim(), k, StringComparison.OrdinalIgnoreCase)));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The IPTC rows of the selected range switched on in the metadata panel, with a value, by
        /// their IPTC key; they are written into each output image.
        /// </summary>
        public static Dictionary<string, string> GetSelectedEXIFItemsList()
        {
            return new IPTCListContainer().IPTCList.Take(IPTCListContainer.GetRangeCount(PersistentProps.IPTCXMPMetadataRange))
                .Where(item => item.IPTCenabled && !string.IsNullOrEmpty(item.IPTCvalue))
                .ToDictionary(item => item.IPTCcoreKey, item => item.IPTCvalue);
        }

        /// <summary>
        /// The path of a file under the library folder as a watermark file stores it, e.g.
        /// "Images\logo.png".
        /// </summary>
        public static string GenerateWMKLevelRelativePath(string absolutePath)
        {
            return Path.GetRelativePath(globalDefines.GetLibrariesFolderFullyQualifiedPath(), absolutePath);
        }
    }
}
