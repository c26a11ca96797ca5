using System.Windows;
using System.Windows.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// ArcTextWatermarkPage.xaml 的交互逻辑
    /// </summary>
    public partial class ArcTextWatermarkPage : Page
    {
        public ArcTextWatermarkPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs InitializeComponent first, then sets the given view model as the DataContext,
        /// replacing any set in markup.
        /// </summary>
        public ArcTextWatermarkPage(ArcTextWatermarkViewModel vm)
            :this()
        {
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
