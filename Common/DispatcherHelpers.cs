using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Runs code on a dispatcher's thread: inline when already on it, else through a blocking Invoke.
    /// </summary>
    public static class DispatcherHelpers
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread and waits for it; exceptions reach the caller.
        /// </summary>
        public static void InvokeUntimedWithoutExceptionHandling(Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                InvokeOnDispatcher(dispatcher, action);
            }
        }

        /// <summary>
        /// Runs the action for each item on the dispatcher's thread, one dispatcher call per item, so
        /// that the UI stays responsive between items.
        /// </summary>
        public static void InvokeForEach<T>(Dispatcher dispatcher, IEnumerable<T> items, Action<T> itemAction)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (itemAction == null)
            {
                throw new ArgumentNullException(nameof(itemAction));
            }

            foreach (var item in items)
            {
                InvokeUntimedWithoutExceptionHandling(dispatcher, () => itemAction(item));
            }
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> when called on the dispatcher's thread (code that
        /// blocks must not run there).
        /// </summary>
        public static void VerifyNotOnDispatcherThread(Dispatcher dispatcher)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            if (dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("This operation must not run on the dispatcher thread");
            }
        }

        /// <summary>
        /// Kept apart so that the inline path never compiles a call to Dispatcher.Invoke(Action).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InvokeOnDispatcher(Dispatcher dispatcher, Action action)
        {
            dispatcher.Invoke(action);
        }
    }
}
