/*
 * Backs the advanced settings panel. The constructor creates the Advanced, ContactCard and Theme
 * models and wires each ICommand to a private handler through BaseCommand. The folder commands
 * check for the log, backup, preference or library folder and open it with
 * globalDefines.WindowsExplorerApp, logging the outcome and showing a wait cursor meanwhile. Reset
 * All asks for confirmation, writes default values into both the Advanced model and
 * PersistentProps, publishes ResetToDefaultMessageEvent and then saves. The two theme commands
 * hand off to ThemeModel, and Apply is enabled only while the theme reports a pending change.
 */
using iWatermarkPro.Core;
using Prism.Events;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
namespace iWatermarkProWinApp.ViewModels
{

    internal class AdvancedViewModel : BaseViewModel
    {
        #region :: Public Properties ::
        /// <summary>
        /// Settings model behind the panel's toggles. ExecuteResetAllToDefault writes its flags in
        /// step with the matching PersistentProps values.
        /// </summary>
        Models.AdvancedModel _advanced;

        public Models.AdvancedModel Advanced
        {
            get { return _advanced; }
            set
            {
                // An equal value returns early, so assigning the same model again raises no
                // PropertyChanged notification. The command properties below use the same guard.
                if (Equals(_advanced, value))
                {
                    return;
                }

                _advanced = value;
                RaisePropertyChanged(nameof(Advanced));
            }
        }

        Models.AdvancedContactCardModel _contactCard;
        public Models.AdvancedContactCardModel ContactCard
        {
            get { return _contactCard; }
            set
            {
                if (Equals(_contactCard, value))
                {
                    return;
                }

                _contactCard = value;
                RaisePropertyChanged(nameof(ContactCard));
            }
        }

        /// <summary>
        /// Theme model used by all three theme members: CanApplyTheme reads IsChanged from it, and
        /// the two theme commands call its apply methods.
        /// </summary>
        Models.ThemeModel _theme;
        public Models.ThemeModel Theme
        {
            get { return _theme; }
            set
            {
                if (Equals(_theme, value))
                {
                    return;
                }

                _theme = value;
                RaisePropertyChanged(nameof(Theme));
            }
        }

        /// <summary>
        /// Launch library folder
        /// </summary>
        private ICommand _showLibraryFilesCommand;
        public ICommand ShowLibraryFilesCommand
        {
            get
            {
                return _showLibraryFilesCommand;
            }
            set
            {
                if (Equals(_showLibraryFilesCommand, value))
                {
                    return;
                }

                _showLibraryFilesCommand = value;
                RaisePropertyChanged(nameof(ShowLibraryFilesCommand));
            }
        }


        /// <summary>
        /// Launch preference folder
        /// </summary>
        private ICommand _showPreferenceFilesCommand;
        public ICommand ShowPreferenceFilesCommand
        {
            get
            {
                return _showPreferenceFilesCommand;
            }
            set
            {
                if (Equals(_showPreferenceFilesCommand, value))
                {
                    return;
                }

                _showPreferenceFilesCommand = value;
                RaisePropertyChanged(nameof(ShowPreferenceFilesCommand));
            }
        }

        /// <summary>
        /// Launch backup folder
        /// </summary>
        private ICommand _showBackupFilesCommand;
        public ICommand ShowBackupFilesCommand
        {
            get
            {
                return _showBackupFilesCommand;
            }
            set
            {
                if (Equals(_showBackupFilesCommand, value))
                {
                    return;
                }

                _showBackupFilesCommand = value;
                RaisePropertyChanged(nameof(ShowBackupFilesCommand));
            }
        }

        /// <summary>
        /// Reset all settings to default
        /// </summary>
        private ICommand _resetAllToDefaultCommand;
        public ICommand ResetAllToDefaultCommand
        {
            get
            {
                return _resetAllToDefaultCommand;
            }
            set
            {
                if (Equals(_resetAllToDefaultCommand, value))
                {
                    return;
                }

                _resetAllToDefaultCommand = value;
                RaisePropertyChanged(nameof(ResetAllToDefaultCommand));
            }
        }

