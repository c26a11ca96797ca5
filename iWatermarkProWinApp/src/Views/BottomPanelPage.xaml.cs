using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for BottomPanelPage.xaml
    /// </summary>
    public partial class BottomPanelPage : Page
    {
        /// <summary>
        /// The page has no code of its own; the list and input button are declared in the XAML.
        /// </summary>
        public BottomPanelPage()
        {
            InitializeComponent();
        }
    }
}
