/*
 * Keeps one resize window that is reused while it is loaded. Get makes a new one when none exists
 * or the current one is not loaded, and it assigns the owner on each call; Show then shows and
 * focuses it.
 */
using MahApps.Metro.Controls;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;

namespace iWatermarkProWinApp.Views
{
  /// <summary>
  /// Interaction logic for ResizePage.xaml
  /// </summary>
  public partial class ResizePage : MetroWindow
  {
    private static ResizePage _instance;

    private  ResizePage()
    {
      InitializeComponent();
    }

    public static ResizePage Get(Window owner)
    {
      // A closed or not-yet-shown window is not loaded, so it is replaced.
      if ((_instance == null) || !_instance.IsLoaded)
        _instance = new ResizePage();

      _instance.Owner = owner;
      Trace.WriteLine("ResizePage-Get() Init: " + _instance.IsInitialized + "Loaded: " + _instance.IsLoaded);

      return _instance;
    }

    public static ResizePage Show(Window owner)
    {
      Get(owner);
      _instance.Show();
      _instance.Focus();
      return _instance;
    }
  }
}
