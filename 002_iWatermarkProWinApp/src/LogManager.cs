using System;
using System.IO;
using System.Management;
using System.Windows.Controls;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// This is a process-wide logger. Each instance appends to its own timestamped file.
    /// </summary>
    public class LogManager
    {
        static LogManager logMgrInstance;
        StreamWriter logFile;
        private LogManager()
        {
            InitLogManagerResources();
        }

        ~LogManager()
        {
            // Clearing the static reference lets the next GetInstance call build a new instance
            // with a new log file.
            logMgrInstance = null;
        }

        public static LogManager GetInstance()
        {
            // Created lazily on first use. Every category shares this one writer.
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

        public ReturnCodeenum GoLogMessage(String strMessage, int logOption, bool isLog = true)
        {
            ReturnCodeenum returnCode = ReturnCodeenum.ABSOLUTE_EXESUCCESS;
            // When isLog is false, the call returns immediately and writes nothing.
            if (isLog == false)
            {
                return returnCode;
            }
            try
            {
                switch (logOption)
                {
                    case (int)logCategory.Filters:
                        WriteGenericLog(strMessage, "Filtering");
                        break;
                    case (int)logCategory.Scanning:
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
                        WriteGenericLog(strMessage, "Loading Preferences");
                        break;
                    case (int)logCategory.WritingPreferences:
                        WriteGenericLog(strMessage, "Writing Preferences");
                        break;
                    case (int)logCategory.Editor:
                        // Editor messages are written only when the IsEditorsLog setting is on.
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
                        WriteGenericLog(strMessage, "Watermark Layout");
                        break;
                    case (int)logCategory.Profiling:
                        WriteGenericLog(strMessage, "Profiling");
                        break;
                    // Performance messages and unknown categories are silently dropped.
                    case (int)logCategory.Performance:
                        break;
                    default:
                        break;
                }
            }
            catch
            {

            }
            // The return value is always ABSOLUTE_EXESUCCESS, whatever happened.
            return returnCode;
        }


        ReturnCodeenum InitLogManagerResources()
        {
            ReturnCodeenum returnCode = ReturnCodeenum.ABSOLUTE_EXESUCCESS;
            try
            {
                // The log folder is created on first use so that AppendText does not fail for a
                // missing directory.
                if (Directory.Exists(globalDefines.GetLogFolderFullyQualifiedPath()) == false)
                {
                    Directory.CreateDirectory(globalDefines.GetLogFolderFullyQualifiedPath());
                }
                // The name carries a timestamp down to ten-thousandths of a second, so each
                // instance gets a separate file.
                logFile = File.AppendText(Path.Combine(globalDefines.GetLogFolderFullyQualifiedPath(), globalDefines.LogFileName + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".log"));
                // AutoFlush pushes every line to disk at once, so entries survive even without an
                // orderly shutdown.
                logFile.AutoFlush = true;
                WriteInstalledSoftwareInformation();
            }
            catch (Exception)
            {
                // Eat all the exceptions for the log manager for now.
            }

            return returnCode;
        }

        ReturnCodeenum WriteGenericLog(String strMessage, String logOption)
        {
            ReturnCodeenum returnCode = ReturnCodeenum.ABSOLUTE_EXESUCCESS;
            try
            {
                // Each line reads "<date time>:<category>: <message>." and uses the current
                // culture's general date/time format.
                logFile.WriteLine(String.Format("{0:G}:" + logOption + ": {1}.", DateTime.Now, strMessage));
            }
            catch
            {

            }
            return returnCode;
        }

        public enum ReturnCodeenum
        {
            ABSOLUTE_EXESUCCESS = 1,
        };

        public void WriteLoadedAssemblies()
        {
        }
    }
}
