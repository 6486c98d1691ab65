using System;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.Commands
{
    /// <summary>
    /// A command of a view model that takes the binding's parameter, with an optional predicate
    /// for CanExecute. An exception thrown by the action is shown in the owner's error dialog.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly ViewModelBase _owner;
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        /// <summary>
        /// Creates a command that can always run.
        /// </summary>
        public DelegateCommand(ViewModelBase owner, Action<object> execute)
            : this(owner, execute, null)
        {
        }

        /// <summary>
        /// Creates a command that can run when canExecute returns true for the parameter.
        /// </summary>
        public DelegateCommand(ViewModelBase owner, Action<object> execute, Predicate<object> canExecute)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(nameof(owner));
            }

            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            _owner = owner;
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// With a predicate, WPF asks again whenever it re-queries its commands.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }

            remove
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// True without a predicate, otherwise the predicate's answer.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Runs the action; an exception is shown to the user rather than thrown.
        /// </summary>
        public void Execute(object parameter)
        {
            try
            {
                _execute(parameter);
            }
            catch (Exception ex)
            {
                _owner.ShowErrorMessage(ex);
            }
        }
    }
}
