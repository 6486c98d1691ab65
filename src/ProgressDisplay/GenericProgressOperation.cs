using System;
using Obrotro.Console.Common;
using Obrotro.Console.Common.Properties;
using Unity;

namespace Obrotro.Console.CommonControls.ProgressDisplay
{
    /// <summary>
    /// The operation that runs a delegate handed to IMessageDialog.ShowProgressWindow.
    /// </summary>
    internal sealed class GenericProgressOperation : ProgressWindowOperation
    {
        private readonly Action<IProgressReporter, Canceller> _operation;

        /// <summary>
        /// A null title gives "Please wait". A cancellable operation receives a canceller that the
        /// window's Cancel button cancels; otherwise it receives null.
        /// </summary>
        public GenericProgressOperation(IUnityContainer container, string title, Action<IProgressReporter, Canceller> operation, bool cancellable)
            : base(container, title ?? CommonResources.GenericProgressOperation_GenericProgressOperation_PleaseWait)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            _operation = operation;
            if (cancellable)
            {
                MakeCancellable();
            }
        }

        protected override void PerformOperationInternal()
        {
            _operation(GetProgressReporter(), Canceller);
        }
    }
}
