using iWatermarkProWinApp.ViewModels;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for QRCodeWatermarkPage.xaml
    /// </summary>
    public partial class QRCodeWatermarkPage : Page
    {
        /// <summary>
        /// Chained to by the view-model constructor so the text box exists before DataContext is
        /// set.
        /// </summary>
        public QRCodeWatermarkPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with ViewModel passed
        /// </summary>
        /// <param name="vm"></param>
        public QRCodeWatermarkPage(QRCodeWatermarkViewModel vm) : this()
        {
            // The QR watermark bindings resolve against this view model.
            DataContext = vm;
        }
    }
}
