/*
 * Window bound to an IBorderDetailViewModel: the second constructor runs InitializeComponent
 * through this() and then sets the given view model as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// BorderDetailPage.xaml 的交互逻辑
    /// </summary>
    public partial class BorderDetailPage : MetroWindow
    {
        public BorderDetailPage()
        {
            InitializeComponent();
        }

        public BorderDetailPage(IBorderDetailViewModel vm)
            : this()
        {
            DataContext = vm;
        }
    }
}
