/*
 * Modal color picker. The constructor copies the starting brush's A, R, G and B channels into the
 * view model, and Show runs the dialog and returns the view model's MyBrush when the user
 * confirms.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MahApps.Metro.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// ColorDialogEx.xaml 的交互逻辑
    /// </summary>
    public partial class ColorDialogEx : MetroWindow
    {

        public ColorDialogEx(System.Windows.Media.Brush color)
        {
            InitializeComponent();

            ColorDialogExViewModel vm = this.DataContext as ColorDialogExViewModel;
            if (vm != null && color != null)
            {
                // The brush must be a SolidColorBrush; any other Brush type throws
                // InvalidCastException here.
                vm.A = ((SolidColorBrush)color).Color.A;
                vm.R = ((SolidColorBrush)color).Color.R;
                vm.G = ((SolidColorBrush)color).Color.G;
                vm.B = ((SolidColorBrush)color).Color.B;
            }


        }

        public static System.Windows.Media.Brush Show(
            System.Windows.Media.Brush color
            )
        {
            ColorDialogEx dlg = new ColorDialogEx(color);

            bool? dialogResult = dlg.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                ColorDialogExViewModel vm = dlg.DataContext as ColorDialogExViewModel;
                if (vm != null)
                    return vm.MyBrush;
            }

            // Cancelling, closing the window or a missing view model all end here, so null means
            // no color was picked.
            return null;

        }




    }
}
