/*
 * Moves metadata and system details between the app's screens, files and the clipboard. It imports
 * IPTC/EXIF values from a metadata set file or an image, writes the current rows to a metadata set
 * file, and builds localized system-info rows that CopyToClipboard turns into RTF and plain text.
 * It also lists general facts about the loaded image. The file dialogs reopen at the last folder
 * and filter, and these are kept in PersistentProps and saved when the user accepts. Every label
 * comes from MainWindow.main.gResx for the current thread's culture, so the main window must exist
 * before any of these methods is called. The TRACE symbol keeps System.Diagnostics.Trace calls
 * compiled in this file.
 */
#define TRACE
namespace iWatermarkProWinApp
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Windows;
    using Microsoft.Win32;
    using System.Windows.Controls;
    using iWatermarkProWinApp.ViewModels;
    using iWatermarkProWinApp.Models;
    using System.Windows.Media;
    using System.Management;
    using System.IO;
    using System.Diagnostics;
    using ImageMagick;
    using System.Security.Principal;
    using System.Text;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using iWatermarkProWinApp.Properties;
    using System.Resources;

    public partial class iWatermarkPro
    {
        /// <summary>
        /// Lets the user pick a file and imports its metadata into iptcList. Cancelling or a failed
        /// import returns the list that was passed in. Null comes back only when the dialog setup
        /// or the settings save throws, so callers must tell null apart from an unchanged list.
        /// </summary>
        public static List<IPTCModel> ImportMetadataFromFile(List<IPTCModel> iptcList)
        {
            string chosenFilePath = null;
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "All|*.*" + "|" + "Water Mark Files(*.iwmkMetaSet)|*.iwmkMetaSet";
                // The filter index is 1-based and follows the Filter string: 1 picks "All" and 2
                // picks the metadata set type. The index saved last time is restored here.
                dlg.FilterIndex = PersistentProps.EXIFImportDialogLastFileType;
                dlg.InitialDirectory = PersistentProps.EXIFImportDialogLastPath;
                dlg.RestoreDirectory = true;

                if (dlg.ShowDialog() == true)
                {
                    // The folder and filter are remembered and saved as soon as the user accepts,
                    // so the next dialog opens there even if this import then fails.
                    PersistentProps.EXIFImportDialogLastFileType = dlg.FilterIndex;
                    FileInfo filepath = new FileInfo(dlg.FileName);
                    PersistentProps.EXIFImportDialogLastPath = filepath.Directory.FullName;
                    PersistentProps.Save();

                    try
                    {
                        // Resetting to an empty string means that if GetFullPath throws, the error
                        // message quotes '' rather than null.
                        chosenFilePath = string.Empty;
                        chosenFilePath = Path.GetFullPath(dlg.FileName);
                        // The extension test ignores case, so "Set.IWMKMETASET" still takes the
                        // XML route.
                        if (Path.GetExtension(chosenFilePath).Equals(globalDefines.IWMKMetaSetExtension, StringComparison.OrdinalIgnoreCase))
                        {
                            LogManager.GetInstance().GoLogMessage("Start importing IPTC/EXIF metadata information from file: " + chosenFilePath, globalDefines.pLogStatus.WRITE_IPTC_LOG, PersistentProps.IsIPTCLog);
                            // A metadata set file takes this XML route, any other file is read as
                            // an image. The result replaces iptcList, and that is what the caller
                            // gets back.
                            iptcList = IWKMetadataImportExport.Instance.ImportMetadataFromXML(chosenFilePath, PersistentProps.IPTCXMPMetadataRange, iptcList);         
                        }
                        else if (chosenFilePath.IsValidExistingFile())
                        {
                            // Reached for a path that passes the IsValidExistingFile check and is
                            // not a metadata set. A path that fails the check runs neither branch,
                            // shows no message and leaves the list as it came in.
                            LogManager.GetInstance().GoLogMessage("Start importing IPTC/EXIF metadata information from file: " + chosenFilePath, globalDefines.pLogStatus.WRITE_IPTC_LOG, PersistentProps.IsIPTCLog);
                            IWKMetadataImportExport.Instance.populateImageInformation(chosenFilePath, PersistentProps.IPTCXMPMetadataRange);         
                            LogManager.GetInstance().GoLogMessage("Successfully imported IPTC/EXIF metadata information from file: " + chosenFilePath, globalDefines.pLogStatus.WRITE_IPTC_LOG, PersistentProps.IsIPTCLog);
                        }
                        // Runs on whichever branch was taken, including when neither branch ran,
                        // so the values held in iptcList are kept either way. Its rows are the
                        // container's own, so an image's values are in them too.
                        IPTCListContainer.PrserveAllIPTCValues(iptcList);
                    }
                    catch (Exception e)
                    {
                        // Failures in either import route or in preserving the values end up here.
                        // They are always logged, whatever the IPTC log setting, and the user sees
                        // the localized InvalidMetadata text. On the XML route the assignment
                        // never happens, so the list returned is the one passed in.
                        LogManager.GetInstance().GoLogMessage("The File does not contain valid metadata information '" + chosenFilePath + "'. Error details: "+ e.Message, globalDefines.pLogStatus.WRITE_IPTC_LOG, true);
                        MessageBox.Show(MainWindow.main.gResx.GetString("InvalidMetadata", System.Threading.Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK);
                    }
                }
                // A cancelled dialog also reaches this line, returning the caller's own list
                // untouched.
                return iptcList;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                return null;
            }
        }

        /// <summary>
        /// Writes the values of iptcListToExport, in list order, to a metadata set file the user
        /// names. Cancelling is only logged, and any other failure is logged and swallowed, so the
        /// caller gets no sign of success or failure.
        /// </summary>
        public static void ExportMetadataToFile(List<IPTCModel> iptcListToExport)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog()
                {
                    Title = MainWindow.main.gResx.GetString("SaveTempFiles", System.Threading.Thread.CurrentThread.CurrentCulture),
                    CheckPathExists = true,
                    DefaultExt = "xml",
                    Filter = "Water Mark Files(*.iwmkMetaSet)|*.iwmkMetaSet",
                    FilterIndex = PersistentProps.EXIFExportDialogLastFileType,
                    InitialDirectory = PersistentProps.EXIFExportDialogLastPath,
                    RestoreDirectory = true
                };

                // Process the user input
                if (saveFileDialog.ShowDialog() == true)
                {
                    // Guards against an empty file name, so no settings are saved and nothing is
                    // written for it.
                    if (saveFileDialog.FileName != "")
                    {
                        // save the file type and directory user selected
                        PersistentProps.EXIFExportDialogLastFileType = saveFileDialog.FilterIndex;
                        // As with import, the folder and filter are saved before the export runs,
                        // so they persist even if writing fails.
                        FileInfo filepath = new FileInfo(saveFileDialog.FileName);
                        PersistentProps.EXIFExportDialogLastPath = filepath.Directory.FullName;
                        PersistentProps.Save();

                        string metadataFile = Path.GetFullPath(saveFileDialog.FileName);
                        LogManager.GetInstance().GoLogMessage("Start exporting IPTC/EXIF metadata information to file: " + metadataFile, globalDefines.pLogStatus.WRITE_IPTC_LOG, PersistentProps.IsIPTCLog);

                        //// export XML 
                        string[] strValues = new string[39];
                        // y is the next slot. The index y++ is evaluated before the right-hand
                        // side, so a row whose IPTCvalue throws still uses up its slot and later
                        // rows keep their positions. For example, rows v0, null, v2 give slots
                        // [v0, null, v2].
                        int y = 0;
                        foreach (var iptcInfo in iptcListToExport)
                        {
                            // The empty catch passes over rows whose value throws and any rows
                            // past the 39th, so the array always reaches the writer with exactly
                            // 39 slots.
                            try
                            {
                                strValues[y++] = iptcInfo.IPTCvalue.ToString();
                            }
                            catch
                            {
                            }
                        }

                        // The writer gets the name as the dialog returned it, not metadataFile,
                        // and it gets the fixed-length array whose positions match the list order.
                        IWKMetadataImportExport.Instance.exportToXML(saveFileDialog.FileName, PersistentProps.IPTCXMPMetadataRange, strValues);
                        LogManager.GetInstance().GoLogMessage("Successfully exported IPTC/EXIF metadata information to file: " + metadataFile, globalDefines.pLogStatus.WRITE_IPTC_LOG, PersistentProps.IsIPTCLog);
                    }
                }
                else
                {
                    LogManager.GetInstance().GoLogMessage("Cancelled exporting IPTC/EXIF metadata information to file", globalDefines.pLogStatus.WRITE_IPTC_LOG, PersistentProps.IsIPTCLog);
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

        }

        /// <summary>
        /// Builds the system-info rows. Each section is a header row with an empty value followed
        /// by its detail rows. Each section runs in its own try, so a failed WMI query or property
        /// read loses only the rest of that section, and rows added before the failure stay. Only
        /// the final registration section is outside any try.
        /// </summary>
        public static ObservableCollection<SystemInfoValue> GetSystemInformation()
        {
            ObservableCollection<SystemInfoValue> tempSysInfo = new ObservableCollection<SystemInfoValue>();
            try
            {
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                // The header is added only when at least one instance exists. GetInstances is
                // called again for the loop, so the WMI class is queried twice.
                if (mc.GetInstances().Count != 0)
                {
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("SystemInfo", System.Threading.Thread.CurrentThread.CurrentCulture), string.Empty));
                    foreach (ManagementObject mo in mc.GetInstances())
                    {
                        // These reads call ToString without a null check, so a missing property
                        // throws there and ends this block at that row. The block's catch logs it.
                        tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("MachineMake", System.Threading.Thread.CurrentThread.CurrentCulture), mo["Manufacturer"].ToString()));
                        tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("Model", System.Threading.Thread.CurrentThread.CurrentCulture), mo["Model"].ToString()));
                        tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("SystemType", System.Threading.Thread.CurrentThread.CurrentCulture), mo["SystemType"].ToString()));
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            try
            {
                ManagementObjectSearcher moSearch = new ManagementObjectSearcher(new SelectQuery("Win32_DesktopMonitor"));
                ManagementObjectCollection moReturn = moSearch.Get();
                // The monitor header is added even when the query returns no monitors. The
                // null-conditional reads give rows with null values, and CopyToClipboard later
                // leaves those rows out.
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("MonitorInfo", System.Threading.Thread.CurrentThread.CurrentCulture), string.Empty));
                foreach (ManagementObject mo in moReturn)
                {
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("Name", System.Threading.Thread.CurrentThread.CurrentCulture), mo["Name"]?.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("DeviceID", System.Threading.Thread.CurrentThread.CurrentCulture), mo["DeviceID"]?.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("MonitorManufacturer", System.Threading.Thread.CurrentThread.CurrentCulture), mo["MonitorManufacturer"]?.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("MonitorType", System.Threading.Thread.CurrentThread.CurrentCulture), mo["MonitorType"]?.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("PixelsPerXLogicalInch", System.Threading.Thread.CurrentThread.CurrentCulture), mo["PixelsPerXLogicalInch"]?.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("PixelsPerYLogicalInch", System.Threading.Thread.CurrentThread.CurrentCulture), mo["PixelsPerYLogicalInch"]?.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("ScreenWidth", System.Threading.Thread.CurrentThread.CurrentCulture), mo["ScreenWidth"]?.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("ScreenHeight", System.Threading.Thread.CurrentThread.CurrentCulture), mo["ScreenHeight"]?.ToString()));                    
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            try
            {
                // The main window's presentation source gives the screen's scale. Before the
                // window is shown source is null, and the DPI rows then show 0.
                PresentationSource source = PresentationSource.FromVisual(MainWindow.main);
                double dpiX = 0.0;
                double dpiY = 0.0;

                if (source != null)
                {
                    // M11 and M22 are the horizontal and vertical device scale factors. At 150%
                    // scaling M11 is 1.5, so dpiX is 96 × 1.5 = 144.
                    dpiX = 96.0 * source.CompositionTarget.TransformToDevice.M11;
                    dpiY = 96.0 * source.CompositionTarget.TransformToDevice.M22;
                }
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("GraphicsDPIInfo", System.Threading.Thread.CurrentThread.CurrentCulture), string.Empty));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("DpiX", System.Threading.Thread.CurrentThread.CurrentCulture), dpiX.ToString()));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("DpiY", System.Threading.Thread.CurrentThread.CurrentCulture), dpiY.ToString()));

            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            try
            {
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("ScreenInfo", System.Threading.Thread.CurrentThread.CurrentCulture), string.Empty));
                // Adds one group of four rows per screen. Bounds prints in the Rectangle format,
                // for example {X=0,Y=0,Width=1920,Height=1080}.
                foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                {
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("DeviceName", System.Threading.Thread.CurrentThread.CurrentCulture), screen.DeviceName));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("Bound", System.Threading.Thread.CurrentThread.CurrentCulture), screen.Bounds.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("BitsPerPixel", System.Threading.Thread.CurrentThread.CurrentCulture), screen.BitsPerPixel.ToString()));
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("PrimaryScreen", System.Threading.Thread.CurrentThread.CurrentCulture), screen.Primary.ToString()));
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher(new SelectQuery("Win32_Processor"));
                foreach (ManagementObject mo in mos.Get())
                {
                    // One row per processor. The cast leaves the value null if Name is missing,
                    // and the clipboard copy then skips that row.
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("CPU", System.Threading.Thread.CurrentThread.CurrentCulture), (string)mo["Name"]));
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            try
            {
                ManagementObjectSearcher mosGpuAdapter = new ManagementObjectSearcher(new SelectQuery("Win32_VideoController"));
                foreach (ManagementObject mo in mosGpuAdapter.Get())
                {
                    // One row per video controller, read the same way as the processor rows.
                    tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("GPU", System.Threading.Thread.CurrentThread.CurrentCulture), (string)mo["Name"]));
                }

            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            try
            {
                ManagementObjectSearcher objMos = new ManagementObjectSearcher("SELECT Capacity FROM Win32_PhysicalMemory");
                // A running total across all memory modules, in bytes.
                UInt64 TotCapacity = 0;
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("PhysicalMemory", System.Threading.Thread.CurrentThread.CurrentCulture), string.Empty));
                foreach (ManagementObject obMos in objMos.Get())
                {
                    try
                    {
                        UInt64 Capacity;
                        // Convert.ToUInt64 turns a null Capacity into 0. A value that cannot
                        // convert throws, and the inner catch logs it and moves on to the next
                        // module, leaving the total as it was.
                        Capacity = Convert.ToUInt64(obMos.Properties["Capacity"].Value);
                        TotCapacity = TotCapacity + Capacity;
                        // Each module adds a row showing the total so far, so the last row holds
                        // the full amount. Two 8589934592-byte modules give rows of 8192 MB and
                        // then 16384 MB, and integer division drops any remainder below 1 MB.
                        UInt64 totalCapacityMB = TotCapacity / (1024 * 1024);
                        tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("PrimaryMemory", System.Threading.Thread.CurrentThread.CurrentCulture), totalCapacityMB.ToString() + " MB"));
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }

            #region OS information
            try
            {
                // FirstOrDefault yields null when the query returns no rows, and the OS row then
                // reads "Unknown".
                var name = (from x in new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>()
                            select x.GetPropertyValue("Caption")).FirstOrDefault();
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("OperatingSystemInfo", System.Threading.Thread.CurrentThread.CurrentCulture), string.Empty));
                string operatingSystem = name != null ? name.ToString() : "Unknown";
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("OS", System.Threading.Thread.CurrentThread.CurrentCulture), operatingSystem));
                // The version rows come from what the runtime reports, not from WMI. ServicePack
                // is an empty string when none is installed. MajorRevision and MinorRevision are
                // the high and low 16 bits of Revision.
                OperatingSystem os = System.Environment.OSVersion;

                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("OSVersion", System.Threading.Thread.CurrentThread.CurrentCulture), os.Version.ToString()));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("OSPlatoform", System.Threading.Thread.CurrentThread.CurrentCulture), os.Platform.ToString()));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("OSSP", System.Threading.Thread.CurrentThread.CurrentCulture), os.ServicePack.ToString()));
                System.Version osv = os.Version;
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("MajorVersion", System.Threading.Thread.CurrentThread.CurrentCulture), osv.Major.ToString()));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("MajorRevision", System.Threading.Thread.CurrentThread.CurrentCulture), osv.MajorRevision.ToString()));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("Minorversion", System.Threading.Thread.CurrentThread.CurrentCulture), osv.Minor.ToString()));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("MinorRevision", System.Threading.Thread.CurrentThread.CurrentCulture), osv.MinorRevision.ToString()));
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("Build", System.Threading.Thread.CurrentThread.CurrentCulture), osv.Build.ToString()));

            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
            #endregion

            #region iWatermarkPro deatils
            tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("iWatermarkProInfo", System.Threading.Thread.CurrentThread.CurrentCulture), string.Empty));
            // "No" is shown only when both flags are false. Either one being set shows "Yes".
            if (!globalDefines.isRegistered && !PersistentProps.IsActivated)
            {
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("Registered", Thread.CurrentThread.CurrentCulture), MainWindow.main.gResx.GetString("No", Thread.CurrentThread.CurrentCulture)));
            }
            else
            {
                tempSysInfo.Add(new SystemInfoValue(MainWindow.main.gResx.GetString("Registered", Thread.CurrentThread.CurrentCulture), MainWindow.main.gResx.GetString("Yes", Thread.CurrentThread.CurrentCulture))); 
            }
            // This last section has no try, so a failing resource lookup here reaches the caller
            // and none of the rows built above are returned.
            return tempSysInfo;
            #endregion

        }

        /// <summary>
        /// Puts the rows on the clipboard as RTF and as plain text together, each starting with the
        /// localized SystemInfoMsg title. Rich editors take the RTF copy and plain targets take the
        /// text. The empty catch drops any clipboard error, such as the clipboard being held by
        /// another process, without notice.
        /// </summary>
        public static void CopyToClipboard(ObservableCollection<SystemInfoValue> SysInfo)
        {
            try
            {
                // Opens the RTF group and declares the font and colour tables that the rest of the
                // string relies on.
                string _RTFHeader = @"{\rtf1\ansi\ansicpg1252\cocoartf1561\cocoasubrtf400 {\fonttbl\f0\fswiss\fcharset0 Helvetica;\f1\fswiss\fcharset0 ArialMT;} {\colortbl;\red255\green255\blue255;\red217\green11\blue5;} {*\expandedcolortbl;;\cssrgb\c0\c0\c0;} \margl1440\margr1440\vieww10800\viewh8400\viewkind0 \deftab720 \pard\pardeftab720\partightenfactor0";
                string _RTFBold = @"\f0\b\fs24\cf0\expnd0\expndtw0\kerning0";
                // Ends the bold title.
                string _RTFBoldOff = @"\b0";
                string _tab = '\t'.ToString();
                string _newLine = '\n'.ToString();
                // Starts a paragraph with tab stops, so each "Name tab Value" row lines up its
                // values.
                string _RTFHeaderOnly = @"\pard\tqr\tx2350\tx2584\tx2584\pardeftab720\partightenfactor0\cf0";
                // In RTF a backslash followed by a newline breaks the line, so each row starts on
                // its own line in the rich copy.
                string _carrageReturn = '\\'.ToString() + '\n'.ToString();
                // The title is wrapped in the bold on and off codes, then the tab-stop paragraph
                // is opened before any rows are added.
                string rtf = _RTFHeader + _RTFBold + MainWindow.main.gResx.GetString("SystemInfoMsg", System.Threading.Thread.CurrentThread.CurrentCulture) + _RTFBoldOff + _carrageReturn + _RTFHeaderOnly + _carrageReturn;
                string text = MainWindow.main.gResx.GetString("SystemInfoMsg", System.Threading.Thread.CurrentThread.CurrentCulture) + _newLine;
                foreach (var c in SysInfo)
                {
                    // Rows with a null Name or Value are skipped in both copies. Section headers
                    // have an empty value rather than null, so they still appear, as the name
                    // followed by a tab.
                    if (c != null && c.Name != null && c.Value != null)
                    {
                        rtf = rtf + c.Name.ToString() + _tab + c.Value.ToString() + _carrageReturn;
                        text = text + c.Name.ToString() + _tab + c.Value.ToString() + _newLine;
                    }
                }

                // clear the clipboard
                System.Windows.Clipboard.Clear();

                var dataObject = new System.Windows.DataObject();
                // The closing brace ends the group the header opens, so the RTF copy is complete.
                dataObject.SetText(rtf + "}", System.Windows.TextDataFormat.Rtf);
                // Without a format argument the text is stored as Unicode text beside the RTF copy
                // in the same data object.
                dataObject.SetText(text);
                // The whole data object is placed at once, so both formats reach the clipboard
                // together.
                System.Windows.Clipboard.SetDataObject(dataObject);
            }
            catch { }
        }

        /// <summary>
        /// Lists facts about the image loaded in mainViewModel.MainImageReader as localized rows.
        /// There is no try here, so a missing reader or converter throws to the caller.
        /// </summary>
        public static ObservableCollection<PhotoInfoValue> GetGeneralPhotoInformation()
        {
            ObservableCollection<PhotoInfoValue> generalInfo = new ObservableCollection<PhotoInfoValue>();

            #region general photo information
            // Height and width rows are added only when their text is neither null nor empty, and
            // the localized word for pixels is appended, for example "1080 Pixels".
            if (mainViewModel.MainImageReader.imgHeight != null && mainViewModel.MainImageReader.imgHeight != string.Empty)
            {
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("IHeight", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imgHeight + " " + MainWindow.main.gResx.GetString("Pixels", System.Threading.Thread.CurrentThread.CurrentCulture)));
            }
            if (mainViewModel.MainImageReader.imgWidth != null && mainViewModel.MainImageReader.imgWidth != string.Empty)
            {
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("IWidth", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imgWidth + " " + MainWindow.main.gResx.GetString("Pixels", System.Threading.Thread.CurrentThread.CurrentCulture)));
            }
            if (mainViewModel.MainImageReader.Actualdensity != null)
            {
                // Only the horizontal density is shown as the DPI value.
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("DPI", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.Actualdensity.X.ToString()));
            }


            // display if color profile was embdeded in the image 
            if (mainViewModel.MainImageReader.ColorSpaceDescription != null)
            {
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ColorSpace", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.ColorSpaceDescription));
            }
            else
            {
                // With no embedded colour-space description, the converter's source colour space
                // is shown instead, so this row is always added.
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ColorSpace", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.GetColorSpaceConverter().sourceImageColorSpace.ToString()));
            }

            if (mainViewModel.MainImageReader.ProfileDescription != null)
            {
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ProfileName", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.ProfileDescription));
            }
            else if (mainViewModel.MainImageReader.GetColorSpaceConverter().sourceImageColorProfile != null)
            {
                // Falls back to the converter's source profile. When neither that nor a
                // description exists, no profile row is added.
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ProfileName", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.GetColorSpaceConverter().sourceImageColorProfile.ColorSpace.ToString()));
            }

            if (mainViewModel.MainImageReader.GetColorSpaceConverter().sourceImageFormat.ToString() != null)
            {
                // The image type is read from the converter's source format.
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ImageType", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.GetColorSpaceConverter().sourceImageFormat.ToString()));
            }
            if (mainViewModel.MainImageReader.imgSize != null && mainViewModel.MainImageReader.imgSize != string.Empty)
            {
                // The size is shown exactly as the reader holds it, and only when it is non-empty.
                generalInfo.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ImageSize", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imgSize));
            }
            #endregion
            return generalInfo;
        }
    }
}
