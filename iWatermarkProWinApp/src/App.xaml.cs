using System;
using System.IO;
using System.Windows;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// The program's start: one running instance, the library unpacked on first run, the colour
    /// profiles and the saved theme, then the main window, or for a watermark file given with
    /// images, quiet mode without it.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // args[0] is the program's own path, as in the arguments a second instance hands over.
            string[] args = Environment.GetCommandLineArgs();

            // A later start hands its command line to the running one, which comes to the front.
            if (!IWatermarkProS.Instance.Start())
            {
                IWatermarkProS.Instance.SendArguments(args);
                Shutdown();
                return;
            }

            globalDefines.ExtractLibraryFiles();
            // The extraction replaced the Text folder, which holds the shell extension's settings.
            iWatermarkPro.SaveSettingsforShellExtension();
            globalDefines.ExtractDemoWatermarks(false);
            globalDefines.ExtractColorProfileFiles();
            // The runs and the editor write their intermediate images into the temp folder.
            Directory.CreateDirectory(globalDefines.GetTempFolderFullyQualifiedPath());
            iWatermarkPro.loadColorProfiles();

            if (CommandLineArguments.IsQuietMode(args))
            {
                // With no main window, closing one of the run's dialogs must not end the program.
                ShutdownMode = ShutdownMode.OnExplicitShutdown;
                LicenseCheck.CheckRegistration();
                // A stored activation is asked of the licence server, as the window does when built.
                iWatermarkProWinApp.MainWindow.LoadLemonSqueezyDetails();
            }
            else
            {
                new ThemeModel().ApplyThemeAsync(true);
                MainWindow = new MainWindow();
                // Read once the window exists, whose texts report a watermark file that fails to load.
                iWatermarkPro.GetWatermarksList();
                MainWindow.Show();
            }

            if (iWatermarkProWinApp.MainWindow.HandleCommandLineArguments(args))
                Shutdown();
        }
    }
}
