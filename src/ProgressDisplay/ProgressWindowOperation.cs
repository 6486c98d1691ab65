using System;
using System.Diagnostics;
using System.Windows.Input;
using Obrotro.Console.Common;
using Unity;

namespace Obrotro.Console.CommonControls.ProgressDisplay
{
    /// <summary>
    /// The model of one task run in a progress window: it reports progress and description,
    /// offers an optional canceller for the window's Cancel button, and tells the window which
    /// buttons to show, whether to stay open and when to close.
    /// </summary>
    public abstract class ProgressWindowOperation : ViewModelBase, IProgressReporter, IProgressDetailsReporter
    {
        /// <summary>
        /// Creates the operation on the UI thread; title becomes the progress window's title.
        /// </summary>
        protected ProgressWindowOperation(IUnityContainer container, string title)
            : base(container)
        {
            Title = title;
            Buttons = DialogContentControlButton.Cancel;
            ProgressMaximum = 100;
            IsIndeterminate = true;
            CancelCommand = NewSimpleCommand(Cancel);
        }

        /// <summary>
        /// Raised when the operation asks for its window to close.
        /// </summary>
        public event EventHandler CloseRequested;

        #region Properties

        /// <summary>
        /// The title of the progress window.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// The details shown in the progress window; null shows none.
        /// </summary>
        public object Details
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<object>(); }
            set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Whether the window stays open, with a Close button, after the operation completed.
        /// </summary>
        public bool KeepOpen { get; protected set; }

        /// <summary>
        /// The buttons the progress window shows.
        /// </summary>
        public DialogContentControlButton Buttons
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<DialogContentControlButton>(); }
            protected set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// The canceller that the window's Cancel button cancels; null unless MakeCancellable ran.
        /// </summary>
        public Canceller Canceller { get; private set; }

        /// <summary>
        /// Whether the operation can be cancelled from the window.
        /// </summary>
        public bool HasCanceller
        {
            get { return Canceller != null; }
        }

        /// <summary>
        /// The window's Cancel button: cancels the canceller, if any.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        #endregion

        #region IProgressReporter

        /// <summary>
        /// The progress so far, between 0 and ProgressMaximum.
        /// </summary>
        public float Progress
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<float>(); }
            private set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Replaces the progress with update(old progress); the window then shows measured progress
        /// until IsIndeterminate is set again.
        /// </summary>
        public void UpdateProgress(Func<float, float> update)
        {
            if (update == null)
            {
                throw new ArgumentNullException(nameof(update));
            }

            Progress = update(Progress);
            IsIndeterminate = false;
        }

        /// <summary>
        /// The text describing the current step.
        /// </summary>
        public string DescriptionContents
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<string>(); }
            set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// The progress value that means done; 100 by default.
        /// </summary>
        public float ProgressMaximum
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<float>(); }
            set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Whether the window shows activity instead of a measured progress; true until the first
        /// UpdateProgress.
        /// </summary>
        public bool IsIndeterminate
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }

        #endregion

        /// <summary>
        /// Runs the operation on the calling worker thread. An operation whose canceller was
        /// cancelled ends with OperationCanceledException, so the window reports no success.
        /// </summary>
        internal void PerformOperation()
        {
            PerformOperationInternal();
            if (HasCanceller && Canceller.Canceled)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Swaps the Cancel button for Close once the operation has completed and the window stays
        /// open.
        /// </summary>
        public void ShowCloseButton()
        {
            Buttons = DialogContentControlButton.Close;
        }

        /// <summary>
        /// Asks the progress window to close.
        /// </summary>
        public void RequestClose()
        {
            var handler = CloseRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The work itself; it runs on a worker thread.
        /// </summary>
        protected abstract void PerformOperationInternal();

        /// <summary>
        /// Gives the operation a canceller, which enables the window's Cancel button.
        /// </summary>
        protected void MakeCancellable()
        {
            Canceller = new Canceller(true);
        }

        /// <summary>
        /// The reporter that the work updates: the operation itself.
        /// </summary>
        protected IProgressReporter GetProgressReporter()
        {
            return this;
        }

        /// <summary>
        /// The reporter of details and close requests: the operation itself.
        /// </summary>
        protected IProgressDetailsReporter GetProgressDetailsReporter()
        {
            return this;
        }

        private void Cancel()
        {
            if (HasCanceller)
            {
                Canceller.Cancel();
            }
        }
    }
}
