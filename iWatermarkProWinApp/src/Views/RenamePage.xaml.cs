/*
 * Shows the stored file-name pattern as a row of buttons inside a rich text box, one button per
 * bracketed token, and lets the user edit it only by drag and drop. Dragging a tag button into the
 * box inserts its token at the drop point, and dragging a pattern button onto the wrap panel
 * removes the token at the clicked index. Both edits rewrite the persisted pattern, save it and
 * refresh the shell-extension settings, and the removal also rebuilds the buttons. The mouse-down,
 * drag-over and drop handlers pass state to each other through the _clickIndex, _pressedButton,
 * _buttonControl, _controlName and _point fields. One window is reused while it is loaded, and it
 * rebuilds itself when RenamePreviewTextChangeEvent is published.
 */
using MahApps.Metro.Controls;
using Prism.Events;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using iWatermarkPro.Core;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Views
{
  /// <summary>
  /// Interaction logic for RenamePage.xaml
  /// </summary>
  public partial class RenamePage : MetroWindow
  {
    /// <summary>
    /// Every read and write of FileNamePattern goes through this default settings instance, so what
    /// Save persists here is what OnResetFileNamePattern later reloads.
    /// </summary>
    private static Properties.iWatermarkProWinApp PersistentProps
    {
      get
      {
        return Properties.iWatermarkProWinApp.Default;
      }
    }

    /// <summary>
    /// Text of the button seen in the latest drag-over; it becomes the token name when the button
    /// is dropped.
    /// </summary>
    private string _controlName = string.Empty;
    /// <summary>
    /// Token index under the last mouse-down in the rich text box; -1 means none, and a wrap-panel
    /// drop then does nothing.
    /// </summary>
    private int _clickIndex = -1;

    /// <summary>
    /// Window handed out by Get and Show while it stays loaded.
    /// </summary>
    private static RenamePage _instance = null;
    /// <summary>
    /// Button carried by the current drag, taken in drag-over and cleared after every drop on the
    /// rich text box.
    /// </summary>
    private Button _buttonControl;
    /// <summary>
    /// Button whose drag started last; the wrap-panel drop needs it and then clears it.
    /// </summary>
    private Button _pressedButton;
    /// <summary>
    /// Pointer position relative to the rich text box at the last drag-over; the drop places the
    /// caret here rather than at the drop point.
    /// </summary>
    private Point _point;

    // Shared event aggregator
    private static IEventAggregator _eventAgreegator = global::iWatermarkPro.Core.EventAggregatorManager.Get();
    /// <summary>
    /// Static so that a newer window can remove the subscription made by an older one.
    /// </summary>
    private static SubscriptionToken _changeFileNamePatternEventToken = null;

    private  RenamePage()
    {
      InitializeComponent();
      MakeParagraph(PersistentProps.FileNamePattern);

      // Because the token is static, this drops the handler of an earlier window, so only the
      // newest window rebuilds when the event is published.
      if (_changeFileNamePatternEventToken != null)
      {
        // About to (possibly re)subscribe, lets unsubscribe first.
        _eventAgreegator.GetEvent<RenamePreviewTextChangeEvent>().Unsubscribe(_changeFileNamePatternEventToken);
      }

      // re-subscribe this event
      _changeFileNamePatternEventToken = _eventAgreegator.GetEvent<RenamePreviewTextChangeEvent>().Subscribe(OnResetFileNamePattern);

   }

    /// <summary>
    /// Reuses the current window only while it is loaded; a closed window, or one not yet shown, is
    /// replaced by a new one, which builds its buttons and takes over the event subscription.
    /// </summary>
    public static RenamePage Get(Window owner)
    {
      if ((_instance == null) || !_instance.IsLoaded)
        _instance = new RenamePage();

      // The owner is reassigned on every call, so a reused window follows the latest caller.
      _instance.Owner = owner;

      Trace.WriteLine("RenamePage-Get() Init: " + _instance.IsInitialized + "Loaded: "+ _instance.IsLoaded);

      return _instance;
    }

    /// <summary>
    /// Calling this while the window is open creates no second window; it shows and focuses the
    /// existing one.
    /// </summary>
    public static RenamePage Show(Window owner)
    {
      Get(owner);
      _instance.Show();
      _instance.Focus();
      return _instance;
    }

    /// <summary>
    /// The published string is ignored and the buttons are rebuilt from the persisted pattern; the
    /// blocks are cleared first because MakeParagraph only adds at the caret.
    /// </summary>
    private void OnResetFileNamePattern(string str)
    {
      MyRichTextBox.Document.Blocks.Clear();
      MakeParagraph(PersistentProps.FileNamePattern);
      iWatermarkPro.SaveSettingsforShellExtension();
    }

    /// <summary>
    /// Splits on '[' while dropping empty pieces, and takes each piece up to its first ']' as a
    /// token, so text between tokens is not shown. For "[Name]_[Date].[FileExt]" the pieces are
    /// "Name]_", "Date]." and "FileExt]", giving buttons Name, Date and FileExt. Text before the
    /// first '[' would become a button of its own. It appends at the caret and does not clear the
    /// document.
    /// </summary>
    public void MakeParagraph(string renameStr)
    {
      var strs = renameStr.Split(new[] { "[" }, StringSplitOptions.RemoveEmptyEntries);

      foreach (var s in strs)
      {
        var tokenParts = s.Split(']');
        string token = tokenParts[0];

        if (token == "FileExt")
        {
          // FileExt is preceded by a plain "." label, which is not a button and cannot be dragged.
          var dotLabel = new TextBlock {Text = ".", FontSize = 20};
          var textContainer = new InlineUIContainer(dotLabel, MyRichTextBox.CaretPosition)
          {
            BaselineAlignment = BaselineAlignment.Center,
          };
          // Moving the caret past each new container keeps the elements in pattern order.
          MyRichTextBox.CaretPosition = textContainer.ElementEnd;
          var button = new Button { Content = token };
                    button.PreviewMouseLeftButtonDown +=
                        PatternButton_PreviewMouseLeftButtonDown;

                    var buttonContainer = new InlineUIContainer(button, MyRichTextBox.CaretPosition)
          {
            BaselineAlignment = BaselineAlignment.Center,
          };

          MyRichTextBox.CaretPosition = buttonContainer.ElementEnd;
        }
        else
        {
          var button = new Button { Content = token };
                    button.PreviewMouseLeftButtonDown +=
                        PatternButton_PreviewMouseLeftButtonDown;

                    var buttonContainer = new InlineUIContainer(button, MyRichTextBox.CaretPosition)
          {
            BaselineAlignment = BaselineAlignment.Center
          };
          MyRichTextBox.CaretPosition = buttonContainer.ElementEnd;
        }
      }
    }

    /// <summary>
    /// Start dragging a pattern button so it can be removed by dropping it on the wrap panel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void PatternButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
          // Kept for the wrap-panel drop; DoDragDrop does not return until the drag ends, so the
          // field is set for the whole drag.
          _pressedButton = (Button)sender;
          DragDrop.DoDragDrop(_pressedButton, _pressedButton, DragDropEffects.Move);
          e.Handled = true;
        }
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Inserts "[name]" just before the '[' of the token at the zero-based index. For
    /// "[Name][Date].[FileExt]", index 1 and name Tag, the count reaches 2 at the '[' at position
    /// 6, giving "[Name][Tag][Date].[FileExt]"; index 0 inserts at position 0. The new pattern is
    /// saved, pushed to the shell extension and shown in NamePreview.
    /// </summary>
    private  void UpdateRenamingControls(int index, string  name)
    {
       var pattern = PersistentProps.FileNamePattern;
      string result = string.Empty;
      bool insertPending = true;
      int countindex = 0;
      for (int i = 0; i < pattern.Length - 1; i++)
      {
        if (pattern[i].Equals('['))
          countindex++;
        if (index + 1 == countindex)
        {
          if (insertPending)
          {
            result = pattern.Insert(i, "[" + name + "]");
            insertPending = false;
            break;
          }
        }


      }

      PersistentProps.FileNamePattern = result;
      PersistentProps.Save();
       iWatermarkPro.SaveSettingsforShellExtension();
       NamePreview.Text = PersistentProps.FileNamePattern;
    }

    /// <summary>
    /// Drag over wrapanel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MyWrapPanel_PreviewDragOver(object sender, DragEventArgs e)
    {
      // The effect the drag allows: Move for a token dragged out of the pattern, Copy for a tag button.
      e.Effects = e.AllowedEffects;

    }

    /// <summary>
    /// Drop on Wrap panel area
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MyWrapPanel_PreviewDrop(object sender, DragEventArgs e)
    {
      // A drop only removes something when a mouse-down in the rich text box recorded a token
      // index and a drag is under way.
      if (_clickIndex == -1)
        return;

      if (_pressedButton == null)
        return;

      try

      {
        var pattern = PersistentProps.FileNamePattern;
        string result = pattern;
        int countindex = 0;
        for (int i = 0; i < pattern.Length-10; i++)
        {

          // Counts '[' characters up to the one at _clickIndex, then removes that bracketed token
          // only if its text equals the dragged button's text. With "[Name][Date].[FileExt]",
          // _clickIndex 1 and button Date, the '[' at position 6 matches and Remove(6, 6) leaves
          // "[Name].[FileExt]".
          if (pattern[i].Equals('['))
          {
            if (_clickIndex == countindex)
            {

              if (!_pressedButton.Content.ToString().Equals(pattern.Substring(i + 1, _pressedButton.Content.ToString().Length)))
              {
                // On a mismatch the pattern stays as it was, but it is still saved and the buttons
                // are still rebuilt.
                break;
              }
              result = pattern.Remove(i, _pressedButton.Content.ToString().Length + 2);
              break;
            }

            countindex++;
          }
        }

        NamePreview.Text = result;
        PersistentProps.FileNamePattern = result;
        PersistentProps.Save();
        // MakeParagraph appends, so the old buttons are cleared before the rebuild from the new
        // pattern.
        MyRichTextBox.Document.Blocks.Clear();
        iWatermarkPro.SaveSettingsforShellExtension();

        MakeParagraph(result);
       
      }
      catch
      {
      }
      finally
      {
         // Cleared on every path, so the next wrap-panel drop needs a new drag; _clickIndex keeps
         // its value.
         _pressedButton = null;
      }

    }

    /// <summary>
    /// Get the index of the clicked pattern button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MyRichTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
                // Reset first so that a failed hit test, whose exception is swallowed, leaves no
                // stale index.
                _clickIndex = -1;
        TextPointer end = MyRichTextBox.Document.ContentEnd;
                TextPointer start = MyRichTextBox.Document.ContentStart;

                var point = Mouse.GetPosition(MyRichTextBox);
                point = new Point(point.X-25, point.Y);
        TextPointer ptr = MyRichTextBox.GetPositionFromPoint(point, true);
        // The caret moves to the hit position, and the text length before it becomes the token
        // index.
        MyRichTextBox.CaretPosition = ptr;

        TextRange fulltextRange = new TextRange(start, end);
                TextRange beforecaretRange = new TextRange(start, ptr);

                // Positions within the last few characters of the content leave _clickIndex at -1.
                if (beforecaretRange.Text.Length < (fulltextRange.Text.Length - 4))
                {
                    // When the whole text is 5 characters long, any position that passes the outer
                    // test ends here, so _clickIndex stays -1.
                    if (fulltextRange.Text.Length == 5 && beforecaretRange.Text.Length + 1 >= (fulltextRange.Text.Length - 4))
                    {
                        return;
                    }
                    _clickIndex = beforecaretRange.Text.Length;
                }
       
      }
      catch
      {
      }
    }

        private void MyRichTextBox_PreviewDragOver(object sender, DragEventArgs e)
        {

            try
            {
                // Only a Button carried as drag data is accepted; anything else returns without
                // setting an effect.
                _buttonControl = e.Data.GetData(typeof(Button)) as Button;

                if (_buttonControl == null)
                    return;
                _controlName = _buttonControl.Content.ToString();
                e.Effects = DragDropEffects.Move;
        e.Effects = DragDropEffects.Copy;
        // Stored because the drop places the new button at this position.
        _point.X = e.GetPosition(MyRichTextBox).X;
        _point.Y = e.GetPosition(MyRichTextBox).Y;

                // Marked handled so the rich text box does not run its own drag-over handling for
                // this drag.
                e.Handled = true;

      }
            catch(Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, DebugLevels.Error, true);
            }
    }
    private void MyRichTextBox_PreviewDrop(object sender, DragEventArgs e)
    {
      // Returns unless a drag-over saw a Button.
      if(_buttonControl == null )
        return;
            try
            {
                if (!(sender is RichTextBox myrichtextbox))
                    return;

                // The caret goes to the point saved during drag-over.
                myrichtextbox.CaretPosition = myrichtextbox.GetPositionFromPoint(_point, true);

                TextRange fullRange = new TextRange(MyRichTextBox.Document.ContentStart,
                MyRichTextBox.Document.ContentEnd);
                int fullLength = fullRange.Text.Length;

                TextRange beforeCaretRange = new TextRange(MyRichTextBox.Document.ContentStart,
                MyRichTextBox.CaretPosition);
                int beforeCaretLength = beforeCaretRange.Text.Length;

                // Insertion is refused near the end of the content, where the extension sits, and
                // a message is shown instead.
                if (beforeCaretLength <= (fullLength - 4))
                {
                    // The new button copies the dragged button's text and width, and it gets the
                    // same drag handler as pattern buttons, so it can later be dragged out.
                    var button = new Button { Content = _controlName, Width = _buttonControl.Width };
                    button.PreviewMouseLeftButtonDown +=
                        PatternButton_PreviewMouseLeftButtonDown;

                    // The constructor places the container in the document at the caret, so the
                    // object is not kept.
                    new InlineUIContainer(button, myrichtextbox.CaretPosition)
                    {
                        BaselineAlignment = BaselineAlignment.Center,
                    };

                    // beforeCaretLength counts the buttons before the caret, which is the token index
                    // UpdateRenamingControls expects.
                    UpdateRenamingControls(beforeCaretLength, _controlName);
                }
                else
                {
                    MessageBox.Show("Insertion only allowed before image extension", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on every path, including a refused or failed drop, so a later drop needs a
                // fresh drag-over.
                _buttonControl = null;
                e.Handled = true;
            }
        }
    /// <summary>
    /// Start dragging a token button so it can be inserted into the pattern
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Buttons_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      try

      {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
          var button = (Button) sender;

          // Setting _pressedButton lets a drop on the wrap panel work, but it only removes something if
          // the button text matches the token at _clickIndex.
          _pressedButton = button;
          // Copy leaves the tag button where it is; the call returns only when the drag ends.
          DragDrop.DoDragDrop(button, button, DragDropEffects.Copy);
          e.Handled = true;
        }
      }
      catch
      {
      }
    }

    private void MyRichTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Every key is swallowed, so the contents change only through the drag handlers and
      // rebuilds, which keeps the buttons in line with the stored pattern.
      e.Handled = true;
    }

    /// <summary>
    /// Lets the view model refresh its preview text whenever the shown pattern changes.
    /// </summary>
    private void NamePreview_TextChanged(object sender, TextChangedEventArgs e)
    {
      ((RenameViewModel)DataContext).PreviewTextChangedCommand.Execute(null);
    }

    /// <summary>
    /// Publishes the chosen output format so the output settings follow it.
    /// </summary>
    private void Format_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ((RenameViewModel)DataContext).SelectionChangeCommand.Execute(null);
    }
  }
}
