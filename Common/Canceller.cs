using System.ComponentModel;
using Obrotro.Console.Common.ServiceOperation;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// A cancellation flag for a long operation. The progress window enables its Cancel button when the
    /// operation has a canceller; <see cref="Cancel"/> sets <see cref="Canceled"/>, which the operation polls.
    /// </summary>
    public class Canceller : ICancellable, INotifyPropertyChanged
    {
        private bool _canCancel;
        private volatile bool _canceled;

        /// <summary>
        /// Initializes a new instance of the <see cref="Canceller"/> class.
        /// </summary>
        /// <param name="canCancel">Whether the operation can be cancelled from the start.</param>
        public Canceller(bool canCancel)
        {
            _canCancel = canCancel;
        }

        /// <summary>
        /// Raised when <see cref="CanCancel"/> or <see cref="Canceled"/> changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets whether the operation can be cancelled now.
        /// </summary>
        public bool CanCancel
        {
            get { return _canCancel; }
            set
            {
                if (_canCancel != value)
                {
                    _canCancel = value;
                    OnPropertyChanged(nameof(CanCancel));
                }
            }
        }

        /// <summary>
        /// Gets whether <see cref="Cancel"/> was called.
        /// </summary>
        public bool Canceled
        {
            get { return _canceled; }
        }

        /// <summary>
        /// Marks the operation as cancelled.
        /// </summary>
        public void Cancel()
        {
            if (!_canceled)
            {
                _canceled = true;
                OnPropertyChanged(nameof(Canceled));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
