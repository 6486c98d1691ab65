/*
 * Provides an abstract base for view models that combines property-change notification,
 * per-property validation errors, dispatcher marshalling and tracking of background work. Values
 * kept in the PropertyBag raise change events that are forwarded through OnPropertyChanged, which
 * also clears the cached error for that property unless SetError is the one raising the change.
 * Error texts come from registered handler functions, are cached in a dictionary and are read back
 * through the IDataErrorInfo indexer. Background tasks run on a BackgroundWorker, and the log
 * scope is carried over to the completion callback. Cancellable operations sit in a locked set
 * that CancelOperations cancels and then drops, and most collections are created lazily by the
 * Ensure methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Obrotro.Console.Common;
using Obrotro.Console.Common.ServiceOperation;
using Obrotro.Console.CommonControls.Commands;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.Services;
using Obrotro.Console.CommonControls.PropertyChangedSupport;
using Obrotro.Console.CommonControls.Wizard;
using Unity;
using System.Collections;
using System.Diagnostics;
using System.Windows.Threading;

namespace Obrotro.Console.CommonControls
{
    using System.Globalization;

    public abstract class ViewModelBase
        : CommonObject,
        IDisposable,
        System.Windows.IWeakEventListener,
        IDataErrorInfo,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Set by Dispose(bool) and read only by CheckDisposed.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Maps a weak event manager type to the handler that ReceiveWeakEvent calls; each manager
        /// type can have only one handler, since registration uses Add.
        /// </summary>
        private IDictionary<Type, EventHandler> _weakEventHandlers;
        /// <summary>
        /// Null until the first registration, and set back to null by CancelOperations after
        /// cancelling, so callers reach it through _backgroundOperationsLock and
        /// EnsureBackgroundOperations.
        /// </summary>
        private HashSet<ICancellable> _backgroundOperations;
        private readonly object _backgroundOperationsLock = new object();
        /// <summary>
        /// Volatile so that VerifyCanceled and RegisterCancelableOperation on other threads see a
        /// cancellation made on the dispatcher thread; nothing in this class resets it to false.
        /// </summary>
        private volatile bool _cancelled;

        /// <summary>
        /// Maps a property name to a function that returns that property's error text, or null when
        /// the property is valid.
        /// </summary>
        private IDictionary<string, Func<string>> _errorHandlers;
        /// <summary>
        /// Holds the keys of _errorHandlers in registration order, so EvaluateLocalErrors collects
        /// errors in a stable order instead of dictionary order.
        /// </summary>
        private IList<string> _errorsHandlersOrder;
        /// <summary>
        /// True only while SetError raises PropertyChanged, which stops OnPropertyChanged from
        /// wiping the error that SetError has just stored.
        /// </summary>
        private bool _updatingErrors;
        private readonly object _errorLock = new object();
        /// <summary>
        /// Cached error texts served by the indexer; after a property change an entry can hold null
        /// rather than being removed.
        /// </summary>
        private IDictionary<string, string> _errors;

        private PropertyChangedListener _propertyChangedListener;

        private readonly PropertyBag _propertyBag;
        /// <summary>
        /// Set only by EnableLinkDependentPropertyLogging and read only in DEBUG builds.
        /// </summary>
        private bool _logLinkDependentPropertyNotifications;

        /// <summary>
        /// Unless safeForNonDispatcherThread is true, construction must happen on the thread of the
        /// Dispatcher resolved from the container, or InvalidOperationException is thrown after the
        /// message is traced.
        /// </summary>
        protected ViewModelBase(IUnityContainer container, bool safeForNonDispatcherThread)
            : base(container, false)
        {
            // Dispatcher.FromThread returns null for a thread that has no dispatcher, such as a
            // thread-pool thread, which also fails the check below.
            var dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
            if (!safeForNonDispatcherThread)
            {
                if (dispatcher == null || dispatcher != Dispatcher)
                {
                    TraceMsg("ERROR: ViewModel created on non Dispatcher thread");
                    throw new InvalidOperationException("ViewModel created on non Dispatcher thread");
                }
            }

            // Routing the bag's change events into OnPropertyChanged makes auto-properties raise
            // this object's PropertyChanged and clear their cached errors.
            _propertyBag = new PropertyBag();
            _propertyBag.PropertyChanged += PropertyBagPropertyChanged;

            // View models start enabled.
            PropertyBag.Set(() => IsEnabled, true);
        }

        protected ViewModelBase(IUnityContainer container) : this(container, false)
        {
        }

        #region Debugging

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from release builds, along with the
        /// evaluation of their arguments.
        /// </summary>
        [Conditional("DEBUG")]
        protected void EnablePropertyChangedDebugging()
        {
            EnsurePropertyChangedListener();
            _propertyChangedListener.DebuggingEnabled = true;
        }

        #endregion

        /// <summary>
        /// IsChecked is backed by this field instead of the PropertyBag, and it starts as false,
        /// not null.
        /// </summary>
        private bool? _isChecked = false;

        /// <summary>
        /// Return false from an override to veto a change of IsSelected; the setter then returns
        /// without storing the value or raising any event.
        /// </summary>
        protected virtual bool OnBeforeIsSelectedChanged(bool newValue)
        {
            return true;
        }

        /// <summary>
        /// The setter ignores an equal value, asks OnBeforeIsSelectedChanged, stores the value in
        /// the bag (which raises PropertyChanged) and then calls OnIsSelectedChanged.
        /// </summary>
        public bool IsSelected
        {
            [DebuggerStepThrough]
            get
            {
                return PropertyBag.GetAuto<bool>();
            }

             set
             {
                 if (IsSelected == value)
                 {
                     return;
                 }

                 if (!OnBeforeIsSelectedChanged(value))
                 {
                     return;
                 }

                 PropertyBag.SetAuto(value);

                 OnIsSelectedChanged();
             }
        }

        /// <summary>
        /// The setter raises PropertyChanged and IsCheckedChanged through SetIsChecked and then
        /// IsCheckedChangedViaProperty; code that calls SetIsChecked directly raises only the first
        /// two, so IsCheckedChangedViaProperty reports only changes made through this setter.
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                {
                    return;
                }

                SetIsChecked(value);
                OnIsCheckedChangedViaProperty();
            }
        }

        public bool IsEnabled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set
            {
                // IsEnabledChanged fires only when SetAuto returns true.
                if (PropertyBag.SetAuto(value))
                {
                    OnIsEnabledChanged();
                }
            }
        }

        /// <summary>
        /// Has no equality check, so PropertyChanged and IsCheckedChanged are raised even when the
        /// value is the same.
        /// </summary>
        protected void SetIsChecked(bool? value)
        {
            _isChecked = value;
            OnPropertyChanged(() => IsChecked);
            OnIsCheckedChanged();
        }

        public IDialogHost DialogHost
        {
            get
            {
                // Resolved from the container on each access; nothing is cached.
                return Container.Resolve<IDialogHost>();
            }
        }

        protected Dispatcher Dispatcher
        {
            get
            {
                return Container.Resolve<Dispatcher>();
            }
        }

        /// <summary>
        /// Runs the action synchronously on the dispatcher thread, timed by UIResponseTimer. A
        /// caller already on that thread runs it inline; any other caller is blocked in
        /// dispatcher.Invoke until the action finishes.
        /// </summary>
        protected void Invoke(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            var dispatcher = Dispatcher;

            // Cache ThreadLogScope as Invoke can cause the log scope to change
            using (var scope = EnterLogScope("Dispatcher.Invoke(" + action.GetDisplayName() + ")"))
            {
                // The scope id is captured so that the delegate running on the dispatcher thread
                // can re-enter the same log scope through CloneLogScope, which ties its log
                // entries to the caller.
                Guid logScopeId = scope.ScopeId;
                if (dispatcher.CheckAccess())
                {
                    using (new UIResponseTimer(this, string.Format(CultureInfo.InvariantCulture, "{0}.Invoke(...)", GetType())))
                    {
                        action();
                        return;
                    }
                }



                dispatcher.Invoke
                (
                    () =>
                    {
                        using (CloneLogScope(logScopeId))
                        using (new UIResponseTimer(this, string.Format(CultureInfo.InvariantCulture, "{0}.Invoke(...)", GetType())))
                        {
                            action();
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Same path as Invoke, but without UIResponseTimer, so the action's duration is not
        /// measured.
        /// </summary>
        protected void InvokeUntimed(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            var dispatcher = Dispatcher;

            // Cache ThreadLogScope as Invoke can cause the log scope to change
            using (var scope = EnterLogScope("Dispatcher.Invoke(" + action.GetDisplayName() + ")"))
            {
                Guid logScopeId = scope.ScopeId;
                if (dispatcher.CheckAccess())
                {
                    action();
                    return;
                }

                dispatcher.Invoke(() =>
                {
                    using (CloneLogScope(logScopeId))
                    {
                        action();
                    }
                }
            );
            }
        }

        /// <summary>
        /// Invoke code synchronously on Dispatcher without catching exceptions
        /// </summary>
        /// <param name="action"></param>
        protected void InvokeUntimedWithoutExceptionHandling(Action action)
        {
            DispatcherHelpers.InvokeUntimedWithoutExceptionHandling(Dispatcher, action);
        }

        protected void Invoke<T>(Action<T> action, T parameter)
        {
            // Unlike Invoke, this overload makes no access check and opens no log scope or timer;
            // it hands the delegate and its argument directly to Dispatcher.Invoke.
            Dispatcher.Invoke(action, parameter);
        }

        public void InvokeForEach<T>(IEnumerable<T> items, Action<T> itemAction)
        {
            DispatcherHelpers.InvokeForEach(Dispatcher, items, itemAction);
        }

        protected void VerifyNotOnDispatcherThread()
        {
            DispatcherHelpers.VerifyNotOnDispatcherThread(Dispatcher);
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler IsSelectedChanged;
        public event EventHandler Selected;
        public event EventHandler IsCheckedChangedViaProperty;
        public event EventHandler IsEnabledChanged;
        public event EventHandler IsCheckedChanged;

        #endregion

        /// <summary>
        /// Skips events that have no subscribers; the sender is always this view model and the args
        /// are always EventArgs.Empty.
        /// </summary>
        protected void FireEvent(EventHandler handler)
        {
            if (handler != null)
            {
                handler.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Selected is raised before IsSelectedChanged, and only when the new value is true.
        /// </summary>
        protected virtual void OnIsSelectedChanged()
        {
            if (IsSelected)
            {
                OnSelected();
            }
            FireEvent(IsSelectedChanged);
        }

        protected virtual void OnSelected()
        {
            FireEvent(Selected);
        }

        protected virtual void OnIsCheckedChangedViaProperty()
        {
            FireEvent(IsCheckedChangedViaProperty);
        }

        protected virtual void OnIsCheckedChanged()
        {
            FireEvent(IsCheckedChanged);
        }

        protected virtual void OnIsEnabledChanged()
        {
            FireEvent(IsEnabledChanged);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// CheckDisposed depends on this flag, so an override that does not call base.Dispose
        /// leaves CheckDisposed unable to throw.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _disposed = true;
        }

        /// <summary>
        /// Throws ObjectDisposedException once Dispose has run; the message is formatted with the
        /// current thread's culture.
        /// </summary>
        protected void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(string.Format(Thread.CurrentThread.CurrentCulture, "The {0} class has already been disposed", GetType()));
            }
        }

        #endregion

        #region Weak event listener implementation

        /// <summary>
        /// This function is required for implementations for IWeakEventListener interface
        /// It is used to call the registered event handlers upon invoke from a class it is registered with
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            EventHandler handler;
            // Returning false tells the calling weak event manager that this listener did not
            // handle the event.
            if (_weakEventHandlers == null)
            {
                return false;
            }
            if (!_weakEventHandlers.TryGetValue(managerType, out handler))
            {
                return false;
            }

            handler(sender, e);
            return true;
        }

        /// <summary>
        /// Throws ArgumentException from Dictionary.Add if a handler is already registered for the
        /// same manager type.
        /// </summary>
        protected void RegisterWeakEventHandler(Type managerType, EventHandler handler)
        {
            EnsureWeakEventHandlers();

            _weakEventHandlers.Add(managerType, handler);
        }

        #endregion

        /// <summary>
        /// Must be called on the dispatcher thread, because VerifyAccess throws otherwise. Under
        /// the lock it cancels every registered operation and drops the set; with
        /// preventNewOperations it also makes later registrations cancel at once and makes
        /// VerifyCanceled throw. The OnCancelOperations hook runs after the lock has been released.
        /// </summary>
        protected void CancelOperations(bool preventNewOperations)
        {
            Dispatcher.VerifyAccess();
            lock (_backgroundOperationsLock)
            {
                // Creates an empty set when nothing was registered, so the loop below still runs
                // safely.
                EnsureBackgroundOperations();

                TraceMsg(GetType() + ".CancelOperations() :");
                if (preventNewOperations)
                {
                    _cancelled = true;
                }
                foreach (ICancellable cancellableOperation in _backgroundOperations)
                {
                    TraceMsg("    " + cancellableOperation);
                    cancellableOperation.Cancel();
                }

                // Dropping the set empties the tracking, so later Deregister calls for these
                // operations do nothing and the next registration starts a new set.
                _backgroundOperations = null;
            }
            OnCancelOperations(preventNewOperations);
        }

        protected virtual void OnCancelOperations(bool preventNewOperations)
        {
        }

        /// <summary>
        /// After CancelOperations(true) the operation is cancelled right away and is not tracked;
        /// otherwise it is added to the set for the next CancelOperations.
        /// </summary>
        protected void RegisterCancelableOperation(ICancellable cancellableOperation)
        {
            TraceMsg(GetType() + ".RegisterCancelableOperation(" + cancellableOperation + ")");

            lock (_backgroundOperationsLock)
            {
                if (_cancelled)
                {
                    cancellableOperation.Cancel();
                    return;
                }

                // Under the lock, since CancelOperations drops the set.
                EnsureBackgroundOperations();
                _backgroundOperations.Add(cancellableOperation);
            }
        }

        /// <summary>
        /// Removing an operation that is not tracked, or removing it after the set was dropped,
        /// does nothing.
        /// </summary>
        protected void DeregisterCancelableOperation(ICancellable cancellableOperation)
        {
            TraceMsg(GetType() + ".DeregisterCancelableOperation(" + cancellableOperation + ")");
            if (_backgroundOperations == null)
            {
                return;
            }

            lock (_backgroundOperationsLock)
            {
                // CancelOperations may have dropped the set since the check above.
                if (_backgroundOperations != null && _backgroundOperations.Contains(cancellableOperation))
                {
                    _backgroundOperations.Remove(cancellableOperation);
                }
            }
        }

        /// <summary>
        /// Throws OperationCanceledException only after CancelOperations(true); calling
        /// CancelOperations(false) does not affect this check.
        /// </summary>
        protected void VerifyCanceled()
        {
            if (_cancelled)
            {
                throw new OperationCanceledException();
            }
        }

        #region ShowMessage functions

        protected IMessageDialog MessageDialog
        {
            get
            {
                // Resolved from the container on each access.
                return Container.Resolve<IMessageDialog>();
            }
        }

        /// <summary>
        /// Each message helper passes this view model to MessageDialogExtensionMethods and returns
        /// that method's result unchanged.
        /// </summary>
        protected void ShowWarningMessage([Localizable(true)] object message)
        {
            MessageDialogExtensionMethods.ShowWarningMessage(this, message);
        }

        protected void ShowWarningMessage(Exception exception)
        {
            MessageDialogExtensionMethods.ShowWarningMessage(this, exception);
        }

        protected void ShowErrorMessage([Localizable(true)] object message)
        {
            MessageDialogExtensionMethods.ShowErrorMessage(this, message);
        }

        /// <summary>
        /// Public, unlike the other message helpers; RunBackgroundTask and CallWithErrorHandling
        /// also use it to report exceptions.
        /// </summary>
        public void ShowErrorMessage(Exception exception)
        {
            MessageDialogExtensionMethods.ShowErrorMessage(this, exception);
        }

        protected void ShowErrorMessages(UIErrorCollection errors) 
        {
            MessageDialogExtensionMethods.ShowErrorMessages(this, errors);
        }

        protected bool ShowQuestionMessage([Localizable(true)] object message) 
	{
            return MessageDialogExtensionMethods.ShowQuestionMessage(this, message);
        }

        protected void ShowMessage([Localizable(true)] object message)
        {
            MessageDialogExtensionMethods.ShowMessage(this, message);
        }

        protected void ShowSuccessMessage([Localizable(true)] object message)
        {
            MessageDialogExtensionMethods.ShowSuccessMessage(this, message);
        }

        protected MessageDialogButton ShowOkCancelMessage([Localizable(true)] object message)
        {
            return MessageDialogExtensionMethods.ShowOkCancelMessage(this, message);
        }

        protected MessageDialogButton ShowOkCancelMessage([Localizable(true)] object message, [Localizable(true)] string customTitleText)
        {
            return MessageDialogExtensionMethods.ShowOkCancelMessage(this, message, customTitleText);
        }

        protected MessageDialogButton ShowOkCancelMessage([Localizable(true)] object message, [Localizable(true)] string customButtonText, Func<bool> customButtonHandler)
        {
            return MessageDialogExtensionMethods.ShowOkCancelMessage(this, message, customButtonText, customButtonHandler);
        }

        protected MessageDialogButton ShowRetryOkCancelMessage([Localizable(true)] object message)
        {
            return MessageDialogExtensionMethods.ShowRetryOkCancelMessage(this, message);
        }

        protected bool Show(WizardBaseViewModel wizard)
        {
            return MessageDialogExtensionMethods.Show(this, wizard);
        }

        protected bool Show(PropertyBaseViewModel propertyDialog)
        {
            return MessageDialogExtensionMethods.Show(this, propertyDialog);
        }

        protected bool Show(WindowBaseViewModel dialogContent)
        {
            return MessageDialogExtensionMethods.Show(this, dialogContent);
        }

        protected bool Show(SaveFileViewModel saveFileViewModel)
        {
            return MessageDialogExtensionMethods.Show(this, saveFileViewModel);
        }

        protected bool Show(FolderBrowserViewModel folderBrowserViewModel)
        {
            return MessageDialogExtensionMethods.Show(this, folderBrowserViewModel);
        }
        
        #endregion

        /// <summary>
        /// Runs backgroundTask on a BackgroundWorker thread. On completion it runs foregroundTask,
        /// or errorHandler if something failed, and then foregroundFinallyTask; BackgroundWorker
        /// raises RunWorkerCompleted through the SynchronizationContext captured by RunWorkerAsync,
        /// so when this is called from the UI thread those steps run there.
        /// </summary>
        protected void RunBackgroundTask(Action backgroundTask, Action foregroundTask, Action<Exception> errorHandler, Action foregroundFinallyTask)
        {
            if (backgroundTask == null)
            {
                throw new ArgumentNullException("backgroundTask");
            }

            BackgroundWorker worker = new BackgroundWorker();

            Stopwatch taskWatch = new Stopwatch();
            // These locals are shared by both lambdas: DoWork records the log scope id and any
            // exception, and RunWorkerCompleted reads them.
            Guid scopeId = Guid.Empty;
            Exception backgroundException = null;

            worker.DoWork += (s, e) =>
            {
                using (var scope = EnterLogScope("RunBackgroundTask"))
                using (new ThreadFlag("RBT"))
                {
                    scopeId = scope.ScopeId;

                    try
                    {
                        // The stopwatch starts here and stops only after foregroundFinallyTask, so
                        // the traced time also covers the wait for completion and all of the
                        // foreground steps.
                        taskWatch.Start();
                        backgroundTask();
                    }
                    catch (Exception ex)
                    {
                        // The exception is stored rather than rethrown, so that it is handled in
                        // RunWorkerCompleted rather than on the worker thread.
                        backgroundException = ex;
                    }
                }
            };

            worker.RunWorkerCompleted += (s, e) =>
            {
                using (CloneLogScope(scopeId))
                using (new ThreadFlag("RBT"))
                {
                    try
                    {
                        try
                        {
                            if (backgroundException != null)
                            {
                                // Call the error handler with the exception or throw it on the foreground thread

                                if (errorHandler != null)
                                {
                                    // With an errorHandler, a background failure goes to the
                                    // handler and foregroundTask is skipped.
                                    errorHandler(backgroundException);
                                }
                                else
                                {
                                    // Without an errorHandler the failure is wrapped and thrown;
                                    // the finally block still runs, and then the outer catch shows
                                    // it. For example, backgroundTask throws, errorHandler is
                                    // null, foregroundFinallyTask runs, and the dialog shows the
                                    // TargetInvocationException.
                                    throw new TargetInvocationException(backgroundException);
                                }
                            }
                            else
                            {
                                // Run the code sested on the foreground thread after the background task is done.

                                if (foregroundTask != null)
                                {
                                    try
                                    {
                                        foregroundTask();
                                    }
                                    catch (Exception throwException)
                                    {
                                        // errorHandler also receives exceptions thrown by
                                        // foregroundTask; without a handler they are rethrown to
                                        // the outer catch.
                                        if (errorHandler != null)
                                        {
                                            errorHandler(throwException);
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs on every path, including when errorHandler itself throws; if it
                            // throws, the timing trace is skipped and the outer catch reports the
                            // exception.
                            if (foregroundFinallyTask != null)
                            {
                                foregroundFinallyTask();
                            }
                            try
                            {
                                taskWatch.Stop();
                                TracePerformance("Time cost to run background task of {0} : {1} milliseconds", GetCommonObjectName(), taskWatch.ElapsedMilliseconds);
                            }
                            catch (Exception ex)
                            {
                                // A failure while timing is only traced and does not affect the
                                // result of the task.
                                TraceErr("Failed to count timecost of {0} tasks : {1}", GetCommonObjectName(), ex.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception that escapes the foreground steps, whether rethrown,
                        // wrapped, or thrown by errorHandler or foregroundFinallyTask, ends in an
                        // error dialog instead of leaving this handler.
                        ShowErrorMessage(ex);
                    }
                }
            };

            // Returns at once; the caller does not wait for any of the tasks.
            worker.RunWorkerAsync();
        }

        protected void RunBackgroundTask(Action backgroundTask, Action foregroundTask, Action<Exception> errorHandler)
        {
            // These overloads pass null for the tasks they omit; without an errorHandler, failures
            // are reported through ShowErrorMessage.
            RunBackgroundTask(backgroundTask, foregroundTask, errorHandler, null);
        }

        protected void RunBackgroundTask(Action backgroundTask, Action<Exception> errorHandler)
        {
            RunBackgroundTask(backgroundTask, null, errorHandler, null);
        }

        protected void RunBackgroundTask(Action backgroundTask, Action foregroundTask)
        {
            RunBackgroundTask(backgroundTask, foregroundTask, null, null);
        }

        protected void RunBackgroundTask(Action backgroundTask)
        {
            RunBackgroundTask(backgroundTask, null, null, null);
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            // The property name is taken from the lambda by ReflectionUtilities.GetPropertyName.
            string propertyName = ReflectionUtilities.GetPropertyName(property);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Unless SetError is raising it, every change sets the cached error to null rather than
        /// removing it. For example, after SetError("Name", "Required") a change of Name leaves the
        /// indexer returning null until a handler or SetError stores the error again.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (!_updatingErrors)
            {
                if (_errors != null)
                {
                    _errors[propertyName] = null;
                }
            }
                
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void PropertyBagPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        protected PropertyBag PropertyBag
        {
            get
            {
                return _propertyBag;
            }
        }

        /// <summary>
        /// Does nothing when the new error equals the cached one. A null error removes an existing
        /// entry, and a non-null error replaces it. Only a real change raises PropertyChanged for
        /// the property, so that bindings query the indexer again. For example, cached "Required"
        /// with new null removes the entry and notifies, while null with null returns at the
        /// equality check.
        /// </summary>
        private void SetError(string property, [Localizable(true)]string error)
        {
            EnsureErrors();

            string existingError;
            _errors.TryGetValue(property, out existingError);

            if (existingError == error)
            {
                return;
            }

            bool updated = false;
            if (error == null)
            {
                if (existingError != null)
                {
                    _errors.Remove(property);
                    updated = true;
                }
            }
            else
            {
                _errors[property] = error;
                updated = true;
            }

            if (updated)
            {
                lock (_errorLock)
                {
                    // The flag is set only for the length of this notification, so the
                    // OnPropertyChanged call below leaves the error just stored in place.
                    _updatingErrors = true;
                    OnPropertyChanged(property);
                    _updatingErrors = false;
                }
            }
        }

        /// <summary>
        /// With no handler for the property it returns null and leaves the cache untouched;
        /// otherwise it runs the handler and caches the result through SetError, which may raise
        /// PropertyChanged.
        /// </summary>
        private string EvaluateError(string property)
        {
            if (_errorHandlers == null)
            {
                return null;
            }

            Func<string> getError;

            string error = null;
            if (_errorHandlers.TryGetValue(property, out getError))
            {
                error = getError();
                SetError(property, error);
            }

            return error;
        }

        /// <summary>
        /// Only one handler per property: a second registration makes Dictionary.Add throw before
        /// the order list is changed, and that exception becomes InvalidOperationException.
        /// </summary>
        protected void RegisterPropertyErrorHandler<T>(Expression<Func<T>> property, [Localizable(true)]Func<string> function)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }

            EnsureErrorHandlers();

            var propertyName = ReflectionUtilities.GetPropertyName(property);

            try
            {
                _errorHandlers.Add(propertyName, function);
                _errorsHandlersOrder.Add(propertyName);
            }
            catch (ArgumentException)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "An error handler has already been registered for property '{0}'", propertyName));
            }
        }

        /// <summary>
        /// Stores an error without a handler; it stays until a property change, another SetError or
        /// an evaluation of a handler replaces it.
        /// </summary>
        protected void SetError<T>(Expression<Func<T>> property, [Localizable(true)]string error)
        {
            string propertyName = ReflectionUtilities.GetPropertyName(property);
            SetError(propertyName, error);
        }

        public string EvaluateError<T>(Expression<Func<T>> property)
        {
            string propertyName = ReflectionUtilities.GetPropertyName(property);
            return EvaluateError(propertyName);
        }

        /// <summary>
        /// Internal entry point for the ViewModelExtensions overloads, whose lambdas take the view
        /// model as a parameter.
        /// </summary>
        internal string EvaluateErrorInternal<TViewModel, TProperty>(Expression<Func<TViewModel, TProperty>> property)
        {
            return EvaluateError(ReflectionUtilities.GetPropertyName(property));
        }

        /// <summary>
        /// Adds the result to the collection only when it is non-null.
        /// </summary>
        public void EvaluateError<T>(UIErrorCollection errors, Expression<Func<T>> property)
        {
            if (errors == null)
            {
                throw new ArgumentNullException("errors");
            }

            string error = EvaluateError(property);
            if (error != null)
            {
                errors.Add(error);
            }
        }

        internal void InternalEvaluateError<TViewModel, TProperty>(UIErrorCollection errors, Expression<Func<TViewModel, TProperty>> property)
        {
            if (errors == null)
            {
                throw new ArgumentNullException("errors");
            }

            var error = EvaluateErrorInternal(property);
            if (error != null)
            {
                errors.Add(error);
            }
        }

        /// <summary>
        /// Runs every handler in registration order and caches each result; passing null for errors
        /// only refreshes the cache and the indicators bound to it.
        /// </summary>
        public void EvaluateLocalErrors(UIErrorCollection errors)
        {
            if (_errorsHandlersOrder == null)
            {
                return;
            }

            foreach (string property in _errorsHandlersOrder)
            {
                string error = EvaluateError(property);
                if (errors != null && error != null)
                {
                    errors.Add(error);
                }
            }
        }

        public string Error
        {
            // Always null, so no error is reported for the object as a whole; errors exist only
            // per property through the indexer.
            get { return null; }
        }

        /// <summary>
        /// Reads only the cache and never runs a handler, so a property's error appears only after
        /// EvaluateError, EvaluateLocalErrors or SetError has run for it.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (_errors == null)
                {
                    return null;
                }

                string error;
                _errors.TryGetValue(columnName, out error);
                return error;
            }
        }

        /// <summary>
        /// Wraps the action so that an exception it throws is shown as an error dialog instead of
        /// propagating into the code that raised the change.
        /// </summary>
        protected void RegisterOnPropertyChangedHandler<T>(Expression<Func<T>> property, Action action)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            EnsurePropertyChangedListener();

            string propertyName = ReflectionUtilities.GetQualifiedPropertyName(property);

            // Need to catch any exceptions during the handler and route to ShowErrorMessage
            _propertyChangedListener.RegisterOnPropertyChanged(propertyName, () => CallWithErrorHandling(action));
        }

        /// <summary>
        /// The exception is swallowed here, and the dialog is queued on the dispatcher.
        /// </summary>
        private void CallWithErrorHandling(Action action)
        {
            try
            {
                // We cannot call ShowErrorMessage in this scope as it causes weird layout in wizards
                action();
            }
            catch (Exception ex)
            {
                // BeginInvoke opens the dialog on the UI thread after the notification is over,
                // whichever thread raised the change.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowErrorMessage(ex);
                }));
            }
        }

        /// <summary>
        /// Registers one handler per target on the source property, and each handler raises
        /// PropertyChanged for its target. For example, linking FirstName to FullName and Initials
        /// adds two handlers to FirstName. Targets must belong to this class, because the
        /// notification is raised on this object; a qualified name containing a dot is rejected.
        /// </summary>
        protected void LinkDependentProperty<TSourceType, TTargetType>(
            Expression<Func<TSourceType>> sourceProperty,
            params Expression<Func<TTargetType>>[] targetProperties)
        {
            if (sourceProperty == null)
            {
                throw new ArgumentNullException("sourceProperty");
            }

            if (targetProperties == null)
            {
                throw new ArgumentNullException("targetProperties");
            }

            foreach (var targetProperty in targetProperties)
            {
                string targetPropertyName = ReflectionUtilities.GetQualifiedPropertyName(targetProperty);
                if (targetPropertyName.Contains("."))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Attempt to link a dependent property with target property {0} in another class", targetPropertyName));
                }
                RegisterOnPropertyChangedHandler(sourceProperty, () => 
                {
                    LogLinkDependentPropertyNotification(sourceProperty, targetPropertyName);
                    OnPropertyChanged(targetPropertyName);
                });
            }
        }

        /// <summary>
        /// Compiled only into DEBUG builds, and it logs only after
        /// EnableLinkDependentPropertyLogging has been called.
        /// </summary>
        [Conditional("DEBUG")]
        private void LogLinkDependentPropertyNotification<TSourceType>(Expression<Func<TSourceType>> sourceProperty, string targetProperty)
        {
            if (_logLinkDependentPropertyNotifications)
            {
                TraceMsg("PropertyChanged: {0} => {1}", ReflectionUtilities.GetQualifiedPropertyName(sourceProperty), targetProperty);
            }
        }

        [Conditional("DEBUG")]
        protected void EnableLinkDependentPropertyLogging()
        {
            _logLinkDependentPropertyNotifications = true;
        }

        #region Command creation functions

        /// <summary>
        /// Each command factory passes this view model to the command as its first argument.
        /// </summary>
        protected SimpleCommand NewSimpleCommand(Action execute)
        {
            return new SimpleCommand(this, execute);
        }

        protected DelegateCommand NewDelegateCommand(Action<object> execute)
        {
            return new DelegateCommand(this, execute);
        }

        protected DelegateCommand NewDelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            return new DelegateCommand(this, execute, canExecute);
        }

        #endregion

        #region Initialise on demand
        /// <summary>
        /// Called only while _backgroundOperationsLock is held.
        /// </summary>
        private void EnsureBackgroundOperations()
        {
            if (_backgroundOperations == null)
            {
                _backgroundOperations = new HashSet<ICancellable>();
            }
        }

        private void EnsureWeakEventHandlers()
        {
            if (_weakEventHandlers == null)
            {
                _weakEventHandlers = new Dictionary<Type, EventHandler>();
            }
        }

        private void EnsurePropertyChangedListener()
        {
            if (_propertyChangedListener == null)
            {
                _propertyChangedListener = new PropertyChangedListener(this);
            }
        }

        private void EnsureErrors()
        {
            if (_errors == null)
            {
                _errors = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Both collections are created together, so the registration order stays in step with the
        /// handler dictionary.
        /// </summary>
        private void EnsureErrorHandlers()
        {
            if (_errorHandlers == null)
            {
                _errorHandlers = new Dictionary<string, Func<string>>();
                _errorsHandlersOrder = new List<string>();
            }
        }
 
        #endregion
    }

    /// <summary>
    /// The extension forms accept a lambda over the model, such as m =&gt; m.Name, and forward it
    /// to the internal members of ViewModelBase.
    /// </summary>
    public static class ViewModelExtensions
    {
        public static string EvaluateError<TViewModel, TProperty>(this TViewModel model, Expression<Func<TViewModel,TProperty>> propertyReference)
            where TViewModel : ViewModelBase
        {
            return model.EvaluateErrorInternal(propertyReference);
        }

        public static void EvaluateError<TViewModel, TProperty>(this TViewModel model, UIErrorCollection errors, Expression<Func<TViewModel, TProperty>> property)
            where TViewModel : ViewModelBase
        {
            model.InternalEvaluateError(errors, property);
        }
    }
}
