using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Base of the panel models: raises PropertyChanged and reaches the user settings.
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared Default settings instance the models read and write.
        /// </summary>
        public static Properties.iWatermarkProWinApp PersistentProps { get => Properties.iWatermarkProWinApp.Default; }

        /// <summary>
        /// Called with no argument from a setter, the name is that of the calling property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
