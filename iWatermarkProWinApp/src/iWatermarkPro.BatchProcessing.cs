/*
 * Runs one batch worker that watermarks a list of images and writes each result to the output
 * folder. Before any image is read it checks the thumbnail size, reloads every selected watermark
 * from its file and rejects batches with more than one stegomark or a stegomark with non-JPG
 * output. Each image then goes through these steps in turn: backup, output naming, the
 * duplicate-file choice, resizing, the visible watermarks, the unregistered mark, thumbnails, the
 * save and the stegomark embed. The method shares the output name counter and the overwrite choice
 * with other parallel calls through globalLock. Progress goes out as a ProcessWatermarkEvent
 * carrying a small JPEG preview.
 */
using ImageMagick;
using iWatermarkPro.Core;
using iWatermarkPro.Stegomark;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.Views;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;

namespace iWatermarkProWinApp
{
	public partial class iWatermarkPro
	{
        /// <summary>
        /// Runs on a worker thread, so every message box is marshalled to the UI through
        /// Dispatcher.Invoke, which blocks this worker until the user closes it.
        /// </summary>
        private static void StartProcessing(List<DragDropImageInfo> imageListToProcess, CancellationToken token, string date, string time)
        {
            // The overwrite choice is reset once per batch by StartWatermarkProcessing, so an
            // answer given in one of the parallel tasks holds for the others.
            var isValidThumb = false;
            // The thumbnail size is validated once per batch. An invalid size only warns the user,
            // and the batch goes on with thumbnail creation turned off for every image.
            if (PersistentProps.IsCreateThumbnailsEnabled)
            {
                if (utilFileIOAndImage.ValidWidthHeightofThumb(PersistentProps.textBoxThumbnailWidth, 
                    PersistentProps.textBoxThumbnailHeight))
                isValidThumb = true;   
                else
                {
                    isValidThumb = false;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        return MessageBox.Show(MainWindow.main, gResx.GetString("Valuesmallthumbnail", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    });
                }
            }

            // The list is built inside this call from freshly parsed files, so each parallel call
            // works on its own watermark models. The per-image text changes at the text-watermark
            // step therefore stay within one worker.
            List<IWatermarkBaseModel> selectedWatermarkList = new List<IWatermarkBaseModel>();
            foreach (IWatermarkBaseModel watermark in SelectedWatermarks)
            {
                // A watermark file that fails to load or parse is left out of the batch, logged and
                // named to the user.
                try
                {
                    // Each watermark is re-read from its file through IWKParser instead of using
                    // the selected object itself. A null model is dropped without logging or a
                    // message.
                    iWatermarkProWinApp.Models.IWatermarkBaseModel watermarkToApply = new IWKParser().Load(watermark.WatermarkFileFullPath).CreateNewWatermarkModel();
                    if (watermarkToApply != null)
                    {
                        selectedWatermarkList.Add(watermarkToApply);
                    }
                }
                catch (Exception e)
                {
                    LogManager.GetInstance().GoLogMessage("Error loading watermark file '" + watermark.WatermarkFileFullPath + "'. Error details: " + e.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        return MessageBox.Show(MainWindow.main, gResx.GetString("ErrorLoadingWatermark", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(watermark.WatermarkFileFullPath) + "'.",
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    });
                }
                
            }
            LogManager.GetInstance().GoLogMessage("Starting processing " + imageListToProcess.Count.ToString() + " records", globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
            // Watermarks are applied in the order SortWatermarksToApply returns. Element 0 of that
            // order also supplies the name used for the output folder and the thumbnails.
            var watermarksToApply = SortWatermarksToApply(selectedWatermarkList);
            bool onlyStegoMark = false;
            var stegomarkWatermarksCount = watermarksToApply.Where(x => x.Type == WatermarkTypes.ios_HIDDENStego).Count();
            // When the stegomark is the only watermark, it is embedded straight from the source
            // file rather than from a re-encoded copy, unless the unregistered mark is drawn.
            if(watermarksToApply.Count == 1 && stegomarkWatermarksCount == 1)
            {
                onlyStegoMark = true;
            }
            
            // Both stegomark checks return before any image is read, backed up or counted, so a
            // rejected batch leaves no output.
            if(stegomarkWatermarksCount > 1)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    return MessageBox.Show(MainWindow.main, gResx.GetString("oneStegomarkatatime", Thread.CurrentThread.CurrentCulture),
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                });
                return;
            }

            // A stegomark is only allowed with output format JPG, which is the format the
            // StegomarksupportJPG message refers to.
            if (stegomarkWatermarksCount == 1 && PersistentProps.outputImageFormat != (int)OutputImageFormatEnum.JPG)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    return MessageBox.Show(MainWindow.main, gResx.GetString("StegomarksupportJPG", Thread.CurrentThread.CurrentCulture),
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                });
                return;
            }