        /// <summary>
        /// Opens the log folder in the shell program; see ExecuteOpenConsoleLog for the
        /// missing-folder case.
        /// </summary>
        private ICommand _openConsoleLogCommand;
        public ICommand OpenConsoleLogCommand
        {
            get
            {
                return _openConsoleLogCommand;
            }
            set
            {
                if (Equals(_openConsoleLogCommand, value))
                {
                    return;
                }

                _openConsoleLogCommand = value;
                RaisePropertyChanged(nameof(OpenConsoleLogCommand));
            }
        }

        /// <summary>
        /// Enabled only while CanApplyTheme returns true, unlike the other commands here.
        /// </summary>
        private ICommand _applyThemeCommand;
        public ICommand ApplyThemeCommand
        {
            get
            {
                return _applyThemeCommand;
            }
            set
            {
                if (Equals(_applyThemeCommand, value))
                {
                    return;
                }

                _applyThemeCommand = value;
                RaisePropertyChanged(nameof(ApplyThemeCommand));
            }
        }

        /// <summary>
        /// Calls ThemeModel.ApplyThemeColorAsync and is always enabled, whether or not the theme
        /// reports a change.
        /// </summary>
        private ICommand _themeColorChange;
        public ICommand ThemeColorChangeCommand
        {
            get
            {
                return _themeColorChange;
            }
            set
            {
                if (Equals(_themeColorChange, value))
                {
                    return;
                }

                _themeColorChange = value;
                RaisePropertyChanged(nameof(ThemeColorChangeCommand));
            }
        }

