/*
 * Keeps a single StegoPrompt window and hands it out through Get. Get creates a fresh window when
 * none exists, when the current one is not loaded, or after it has been closed. The Closing
 * handler sets _isClosed so that the next Get builds a new window, because WPF cannot show a
 * window again once it has been closed.
 */
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System.Windows;
using System.Diagnostics;
using System.ComponentModel;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for StegoPromptPage.xaml
    /// </summary>
    public partial class StegoPrompt : MetroWindow
    {
        #region :: Private Static Member ::

        private static StegoPrompt _instance;
        private static bool _isClosed;

        #endregion ...

        #region :: Constructor ::
        private StegoPrompt()
        {
            InitializeComponent();
        }
        #endregion ..

        #region :: Public Method ::
        /// <summary>
        /// Return singleton instance of stegoprompt page
        /// </summary>
        /// <returns></returns>
        public static StegoPrompt Get(Window owner)
        {
            try
            {
                if (_instance == null || !_instance.IsLoaded || _isClosed)
                {
                    _instance = new StegoPrompt();
                    _isClosed = false;
                }
                // Owner is reassigned on every call, so a reused window moves under the latest
                // caller's window.
                _instance.Owner = owner;
                Trace.WriteLine("StegoPrompt-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);
                return _instance;
            }
            catch
            {
                // Any exception while creating or configuring the window yields null, so callers
                // must check the result.
                return null;
            }
        }
        #endregion ...

        #region private
        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            _isClosed = true;
        }
        #endregion private
    }
}
