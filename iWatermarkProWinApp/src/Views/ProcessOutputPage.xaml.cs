/*
 * Shows a process-output window tied to the caller's window and placed near that window's
 * lower-right corner. Get, Show and Hide all share one cached instance. They reuse it while it is
 * loaded and otherwise replace it before acting. The constructor is public, so a window built with
 * new bypasses this cache.
 */
using MahApps.Metro.Controls;
using System.Diagnostics;
using System.Windows;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for ProcessOutputPage.xaml
    /// </summary>
    public partial class ProcessOutputPage : MetroWindow
    {
        static ProcessOutputPage _instance;


        public ProcessOutputPage()
        {
            InitializeComponent();            
        }

        public static ProcessOutputPage Get(Window owner)
        {
            if (_instance == null || !_instance.IsLoaded)
                _instance = new ProcessOutputPage();

            _instance.Owner = owner;
            Trace.WriteLine("ProcessOutputPage-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);
            return _instance;
        }

        public static ProcessOutputPage Show(Window owner)
        {
            Get(owner);
            _instance.Show();
            _instance.Focus();
            return _instance;
        }

        /// <summary>
        /// Hide also goes through Get, so with no loaded instance it builds a new window and hides
        /// that.
        /// </summary>
        public static ProcessOutputPage Hide(Window owner)
        {
            Get(owner);
            _instance.Hide();
            return _instance;
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // set the window position to the right/low corner
            try
            {
                // Keeps the window 450 wide and 300 high inside the owner's restore bounds. For
                // example, owner Left 100 and Width 1200 give Left 850, and owner Top 50 and
                // Height 800 give Top 550. With no owner, the exception is swallowed and the
                // default position stays.
                Left = _instance.Owner.RestoreBounds.Left + _instance.Owner.RestoreBounds.Width - 450;
                Top = _instance.Owner.RestoreBounds.Top + _instance.Owner.RestoreBounds.Height - 300;
            }
            catch
            {
            }
        }
    }
}
