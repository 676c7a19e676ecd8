using System;
using System.Windows.Input;

namespace DORRENO.CALTANOR.AlroTia.UI
{
    /// <summary>
    /// A command that runs a delegate, optionally guarded by a predicate.
    /// </summary>
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        /// <summary>
        /// Creates the command; without canExecute it can always run.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Raised whenever WPF asks commands to requery their state.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Whether the command can run with the given parameter.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        /// <summary>
        /// Runs the command with the given parameter.
        /// </summary>
        public void Execute(object parameter) => _execute(parameter);
    }
}
