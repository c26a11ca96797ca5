// Stand-in for ControlzEx.Theming.ThemeManager: it keeps the theme base ("Light", "Dark") and the
// accent the program asks for. The program loads no theme resources, so nothing is swapped.
using System.Windows;

namespace ControlzEx.Theming
{
    public enum ThemeSyncMode
    {
        SyncAll
    }

    public class ThemeManager
    {
        public static ThemeManager Current { get; } = new ThemeManager();

        public ThemeSyncMode ThemeSyncMode { get; set; }

        public string BaseColor { get; private set; } = "Light";

        public string ColorScheme { get; private set; } = "Blue";

        // Following the Windows app mode and accent needs the real library; the chosen theme stays.
        public void SyncTheme()
        {
        }

        public void ChangeTheme(Application app, string baseColor, string colorScheme)
        {
            BaseColor = baseColor;
            ColorScheme = colorScheme;
        }

        public void ChangeThemeColorScheme(Application app, string colorScheme)
        {
            ColorScheme = colorScheme;
        }
    }
}
