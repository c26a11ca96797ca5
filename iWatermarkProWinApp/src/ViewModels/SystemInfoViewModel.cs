/*
 * Gathers a system-information list from iWatermarkPro.GetSystemInformation once, while the view
 * model is being constructed, and stores it in SysInfo for the window to bind to. The copy command
 * passes whatever list SysInfo holds at that moment to iWatermarkPro.CopyToClipboard, so it copies
 * what was collected and does not query the system again. The close command closes the Window
 * given as its command parameter. Each property setter raises PropertyChanged only when the
 * assigned value differs from the current one.
 */
using iWatermarkProWinApp.Models;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// System Information View Model.
    /// </summary>
    internal class SystemInfoViewModel : BaseViewModel
    {
        private SystemInfoModel _sysInfo;

        /// <summary>
        /// System Info Model
        /// </summary>
        public SystemInfoModel SysInfo
        {
            get { return _sysInfo; }
            set
            {
                // Object.Equals treats two nulls as equal, so assigning null twice raises no
                // event.
                if (object.Equals(_sysInfo, value)) return;
                _sysInfo = value;
                OnPropertyChanged(nameof(SysInfo));
            }
        }

        private ICommand _copyToClipboardCommand;

        /// <summary>
        /// Copy to clipboard command.
        /// </summary>
        public ICommand CopyToClipboardCommand
        {
            get { return _copyToClipboardCommand; }
            set
            {
                if (object.Equals(_copyToClipboardCommand, value)) return;
                _copyToClipboardCommand = value;
                OnPropertyChanged(nameof(CopyToClipboardCommand));
            }
        }

        private ICommand _closeCommand;

        /// <summary>
        /// Close command
        /// </summary>
        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set
            {
                if (object.Equals(_closeCommand, value)) return;
                _closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public SystemInfoViewModel()
        {
            Trace.WriteLine("ctor SystemInfoViewModel called");
            // Runs once per instance, so a window bound to this view model shows a snapshot from
            // when it was created.
            SysInfo = new SystemInfoModel()
            {
                SystemInfoList = iWatermarkPro.GetSystemInformation()
            };

            CopyToClipboardCommand = new BaseCommand((obj) =>
            {
                // SysInfo is read when the command runs, so if SysInfo is replaced later, its new
                // list is the one copied.
                iWatermarkPro.CopyToClipboard(SysInfo.SystemInfoList);
            },
                (obj) => true //CanExecute criteria              
            );

            // A null or non-Window parameter is ignored and nothing closes.
            CloseCommand = new BaseCommand((obj) =>
            {               
                //Close the window
                (obj as Window)?.Close();

            },
                (obj) => true //CanExecute criteria              
            );

        }
    }
}