        /// <summary>
        /// Close advanced panel window
        /// </summary>
        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand;
            }
            set
            {
                if (Equals(_closeCommand, value))
                {
                    return;
                }

                _closeCommand = value;
                RaisePropertyChanged(nameof(CloseCommand));
            }
        }

        #endregion ..

        #region ;: Private Variable ::
        /// <summary>
        /// Initialized at its declaration, so it is already set when the constructor body runs.
        /// Within this class it is used only to publish ResetToDefaultMessageEvent.
        /// </summary>
        IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

        #endregion ..

        #region :: Constructor ::
        public AdvancedViewModel()
        {
            Trace.WriteLine("ctor AdvancedViewModel called");
            // The models are created before the commands, so Theme is already set when WPF first
            // asks the Apply command whether it can run.
            Advanced = new Models.AdvancedModel();
            ContactCard = new Models.AdvancedContactCardModel();
            Theme = new Models.ThemeModel();
            // Every command except Apply Theme gets an always-true predicate, so its control stays
            // enabled.
            ShowLibraryFilesCommand = new BaseCommand(ExecuteShowLibraryFiles, (obj) => true);
            ShowPreferenceFilesCommand = new BaseCommand(ExecuteShowPreferenceFiles, (obj) => true);
            ShowBackupFilesCommand = new BaseCommand(ExecuteShowBackupFiles, (obj) => true);
            ResetAllToDefaultCommand = new BaseCommand(ExecuteResetAllToDefault, (obj) => true);
            OpenConsoleLogCommand = new BaseCommand(ExecuteOpenConsoleLog, (obj) => true);
            ApplyThemeCommand = new BaseCommand(ExecuteApplyTheme, CanApplyTheme);
            ThemeColorChangeCommand = new BaseCommand(ExecuteThemeColorChange, (obj) => true);
            // The command parameter is expected to be the hosting Window. Any other value, or
            // null, makes the as-cast yield null, and nothing is closed.
            CloseCommand = new BaseCommand((obj) => (obj as Window)?.Close(), (obj) => true);
        }
        #endregion ..

        /// <summary>
        /// WPF re-evaluates this whenever CommandManager raises RequerySuggested (see BaseCommand).
        /// The Apply control therefore turns on once an edit makes IsChanged true and turns off
        /// again when it becomes false.
        /// </summary>
        private bool CanApplyTheme(object arg)
        {
            return Theme.IsChanged();
        }
        /// <summary>
        /// Calls ApplyThemeAsync with false as its only argument. This handler does not wait on, or
        /// inspect, anything the call returns.
        /// </summary>
        private void ExecuteApplyTheme(object obj)
        {
            Theme.ApplyThemeAsync(false);
        }

        private void ExecuteThemeColorChange(object obj)
        {
            Theme.ApplyThemeColorAsync();
        }

        #region :: Private Method ::

        /// <summary>
        /// Opens the log folder only if it already exists. Otherwise it logs the fact and shows the
        /// localized LogFileNotExist message. Any exception is caught and dropped here, with no log
        /// entry, which differs from the other folder handlers.
        /// </summary>
        private void ExecuteOpenConsoleLog(object obj)
        {
            try
            {
                //Take me to log folder
                if (Directory.Exists(globalDefines.GetLogFolderFullyQualifiedPath()))
                {
                    // The wait cursor covers the Process.Start call and is set back to the arrow
                    // as soon as that call returns.
                    Mouse.OverrideCursor = Cursors.Wait;
                    Process.Start(globalDefines.WindowsExplorerApp, globalDefines.GetLogFolderFullyQualifiedPath());
                    Mouse.OverrideCursor = Cursors.Arrow;
                    // The third argument is the IsGeneralLog setting, while the error paths in
                    // this class pass true instead.
                    LogManager.GetInstance().GoLogMessage("Console logs folder opened from advanced panel", LogManager.LogLevel.INFORMATION, BaseViewModel.PersistentProps.IsGeneralLog);
                }
                else
                {
                    LogManager.GetInstance().GoLogMessage("Log files does not exists.", LogManager.LogLevel.INFORMATION, BaseViewModel.PersistentProps.IsGeneralLog);
                    // The text is looked up in MainWindow.main.gResx under the key
                    // LogFileNotExist, using the current thread's culture.
                    System.Windows.MessageBox.Show(MainWindow.main.gResx.GetString("LogFileNotExist", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            catch { }
        }

        /// <summary>
        /// Nothing changes unless the user picks OK. Choosing Cancel or closing the box leaves
        /// every setting as it was.
        /// </summary>
        private void ExecuteResetAllToDefault(object obj)
        {
            if (System.Windows.MessageBox.Show("Are you sure to want to 'Reset All Settings'", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // Each chained assignment sets the Advanced property first and then gives
                    // PersistentProps the same literal, because an assignment expression yields
                    // the assigned value and does not re-read the property. For example, this line
                    // leaves both Advanced.IsEditorOptionPixel and
                    // PersistentProps.IsEditorOptionPixel true. The pixel option and fast parallel
                    // processing reset to true, and the backup and colour-profile options reset to
                    // false.
                    PersistentProps.IsEditorOptionPixel = Advanced.IsEditorOptionPixel = true;
                    PersistentProps.IsFastParallelProcesing = Advanced.IsFastParallelProcessing = true;
                    PersistentProps.IsSaveBackupFiles = Advanced.IsSaveBackupFiles = false;
                    PersistentProps.IsApplyColorProfileToEditor = Advanced.IsApplyColorProfileToEditor = false;
                    // The names differ between the two sides on these two lines:
                    // IsAddNonDefinedProfile pairs with isAddICCProfile, and IsAddDefinedProfile
                    // pairs with IsRemoveAndAddICCProfile.
                    PersistentProps.IsAddNonDefinedProfile = Advanced.isAddICCProfile = false;
                    PersistentProps.IsAddDefinedProfile = Advanced.IsRemoveAndAddICCProfile = false;

                    //Disable logging
                    PersistentProps.IsEditorsLog = Advanced.IsEditorsLog = false;
                    PersistentProps.IsFilteringLog = Advanced.isFilteringLog = false;
                    // Turning IsGeneralLog off also changes later folder-handler log calls,
                    // because they pass this setting as their flag.
                    PersistentProps.IsGeneralLog = Advanced.IsGeneralLog = false;
                    PersistentProps.IsIPTCLog = Advanced.IsIPTCLog = false;
                    PersistentProps.IsLoadPreferenceLog = Advanced.IsLoadPreferenceLog = false;
                    PersistentProps.IsProfilingLog = Advanced.IsProfilingLog = false;
                    PersistentProps.IsScanningLog = Advanced.IsScanningLog = false;
                    PersistentProps.IsWatermarkLayoutLog = Advanced.IsWatermarkLayoutLog = false;
                    PersistentProps.IsWritingFilesLog = Advanced.IsWritingFileLog = false;
                    PersistentProps.IsWritingPreferenceLog = Advanced.IsWritingPreferenceLog = false;

                    // Published with false after every field has been reset and before Save() is
                    // called, so listeners see the new values on both Advanced and
                    // PersistentProps.
                    _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Publish(false);
                    PersistentProps.Save();
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
                catch (Exception ex)
                {
                    // If an exception stops the sequence, the fields already assigned keep their
                    // new values, and Save() is skipped when the throw comes before it. The cursor
                    // is still restored here.
                    LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, LogManager.LogLevel.INFORMATION, true);
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// Unlike the preference handler, this one does not create a missing backup folder: the
        /// user gets a message and no Explorer window opens.
        /// </summary>
        private void ExecuteShowBackupFiles(object obj)
        {
            try
            {
                //Take me to backup folder
                if (Directory.Exists(globalDefines.GetBackupsFolderFullyQualifiedPath()))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Process.Start(globalDefines.WindowsExplorerApp, globalDefines.GetBackupsFolderFullyQualifiedPath());
                    Mouse.OverrideCursor = Cursors.Arrow;
                    LogManager.GetInstance().GoLogMessage("Backup of Input file folder opened from advanced panel", LogManager.LogLevel.INFORMATION, BaseViewModel.PersistentProps.IsGeneralLog);
                }
                else
                {
                    LogManager.GetInstance().GoLogMessage("Backup of Input file folder do not exist", LogManager.LogLevel.INFORMATION, BaseViewModel.PersistentProps.IsGeneralLog);
                    // This message is a fixed English string, not a resource lookup like the log
                    // and library messages.
                    System.Windows.MessageBox.Show("Backup files folder do not exist", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, LogManager.LogLevel.INFORMATION, true);
            }
        }

        /// <summary>
        /// If nothing throws, this handler always ends with the folder open. A missing preferences
        /// folder is created first, so this handler never shows a not-found message.
        /// </summary>
        private void ExecuteShowPreferenceFiles(object obj)
        {
            try
            {
                //Take me to preference folder
                if (Directory.Exists(globalDefines.GetPreferencesFolderFullyQualifiedPath()))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Process.Start(globalDefines.WindowsExplorerApp, globalDefines.GetPreferencesFolderFullyQualifiedPath());
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
                else
                {
                    //Ensure that preferences folder exist
                    Mouse.OverrideCursor = Cursors.Wait;
                    // CreateDirectory also creates any missing parent folders along the path, so
                    // Process.Start then has a real folder to open.
                    Directory.CreateDirectory(globalDefines.GetPreferencesFolderFullyQualifiedPath());
                    Process.Start(globalDefines.WindowsExplorerApp, globalDefines.GetPreferencesFolderFullyQualifiedPath());
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
                // Logged after either branch has opened the folder. An exception in either branch
                // skips this line and goes to the catch.
                LogManager.GetInstance().GoLogMessage("Preference file folder opened from advanced panel", LogManager.LogLevel.INFORMATION, BaseViewModel.PersistentProps.IsGeneralLog);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, LogManager.LogLevel.INFORMATION, true);
            }

        }

        /// <summary>
        /// Follows the same flow as the log-folder handler, but failures are logged with true as
        /// the flag rather than dropped.
        /// </summary>
        private void ExecuteShowLibraryFiles(object obj)
        {
            try
            {
                //Take me to library folder
                if (Directory.Exists(globalDefines.GetLibrariesFolderFullyQualifiedPath()))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Process.Start(globalDefines.WindowsExplorerApp, globalDefines.GetLibrariesFolderFullyQualifiedPath());
                    Mouse.OverrideCursor = Cursors.Arrow;
                    LogManager.GetInstance().GoLogMessage("Library files folder opened from advanced panel", LogManager.LogLevel.INFORMATION, BaseViewModel.PersistentProps.IsGeneralLog);
                }
                else
                {
                    LogManager.GetInstance().GoLogMessage("Library files does not exists.", LogManager.LogLevel.INFORMATION, BaseViewModel.PersistentProps.IsGeneralLog);
                    // Uses the resource key LibraryFileNotExist with the current thread's culture.
                    System.Windows.MessageBox.Show(MainWindow.main.gResx.GetString("LibraryFileNotExist", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, LogManager.LogLevel.INFORMATION, true);
            }
        }


        #endregion ..
    }
}
