/*
 * Holds the app's theme base, accent colour and font size choice, applies them to the running WPF
 * application and writes them to PersistentProps. The constructor loads the saved values, and the
 * view changes the properties, which only announce themselves. IsChanged compares the properties
 * with what is saved. ApplyThemeAsync or ApplyThemeColorAsync then push them through ControlzEx's
 * ThemeManager and swap the font dictionaries before saving. Applying and saving happen only
 * through these calls, so properties that are edited but never applied stay unsaved.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using ControlzEx.Theming;
using iWatermarkProWinApp.ViewModels;

namespace iWatermarkProWinApp.Models
{
    public class ThemeModel : BaseModel
    {
        private AppThemeBase _appThemeBase;
        public AppThemeBase AppThemeBase
        {
            get { return _appThemeBase; }
            set
            {
                if (_appThemeBase == value) return;
                _appThemeBase = value;
                OnPropertyChanged(PropertyNames.AppThemeBase);
            }
        }


        private ObservableCollection<string> _themeColors;
        public ObservableCollection<string> ThemeColors
        {
            get { return _themeColors; }
            set
            {
                if (object.Equals(_themeColors, value)) return;
                _themeColors = value;
                OnPropertyChanged(PropertyNames.ThemeColors);
            }
        }

        private string _selectedThemeColor;
        public string SelectedThemeColor
        {
            get { return _selectedThemeColor; }
            set
            {
                if (string.Equals(_selectedThemeColor, value, System.StringComparison.Ordinal))
                    return;
                _selectedThemeColor = value;
                OnPropertyChanged(PropertyNames.SelectedThemeColor);
            }
        }

        /// <summary>
        /// Indexed by FontSize, so FontSize must be 0 to 4: 0 picks _SmallFonts.xaml and 4 picks
        /// _JumboFonts.xaml.
        /// </summary>
        private string[] FontsSizeFiles = new[] {"Styles/_SmallFonts.xaml", "Styles/_MediumFonts.xaml", "Styles/_LargeFonts.xaml", "Styles/_XLargeFonts.xaml", "Styles/_JumboFonts.xaml"};

        private int _fontSize;

        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize == value) return;
                _fontSize = value;
                OnPropertyChanged(PropertyNames.FontSize);
            }
        }

        /// <summary>
        /// True when any of the three settings differs from the saved one; the base is compared by
        /// its enum name.
        /// </summary>
        public bool IsChanged()
        {
            if (AppThemeBase.ToString() != PersistentProps.ThemeBase || SelectedThemeColor != PersistentProps.ThemeColor || FontSize != PersistentProps.ThemeFontSize)
                return true;

            return false;
        }


        /// <summary>
        /// async void, so callers cannot await completion and exceptions are not returned to them.
        /// Runs on the UI thread, which owns the application's resources the theme and fonts change.
        /// </summary>
        public async void ApplyThemeAsync(bool force = false)
        {
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {   
                    // Theme work runs only when forced or when the base or colour differs from
                    // what is saved, and the font block below works the same way. A call with
                    // nothing changed therefore does only the final Save.
                    if (force || (AppThemeBase.ToString() != PersistentProps.ThemeBase ||
                        SelectedThemeColor != PersistentProps.ThemeColor))
                    {
                        // The Default base sets ThemeSyncMode.SyncAll and syncs, so the theme
                        // follows the operating system settings; SelectedThemeColor is not passed
                        // to ThemeManager in this branch.
                        if (AppThemeBase == AppThemeBase.Default)
                        {
                            ThemeManager.Current.ThemeSyncMode = ThemeSyncMode.SyncAll;
                            ThemeManager.Current.SyncTheme();
                        }
                        else
                        {
                            var themeBase = AppThemeBase.ToString();
                            ThemeManager.Current.SyncTheme();
                            // The "Default" colour entry is passed as Blue; every other entry of
                            // ThemeColors is passed as it is.
                            ThemeManager.Current.ChangeTheme(System.Windows.Application.Current, themeBase, SelectedThemeColor == "Default" ? "Blue" : SelectedThemeColor);
                        }

                        // The saved base is the enum name, the same form that IsChanged compares
                        // and that the constructor's TryParse reads.
                        PersistentProps.ThemeBase = AppThemeBase.ToString();
                        PersistentProps.ThemeColor = SelectedThemeColor;
                    }

                    if (force || FontSize != PersistentProps.ThemeFontSize)
                    {
                        SetFont();
                        PersistentProps.ThemeFontSize = FontSize;
                    }

                    // Save runs on every call, including when neither block above ran.
                    PersistentProps.Save();
                });
        }

        /// <summary>
        /// Changes only the colour scheme, keeping the current base, and saves the colour; it does
        /// not consult IsChanged or touch fonts.
        /// </summary>
        public async void ApplyThemeColorAsync()
        {
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                ThemeManager.Current.ChangeThemeColorScheme(System.Windows.Application.Current,
                    SelectedThemeColor == "Default" ? "Blue" : SelectedThemeColor);
                PersistentProps.ThemeColor = SelectedThemeColor;
                PersistentProps.Save();
            });
        }

        private void SetFont()
        {
            // Each merged dictionary loaded from Fonts.xaml or any size file is replaced at the
            // same index, which keeps its place in lookup order, where later dictionaries win.
            // Remove plus insert leaves Count unchanged, so the loop index stays valid and the new
            // dictionary at i is not visited again.
            var resources = System.Windows.Application.Current.Resources.MergedDictionaries;
            for (int i = 0; i < resources.Count; i++)
            {
                var dictionary = resources[i];
                // Dictionaries without a Source, such as those defined inline, are skipped.
                if (dictionary.Source == null) continue;
                var sourcePath = dictionary.Source.OriginalString;
                // Trace.WriteLine's second argument is the category, so the path is logged as the
                // message's category.
                Trace.WriteLine(i + " OriginalString: ", dictionary.Source.OriginalString);

                if (sourcePath != null && ((sourcePath.EndsWith("component/Styles/Fonts.xaml", System.StringComparison.OrdinalIgnoreCase))
                                        || (sourcePath.EndsWith(FontsSizeFiles[0], System.StringComparison.OrdinalIgnoreCase))
                                        || (sourcePath.EndsWith(FontsSizeFiles[1], System.StringComparison.OrdinalIgnoreCase))
                                        || (sourcePath.EndsWith(FontsSizeFiles[2], System.StringComparison.OrdinalIgnoreCase))
                                        || (sourcePath.EndsWith(FontsSizeFiles[3], System.StringComparison.OrdinalIgnoreCase))
                                        || (sourcePath.EndsWith(FontsSizeFiles[4], System.StringComparison.OrdinalIgnoreCase))))
                {
                    Trace.WriteLine("***** Removing style : ", sourcePath);
                    resources.RemoveAt(i);
                    resources.Insert(i, new System.Windows.ResourceDictionary
                    {
                        Source = new System.Uri(FontsSizeFiles[FontSize], System.UriKind.RelativeOrAbsolute)
                    });
                }
            }
        }

        public ThemeModel()
        {
            ThemeColors = new ObservableCollection<string>
            {
                "Default",
                "Amber",
                "Blue",
                "Brown",
                "Cobalt",
                "Crimson",
                "Cyan",
                "Emerald",
                "Green",
                "Indigo",
                "Lime",
                "Magenta",
                "Mauve",
                "Olive",
                "Orange",
                "Pink",
                "Purple",
                "Red",
                "Sienna",
                "Steel",
                "Taupe",
                "Teal",
                "Violet",
                "Yellow",
            };

            // Values are assigned through the setters, so PropertyChanged fires during
            // construction.
            SelectedThemeColor = PersistentProps.ThemeColor;
            // A saved base that does not parse leaves AppThemeBase at default(AppThemeBase).
            if (System.Enum.TryParse(PersistentProps.ThemeBase, out AppThemeBase themeBase))
                AppThemeBase = themeBase;

            FontSize = PersistentProps.ThemeFontSize;

        }
    }
}
