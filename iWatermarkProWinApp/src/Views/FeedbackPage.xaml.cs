/*
 * Keeps one Feedback window, reused while it stays loaded; Get creates or reuses it and sets the
 * owner, and Show calls Get, then shows and focuses it.
 */
using System.Diagnostics;
using System.Windows;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    public partial class FeedbackPage : MetroWindow
    {
        static FeedbackPage _instance;
        /// <summary>
        /// This constructor is public, so code calling it directly gets a window outside the shared
        /// instance.
        /// </summary>
        public FeedbackPage()
        {
            InitializeComponent();
        }

        public static FeedbackPage Get(Window owner)
        {
            if (_instance == null || !_instance.IsLoaded)
            {
                _instance = new FeedbackPage();
            }

            _instance.Owner = owner;
            Trace.WriteLine("FeedbackPage-Get() Init: " + _instance.IsInitialized.ToString()
                + "Loaded: " + _instance.IsLoaded.ToString());

            return _instance;
        }

        public static FeedbackPage Show(Window owner)
        {
            FeedbackPage.Get(owner);

            _instance.Show();
            _instance.Focus();

            return _instance;
        }
    }
}
