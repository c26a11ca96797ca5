/*
 * Runs the watermarking jobs and keeps the main window's toolbar state current through Prism
 * events. LoadApplicationSettings subscribes to the filter and output-folder events, and each of
 * those handlers ends by republishing the image counts and whether a job can start.
 * StartWatermarkProcessing checks the resize settings, saves the selected watermarks, and hands a
 * copy of the input list to StartProcessing on one or three pool tasks.
 * StartSelectedWatermarkProcessing runs a single input entry through StartSelectedProcessing,
 * which draws every selected watermark, saves the image and publishes its progress. The runs share
 * the static SelectedWatermarks, _overwriteOutput, _processImageCount and _processImageTime,
 * MainWindow._sourceImageFilesList and the persisted settings.
 */
using iWatermarkPro.Core;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Properties;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.Views;
using ImageMagick;
using MetadataExtractor;
using Microsoft.Win32;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp
{
    public partial class iWatermarkPro
    {
        public static MainWindowViewModel mainViewModel;
        /// <summary>
        /// Answer to the duplicate-output prompt, read and updated by StartSelectedProcessing.
        /// StartWatermarkProcessing sets it back to Unknown at the start of every run, so the
        /// answer lasts for that run only.
        /// </summary>
        public static OverwriteOutputChoice _overwriteOutput = OverwriteOutputChoice.Unknown;
        /// <summary>
        /// The watermarks selected in the library (WatermarksListingPage keeps this in step with
        /// its grid); the runs apply these, and the last one is open in the editor.
        /// </summary>
        public static ObservableCollection<IWatermarkBaseModel> SelectedWatermarks = new ObservableCollection<IWatermarkBaseModel>();
        /// <summary>
        /// Shorthand for the default instance of the persisted settings class. Assigning a property
        /// here only changes memory; the code calls Save to keep the change for the next session.
        /// </summary>
        private static iWatermarkProWinApp.Properties.iWatermarkProWinApp PersistentProps
        {
            get
            {
                return iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default;
            }
        }

        /// <summary>
        /// The earlier tokens are removed before subscribing again, so calling this more than once
        /// leaves one subscription per event. Both FilterPagePropertyChangeEvent and
        /// EnableFilterEvent lead to the same handler.
        /// </summary>
        private static void SuscribeFilterPagePropertyChangeEvent()
        {
            // Unregister previous event
            if (_filterPropertyChangeEventToken != null)
                _eventAgreegator.GetEvent<FilterPagePropertyChangeEvent>().Unsubscribe(
                    _filterPropertyChangeEventToken);

            // Register event to get messages
            _filterPropertyChangeEventToken = _eventAgreegator.GetEvent<FilterPagePropertyChangeEvent>().Subscribe(
                OnFilterPagePropertyChange);

            // Unregister previous event
            if (_filterEnableDisableEventToken != null)
                _eventAgreegator.GetEvent<EnableFilterEvent>().Unsubscribe(_filterEnableDisableEventToken);

            // Register event to get messages
            _filterEnableDisableEventToken = _eventAgreegator.GetEvent<EnableFilterEvent>().Subscribe(
                OnFilterPagePropertyChange);
        }

        /// <summary>
        /// The bool payload is ignored. The input list is rebuilt first, so the counts, the
        /// watermark reload and the can-run flag that follow all see the filtered list.
        /// </summary>
        private static void OnFilterPagePropertyChange(bool obj)
        {
            LoadInputFilesFolders();
            PublishChangeImageListEvents();
            LoadSelectedWatermark(SelectedWatermarks);
            PublishCanExecuteWatermarkJob();
        }

        /// <summary>
        /// Publishes a (current, total) pair for the toolbar counter, with the current position
        /// 1-based. For example, imageIndex 0 with 5 files gives (1, 5), and an empty list gives
        /// (0, 0) whatever the index is.
        /// </summary>
        private static void PublishChangeImageListEvents()
        {
            try
            {
                // Update Image File count visible on Toolbar
                var currImageIndex = MainWindow._sourceImageFilesList.Count > 0 ? (MainWindow.imageIndex + 1) : 0;
                // ImagesLoadMessageEvent carries the counter pair, and FilterImagesMessageEvent
                // carries the filter note.
                _eventAgreegator.GetEvent<ImagesLoadMessageEvent>().Publish(
                    new Tuple<int, int>(currImageIndex, MainWindow._sourceImageFilesList.Count));

                // Display No. of Filtered Files as Message
                var filterMessage = MainWindow.filteredImagesCount == 0
                    ? string.Empty
                    : "(" + MainWindow.filteredImagesCount + " File(s) Filtered)";
                // An empty string clears the note when nothing is filtered. With 3 files filtered
                // out, the text is "(3 File(s) Filtered)". Any exception in this method is
                // swallowed, so the toolbar keeps its old text.
                _eventAgreegator.GetEvent<FilterImagesMessageEvent>().Publish(filterMessage);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A job can run when there is at least one input file and the output is automatic or the
        /// manual output folder exists on disk. For example, 4 files with a manual folder that has
        /// been deleted publish false.
        /// </summary>
        public static void PublishCanExecuteWatermarkJob()
        {
            if (MainWindow._sourceImageFilesList.Count > 0 && PersistentProps.IsOutputAutomatic == false &&
                System.IO.Directory.Exists(PersistentProps.outputFolderPath))
                _eventAgreegator.GetEvent<CanExecuteWatermarkJob>().Publish(true);
            else if (MainWindow._sourceImageFilesList.Count > 0 && PersistentProps.IsOutputAutomatic == true)
                _eventAgreegator.GetEvent<CanExecuteWatermarkJob>().Publish(true);
            else
                _eventAgreegator.GetEvent<CanExecuteWatermarkJob>().Publish(false);
        }

        /// <summary>
        /// Call this once at startup. It wires the subscriptions and then publishes the starting
        /// counter and run state, so the toolbar is correct before any event arrives.
        /// </summary>
        public static void LoadApplicationSettings()
        {
            SuscribeFilterPagePropertyChangeEvent();
            _eventAgreegator.GetEvent<SetOutputFolderEvent>().Subscribe(OnSetOutputFolder);
            PublishChangeImageListEvents();
            PublishCanExecuteWatermarkJob();
        }

        /// <summary>
        /// The folder chosen from the main window's menu becomes the output folder, as on the
        /// output page.
        /// </summary>
        private static void OnSetOutputFolder(string folderPath)
        {
            // The folder is saved and copied to the shell-extension settings before the can-run
            // state is republished, because that state depends on the folder existing.
            PersistentProps.outputFolderPath = folderPath;
            PersistentProps.Save();
            SaveSettingsforShellExtension();
            PublishCanExecuteWatermarkJob();
        }

        /// <summary>
        /// Checks that the resize target is not below the minimum allowed. Sizing indexes 1 and 4
        /// check the height, 2 and 5 check the width, and 0 and 3 check both. On OK the value is
        /// set to 50 and saved; on Cancel the method returns false and the caller stops the run.
        /// </summary>
        private static bool ProcessWithDefaultResizingOptions()
        {
            // proceed starts false, so a sizing index outside 0 to 5 returns false and the run
            // does not start.
            var proceed = false;

            if (PersistentProps.comboBoxSizingOptionSelectedIndex == 1 ||
                PersistentProps.comboBoxSizingOptionSelectedIndex == 4)
            {
                //Reset Height to 50 pixels beacuse Input Height Value is less than 15 pixels
                if (PersistentProps.ResizeImageWithinHeight < globalDefines.defaultMinHeight)
                {
                    // The message is built from a resource string, the current height value and a
                    // second resource string. OK resets the height, and Cancel refuses the run.
                    if (MessageBox.Show(gResx.GetString("HeightValue", Thread.CurrentThread.CurrentCulture) +
                                        PersistentProps.ResizeImageWithinHeight +
                                        gResx.GetString("ResetMinimumHeight", Thread.CurrentThread.CurrentCulture),
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OKCancel,
                            MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        // Example: index 4 with a height below globalDefines.defaultMinHeight and
                        // OK pressed sets the height to 50, saves it and proceeds.
                        PersistentProps.ResizeImageWithinHeight = 50;
                        PersistentProps.Save();
                        proceed = true;
                    }
                    else
                    {
                        proceed = false;
                    }
                }
                else
                {
                    proceed = true;
                }
            }

            // The sizing index holds one value, so at most one of these three blocks runs.
            if (PersistentProps.comboBoxSizingOptionSelectedIndex == 2 ||
                PersistentProps.comboBoxSizingOptionSelectedIndex == 5)
            {
                //Reset Width to 50 pixels beacuse Input Width Value is less than 15 pixels
                if (PersistentProps.ResizeImageWithinWidth < globalDefines.defaultMinWidth)
                {
                    if (MessageBox.Show(gResx.GetString("WidthValue", Thread.CurrentThread.CurrentCulture) +
                                        PersistentProps.ResizeImageWithinWidth +
                                        gResx.GetString("ResetMinimumWidth", Thread.CurrentThread.CurrentCulture),
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OKCancel,
                            MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        PersistentProps.ResizeImageWithinWidth = 50;
                        PersistentProps.Save();
                        proceed = true;
                    }
                    else
                    {
                        proceed = false;
                    }
                }
                else
                {
                    proceed = true;
                }
            }

            // Height is checked first. A Cancel there stops the run before the width prompt can
            // appear.
            if (PersistentProps.comboBoxSizingOptionSelectedIndex == 0 ||
                PersistentProps.comboBoxSizingOptionSelectedIndex == 3)
            {
                //Reset Height and Width to 50 pixels when the Input Value is less than 15 pixels
                if (PersistentProps.ResizeImageWithinHeight < globalDefines.defaultMinHeight)
                {
                    if (MessageBox.Show(gResx.GetString("HeightValue", Thread.CurrentThread.CurrentCulture) +
                                        PersistentProps.ResizeImageWithinHeight +
                                        gResx.GetString("ResetMinimumHeight", Thread.CurrentThread.CurrentCulture),
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OKCancel,
                            MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        PersistentProps.ResizeImageWithinHeight = 50;
                        PersistentProps.Save();
                        proceed = true;
                    }
                    else
                    {
                        proceed = false;
                    }
                }
                else
                {
                    proceed = true;
                }

                // A Cancel on height stops here, so the width answer cannot overwrite it.
                if (!proceed)
                    return false;

                // The width is checked only after the height is accepted, or after it has been
                // reset to 50.
                if (PersistentProps.ResizeImageWithinWidth < globalDefines.defaultMinWidth)
                {
                    if (MessageBox.Show(gResx.GetString("WidthValue", Thread.CurrentThread.CurrentCulture) +
                                        PersistentProps.ResizeImageWithinWidth +
                                        gResx.GetString("ResetMinimumWidth", Thread.CurrentThread.CurrentCulture),
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OKCancel,
                            MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        PersistentProps.ResizeImageWithinWidth = 50;
                        PersistentProps.Save();
                        proceed = true;
                    }
                    else
                    {
                        proceed = false;
                    }
                }
                else
                {
                    proceed = true;
                }
            }

            return proceed;
        }

        /// <summary>
        /// async void, so the caller gets no task to await and cannot observe failures.
        /// </summary>
        public static async void StartSelectedWatermarkProcessing(string path)
        {
            // The selected watermarks are saved first, because the worker reloads them from their
            // files; the input list's entry keeps the folder the file was added with.
            foreach (var wtData in SelectedWatermarks)
            {
                SaveWatermark(wtData);
            }
            // The path must match an entry's ImageFullyQualifiedPath exactly, because First throws
            // when no entry matches.
            var currenItemInfo = MainWindow._sourceImageFilesList.First(image => image.ImageFullyQualifiedPath == path);
            // The work runs on a pool thread, so the window stays responsive. Every dialog the
            // worker shows goes back through the Dispatcher.
            await Task.Run(() => { StartSelectedProcessing(currenItemInfo); });
            // A forced collection follows each single-image job so that its large bitmaps are
            // released.
            GC.Collect(3, GCCollectionMode.Forced, false, true);
        }

        /// <summary>
        /// Processes one input image on a pool thread, in this order: reload the watermarks, check
        /// the stegomark rules, load and back up the source, choose the output folder and file
        /// name, settle duplicates, resize, draw each watermark, save, embed the stegomark, then
        /// publish a preview and progress.
        /// </summary>
        static private void StartSelectedProcessing(DragDropImageInfo currenItemInfo)
        {
            // A thumbnail size that fails validation only shows an error. The image is still
            // processed, but no thumbnails are made.
            bool isValidthumb = false;
            //validate thumbnail width and height
            if (PersistentProps.IsCreateThumbnailsEnabled)
            {
                if (utilFileIOAndImage.ValidWidthHeightofThumb(PersistentProps.textBoxThumbnailWidth,
                        PersistentProps.textBoxThumbnailHeight))
                {
                    isValidthumb = true;
                }
                else
                {
                    isValidthumb = false;
                    // This method runs off the UI thread, so each MessageBox is shown through
                    // Dispatcher.Invoke and MainWindow.main becomes its owner.
                    Application.Current.Dispatcher.Invoke(() =>
                        MessageBox.Show(MainWindow.main,
                            gResx.GetString("Valuesmallthumbnail", Thread.CurrentThread.CurrentCulture),
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                            MessageBoxImage.Error));
                }
            }

            var loadedWatermarks = new List<IWatermarkBaseModel>();
            // Each watermark is reloaded from its saved file, so the job uses a fresh model. A file
            // that fails to load is logged and named to the user; one that returns null is dropped.
            foreach (var wtData in SelectedWatermarks)
            {
                try
                {
                    //Create New Di data
                    var newWatermarkData =
                        new IWKParser().Load(wtData.WatermarkFileFullPath).CreateNewWatermarkModel();

                    //Add WatermarkData to the list
                    if (newWatermarkData != null)
                        loadedWatermarks.Add(newWatermarkData);
                }
                catch (Exception ex)
                {
                    LogManager.GetInstance().GoLogMessage("Error loading watermark file '" + wtData.WatermarkFileFullPath + "'. Error details: " + ex.Message, LogMessageTypes.Warning, true);
                    Application.Current.Dispatcher.Invoke(() =>
                        MessageBox.Show(MainWindow.main,
                            gResx.GetString("ErrorLoadingWatermark", Thread.CurrentThread.CurrentCulture) + Path.GetFileName(wtData.WatermarkFileFullPath) + "'.",
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                            MessageBoxImage.Error));
                }
            }

            // Everything below uses the order returned by SortWatermarksToApply. The first entry's
            // Name also names the output folder and the thumbnails.
            var watermarksToApply = SortWatermarksToApply(loadedWatermarks);

            //Check for Only Stegomark
            var onlyStegoMark = false;
            // Only one hidden stegomark is allowed per image, and it requires JPEG output. Both
            // rules are checked here, before any file is touched.
            var steganographyCount = watermarksToApply
                .Where(x => x.Type == WatermarkTypes.ios_HIDDENStego)
                .Count();

            // "Only stegomark" means nothing is drawn. The stegomark is then embedded from the
            // original source file rather than from the temporary output, unless the unregistered
            // mark is drawn.
            if (watermarksToApply.Count == 1 && steganographyCount == 1)
                onlyStegoMark = true;

            if (steganographyCount > 1)
            {
                //Allow only one Stegomark
                Application.Current.Dispatcher.Invoke(() =>
                    MessageBox.Show(MainWindow.main,
                        gResx.GetString("oneStegomarkatatime", Thread.CurrentThread.CurrentCulture),
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                        MessageBoxImage.Error));
                // Stops this image only. The summary message at the end is not published.
                return;
            }

            if (steganographyCount == 1 && PersistentProps.outputImageFormat != (int)OutputImageFormatEnum.JPG)
            {
                //Allow only JPEG output for stegomarks
                Application.Current.Dispatcher.Invoke(() =>
                    MessageBox.Show(MainWindow.main,
                        gResx.GetString("StegomarksupportJPG", Thread.CurrentThread.CurrentCulture),
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                        MessageBoxImage.Error));
                // Same early stop as above when a stegomark is combined with a non-JPG output
                // format.
                return;
            }

            // Times this image alone. The elapsed time is added to _processImageTime for the
            // running total.
            var stopWatch = Stopwatch.StartNew();

            IWatermarkBaseModel unRegWatermark = null;

            // The unregistered mark is created only when neither globalDefines.isRegistered nor
            // the saved IsActivated flag is true.
            if (globalDefines.isRegistered == false && PersistentProps.IsActivated == false)
                unRegWatermark = CreateUnregisteredWatermark();

            string newFileName;

            try
            {
                var sourceFilePath = currenItemInfo.ImageFullyQualifiedPath;
                // An unreadable input is logged and skipped without a dialog.
                if (!sourceFilePath.IsValidExistingFile())
                {
                    LogManager.GetInstance().GoLogMessage("Image Source Error unreadable input: " + sourceFilePath,
                        LogMessageTypes.Warning, PersistentProps.IsWritingFilesLog);
                    return;
                }

                // Besides the pixels, the reader supplies camera model, make and lens model for
                // folder naming and text tags, and the colour-space converter that saves the
                // output.
                var imageReader = new ImageReader(sourceFilePath);
                var source = imageReader.LoadImage().ToBitmapSource();

                try
                {
                    // A failed backup is swallowed, and watermarking goes on without it.
                    if (PersistentProps.IsSaveBackupFiles == true)
                        sourceFilePath.BackupInputFile(GetBackupfolderPath());
                }
                catch
                {
                }

                // The date and time strings are taken now, so they name the folder by the time
                // this image is processed.
                string outputFolderPath = GetOutputFileLocation(currenItemInfo, watermarksToApply[0].Name,
                    imageReader.model, imageReader.make, imageReader.lensmodel, DateTime.Now.ToString("yyyy-MM-dd"),
                    DateTime.Now.ToString("HH-mm-ss"), false);

                // With no usable output folder, the user is told to set one and this image is
                // skipped.
                if (outputFolderPath == null || outputFolderPath == string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                        MessageBox.Show(MainWindow.main,
                            gResx.GetString("setfolderbeforeprocess", Thread.CurrentThread.CurrentCulture),
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                            MessageBoxImage.Error));
                    return;
                }

                //Ensure Unique File Name
                newFileName = MakeOutputFileName(sourceFilePath, _processImageCount, 1, imageReader.model,
                    source.DpiX.ToString());

                // Replace and NoReplace are single answers, so the dialog appears again at the
                // next duplicate. ReplaceAll, NoReplaceAll and Stop persist for the rest of the
                // run without prompting.
                if (File.Exists(Path.Combine(outputFolderPath, newFileName)))
                {
                    // Example: the first duplicate shows the dialog and the user picks ReplaceAll.
                    // The file is deleted, and later duplicates are deleted with no dialog.
                    if (_overwriteOutput == OverwriteOutputChoice.Unknown ||             // First Time Duplicate Found
                        _overwriteOutput == OverwriteOutputChoice.Replace ||               // You selected Replace on previous prompt
                        _overwriteOutput == OverwriteOutputChoice.NoReplace)               // You selected NoReplace on previous prompt
                    {
                        // Prompt for Duplicate File meassge
                        Application.Current.Dispatcher.Invoke(() => _overwriteOutput =
                            ReplaceDuplicateFileDlg.Show(MainWindow.main, newFileName));
                    }

                    // NoReplace and NoReplaceAll leave the existing file and skip this image.
                    if (_overwriteOutput == OverwriteOutputChoice.NoReplace)
                    {
                        LogManager.GetInstance()
                            .GoLogMessage("Skipped Replacig: " + Path.Combine(outputFolderPath, newFileName),
                                LogMessageTypes.Warning, PersistentProps.IsWritingFilesLog);
                        return;
                    }

                    // Stop only skips images whose output already exists. Images without a clash
                    // are still processed.
                    if (_overwriteOutput == OverwriteOutputChoice.Stop)
                    {
                        LogManager.GetInstance().GoLogMessage("Aborted processing: " + Path.Combine(outputFolderPath,
                                newFileName),
                            LogMessageTypes.Warning, PersistentProps.IsWritingFilesLog);
                        return;
                    }

                    if (_overwriteOutput == OverwriteOutputChoice.NoReplaceAll)
                    {
                        LogManager.GetInstance()
                            .GoLogMessage("Skipped Replacig: " + Path.Combine(outputFolderPath, newFileName),
                                LogMessageTypes.Warning, PersistentProps.IsWritingFilesLog);
                        return;
                    }
                    else if (_overwriteOutput == OverwriteOutputChoice.Replace ||
                             _overwriteOutput == OverwriteOutputChoice.ReplaceAll)
                    {
                        // Replace Existing Output
                        try
                        {
                            // A failed delete is ignored, and the save below writes to the same
                            // path.
                            File.Delete(Path.Combine(outputFolderPath, newFileName));
                        }
                        catch
                        {
                        }
                    }
                }

                // Sizing indexes 0 to 2 resize by aspect ratio, and higher indexes resize by
                // percentage.
                if (PersistentProps.IsResizeImagesEnabled == true)
                {
                    if (PersistentProps.comboBoxSizingOptionSelectedIndex <= 2)
                        source = ResizeImageBasedOnAspectRatio(source);
                    else if (PersistentProps.comboBoxSizingOptionSelectedIndex > 2)
                        source = ResizeImageBasedOnPercentage(source);
                }

                // Size after any resize but before the watermarks. When resizing is off, the
                // finished image is resized back to these dimensions, including any height added
                // for negative offsets.
                int originalImageSourceWidth = source.PixelWidth;
                int originalImageSourceHeight = source.PixelHeight;
                string outputFilePreview = null;
                StegomarkWatermarkModel steganographyRegionWatermark = null;

                // Watermarks are drawn in sorted order, each on the result of the one before. The
                // stegomark is drawn nowhere here and is kept for after the save.
                for (int i = 0; i < watermarksToApply.Count; i++)
                {
                    if (watermarksToApply[i].Type != WatermarkTypes.ios_HIDDENStego)
                    {
                        // For text types, the tags in the watermark text are filled in from this
                        // image's metadata before drawing.
                        if (watermarksToApply[i].Type == WatermarkTypes.ios_TEXT
                            || watermarksToApply[i].Type == WatermarkTypes.ios_ARC_TEXT
                            || watermarksToApply[i].Type == WatermarkTypes.ios_BANNER_TEXT)
                        {
                            (watermarksToApply[i] as TextWatermarkModel).WatermarkActualText =
                                WatermarkTagValues.GetWatermarkTextString(imageReader,
                                    (watermarksToApply[i] as TextWatermarkModel).WatermarkText, imageReader.sourceImagePath);
                        }

                        // A negative vertical offset makes the canvas taller first through
                        // ExtendProcessingImagebyHeightNew.
                        float verticalOffset = watermarksToApply[i].GetOffsetYLocation();
                        if (verticalOffset < 0)
                        {
                            // When the previous watermark also had a negative offset, the value
                            // becomes current minus previous. For example, current -30 and
                            // previous -20 give -30+60=30, then 30-20=10, negated to -10, and
                            // -10+1=-9 is passed.
                            if (i > 0 && watermarksToApply[i - 1].GetOffsetYLocation() < 0)
                            {
                                verticalOffset = watermarksToApply[i].GetOffsetYLocation() +
                                                 (watermarksToApply[i].GetOffsetYLocation() * -2);
                                verticalOffset += watermarksToApply[i - 1].GetOffsetYLocation();
                                verticalOffset *= -1;
                            }

                            // The first watermark passes its offset unchanged, for example -25. A
                            // later one whose predecessor was not negative passes offset+1, for
                            // example -24.
                            if (i == 0)
                            {
                                source = ExtendProcessingImagebyHeightNew(source,
                                    (int)verticalOffset + 0);
                            }
                            else
                            {
                                source = ExtendProcessingImagebyHeightNew(source,
                                    (int)verticalOffset + 1);
                            }
                        }

                        // ApplyWaterMark returns the drawn image, and it replaces source for the
                        // next watermark.
                        source = watermarksToApply[i].ApplyWaterMark(source, sourceFilePath);
                    }
                    else
                    {
                        // If several were present the run has already stopped, so at most one
                        // stegomark is recorded here.
                        steganographyRegionWatermark = (watermarksToApply[i] as StegomarkWatermarkModel);
                    }
                }

                // Resized back to the size captured before drawing, so the output keeps the
                // input's dimensions.
                if (PersistentProps.IsResizeImagesEnabled == false)
                {
                    source = source.ResizeImage(new Size(originalImageSourceWidth, originalImageSourceHeight), source.DpiX, source.DpiY);
                }

                //Apply Unregistered Watermark logic here.
                if (unRegWatermark != null)
                    source = unRegWatermark.ApplyWaterMark(source, sourceFilePath);

                //Create Thumbnail and Save in sub directory
                if (isValidthumb)
                {
                    //Create Thumbnail and Save in sub directory
                    CreateThumbnailImages(imageReader, source, sourceFilePath,
                        outputFolderPath, newFileName, watermarksToApply[0].Name,
                        currenItemInfo, PersistentProps.IsAddNonDefinedProfile,
                        PersistentProps.IsAddDefinedProfile);
                }

                if (source != null)
                {
                    // With a stegomark, the drawn image is written to the temp folder under the
                    // same file name, and the embedding step writes the final file to
                    // outputFilePath.
                    var outputFilePath = Path.Combine(outputFolderPath, newFileName);

                    //Handle Hidden Steganography Region
                    var tempraryOutputPath = string.Empty;
                    if (steganographyRegionWatermark != null)
                    {
                        tempraryOutputPath = globalDefines.GetTempFolderFullyQualifiedPath();
                        var outputFile = Path.GetFileName(outputFilePath);
                        tempraryOutputPath = $"{tempraryOutputPath}\\{outputFile}";
                    }
                    else
                    {
                        tempraryOutputPath = outputFilePath;
                        // A RAW source with RAW chosen as the output format is refused before
                        // saving, so neither a file nor a progress event is produced.
                        if (PersistentProps.outputImageFormat == (int)OutputImageFormatEnum.RAW &&
                            globalDefines._supportedSourceRAWImagesExtensions.Contains(
                                Path.GetExtension(sourceFilePath).ToLower()))
                        {
                            //Do not save Raw as Raw
                            Application.Current.Dispatcher.Invoke(() =>
                                MessageBox.Show(MainWindow.main,
                                    "iWatermarkPro does not save RAW images in RAW output format",
                                    globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                                    MessageBoxImage.Error));
                            return;
                        }
                    }

                    //Save Image to to Passed output fullyqualifiedpath
                    imageReader.GetColorSpaceConverter().SaveOutputImageInNativeFormat(source,
                        sourceFilePath, tempraryOutputPath,
                        PersistentProps.IsCopyInputCreationDateToOutputFile
                            ? File.GetCreationTime(sourceFilePath)
                            : DateTime.Now, PersistentProps.OutputImageQuality,
                        globalDefines.GetOutputImageFileFormat(), PersistentProps.IsAddNonDefinedProfile,
                        PersistentProps.IsAddDefinedProfile);

                    // Dispatcher.Invoke blocks until embedding finishes, so the temporary file is
                    // deleted only after the final output exists.
                    if (steganographyRegionWatermark != null)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            var embedStegomark = new StegoMarkWatermark(steganographyRegionWatermark);
                            embedStegomark.EmbedStegomark(imageReader,
                                onlyStegoMark && unRegWatermark == null ? sourceFilePath : tempraryOutputPath, outputFilePath);
                        });

                        if (File.Exists(tempraryOutputPath))
                            File.Delete(tempraryOutputPath);
                    }
                }

                // Failures while making the preview or publishing progress are swallowed, and the
                // image's output stays on disk.
                try
                {
                    //write output file path to the listview
                    var previewSource = source.ResizeImageBasedOnAspectRatio(new Size(60, 60), source.DpiX, source.DpiY);
                    // A 60 by 60 JPEG preview for the output list goes to the temp folder, named
                    // after the output file.
                    outputFilePreview = Path.Combine(globalDefines.GetTempFolderFullyQualifiedPath(),
                                            Path.GetFileNameWithoutExtension(newFileName)) +
                                        ".jpg";
                    var img = new MagickImage();
                    img.Read(previewSource.ToByteArray());
                    img.Write(outputFilePreview, MagickFormat.Jpg);
                    img.Dispose();

                    // The progress event that follows raises _processImageCount by one and carries
                    // the preview and source paths.
                    LogManager.GetInstance()
                        .GoLogMessage(
                            "Image Dispose: #(" + source.GetHashCode().ToString() + ")",
                            LogMessageTypes.Debug, true);

                    //progress bar message
                    _eventAgreegator.GetEvent<ProcessWatermarkEvent>().Publish(
                        new WatermarkProcessEventPayload(_processImageCount = _processImageCount + 1, 1,
                            outputFilePreview,
                            sourceFilePath, 1L));

                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // Any failure while handling this image is logged together with the configured
                // output folder and reported to the user.
                LogManager.GetInstance()
                    .GoLogMessage(
                        "Error while applying watermark. Detail:\n\t" + PersistentProps.outputFolderPath +
                        " ,Exception Details: " + ex.Message, LogMessageTypes.Warning, true);
                Application.Current.Dispatcher.Invoke(() =>
                    MessageBox.Show(MainWindow.main,
                        gResx.GetString("FailedApplyWatermark", Thread.CurrentThread.CurrentCulture),
                        globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                        MessageBoxImage.Error));
            }

            //Ticker Message Shows Current Processing Summary

            try
            {
                // Reached only after a full pass or a caught exception, because the early returns
                // above skip it. The ticker shows the running count and the total time rounded to
                // 3 decimals, for example 2.3456 becomes 2.346.
                stopWatch.Stop();
                _processImageTime += stopWatch.ElapsedMilliseconds / 1000.0;

                //Update the progress bar info
                _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(
                    new ApplicationMessageEventPayload
                    {
                        Type = ApplicationMessageTypes.BackgroundProcessing,
                        Message = string.Format("Finished Processing {0} File(s) in {1} seconds",
                            _processImageCount, Math.Round(_processImageTime, 3))
                    });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the whole input list: it checks the resize settings, announces the start, works
        /// through the images on the pool, posts a summary, clears processed inputs when allowed,
        /// and republishes the can-run state. async void, so a caller cannot await it.
        /// </summary>
        public static async void StartWatermarkProcessing()
        {
            try
            {
                // Resize settings are validated on the UI thread before any work starts. A
                // cancelled prompt aborts the whole run, and the process buttons go back to idle.
                if (PersistentProps.IsResizeImagesEnabled == true && ProcessWithDefaultResizingOptions() == false)
                {
                    PublishCanExecuteWatermarkJob();
                    return;
                }

                _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(
                    new ApplicationMessageEventPayload
                    {
                        Type = ApplicationMessageTypes.BackgroundProcessing,
                        Message = "Processing Started"
                    });

                // The progress bar starts at 0 out of the full input count.
                _eventAgreegator.GetEvent<ProcessWatermarkEvent>().Publish(
                    new WatermarkProcessEventPayload(0, MainWindow._sourceImageFilesList.Count, "", "", 0L));

                var stopWatch = Stopwatch.StartNew();

                // The workers reload each watermark from its file, so the edits are saved before
                // the work starts.
                foreach (var wtData in SelectedWatermarks)
                {
                    SaveWatermark(wtData);
                }

                // Create a local copy of _sourceImageFilesList in case this item is modified while processing is going on.
                var sourceImageFilesList =
                    new List<DragDropImageInfo>(MainWindow._sourceImageFilesList);

                // checkBoxStegoApplyToAll is cleared and saved both before and after the run.
                PersistentProps.checkBoxStegoApplyToAll = false;
                PersistentProps.Save();
                // A new token source for each run. Cancelling tokenSource elsewhere reaches every
                // StartProcessing call through this token.
                tokenSource = new CancellationTokenSource();
                var token = tokenSource.Token;
                // The count restarts at zero, and the progress events and final summary report it.
                _processImageCount = 0;
                // A ReplaceAll or NoReplaceAll from an earlier run is never carried over.
                _overwriteOutput = OverwriteOutputChoice.Unknown;

                // If there are more than two Input Files, then let the processing be spread evenly
                // accross three parallel tasks.
                if (sourceImageFilesList.Count > 2 && PersistentProps.IsFastParallelProcesing)
                {
                    // Files are split round-robin by position: with 7 files, the tasks get
                    // positions 0,3,6 and 1,4 and 2,5. Each ElementAt runs the query again and the
                    // counter keeps climbing, but groups come out in order of their first item, so
                    // the split does not change.
                    int fileCounter = 0;
                    var task_parts = from item in sourceImageFilesList
                        group item by fileCounter++
                        % 3
                        into part
                        select part.AsEnumerable();

                    // The Count > 2 check guarantees three groups, so ElementAt(2) exists.
                    var taskOneFiles = new List<DragDropImageInfo>(task_parts.ElementAt(0).ToList());
                    var taskTwoFiles = new List<DragDropImageInfo>(task_parts.ElementAt(1).ToList());
                    var taskThreeFiles = new List<DragDropImageInfo>(task_parts.ElementAt(2).ToList());

                    // The three parts run at once, and the run waits for all of them. Each task
                    // reads its own date and time when it starts.
                    await Task.WhenAll(
                        Task.Run(() => StartProcessing(taskOneFiles, token, DateTime.Now.ToString("yyyy-MM-dd"),
                            DateTime.Now.ToString("HH-mm-ss"))),
                        Task.Run(() => StartProcessing(taskTwoFiles, token, DateTime.Now.ToString("yyyy-MM-dd"),
                            DateTime.Now.ToString("HH-mm-ss"))),
                        Task.Run(() => StartProcessing(taskThreeFiles, token, DateTime.Now.ToString("yyyy-MM-dd"),
                            DateTime.Now.ToString("HH-mm-ss"))));
                }
                else
                {
                    // With 2 or fewer files, or parallel processing off, a single task handles the
                    // whole list.
                    await Task.Run(() => StartProcessing(sourceImageFilesList, token,
                        DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("HH-mm-ss")));
                }

                PersistentProps.checkBoxStegoApplyToAll = false;
                PersistentProps.Save();

                stopWatch.Stop();
                // Wall-clock time of the whole run in seconds, unrounded, unlike the per-image
                // ticker.
                var elapsedTime = stopWatch.ElapsedMilliseconds / 1000.0;

                _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(
                    new ApplicationMessageEventPayload
                    {
                        Type = ApplicationMessageTypes.BackgroundProcessing,
                        Message = string.Format("Finished Processing {0} File(s) in {1} seconds", _processImageCount.ToString(), elapsedTime)
                    });

                //"Removed Processed Input Files" in Bottom Panel Thumbnails
                if (PersistentProps.inputFolderSettingEnum == (int)InputFolderEnum.ImagesDrag ||
                    PersistentProps.inputFolderSettingEnum == (int)InputFolderEnum.MyPicturesLibrary)
                {
                    RemoveInputFiles();
                    _eventAgreegator.GetEvent<RemoveBottomPanelThumbnailsEvent>().Publish(true);
                }

                //After Processing check to see if CanExecuteWatermarkProcessing to determine if the Watermarking Toolbar is Enabled.
                PublishCanExecuteWatermarkJob();
                // A forced collection after the run releases its bitmaps.
                GC.Collect(3, GCCollectionMode.Forced, false, true);
            }
            catch (Exception ex)
            {
                // Any failure resets the cursor, is logged as fatal, and republishes the can-run
                // state so the toolbar does not stay disabled.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, LogMessageTypes.Fatal, true);
                PublishCanExecuteWatermarkJob();
            }
        }
    }
}
