/*
 * Runs a wizard commit inside a progress window. An optional validation delegate runs first, and
 * only when it returns no errors does the commit delegate run, followed by the post-commit hook.
 * Errors from validation, from the commit, or from any thrown exception all end up in Errors. If
 * errors exist and a canceller is present, a close request for the progress dialog is marshalled
 * to the dispatcher.
 */
namespace Obrotro.Console.CommonControls.Wizard
{
    using System;
    using System.Linq;
    using Obrotro.Console.Common;
    using Obrotro.Console.CommonControls.ProgressDisplay;
    using Unity;

    /// <summary>
    /// Justification: This class looks similar to ProgressViewModel,but with committing logic
    /// </summary>
    public class CommitProgressViewModel : ProgressWindowOperation
    {
        private Func<IProgressReporter, Canceller, UIErrorCollection> _cancellableOperation;
        private Func<UIErrorCollection> _validate;
        public CommitProgressViewModel(IUnityContainer container, string title)
            : base(container, title)
        {
        }

        public UIErrorCollection Errors { get; private set; }
        public bool FailedValidation { get; private set; }

        internal void SetCommitOperation(Func<IProgressReporter, Canceller, UIErrorCollection> cancellableOperation)
        {
            if (cancellableOperation == null)
            {
                throw new ArgumentNullException("cancellableOperation");
            }
            // Only this overload calls MakeCancellable; the non-cancellable overload leaves
            // cancellability as it was.
            this.MakeCancellable();
            this._cancellableOperation = cancellableOperation;
        }

        internal void SetCommitOperation(Func<IProgressReporter, UIErrorCollection> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }
            // Adapts a plain operation to the cancellable signature by ignoring the canceller.
            this._cancellableOperation =
            (progressReporter, canceller) => operation(progressReporter);
        }

        internal void SetValidateOperation(Func<UIErrorCollection> validate)
        {
            if (validate == null)
            {
                throw new ArgumentNullException("validate");
            }
            _validate = validate;
        }

        protected override void PerformOperationInternal()
        {
            try
            {
                PerformValidation();
                if (!FailedValidation)
                {
                    // This overwrites Errors, which is safe because validation errors never reach
                    // this branch.
                    Errors = PerformCommit();
                    PerformPostCommitProcessing();
                }
            }
            catch (Exception e)
            {
                    // An exception from validation, the commit or the post-commit hook replaces
                    // any earlier errors with one collection built from it.
                    Errors = new UIErrorCollection(e);
            }

            if (Errors != null && Errors.Any() && HasCanceller)
            {
                // Invoke moves the call to the dispatcher, because TryClosingProgressDialog
                // verifies thread access.
                Invoke(this.TryClosingProgressDialog);
            }
        }

        private UIErrorCollection PerformCommit()
        {
            return _cancellableOperation(this.GetProgressReporter(), this.Canceller);
        }

        private void PerformValidation()
        {
            if (_validate != null)
            {
                UIErrorCollection validationErrors = _validate();

                // A null or empty result counts as passing, so FailedValidation stays false.
                if (validationErrors != null && validationErrors.Count > 0)
                {
                    Errors = validationErrors;
                    FailedValidation = true;
                }
            }
        }

        /// <summary>
        /// Performs any operation after the commit is done
        /// </summary>
        /// <remarks>
        /// Customer needs to make sure that the code is thread safe
        /// </remarks>
        protected virtual void PerformPostCommitProcessing()
        {
        }

        public void TryClosingProgressDialog()
        {
            // This throws when called off the dispatcher thread.
            Dispatcher.VerifyAccess();
            var progressReporter = GetProgressDetailsReporter();
            if (progressReporter != null)
            {
                progressReporter.RequestClose();
            }
        }
    }
}
