/*
 * Keeps the saved watermark library and the editor preview of the selected watermark, as one
 * static partial class. Importing copies a file into the watermarks folder and asks before
 * replacing a watermark of the same name. Exporting copies the selected watermark files to a
 * folder the user picks. Locking flips a flag and rewrites the file. Each Create method asks for a
 * name, adds a new model to the given list, opens its editor page, builds the matching renderer
 * into a shared static field, saves the model and draws a preview. LoadSelectedWatermark fills
 * those renderer fields before ShowWatermarkInEditor reads them, while UpdateWatermarks redraws
 * every selected watermark, stacked, whenever an editor view model reports a change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using ImageMagick;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.ViewModels;
using iWatermarkProWinApp.Views;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using iWatermarkProWinApp.Properties;

namespace iWatermarkProWinApp
{
    public partial class iWatermarkPro
    {
        /// <summary>
        /// Returns a three-way result. True means the file was copied. False means the copy threw,
        /// and the error was already shown. Null means the user declined to replace the existing
        /// watermark, or the existing one could not be removed. The watermarks folder is created
        /// first when absent, so the copy has a target.
        /// </summary>
        private static bool? CopyToWatermarksFolderAs(string sourceFilePath, string destFileName)
        {
            // Only the source file's name is used, and only in the log messages; the stored name
            // comes from destFileName.
            var watermarkIWK = Path.GetFileName(sourceFilePath);
            if (!Directory.Exists(globalDefines.GetWatermarksFolderFullyQualifiedPath()))
            {   // Make sure it exists to save it inside it.
                Directory.CreateDirectory(globalDefines.GetWatermarksFolderFullyQualifiedPath());
            }
            var destinationFilePath = Path.Combine(globalDefines.GetWatermarksFolderFullyQualifiedPath(), destFileName);

            // A clash is found by file path here, while the list is searched below by Name,
            // compared with the file name without its extension.
            if (File.Exists(destinationFilePath))
            {
                if (MessageBox.Show(string.Format(globalDefines.ReplaceWatermarkMessage, 
                        Path.GetFileNameWithoutExtension(destFileName)), gResx.GetString("ReplaceWatermark", System.Threading.Thread.CurrentThread.CurrentCulture), 
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {

                    // The existing entry with the same name is removed from AllWatermarks, and its
                    // file deleted, before the copy. This keeps the list from holding a model for
                    // the replaced file. When that watermark is locked or its file cannot be
                    // deleted, DeleteWatermarkByName only shows a message and the entry stays: the
                    // existing watermark is then kept, as when the replacement is declined.
                    DeleteWatermarkByName(Path.GetFileNameWithoutExtension(destinationFilePath), null);
                    // string.Equals here is ordinal and case-sensitive, so only an entry with
                    // exactly the same name counts as still present and blocks the copy.
                    if (AllWatermarks.Any(watermark => watermark.Name.Equals(Path.GetFileNameWithoutExtension(destinationFilePath))))
                    {
                        return null;
                    }
                    try
                    {
                        // Overwrite is allowed, so any file still at the destination is replaced
                        // rather than making the copy throw.
                        File.Copy(sourceFilePath, destinationFilePath, true);
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show(gResx.GetString("ErrorImport", System.Threading.Thread.CurrentThread.CurrentCulture) + error.Message);
                        // False, unlike the null of a cancel, tells the caller that the copy was
                        // attempted and failed.
                        return false;
                    }
                    LogManager.GetInstance().GoLogMessage("Old watermark is replaced from new watermark: " + Path.GetFileNameWithoutExtension(watermarkIWK), 
                        globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                    // No model for the new file is added to AllWatermarks here; the method only
                    // puts the file in place.
                    return true;
                }
                else
                {
                    LogManager.GetInstance().GoLogMessage("Old watermark replacement cancelled" + Path.GetFileNameWithoutExtension(watermarkIWK), 
                        globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                    // Declining returns the same null as a locked watermark, so a caller cannot
                    // tell the two apart.
                    return null;
                }
            }
            else
            {
                try
                {
                    // Without an existing file no prompt is shown and the copy goes straight
                    // ahead.
                    File.Copy(sourceFilePath, destinationFilePath, true);
                    return true;
                }
                catch (Exception error)
                {
                    MessageBox.Show(gResx.GetString("ErrorImport", System.Threading.Thread.CurrentThread.CurrentCulture) + error.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Acts on the first entry whose Name matches exactly. An unlocked entry with a file on
        /// disk has that file deleted and leaves the list. A locked entry only raises the locked
        /// message. An unlocked entry whose file is missing ends the search silently and stays
        /// listed. A failed delete is logged and shown, and the entry stays. With no match nothing
        /// happens.
        /// </summary>
        private static void DeleteWatermarkByName(string name, string modifiedInfo)
        {
            foreach (WatermarkBaseModel watermarkBaseModel in AllWatermarks)
            {
                if (watermarkBaseModel.Name.Equals(name))
                {
                    if (!watermarkBaseModel.IsReadOnly)
                    {
                        if (File.Exists(watermarkBaseModel.WatermarkFileFullPath))
                            try
                            {
                                File.Delete(watermarkBaseModel.WatermarkFileFullPath);
                                LogManager.GetInstance().GoLogMessage("Watermark deleted: " + watermarkBaseModel.Name, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog || PersistentProps.IsEditorsLog);
                                // Return follows the removal at once, so the foreach enumerator is
                                // never advanced over a changed collection, which would throw
                                // InvalidOperationException.
                                AllWatermarks.Remove(watermarkBaseModel);
                                return;
                            }
                            catch (Exception error)
                            {
                                // This call passes true rather than a log setting, while the
                                // success message above passes the general or editors log setting.
                                LogManager.GetInstance().GoLogMessage("Failed to delete file '" + watermarkBaseModel.WatermarkFileFullPath + "'. Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                                MessageBox.Show(gResx.GetString("FailedDelete", System.Threading.Thread.CurrentThread.CurrentCulture) + watermarkBaseModel.WatermarkFileFullPath, globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                        else
                        {
                            // The matching entry's file is already gone: the loop ends without
                            // removing the entry and without any message.
                            break;
                        }
                    }
                    // Reached only for a read-only entry, because each unlocked path above returns
                    // or breaks first.
                    MessageBox.Show(gResx.GetString("WatermarkLocked", System.Threading.Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            }
        }


        /// <summary>
        /// Copies each selected watermark file to a folder the user chooses. One file name per
        /// watermark is taken from the comma-separated name typed in the save dialog. The outer
        /// catch swallows any error outside the copy loop without a message, so such a failure
        /// looks like nothing happened.
        /// </summary>
        public static void ExportWatermark(ObservableCollection<IWatermarkBaseModel> selectedWatermarksList)
        {
            try
            {
                var srcFilePaths = GetSelectedWatermarksFilePaths(selectedWatermarksList);
                // A null list ends the export before any dialog is shown.
                if(srcFilePaths == null)
                {
                    return;
                }

                // Show user the path selection of file to be saved, open file explore only
                string fileNamePart = null;
                // Joins the names without extension, comma-and-space separated. Paths ending in
                // "Logo.iwk4" and "Sign.iwk4" give "Logo, Sign". The separator is skipped after
                // the last name, and an empty array leaves the name null.
                for (int i = 0; i < srcFilePaths.Length; i++)
                {
                    string tmpFileNamePart;
                    tmpFileNamePart = Path.GetFileNameWithoutExtension(srcFilePaths[i]);
                    if (i < srcFilePaths.Length - 1)
                    {
                        tmpFileNamePart += ", ";
                    }
                    fileNamePart += tmpFileNamePart;
                }


                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.Title = MainWindow.main.gResx.GetString("Save", System.Threading.Thread.CurrentThread.CurrentCulture) + globalDefines.IWKFileExtensionWithOutDot + " " +
                  MainWindow.main.gResx.GetString("Files", System.Threading.Thread.CurrentThread.CurrentCulture);
                // DefaultExt takes the extension without its dot, while the filter pattern below
                // is built from the dotted form.
                saveFileDialog.DefaultExt = globalDefines.IWKFileExtensionWithOutDot;
                saveFileDialog.Filter = "IWK files (*" + globalDefines.IWKFileExtension + ")|*" + globalDefines.IWKFileExtension + "|All files (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                // The joined names are offered as the file name, so accepting the dialog unchanged
                // exports every file under its current name.
                saveFileDialog.FileName = fileNamePart;

                // ShowDialog returns a nullable bool; only true goes on, and both false and null
                // are logged as a cancel.
                if (saveFileDialog.ShowDialog() == true)
                {
                    if (saveFileDialog.FileName != "")
                    {
                        try
                        {
                            // "Logo, Sign" gives "Logo" and "Sign": the space after each comma of
                            // the suggested name is trimmed off below. The name needs at least as
                            // many comma-separated parts as there are selected files; otherwise
                            // the indexing below throws and the export error is shown. Files
                            // copied before that point stay in place.
                            List<string> exportedFileNames = Path.GetFileNameWithoutExtension(saveFileDialog.FileName).Split(',').ToList();
                            // Every exported file lands in the folder of the chosen path, whatever
                            // name part each one gets.
                            string exportFolder = Path.GetDirectoryName(saveFileDialog.FileName);

                            for (int fileIndex = 0; fileIndex < srcFilePaths.Length; fileIndex++)
                            {
                                // The extension is always ".iwk4", whatever the user typed. Saving
                                // as "C:\Out\Logo, Sign.iwk4" writes "C:\Out\Logo.iwk4" and
                                // "C:\Out\Sign.iwk4". Name parts beyond the number of files are
                                // ignored, and existing files are overwritten.
                                string destinationFilePath = Path.Combine(exportFolder, exportedFileNames[fileIndex].Trim() + ".iwk4");
                                File.Copy(srcFilePaths[fileIndex], destinationFilePath, true);
                            }
                        }
                        catch (Exception error)
                        {
                            LogManager.GetInstance().GoLogMessage("Failed to export watermark ''. Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                            MessageBox.Show(MainWindow.main.gResx.GetString("FailedExport", System.Threading.Thread.CurrentThread.CurrentCulture) + "'.\n" +
                                error.Message, globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                else
                {
                    // On cancel the dialog's FileName still holds the suggested names, so the log
                    // shows what would have been exported.
                    LogManager.GetInstance().GoLogMessage("Export cancelled: '" + Path.GetFileNameWithoutExtension(saveFileDialog.FileName), globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                }
            }
            catch { }

        } // end ExportWatermark

        /// <summary>
        /// Reloads the saved watermarks and then hands back the shared AllWatermarks collection
        /// itself, not a copy, so the caller sees later additions and removals.
        /// </summary>
        public static ObservableCollection<IWatermarkBaseModel> GetWatermarksList()
        {
            ReadSavedWatermarks();

            return AllWatermarks;
        }

        public static void ClearInputSettings()
        {
            // Setting 1 and setting 4 both reload the saved input list at this point. Setting 2
            // and setting 6 both clear it, but only setting 2 passes the "no input yet" text.
            switch (PersistentProps.inputFolderSettingEnum)
            {
                case 1:// remember input
                    LoadInputFilesFolders();
                    break;
                case 2://clear input on startup
                    ClearInputFilesListAndUpdateUI(gResx.GetString("NoInputYet", System.Threading.Thread.CurrentThread.CurrentCulture));
                    break;
                case 4: // clear input after processing
                    LoadInputFilesFolders();
                    break;
                case 6://clear input on startup and after processing
                    ClearInputFilesListAndUpdateUI();
                    break;
                // Any other stored value, such as 0 or 3, is reset to 1 and saved, and the input
                // is reloaded as for case 1.
                default:
                    PersistentProps.inputFolderSettingEnum = 1;
                    PersistentProps.Save();
                    LoadInputFilesFolders();

                    break;
            }

            // Runs after every case, so commands that depend on there being input re-check whether
            // they can run.
            PublishCanExecuteWatermarkJob();
        }

        /// <summary>
        /// Clears the remembered input both on disk and in the list, then points the preview at the
        /// default image. The log line is written only when there was remembered input.
        /// Application.Current.MainWindow is read, so this must run on the WPF dispatcher thread.
        /// </summary>
        public static void ClearInputFilesListAndUpdateUI(string message = null)
        {

            if (!String.IsNullOrEmpty(PersistentProps.inputFilesFoldersCollection))
            {
                LogManager.GetInstance().GoLogMessage("Input images removed and UI is updated accordingly.", globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
            }
            // The emptied setting is saved at once, so the cleared input stays cleared after a
            // restart.
            PersistentProps.inputFilesFoldersCollection = string.Empty;
            PersistentProps.Save();
            MainWindow._sourceImageFilesList.Clear();

            // Re-reads the shared mainViewModel from the main window's DataContext; later preview
            // methods use this instance.
            mainViewModel = (MainWindowViewModel)Application.Current.MainWindow.DataContext;
            mainViewModel.MainImageReader = new ImageReader(globalDefines.GetDefaultImageFullyQualifiedPath());
            mainViewModel.SampleImage = mainViewModel.MainImageReader.LoadImage().ToBitmapSource();
            // The source image is set to the same bitmap as the sample, so the editor and later
            // watermark redraws start from the default image.
            mainViewModel.SourceImage = mainViewModel.SampleImage;
        }

        /// <summary>
        /// Toggles the lock flag rather than setting it. Selecting one locked and one unlocked
        /// watermark therefore swaps both. Each item has its own try, so a failure on one still
        /// lets the rest be toggled.
        /// </summary>
        public static void ReadOnlyWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList, ObservableCollection<IWatermarkBaseModel> selectedWatermarksList)
        {
            try
            {
                foreach (IWatermarkBaseModel item in selectedWatermarksList)
                {
                    try
                    {
                        item.IsReadOnly = !item.IsReadOnly;
                        // The flag is flipped in memory before the file is written; a failed write
                        // is reported inside the called method, and the flipped flag is kept.
                        UpdateLockingInformationInIWKFile(item);
                        LogManager.GetInstance().GoLogMessage("Watermark " + item.Name + " is " + (item.IsReadOnly ? "Locked." : "Unlocked."), globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                    }
                    catch { }

                }
            }

            catch { }
        }

        /// <summary>
        /// Writes the model's current state, including the lock flag, back to its file. Nothing
        /// happens when the file is missing. Errors are logged and shown in a message box, not
        /// passed to the caller.
        /// </summary>
        private static void UpdateLockingInformationInIWKFile(IWatermarkBaseModel watermark)
        {
            try
            {
                if (File.Exists(watermark.WatermarkFileFullPath))
                {
                    // Load the IWK File
                    var iwkParser = new IWKParser();
                    // The file must still load as a watermark file: a load error lands in the
                    // catch below, and then nothing is saved.
                    iwkParser.Load(watermark.WatermarkFileFullPath);

                    // Save IWK File
                    var iwkExporter = new IWKExporter();
                    // The exporter writes from the in-memory model, so the file also receives any
                    // other unsaved settings the model holds.
                    iwkExporter.SaveInFile(watermark);
                }
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Failed to update watermark. Error Detail: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                MessageBox.Show(MainWindow.main.gResx.GetString("FailedUpdateWatermark", System.Threading.Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the editor page for the most recently selected watermark, which is the last in the
        /// list, and builds its renderer. With an empty selection the image is shown without one.
        /// </summary>
        public static void LoadSelectedWatermark(ObservableCollection<IWatermarkBaseModel> selectedWatermarksList)
        {
            if (selectedWatermarksList.Count == 0)
            {
                ShowWatermarkInEditor(null);
                return;
            }

            IWatermarkBaseModel selectedWatermark = selectedWatermarksList.Last();

            switch (selectedWatermark.Type)
            {
                // The three text-based types resolve the tags in the text for the current source
                // image path before their page is built, so the renderer has drawn text to use.
                case WatermarkTypes.ios_TEXT:
                    {
                        (selectedWatermark as TextWatermarkModel).WatermarkActualText = WatermarkTagValues.GetWatermarkTextString(
                            mainViewModel.MainImageReader, (selectedWatermark as TextWatermarkModel).WatermarkText, mainViewModel.MainImageReader.sourceImagePath);
                        // UpdateWatermarks matches the PropertyChangedEventHandler signature and
                        // is handed to each editor view model as its change callback.
                        mainViewModel.FramePage = new TextWatermarkPage(new TextWatermarkViewModel(selectedWatermark, UpdateWatermarks));
                        // Stored in the shared field that ShowWatermarkInEditor reads for this
                        // type, so it must be set before the preview below.
                        _textWatermark = new TextWatermark(selectedWatermark as TextWatermarkModel);
                        break;
                    }
                case WatermarkTypes.ios_ARC_TEXT:
                    {
                        (selectedWatermark as ArcTextWatermarkModel).WatermarkActualText = WatermarkTagValues.GetWatermarkTextString(
                            mainViewModel.MainImageReader, (selectedWatermark as TextWatermarkModel).WatermarkText, mainViewModel.MainImageReader.sourceImagePath);
                        mainViewModel.FramePage = new ArcTextWatermarkPage(new ArcTextWatermarkViewModel(selectedWatermark, UpdateWatermarks));
                        _arcTextWatermark = new ArcTextWatermark(selectedWatermark as ArcTextWatermarkModel);
                        break;
                    }
                case WatermarkTypes.ios_GRAPHIC:
                    {
                        mainViewModel.FramePage = new GraphicsWatermarkPage(new GraphicsWatermarkViewModel(selectedWatermark, UpdateWatermarks));
                        _graphicsWatermark = new GraphicsWatermark(selectedWatermark as GraphicsWatermarkModel);
                        break;
                    }
                case WatermarkTypes.ios_QR_CODE:
                    {
                        mainViewModel.FramePage = new QRCodeWatermarkPage(new QRCodeWatermarkViewModel(selectedWatermark, UpdateWatermarks));
                        _qrCodeWatermark = new QRCodeWatermark(selectedWatermark as QRCodeWatermarkModel);
                        break;
                    }
                case WatermarkTypes.ios_HIDDENStego:
                    {
                        var stegomarkWatermarkPage = new StegomarkWatermarkPage(new StegomarkWatermarkViewModel(selectedWatermark, UpdateWatermarks));
                        // PasswordBox.Password is not a dependency property and cannot be bound,
                        // so the stored password is copied into the control here.
                        stegomarkWatermarkPage.StegoPassword.Password = (selectedWatermark as StegomarkWatermarkModel).Password;

                        mainViewModel.FramePage = stegomarkWatermarkPage;
                        _stegomarkWatermark = new StegoMarkWatermark(selectedWatermark as StegomarkWatermarkModel);
                        break;
                    }
                case WatermarkTypes.ios_BANNER_TEXT:
                {
                    (selectedWatermark as TextWatermarkModel).WatermarkActualText = WatermarkTagValues.GetWatermarkTextString(
                        mainViewModel.MainImageReader, (selectedWatermark as TextWatermarkModel).WatermarkText, mainViewModel.MainImageReader.sourceImagePath);
                    mainViewModel.FramePage = new BannerWatermarkPage(new BannerWatermarkViewModel(selectedWatermark, UpdateWatermarks));
                    _bannerWatermark = new BannerWatermark(selectedWatermark as BannerWatermarkModel);
                    break;
                }
                case WatermarkTypes.ios_X_LINES:
                {
                    mainViewModel.FramePage = new LinesWatermarkPage(new LinesWatermarkViewModel(selectedWatermark, UpdateWatermarks));
                    _linesWatermark = new LinesWatermark(selectedWatermark as LinesWatermarkModel);
                    break;
                }
                // For an unknown type the current page and renderers stay as they are, and the
                // preview falls back to the plain source image.
                default:
                {
                    break;
                }

            }

            // With the editor preview setting off, ShowWatermarkInEditor shows only the source
            // image.
            ShowWatermarkInEditor(selectedWatermark, PersistentProps.ApplyWatermarkInEditor);
            // Cleared last, so a freshly loaded watermark starts with no unsaved changes.
            _unSavedChanges = false;
        } // LoadSelectedWatermark

        /// <summary>
        /// Draws a single watermark, using the renderer kept for its type, over the source image;
        /// UpdateWatermarks instead stacks every selected watermark. A null model or a false flag
        /// shows the source image unmarked. When the renderer for the type has not been built, the
        /// null-conditional call leaves the result null, and that null is passed on.
        /// </summary>
        public static void ShowWatermarkInEditor(IWatermarkBaseModel model, bool IsApplyWatermarkInEditor = true)
        {
            if (model == null || !IsApplyWatermarkInEditor)
            {   // Just set sorce withot water mark
                mainViewModel.CenterImage = SetColorProfileToEditorImage(mainViewModel.SourceImage);
                return;
            }


            BitmapSource resultWatermark;
            switch (model.Type)
            {
                case WatermarkTypes.ios_TEXT:
                    {
                        resultWatermark = _textWatermark?.DrawWatermark(mainViewModel.SourceImage);
                        break;
                    }
                case WatermarkTypes.ios_ARC_TEXT:
                {
                    resultWatermark = _arcTextWatermark?.DrawWatermark(mainViewModel.SourceImage);
                        break;
                    }
                case WatermarkTypes.ios_GRAPHIC:
                    {
                        resultWatermark = _graphicsWatermark?.DrawWatermark(mainViewModel.SourceImage);
                        break;
                    }
                case WatermarkTypes.ios_QR_CODE:
                    {
                        resultWatermark = _qrCodeWatermark?.DrawWatermark(mainViewModel.SourceImage);
                        break;
                    }
                case WatermarkTypes.ios_HIDDENStego:
                    {
                        // A hidden stego mark has nothing visible to preview, so the source image
                        // is shown unchanged.
                        resultWatermark = mainViewModel.SourceImage;
                        break;
                    }
                case WatermarkTypes.ios_BANNER_TEXT:
                {
                    resultWatermark = _bannerWatermark?.DrawWatermark(mainViewModel.SourceImage);
                    break;
                }
                case WatermarkTypes.ios_X_LINES:
                {
                    resultWatermark = _linesWatermark?.DrawWatermark(mainViewModel.SourceImage);
                    break;
                }
                default:
                    {
                        resultWatermark = mainViewModel.SourceImage;
                        break;
                    }
            }

            // Every branch ends here, so each preview goes through the same colour profile step
            // before it is shown.
            mainViewModel.CenterImage = SetColorProfileToEditorImage(resultWatermark);
        }

        /// <summary>
        /// Returns null when the name dialog is cancelled or when any step throws. Errors are
        /// logged only when general logging is on. The model joins the list before it is saved, so
        /// the page, the renderer and the list all hold the same object.
        /// </summary>
        public static IWatermarkBaseModel CreateTextWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList)
        {
            try
            {
                // A cancelled dialog, or one that threw, gives null and stops here before anything
                // is created.
                string watermarkName = ShowSaveWatermarkAsDialogg();
                if (watermarkName == null)
                {
                    return null;
                }

                var newTextWatermark = new TextWatermarkModel(watermarkName);
                watermarksList.Add(newTextWatermark);


                //editing windows with empty information.
                mainViewModel.FramePage = new TextWatermarkPage(new TextWatermarkViewModel(newTextWatermark,
                    UpdateWatermarks));
                // Built before ShowWatermarkInEditor, which reads this field for text watermarks.
                _textWatermark = new TextWatermark(newTextWatermark);

                var exporter = new IWKExporter();
                // Saves the new watermark with its default settings, so it exists on disk even
                // before any edit.
                exporter.SaveInFile(newTextWatermark);
                // The flag parameter is left at its default of true, so a new watermark is
                // previewed even when the editor preview setting is off, unlike in
                // LoadSelectedWatermark.
                ShowWatermarkInEditor(newTextWatermark);

                return newTextWatermark;
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                return null;
            }


        }

        /// <summary>
        /// Follows the same steps as CreateTextWatermark for an arc-text model and fills the arc
        /// renderer field that the preview reads.
        /// </summary>
        public static IWatermarkBaseModel CreateArcTextWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList)
        {
            try
            {
                string watermarkName = ShowSaveWatermarkAsDialogg();
                if (watermarkName == null)
                {
                    return null;
                }

                var newArcTextWatermark = new ArcTextWatermarkModel(watermarkName);
                watermarksList.Add(newArcTextWatermark);


                //editing windows with empty information.
                mainViewModel.FramePage = new ArcTextWatermarkPage(new ArcTextWatermarkViewModel(newArcTextWatermark,
                    UpdateWatermarks));
                _arcTextWatermark = new ArcTextWatermark(newArcTextWatermark);

                var exporter = new IWKExporter();
                exporter.SaveInFile(newArcTextWatermark);
                ShowWatermarkInEditor(newArcTextWatermark);

                return newArcTextWatermark;
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                return null;
            }
        }

        /// <summary>
        /// Follows the same steps as CreateTextWatermark for a banner model; the banner renderer is
        /// stored before the preview reads it.
        /// </summary>
        public static IWatermarkBaseModel CreateBannerWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList)
        {
            try
            {
                string watermarkName = ShowSaveWatermarkAsDialogg();
                if (watermarkName == null)
                {
                    return null;
                }

                var newBannerTextWatermark = new BannerWatermarkModel(watermarkName);
                watermarksList.Add(newBannerTextWatermark);


                //editing windows with empty information.
                mainViewModel.FramePage = new BannerWatermarkPage(new BannerWatermarkViewModel(newBannerTextWatermark,
                    UpdateWatermarks));
                _bannerWatermark = new BannerWatermark(newBannerTextWatermark);

                var exporter = new IWKExporter();
                exporter.SaveInFile(newBannerTextWatermark);
                ShowWatermarkInEditor(newBannerTextWatermark);

                return newBannerTextWatermark;
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                return null;
            }
        }

        /// <summary>
        /// Unlike the text types, this first gives the watermark its own copy of the default
        /// graphic. The copy's name is a new upper-case GUID in "D" form, such as
        /// "3F2504E0-4F89-11D3-9A0C-0305E82C3301.png". Editing one watermark's image therefore
        /// cannot change another's.
        /// </summary>
        public static IWatermarkBaseModel CreateGraphicsWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList)
        {
            try
            {
                string watermarkName = ShowSaveWatermarkAsDialogg();
                if (watermarkName == null)
                {
                    return null;
                }

                GraphicsWatermarkModel newGraphicsWatermark = new GraphicsWatermarkModel(watermarkName);

                //copy image file to IWatermark images folder
                newGraphicsWatermark.EmbeddedGraphicsRelativePath = Path.Combine("Images", Guid.NewGuid().ToString("D").ToUpper() + ".png");

                // File.Copy is called without overwrite, so an existing file of that name would
                // throw; the fresh GUID keeps the name new.
                File.Copy(Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), globalDefines.DefaultGraphicImageName)
                    , Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), Path.GetFileName(newGraphicsWatermark.EmbeddedGraphicsRelativePath)));

                // The reader resolves the stored relative path, which has to lead to the file just
                // copied into the image folder.
                var imageReader = new ImageReader(globalDefines.GetWatermarkFullyQualifiedPath(newGraphicsWatermark.EmbeddedGraphicsRelativePath));
                newGraphicsWatermark.WatermarkImage = imageReader.getImage().ToBitmapSource();

                // The model joins the list only after the image copy and load have succeeded, so
                // an error there leaves the list unchanged.
                watermarksList.Add(newGraphicsWatermark);

                //editing windows with empty information.
                mainViewModel.FramePage = new GraphicsWatermarkPage(new GraphicsWatermarkViewModel(newGraphicsWatermark,
                    UpdateWatermarks));
                _graphicsWatermark = new GraphicsWatermark(newGraphicsWatermark);

                var exporter = new IWKExporter();
                exporter.SaveInFile(newGraphicsWatermark);
                ShowWatermarkInEditor(newGraphicsWatermark);

                return newGraphicsWatermark;
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                return null;
            }


        }

        /// <summary>
        /// Matches CreateGraphicsWatermark except for the default source image and an "Image_"
        /// prefix with a ".jpg" name. The bytes are copied as they are, so the name does not
        /// convert the image.
        /// </summary>
        public static IWatermarkBaseModel CreateQRCodeWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList)
        {
            try
            {
                string watermarkName = ShowSaveWatermarkAsDialogg();
                if (watermarkName == null)
                {
                    return null;
                }

                QRCodeWatermarkModel newQrcodeWatermark = new QRCodeWatermarkModel(watermarkName);

                //copy image file to IWatermark images folder
                newQrcodeWatermark.EmbeddedGraphicsRelativePath = Path.Combine("Images", "Image_" + Guid.NewGuid().ToString("D").ToUpper() + ".jpg");

                File.Copy(Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), globalDefines.DefaultQRCodeImageName)
                    , Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), Path.GetFileName(newQrcodeWatermark.EmbeddedGraphicsRelativePath)));

                ImageReader qrImageReader = new ImageReader(globalDefines.GetWatermarkFullyQualifiedPath(newQrcodeWatermark.EmbeddedGraphicsRelativePath));
                newQrcodeWatermark.WatermarkImage = qrImageReader.getImage().ToBitmapSource();

                watermarksList.Add(newQrcodeWatermark);

                //editing windows with empty information.
                mainViewModel.FramePage = new QRCodeWatermarkPage(new QRCodeWatermarkViewModel(newQrcodeWatermark,
                    UpdateWatermarks));
                _qrCodeWatermark = new QRCodeWatermark(newQrcodeWatermark);

                var exporter = new IWKExporter();
                exporter.SaveInFile(newQrcodeWatermark);

                ShowWatermarkInEditor(newQrcodeWatermark);

                return newQrcodeWatermark;
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                return null;
            }
        }

        /// <summary>
        /// Follows the same steps as CreateTextWatermark for a lines model and fills the lines
        /// renderer field.
        /// </summary>
        public static IWatermarkBaseModel CreateLinesWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList)
        {
            try
            {
                string watermarkName = ShowSaveWatermarkAsDialogg();
                if (watermarkName == null)
                {
                    return null;
                }

                var newLinesWatermark = new LinesWatermarkModel(watermarkName);
                watermarksList.Add(newLinesWatermark);


                //editing windows with empty information.
                mainViewModel.FramePage = new LinesWatermarkPage(new LinesWatermarkViewModel(newLinesWatermark,
                    UpdateWatermarks));
                _linesWatermark = new LinesWatermark(newLinesWatermark);

                var exporter = new IWKExporter();
                exporter.SaveInFile(newLinesWatermark);
                ShowWatermarkInEditor(newLinesWatermark);

                return newLinesWatermark;
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                return null;
            }


        }

        /// <summary>
        /// Follows the same steps for a stego model. The preview then shows the source image
        /// unmarked, because stego marks are not drawn.
        /// </summary>
        public static IWatermarkBaseModel CreateStegomarkWatermark(ObservableCollection<IWatermarkBaseModel> watermarksList)
        {
            try
            {
                string watermarkName = ShowSaveWatermarkAsDialogg();
                if (watermarkName == null)
                {
                    return null;
                }

                StegomarkWatermarkModel newStegoMarkWatermark = new StegomarkWatermarkModel(watermarkName);
                watermarksList.Add(newStegoMarkWatermark);


                //editing windows with empty information.
                mainViewModel.FramePage = new StegomarkWatermarkPage(new StegomarkWatermarkViewModel(newStegoMarkWatermark,
                    UpdateWatermarks));
                _stegomarkWatermark = new StegoMarkWatermark(newStegoMarkWatermark);

                var exporter = new IWKExporter();
                exporter.SaveInFile(newStegoMarkWatermark);
                ShowWatermarkInEditor(newStegoMarkWatermark);

                return newStegoMarkWatermark;
            }
            catch (Exception error)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + error.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                return null;
            }

        }

        /// <summary>
        /// Builds the fixed "created with" text watermark in code, without saving it. The 0x78
        /// alpha in the background and border colours is 120/255, about 47% opaque. The text is
        /// fully opaque (0xFF). Its drawn text is set here, since the runs resolve tags only for
        /// the user's watermarks and the renderer draws nothing without it.
        /// </summary>
        private static TextWatermarkModel CreateUnregisteredWatermark()
        {
            var unregisteredWatermarkModel = new TextWatermarkModel()
            {
                Type = WatermarkTypes.ios_TEXT,
                WatermarkText = gResx.GetString("createdWith", System.Threading.Thread.CurrentThread.CurrentCulture),
                WatermarkActualText = gResx.GetString("createdWith", System.Threading.Thread.CurrentThread.CurrentCulture),
                IsBackgroundColor = true,
                FontSize = 12,
                SelectedFont = "Ariel",
                SelectedLocation = WatermarkLocation.Options.TopCenter,
                OffsetYLocation = 70,
                TextColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xF0, 0xF0, 0xF0)),
                BackgroundColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x78, 0x87, 0x87, 0x87)),
                BorderCornerRadius = 50,
                IsPixelMode = false,
                ScaleSize = 20,
                SelectedScaling = WatermarkScaling.Options.Horizontal,
                BorderColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x78, 0x87, 0x87, 0x87)),
                BorderThickness = 3,
                DropShadowAngle = 0,
                ShadowOffset = 0,
                DropShadowBlur = 0,
                Rotation = 0,
                Opacity = 50,
                SelectedTextEffect = TextEffects.Options.Normal
            };
            return unregisteredWatermarkModel;
        }

        #region private Methods

        /// <summary>
        /// Returns the chosen name only when the modal dialog, owned by the main window, ends with
        /// true. A cancel, a closed window or any exception gives null, which every Create method
        /// treats as a cancel.
        /// </summary>
        private static string ShowSaveWatermarkAsDialogg()
        {
            try
            {
                var savewatermarkDialog = new SaveWatermarkAsDialog(MainWindow.main);
                bool? dialogresult = savewatermarkDialog.ShowDialog();
                if (dialogresult == true)
                {
                    return savewatermarkDialog.FileNameWithoutExtension;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Update watermark after settings dialog response.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void UpdateWatermarks(object sender, PropertyChangedEventArgs e)
        {
            // The drawn text is no edit: it is set below and by LoadSelectedWatermark, which both
            // redraw the preview themselves.
            if (e.PropertyName == nameof(TextWatermarkModel.WatermarkActualText))
            {
                // Returning here keeps resolving tags from counting as an edit or triggering a
                // second redraw.
                return;
            }
            // This is set before the preview check's early return, so edits count as unsaved
            // even when no preview is drawn.
            _unSavedChanges = true;
            // With the preview off or nothing selected, nothing is redrawn and the editor keeps
            // its last image.
            if (!PersistentProps.ApplyWatermarkInEditor || SelectedWatermarks.Count == 0)
            {
                return;
            }

            try
            {
                // Each redraw starts from the unmarked source image, so marks from earlier edits
                // do not pile up.
                var resultImage = mainViewModel.SourceImage;

                if (resultImage == null)
                    return;

                // Without a selected input image, tags resolve against the same default image that
                // the cleared preview shows.
                var sourceImagePath = GetSelectedSourceImageFilePath() ?? globalDefines.GetDefaultImageFullyQualifiedPath();

                // Sort selected watermarks to be applied according to the watermark locations.
                List<IWatermarkBaseModel> sortedWatermarks = SelectedWatermarks.OrderByDescending(o => o.GetOffsetYLocation()).ToList();
                // The selection is sorted by vertical offset, highest first, so negative offsets
                // come last and sit next to each other. Offsets 70, 0, -40 and -60 run in that
                // order.
                for (var i = 0; i < sortedWatermarks.Count; i++)
                {   //Check all basmarks which contain all, except stegomarks
                    // Stego marks are skipped because they have no visible form to preview.
                    if (sortedWatermarks[i].Type != WatermarkTypes.ios_HIDDENStego)
                    {
                        var offset = sortedWatermarks[i].GetOffsetYLocation();
                        // Only a negative offset extends the image; zero or positive offsets are
                        // applied on the image as it is.
                        if (offset < 0)
                        {    //Read actual offset from image like the example of stacked watermarks, each individually specified to appear in it's location in the main image 
                            //To handle the stacked watermarks and combined ones with other watermark types. An array is maintained to determne how much is the stack going to be before the location list elements.
                            if (i > 0 && sortedWatermarks[i - 1].GetOffsetYLocation() < 0)
                            {   //Mirroring the sign
                                // These three steps give the current offset minus the previous
                                // one. With -60 after -40: -60 + 120 = 60, then 60 - 40 = 20, then
                                // 20 * -1 = -20. The steps -40 and -20 add up to -60.
                                offset = sortedWatermarks[i].GetOffsetYLocation() + (sortedWatermarks[i].GetOffsetYLocation() * -2);
                                //Add negative value of prevoius watermark wihich was negative
                                offset += sortedWatermarks[i - 1].GetOffsetYLocation();
                                //Umirroring again
                                offset *= -1;

                            }

                            // The extended image replaces the running result, so this watermark
                            // and every later one are drawn on it.
                            resultImage = ExtendProcessingImagebyHeightNew(resultImage, offset);


                        }

                        // An edited text is drawn from its tags resolved for the previewed image,
                        // as the runs do before ApplyWaterMark.
                        if (sortedWatermarks[i] is TextWatermarkModel textModel)
                        {
                            textModel.WatermarkActualText = WatermarkTagValues.GetWatermarkTextString(mainViewModel.MainImageReader, textModel.WatermarkText, sourceImagePath);
                        }

                        // Each watermark is applied to the result of the one before it, so the
                        // marks stack in the sorted order.
                        resultImage = sortedWatermarks[i].ApplyWaterMark(resultImage, sourceImagePath);
                    }
                }

                // A null result is not shown, and the editor keeps its previous image.
                if (resultImage != null)
                {
                    mainViewModel.CenterImage = SetColorProfileToEditorImage(resultImage);
                }


            }
            catch (Exception error)
            {
                // Preview errors are shown with their raw message and are not logged.
                MessageBox.Show(error.Message);
            }

        }

        #endregion private Methods




    } // eof helper class



} // eof namespace
