/*
 * Sets up the main window from persisted settings, then loads a key for the LemonSqueezy license
 * client by decrypting a file, reading the plain copy and deleting it. For installs already marked
 * activated, it checks the license at once and again every four hours. A second launched instance
 * hands over its command line through a window message and a memory-mapped file, and
 * HandleCommandLineArguments routes those arguments the same way as the startup command line. Any
 * license answer showing the key is no longer usable goes through ClearDataOnLemonSqueezyCall,
 * which wipes the stored license fields, publishes a deactivation event and stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using iWatermarkPro;
using iWatermarkPro.Core;
using iWatermarkPro.Services;
using iWatermarkProRegisteration;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Properties;
using iWatermarkProWinApp.Utilities;
using iWatermarkProWinApp.Views;
using NetSparkle;
using NetSparkle.Enums;
using Prism.Events;
using System.Text.Json;
using System.Net.NetworkInformation;
using System.Timers;

namespace iWatermarkProWinApp
{
    public partial class MainWindow
    {
        /// <summary>
        /// Static, so one list is shared by every user of the class; MetroWindow_ContentRendered
        /// shows the startup dialog while it is empty.
        /// </summary>
        public static List<DragDropImageInfo> _sourceImageFilesList = new List<DragDropImageInfo>();
        public static int imageIndex = 0;
        public static int filteredImagesCount = 0;

        public ResourceManager gResx;
        public OverwriteOutputChoice _overwriteOutput;

        /// <summary>
        /// Set in the constructor to the one window; HandleCommandLineArguments uses it as the
        /// owner of its message boxes and reads gResx from it, so it must be set before a
        /// registration link is handled.
        /// </summary>
        internal static MainWindow main;
        private static readonly IEventAggregator _eventAgreegator = global::iWatermarkPro.Core.EventAggregatorManager.Get();

        /// <summary>
        /// Key text read from the decrypted file; it stays null when that file is not found, and
        /// the client is then built with null.
        /// </summary>
        private static string LSK = null;

        public static LemonSqueezyClient lemonSqueezyClient = null;
        /// <summary>
        /// Null whenever no periodic validation is running, because StopLemonSqueezyValidateTimer
        /// clears it after stopping.
        /// </summary>
        public static System.Timers.Timer lemonSqueezyValidateTimer = null;

        #region Properties
        /// <summary>
        /// Every access returns the same settings instance, so changes are shared at once but are
        /// written to storage only when Save is called.
        /// </summary>
        private static Properties.iWatermarkProWinApp PersistentProps
        {
            get
            {
                return Properties.iWatermarkProWinApp.Default;
            }
        }
        #endregion

        public MainWindow()
        {
            InitializeComponent();
            this.TitleCharacterCasing = CharacterCasing.Normal;

            // The registration check runs before the title and window geometry are read from
            // settings.
            LicenseCheck.CheckRegistration();
            Title = PersistentProps.AppName.ToString();
            main = this;
            // Resource manager to be used by WPF controls.
            gResx = new ResourceManager("iWatermarkProWinApp.Properties.Resources", Assembly.GetExecutingAssembly());
            // The folder of the running executable is stored and saved right away, before anything
            // else reads it from settings.
            PersistentProps.currentWorkingDirectory = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            PersistentProps.Save();
            Height = PersistentProps.AppHeigth;
            Width = PersistentProps.AppWidth;
            // WindowsState is kept as an int by MetroWindow_SizeChanged, so it is cast back to the
            // WPF enum here.
            WindowState = (System.Windows.WindowState)PersistentProps.WindowsState;

            // The constructor does not wait for this async method, so the window finishes building
            // while the key is decrypted; validation can start only after that.
            LoadLemonSqueezyDetails();
        }

        /// <summary>
        /// Decrypts the key file, keeps its text in LSK, builds the client and deletes the plain
        /// copy; then, only for activated installs, starts periodic checks.
        /// </summary>
        public static async void LoadLemonSqueezyDetails()
        {
            try
            {
                // The decryption key comes from a base64 constant, turned into raw bytes for the
                // crypto helper.
                byte[] encryptionKey = Utilities.CryptoHelper.Base64ToBytes(globalDefines.LemonSqueezy_Key);
                // Writes the plain text to a second file in the same text-files folder; the path
                // built here is checked, read and deleted below.
                await global::iWatermarkProWinApp.Utilities.CryptoHelper.DecryptFileAsync(Path.Combine(globalDefines.GetTextFilesRelativePath(), globalDefines.LemonSqueezy_BaseFileName), Path.Combine(globalDefines.GetTextFilesRelativePath(), globalDefines.LemonSqueezy_ActualFileName), encryptionKey);

                // If decryption produced no file, LSK keeps its earlier value, which is null on a
                // first load.
                if (File.Exists(Path.Combine(globalDefines.GetTextFilesRelativePath(), globalDefines.LemonSqueezy_ActualFileName)))
                    LSK = File.ReadAllText(Path.Combine(globalDefines.GetTextFilesRelativePath(), globalDefines.LemonSqueezy_ActualFileName));

                lemonSqueezyClient = new LemonSqueezyClient(LSK);
                // The plain copy is removed right after reading, so the key lives on only in LSK
                // and in the client.
                File.Delete(Path.Combine(globalDefines.GetTextFilesRelativePath(), globalDefines.LemonSqueezy_ActualFileName));

                // Only an install already marked activated gets an immediate check plus the
                // recurring timer. The timer starts first, so a refusal that comes back at once
                // stops it again.
                if (PersistentProps.IsActivated)
                {
                    StartLemonSqueezyValidateTimer();
                    ValidateLemonSqueezyLicense();
                }
            }
            catch
            {
                // Any failure above, including decryption or deletion, ends here; the timer is not
                // started and no validation runs.
                MessageBox.Show("LemonSqueezy details loading failed, App will run in deactivated mode");
            }
        }

        // Single instance 
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The sending instance puts its process id in wParam; that id names the memory-mapped
            // file holding its arguments.
            if (msg == IWatermarkProS.Instance.WM_SHOWFIRSTINSTANCE)
            {
                int processId = (int)wParam;
                string memoryMappedFileName = globalDefines.MemoryMappedFileName;
                // For example, process id 4120 gives the base name followed by "4120", which must
                // match the name the sender created.
                memoryMappedFileName = memoryMappedFileName + processId.ToString();
                // Named semaphore with initial count 0 and maximum 4; createdNew is true only when
                // no other process already has it open.
                bool createdNew = false;
                using Semaphore semaphore = new Semaphore(0, 4, "iWatermarkProSingleInstanceSemaphore", out createdNew);
                // If we are the first process then there is nothing to do.
                // But it also means something is wrong because we wouldn't have
                // been launched if there was no file to open.  So log a message.
                if (createdNew)
                {
                    // Returning here skips Release and ShowToFront, so the window is not brought
                    // forward.
                    LogManager.GetInstance().GoLogMessage("User tried to open a registered file but its information was eliminated before reaching at this instance.", globalDefines.pLogStatus.WRITE_GENERAL_LOG, PersistentProps.IsGeneralLog);
                    return IntPtr.Zero;
                }

                // Wrap everything in a try-catch.  This is in case we run into
                // any syncronization issues.  We don't want this application to
                // crash if the other application is killed while writting pr we
                // can't create the accessor for wahtever reason.
                try
                {
                    // OpenExisting throws FileNotFoundException when the sender's map is already
                    // gone; the catch below handles that.
                    MemoryMappedFile mmf = MemoryMappedFile.OpenExisting(memoryMappedFileName);
                    try
                    {
                        // Access the mmf and read the parameter
                        using MemoryMappedViewAccessor accessor = mmf.CreateViewAccessor();

                        // Read result of the file
                        byte[] arCmd = new byte[accessor.ReadInt32(10)];
                        // The map holds a 4-byte length at offset 10 and the UTF-8 text from
                        // offset 14 (10 + 4); a length of 25 reads bytes 14 through 38.
                        accessor.ReadArray(14, arCmd, 0, arCmd.Length);


                        string argumentsText = new UTF8Encoding().GetString(arCmd);

                        // Arguments arrive joined by '|', so splitting gives back the array that
                        // the sender built.
                        string[] arrArgs = argumentsText.Split('|');


                        // Process the command line.
                        // You can reuse the same routine that handles the command line
                        // file from the first instance on startup.
                        HandleCommandLineArguments(arrArgs);


                    }
                    finally
                    {
                        // Runs even if reading or handling the arguments throws, so the map is
                        // always released.
                        if (mmf != null)
                            mmf.Dispose();
                    }
                }
                catch (FileNotFoundException)
                {
                    // This is the special case where it seems the initial instance of
                    // the app exited.  This shouldn't happend but if it does then
                    // log a message.

                    LogManager.GetInstance().GoLogMessage("User tried to open a registered file but its mapped file is locked.", globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
                }

                // Raises the semaphore count by one after a read or a missing map, letting the
                // other instance know it was handled.
                semaphore.Release();

                // Restore this application.
                IWatermarkProS.WinApi.ShowToFront(hwnd);

            }
            // Every message, this one included, returns zero and leaves handled unset, so WPF
            // still processes it.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Route the parsed commad line arguments to decide where they should go. Called with the
        /// program's own command line at start and with a second instance's from WndProc. Returns
        /// true when the arguments were watermarked in quiet mode, which needs no window.
        /// </summary>
        /// <param name="args"></param>
        internal static bool HandleCommandLineArguments(string[] args)
        {
            // With one argument or none, nothing happens and false is returned.
            if (args.Length > 1)
            {
                var filesList = new List<string>();

                // Non-null only when the arguments carry a registration link; in that case no
                // files are processed.
                var urlArgs = CommandLineArguments.GetRegistrationLink(args);
                if (urlArgs != null)
                {
                    // Only a link with exactly three values (name, email, register) is tried; any
                    // other count is ignored without a message.
                    if (urlArgs.Count == 3)
                    {
                        if (LicenseCheck.RegisterLicense(urlArgs["name"], urlArgs["email"], urlArgs["register"]))
                        {
                            MessageBox.Show(main, globalDefines.RegisteredLabelMessage, globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                            // An existing name is kept unless it is empty or still holds the
                            // "Please register" placeholder; the email below follows the same
                            // rule.
                            if (string.IsNullOrEmpty(PersistentProps.Name) || PersistentProps.Name.Contains("Please register"))
                                PersistentProps.Name = urlArgs["name"];
                            if (string.IsNullOrEmpty(PersistentProps.Email) || PersistentProps.Email.Contains("Please register"))
                                PersistentProps.Email = urlArgs["email"];
                            PersistentProps.Save();
                            // Publishes an empty message of type None after a successful
                            // registration.
                            _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(new ApplicationMessageEventPayload { Type = ApplicationMessageTypes.None, Message = string.Empty });
                        }
                        else
                            MessageBox.Show(main, main.gResx.GetString("InvalidRegistration", System.Threading.Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                }
                else
                {
                    // Watermark files are collected first because both branches below use them.
                    filesList = CommandLineArguments.GetWatermarkFiles(args);

                    // With images the first watermark file is applied to them in quiet mode;
                    // alone, watermark files are imported into the library.
                    if (CommandLineArguments.IsQuietMode(args))
                    {
                        int processedImageCount;
                        // Each image path is made absolute, and its folder is paired with it in a
                        // DragDropImageInfo.
                        var sourceImageFilesList = CommandLineArguments.GetImageFiles(args).Select(Path.GetFullPath).Select(file => new DragDropImageInfo(Path.GetDirectoryName(file), file)).ToList();
                        // Only the first watermark file is applied, so this needs at least one;
                        // date and time use '-' separators, so they hold no ':'.
                        iWatermarkPro.StartProcessingQuietMode(filesList[0], sourceImageFilesList, out processedImageCount, DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("HH-mm-ss"));
                        return true;
                    }
                    // Without quiet mode, every watermark file named is imported into the library.
                    foreach (string file in filesList)
                        iWatermarkPro.ImportWatermark(file);
                }
            }
            return false;
        }

        public static void StartLemonSqueezyValidateTimer()
        {
            try
            {
                lemonSqueezyValidateTimer = new System.Timers.Timer();
                // Four hours is 14,400,000 milliseconds.
                lemonSqueezyValidateTimer.Interval = TimeSpan.FromHours(4).TotalMilliseconds;
                // AutoReset repeats the Elapsed event every interval until the timer is stopped.
                lemonSqueezyValidateTimer.AutoReset = true;
                // Each call makes a new timer, and its Elapsed handler runs on a thread-pool
                // thread, not the UI thread.
                lemonSqueezyValidateTimer.Elapsed += timer_Elapsed;
                lemonSqueezyValidateTimer.Enabled = true;
            }
            catch {}
        }

        public static void StopLemonSqueezyValidateTimer()
        {
            lemonSqueezyValidateTimer?.Stop();
            // Clearing the field lets a later StartLemonSqueezyValidateTimer begin from a fresh
            // timer.
            lemonSqueezyValidateTimer = null;
        }

        /// <summary>
        /// When the host can't be reached and the saved renewal date is already past, the license
        /// data is cleared without going online; otherwise a full validation follows.
        /// </summary>
        private static async void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                using (var ping = new Ping())
                {
                    // Three-second timeout; a ping that throws lands in the catch below and skips
                    // validation this round.
                    if (ping.Send("8.8.8.8", 3000).Status != IPStatus.Success)
                    {
                        // An empty or unreadable RenewsAt skips the offline expiry check, and
                        // validation then runs as usual.
                        if (DateTime.TryParse(PersistentProps.RenewsAt, out DateTime renewsDate))
                        {
                            // RenewsAt holds the value saved from the subscription reply and is
                            // compared in local time.
                            DateTime renewsAt = renewsDate.ToLocalTime();
                            DateTime now = DateTime.Now;

                            if (renewsAt < now)
                            {
                                ClearDataOnLemonSqueezyCall();
                                return;
                            }
                        }
                    }
                }
            }
            catch { return; }

            // Reached when the ping succeeds, or when offline with a renewal date still ahead or
            // not readable.
            ValidateLemonSqueezyLicense();           
        }

        public static async void DeactivateLicense()
        {
            try
            {
                // Sends the stored key and instance id; a null reply takes the error branch below.
                JsonDocument deactivateLicenseJsonResponse = await lemonSqueezyClient.DeactivateLicenseAsync(PersistentProps.LemonRegisterationKey, PersistentProps.InstanceID);
                if (deactivateLicenseJsonResponse != null)
                {
                    var rootElement_deactivate = deactivateLicenseJsonResponse.RootElement;
                    if (rootElement_deactivate.TryGetProperty("deactivated", out JsonElement deactivatedStatusElement))
                    {
                        // JsonElement.ToString gives "True" for a JSON true, so this matches only
                        // a boolean true.
                        if (deactivatedStatusElement.ToString() == "True")
                        {
                            ClearDataOnLemonSqueezyCall();
                        }
                        else
                        {
                            // When not deactivated, the key's own status decides: "active" is an
                            // error, while inactive, expired or disabled keys are cleared locally,
                            // since they no longer work anyway. Any other status does nothing.
                            var statusElement = rootElement_deactivate.GetProperty("license_key").GetProperty("status");
                            string? status = statusElement.GetString();
                            switch (status)
                            {
                                case "active":
                                    System.Windows.MessageBox.Show("There is something wrong. Cannot deactivtate the license key.", globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                    break;
                                case "inactive":
                                case "expired":
                                case "disabled":
                                    ClearDataOnLemonSqueezyCall();
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A null reply leaves the stored license data as it is.
                    System.Windows.MessageBox.Show("There is something wrong. Cannot deactivtate the license key.", globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }

            }
            catch
            {

            }
        }

        public static async void ValidateLemonSqueezyLicense()
        {
            try
            {
                // The first request checks the key itself; only an "active" key leads to the
                // subscription check below.
                System.Text.Json.JsonDocument validateLicenseKeyJsonResponse = await lemonSqueezyClient.ValidateLicenseAsync(PersistentProps.LemonRegisterationKey,PersistentProps.InstanceID);
                if (validateLicenseKeyJsonResponse != null)
                {
                    System.Text.Json.JsonElement rootElement = validateLicenseKeyJsonResponse.RootElement;
                    var statusElement = rootElement.GetProperty("license_key").GetProperty("status");
                    string? status = statusElement.GetString();
                    // A status missing from the reply makes GetProperty throw into the outer
                    // catch; a null status does nothing.
                    if (status != null)
                    {
                        switch (status)
                        {
                            case "active":
                                // The subscription is looked up by the stored order id, not by the
                                // key.
                                System.Text.Json.JsonDocument subscriptionJsonResponse = await lemonSqueezyClient.GetSubcriptionDetailsAsync(PersistentProps.OrderID);
                                if (subscriptionJsonResponse != null)
                                {
                                    var subscriptionRootElement = subscriptionJsonResponse.RootElement;
                                    if (subscriptionRootElement.TryGetProperty("data", out JsonElement dataElement) && subscriptionRootElement.ValueKind == JsonValueKind.Object)
                                    {
                                   
                                        // GetArrayLength throws when data is not an array, and the
                                        // outer catch takes that case.
                                        if (dataElement.GetArrayLength() > 0)
                                        {
                                            // Only the first subscription in the list is looked
                                            // at.
                                            status = subscriptionRootElement.GetProperty("data")[0].GetProperty("attributes").GetProperty("status").GetString();
                                            if (status != null)
                                            {
                                                switch (status)
                                                {
                                                    case "active":
                                                    case "on_trial":
                                                        // A JSON null gives null here, and the stored value
                                                        // is then left unchanged.
                                                        string? trial_ends_at = subscriptionRootElement.GetProperty("data")[0].GetProperty("attributes").GetProperty("trial_ends_at").GetString();
                                                        if (trial_ends_at != null)
                                                        {
                                                            PersistentProps.TrialEndsAt = trial_ends_at.ToString();
                                                            PersistentProps.Save();
                                                        }


                                                        string? renews_at = subscriptionRootElement.GetProperty("data")[0].GetProperty("attributes").GetProperty("renews_at").GetString();
                                                        if (renews_at != null)
                                                        {
                                                            // This saved date is what timer_Elapsed checks when
                                                            // the network can't be reached.
                                                            PersistentProps.RenewsAt = renews_at.ToString();
                                                            PersistentProps.Save();
                                                        }
                                                        break;
                                                    // Each of these subscription statuses clears the
                                                    // license, then names the status in the message.
                                                    case "paused":
                                                    case "unpaid":
                                                    case "past_due":
                                                    case "cancelled":
                                                    case "expired":
                                                        ClearDataOnLemonSqueezyCall();
                                                        System.Windows.MessageBox.Show("Your subscription is " + status + ". Please renew to continue.", globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // Each of these key statuses clears the local license before telling
                            // the user why.
                            case "inactive":
                                ClearDataOnLemonSqueezyCall();
                                System.Windows.MessageBox.Show("Your license has not been activated on this device.",globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                                break;
                            case "expired":
                                ClearDataOnLemonSqueezyCall();
                                System.Windows.MessageBox.Show("Your license key has expired. Please renew to continue using the app.", globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                                break;
                            case "disabled":
                                ClearDataOnLemonSqueezyCall();
                                System.Windows.MessageBox.Show("Your license has been disabled.Contact support.", globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                                break;
                                
                        }
                    }
                }            
            }
            catch
            {

            }            
        }

        /// <summary>
        /// Resets activation and the LemonSqueezy fields; the instance id and order id are left as
        /// they are.
        /// </summary>
        public static void ClearDataOnLemonSqueezyCall()
        {
            try
            {
                PersistentProps.IsActivated = false;
                PersistentProps.TrialEndsAt = string.Empty;
                PersistentProps.RenewsAt = string.Empty;
                PersistentProps.LemonFullName = string.Empty;
                PersistentProps.LemonEmailAddress = string.Empty;
                PersistentProps.LemonRegisterationKey = string.Empty;
                PersistentProps.Save();

                // Publishes false so the registration page can show the deactivated state.
                _eventAgreegator.GetEvent<RegisterPageDeactivateMessageEvent>().Publish(false);
                // Also reached from the timer's own thread, and it stops the periodic checks.
                StopLemonSqueezyValidateTimer();
            }
            catch { }
        }

        /// <summary>
        /// The hook needs the window handle, which exists only once the window has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            iWatermarkPro.ClearInputSettings();
            // WndProc method to get messages
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
            // Update checks run only for non-corporate builds with the IsForNorbeTorSite setting
            // on.
            if (!globalDefines.isCorporateRegisteration)
            {
                #region Application Updates - Code Addition
                if (iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsForNorbeTorSite)
                {
                    string devPublicKey = @"<DSAKeyValue><P>kQzhDfEnpFLM87j4nEDrkNKAeW9LyOTxVNGdlsQ4SZ2JCc7yAKrxUHGGJIMYLhaAgfOtQkxIW5B026C7c+ubUz1qP+QvH57eLeY7z99/RCOVc2+fdPvf8kx4dRGqt8aqpk9T+5AYo+sG7wbIW6toIwkG2Cb/drUO8yL8/0Fjc2k=</P><Q>qwRbP6CKOe2NAcGUgC7ct4XqN0c=</Q><G>gdoLy31z6l3H5tE0nE1DbY0Gncta3Pb+HQxe+ibnbnzn6HUFLh8tjf3l1jE4VdutV+Da6Rf1Rg2wzVQlLoJUUd3x/XRbTsznMmAOyOtwCZjCW0A5GcQ51XTMrR5BuhgbQ8tzJ4ztLV6PgksyCHmAYKB8KrtFuUupitOklgNwQDE=</G><Y>jRc9E4U+8kYF9/JcNkNavw4ptJCtVMMOtbQLSpxo2FrB7sNDUTfoQhmeJ/5SyCJir/nKPyRB0cyctXPe9ui1YwraixckbGg5xw3cQeY6XPaBGYIX9/0KMFBVWbFeM8CWIL4N7Xv7WTmPMKtuWsZ8mewfYZw8QVEOQ4I9nmy2B2s=</Y><Seed>GJidE6PlB9O/gxxRuif+DqVTgN4=</Seed><PgenCounter>Kg==</PgenCounter></DSAKeyValue>";
                    // Downloads are checked against the public key above, and the loop uses the
                    // application icon from the images folder.
                    new NetSparkle.Sparkle("https://updates.example/iwatermark-pro-2-windows/appcast.xml", new System.Drawing.Icon(Path.Combine(globalDefines.GetImageFolderFullyQualifiedPath(), globalDefines.AppIconName)), SecurityMode.OnlyVerifySoftwareDownloads, devPublicKey).StartLoop(true);
                }
                #endregion
            }
        }

        private void MetroWindow_ContentRendered(object sender, EventArgs e)
        {
            // Settings load after the first render, before deciding whether the startup dialog is
            // shown.
            iWatermarkPro.LoadApplicationSettings();

            // The dialog is shown when there are no source images or the saved output folder no
            // longer exists, unless the user turned it off.
            if (_sourceImageFilesList.Count == 0 || !Directory.Exists(PersistentProps.outputFolderPath))
            {
                // If user opts to not show again then don't show else show.
                if (!PersistentProps.IsDontShowAgain)
                {
                    StartupMessageDialog.Show(main);
                }
            }
        }
        #region Event Handler Methods

        private void Window_Closed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (iWatermarkPro._unSavedChanges)
            {
                if (MessageBox.Show("Do you want to save changes to watermark files?", globalDefines.iWatermarkProMessageBoxTitle,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Saves every selected watermark, and only after the user answers Yes.
                    foreach (IWatermarkBaseModel m in iWatermarkPro.SelectedWatermarks)
                        iWatermarkPro.SaveWatermark(m);
                }
            }
            // Stops the instance service whether or not changes were saved.
            IWatermarkProS.Instance.Stop();
        }

        #endregion

        private void MetroWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // In case of minimized or maximize window, don't save the size settings because we may loose our custom size
            if (WindowState == WindowState.Normal)
            {
                // Only a normal window saves its size, so maximizing keeps the last normal size,
                // and a restart restores that size along with the saved state.
                PersistentProps.AppHeigth = (int)e.NewSize.Height;
                PersistentProps.AppWidth = (int)e.NewSize.Width;
            }
            PersistentProps.WindowsState = (int)WindowState;
            PersistentProps.Save();
        }
    }
}
