/*
 * Keeps one Advance window, reused while it stays loaded: Get creates it when none is loaded and
 * sets the owner, and Show calls Get, then shows and focuses the window.
 */
using System.Diagnostics;
using System.Windows;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    public partial class AdvancePage : MetroWindow
    {
        static AdvancePage _instance;
        private AdvancePage()
        {
            InitializeComponent();            
        }

        public static AdvancePage Get(Window owner)
        {
            // An instance that was closed, or built but never shown, is not loaded, so a fresh one
            // is made.
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new AdvancePage();
            }

            _instance.Owner = owner;

            Trace.WriteLine("AdvancePage-Get() Init: " + _instance.IsInitialized.ToString()
                + "Loaded: " + _instance.IsLoaded.ToString());

            return _instance;
        }

        public static AdvancePage Show(Window owner)
        {
            AdvancePage.Get(owner);
            _instance.Show();
            _instance.Focus();

            return _instance;
        }

    }
}
