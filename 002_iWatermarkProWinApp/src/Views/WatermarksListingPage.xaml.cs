using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for WatermarksListingPage.xaml
    /// </summary>
    public partial class WatermarksListingPage : Page
    {
        /// <summary>
        /// The data grid and new-watermark button are declared in the XAML; no logic lives here.
        /// </summary>
        public WatermarksListingPage()
        {
            InitializeComponent();
        }
    }
}
