/*
 * Keeps one About window for the app and reuses it while it stays loaded. Get creates or reuses
 * the shared instance and sets its owner, Show calls Get and then shows and focuses it, and
 * pressing Escape closes the window.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    public partial class AboutPage : MetroWindow
    {
        static AboutPage _instance;
        private AboutPage()
        {
            InitializeComponent();

            this.PreviewKeyDown += (s,e)=>{if (e.Key == Key.Escape) { this.Close(); } };            
        }

        public static AboutPage Get(Window owner)
        {
            // A closed window can't be shown again and reports IsLoaded false, so any instance
            // that isn't loaded is replaced.
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new AboutPage();
            }

            _instance.Owner = owner;
            Trace.WriteLine("AboutPage-Get() Init: " + _instance.IsInitialized.ToString()
                + "Loaded: " + _instance.IsLoaded.ToString());

            return _instance;
        }

        public static AboutPage Show(Window owner)
        {
            AboutPage.Get(owner);            
            _instance.Show();            
            _instance.Focus();
            return _instance;
        }

    }
}
