/*
 * Modal dialog that collects a watermark name and reports it with or without the ".iwk4"
 * extension, along with the watermarks folder path. Save and Cancel set DialogResult and close,
 * and closing by any other means sets it to false.
 */
#region 

using MahApps.Metro.Controls;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using iWatermarkPro.Core;

#endregion

namespace iWatermarkProWinApp.Views
{
  /// <summary>
  /// Interaction logic for SaveWatermarkAsDialog.xaml
  /// </summary>
  public partial class SaveWatermarkAsDialog : MetroWindow
  {
    #region properties

    public string FileName => txtBoxWatermarkName.Text.Trim();

    public string FileNameWithExtension
    {
      get
      {
        var fileName = FileName;
        // The check ignores case: "Logo" becomes "Logo.iwk4", while "Logo.IWK4" is kept as it is.
        if (!fileName.ToLower().EndsWith(".iwk4"))
        {
          fileName += ".iwk4";
        }

        return fileName;
      }
    }

    public string FileNameWithoutExtension
    {
      get
      {
        var fileName = FileName;
        // " Logo.IWK4 " trims to "Logo.IWK4" and loses its last five characters, giving "Logo".
        if (fileName.ToLower().EndsWith(".iwk4"))
        {
          fileName = fileName.Substring(0, fileName.Length - ".iwk4".Length);
        }

        return fileName;
      }
    }

    public string Path => globalDefines.GetWatermarksFolderFullyQualifiedPath();

    #endregion

    #region public functions

    public SaveWatermarkAsDialog()
    {
      InitializeComponent();
    }

    public SaveWatermarkAsDialog(Window owner) : this()
    {
      Owner = owner;
    }

    #endregion

    #region private functions

    private void Window_Closing(object sender, CancelEventArgs e)
    {
      // Only a close without Save or Cancel arrives here with no result, and that result is set to
      // false.
      if (!DialogResult.HasValue)
      {
        DialogResult = false;
      }
    }

    #endregion

    #region event handlers

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
      Close();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    #endregion
  }
}
