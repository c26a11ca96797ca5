using iWatermarkProWinApp.ViewModels;
using System.Windows.Controls;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for GraphicsWatermarkPage.xaml
    /// </summary>
    public partial class GraphicsWatermarkPage : Page
    {
        /// <summary>
        /// Parameterless constructor builds the visual tree; the view-model overload chains here
        /// first so named elements exist before DataContext is set.
        /// </summary>
        public GraphicsWatermarkPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with ViewModel passed
        /// </summary>
        /// <param name="vm"></param>
        public GraphicsWatermarkPage(GraphicsWatermarkViewModel vm) : this()
        {
            // Bindings in the XAML resolve against this view model once it is assigned.
            DataContext = vm;
        }
    }
}
