/*
 * Keeps one output window, reused while it stays loaded, created or reused by Get with the given
 * owner and shown and focused by Show. Changing the format selection runs the view model's
 * SelectionChangeCommand, so DataContext must be an OutputViewModel or the cast throws.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    public partial class OutputPage : MetroWindow
    {
        static OutputPage _instance;
        private OutputPage()
        {
            InitializeComponent();            
        }

        public static OutputPage Get(Window owner)
        {
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new OutputPage();
            }

            _instance.Owner = owner;

            // The trace shows whether the returned instance was initialized and loaded, which
            // tells a reused window from a newly built one.
            Trace.WriteLine("OutputPage-Get() Init: " + _instance.IsInitialized.ToString()
                + "Loaded: " + _instance.IsLoaded.ToString());

            return _instance;
        }

        public static OutputPage Show(Window owner)
        {
            OutputPage.Get(owner);
            _instance.Show();
            _instance.Focus();

            return _instance;
        }

        /// <summary>
        /// Publishes the chosen output format so the rename settings follow it.
        /// </summary>
        private void Format_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((OutputViewModel)DataContext).SelectionChangeCommand.Execute(null);
        }

    }
}
