/*
 * Keeps one reusable photo-info window. Get reuses the cached instance while it is loaded,
 * otherwise builds a new one, and attaches it to the given owner. Show does the same, then
 * displays and focuses the window. Escape closes it.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for PhotoInfoView.xaml
    /// </summary>
    public partial class PhotoInfoView
    {
        static PhotoInfoView _instance;

        private PhotoInfoView()
        {
            InitializeComponent();
            PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape) Close();
            };
        }

        public static PhotoInfoView Get(Window owner)
        {
            // Only a still-loaded instance is reused, so a reference kept from an earlier Get may
            // no longer be the current window.
            if (_instance == null || !_instance.IsLoaded)
                _instance = new PhotoInfoView();

            _instance.Owner = owner;
            Trace.WriteLine("PhotoInfoView-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);
            return _instance;
        }

        public static PhotoInfoView Show(Window owner)
        {
            Get(owner);
            _instance.Show();
            _instance.Focus();
            return _instance;
        }
    }
}
