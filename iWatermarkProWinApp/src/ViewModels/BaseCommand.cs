/*
 * Wraps an execute delegate and a can-execute predicate as a WPF ICommand, passing the command
 * parameter unchanged to each of them.
 */
using System;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    public class BaseCommand : ICommand
    {

        private Action<object> _executeMethod;
        private Func<object, bool> _canExecuteMethod;

        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested, so WPF re-queries CanExecute
        /// on its own after input and focus changes. No code here raises the event directly.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecuteMethod(parameter);
        }

        public void Execute(object parameter)
        {
            _executeMethod(parameter);
        }
        public BaseCommand(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            _canExecuteMethod = canExecuteMethod;
            _executeMethod = executeMethod;
        }
    }
}
