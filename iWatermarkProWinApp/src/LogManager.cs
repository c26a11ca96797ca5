/*
 * Writes timestamped, category-tagged lines to a log file owned by a single shared instance that
 * GetInstance creates on first use. Callers pass a message with either a category number or a
 * value from one of the level enums below. The enum overload can first show the message in an
 * error box, then converts the value to its number and hands off to the int overload. That
 * overload filters by category, checking a per-category user setting for some, and passes what
 * remains to WriteGenericLog, which appends to the writer opened once in the constructor. The int
 * overload and the writer swallow their exceptions and return the single success code.
 */
using System;
using System.IO;
using System.Management;
using System.Windows.Controls;

namespace iWatermarkProWinApp
{
    public class LogManager
    {
        /// <summary>
        /// Set by the first GetInstance call; every later call returns this same object.
        /// </summary>
        static LogManager logMgrInstance;
        /// <summary>
        /// Opened once in InitLogManagerResources. If that failed it stays null, every WriteLine
        /// then throws inside WriteGenericLog's catch, and nothing is logged.
        /// </summary>
        StreamWriter logFile;
        /// <summary>
        /// Private, so instances come only from GetInstance; each construction opens a new
        /// timestamped file.
        /// </summary>
        private LogManager()
        {
            InitLogManagerResources();
        }

        ~LogManager()
        {
            logMgrInstance = null;
        }

