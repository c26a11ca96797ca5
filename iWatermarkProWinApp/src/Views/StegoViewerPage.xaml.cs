/*
 * Keeps a single StegoViewer window. Get recreates it whenever none exists or the current one is
 * not loaded, and Show calls Get and then shows and focuses that window. No closed flag is tracked
 * here, so whether the window is reused depends on IsLoaded alone.
 */
using iWatermarkProWinApp.ViewModels;
using MahApps.Metro.Controls;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for StegoViewerPage.xaml
    /// </summary>
    public partial class StegoViewer : MetroWindow
    {
        private StegoViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PasswordBox.Password cannot be bound, so each change is copied into the view model by
        /// hand. The cast assumes the DataContext is a StegoViewerViewModel.
        /// </summary>
        private void Stegomark_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((StegoViewerViewModel)DataContext).StegoViewer.InputPassword = ((PasswordBox)sender).Password;
            }
        }
        public static StegoViewer Get(Window owner)
        {
            if (_instance==null || !_instance.IsLoaded)
            {
                _instance = new StegoViewer();
            }

            _instance.Owner = owner;
            Trace.WriteLine("StegoViewer-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);
            return _instance;
        }
        private static StegoViewer _instance;

        public static StegoViewer Show(Window owner)
        {
            Get(owner);
            _instance.Show();
            _instance.Focus();
            return _instance;
        }
    }
}
