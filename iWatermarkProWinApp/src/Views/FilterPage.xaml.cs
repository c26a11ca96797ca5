/*
 * Keeps one Filter window, reused while it stays loaded; Get creates or reuses it and sets the
 * owner, and Show calls Get, then shows and focuses it.
 */
using System.Diagnostics;
using System.Windows;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    public partial class FilterPage : MetroWindow
    {
        static FilterPage _instance;
        private FilterPage()
        {
            InitializeComponent();            
        }

        public static FilterPage Get(Window owner)
        {
            // Show depends on this check: a closed window cannot be reopened, so a new one is
            // built whenever the shared one is not loaded.
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new FilterPage();
            }

            _instance.Owner = owner;

            Trace.WriteLine("FilterPage-Get() Init: " + _instance.IsInitialized.ToString()
                + "Loaded: " + _instance.IsLoaded.ToString());

            return _instance;
        }

        public static FilterPage Show(Window owner)
        {
            FilterPage.Get(owner);
            _instance.Show();
            _instance.Focus();

            return _instance;
        }

    }
}
