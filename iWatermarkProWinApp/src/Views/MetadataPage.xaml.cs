/*
 * Keeps one metadata window, reused while it stays loaded, created or reused by Get with the given
 * owner and shown and focused by Show. Changing the range selection runs the view model's
 * MetadataRangeChangeCommand, so DataContext must be a MetadataViewModel or the cast throws.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    public partial class MetadataPage : MetroWindow
    {
        static MetadataPage _instance;
        private MetadataPage()
        {
            InitializeComponent();
        }

        public static MetadataPage Get(Window owner)
        {
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new MetadataPage();
            }

            // Owner is set on every call, so a reused window moves to whichever window asked for
            // it last.
            _instance.Owner = owner;
            Trace.WriteLine("MetadataPage-Get() Init: " + _instance.IsInitialized.ToString()
                + "Loaded: " + _instance.IsLoaded.ToString());

            return _instance;
        }

        public static MetadataPage Show(Window owner)
        {
            MetadataPage.Get(owner);

            _instance.Show();
            _instance.Focus();

            return _instance;
        }

        /// <summary>
        /// Reloads the IPTC grid for the chosen range of fields.
        /// </summary>
        private void Range_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((MetadataViewModel)DataContext).MetadataRangeChangeCommand.Execute(null);
        }
    }
}
