/*
 * Builds the list of source images and manages watermark files for the iWatermarkPro partial
 * class. Paths picked in a file or folder dialog are merged with the '|'-joined path history kept
 * in PersistentProps, which is saved on each load. Every remembered path is rescanned, recursively
 * for folders, into a list of supported files. When filtering is on, that list goes through the
 * format, name/size, metadata and keyword tests into MainWindow._sourceImageFilesList, and one
 * entry is then decoded as the preview. Watermark files are read with IWKParser and written with
 * IWKExporter, and the models that are loaded, duplicated or imported go into AllWatermarks.
 * Helpers also reformat date text and put hidden stego watermarks last in the apply order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Text.Json;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.Windows.Documents;
using System.Net.NetworkInformation;
using System.Threading;

namespace iWatermarkProWinApp
{
    using iWatermarkProWinApp.Utilities;
    using iWatermarkProWinApp.ViewModels;
    using ImageMagick;
    using global::iWatermarkPro.Stegomark;
    using iWatermarkProWinApp.Models;
    using System.Text;
    using System.Globalization;
    using System.Drawing.Drawing2D;
    using Stream = System.IO.Stream;
    using System.Resources;

    public partial class iWatermarkPro
    {
        /// <summary>
        /// Lets the user pick image files, loads them together with the remembered paths, then
        /// refreshes the image-list and can-execute state and reloads the selected watermark. When
        /// filtering is on, it also shows which formats are allowed. Any exception is only logged,
        /// so the user sees no error dialog from this method.
        /// </summary>
        public static void ChooseInputFiles()
        {
            try
            {
                // With filtering on but every format flag off, no file could pass the format test.
                // JPEG is switched back on and saved before the dialog opens, so the dialog filter
                // built below has at least one format entry.
                if (PersistentProps.IsFilterOnImageFilesEnabled && (!PersistentProps.isJPEGFilterEnabled
                    && !PersistentProps.isOtherFilterEnabled && !PersistentProps.isRAWFilterEnabled
                    && !PersistentProps.isGIFFilterEnabled && !PersistentProps.isPSDFilterEnabled
                    && !PersistentProps.isPNGFilterEnabled && !PersistentProps.isTIFFFilterEnabled
                    && !PersistentProps.isHEICFilterEnabled && !PersistentProps.isWebPFilterEnabled))
                {
                    MessageBox.Show(gResx.GetString("InputImageFilter", System.Threading.Thread.CurrentThread.CurrentCulture),
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                    PersistentProps.isJPEGFilterEnabled = true;
                    PersistentProps.Save();
                }

                OpenFileDialog openFileDialog = new OpenFileDialog();
                // Each enabled format appends "description|patterns|". The trailing bar separates
                // it from the next entry, and the final "All Files" entry closes the string
                // without a bar. For example, with JPEG and PNG on the string becomes "JPG Files
                // (*.jpg,*.jpeg,*.jpe)|*.jpg;*.jpeg;*.jpe|PNG Files (*.png)|*.png|All Files
                // (*.*)|*.*".
                string filterString = "";
                if (!PersistentProps.IsFilterOnImageFilesEnabled)
                {
                    // Without filtering, the dialog uses the generic image filter from
                    // globalDefines, and no format test is applied later.
                    openFileDialog.Filter = globalDefines.ChooseImageFilter;
                }
                else
                {
                    if (PersistentProps.isJPEGFilterEnabled)
                    {
                        filterString = filterString + "JPG Files (*.jpg,*.jpeg,*.jpe)|*.jpg;*.jpeg;*.jpe" + "|";
                    }

                    if (PersistentProps.isTIFFFilterEnabled)
                    {
                        filterString = filterString + "Tiff Files TIFF|*.tif; *.tiff" + "|";
                    }

                    if (PersistentProps.isPNGFilterEnabled)
                    {
                        filterString = filterString + "PNG Files (*.png)|*.png" + "|";
                    }

                    if (PersistentProps.isGIFFilterEnabled)
                    {
                        filterString = filterString + "GIF Files (*.gif)|*.gif" + "|";
                    }

                    if (PersistentProps.isOtherFilterEnabled)
                    {
                        filterString = filterString + "BMP Files (*.bmp)|*.bmp" + "|";
                    }

                    if (PersistentProps.isPSDFilterEnabled)
                    {
                        filterString = filterString + "PSD Files (*.psd)|*.psd" + "|";
                    }

                    if (PersistentProps.isRAWFilterEnabled)
                    {
                        filterString = filterString + "RAW Files (*.dng,*.nef,*.cr2,*.ORF,*.PBM,*.PEF,*.ARW,*.dcr,*.MRW)|*.dng;*.nef;*.cr2;*.ORF;*.PBM;*.PEF;*.ARW;*.dcr;*.MRW" + "|";
                    }

                    if (PersistentProps.isHEICFilterEnabled)
                    {
                        filterString = filterString + "HEIC Files (*.heic)|*.heic" + "|";
                    }
                    if (PersistentProps.isWebPFilterEnabled)
                    {
                        filterString = filterString + "WebP Files (*.webp)|*.webp" + "|";
                    }

                    filterString = filterString + "All Files (*.*)|*.*";
                    openFileDialog.Filter = filterString;
                }
                // FilterIndex is 1-based, so the dialog opens on the first entry: the first
                // enabled format or the first entry of the generic filter. Files picked under "All
                // Files" are still checked by the extension test in LoadInputFilesFoldersImpl.
                openFileDialog.FilterIndex = 1;
                openFileDialog.Multiselect = true;
                openFileDialog.RestoreDirectory = true;

                // ShowDialog returns a nullable bool. On cancel, no new paths are loaded, but the
                // refresh calls below still run.
                if (openFileDialog.ShowDialog() == true)
                {
                    LoadInputFilesFolders(openFileDialog.FileNames);
                }

                // These run even when the dialog was cancelled, so the UI always reflects the
                // current list and selection.
                PublishChangeImageListEvents();
                PublishCanExecuteWatermarkJob();
#pragma warning disable S4275 // Getters and setters should access the expected fields
                LoadSelectedWatermark(SelectedWatermarks);
                if (PersistentProps.IsFilterOnImageFilesEnabled)
                {
                    // Shown after every pick while filtering is on, including a cancelled pick, to
                    // remind the user that some files may have been excluded.
                    MessageBox.Show(GetImageFilesFilterMessage(), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
#pragma warning restore S4275 // Getters and setters should access the expected fields
            }
            catch (Exception ex)
            {
                // The failure is written to the general log with the flag forced to true, so it is
                // logged regardless of the user's logging setting.
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        /// <summary>
        /// Folder counterpart of ChooseInputFiles. The chosen folder is passed as a single path and
        /// is expanded recursively during the load. Unlike the file picker, this method has no
        /// exception handler and shows no filter message.
        /// </summary>
        public static void ChooseInputFolder()
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The folder is stored in the path history as the folder path itself, so later
                // loads rescan it and pick up files added since.
                LoadInputFilesFolders(new string[] { dlg.SelectedPath });
            }
            PublishChangeImageListEvents();
            LoadSelectedWatermark(SelectedWatermarks);
            PublishCanExecuteWatermarkJob();
        }


        /// <summary>
        /// Rebuilds the image list from the persisted path history alone, adding no new paths.
        /// </summary>
        private static void LoadInputFilesFolders()
        {
            LoadInputFilesFolders(new string[] { });
        }

        /// <summary>
        /// Loads the input files folders.
        /// </summary>
        /// <param name="filesFolders">The files folders.</param>
        /// <returns>Number of input source images</returns>
        public static int LoadInputFilesFolders(string[] filesFolders)
        {
            // The view model is fetched from the main window's DataContext on every call. The cast
            // assumes that DataContext is a MainWindowViewModel.
            mainViewModel = (MainWindowViewModel)Application.Current.MainWindow.DataContext;
            //10-April-2019 - Lets count the unfiltered files and unfiltered folders
            int fileCount, folderCount;
            // ret is the number of images left after filtering. fileCount receives the number
            // found before filtering, and that value is what the caption below uses.
            int ret = LoadInputFilesFoldersImpl(filesFolders, out fileCount, out folderCount);
            // With no images left, the default sample image from globalDefines becomes both the
            // sample and the source preview.
            if (MainWindow._sourceImageFilesList.Count == 0)
            {
                mainViewModel.MainImageReader = new ImageReader(globalDefines.GetDefaultImageFullyQualifiedPath());
                mainViewModel.SampleImage = mainViewModel.MainImageReader
                            .LoadImage().ToBitmapSource();
                mainViewModel.SourceImage = mainViewModel.SampleImage;
            }
            else
            {
                // imageIndex is zero-based and is converted to a 1-based number here. An index of
                // -1 gives 0, and an index past the end gives a number above Count; both are reset
                // to the first image. For example, imageIndex 4 with three images gives 5 > 3, so
                // the number becomes 1 and imageIndex is stored as 0.
                int selectedImageNo = MainWindow.imageIndex + 1;
                //If index was zero or selectedImageNo is unvalid then initialize to 1; else use the existing value.
                if(selectedImageNo == 0 || selectedImageNo > MainWindow._sourceImageFilesList.Count)
                {
                    selectedImageNo = 1;
                }
                MainWindow.imageIndex = selectedImageNo - 1;
                // Matches by file name only, so the first entry in list order with the selected
                // entry's name gets the previewer flag.
                var imageInfoList = MainWindow._sourceImageFilesList.Where(srImage => srImage.ImageFileNameOnly == MainWindow._sourceImageFilesList[selectedImageNo - 1].ImageFileNameOnly);
                imageInfoList.FirstOrDefault().IsPreviwerImage = true;

                // The wait cursor covers decoding, which can be slow for RAW or large files; the
                // cursor is set back to the arrow after conversion.
                Mouse.OverrideCursor = Cursors.Wait;
                // The full path is rebuilt by joining the entry's folder and file name with a
                // backslash.
                mainViewModel.MainImageReader = new ImageReader(MainWindow._sourceImageFilesList[selectedImageNo - 1].
                    ImageFolder + "\\" + MainWindow._sourceImageFilesList[selectedImageNo - 1].ImageFileNameOnly);
                MagickImage loadedImage = mainViewModel.MainImageReader.LoadImage();
                // Before the preview bitmap is produced, a color profile is added according to the
                // two persisted profile settings.
                mainViewModel.SourceImage = mainViewModel.MainImageReader.GetColorSpaceConverter().addColorProfileToImage(loadedImage, PersistentProps.IsAddNonDefinedProfile, PersistentProps.IsAddDefinedProfile).ToBitmapSource();
                    
                Mouse.OverrideCursor = Cursors.Arrow;

                LogManager.GetInstance().GoLogMessage("Input " + MainWindow._sourceImageFilesList.Count.ToString() +
                                " images selected for processing", globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
            }

            //Set Caption with number of files and whether image filter is applied or not.
            String caption = fileCount.ToString() + " " + gResx.GetString("mfiles", System.Threading.Thread.CurrentThread.CurrentCulture) + " ";

            // The caption reports the unfiltered file count and, when filtering is on, a localized
            // note that filtering is applied.
            if (PersistentProps.IsFilterOnImageFilesEnabled)
            {
                caption += gResx.GetString("withFilteringOn", System.Threading.Thread.CurrentThread.CurrentCulture);
            }

            String caption2 = caption + ret.ToString() + gResx.GetString("imageProcess", System.Threading.Thread.CurrentThread.CurrentCulture);

            // Returns the filtered count, which equals the size of
            // MainWindow._sourceImageFilesList.
            return ret;
        }

        /// <summary>
        /// Merges new paths into the persisted history, rescans every remembered path into a fresh
        /// unfiltered list, and then copies it into the main list, through the filters when they
        /// are enabled. Both out counters start at zero.
        /// </summary>
        private static int LoadInputFilesFoldersImpl(string[] filesFolders, out int fileCount, out int folderCount)
        {
            fileCount = 0;
            folderCount = 0;
            List<string> filesFoldersUniqueList = new List<string>();

            // The history is one string with '|' between paths. It seeds the unique list, and a
            // bar is appended so new paths can be added after it. For example, history "C:\A|C:\B"
            // with new paths C:\B and C:\C seeds A and B and becomes "C:\A|C:\B|". B is already
            // present and skipped, C adds "C:\C|", and the trim leaves "C:\A|C:\B|C:\C".
            if (PersistentProps.inputFilesFoldersCollection.Length > 0)
            {
                string[] paths = PersistentProps.inputFilesFoldersCollection.Split('|');
                filesFoldersUniqueList.AddRange(paths);
                PersistentProps.inputFilesFoldersCollection += "|";
            }

            foreach (string s in filesFolders)
            {
                // List.Contains compares strings exactly, so the same path in different letter
                // case is kept twice in the history. The file loader later rejects the duplicate
                // files case-insensitively.
                if (!filesFoldersUniqueList.Contains(s))
                {
                    filesFoldersUniqueList.Add(s);
                    PersistentProps.inputFilesFoldersCollection += s + "|";
                }
            }

            // Removes the trailing bar or bars, then saves the settings, so every load persists
            // the updated history.
            PersistentProps.inputFilesFoldersCollection = PersistentProps.inputFilesFoldersCollection.TrimEnd('|');
            PersistentProps.Save();

            int fileLoaded = 0;
            List<DragDropImageInfo> unfilteredFilesList = new List<DragDropImageInfo>();
            // Each remembered path is scanned again on every call, so files removed from disk drop
            // out and files newly added to remembered folders appear.
            foreach (string dropPath in filesFoldersUniqueList)
            {
                if (IsDirectory(dropPath))
                {
                    // These running values only track progress through the loop. After the loop,
                    // fileCount is replaced by the size of the unfiltered list.
                    fileCount += LoadInputFolder(dropPath, fileCount, unfilteredFilesList, dropPath);
                    folderCount++;
                }
                else if (LoadInputFile(dropPath, unfilteredFilesList, Path.GetDirectoryName(dropPath)))
                {
                    fileLoaded++;
                }
            }

            //Assign the unfiltered Images count.
            fileCount = unfilteredFilesList.Count;
            // The main list is rebuilt from scratch, and filteredImagesCount counts the files the
            // filters rejected during this load.
            MainWindow._sourceImageFilesList.Clear();
            MainWindow.filteredImagesCount = 0;
            //Update the list of files by applying the filter
            if(PersistentProps.IsFilterOnImageFilesEnabled == true)
            {
                foreach (var imageInfo in unfilteredFilesList)
                {
                    // The && chain stops at the first failing test, so the costlier metadata
                    // decode and keyword check only run on files that passed the format and
                    // name/size tests.
                    if (IsImageFileFormatFilterTestPassed(imageInfo.ImageFullyQualifiedPath) &&
                        IsImageNameAndSizeFilterTestPassed(imageInfo.ImageFullyQualifiedPath) &&
                        IsMetadataFilterTestPassed(imageInfo.ImageFullyQualifiedPath) &&
                        IsKeyWordFilterTestPassed(imageInfo.ImageFullyQualifiedPath))
                    {
                        MainWindow._sourceImageFilesList.Add(imageInfo);
                    }
                    else
                    {
                        MainWindow.filteredImagesCount++;
                    }
                }
            }
            else
            {
                // Without filtering, every file the scan collected becomes a source image.
                foreach (var imageInfo in unfilteredFilesList)
                {
                    MainWindow._sourceImageFilesList.Add(imageInfo);
                }
            }
            return MainWindow._sourceImageFilesList.Count;
        }

        /// <summary>
        /// Compares the lowercased extension, including the dot, with the enabled-format list. A
        /// file with no extension gives an empty extension, which matches no entry and fails.
        /// </summary>
        internal static bool IsImageFileFormatFilterTestPassed(string filePath)
        {
            // Allow only the image files selected under imports filter.
            return GetSelectedImageExtensionsForFilter().Contains(Path.GetExtension(filePath).ToLower());
        }

        /// <summary>
        /// Returns true at once when filtering is off, so callers outside the load path can call
        /// this without checking the switch themselves.
        /// </summary>
        internal static bool IsImageNameAndSizeFilterTestPassed(string filePath)
        {
            bool isTestPassed = true;

            if (PersistentProps.IsFilterOnImageFilesEnabled == false)
            {
                return isTestPassed;
            }
            return IsImageNameAndSizeFilterTestPassedImpl(filePath);
        }

        /// <summary>
        /// The metadata test has its own switch, separate from the format and name/size settings.
        /// </summary>
        private static bool IsMetadataFilterTestPassed(string filePath)
        {
            if (PersistentProps.isMetadataFilterEnabled == false)
            {
                return true;
            }
            return IsMetadataFilterTestPassedImpl(filePath);
        }

        internal static bool IsKeyWordFilterTestPassed(string filePath)
        {
            if (PersistentProps.isKeywordFilterEnabled == false)
            {
                return true;
            }
            // Keyword matching against the persisted keyword text is handled by
            // utilFileIOAndImage.
            return utilFileIOAndImage.IsKeyWordFilterTestPassedImpl(filePath, 
                                        PersistentProps.keywords);
        }

        /// <summary>
        /// Entries are lowercase and start with a dot, matching the lowercased Path.GetExtension
        /// result they are compared with. The list is empty when every format flag is off.
        /// </summary>
        private static String[] GetSelectedImageExtensionsForFilter()
        {
            List<String> ext = new List<String>();
            if (PersistentProps.isJPEGFilterEnabled)
            {
                ext.Add(".jpg");
                ext.Add(".jpeg");
                ext.Add(".jpe");
            }
            if (PersistentProps.isRAWFilterEnabled)
            {
                ext.Add(".dng");
                ext.Add(".nef"); ext.Add(".cr2"); ext.Add(".orf");
                ext.Add(".pbm"); ext.Add(".pef"); ext.Add(".arw");
                ext.Add(".raf"); ext.Add(".dcr"); ext.Add(".mrw");
            }
            if (PersistentProps.isTIFFFilterEnabled)
            {
                ext.Add(".tiff"); ext.Add(".tif");
            }
            if (PersistentProps.isPNGFilterEnabled)
            {
                ext.Add(".png");
            }
            if (PersistentProps.isPSDFilterEnabled)
            {
                ext.Add(".psd");
            }
            if (PersistentProps.isGIFFilterEnabled)
            {
                ext.Add(".gif");
            }
            if (PersistentProps.isOtherFilterEnabled)
            {
                ext.Add(".bmp");
            }
            if (PersistentProps.isHEICFilterEnabled)
            {
                ext.Add(".heic");
            }
            if (PersistentProps.isWebPFilterEnabled)
            {
                ext.Add(".webp");
            }
            return ext.ToArray();
        }

        /// <summary>
        /// Builds the text shown after picking files. When all nine format flags are on, a fixed
        /// "all formats" text is returned. Otherwise, each enabled format name is appended in the
        /// fixed order JPG, TIFF, PNG, GIF, BMP, PSD, RAW, HEIC, WEBP, followed by " files" and a
        /// pointer to the filter settings.
        /// </summary>
        public static String GetImageFilesFilterMessage()
        {
            string message = string.Empty;
            if (PersistentProps.isJPEGFilterEnabled && PersistentProps.isOtherFilterEnabled && PersistentProps.isRAWFilterEnabled &&
                PersistentProps.isGIFFilterEnabled && PersistentProps.isPSDFilterEnabled && PersistentProps.isPNGFilterEnabled
                && PersistentProps.isTIFFFilterEnabled && PersistentProps.isHEICFilterEnabled && PersistentProps.isWebPFilterEnabled)
            {
                message = "All supported file formats are included" + Environment.NewLine + "Open filter settings for details";
                return message;
            }
            
            message = "Allowing ";
            if (PersistentProps.isJPEGFilterEnabled)
            {
                message += "JPG, ";
            }
            if (PersistentProps.isTIFFFilterEnabled)
            {
                message += "TIFF, ";
            }
            if (PersistentProps.isPNGFilterEnabled)
            {
                message += "PNG, ";
            }
            if (PersistentProps.isGIFFilterEnabled)
            {
                message += "GIF, ";
            }
            if (PersistentProps.isOtherFilterEnabled)
            {
                message += "BMP, ";
            }
            if (PersistentProps.isPSDFilterEnabled)
            {
                message += "PSD, ";
            }
            if (PersistentProps.isRAWFilterEnabled)
            {
                message += "RAW, ";
            }
            if (PersistentProps.isHEICFilterEnabled)
            {
                message += "HEIC ";
            }
            if (PersistentProps.isWebPFilterEnabled)
            {
                message += "WEBP ";
            }
            message += " files" + Environment.NewLine + "Open filter settings for details";
            return message;
        }

        /// <summary>
        /// Each active check can only keep the result or set it to false, so the result is the AND
        /// of the name, smaller-than and larger-than checks. A check that is switched off, or whose
        /// value is empty or 0, has no effect.
        /// </summary>
        private static bool IsImageNameAndSizeFilterTestPassedImpl(string filePath)
        {
            bool isTestPassed = true;
            //Check if the file name contains the string
            if (PersistentProps.isFileNameContains)
            {
                if (StringExtensions.IsNullOrWhiteSpace(PersistentProps.filesNameContains) == false)
                {
                    // The comparison is a case-insensitive substring test on the name without its
                    // extension. For example, with filter text "beach", the file "Beach_01.JPG"
                    // gives "beach_01", which contains "beach", so it passes.
                    isTestPassed = (System.IO.Path.GetFileNameWithoutExtension(filePath).ToLower().Contains(PersistentProps.filesNameContains.ToLower()));
                }
            }

            //Check if the file size is smaller
            if (PersistentProps.isSmallerFilesEnabled && PersistentProps.smallerFilesSize != 0)
            {
                // The size is converted to the unit chosen in the filter panel before the strict
                // comparison. For example, with the unit set to KB and a limit of 500, a
                // 600,000-byte file is about 585.9 KB, which is not below 500, so it fails.
                FileInfo file = new FileInfo(filePath);
                if (GetFileSizeInFilterPannelUnit(file.Length) < PersistentProps.smallerFilesSize)
                {
                    // Keeps whatever the earlier checks decided. This branch never turns a failed
                    // result into a pass.
                    isTestPassed = (isTestPassed) ? true : false;
                }
                else
                {
                    isTestPassed = false;
                }
            }

            //Check if the file size is larger
            if (PersistentProps.isLargerFilesEnabled && PersistentProps.largerFilesSize != 0)
            {
                // With both size checks on, a file passes only if its size lies strictly between
                // the larger-than and smaller-than limits.
                FileInfo file = new FileInfo(filePath);
                if (GetFileSizeInFilterPannelUnit(file.Length) > PersistentProps.largerFilesSize)
                {
                    isTestPassed = (isTestPassed) ? true : false;
                }
                else
                {
                    isTestPassed = false;
                }
            }

            return isTestPassed;
        }

        //Load metadata from Files and compair with the Filter metadata.
        private static bool IsMetadataFilterTestPassedImpl(string filePath)
        {
            // The format is detected by loading the file with ImageMagick, so it comes from the
            // file's content rather than its name. Any load error is logged and the file is
            // rejected.
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                BitmapDecoder decoder = null;
                BitmapSource img = null;
                MagickFormat sourceFormat = MagickFormat.Unknown;
                try
                {
                    using (var sourceImage = new MagickImage(filePath))
                    {
                        sourceFormat = sourceImage.Format;
                    }
                }
                catch (OutOfMemoryException outOfMemoryEx)
                {
                    LogManager.GetInstance().GoLogMessage("Out of memory while loading image file '" + filePath +
                        "'. Error detail is:\n\t" + outOfMemoryEx.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                    return false;
                }
                catch (Exception e)
                {
                    LogManager.GetInstance().GoLogMessage("Error occured while loading image file '" + filePath +
                        "'. Error detail is:\n\t" + e.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                    return false;
                }

                try
                {
                    // Only JPEG, TIFF, BMP and GIF get a WPF decoder. Every other format reaches
                    // the null check below and returns false, so with the metadata filter on, such
                    // files are always filtered out.
                    if (MagickFormat.Jpeg.Equals(sourceFormat))
                    {
                        decoder = new JpegBitmapDecoder(stream,
                            BitmapCreateOptions.None, BitmapCacheOption.None);
                    }
                    else if (MagickFormat.Tiff.Equals(sourceFormat))
                    {
                        decoder = new TiffBitmapDecoder(stream,
                            BitmapCreateOptions.None, BitmapCacheOption.None);
                    }
                    else if(MagickFormat.Bmp.Equals(sourceFormat))
                    {
                        decoder = new BmpBitmapDecoder(stream, BitmapCreateOptions.None, BitmapCacheOption.None);
                    }
                    else if(MagickFormat.Gif.Equals(sourceFormat))
                    {
                        decoder = new GifBitmapDecoder(stream, BitmapCreateOptions.None, BitmapCacheOption.None);
                    }

                    if (decoder == null)
                    {
                        stream.Dispose();
                        return false;
                    }
                    // Only the first frame's metadata is read. If it is not BitmapMetadata, meta
                    // is null and the property access below throws, which the catch turns into
                    // false.
                    BitmapMetadata meta = decoder.Frames[0].Metadata as BitmapMetadata;

                    //bool contains Title ?
                    if ((meta.Title != null) && PersistentProps.metadata.IndexOf(meta.Title.ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        stream.Dispose();
                        decoder = null;
                        meta = null;
                        return true;
                    }

                    //bool contains Keyword ?
                    if (meta.Keywords != null)
                    {
                        // A single keyword occurring in the filter text is enough for the file to
                        // pass; the title and the keywords are alternatives.
                        for (int k = 0; k < meta.Keywords.Count; k++)
                        {
                            if (PersistentProps.metadata.IndexOf(meta.Keywords[k].ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                stream.Dispose();
                                decoder = null;
                                meta = null;
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    // The finally block disposes the stream on every exit path, including the
                    // early returns above.
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                    decoder = null;
                    if (img != null)
                    {
                        LogManager.GetInstance().GoLogMessage("Image Dispose: #(" + img.GetHashCode().ToString() + ")", globalDefines.pLogStatus.WRITE_DEBUGINFO_LOG, PersistentProps.IsGeneralLog);
                    }
                }
            }
            // Reached when neither the title nor any keyword was found in the filter text.
            return false;
        }

        /// <summary>
        /// Converts a byte count into the panel's unit using powers of 1024. For example, 3,145,728
        /// bytes in MB gives 3.0. An unrecognised unit, or any exception, returns the plain byte
        /// count.
        /// </summary>
        private static double GetFileSizeInFilterPannelUnit(long length)
        {
            try
            {
                switch ((iWatermarkProWinApp.Models.FilterFileSize.Sizes)PersistentProps.filterFileSize)
                {
                    case iWatermarkProWinApp.Models.FilterFileSize.Sizes.Byte:
                        return length;
                    case iWatermarkProWinApp.Models.FilterFileSize.Sizes.KB:
                        return length / 1024.0;
                    case iWatermarkProWinApp.Models.FilterFileSize.Sizes.MB:
                        return length / (1024.0 * 1024.0);
                    default:
                        break;
                }
            }
            catch
            {

            }
            return length;
        }

        /// <summary>
        /// File.GetAttributes throws for a path that does not exist. That is logged and gives
        /// false, so a missing path is treated as a file and then dropped by LoadInputFile's
        /// existence check.
        /// </summary>
        private static bool IsDirectory(String path)
        {
            try
            {
                if (!String.IsNullOrEmpty(path))
                    return System.IO.File.GetAttributes(path).HasFlag(FileAttributes.Directory);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
            return false;
        }

        /// <summary>
        /// Walks a folder recursively, adding supported files to the unfiltered list. droppedPath
        /// is passed down unchanged, so every file found under a chosen folder records that
        /// top-level folder rather than its own subfolder.
        /// </summary>
        private static int LoadInputFolder(String folder, int count, List<DragDropImageInfo> unfilteredFilesList, string droppedPath)
        {
            // A folder that cannot be listed, such as an access-denied subfolder, is logged and
            // adds nothing.
            String[] filesAndDirectoriesArray = new string[0];
            try
            {
                String[] filePaths = Directory.GetFiles(folder);
                String[] directoryPaths = Directory.GetDirectories(folder);
                filesAndDirectoriesArray = new string[filePaths.Length + directoryPaths.Length];
                filePaths.CopyTo(filesAndDirectoriesArray, 0);
                directoryPaths.CopyTo(filesAndDirectoriesArray, filePaths.Length);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error creating list in LoadInputFolder. Error Details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            // All files of a folder are handled before its subfolders, because the listing puts
            // file paths ahead of directory paths.
            foreach (String path in filesAndDirectoriesArray)
            {
                if (String.IsNullOrEmpty(path))
                    continue;
                if (IsDirectory(path))
                {
                    // The running count is passed into the recursive call and its return value
                    // replaces the local count, so files in nested folders add to the total.
                    count = LoadInputFolder(path, count, unfilteredFilesList, droppedPath);
                }
                else
                {
                    if (LoadInputFile(path, unfilteredFilesList, droppedPath)) count++;
                }
            }
            return count;
        }

        /// <summary>
        /// A file is added only if three checks pass, in this order: its lowercased extension is in
        /// the supported-source list, its path is not already in the list, and it passes
        /// IsValidExistingFile. The method returns true only when the file was added.
        /// </summary>
        private static bool LoadInputFile(String file, List<DragDropImageInfo> unfilteredFilesList, string droppedPath)
        {
            if (!globalDefines.SupportedSourceImagesExtensions.Contains(Path.GetExtension(file).ToLower()))
                return false;

            foreach (var imageInfo in unfilteredFilesList)
            {
                // The duplicate check ignores case, so the same file reached through a folder and
                // through an explicit path is listed once. Whichever path is scanned first decides
                // the dropped path that is recorded.
                if (file.Equals(imageInfo.ImageFullyQualifiedPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
            }

            if(StringExtensions.IsValidExistingFile(file) == true)
            {
                // For a file picked directly, the dropped path is the file's own folder; for a
                // file found in a scan, it is the chosen top-level folder.
                unfilteredFilesList.Add(new DragDropImageInfo(droppedPath, file));
                return true;
            }
            return false;
        }

        #region Load Watermarks From Folder/Files
        /// <summary>
        /// Loads every watermark file in the watermarks folder into AllWatermarks and returns how
        /// many models were added. Parsed files whose model comes back null are skipped silently.
        /// </summary>
        private static int ReadSavedWatermarks()
        {
            int count = 0;//Stores the number of watermarks already loaded
            String folder = globalDefines.GetWatermarksFolderFullyQualifiedPath();
            String fileExtension = "*" + globalDefines.IWKFileExtension;//File Extension for selecting wmk files

            //load all wmk files to the watermarks list
            String[] filePaths = null;
            try
            {
                // If listing the folder throws, for example because it does not exist, the error
                // is logged and filePaths stays null, so the method returns 0.
                filePaths = Directory.GetFiles(folder, fileExtension);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error getting files list from folder'" + folder + "'. Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            if (filePaths == null || filePaths.Count() == 0)
                return count;

            foreach (String wmkFile in filePaths)
            {
                try
                {
                    WatermarkItem watermarkItem = new IWKParser().Load(wmkFile);
                    var model = watermarkItem.CreateNewWatermarkModel();
                    if (model != null)
                    {
                        AllWatermarks.Add(model);
                        count++;
                    }
                }
                catch (Exception ex)
                {
                    LogManager.GetInstance().GoLogMessage("Error loading watermark file '" + wmkFile + "'. Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                    // When a file fails to parse, the user is asked whether to delete it.
                    // Answering Yes deletes the file from the watermarks folder on disk.
                    MessageBoxResult dr = MessageBox.Show(MainWindow.main.gResx.GetString("ErrorLoadingWatermark", Thread.CurrentThread.CurrentCulture) +
                        Path.GetFileName(wmkFile) + "'.\n" +
                        MainWindow.main.gResx.GetString("WantToDelete", Thread.CurrentThread.CurrentCulture),
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.YesNo, MessageBoxImage.Error);
                    if (dr == MessageBoxResult.Yes)
                    {
                        File.Delete(wmkFile);
                    }
                }
            }
            return count;
        }
        #endregion

        #region DateFormat  ----------------------------------------------
        /// <summary>
        /// Turns ISO-style date text into the user's chosen format. Null gives an empty string. The
        /// 'T' separator becomes a space and the 'Z' suffix is dropped, so the value is parsed with
        /// Convert.ToDateTime in the current culture as local time, without UTC conversion. Text
        /// that cannot be parsed throws to the caller.
        /// </summary>
        public static string DateTimeToSelectedFormat(string dateTime)
        {
            if (dateTime == null)
            {
                dateTime = string.Empty;
                return dateTime;
            }

            dateTime = dateTime.Replace("T", " ");
            dateTime = dateTime.Replace("Z", "");
            DateTime dt = System.Convert.ToDateTime(dateTime);
            // "F" is the .NET full date and long time pattern, used when no custom format has been
            // saved.
            dateTime = dt.ToString((String.IsNullOrEmpty(PersistentProps.DateTimeFormat)) ? 
                    "F" : PersistentProps.DateTimeFormat, 
                    CultureInfo.CurrentCulture.DateTimeFormat);
            return dateTime;
        }
        #endregion

        #region Apply Watermark based on the iWatermarkProS / iWatermarkProS module -- 3.2.19

        /// <summary>
        /// Sorts the watermarks to apply.
        /// </summary>
        /// <param name="selectedWatermarksList">The selected watermarks list.</param>
        /// <returns></returns>
        private static List<IWatermarkBaseModel> SortWatermarksToApply(List<IWatermarkBaseModel> selectedWatermarksList)
        {
            // Stable partition: all non-stego watermarks keep their original order, and hidden
            // stego watermarks follow, so they are applied last. For example, [Stego, Text, Image]
            // becomes [Text, Image, Stego]. A null or empty input returns an empty list, and if an
            // exception occurs the list built so far is returned.
            List<IWatermarkBaseModel> sortedList = new List<IWatermarkBaseModel>();
            if (selectedWatermarksList == null || selectedWatermarksList.Count == 0)
                return sortedList;
            try
            {
                foreach (var wt in selectedWatermarksList)
                {
                    if (wt.Type != WatermarkTypes.ios_HIDDENStego)
                    {
                        sortedList.Add(wt);
                    }
                }

                foreach (var wt in selectedWatermarksList)
                {
                    if (wt.Type == WatermarkTypes.ios_HIDDENStego)
                    {
                        sortedList.Add(wt);
                    }
                }
            }
            catch { }
            return sortedList;
        }

        /// <summary>
        /// Gets the selected watermarks file paths.
        /// </summary>
        /// <param name="selectedWatermarksList">The selected watermarks list.</param>
        /// <returns></returns>
        private static String[] GetSelectedWatermarksFilePaths(ObservableCollection<IWatermarkBaseModel> selectedWatermarksList)
        {
            // Maps each selected model's name, made valid as a file name, to a watermark file in
            // the watermarks folder. Missing files are logged and skipped. The method returns null
            // instead of an empty array when the input is null or no file was found, so callers
            // must check for null.
            List<String> filePathsList = new List<string>();
            try
            {
                if (selectedWatermarksList == null)
                    return null;

                foreach (var wt in selectedWatermarksList)
                {
                    String fileName = wt.Name.ToString();
                    fileName = globalDefines.GetValidFileName(fileName);
                    string watermarkFile = Path.Combine(globalDefines.GetWatermarksFolderFullyQualifiedPath(), fileName + globalDefines.IWKFileExtension);
                    
                    if(System.IO.File.Exists(watermarkFile) == true)
                    {
                        filePathsList.Add(watermarkFile);
                    }
                    else
                    {
                        LogManager.GetInstance().GoLogMessage("INFO: Could not find selected watermark file '" + watermarkFile + "'. Either it is renamed or not existant.", globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage(ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            if (filePathsList.Count == 0)
            {
                return null;
            }

            return filePathsList.ToArray();
        }
        #endregion



        //Duplicate and edit a watermark.
        public static ObservableCollection<IWatermarkBaseModel> DuplicateAndEdit(ObservableCollection<IWatermarkBaseModel> selectedWatermarksList)
        {
            // Duplicates each selected watermark. The helper has already added each copy to
            // AllWatermarks, and copies that fail are left out of the returned collection. Any
            // exception here is logged, shown to the user, and gives null.
            try
            {
                ObservableCollection<IWatermarkBaseModel> duplicateWatermarks = new ObservableCollection<IWatermarkBaseModel>();
                foreach (var wt in selectedWatermarksList)
                {
                    var model = DupicatedAndEdit(wt);
                    if (model != null)
                    {
                        duplicateWatermarks.Add(model);
                    }
                }
                return duplicateWatermarks;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error creating duplicating watermark, Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                MessageBox.Show(gResx.GetString("ErrorDuplicate", System.Threading.Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        //Duplicate a watermark
        private static IWatermarkBaseModel DupicatedAndEdit(IWatermarkBaseModel model)
        {
            try
            {
                // The source file path is built from the model's raw name plus the watermark
                // extension.
                string srcPath = Path.Combine(globalDefines.GetWatermarksFolderFullyQualifiedPath(), model.Name + globalDefines.IWKFileExtension);

                string destinationFileName;
                string suffix = string.Empty;
                int count = 0;
                // Tries "Name Copy", then "Name Copy(0)", "Name Copy(1)" and so on, until a free
                // file name is found. For example, if "Logo Copy" already exists, the second pass
                // tries "Logo Copy(0)". After the loop, suffix already holds the next candidate
                // suffix, not the one that was used.
                do
                {
                    destinationFileName = Path.Combine(globalDefines.GetWatermarksFolderFullyQualifiedPath(), model.Name + " Copy" + suffix + globalDefines.IWKFileExtension);
                    suffix = "(" + count.ToString() + ")";
                    count++;
                } while (File.Exists(destinationFileName));

                // The source file is copied first so the parser can load the copy and supply the
                // new name that is passed to the exporter.
                File.Copy(srcPath, destinationFileName);

                WatermarkItem watermarkInfo = new IWKParser().Load(destinationFileName);
                watermarkInfo.Name = Path.GetFileNameWithoutExtension(destinationFileName);
                watermarkInfo.EmbeddedGraphicsRelativePath = watermarkInfo.Name + suffix;
                //Assign new ID
                watermarkInfo.WMK_GUID = Guid.NewGuid().ToString();
                var exporter = new IWKExporter();
                // The item written to disk is built from the in-memory model, not from the parsed
                // copy, so the duplicate carries the model's current settings.
                WatermarkItem copyItem = model.ToWatermarkItem(new WatermarkItem());
                // A picture watermark's copy gets its own copy of the picture, since deleting a
                // picture watermark deletes its picture and editing it overwrites the picture.
                if (!string.IsNullOrEmpty(copyItem.EmbeddedGraphicsRelativePath))
                {
                    // The copy gets its own picture file: an uppercase GUID name with the original
                    // extension, in the same relative folder as the source picture.
                    string copyPicture = Path.Combine(Path.GetDirectoryName(copyItem.EmbeddedGraphicsRelativePath), Guid.NewGuid().ToString("D").ToUpper() + Path.GetExtension(copyItem.EmbeddedGraphicsRelativePath));
                    File.Copy(globalDefines.GetWatermarkFullyQualifiedPath(copyItem.EmbeddedGraphicsRelativePath), globalDefines.GetWatermarkFullyQualifiedPath(copyPicture));
                    copyItem.EmbeddedGraphicsRelativePath = copyPicture;
                }
                // Writes the model-based item to the destination file under the new name,
                // replacing the content of the file copied above.
                exporter.SaveWatermarkToFile(destinationFileName, 
                    new List<WatermarkItem> { copyItem }, 
                    watermarkInfo.Name);

                LogManager.GetInstance().GoLogMessage("Duplicate of watermark is created: " + Path.GetFileName(destinationFileName), globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);

                // The new model is read back from the saved file, so the model added to
                // AllWatermarks reflects what was actually written to disk.
                if(File.Exists(destinationFileName))
                {
                    var newWatermark = new IWKParser().Load(destinationFileName);
                    var newModel = newWatermark.CreateNewWatermarkModel();
                    if(newModel != null)
                    {
                        AllWatermarks.Add(newModel);
                        return newModel;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Exception creating duplicate watermark. Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                MessageBox.Show(gResx.GetString("ErrorDuplicate", System.Threading.Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        //Import Watermark from a iwk4 file.
        public static IWatermarkBaseModel ImportWatermark()
        {
            // Cancelling the dialog leaves the path null. The overload then returns null, because
            // File.Exists(null) is false.
            try
            {
                String lastImportedWKFile = null;

                String filter = "Watermark files (*.iwk4)|*.iwk4|All Files (*.*)|*.*";
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = filter
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    //Check whether User Selected a IWK File.
                    lastImportedWKFile = openFileDialog.FileName;
                }
                return ImportWatermark(lastImportedWKFile);
            }
            catch
            {
            }
            return null;
        }

        //Import Watermark from a iwk4 file picked above or named on the command line.
        public static IWatermarkBaseModel ImportWatermark(String watermarkFilePath)
        {
            try
            {
                // A missing path, or a null or empty one, returns null before any parsing.
                if (File.Exists(watermarkFilePath) == false)
                {
                    return null;
                }
                // The file is parsed first so that an invalid file is rejected before anything is
                // copied, and so the destination can be named after the watermark.
                WatermarkItem watermarkItem = new IWKParser().Load(watermarkFilePath);
                var model = watermarkItem.CreateNewWatermarkModel();
                if (model == null)
                {
                    return null;
                }
                // The destination takes the watermark's internal name rather than the source file
                // name. For example, importing "a.iwk4" that holds a watermark named "Logo"
                // produces "Logo" plus the watermark extension in the watermarks folder.
                string dstPath = Path.Combine(globalDefines.GetWatermarksFolderFullyQualifiedPath(), model.Name + globalDefines.IWKFileExtension);

                bool? copyResult = CopyToWatermarksFolderAs(watermarkFilePath, dstPath);

                // A failed copy (false) deletes any partial destination file; a declined
                // replacement (null) leaves the existing watermark as it is. Exceptions are
                // swallowed, so any failure returns null.
                if (copyResult ?? false)
                {
                    // The model is added to AllWatermarks only when the copy reports success.
                    AllWatermarks.Add(model);
                    return model;
                }
                else if (copyResult == false)
                {
                    File.Delete(dstPath);
                }
            }
            catch
            {
            }
            return null;
        }
    }

}
