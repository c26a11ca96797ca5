/*
 * Keeps one registration window. The private constructor makes Get the only way to create it. Get
 * reuses the cached instance while it is loaded, otherwise builds a new one, and sets the owner.
 * Show then displays and focuses it.
 */
using MahApps.Metro.Controls;
using System.Diagnostics;
using System.Windows;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for RegisterPage.xaml
    /// </summary>
    public partial class RegisterPage : MetroWindow
    {
        static RegisterPage _instance;

        private RegisterPage()
        {
            InitializeComponent();
            
        }

        public static RegisterPage Get(Window owner)
        {
            // A window that is not loaded is replaced rather than reused.
            if (_instance == null || !_instance.IsLoaded)
                _instance = new RegisterPage();

            _instance.Owner = owner;
            Trace.WriteLine("RegisterPage-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);
            return _instance;
        }

        public static RegisterPage Show(Window owner)
        {
            Get(owner);
            _instance.Show();
            _instance.Focus();
            return _instance;
        }
    }
}
