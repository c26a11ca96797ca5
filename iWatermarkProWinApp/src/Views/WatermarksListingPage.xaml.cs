using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp.Views
{
    /// <summary>
    /// Interaction logic for WatermarksListingPage.xaml
    /// </summary>
    public partial class WatermarksListingPage : Page
    {
        /// <summary>
        /// The data grid and new-watermark button are declared in the XAML; the library itself is
        /// the static iWatermarkPro.AllWatermarks.
        /// </summary>
        public WatermarksListingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A Frame does not pass the main window's DataContext to its page, so the page takes the
        /// MainWindowViewModel itself for the Add and Export commands. The library (read from disk
        /// at start by App) is shown; a watermark added later (created, imported or duplicated)
        /// is then selected, so the editor, its preview and the run work on it.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = Application.Current.MainWindow.DataContext;
            if (WatermarkDataGrid.ItemsSource == null)
            {
                WatermarkDataGrid.ItemsSource = iWatermarkPro.AllWatermarks;
                iWatermarkPro.AllWatermarks.CollectionChanged += AllWatermarks_CollectionChanged;
            }
        }

        private void AllWatermarks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                WatermarkDataGrid.SelectedItem = e.NewItems[e.NewItems.Count - 1];
            }
        }

        /// <summary>
        /// Keeps iWatermarkPro.SelectedWatermarks, which the runs apply, in step with the grid, in
        /// the order of selection: the last one selected is opened in the editor.
        /// </summary>
        private void WatermarkDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (IWatermarkBaseModel model in e.RemovedItems)
            {
                iWatermarkPro.SelectedWatermarks.Remove(model);
            }
            foreach (IWatermarkBaseModel model in e.AddedItems)
            {
                iWatermarkPro.SelectedWatermarks.Add(model);
            }
            iWatermarkPro.LoadSelectedWatermark(iWatermarkPro.SelectedWatermarks);
        }

        private void NewWatermarkBtn_Click(object sender, RoutedEventArgs e)
        {
            NewWatermarkBtn.ContextMenu.DataContext = DataContext;
            NewWatermarkBtn.ContextMenu.PlacementTarget = NewWatermarkBtn;
            NewWatermarkBtn.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Works on a copy of the selection, since each new copy joins the library and is selected.
        /// </summary>
        private void Duplicate_Click(object sender, RoutedEventArgs e)
        {
            iWatermarkPro.DuplicateAndEdit(new ObservableCollection<IWatermarkBaseModel>(iWatermarkPro.SelectedWatermarks));
        }

        private void Lock_Click(object sender, RoutedEventArgs e)
        {
            iWatermarkPro.ReadOnlyWatermark(iWatermarkPro.AllWatermarks, iWatermarkPro.SelectedWatermarks);
        }

        /// <summary>
        /// Deleted watermarks leave the grid, and with it the selection, one by one.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            iWatermarkPro.DeleteSelectedWatermarks(iWatermarkPro.SelectedWatermarks);
        }
    }
}
