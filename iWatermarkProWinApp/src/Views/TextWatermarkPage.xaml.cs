using iWatermarkProWinApp.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for TextWatermarkPage.xaml
    /// </summary>
    public partial class TextWatermarkPage : Page
    {
        public TextWatermarkPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with ViewModel passed
        /// </summary>
        /// <param name="vm"></param>
        public TextWatermarkPage(TextWatermarkViewModel vm) : this()
        {
            // Assigned after InitializeComponent so the text and direction controls bind to this
            // view model.
            DataContext = vm;
        }

        /// <summary>
        /// TextBox.CaretIndex cannot be bound, so the view model's insert position for symbols and
        /// tags follows the caret here.
        /// </summary>
        private void WatermarkText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is TextWatermarkViewModel vm)
            {
                vm.CaretIndex = (sender as TextBox).CaretIndex;
            }
        }
    }
}
