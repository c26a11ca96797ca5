using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using ImageMagick;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.Views;

namespace iWatermarkProWinApp
{
    public partial class iWatermarkPro
    {
        /// <summary>
        /// Runs the whole batch without the main screen: loads the one watermark file, checks the
        /// output folder, then watermarks and saves each source image in turn. One file's failure
        /// is logged and the loop moves on. processedImageCount is updated as files are processed,
        /// and the early returns before the loop leave it 0.
        /// </summary>
        public static void StartProcessingQuietMode(
            string watermarkFilePath, 
            List<DragDropImageInfo> sourceImageFilesList, 
            out int processedImageCount,
            string date, 
            string time)
        {
            processedImageCount = 0;
            // An answer to the duplicate-file dialog from an earlier run is not carried over.
            _overwriteOutput = OverwriteOutputChoice.Unknown;
            var selectedWatermarks = new List<IWatermarkBaseModel>();
            var watermarkFilePaths = new List<string>() { watermarkFilePath };
            foreach (var watermarkFileToApply in watermarkFilePaths)
            {
                try
                {
                    // A watermark file that cannot be parsed is ignored here, and ends in the
                    // "select watermark" warning below.
                    var watermarkCarrier = new IWKParser().Load(watermarkFileToApply);
                    var addedwatermark = watermarkCarrier.CreateNewWatermarkModel();
                    if (addedwatermark != null)
                    {
                        selectedWatermarks.Add(addedwatermark);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // The sort can change order; the first watermark after sorting names the output folder
            // and is applied first.
            selectedWatermarks = iWatermarkPro.SortWatermarksToApply(selectedWatermarks);

            if (selectedWatermarks == null || selectedWatermarks.Count == 0)
            {
                MessageBox.Show(gResx.GetString("selectwatermark",Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // A null or empty output folder stops the batch before any file is touched.
            if (PersistentProps.outputFolderPath == null || PersistentProps.outputFolderPath.Equals(string.Empty))
            {
                MessageBox.Show(gResx.GetString("setoutputfolder",Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!Directory.Exists(PersistentProps.outputFolderPath))
            {
                MessageBox.Show(gResx.GetString("Outdirectorynotexist",Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var currTime = DateTime.Now;

            IWatermarkBaseModel appFreeLicenseWatermark = null;
            var backupfolderPath = string.Empty;

            if (PersistentProps.IsSaveBackupFiles)
            {
                backupfolderPath = GetBackupfolderPath();
            }

            var onlyStegoMark = false;

            var numStegoWatermarks = selectedWatermarks
                .Where(x => x.Type == WatermarkTypes.ios_HIDDENStego)
                .Count();

            // The hidden mark is embedded straight onto the source file only when it is the sole
            // selected watermark and the unregistered mark is not drawn. Otherwise it is embedded
            // into the already watermarked temp output (see the save step).
            if (selectedWatermarks.Count == 1 && numStegoWatermarks == 1)
            {
                onlyStegoMark = true;
            }      

            try
            {
                //START: apply default free watermark in not registered edition
                if (globalDefines.isRegistered == false && PersistentProps.IsActivated == false)
                {
                    // The unregistered watermark is applied after all selected ones, so it sits on
                    // top.
                    appFreeLicenseWatermark = CreateUnregisteredWatermark();

                    if (PersistentProps.IsWritingFilesLog)
                    {
                        LogManager.GetInstance().GoLogMessage("Unregistered version of iWatermark Pro 2, Default watermark will apply", LogLevels.LOG_INFO, true);
                    }
                }
                else
                {
                    if (PersistentProps.IsWritingFilesLog)
                    {
                        LogManager.GetInstance().GoLogMessage("Registered version of iWatermark Pro 2", LogLevels.LOG_INFO, true);
                    }
                }
                //END: apply default free watermark in not registered edition
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error in is Registered:\n\t, Exception Details: " + ex.Message, LogLevels.LOG_INFO, true);
            }

            //Update Icc profile settings for all watermarks
            PersistentProps.ICCProfileRGB = globalDefines._profilesRGB.Where(prof => prof.Name == PersistentProps.ICCProfileRGB).FirstOrDefault()?.Name;
            PersistentProps.ICCProfileCMYK = globalDefines._profilesCMYK.Where(prof => prof.Name == PersistentProps.ICCProfileCMYK).FirstOrDefault()?.Name;
            PersistentProps.ICCProfileGray = globalDefines._profilesGRAY.Where(prof => prof.Name == PersistentProps.ICCProfileGray).FirstOrDefault()?.Name;

            //START: to save settings if they have been updated by user
            PersistentProps.Save();
            //END:to save settings if they have been updated by user

            var fileCount = 1;
            // processedImageCount starts at 1 and is passed as the image index for renaming.
            processedImageCount = fileCount;
            List<string> extensionList = new List<string>
                {
                    ".jpg",".jpeg",".jpe",".png",".gif",
                    ".tiff", ".tif", ".bmp", ".psd", 
                    ".dng", ".nef", ".cr2",".orf", 
                    ".pbm", ".pef", ".arw", ".dcr", 
                    ".mrw"
                };

            foreach (var sourceFileInfo in sourceImageFilesList)
            {
                try
                {
                    // The path is joined with a backslash, which assumes Windows separators and a
                    // folder with no trailing backslash.
                    var theinputFile = sourceFileInfo.ImageFolder + "\\" + sourceFileInfo.ImageFileNameOnly;

                    // CHECK IF FILE EXTENSION IS SUPPORTED
                    var imageExt = Path.GetExtension(theinputFile);
                    // The extension check ignores case, so ".JPG" passes.
                    if (!extensionList.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                    {
                        MessageBox.Show(Path.GetFileName(theinputFile) + " " + gResx.GetString("FormatNotSupported",Thread.CurrentThread.CurrentCulture)
                            + "(" + ".jpg,.jpeg,.jpe,.png,.gif,.tiff,.tif,.bmp,.psd,.dng,.nef,.cr2,.orf,.pbm,.pef,.arw,.dcr,.mrw", 
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        continue;
                    }

                    // If filter is on, do not process file if not enabled from settings
                    if (PersistentProps.IsFilterOnImageFilesEnabled)
                    {
                        if (!PersistentProps.isJPEGFilterEnabled)
                        {
                            var FormatArry = new List<string>() { ".jpg", ".jpeg", ".jpe" };
                            if (FormatArry.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show(gResx.GetString("FilterIgnore", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(theinputFile)
                                    , globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                continue;
                            }
                        }

                        if (!PersistentProps.isTIFFFilterEnabled)
                        {
                            var FormatArry = new List<string> { ".tiff", ".tif" };
                            if (FormatArry.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show(gResx.GetString("FilterIgnore1", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(theinputFile)
                                    , globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                continue;
                            }
                        }

                        if (!PersistentProps.isPNGFilterEnabled)
                        {
                            var pngFormatArry = new List<string> { ".png" };
                            if (pngFormatArry.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show(gResx.GetString("FilterIgnore2", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(theinputFile)
                                    , globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                continue;
                            }
                        }

                        if (!PersistentProps.isGIFFilterEnabled)
                        {
                            var gifFormatArry = new List<string> { ".gif" };
                            if (gifFormatArry.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show(gResx.GetString("FilterIgnore3", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(theinputFile)
                                    , globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                continue;
                            }
                        }

                        if (!PersistentProps.isPSDFilterEnabled)
                        {
                            var psdFormatArry = new List<string> { ".psd" };
                            if (psdFormatArry.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show(gResx.GetString("FilterIgnore4", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(theinputFile)
                                    , globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                continue;
                            }
                        }

                        if (!PersistentProps.isOtherFilterEnabled)
                        {
                            var otherFormatArry = new List<string> { ".bmp" };
                            if (otherFormatArry.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show(gResx.GetString("FilterIgnore5", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(theinputFile)
                                    , globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                continue;
                            }
                        }

                        if (!PersistentProps.isRAWFilterEnabled)
                        {
                            var rawFormatArry = new List<string> {".dng", ".nef",".cr2",".orf", ".pbm", ".pef", ".arw", ".dcr",".mrw"};
                            if (rawFormatArry.Contains(imageExt, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show(gResx.GetString("FilterIgnore6", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(theinputFile)
                                    , globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                continue;
                            }
                        }
                    }

                    if (PersistentProps.IsWritingFilesLog)
                    {
                        LogManager.GetInstance().GoLogMessage("Processing: " + theinputFile, LogLevels.LOG_INFO, true);
                    }

                    // To apply all watermarks on same image, Backup source file (Have to resize to update file creation date to today's)
                    if (PersistentProps.IsSaveBackupFiles)
                    {
                        try
                        {
                            utilFileIOAndImage.BackupInputFile(theinputFile, backupfolderPath);
                        }
                        catch (Exception ex)
                        {

                            LogManager.GetInstance().GoLogMessage(
                                "Error while backup input file. To Folder:\n\t"
                                + backupfolderPath
                                + ", Exception Details: " + ex.Message, LogLevels.LOG_INFO, true);
                            // A failed backup skips the file, so no output is written for an image
                            // without a backup when backups are on.
                            continue;
                        }
                    }

                    //START: Resize processing image if enabled and creation date chaanged to today
                    if (PersistentProps.IsCopyInputCreationDateToOutputFile)
                    {
                        File.GetCreationTime(theinputFile);
                    }
                    //END: Resize processing image if enabled and creation date chaanged to today

                    //START: make sure file permissions are removed if not already
                    var attributes = File.GetAttributes(theinputFile);

                    // Clears the read-only flag on the source file itself. This persists after
                    // processing.
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // Make the file RW
                        attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                        File.SetAttributes(theinputFile, attributes);
                    }
                    //END: make sure file permissions are removed if not already

                    var imageReader = new ImageReader(theinputFile);

                    BitmapSource UnderProcessImage = imageReader.LoadImage().ToBitmapSource(); 


                    //START: Resize processing image if enabled and applies
                    if (PersistentProps.IsResizeImagesEnabled)
                    {
                        UnderProcessImage = (PersistentProps.comboBoxSizingOptionSelectedIndex <= 2) ? ResizeImageBasedOnAspectRatio(UnderProcessImage) : ResizeImageBasedOnPercentage(UnderProcessImage);
                    }
                    //END: Resize processing image if enabled and applies

                    string watermarkedFileName = MakeOutputFileName(theinputFile, 
                        processedImageCount, sourceImageFilesList.Count, imageReader.model, UnderProcessImage.DpiX.ToString());

                    // Folder placement uses the first watermark's name plus camera data from the
                    // image metadata.
                    var outputFileLocation = GetOutputFileLocation(sourceFileInfo, selectedWatermarks[0].Name, imageReader.model, imageReader.make, imageReader.lensmodel, date, time, false);
                    if (File.Exists(Path.Combine(outputFileLocation, watermarkedFileName)))
                    {
                        // The duplicate dialog is shown again for each conflict while the stored
                        // choice is Unknown, Replace or NoReplace. Any other choice is kept in
                        // the static field and applies to the rest of the batch without asking.
                        if (_overwriteOutput == OverwriteOutputChoice.Unknown ||
                            _overwriteOutput == OverwriteOutputChoice.Replace || 
                            _overwriteOutput == OverwriteOutputChoice.NoReplace)
                        {
                            // Dispatched to the UI thread because the dialog is owned by
                            // MainWindow.main.
                            Application.Current.Dispatcher.Invoke(new Func<OverwriteOutputChoice>(
                                ()=> {
                                    _overwriteOutput = ReplaceDuplicateFileDlg.Show(MainWindow.main, watermarkedFileName);
                                    return _overwriteOutput;
                                })
                            );
                        }

                        if (_overwriteOutput == OverwriteOutputChoice.NoReplace)
                        {
                            // A skipped file takes its counter value too, so the next file is not
                            // named after the existing output that was kept.
                            processedImageCount = ++fileCount; // Increament the number of processed iamges counter
                            LogManager.GetInstance().GoLogMessage("Skipped Replacig: " + Path.Combine(outputFileLocation, watermarkedFileName), LogLevels.LOG_INFO, PersistentProps.IsWritingFilesLog);
                            continue; // To the next loop of foreach
                        }
                        else if (_overwriteOutput == OverwriteOutputChoice.Stop)
                        {
                            // Stop ends the whole batch, so files after this one are not
                            // processed.
                            processedImageCount = fileCount;
                            LogManager.GetInstance().GoLogMessage("Aborted processing: " + Path.Combine(outputFileLocation, watermarkedFileName), LogLevels.LOG_INFO, PersistentProps.IsWritingFilesLog);
                            return; // Exit processing
                        }
                        else if (_overwriteOutput == OverwriteOutputChoice.NoReplaceAll)
                        {
                            processedImageCount = ++fileCount; // Increament the number of processed iamges counter
                            LogManager.GetInstance().GoLogMessage("Skipped Replacig: " + Path.Combine(outputFileLocation, watermarkedFileName), LogLevels.LOG_INFO, PersistentProps.IsWritingFilesLog);
                            continue; // To the next loop of foreach
                        }
                    }

                    //START: Applying multiple watermarks ont ehsame image HERE
                    StegomarkWatermarkModel steganographyWM = null;

                    for (var watermarkIdx = 0; watermarkIdx < selectedWatermarks.Count; watermarkIdx++)
                    {
                        if (selectedWatermarks[watermarkIdx].Type != WatermarkTypes.ios_HIDDENStego)
                        {
                            if (selectedWatermarks[watermarkIdx].Type == WatermarkTypes.ios_TEXT ||
                                selectedWatermarks[watermarkIdx].Type == WatermarkTypes.ios_ARC_TEXT ||
                                selectedWatermarks[watermarkIdx].Type == WatermarkTypes.ios_BANNER_TEXT)
                            {
                                (selectedWatermarks[watermarkIdx] as TextWatermarkModel).WatermarkActualText = WatermarkTagValues.GetWatermarkTextString(imageReader, (selectedWatermarks[watermarkIdx] as TextWatermarkModel).WatermarkText, imageReader.sourceImagePath);
                            }

                            // A negative vertical offset means the watermark sits outside the
                            // image, so the canvas is extended to make room.
                            var watermarkTopBottomPaddingAmount = selectedWatermarks[watermarkIdx].GetOffsetYLocation();
                            // if negative, extend the image
                            if (watermarkTopBottomPaddingAmount < 0)
                            {
                                // let's find the previous wm and see if it needs extending so as to see if we should add additional space
                                if (watermarkIdx > 0 && selectedWatermarks[watermarkIdx - 1].GetOffsetYLocation() < 0)
                                {
                                    // Combines this offset with the previous negative one, so the
                                    // net result is cur - prev. For example, cur = -30 and prev =
                                    // -20 give -30 + 60 = 30, then 30 + (-20) = 10, then 10 * -1 =
                                    // -10, so only 10 more pixels are added.
                                    watermarkTopBottomPaddingAmount = selectedWatermarks[watermarkIdx].GetOffsetYLocation() +
                                            selectedWatermarks[watermarkIdx].GetOffsetYLocation() * -2;

                                    watermarkTopBottomPaddingAmount = watermarkTopBottomPaddingAmount + selectedWatermarks[watermarkIdx - 1].GetOffsetYLocation();
                                    watermarkTopBottomPaddingAmount = watermarkTopBottomPaddingAmount * -1;
                                }


                                // first watermark, can do as is
                                if (watermarkIdx == 0)
                                {
                                    UnderProcessImage = ExtendProcessingImagebyHeightNew(UnderProcessImage, (int)watermarkTopBottomPaddingAmount + 0);
                                }
                                else    // otherwise we might need to account for additional padding
                                {
                                    // Later watermarks extend by one extra unit on top of the
                                    // amount; the first watermark extends by the amount alone.
                                    UnderProcessImage = ExtendProcessingImagebyHeightNew(UnderProcessImage, (int)watermarkTopBottomPaddingAmount + 1);
                                }
                            }

                            UnderProcessImage = selectedWatermarks[watermarkIdx].ApplyWaterMark(UnderProcessImage, theinputFile);
                        }
                        else
                        {
                            // Hidden marks are not drawn here; only the last one found is kept for
                            // the save step.
                            steganographyWM = selectedWatermarks[watermarkIdx] as StegomarkWatermarkModel;
                        }
                    }


                    //START: Free license unregistered copy watermark
                    if (appFreeLicenseWatermark != null)
                    {
                        UnderProcessImage = appFreeLicenseWatermark.ApplyWaterMark(UnderProcessImage, theinputFile);
                    }
                    //END: Applying multiple watermarks ont ehsame image HERE


                    //START: SAVING
                    ////////////////////////////
                    if (UnderProcessImage != null)
                    {
                        var outputFilePath = Path.Combine(outputFileLocation, watermarkedFileName);

                        var tempFilePath = "";
                        // With a hidden mark, the visible result is saved to the temp folder
                        // first. The embedding step then writes the final file at outputFilePath.
                        if (steganographyWM != null)
                        {
                            tempFilePath = globalDefines.GetTempFolderFullyQualifiedPath();
                            var fileName = Path.GetFileName(outputFilePath);
                            tempFilePath = $"{tempFilePath}\\{fileName}";
                        }
                        else
                        {
                            tempFilePath = outputFilePath;
                            // The enum member name, lowercased, becomes the new extension.
                            if (PersistentProps.outputImageFormat != (int)OutputImageFormat.Formats.Orignal)
                            {
                                //change the extension of the outputfile
                                tempFilePath = Path.ChangeExtension(tempFilePath, null) + "." + ((OutputImageFormat.Formats)PersistentProps.outputImageFormat).ToString().ToLower();
                            }
                            else
                            {
                                // RAW sources cannot be written back in their own format, so the
                                // file is skipped after the message when the source format is
                                // chosen.
                                if (globalDefines._supportedSourceRAWImagesExtensions.Contains(Path.GetExtension(theinputFile).ToLower()))
                                {
                                    Application.Current.Dispatcher.Invoke(new Func<MessageBoxResult>(() =>
                                    {
                                        return MessageBox.Show(
                                            "iWatermarkPro does not save RAW images in RAW output format", 
                                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                    }));

                                    continue;
                                }
                                // Keeps the name built by MakeOutputFileName but restores the
                                // source file's own extension.
                                tempFilePath = Path.ChangeExtension(tempFilePath, null) + Path.GetExtension(theinputFile);
                            }
                        }



                        // The output's creation time is either the source's or now, depending on
                        // the setting.
                        imageReader.GetColorSpaceConverter().SaveOutputImageInNativeFormat(
                            UnderProcessImage, theinputFile, tempFilePath,
                            (PersistentProps.IsCopyInputCreationDateToOutputFile) ? File.GetCreationTime(theinputFile) : DateTime.Now,
                            PersistentProps.OutputImageQuality, globalDefines.GetOutputImageFileFormat(),
                            PersistentProps.IsAddNonDefinedProfile, PersistentProps.IsAddDefinedProfile);

                        if (steganographyWM != null)
                        {
                            processedImageCount = fileCount;

                            // if only 1 stego mark (and no unregistered mark), then we embed it from the source image file, not the one generated in the SaveOutputImageInNativeFormat
                            // if multiple, then we need to embed the stego mark from the generated output image
                            var stegoSourcePath = onlyStegoMark && appFreeLicenseWatermark == null ? theinputFile : tempFilePath;

                            var stego = new StegoMarkWatermark(steganographyWM);
                            stego.EmbedStegomark(imageReader, stegoSourcePath, outputFilePath);

                            //if multiple stego, we delete that tempfile that was generated
                            if (File.Exists(tempFilePath))
                            {
                                // Removes the intermediate temp file. Without a hidden mark,
                                // tempFilePath is the real output and this block is not reached.
                                File.Delete(tempFilePath);
                            }
                        }
                    }
                    ////////////////////////////
                    //END: SAVING

                    // Each written image moves the counter on, so a [Counter] pattern gives every
                    // output its own name.
                    processedImageCount = ++fileCount;
                }
                catch (Exception ex)
                {
                    // Any per-file failure, including load or save errors, is logged with the
                    // output folder and the loop continues.
                    LogManager.GetInstance().GoLogMessage("Error while applying watermark. Detail:\n\t" + PersistentProps.outputFolderPath +
                            " ,Exception Details: " +
                            ex.Message, LogLevels.LOG_INFO, true);
                }
            }
        }

        /// <summary>
        /// Creates a time-stamped subfolder under the backups folder for this run. It returns null
        /// if that fails.
        /// </summary>
        private static string GetBackupfolderPath()
        {
            try
            {
                // Getting backup folder path..
                var bkupFolderPath = globalDefines.GetBackupsFolderFullyQualifiedPath();

                var currentTime = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                // Colons are not allowed in Windows folder names, so the time becomes HH.mm.ss in
                // a name shaped like yyyy-MM-dd HH.mm.ss.
                currentTime = currentTime.Replace(":", ".");   // ":" will cause problems when trying to create directory

                var bkupSubFolderPath = Path.Combine(bkupFolderPath, currentTime);
                Directory.CreateDirectory(bkupSubFolderPath);

                return bkupSubFolderPath;
            }
            catch (Exception)
            {
                // A null path here is still passed on to each backup call.
                return null;
            }
        }

        /// <summary>
        /// Builds a one-text summary of the active resize, filter, rename, thumbnail and watermark
        /// settings plus the output folder.
        /// </summary>
        private static string WriteFileSettingsLog()
        {
            string strMsg = string.Empty;

            if (PersistentProps.IsResizeImagesEnabled)
            {
                strMsg += "Resize Yes (" + PersistentProps.ResizeImageWithinHeight + "X"
                    + PersistentProps.ResizeImageWithinWidth + "), ";
            }
            else
            {
                strMsg += "Resize No, ";
            }

            if (PersistentProps.IsFilterOnImageFilesEnabled)
            {
                strMsg += "Filtering Yes, ";

            }
            else
            {
                strMsg += "Filtering No, ";
            }

            if (PersistentProps.IsRenameImagesEnabled)
            {
                strMsg += "Renaming Yes, ";
            }
            else
            {
                strMsg += "Renaming No, ";
            }

            if (PersistentProps.IsCreateThumbnailsEnabled)
            {
                strMsg += " Thumbnails Yes ( " + PersistentProps.textBoxThumbnailWidth + "X"
                    + PersistentProps.textBoxThumbnailHeight + "), ";
            }
            else
            {
                strMsg += " Thumbnails No, ";
            }

            if (SelectedWatermarks?.Count > 0)
            {
                strMsg += " Watermark Yes, with '" + SelectedWatermarks[0].Name + "'";
            }
            else
            {
                strMsg += " Watermmark No, ";
            }

            // createThumbnails thumbnails folder path
            if (PersistentProps.IsCreateThumbnailsEnabled)
            {
                if (!string.IsNullOrEmpty(PersistentProps.ThumbnailFolderPath))
                {
                    if (PersistentProps.checkBoxSeparateFolderThumbnails == true)
                    {
                        strMsg += "\r\nThumnail Folder Path: " + PersistentProps.ThumbnailFolderPath;
                    }
                    else
                    {
                        strMsg += "\r\nThumnail Folder Path: " + PersistentProps.outputFolderPath;
                    }
                }
            }

            strMsg += "\r\nOutput Folder: " + PersistentProps.outputFolderPath;

            return strMsg;
        }

        //start: *********************SAVING Images to local folder***************************
        internal static string GetOutputFileLocation(DragDropImageInfo sourceFileInfo, string watermarkName,
            string model, string make, string lensModel, string date, string time,
            bool appendFileName = false)
        {
            try
            {
                string strSubFolder = string.Empty;
                string outputFileLocation = string.Empty;

                //start to create output folder check
                if (PersistentProps.outputFolderStructure == (int)OutputFolderStructure.Structures.dateAndTime2)                     // 11 --yyyy/ MM/dd: month in name and detail is time folder
                {
                    // if month still can not delect. use below 2 lines 
                    System.Globalization.CultureInfo ci = new CultureInfo("en-US");
                    // Month names are forced to en-US so the folder name does not change with the
                    // system language; the result is "MMMM dd, yyyy\<time>".
                    strSubFolder = Path.Combine(
                        DateTime.Now.ToString("MMMM dd, yyyy", ci), 
                        time);
                }
                else if (PersistentProps.outputFolderStructure == (int)OutputFolderStructure.Structures.dateAndTime)                           // 10--yyyy/ MM/dd: detail is time folder
                {
                    // The date and time values passed by the caller become two nested folder
                    // levels.
                    strSubFolder = Path.Combine(date, time);
                }
                else
                {
                    strSubFolder = GetOutputFolderName(sourceFileInfo, watermarkName, model, make, lensModel);
                }
                //End:  create output folder check 


                if (PersistentProps.IsOutputAutomatic)
                {
                    // In automatic mode, output goes to the user's Pictures folder under a folder
                    // named after the message box title, and the chosen output folder is ignored.
                    outputFileLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)
                        , globalDefines.iWatermarkProMessageBoxTitle);
                }
                else
                {
                    outputFileLocation = PersistentProps.outputFolderPath;
                }

                //start: create watermarked output file
                if (strSubFolder.Length > 0)
                {
                    // The subfolder is joined with a backslash; an empty subfolder leaves the base
                    // folder unchanged.
                    outputFileLocation = outputFileLocation + "\\" + strSubFolder;
                }

                if (!Directory.Exists(outputFileLocation))
                {
                    // Creates any missing levels, including the nested date/time folders.
                    Directory.CreateDirectory(outputFileLocation);
                }
                //if input file name is to be the same as output file name, Then append
                if (appendFileName)
                {
                    outputFileLocation = outputFileLocation + "\\" + sourceFileInfo.ImageFileNameOnly;
                }
                //end: create watermarked output file
                return outputFileLocation;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Output folder path not found" + ex.Message, LogLevels.LOG_ERROR, true);
                // Callers get null on any failure. Path.Combine with a null location would then
                // throw inside the caller's try.
                return null;
            }
        }

        //start: handling for save in folder structures
        static string GetOutputFolderName(DragDropImageInfo sourceFileInfo, string watermarkName, string model, string make, string lensModel)
        {
            // Passes the output folder path length so the helper can work with the part of a
            // source path beyond that base.
            return utilFileIOAndImage.GetOutputFolder(sourceFileInfo, PersistentProps.outputTo, PersistentProps.outputStructure, PersistentProps.outputFolderPath.Length, watermarkName, PersistentProps.outputFolderStructure, model, make, lensModel);
        }

        //end: handling for save in folder structures

        internal static string MakeOutputFileName(string sourceFilePath, int imgIdx, int totalImgCount, string model, string dpi)
        {
            string retVal = Path.GetFileName(sourceFilePath);
            string fileNameOnly = string.Empty;
            string fileExt;

            //start: to handle file renaming
            if (PersistentProps.IsRenameImagesEnabled)
            {
                // The pattern is split on '[' and each piece is cut at ']'. For example,
                // "[Prefix][Name]" gives "Prefix" and "Name"; literal text after a ']' is dropped.
                string[] formatWords = PersistentProps.FileNamePattern.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries);

                ArrayList strRes = new ArrayList();
                strRes.AddRange(formatWords);
                string strOutput = string.Empty;
                for (int i = 0; i < strRes.Count; i++)
                {
                    // Indexes formatWords directly; strRes always holds the same items in the same
                    // order.
                    var tag = formatWords[i].Split(']')[0];

                    //check whether it contains last char as '.' and it should not be FileExt
                    if (tag.LastIndexOf(".") + 1 == tag.Length && tag != "FileExt")
                    {
                        strOutput = strOutput + utilFileIOAndImage.ReturnValueBasedOnString(tag, retVal, imgIdx, totalImgCount, sourceFilePath, PersistentProps.Prefix, PersistentProps.Suffix, PersistentProps.LowercaseExtension, PersistentProps.IsLowerCaseExtension, model, dpi);
                    }
                    else
                    {
                        strOutput = strOutput + utilFileIOAndImage.ReturnValueBasedOnString(tag, retVal, imgIdx, totalImgCount, sourceFilePath, PersistentProps.Prefix, PersistentProps.Suffix, PersistentProps.LowercaseExtension, PersistentProps.IsLowerCaseExtension, model, dpi);
                    }

                }

                fileNameOnly = strOutput;

            }
            else // No file rename selected
            {
                if (!string.IsNullOrEmpty(retVal))
                {
                    // Without renaming, the source name without its extension is used.
                    fileNameOnly = Path.GetFileNameWithoutExtension(retVal);
                }
            }
            //end: to handle file renaming

            //start: to handle extension setting
            // "Keep original format" keeps the source's extension, whatever custom extension an
            // earlier format left behind.
            if (PersistentProps.LowercaseExtension != string.Empty &&
                PersistentProps.outputImageFormat != (int)OutputImageFormat.Formats.Orignal)
            {
                // A custom extension overrides the case option; it is trimmed and gets one leading
                // dot, so ".jpg" and "jpg" both give ".jpg".
                fileExt = "." + PersistentProps.LowercaseExtension.Trim().TrimStart('.');
            }
            else
            {
                //start: to handle file extension to lower case
                fileExt = (PersistentProps.IsLowerCaseExtension) ? Path.GetExtension(retVal).ToLower() : Path.GetExtension(retVal).ToUpper();
                //end: to handle file extension to lower case
            }
            //end: to handle extension setting

            retVal = fileNameOnly + fileExt;    // File Name with Extension

            return retVal;
        }

        static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // Clears only the given bits; for example, ReadOnly | Archive minus ReadOnly leaves
            // Archive.
            return attributes & ~attributesToRemove;
        }

        //start: to handle resize of processing image for all watermarks
        static private BitmapSource ResizeImageBasedOnAspectRatio(BitmapSource img)
        {
            Size watermarkedOutputFileSize = new Size(
                PersistentProps.ResizeImageWithinWidth,
                PersistentProps.ResizeImageWithinHeight);

            // Int16.MaxValue (32767) acts as "no limit" on the free side, so only the chosen side
            // constrains the size.
            if (PersistentProps.comboBoxSizingOption == globalDefines.sizingOptionFitToHeight)
            {
                //set the max width to a large number
                watermarkedOutputFileSize.Width = Int16.MaxValue;
            }
            else if (PersistentProps.comboBoxSizingOption == globalDefines.sizingOptionFitToWidth)
            {
                //set the max height to a large number
                watermarkedOutputFileSize.Height = Int16.MaxValue;
            }

            //START: to changed dpi of saving file
            double resamleResulitionOfresizedFile = PersistentProps.IsResampleImagesResolutionEnabled ? PersistentProps.ResizingResampleResolution : 0;

            // A resample resolution of 0 (or resampling switched off) means the image keeps its
            // own DPI on each axis.
            var tempImage = utilFileIOAndImage.ResizeImageBasedOnAspectRatio(img, watermarkedOutputFileSize,
                ((resamleResulitionOfresizedFile != 0) ? (resamleResulitionOfresizedFile) : img.DpiX),
                ((resamleResulitionOfresizedFile != 0) ? (resamleResulitionOfresizedFile) : img.DpiY));

            return tempImage;
        }
        //end: to handle resize of processing image for all watermarks

        /// <summary>
        /// The percentage sizing options: the width and height settings are percentages of the
        /// image's own size, and the image is fitted into that box with its aspect ratio kept.
        /// "Percentage of width" and "of height" leave the other side free.
        /// </summary>
        static private BitmapSource ResizeImageBasedOnPercentage(BitmapSource img)
        {
            Size watermarkedOutputFileSize = new Size(
                img.PixelWidth * PersistentProps.ResizeImageWithinWidth / 100.0,
                img.PixelHeight * PersistentProps.ResizeImageWithinHeight / 100.0);

            if (PersistentProps.comboBoxSizingOption == globalDefines.sizingOptionPercentageofWidth)
            {
                watermarkedOutputFileSize.Height = Int16.MaxValue;
            }
            else if (PersistentProps.comboBoxSizingOption == globalDefines.sizingOptionPercentageofHeight)
            {
                watermarkedOutputFileSize.Width = Int16.MaxValue;
            }

            double resamleResulitionOfresizedFile = PersistentProps.IsResampleImagesResolutionEnabled ? PersistentProps.ResizingResampleResolution : 0;
            return utilFileIOAndImage.ResizeImageBasedOnAspectRatio(img, watermarkedOutputFileSize,
                ((resamleResulitionOfresizedFile != 0) ? (resamleResulitionOfresizedFile) : img.DpiX),
                ((resamleResulitionOfresizedFile != 0) ? (resamleResulitionOfresizedFile) : img.DpiY));
        }

        private static Task<BitmapSource> ResizeImageBasedOnAspectRatioAsync(BitmapSource img)
        {
            // Runs the resize synchronously and always returns null rather than a task.
            ResizeImageBasedOnAspectRatio(img);
            return null;
        }

        /// <summary>
        /// Works out where the thumbnail goes and writes it. It returns false only when the
        /// thumbnail name would equal the output file name in the same folder.
        /// </summary>
        static bool CreateThumbnailImages(
            ImageReader imageReader, 
            BitmapSource UnderProcessImage, 
            string sourceFilePath, 
            string outputFolderLocation, 
            string outputFileName, 
            string watermarkName, 
            DragDropImageInfo imageInfo, 
            bool addNonDefinedProfile, 
            bool removeOldAddNewProfile)
        {
            string outputThumbnailsLocation;
            if (PersistentProps.checkBoxSeparateFolderThumbnails)
            {
                // get outputfolder: outputFolderName = folder name based on watermark name.
                string outputFolderName = GetOutputFolderName(imageInfo, watermarkName, imageReader.model, imageReader.make, imageReader.lensmodel);
                string formatedOutputName = FormateOutputThumbName(outputFileName);

                // An empty folder name means the thumbnail goes straight into the thumbnail base
                // folder.
                if (outputFolderName == string.Empty) // folder name is empty. save to base folder
                {
                    // create folder.
                    if (!Directory.Exists(PersistentProps.ThumbnailFolderPath))
                    {
                        Directory.CreateDirectory(PersistentProps.ThumbnailFolderPath);
                    }

                    outputThumbnailsLocation = Path.Combine(PersistentProps.ThumbnailFolderPath, formatedOutputName);
                }
                else
                {
                    string thumbnailFolderLocation = Path.Combine(PersistentProps.ThumbnailFolderPath, outputFolderName);

                    // create folder.
                    if (!Directory.Exists(thumbnailFolderLocation))
                    {
                        Directory.CreateDirectory(thumbnailFolderLocation);

                    }
                }

                // This overwrites the path set above. Path.Combine skips an empty middle part, so
                // both branches end in the same place.
                outputThumbnailsLocation = Path.Combine(PersistentProps.ThumbnailFolderPath, outputFolderName, formatedOutputName);
            }
            else
            {
                //thumbnail name is not message separate name
                string thumbnameName = GetThumbnailNameWithoutConflict(outputFileName);
                // A conflict is reported to the user and logged, and no thumbnail is written.
                if (thumbnameName == null)  //thumbnail name is conflict with outputfile name
                {
                    string errorMsg = "Thumbnail output name conflicts with output file name.";
                    LogManager.GetInstance().GoLogMessage(errorMsg, LogLevels.LOG_INFO, true);
                    MessageBox.Show(
                        gResx.GetString("Thumbnailconflictsname", Thread.CurrentThread.CurrentCulture), 
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                outputThumbnailsLocation = Path.Combine(outputFolderLocation, thumbnameName);
            }

            if (!string.IsNullOrEmpty(outputThumbnailsLocation))
            {
                utilFileIOAndImage.GenerateThumbnailImage(
                    imageReader, 
                    UnderProcessImage, 
                    sourceFilePath, 
                    outputThumbnailsLocation, 
                    addNonDefinedProfile,
                    removeOldAddNewProfile);
            }

            return true;
        }

        static string GetThumbnailNameWithoutConflict(string outputFileName)
        {
            string strThumbnailName = FormateOutputThumbName(outputFileName);
            // The check is case-sensitive, so "a.JPG" and "a.jpg" are not treated as a conflict.
            if (string.Compare(outputFileName, strThumbnailName) == 0)
            {
                return null;
            }
            else
            {
                return strThumbnailName;
            }
        }
        /// <summary>
        /// The thumbnail name is the output name without its extension, plus the optional suffix,
        /// plus the thumbnail format as the extension. For example, "img.jpg" with suffix "_t" and
        /// format "PNG" gives "img_t.png" when lowercase is on.
        /// </summary>
        static string FormateOutputThumbName(string outputFileName)
        {
            string strThumbnailName = Path.GetFileNameWithoutExtension(outputFileName);

            if (!string.IsNullOrEmpty(PersistentProps.textBoxThumbnailExtension))
            {
                strThumbnailName += PersistentProps.textBoxThumbnailExtension;
            }

            if (PersistentProps.IsLowerCaseExtension)
            {
                //not PhotoShop PSD
                if (string.Compare(PersistentProps.comboBoxThumbnailFormat, "PhotoShop PSD") != 0)
                {
                    strThumbnailName = strThumbnailName + "." + PersistentProps.comboBoxThumbnailFormat.ToLower();
                }
                else
                {
                    strThumbnailName += ".psd";
                }
            }
            else // File Extension in upper case
            {
                //not PhotoShop PSD
                if (string.Compare(PersistentProps.comboBoxThumbnailFormat, "PhotoShop PSD") != 0)
                {
                    strThumbnailName = strThumbnailName + "." + PersistentProps.comboBoxThumbnailFormat.ToUpper();
                }
                else
                {
                    strThumbnailName += ".PSD";
                }
            }
            return strThumbnailName;
        }
    }
}
