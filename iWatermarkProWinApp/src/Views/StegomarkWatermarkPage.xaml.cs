/*
 * Hosts the stegomark watermark editor, bound to its view model. The password is copied by hand
 * from the password box into the view model's model, which holds it for the watermark.
 */
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for StegomarkWatermarkPage.xaml
    /// </summary>
    public partial class StegomarkWatermarkPage : Page
    {
        public StegomarkWatermarkPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with ViewModel passed
        /// </summary>
        /// <param name="vm"></param>
        public StegomarkWatermarkPage(StegomarkWatermarkViewModel vm) : this()
        {
            DataContext = vm;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is not a dependency property and cannot be bound. The value is
            // therefore pushed into the model on each change, once a view model has been set.
            if (DataContext != null)
            {
                ((DataContext as StegomarkWatermarkViewModel).Model as StegomarkWatermarkModel).Password = (sender as PasswordBox).Password;
            }
        }
    }
}
