/*
 * Base view model for dialog windows. The window calls WindowOpened when it loads and WindowClosed
 * when it closes; these keep this view model's registration with the container's IDialogHostStack
 * balanced and then raise Loaded and Closed. Close raises RequestClose so the owning window can
 * set its DialogResult, then cancels operations and runs CleanUpResources. InitOnBackgroundThread
 * runs the derived class's background initialization at most once per instance, logging failures
 * and the elapsed time. WindowOpened and WindowClosed must alternate, starting with WindowOpened.
 */
using System;
using System.Windows;
using Obrotro.Console.CommonControls.DialogHost;
using Unity;
using System.Diagnostics;
using System.Windows.Threading;
using System.ComponentModel;

namespace Obrotro.Console.CommonControls
{
    public abstract class WindowBaseViewModel : ViewModelBase
    {
        public event EventHandler<WindowCloseEventArgs> RequestClose;

        /// <summary>
        /// Called when the UI has finished loading.
        /// </summary>
        public event EventHandler Loaded;
        
        /// <summary>
        /// Called when the UI has finished unloading.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// True from WindowOpened until WindowClosed; it rejects a second push and a pop with no
        /// push.
        /// </summary>
        private bool _registeredWithDialogHostStack;
        /// <summary>
        /// Never reset, so background initialization can run only once per instance, even if it
        /// threw.
        /// </summary>
        private bool _backgroundInitPerformed;

        protected WindowBaseViewModel(IUnityContainer container)
            : base(container)
        {
        }

        [Localizable(true)]
        public string WindowTitle
        {
            [DebuggerStepThrough] get { return PropertyBag.GetAuto<string>();}
            protected set{ PropertyBag.SetAuto<string>( value);}
        }

        protected WindowBaseViewModel(IUnityContainer container, [Localizable(true)] string title)
            : base(container)
        {
            WindowTitle = title;
        }

        protected WindowBaseViewModel(IUnityContainer container, bool safeForNonDispatcherThread)
            : base(container, safeForNonDispatcherThread)
        {  
        }

        /// <summary>
        /// RequestClose goes first, so the window gets its DialogResult (false when canceled)
        /// before operations are cancelled and resources released.
        /// </summary>
        protected void Close(bool isCanceled = false)
        {
            OnRequestClose(isCanceled);
            CancelOperations(true);
            CleanUpResources();
        }

        /// <summary>
        /// Classes should override this method to dispose any unmanaged resources they have (typically
        /// called from <see cref="Close"/>.
        /// </summary>
        protected virtual void CleanUpResources()
        {
        }

        protected virtual void OnRequestClose(bool canceled)
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call.
            var handler = RequestClose;
            if (handler != null)
            {
                handler(this, new WindowCloseEventArgs(canceled));
            }
        }

        /// <summary>
        /// Called when the UI has finished loading.
        /// </summary>
        protected virtual void OnLoaded()
        {
            IsVisible = true;
            FireEvent(Loaded);
        }

        /// <summary>
        /// Called when the UI has finished closing.
        /// </summary>
        protected virtual void OnClosed()
        {
            IsVisible = false;
            FireEvent(Closed);
        }

        protected bool IsVisible { get; private set; }

        /// <summary>
        ///     This may be set by derivatives to ensure the relevant properties
        ///     are set on the window when it is created.
        /// </summary>
        public bool ShowInTaskBar { get; protected set; }

        public bool ShowMinimizeMaximizeButton { get; protected set; }

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        private IDialogHostStack DialogHostStack { [DebuggerStepThrough] get { return Container.Resolve<IDialogHostStack>(); } }

        public void WindowOpened(Window window)
        {
            if (_registeredWithDialogHostStack)
            {
                throw new InvalidOperationException("Bad internal state: Window opening with DialogHost already set");
            }

            _registeredWithDialogHostStack = true;
            DialogHostStack.PushWindow(window);

            OnLoaded();
        }

        public void WindowClosed()
        {
            if (!_registeredWithDialogHostStack)
            {
                throw new InvalidOperationException("Bad internal state: Window closing with no DialogHost");
            }

            // PopDialogHost takes no argument, unlike PushWindow, which receives the window.
            DialogHostStack.PopDialogHost();
            _registeredWithDialogHostStack = false;

            OnClosed();
        }

        /// <summary>
        /// Called on a background thread.
        /// </summary>
        public void InitOnBackgroundThread()
        {
            VerifyNotOnDispatcherThread();

            if (_backgroundInitPerformed)
            {
                throw new InvalidOperationException("InitOnBackgroundThread has already been called");
            }

            // The flag is set before the work runs, so a failed initialization still counts as
            // performed.
            _backgroundInitPerformed = true;
            Stopwatch sw = new Stopwatch();
            try
            {
                sw.Start();
                OnInitOnBackgroundThread();
            }
            catch (OperationCanceledException)
            {
                DebugMsg("OnInitOnBackgroundThread: OperationCanceledException");
                throw;
            }
            catch (Exception ex)
            {
                TraceErr("OnInitOnBackgroundThread: Exception: {0}", ex);
                throw;
            }
            finally
            {
                // Errors from the timing trace are caught, so they cannot replace an exception
                // already propagating from the try block.
                try
                {
                    sw.Stop();
                    TracePerformance("Time cost to init wizard of {0} : {1} milliseconds", GetCommonObjectName(), sw.ElapsedMilliseconds);
                }
                catch (Exception ex)
                {
                    TraceErr("Failed to count timecost of {0} tasks : {1}", GetCommonObjectName(), ex.Message);
                }
            }        
        }
      
        /// <summary>
        /// The default does nothing; derived classes override it for slow setup that runs off the
        /// UI thread.
        /// </summary>
        protected virtual void OnInitOnBackgroundThread()
        {

        }

    }
}
