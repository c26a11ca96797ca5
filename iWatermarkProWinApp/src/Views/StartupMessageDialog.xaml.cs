/*
 * Keeps one startup message window that Get reuses while it is loaded and replaces otherwise,
 * assigning the owner on each call; Show shows and focuses it. The constructor is public, so code
 * can also create windows outside Get.
 */
using MahApps.Metro.Controls;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;

namespace iWatermarkProWinApp.Views
{
  /// <summary>
  /// Interaction logic for StartupMessageDialog.xaml
  /// </summary>
  public partial class StartupMessageDialog : MetroWindow
  {
    private static StartupMessageDialog _instance;

    public StartupMessageDialog()
    {
      InitializeComponent();
    }

    public static StartupMessageDialog Get(Window owner)
    {
      // An unloaded instance, whether closed or never shown, is replaced by a new one.
      if ((_instance == null) || !_instance.IsLoaded)
        _instance = new StartupMessageDialog();

      _instance.Owner = owner;
      Trace.WriteLine("StartupMessageDialog-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);

      return _instance;
    }

    public static StartupMessageDialog Show(Window owner)
    {
      Get(owner);
      _instance.Show();
      _instance.Focus();
      return _instance;
    }
  }
}
