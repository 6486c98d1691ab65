using System;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.Commands
{
    /// <summary>
    /// A parameterless command of a view model. Its CanExecute is a settable property, and an
    /// exception thrown by the action is shown in the owner's error dialog.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly ViewModelBase _owner;
        private readonly Action _execute;
        private bool _canExecute = true;

        /// <summary>
        /// Creates a command that runs execute; it starts executable.
        /// </summary>
        public SimpleCommand(ViewModelBase owner, Action execute)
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
        }

        /// <summary>
        /// Raised when CanExecute changes.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Whether the command can run; setting a new value raises CanExecuteChanged.
        /// </summary>
        public bool CanExecute
        {
            get
            {
                return _canExecute;
            }

            set
            {
                if (_canExecute == value)
                {
                    return;
                }

                _canExecute = value;
                var handler = CanExecuteChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// Runs the action; an exception is shown to the user rather than thrown.
        /// </summary>
        public void Execute(object parameter)
        {
            try
            {
                _execute();
            }
            catch (Exception ex)
            {
                _owner.ShowErrorMessage(ex);
            }
        }
    }
}
