using iWatermarkProWinApp.ViewModels;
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
    }
}
