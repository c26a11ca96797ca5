/*
 * Window bound to an IBlenderDetailViewModel: the second constructor runs InitializeComponent
 * through this() and then sets the given view model as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// BlenderDetailPage.xaml 的交互逻辑
    /// </summary>
    public partial class BlenderDetailPage : MetroWindow
    {
        public BlenderDetailPage()
        {
            InitializeComponent();
        }

        public BlenderDetailPage(IBlenderDetailViewModel vm)
            : this()
        {
            DataContext = vm;
        }
    }
}
