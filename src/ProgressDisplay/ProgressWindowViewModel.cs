/*
 * Runs a ProgressWindowOperation on a thread-pool thread while the UI thread waits in a nested
 * dispatcher frame. If the work is still running after 1.5 seconds, a modal ProgressWindow is
 * shown through the dialog host. Completion or failure is marshalled back to the dispatcher, which
 * either schedules a delayed close or, when the window isn't visible yet, sets a flag that
 * OnLoaded acts on. Closing is padded so the window stays up for at least one second plus the
 * progress bar animation time. Show returns true only for a completed operation and reports
 * failures, except cancellations, through an error message.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Threading;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.DialogHost;
using Unity;

namespace Obrotro.Console.CommonControls.ProgressDisplay
{
    public class ProgressWindowViewModel : WindowBaseViewModel
    {
        #region private fields

        /// <summary>
        /// Guards the static nesting state, which is shared by every instance across threads.
        /// </summary>
        private static readonly object NestingLock = new object();

        private readonly ProgressWindowOperation _progressWindowOperation;

        /// <summary>
        /// Set in OnLoaded; StartClose measures how long the window has been visible from this
        /// time.
        /// </summary>
        private DateTime _shownAt;
        /// <summary>
        /// In seconds: the minimum time the window stays visible before a scheduled close fires.
        /// </summary>
        private const double MinShowDuration = 1.0;
        private readonly ICommonLog _log;
        private IDialogHost _dialogHost;
        /// <summary>
        /// Grace period used by Show; an operation that finishes within it never opens a window.
        /// </summary>
        private const int MillisecondsBeforeShowProgress = 1500;
        #endregion // private fields

        public ProgressWindowViewModel(IUnityContainer container, IDialogHost dialogHost, string windowTitle, ProgressWindowOperation progressWindowOperation)
            : base(container)
        {
            if (progressWindowOperation == null) { throw new ArgumentNullException("progressWindowOperation"); }

            _progressWindowOperation = progressWindowOperation;
            ProgressStatus = ProgressStatus.NotStarted;
            DialogTitle = windowTitle;
            EnableCloseButton = false;

            _log = container.Resolve<ICommonLog>();
            _dialogHost = dialogHost;

            // Ties HasDetails to ProgressWindowOperation.Details, from which HasDetails is
            // computed.
            LinkDependentProperty(() => ProgressWindowOperation.Details, () => HasDetails);
            // The operation can ask to close at any time; if the window isn't visible yet, the
            // request is remembered and carried out in OnLoaded.
            ProgressWindowOperation.CloseRequested += (sender, args) => CloseWhenVisible("ProgressWindow: CloseRequested, closing window", "ProgressWindow: CloseRequested, setting _windowShouldCloseWhenOpened");
        }

        #region public properties

        public bool EnableCloseButton
        {
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }

        public bool HasDetails
        {
            get { return ProgressWindowOperation.Details != null; }
        }

        public string DialogTitle { get; private set; }

        public ProgressStatus ProgressStatus { get; private set; }

        /// <summary>
        /// Holds the exception caught in PerformAction, which ShowErrorMessage reads after the
        /// operation has finished.
        /// </summary>
        private Exception Exception { get; set; }

        public ProgressWindowOperation ProgressWindowOperation
        {
            get { return _progressWindowOperation; }
        }

        #endregion // public properties

        internal void ShowErrorMessage()
        {
            // Any subtype of OperationCanceledException also matches this check.
            if (Exception is OperationCanceledException)
            {
                // user cancel - we don't need to show MessageBox
                return;
            }
            ShowErrorMessage(Exception);
        }

        #region private delegates
        /// <summary>
        /// Static, so nesting is detected across all instances; it is set in CheckNesting and
        /// cleared in CloseNestingCheck.
        /// </summary>
        private static bool _progressWindowShown;

        private static string _topStackTrace;
        /// <summary>
        /// Records a close request that arrived before the window was visible; OnLoaded reads it.
        /// </summary>
        private bool _windowShouldCloseWhenOpened;
        #endregion // private delegates

        /// <summary>
        /// Either trace message may be null, which skips tracing for that branch.
        /// </summary>
        private void CloseWhenVisible([Localizable(false)] string traceMsgVisible, [Localizable(false)] string traceMsgHidden)
        {
            if (IsVisible)
            {
                if (traceMsgVisible != null)
                {
                    TraceMsg(traceMsgVisible);
                }
                // StartClose delays the close so the minimum display time is kept.
                StartClose();
            }
            else
            {
                if (traceMsgHidden != null)
                {
                    TraceMsg(traceMsgHidden);
                }
                // The close is deferred to OnLoaded, which posts it once the window has appeared.
                _windowShouldCloseWhenOpened = true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, as VerifyNotOnDispatcherThread asserts; operationComplete
        /// touches the dispatcher frame, so both outcomes call it inside Invoke.
        /// </summary>
        internal void PerformAction(Action operationComplete)
        {
            VerifyNotOnDispatcherThread();
                this.ProgressStatus = ProgressStatus.Running;

            try
            {
                TraceMsg("ProgressWindow: Starting progress window operation {0}", ProgressWindowOperation.GetType().Name);
                    this.ProgressWindowOperation.PerformOperation();

                TraceMsg("ProgressWindow: Operation finished");
            }
            catch (Exception ex)
            {
                TraceErr("ProgressWindow: Exception thrown by progress window operation: {0}", ex);
                // Stored before the status becomes Failed, so Show finds the exception ready when
                // it checks for Failed.
                Exception = ex;
                ProgressStatus = ProgressStatus.Failed;
                    
                // operation did not complete so we need to close the window
                Invoke(() =>
                {
                    // Called first so that Show's nested frame is released even when the window is
                    // never shown.
                    operationComplete.Invoke();
                    TraceMsg("ProgressWindow: Error encountered, closing progress window if possible");
                    CloseWhenVisible("ProgressWindow: Error encountered, closing progress", "ProgressWindow: Setting _windowShouldCloseWhenOpened - error");
                });
                // Returning here skips setting Completed; the finally block still writes its
                // trace.
                return;
            }
            finally
            {
                TraceMsg("ProgressWindow: operation complete");
            }

            ProgressStatus = ProgressStatus.Completed;

            // operation completed
            Invoke(() =>
            {
                TraceMsg("ProgressWindow: Tidying up after operation");

                operationComplete.Invoke();

                // A kept-open operation without custom buttons gets a close button instead of
                // closing on its own.
                if (IsVisible && ProgressWindowOperation.KeepOpen && ProgressWindowOperation.Buttons != DialogContentControlButton.Custom)
                {
                    EnableCloseButton = true;
                    ProgressWindowOperation.ShowCloseButton();
                }
                    // The else branch is taken both when the window isn't visible yet and when a
                    // visible window is kept open; the flag is set in either case.
                    if (IsVisible && !ProgressWindowOperation.KeepOpen)
                {
                    StartClose();
                }
                else
                {
                    TraceMsg("ProgressWindow: Setting _windowShouldCloseWhenOpened - success");
                    _windowShouldCloseWhenOpened = true; 
                }

            });
        }

        #region nesting checks
        /// <summary>
        /// For debug purposes only - collect the stack trace (filterered out internal stack traces appropriatly).
        /// Collection of stack traces is slow so we don't really want to release this code.
        /// </summary>
        private static string GetStackTrace()
        {
            return StackTraceHelper.GetStackTrace(typeof(ProgressWindowViewModel));
        }
        #endregion // nesting checks

        private void StartClose()
        {
            // when show duration is less than a certain amount then we artificially extend it since otherwise the form 
            // flickers and is difficult to see
            var showDuration = DateTime.UtcNow - _shownAt;
            // Example: shown for 0.3 s, toWait is 0.7 s plus ProgressAnimationDuration; shown for
            // 2 s, toWait is only the animation duration.
            var toWait = (showDuration < TimeSpan.FromSeconds(MinShowDuration) ? TimeSpan.FromSeconds(MinShowDuration) - showDuration : TimeSpan.Zero) + ProgressBarExtension.ProgressAnimationDuration;

            TraceMsg("ProgressWindow: Scheduling progress dialog close");

            // A DispatcherTimer ticks on the dispatcher thread, so Close runs on the UI thread.
            var closeTimer = new DispatcherTimer { Interval = toWait };
            closeTimer.Tick += (s, e) =>
            {
                TraceMsg("ProgressWindow: Closing progress dialog after scheduled delay");
                Close(false);
                // Stopping on the first tick makes the timer fire only once.
                closeTimer.Stop();
            };

            closeTimer.Start();
        }

        protected override void OnLoaded()
        {
            _shownAt = DateTime.UtcNow;

            if (_windowShouldCloseWhenOpened)
            {
                TraceMsg("ProgressWindow: Closing progress window when opened");

                // Defer this so it processed by our dispatcher timer after it has been created
                // if we were to call it here the dispatcher timer would not yet be initialised and therefore cannot close the window.
                Dispatcher.BeginInvoke(new Action(() => Close(false)));
            }

            base.OnLoaded();
        }

        #region public methods
        /// <summary>
        /// Must be called on the dispatcher thread. It blocks in a nested frame until the operation
        /// completes or 1500 ms pass, whichever comes first.
        /// </summary>
        public bool Show(IUnityContainer container)
        {
            Dispatcher.VerifyAccess();

            // Written only by the completion callback on the dispatcher thread and read after the
            // frame exits, so no lock is needed.
            var progressDone = false;

            var timer = new DispatcherTimer();

            try
            {
                
                var frame = new DispatcherFrame();

                // Run the long task on a background thread and keep the UI responsive by using the DispatcherTimer
                ThreadPool.QueueUserWorkItem(o => PerformAction(() =>
                {
                    _log.TraceMsg("ProgressWindow: completion callback");
                    Dispatcher.VerifyAccess();
                    progressDone = true;
                    // Ends PushFrame early, so no window is shown when the work finished within
                    // the grace period.
                    frame.Continue = false;
                }));

                EventHandler onTick = null;
                onTick = (s, e) =>
                {
                    _log.TraceMsg("ProgressWindow: dispatchtimer tick");
                    Dispatcher.VerifyAccess();
                    frame.Continue = false;
                    // Unsubscribes so a later tick can't touch the frame again; the timer is also
                    // stopped in finally.
                    timer.Tick -= onTick;
                };

                timer.Tick += onTick;
                timer.Interval = TimeSpan.FromMilliseconds(MillisecondsBeforeShowProgress);
                timer.Start();

                // This frame will be kept "alive" until the dispatcher timer fires, or the progress work completes.
                _log.TraceMsg("ProgressWindow: About to push frame");
                // PushFrame keeps pumping messages, so both the timer tick and the completion
                // callback passed through Invoke can run while it waits.
                Dispatcher.PushFrame(frame);
            }
            finally
            {
                // Stop the DispatcherTimer.
                timer.Stop();
            }

            // The work is still running, so the window is shown modally; it is later closed
            // through StartClose or through the flag checked in OnLoaded.
            if (!progressDone)
            {
                _log.TraceMsg("ProgressWindow: About to show progress window");
                using (var progressWindow = new ProgressWindow(container, _progressWindowOperation, this))
                {
                    _dialogHost.ShowDialog(progressWindow);
                    // The using block then disposes the window, and that also disposes this view
                    // model.
                    progressWindow.Close();
                }
            }
            // Reached both after the window closes and when the operation failed within the grace
            // period.
            if (ProgressStatus == ProgressStatus.Failed)
            {
                ShowErrorMessage();
            }

            return ProgressStatus == ProgressStatus.Completed;
        }

        #region nesting checks
        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are removed from builds without
        /// DEBUG defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckNesting()
        {
            bool alreadyShowing;

            lock (NestingLock)
            {
                // Read and set under the same lock, so two threads can't both see that no window
                // is showing.
                alreadyShowing = _progressWindowShown;
                _progressWindowShown = true;
            }
            if (!alreadyShowing)
            {
                // The first window's stack trace is kept so it can be reported alongside any
                // nested one.
                _topStackTrace = GetStackTrace();
            }
            else
            {
                const string msg = "Nested Progress Window\n\nProgress Window called at {0}\n\n during scope of existing progress window called at {1}";
                string stackTrace = GetStackTrace();

                MessageDialog.ShowCloseCustomMessage(
                    DialogHost,
                    string.Format(CultureInfo.CurrentCulture, msg, stackTrace, _topStackTrace),
                    "Debug",
                    () =>
                    {
                        // Launch offers to attach a debugger when none is attached; Break then
                        // stops in it.
                        if (!Debugger.IsAttached)
                        {
                            Debugger.Launch();
                        }
                        Debugger.Break();
                        return true;
                    }
                    );
            }
        }
        #endregion // nesting checks

        #region flags checks
        [Conditional("DEBUG")]
        private void CheckFlags()
        {
            // Reports only when the current thread's RBT flag is set.
            bool isRBT = ThreadFlag.IsSet("RBT");

            if (isRBT)
            {
                const string msg = "Non-user triggered Progress Window\n\nProgress Window called as part of a background (or follow on) task at {0}";
                string stackTrace = GetStackTrace();

                MessageDialog.ShowCloseCustomMessage(
                    DialogHost,
                    string.Format(CultureInfo.CurrentCulture, msg, stackTrace),
                    "Debug",
                    () =>
                    {
                        if (!Debugger.IsAttached)
                        {
                            Debugger.Launch();
                        }
                        Debugger.Break();
                        return true;
                    }
                    );
            }
        }
        #endregion // flags checks
        #endregion // public methods

        protected override void OnClosed()
        {
            base.OnClosed();
        }

        #region nesting checks
        [Conditional("DEBUG")]
        private static void CloseNestingCheck()
        {
            lock (NestingLock)
            {
                _progressWindowShown = false;
                // Resets to the state that CheckNesting treats as no progress window showing.
                _topStackTrace = string.Empty;
            }
        }
        #endregion // nesting checks
    }
}
