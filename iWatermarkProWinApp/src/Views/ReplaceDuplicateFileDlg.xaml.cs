/*
 * Asks whether an existing output file should be replaced and returns the answer as one
 * OverwriteOutputChoice. Show builds a new dialog each time, shows it modally, and combines the
 * button clicked with the apply-to-all box. Replace becomes ReplaceAll and NoReplace becomes
 * NoReplaceAll when the box is checked. Stop also publishes CanExecuteWatermarkJob with true, and
 * closing without a button yields Unknown.
 */
#region 

using MahApps.Metro.Controls;
using Prism.Events;
using System.CodeDom.Compiler;
using System.Windows;
using iWatermarkPro.Core;

#endregion

namespace iWatermarkProWinApp.Views
{
  /// <summary>
  /// Interaction logic for ReplaceDuplicateFileDlg.xaml
  /// </summary>
  public partial class ReplaceDuplicateFileDlg : MetroWindow
  {
    /// <summary>
    /// Set by the button handlers and read by Show after ShowDialog returns.
    /// </summary>
    OverwriteOutputChoice _choice;
    bool _applyToAll;

    // Shared event aggregator
    static readonly IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

    private ReplaceDuplicateFileDlg()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Without a file name or owner, the text box is given null.
    /// </summary>
    public static OverwriteOutputChoice Show()
    {
      return Show(null);
    }

    public static OverwriteOutputChoice Show(string filename)
    {
      return Show(null, filename);
    }

    public static OverwriteOutputChoice Show(Window owner, string filename = "")
    {
      var fileReplaceDialog = new ReplaceDuplicateFileDlg {Owner = owner};

      if (fileReplaceDialog.txtBoxFileName != null) fileReplaceDialog.txtBoxFileName.Text = filename;

      // Blocks until the dialog closes; only the three buttons set DialogResult to true.
      var bDialogResult = fileReplaceDialog.ShowDialog();

      // Closing the window by other means leaves DialogResult unset, which maps to Unknown.
      if (bDialogResult == true)
      {
        if (fileReplaceDialog._choice == OverwriteOutputChoice.Replace)
        {
          if (fileReplaceDialog._applyToAll == false)
            return OverwriteOutputChoice.Replace;
          else
            return OverwriteOutputChoice.ReplaceAll;
        }
        else if (fileReplaceDialog._choice == OverwriteOutputChoice.NoReplace)
        {
          if (fileReplaceDialog._applyToAll == false)
            return OverwriteOutputChoice.NoReplace;
          else
            return OverwriteOutputChoice.NoReplaceAll;
        }
        else
        {
          // Stop is returned as it is, and the apply-to-all box is not read for it.
          return fileReplaceDialog._choice;
        }
      }
      else
        return OverwriteOutputChoice.Unknown;
    }

    private void btnYes_Click(object sender, RoutedEventArgs e)
    {
      _choice = OverwriteOutputChoice.Replace;
      _applyToAll = (bool)chkBoxApplyToAll.IsChecked;
      DialogResult = true;
      Close();
    }

    private void btnNo_Click(object sender, RoutedEventArgs e)
    {
      _choice = OverwriteOutputChoice.NoReplace;
      _applyToAll = (bool)chkBoxApplyToAll.IsChecked;
      DialogResult = true;
      Close();
    }

    private void btnStop_Click(object sender, RoutedEventArgs e)
    {
      _choice = OverwriteOutputChoice.Stop;
      DialogResult = true;
      // Subscribers get true before the dialog closes and Show returns Stop.
      _eventAgreegator.GetEvent<CanExecuteWatermarkJob>().Publish(true);
      Close();
    }
  }
}