            // The stopwatch covers the whole call, so the elapsed time in each progress event is
            // cumulative, not per image.
            var watch = Stopwatch.StartNew();
            IWatermarkBaseModel UnregisteredWatermarkItem = null;

            // The default mark is added only when neither the registration flag nor the activation
            // flag is set. It is created once and drawn on every image after all the selected
            // watermarks.
            if (!globalDefines.isRegistered && !PersistentProps.IsActivated)
            {
                UnregisteredWatermarkItem = CreateUnregisteredWatermark();
                LogManager.GetInstance().GoLogMessage("Unregistered version of iWatermark Pro 2, Default watermark will apply", globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
            }
            else
            {
                LogManager.GetInstance().GoLogMessage("Registered version of iWatermark Pro 2", globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
            }
            foreach (DragDropImageInfo SelectedImage in imageListToProcess)
            {
                try
                {
                    // Cancellation is checked only at the start of each image, so an image already
                    // in progress is finished and saved.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    // The path is rebuilt from folder and file name with a backslash separator. A
                    // file that no longer exists is logged and skipped without a message to the
                    // user.
                    string _sourceImagePath = SelectedImage.ImageFolder + "\\" + SelectedImage.ImageFileNameOnly;
                    if (!StringExtensions.IsValidExistingFile(_sourceImagePath))
                    {
                        LogManager.GetInstance().GoLogMessage("Image Source Error unreadable input: " + _sourceImagePath, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
                        continue;
                    }
                    ImageReader imageReader = new ImageReader(_sourceImagePath);
                    BitmapSource bmpSrc = imageReader.LoadImage().ToBitmapSource();
                    LogManager.GetInstance().GoLogMessage("Processing: " + _sourceImagePath, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
                    try
                    {
                        // If the backup throws, the image is skipped entirely and nothing is
                        // written for it.
                        if (imageListToProcess.Count > 0 && PersistentProps.IsSaveBackupFiles)
                        {
                            utilFileIOAndImage.BackupInputFile(_sourceImagePath, GetBackupfolderPath());
                        }
                    }
                    catch
                    {
                        continue;
                    }

                    // The folder can depend on the first watermark's name, the camera model, make
                    // and lens read by ImageReader, and the batch date and time. An empty result
                    // stops this worker after telling the user to set a folder.
                    string outputFolderPath = GetOutputFileLocation(SelectedImage, watermarksToApply[0].Name, imageReader.model, imageReader.make, imageReader.lensmodel, date, time, false);
                    if (outputFolderPath == null || outputFolderPath == string.Empty)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            return MessageBox.Show(MainWindow.main, gResx.GetString("setfolderbeforeprocess", Thread.CurrentThread.CurrentCulture),
                                globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                        });
                        return;
                    }
                    
                    // The lock covers the output name counter and the shared overwrite choice,
                    // and is released on every exit from this section.
                    globalLock.Wait();
                    string watermarkedFileName;
                    try
                    {
                        // The name is derived from the source path, the shared sequence counter,
                        // the batch size, the camera model and the horizontal DPI. It is read
                        // under the lock so two workers never get the same counter value.
                        watermarkedFileName = MakeOutputFileName(_sourceImagePath, _processImageCount, imageListToProcess.Count, imageReader.model, bmpSrc.DpiX.ToString());
                        if (File.Exists(Path.Combine(outputFolderPath, watermarkedFileName)))
                        {

                            // Unknown, Replace and NoReplace are per-file answers, so the dialog
                            // is shown again for the next duplicate. ReplaceAll and NoReplaceAll
                            // skip the dialog and are reused for the rest of the batch and by the
                            // other workers.
                            if (_overwriteOutput == OverwriteOutputChoice.Unknown || _overwriteOutput == OverwriteOutputChoice.Replace || _overwriteOutput == OverwriteOutputChoice.NoReplace)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // The dialog result is written into the shared field from the
                                    // UI thread while this worker holds the lock and waits.
                                    return _overwriteOutput = ReplaceDuplicateFileDlg.Show(MainWindow.main, watermarkedFileName);
                                });
                            }
                            if (_overwriteOutput == OverwriteOutputChoice.NoReplace)
                            {
                                LogManager.GetInstance().GoLogMessage("Skipped Replacig: " + Path.Combine(outputFolderPath, watermarkedFileName), globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
                                // Skipping with continue leaves through the finally, so the lock
                                // is released and the counter is not advanced for this image.
                                continue; 
                            }
                            if (_overwriteOutput == OverwriteOutputChoice.Stop)
                            {
                                LogManager.GetInstance().GoLogMessage("Aborted processing: " + Path.Combine(outputFolderPath, watermarkedFileName), globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
                                // The other parallel tasks stop too.
                                tokenSource?.Cancel();
                                return; 
                            }
                            if (_overwriteOutput == OverwriteOutputChoice.NoReplaceAll)
                            {
                                LogManager.GetInstance().GoLogMessage("Skipped Replacig: " + Path.Combine(outputFolderPath, watermarkedFileName), globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog);
                                continue; 
                            }
                            if (_overwriteOutput == OverwriteOutputChoice.Replace || _overwriteOutput == OverwriteOutputChoice.ReplaceAll)
                            {
                                try
                                {
                                    // A failed delete is ignored and processing goes on, leaving
                                    // the existing file in the output path when the save runs.
                                    File.Delete(Path.Combine(outputFolderPath, watermarkedFileName));
                                }
                                catch
                                {
                                
                                }
                            }
                        }
                        // Only images that pass the duplicate check advance the counter. Its value
                        // is later reported as the number of images done.
                        _processImageCount++;
                    }
                    finally
                    {
                        globalLock.Release();
                    }
                    if (PersistentProps.IsResizeImagesEnabled)
                    {
                        // Sizing options 0 to 2 resize by aspect ratio; higher indexes resize by
                        // percentage. The dimensions captured next are taken after this resize.
                        bmpSrc = ((PersistentProps.comboBoxSizingOptionSelectedIndex <= 2) ? ResizeImageBasedOnAspectRatio(bmpSrc) : ResizeImageBasedOnPercentage(bmpSrc));
                    }
                    int originalImageSourceWidth = bmpSrc.PixelWidth;
                    int originalImageSourceHeight = bmpSrc.PixelHeight;
                    string fullPathToTemporaryThumbnailFile = null;
                    StegomarkWatermarkModel stegomarkModel = null;

                    for (int watermarkIndex = 0; watermarkIndex < watermarksToApply.Count; watermarkIndex++)
                    {
                        IWatermarkBaseModel watermarkToApply = watermarksToApply[watermarkIndex];
                        // Check if there's a stegomark watermark in the watermarksToApply List.
                        if (watermarkToApply.Type != WatermarkTypes.ios_HIDDENStego)
                        {
                            // For the three text types, the text to draw is resolved for each
                            // image from the template and the source image's data. The model is
                            // updated in place before it is applied.
                            if (watermarkToApply.Type == WatermarkTypes.ios_TEXT || watermarkToApply.Type == WatermarkTypes.ios_ARC_TEXT || watermarkToApply.Type == WatermarkTypes.ios_BANNER_TEXT)
                            {
                                (watermarkToApply as TextWatermarkModel).WatermarkActualText = WatermarkTagValues.GetWatermarkTextString(imageReader, (watermarkToApply as TextWatermarkModel).WatermarkText, imageReader.sourceImagePath);
                            }

                            // A negative Y offset makes the image taller before the watermark is
                            // applied, so the mark can sit outside the original picture area.
                            float extendedWatermarkedImageOffsetValue = watermarkToApply.GetOffsetYLocation();

                            if (extendedWatermarkedImageOffsetValue < 0)
                            {
                                // When the previous watermark also had a negative offset, the
                                // extension becomes current minus previous. For example, current
                                // -40 and previous -30 give -40 + 80 = 40, then 40 + (-30) = 10,
                                // then times -1 = -10. So only the extra height beyond what the
                                // previous watermark added is requested.
                                if (watermarkIndex > 0 && watermarksToApply[watermarkIndex - 1].GetOffsetYLocation() < 0)
                                {
                                    extendedWatermarkedImageOffsetValue = watermarkToApply.GetOffsetYLocation() + (watermarkToApply.GetOffsetYLocation() * -2);

                                    extendedWatermarkedImageOffsetValue += watermarksToApply[watermarkIndex - 1].GetOffsetYLocation();

                                    extendedWatermarkedImageOffsetValue *= -1;
                                }

                                // The first watermark passes the value as it is. Later watermarks
                                // add 1 to it before calling ExtendProcessingImagebyHeightNew.
                                if (watermarkIndex == 0)
                                {
                                    bmpSrc = ExtendProcessingImagebyHeightNew(bmpSrc, (int)extendedWatermarkedImageOffsetValue + 0);
                                }
                                else
                                {
                                    bmpSrc = ExtendProcessingImagebyHeightNew(bmpSrc, (int)extendedWatermarkedImageOffsetValue + 1);
                                }
                            }

                            bmpSrc = watermarkToApply.ApplyWaterMark(bmpSrc, _sourceImagePath);
                        }

                        else
                        {
                            // The stegomark is not drawn here. It is only remembered and embedded
                            // into the saved file after the save, whatever its position in the
                            // list.
                            stegomarkModel = watermarkToApply as StegomarkWatermarkModel;
                        }
                    }

                    // Without resizing, the result is scaled back to the width and height captured
                    // before the watermarks. Any height added by the negative offsets is therefore
                    // squeezed back into the original size.
                    if (!PersistentProps.IsResizeImagesEnabled)
                    {
                        bmpSrc = utilFileIOAndImage.ResizeImage(bmpSrc, new Size(originalImageSourceWidth, originalImageSourceHeight), bmpSrc.DpiX, bmpSrc.DpiY);
                    }
                    if (UnregisteredWatermarkItem != null)
                    {
                        bmpSrc = UnregisteredWatermarkItem.ApplyWaterMark(bmpSrc, _sourceImagePath);
                    }

                    // When thumbnail creation reports failure, this worker stops and skips all of
                    // its remaining images, not just this one.
                    if (isValidThumb && !CreateThumbnailImages(imageReader, bmpSrc, _sourceImagePath, outputFolderPath, watermarkedFileName, watermarksToApply[0].Name, SelectedImage, PersistentProps.IsAddNonDefinedProfile, PersistentProps.IsAddDefinedProfile))
                    {
                        return;
                    }
                    if (bmpSrc != null)
                    {
                        string outputFilePath = Path.Combine(outputFolderPath, watermarkedFileName);
                        string tempraryOutputPath = "";
                        // With a stegomark, the image is first saved under the same file name in
                        // the temp folder. The embed step then writes the final file to the output
                        // path, and the temp copy is deleted afterwards.
                        if(stegomarkModel != null)
                        {
                             tempraryOutputPath = globalDefines.GetTempFolderFullyQualifiedPath();
                            string outputFileName = Path.GetFileName(outputFilePath);
                            tempraryOutputPath = string.Format("{0}\\{1}", tempraryOutputPath, outputFileName);
                        }
                        else
                        {
                            tempraryOutputPath = outputFilePath;
                            // Output format RAW cannot be used for RAW sources. Such an image is
                            // skipped without saving and without a progress event, although its
                            // sequence number has already been used.
                            if (PersistentProps.outputImageFormat == (int)OutputImageFormatEnum.RAW)
                            {
                                // The source extension is lower-cased before it is compared with
                                // the list of RAW source extensions.
                                if (globalDefines._supportedSourceRAWImagesExtensions.Contains(Path.GetExtension(_sourceImagePath).ToLower()))
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        return MessageBox.Show(MainWindow.main, "iWatermarkPro does not save RAW images in RAW output format", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                                    });
                                    continue;
                                }
                            }
                        }


                        // The file date is either the source file's creation time or the current
                        // time, depending on the setting. Quality, format and colour-profile
                        // options come from the persistent settings.
                        imageReader.GetColorSpaceConverter().SaveOutputImageInNativeFormat(
                            bmpSrc, _sourceImagePath, tempraryOutputPath, PersistentProps.IsCopyInputCreationDateToOutputFile ? System.IO.File.GetCreationTime(_sourceImagePath) : DateTime.Now,
                            PersistentProps.OutputImageQuality, globalDefines.GetOutputImageFileFormat(), PersistentProps.IsAddNonDefinedProfile, PersistentProps.IsAddDefinedProfile);


                        if (stegomarkModel != null)
                        {
                            // The embed runs on the UI thread while the shared lock is held, so
                            // stegomark embedding from parallel workers happens one file at a
                            // time.
                            globalLock.Wait();
                            try
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    StegoMarkWatermark stegomarkWatermark = new StegoMarkWatermark(stegomarkModel);
                                    // The embed reads the original source file only when the
                                    // stegomark is the sole watermark and no unregistered mark is
                                    // drawn. Otherwise it reads the watermarked temp copy.
                                    stegomarkWatermark.EmbedStegomark(imageReader, onlyStegoMark && UnregisteredWatermarkItem == null ? _sourceImagePath : tempraryOutputPath, outputFilePath);
                                });
                            }
                            finally
                            {
                                globalLock.Release();
                            }
                            if (File.Exists(tempraryOutputPath))
                            {
                                File.Delete(tempraryOutputPath);
                            }
                        }
                    }

                    try
                    {
                        // A preview of at most 60 by 60 pixels is written as a JPEG to the temp
                        // folder, named after the output file. The progress event then carries the
                        // shared count, the size of the main window's source list and the
                        // cumulative time.
                        BitmapSource previewSource = utilFileIOAndImage.ResizeImageBasedOnAspectRatio(bmpSrc, new Size(60, 60), bmpSrc.DpiX, bmpSrc.DpiY);
                        fullPathToTemporaryThumbnailFile = Path.Combine(globalDefines.GetTempFolderFullyQualifiedPath(), Path.GetFileNameWithoutExtension(watermarkedFileName)) + ".jpg";

                        MagickImage image = new MagickImage();
                        image.Read(previewSource.ToByteArray());
                        image.Write(fullPathToTemporaryThumbnailFile, MagickFormat.Jpeg);
                        image.Dispose();
                        LogManager.GetInstance().GoLogMessage($"Image Dispose: #({bmpSrc.GetHashCode().ToString()})", globalDefines.pLogStatus.WRITE_DEBUGINFO_LOG, true);

                        _eventAgreegator.GetEvent<ProcessWatermarkEvent>().Publish(new WatermarkProcessEventPayload(
                         _processImageCount, MainWindow._sourceImageFilesList.Count, fullPathToTemporaryThumbnailFile, _sourceImagePath, watch.ElapsedMilliseconds));
                    }
                    catch
                    {

                    }
                }
                catch (Exception e)
                {   
                    // Any other error with this image is logged with the configured output folder
                    // and shown to the user. The loop then carries on with the next image.
                    LogManager.GetInstance().GoLogMessage("Error while applying watermark. Detail:\n\t" + PersistentProps.outputFolderPath + " ,Exception Details: " + e.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        return MessageBox.Show(MainWindow.main, gResx.GetString("FailedApplyWatermark", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    });
                }
            }
        }
    }
}
