/*
 * Holds the output folder chosen in this window and writes every change to PersistentProps and to
 * the shell extension settings. The folder can be set by dropping a file or folder onto the view,
 * which also asks iWatermarkPro to re-evaluate whether a watermark job can run. A command opens
 * the persisted folder in the configured explorer app.
 */
using GongSolutions.Wpf.DragDrop;
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Controls;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.ViewModels
{
    public class OutputFolderViewModel : BaseViewModel, IDropTarget
    {
        private string _outputFolderPath;
        public string OutputFolderPath
        {
            get { return _outputFolderPath; }
            set
            {
                // Ordinal comparison, so a change of letter case alone counts as a new path and is
                // saved.
                if (string.Equals(_outputFolderPath, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Each real change is persisted at once and then pushed to the shell extension
                // settings.
                _outputFolderPath = value;
                RaisePropertyChanged(nameof(OutputFolderPath));

                //Save to settings
                PersistentProps.outputFolderPath = _outputFolderPath;
                PersistentProps.Save();
                //save current setting for the shell extension
                iWatermarkPro.SaveSettingsforShellExtension();
            }
        }

      

        private ICommand _showOutputFolderCommand;
        public ICommand ShowOutputFolderCommand
        {
            get { return _showOutputFolderCommand; }
            set {
                if (Equals(_showOutputFolderCommand, value))
                {
                    return;
                }

                _showOutputFolderCommand = value;
                RaisePropertyChanged(nameof(ShowOutputFolderCommand));
            }
        }




        public OutputFolderViewModel()
        {
                 // The field starts null, so a non-null persisted path passes the setter's check
                 // and is saved back once, along with the shell extension settings.
                 OutputFolderPath =PersistentProps.outputFolderPath;

               //Show Output Folder Button
                ShowOutputFolderCommand = new BaseCommand(
                    obj =>
                    {
                        try
                        {

                            // The wait cursor shows while the explorer app starts. Only an empty
                            // persisted path skips the launch; the value is compared with
                            // string.Empty.
                            Mouse.OverrideCursor = Cursors.Wait;
                            if (PersistentProps.outputFolderPath != string.Empty)
                            {
                               
                               Process.Start(globalDefines.WindowsExplorerApp, PersistentProps.outputFolderPath);
                            }
                            Mouse.OverrideCursor = Cursors.Arrow;
                        }
                        catch
                        {

                        }
                    
                    },
                      obj => true);
                      
          

        }


        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            // Accepts every drag with a copy effect and highlight, whatever the data; Drop works
            // out what was dropped.
            dropInfo.Effects = DragDropEffects.Copy;
            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
        }


    // After something is dropped in the drop area containing the image file names

    void IDropTarget.Drop(IDropInfo dropInfo)
        {
            try
            {
                var dataObject = dropInfo.Data as System.Windows.DataObject;
                // Only the first dropped path is used, and a blank one ends the drop with no
                // change. If the data is not a DataObject or holds no file list, these lines throw
                // and the catch leaves the folder as it was.
                var fileNames = dataObject.GetData(DataFormats.FileDrop) as string[];
                if ( fileNames[0].IsNullOrWhiteSpace())return;

                if(fileNames[0].IsDirectoryPath())
                { OutputFolderPath = fileNames[0]; }

                else
                {
                    // A dropped file gives its parent folder, so D:\Pics\a.jpg sets D:\Pics.
                    // Either way the setter saves the path before the watermark job check is
                    // republished.
                    OutputFolderPath = System.IO.Path.GetDirectoryName(fileNames[0]);
                }

               //enable watermarking button
                iWatermarkPro.PublishCanExecuteWatermarkJob();
                
            }
            catch
            {

            }
        }

      


        void IDropTarget.DropHint(IDropHintInfo dropHintInfo)
        {

        }


        void IDropTarget.DragEnter(IDropInfo dropInfo)
        {

        }

        void IDropTarget.DragLeave(IDropInfo dropInfo)
        {

        }


    }


}
