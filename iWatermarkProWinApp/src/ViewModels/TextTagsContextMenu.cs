/*
 * Builds a WPF context menu from the folder tree under the "Metadata" directory of the text
 * folder, with one menu item per supported text file whose header is the plain text taken from
 * that file's RTF contents. A lazily created singleton builds the menu once in its constructor and
 * keeps it in a static field that GetTagsContextMenu returns. The first GetMenuItem overload walks
 * subdirectories and hands those that directly hold supported files to the second overload, which
 * adds submenus and file items. Each file item carries the file's full path in Tag.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.IO;

namespace iWatermarkProWinApp.ViewModels
{
    public sealed class TextTagsContextMenu
    {
        private static TextTagsContextMenu _instance;
        public static ContextMenu _contextMenu;

        private TextTagsContextMenu()
        {
            // If the text folder is missing, no menu is built and GetTagsContextMenu returns null,
            // because the singleton is never rebuilt.
            if (Directory.Exists(globalDefines.GetTextFolderFullyQualifiedPath()))
            {
                _contextMenu = new ContextMenu();

                DirectoryInfo di = new DirectoryInfo(Path.Combine(globalDefines.GetTextFolderFullyQualifiedPath(), "Metadata"));
                // GetDirectories on a missing Metadata directory throws
                // DirectoryNotFoundException, even when the parent folder exists.
                _contextMenu.Items.Add(GetMenuItem(di));
            }
        }

        public ContextMenu GetTagsContextMenu()
        {
            return _contextMenu;
        }

        public static TextTagsContextMenu Instance
        {
            get
            {
                // The menu is built only on first access, so files added to the folders later do
                // not appear.
                if (_instance == null)
                {
                    _instance = new TextTagsContextMenu();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Files that sit directly in the given directory are never listed. The header depends on
        /// the last subdirectory visited: if "A" holds files and "B" does not, the header ends as
        /// "B". With no subdirectories the header stays unset.
        /// </summary>
        static MenuItem GetMenuItem(DirectoryInfo directory, bool setTagHandler = true)
        {
            MenuItem menuItem = new MenuItem();

            //Get all files in directory
            //Filter files based on supported extensions
            //Get an array
            FileInfo[] fInfo = null;

            //Get the sub directories and recursively build menu items
            var subDirs = directory.GetDirectories();
            foreach (var d in subDirs)
            {
                //if directory has supported files get array of supported files
                fInfo = d.EnumerateFiles().Where(f => globalDefines.SupportedTextExtensions.Contains(f.Extension.ToLower())).ToArray();

                //if files match pattern in specified directories
                if(fInfo.Length > 0)
                {
                    menuItem.Items.Add(GetMenuItem(d, fInfo, setTagHandler));
                    menuItem.Header = directory.Name;
                }
                else
                {
                    // A "Metadata" subdirectory without supported files turns command bindings on
                    // for its whole subtree, whatever setTagHandler was.
                    if (d.Name == "Metadata")
                    {
                        menuItem.Items.Add(GetMenuItem(d, true));
                        menuItem.Header = d.Name;
                    }
                    else
                    {
                        menuItem.Items.Add(GetMenuItem(d, setTagHandler));
                        menuItem.Header = d.Name;
                    }
                }
            }

            return menuItem;
        }

        /// <summary>
        /// fInfo holds the supported files already found directly in this directory, and the
        /// resulting item is headed with the directory's own name.
        /// </summary>
        static MenuItem GetMenuItem(DirectoryInfo directory, FileInfo[] fInfo, bool setTagHandler)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = directory.Name;

            MenuItem[] fileMenuItems = new MenuItem[fInfo.Length];

            var subDirs = directory.GetDirectories();
            // A subdirectory with no supported files of its own is skipped here, even if deeper
            // folders hold files.
            if (subDirs.Length > 0)
            {
                foreach (var subDir in subDirs)
                {
                    //if directory has supported files get array of supported files
                    var subFileInfo = subDir.EnumerateFiles().Where(f => globalDefines.SupportedTextExtensions.Contains(f.Extension.ToLower())).ToArray();

                    //if files match pattern on speified directories
                    if (subFileInfo.Length > 0)
                    {
                        // Submenus are added before the file items, so they appear above them.
                        menuItem.Items.Add(GetMenuItem(subDir, subFileInfo, setTagHandler));
                    }
                }
            }

            if (directory.Name.Equals("File Attributes"))
            {
                for (int i = 0; i < fInfo.Length; i++)
                {
                    fileMenuItems[i] = new MenuItem();

                    //Attach properties to the MenuItem
                    fileMenuItems[i].Tag = fInfo[i].FullName;
                    if (setTagHandler) {
                        fileMenuItems[i].SetBinding(MenuItem.CommandProperty, new Binding("TagsMenuItemCommand"));
                        // Binding the CommandParameter to the item itself lets the command read
                        // the file path from Tag. The Command binding has no source, so it
                        // resolves against the DataContext.
                        fileMenuItems[i].SetBinding(MenuItem.CommandParameterProperty, new Binding { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
                    }
                    //Set file contents as MenuItem Header(Display Text)
                    string rtfTxt = String.Empty;
                    rtfTxt = File.ReadAllText(fInfo[i].FullName);
                    // The WinForms RichTextBox parses the RTF so that Text yields the plain text.
                    // It is disposed at the end of each pass through the loop, and an invalid RTF
                    // string makes the Rtf setter throw.
                    using var rtfCtrl = new System.Windows.Forms.RichTextBox() { Rtf = rtfTxt };
                    fileMenuItems[i].Header = rtfCtrl.Text;

                    // With ten files in enumeration order, the items show as 0–5, a separator,
                    // 6–7, a separator, then 8–9.
                    if (i == 6 || i == 8)
                    {
                        menuItem.Items.Add(new Separator());
                    }

                    //Add MenuItems to the parent MenuItem
                    menuItem.Items.Add(fileMenuItems[i]);
                }
            }
            else
            {
                // Same as the branch above, but with no separators.
                for (int i = 0; i < fInfo.Length; i++)
                {
                    fileMenuItems[i] = new MenuItem();

                    //Attach properties to the MenuItem
                    fileMenuItems[i].Tag = fInfo[i].FullName;
                    if (setTagHandler)
                    {
                        fileMenuItems[i].SetBinding(MenuItem.CommandProperty, new Binding("TagsMenuItemCommand"));
                        fileMenuItems[i].SetBinding(MenuItem.CommandParameterProperty, new Binding { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
                    }
                    //Set file contents as MenuItem Header(Display Text)
                    string rtfTxt = String.Empty;
                    rtfTxt = File.ReadAllText(fInfo[i].FullName);
                    using var rtfCtrl = new System.Windows.Forms.RichTextBox() { Rtf = rtfTxt };
                    fileMenuItems[i].Header = rtfCtrl.Text;

                    //Add MenuItems to the parent MenuItem
                    menuItem.Items.Add(fileMenuItems[i]);
                }
            }

            return menuItem;
        }
    }
}
