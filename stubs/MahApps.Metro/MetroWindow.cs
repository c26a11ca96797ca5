// Stand-in for MahApps.Metro.Controls.MetroWindow: a plain WPF Window with the one MahApps member
// the program sets, TitleCharacterCasing (how the title text is cased; upper case by default).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty TitleCharacterCasingProperty =
            DependencyProperty.Register(nameof(TitleCharacterCasing), typeof(CharacterCasing), typeof(MetroWindow),
                new FrameworkPropertyMetadata(CharacterCasing.Upper));

        public CharacterCasing TitleCharacterCasing
        {
            get { return (CharacterCasing)GetValue(TitleCharacterCasingProperty); }
            set { SetValue(TitleCharacterCasingProperty, value); }
        }
    }
}
