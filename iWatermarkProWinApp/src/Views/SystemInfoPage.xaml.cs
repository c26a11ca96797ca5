/*
 * Hands out a single SystemInfo window. Get creates a new one when none exists or the current one
 * is not loaded, sets its owner to the caller's window and returns it. Show does the same and then
 * shows and focuses the window.
 */
using iWatermarkProWinApp.ViewModels;
using MahApps.Metro.Controls;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for SystemInfoPage.xaml
    /// </summary>
    public partial class SystemInfo : MetroWindow
    {
        private SystemInfo()
        {
            InitializeComponent();
        }
        public static SystemInfo Get(Window owner)
        {
            if (_instance==null || !_instance.IsLoaded)
            {
                _instance = new SystemInfo();
            }

            _instance.Owner = owner;
            Trace.WriteLine("SystemInfo-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);
            return _instance;
        }
        private static SystemInfo _instance;

        public static SystemInfo Show(Window owner)
        {
            // Get stores the window in _instance, and Show then uses that field directly.
            Get(owner);
            _instance.Show();
            _instance.Focus();
            return _instance;
        }
    }
}