        public static LogManager GetInstance()
        {
            // Construction opens the log file, so the first caller pays for creating the folder
            // and the file.
            if (logMgrInstance == null)
            {
                logMgrInstance = new LogManager();
            }

            return logMgrInstance;
        }
        void WriteInstalledSoftwareInformation()
        {
        }
        void WriteInstalledSoftwareInformationEx()
        {
            System.Data.DataTable applications = new System.Data.DataTable();
            applications.Columns.Add(new System.Data.DataColumn("Name", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("InstallLocation", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("Instal Date", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("InstallState", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("Vendor", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("Version", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("PackageName", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("InstallSource", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("Language", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("LocalPackage", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("PackageCache", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("PackageCode", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("HelpTelephone", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("AssignmentType", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("Caption", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("Description", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("IdentifyingNumber", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("ProductID", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("RegOwner", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("RegCompany", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("SKUNumber", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("Transforms", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("URLInfoAbout", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("URLUpdateInfo", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("HelpLink", typeof(string)));
            applications.Columns.Add(new System.Data.DataColumn("WordCount", typeof(string)));
        }

        /// <summary>
        /// Routes by numeric category. The value must equal one of the logCategory members, and
        /// because a switch may not repeat a case label, those members must all have distinct
        /// values. IPTC, WriteFile, ImportV3 and General are always written; Performance and
        /// unknown numbers are dropped silently. The result is ABSOLUTE_EXESUCCESS in every case,
        /// including when isLog is false or the write fails.
        /// </summary>
        public ReturnCodeenum GoLogMessage(String strMessage, int logOption, bool isLog = true)
        {
            ReturnCodeenum returnCode = ReturnCodeenum.ABSOLUTE_EXESUCCESS;
            if (isLog == false)
            {
                return returnCode;
            }
            try
            {
                switch (logOption)
                {
                    // The categories that have a switch on the advanced panel are written only
                    // while it is on, as the editor's are below.
                    case (int)logCategory.Filters:
                        if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsFilteringLog)
                            WriteGenericLog(strMessage, "Filtering");
                        break;
                    case (int)logCategory.Scanning:
                        if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsScanningLog)
                            WriteGenericLog(strMessage, "Scanning");
                        break;
                    case (int)logCategory.IPTC:
                        WriteGenericLog(strMessage, "IPTC");
                        break;
                    case (int)logCategory.WriteFile:
                        WriteGenericLog(strMessage, "Write File");
                        break;
                    case (int)logCategory.ImportV3:
                        WriteGenericLog(strMessage, "Import V3 Preferences");
                        break;
                    case (int)logCategory.LoadingPreferences:
                        if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsLoadPreferenceLog)
                            WriteGenericLog(strMessage, "Loading Preferences");
                        break;
                    case (int)logCategory.WritingPreferences:
                        if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsWritingPreferenceLog)
                            WriteGenericLog(strMessage, "Writing Preferences");
                        break;
                    case (int)logCategory.Editor:
                        if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsEditorsLog == true)
                        {
                            WriteGenericLog(strMessage, "Editor");
                            break;
                        }
                        break;
                    case (int)logCategory.General:
                        WriteGenericLog(strMessage, "General");
                        break;
                    case (int)logCategory.WatermarkLayout:
                        if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsWatermarkLayoutLog)
                            WriteGenericLog(strMessage, "Watermark Layout");
                        break;
                    case (int)logCategory.Profiling:
                        if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsProfilingLog)
                            WriteGenericLog(strMessage, "Profiling");
                        break;
                    case (int)logCategory.Performance:
                        break;
                    default:
                        break;
                }
            }
            catch
            {

            }
            return returnCode;
        }

        /// <summary>
        /// Takes any of the level enums the callers pass (declared in and after this class); the
        /// value of each level is the log category it is written under. The popup shows the
        /// message to the user whether or not it is logged.
        /// </summary>
        public ReturnCodeenum GoLogMessage(String strMessage, Enum logLevel, bool isLog = true, bool isDisplayPopupMessage = false)
        {
            // Shown before logging and with the error icon whatever the level, so the message
            // reaches the log only after the user closes the modal box.
            if (isDisplayPopupMessage)
            {
                System.Windows.MessageBox.Show(strMessage, globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            // Convert.ToInt32 yields the enum's underlying value; for example, EventType.ERROR
            // becomes the WriteFile number and is logged under "Write File".
            return GoLogMessage(strMessage, Convert.ToInt32(logLevel), isLog);
        }


        /// <summary>
        /// Ensures the log folder exists, then opens a file named LogFileName plus a timestamp down
        /// to ten-thousandths of a second. Each instance therefore writes to its own file rather
        /// than appending to an earlier run's log.
        /// </summary>
        ReturnCodeenum InitLogManagerResources()
        {
            ReturnCodeenum returnCode = ReturnCodeenum.ABSOLUTE_EXESUCCESS;
            try
            {
                if (Directory.Exists(globalDefines.GetLogFolderFullyQualifiedPath()) == false)
                {
                    Directory.CreateDirectory(globalDefines.GetLogFolderFullyQualifiedPath());
                }
                logFile = File.AppendText(Path.Combine(globalDefines.GetLogFolderFullyQualifiedPath(), globalDefines.LogFileName + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".log"));
                // AutoFlush sends each WriteLine to the file at once, since nothing in this class
                // flushes or closes the writer.
                logFile.AutoFlush = true;
                WriteInstalledSoftwareInformation();
            }
            catch (Exception)
            {
                // Eat all the exceptions for the log manager for now.
            }

            return returnCode;
        }

        /// <summary>
        /// Each line holds the time in the current culture's general date/time format, a colon, the
        /// category label, ": ", the message and a closing period. The label is joined into the
        /// format string itself, so it must contain no braces; the labels passed above have none. A
        /// null writer or a format error is caught, and success is still returned.
        /// </summary>
        ReturnCodeenum WriteGenericLog(String strMessage, String logOption)
        {
            ReturnCodeenum returnCode = ReturnCodeenum.ABSOLUTE_EXESUCCESS;
            try
            {
                logFile.WriteLine(String.Format("{0:G}:" + logOption + ": {1}.", DateTime.Now, strMessage));
            }
            catch
            {

            }
            return returnCode;
        }

        /// <summary>
        /// The single return value used by every method in this class.
        /// </summary>
        public enum ReturnCodeenum
        {
            ABSOLUTE_EXESUCCESS = 1,
        };

        public enum LOG_ACTION_CODE
        {
            MODIFICATION_NOTIFICATION = (int)logCategory.General,
        };

        /// <summary>
        /// The nested enums are types distinct from the namespace-level ones with similar names;
        /// inside this class, LogLevel means this nested one, not the top-level LogLevel.
        /// </summary>
        public enum LogLevel
        {
            INFORMATION = (int)logCategory.General,
        };

        public enum WarningLevel
        {
            /// <summary>
            /// Verbose messages are written only while IsWatermarkLayoutLog is on.
            /// </summary>
            Verbose = (int)logCategory.WatermarkLayout,
        };

        public void WriteLoadedAssemblies()
        {
        }
    }

    /// <summary>
    /// Log categories; the values are those of globalDefines.pLogStatus.
    /// </summary>
    public enum logCategory
    {
        Filters = globalDefines.pLogStatus.WRITE_FILTERING_LOG,
        Scanning = globalDefines.pLogStatus.WRITE_SCANNING_LOG,
        IPTC = globalDefines.pLogStatus.WRITE_IPTC_LOG,
        WriteFile = globalDefines.pLogStatus.WRITE_WRITEFILE_LOG,
        ImportV3 = globalDefines.pLogStatus.WRITE_IMPORTV3PREFERENCES_LOG,
        LoadingPreferences = globalDefines.pLogStatus.WRITE_LOADINGPREFERENCES_LOG,
        WritingPreferences = globalDefines.pLogStatus.WRITE_WRITINGPREFERENCES_LOG,
        Editor = globalDefines.pLogStatus.WRITE_EDITOR_LOG,
        General = globalDefines.pLogStatus.WRITE_GENERAL_LOG,
        WatermarkLayout = globalDefines.pLogStatus.WRITE_WATERMARKLAYOUT_LOG,
        Profiling = globalDefines.pLogStatus.WRITE_PROFILING_LOG,
        Performance = globalDefines.pLogStatus.WRITE_DEBUGINFO_LOG,
    };

    // The level names the callers pass to GoLogMessage. Each value is the category the message
    // goes to: messages about the output files to WriteFile, debug traces to Performance (not
    // written), everything else to General.

    public enum LogLevels
    {
        /// <summary>
        /// Both members share one value, so INFO and ERROR messages go to the same "Write File"
        /// category and differ in the log only by their text.
        /// </summary>
        LOG_INFO = (int)logCategory.WriteFile,
        LOG_ERROR = (int)logCategory.WriteFile,
    };

    public enum LogMessageTypes
    {
        Warning = (int)logCategory.WriteFile,
        Debug = (int)logCategory.Performance,
        Fatal = (int)logCategory.General,
    };

    public enum EventType
    {
        ERROR = (int)logCategory.WriteFile,
        EXCEPTION = (int)logCategory.WriteFile,
    };

    public enum LogLevel
    {
        /// <summary>
        /// Top-level LogLevel, separate from LogManager.LogLevel; both send their only member to
        /// General.
        /// </summary>
        Critical = (int)logCategory.General,
    };

    public enum DebugLevels
    {
        Error = (int)logCategory.General,
    };

    public enum enumLogType
    {
        logERROR = (int)logCategory.General,
    };

    public interface ILogManager
    {
        /// <summary>
        /// Declared inside the interface, so it is named ILogManager.LogLevels and is distinct from
        /// the top-level LogLevels. Here Error goes to General, whereas LogLevels.LOG_ERROR goes to
        /// WriteFile.
        /// </summary>
        enum LogLevels
        {
            Error = (int)logCategory.General,
            Warning = (int)logCategory.WriteFile,
        };
    }

    public static class LogItem
    {
        /// <summary>
        /// Reached as LogItem.LogTypes; Info is logged unconditionally under "Write File".
        /// </summary>
        public enum LogTypes
        {
            Info = (int)logCategory.WriteFile,
        };
    }
}
