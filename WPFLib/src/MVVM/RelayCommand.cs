/*
 * Adapts a pair of delegates to WPF's ICommand so a view model can bind controls to methods,
 * passing the binding's parameter to both delegates.
 */
using System;
using System.Windows.Input;

namespace WPFLib.MVVM
{
    /// <summary>
    /// Command over delegates; without a can-execute delegate it can always run.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Predicate<object> canExecute;
        private readonly Action<object> execute;

        /// <summary>
        /// Passing null as canExecute makes CanExecute always return true.
        /// </summary>
        public RelayCommand(Action<object> execute) : this(null, execute) { }

        public RelayCommand(Predicate<object> canExecute, Action<object> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are forwarded to CommandManager.RequerySuggested, so bound controls recheck
            // CanExecute whenever WPF suggests a requery; this class never raises the event
            // itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
