using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Base of the view models. The raising methods below are the several names the view models
    /// use for the same thing; they all raise PropertyChanged.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared Default settings instance the view models read and write.
        /// </summary>
        public static Properties.iWatermarkProWinApp PersistentProps { get => Properties.iWatermarkProWinApp.Default; }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Takes the name from an expression such as () => Filter.
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// The selector form MainWindowViewModel uses, e.g. OnPropertyChanged&lt;Page&gt;(x => x.FramePage).
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<MainWindowViewModel, T>> selector)
        {
            OnPropertyChanged(((MemberExpression)selector.Body).Member.Name);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(property);
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        // Fody reads the misspelt name as an On<Name>Changed handler and would warn about it.
        [PropertyChanged.SuppressPropertyChangedWarnings]
        protected void OnProperyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
