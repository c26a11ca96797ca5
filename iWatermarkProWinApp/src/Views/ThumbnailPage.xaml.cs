/*
 * Hands out a single ThumbnailPage window. Get builds a new one only when none exists or the
 * current one is not loaded, and every call reassigns Owner to the given window. Show calls Get
 * and then shows and focuses the result.
 */
using iWatermarkProWinApp.ViewModels;
using MahApps.Metro.Controls;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for ThumbnailPage.xaml
    /// </summary>
    public partial class ThumbnailPage : MetroWindow
    {
        private ThumbnailPage()
        {
            InitializeComponent();
        }
        public static ThumbnailPage Get(Window owner)
        {
            if (_instance==null || !_instance.IsLoaded)
            {
                _instance = new ThumbnailPage();
            }

            // Reassigning Owner on a reused window moves it under the latest caller's window.
            _instance.Owner = owner;
            Trace.WriteLine("ThumbnailPage-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);
            return _instance;
        }
        private static ThumbnailPage _instance;

        public static ThumbnailPage Show(Window owner)
        {
            Get(owner);
            _instance.Show();
            _instance.Focus();
            return _instance;
        }
    }
}
