using iWatermarkProWinApp.ViewModels;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for LinesWatermarkPage.xaml
    /// </summary>
    public partial class LinesWatermarkPage : Page
    {
        /// <summary>
        /// Chained to by the view-model constructor so InitializeComponent always runs before
        /// DataContext is set.
        /// </summary>
        public LinesWatermarkPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with ViewModel passed
        /// </summary>
        /// <param name="vm"></param>
        public LinesWatermarkPage(LinesWatermarkViewModel vm) : this()
        {
            // Setting DataContext after InitializeComponent lets the XAML bindings pick up the
            // view model.
            DataContext = vm;
        }
    }
}
