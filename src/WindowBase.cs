/*
 * Ties a window to a WindowBaseViewModel through its DataContext. It subscribes to the view
 * model's RequestClose and answers each request by setting DialogResult: false when the request is
 * canceled, true otherwise. On Loaded it checks that ShowWindow was used, hooks Closed, calls the
 * view model's WindowOpened and may hide the minimize and maximize buttons; on Closed it unhooks
 * itself and calls WindowClosed. ShowWindow is the intended entry point: it marks the call, runs
 * the progress window through IMessageDialog, and shows the window modally through the given
 * IDialogHost only if that step succeeds. Protected helpers compute the screen working area in
 * device-independent units and clamp a position so the window stays on screen.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.Services;
using Obrotro.Console.CommonControls.DialogHost;
using Unity;
using System.ComponentModel;
using System.Windows.Media;

namespace Obrotro.Console.CommonControls
{

    public class WindowBase : Window
    {
        private WindowBaseViewModel _currentWindowViewModel;
        /// <summary>
        /// Set only by ShowWindow and checked when the window loads.
        /// </summary>
        private bool _showWindowCalled;
        /// <summary>
        /// True by default; a derived class that sets it to false may be shown with Show or
        /// ShowDialog directly.
        /// </summary>
        private bool _needToUseShowWindow=true;
        protected bool NeedToUseShowWindow
        {
            get { return _needToUseShowWindow; }
            set { _needToUseShowWindow = value; }
        }
        public WindowBase()
        {
            DataContextChanged += WindowBaseDataContextChanged;
            Loaded += WindowBaseLoaded;
            // Hidden from the taskbar by default; CommonDialog overrides this from its view model.
            ShowInTaskbar = false;
        }

        public Boolean ShowMinimizeMaximizeButton { get; set; }

        private void WindowBaseLoaded(object sender, RoutedEventArgs e)
        {
            CheckShowedSafely();

            // Closed is hooked here rather than in the constructor, so WindowClosed is paired only
            // with windows that reached WindowOpened. If CheckShowedSafely throws, neither call
            // happens.
            Closed += WindowBaseClosed;

            if (_currentWindowViewModel != null)
            {
                // WindowOpened throws if this view model is already registered with the dialog
                // host stack.
                _currentWindowViewModel.WindowOpened(this);
            }

            if (!ShowMinimizeMaximizeButton)
            {
                HideMinimizeAndMaximizeButtons();
            }
        }

        private void WindowBaseClosed(object sender, EventArgs e)
        {
            // The handler removes itself so the view model is notified once per load.
            Closed -= WindowBaseClosed;
            if (_currentWindowViewModel != null)
            {
                _currentWindowViewModel.RequestClose -= ViewModelRequestClose;
                _currentWindowViewModel.WindowClosed();
            }
        }

        private void WindowBaseDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The previous view model is detached first, so replacing the DataContext stops the
            // old view model from closing this window.
            if (_currentWindowViewModel != null)
            {
                _currentWindowViewModel.RequestClose -= ViewModelRequestClose;
                _currentWindowViewModel = null;
            }
            if (DataContext != null)
            {
                var viewmodel = DataContext as WindowBaseViewModel;
                // A non-null DataContext of any other type throws; a null DataContext just leaves
                // the window without a view model.
                if (viewmodel == null)
                {
                    throw new InvalidOperationException(
                        "DataContext must be set to an object that inherits from WindowBaseViewModel");
                }
                viewmodel.RequestClose += ViewModelRequestClose;
                _currentWindowViewModel = viewmodel;
            }
        }

        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog; WPF throws
        /// InvalidOperationException if the window was not shown modally.
        /// </summary>
        private void ViewModelRequestClose(object sender, WindowCloseEventArgs e)
        {
            if (e.Canceled)
            {
                DialogResult = false;
            }
            else
            {
                DialogResult = true;
            }
        }

        private void HideMinimizeAndMaximizeButtons()
        {
            NativeWindow window = NativeWindow.GetWindowFromWpf(this);
            window.MinimizeBox = false;
            window.MaximizeBox = false;
            window.SysMenu = false;
        }

        private void CheckShowedSafely()
        {
            // Throws during Loaded for a window opened without ShowWindow while
            // NeedToUseShowWindow is still true.
            if (NeedToUseShowWindow && !_showWindowCalled)
            {
                throw new InvalidOperationException("ShowWindow must be used to show PageContainerWindows");
            }
        }

        /// <summary>
        /// Returns a Top that keeps the window inside the screen vertically. Example: screen 0 to
        /// 1000, Top 900 and Height 300 give a bottom of 1200, so the result is 900 - 200 = 700.
        /// For a window taller than the screen, Math.Max pins it to screen.Top so the title bar
        /// stays visible.
        /// </summary>
        protected double GetPositionToStayInScreenVertical(Rect screen)
        {
            var windowDimensions = new { Top = Top, Bottom = Top + Height };
            if (Top < screen.Top)
            {
                return screen.Top;
            }
            else if (windowDimensions.Bottom > screen.Bottom)
            {
                return Math.Max(windowDimensions.Top - (windowDimensions.Bottom - screen.Bottom), screen.Top);
            }
            else
            {
                return Top;
            }
        }

        /// <summary>
        /// Horizontal counterpart. Example: screen 0 to 1920, Left 1800 and Width 400 give a right
        /// edge of 2200, so the result is 1800 - 280 = 1520.
        /// </summary>
        protected double GetPositionToStayInScreenHorizontal(Rect screen)
        {
            var windowDimensions = new { Right = Left + Width, Left = Left};
            if (windowDimensions.Left < screen.Left)
            {
                return screen.Left;
            }
            else if (windowDimensions.Right > screen.Right)
            {
                return Math.Max(windowDimensions.Left - (windowDimensions.Right - screen.Right), screen.Left);
            }
            else
            {
                return Left;
            }
        }

        protected Rect GetAvailableScreenArea()
        {
            return GetAvailableScreenArea(0,0);
        }

        /// <summary>
        /// Shrinks the working area by the border sizes, splitting each border evenly on both
        /// sides. Example: area (0,0,1920,1080) with borders 20 and 10 gives (10,5,1900,1070).
        /// </summary>
        protected Rect GetAvailableScreenArea(double borderWidth, double borderHeight)
        {
            Rect screenArea = GetScreenWorkingArea();

            // Infinite sizes come from GetScreenWorkingArea when there is no presentation source,
            // and borders larger than the area also fall back. With the unbounded rect, the clamp
            // helpers' comparisons all fail, so they return the current position.
            if (double.IsInfinity(screenArea.Width) || double.IsInfinity(screenArea.Height) || screenArea.Width-borderWidth < 0 || screenArea.Height-borderHeight < 0)
            {
                //We're on multimonitor nirvana where the multiple monitors have been put into agreement but the primary monitor has no variable info
                //so we'll just set the area to an area as large as the area can get.            
                return new Rect(Double.NegativeInfinity, Double.NegativeInfinity, Double.PositiveInfinity, Double.PositiveInfinity);
            }
            else
            {
                return new Rect(screenArea.Left + borderWidth / 2, screenArea.Top + borderHeight / 2, screenArea.Width - borderWidth, screenArea.Height - borderHeight);
            }
        }

        private Rect GetScreenWorkingArea()
        {
            var parentWindowHandle = new WindowInteropHelper(this).Handle;
            // WorkingArea is the chosen monitor's area without the taskbar, measured in device
            // pixels.
            var screenArea = Screen.FromHandle(parentWindowHandle).WorkingArea;
            var screenAreaWPF = new Rect(screenArea.Left, screenArea.Top, screenArea.Width, screenArea.Height);

            var source = PresentationSource.FromVisual(this);
            // Before the window has a presentation source there is no device transform, so an
            // unbounded area is returned instead.
            if (source == null || source.CompositionTarget == null)
            {
                return new Rect(Double.NegativeInfinity, Double.NegativeInfinity, Double.PositiveInfinity, Double.PositiveInfinity);
            }

            // TransformFromDevice converts pixels to WPF units. Example: at 150% scaling a
            // 1920x1040 pixel area becomes 1280x693.33.
            var matrix = source.CompositionTarget.TransformFromDevice;
            return new Rect(matrix.Transform(screenAreaWPF.TopLeft), matrix.Transform(new Vector(screenAreaWPF.Width, screenAreaWPF.Height)));
        }


        /// <summary>
        /// Returns true only when the progress step succeeds and the dialog host reports true.
        /// Throws for a null host or a DataContext that is not a WindowBaseViewModel.
        /// </summary>
        public bool ShowWindow(IDialogHost dialogHost)
        {
            if (dialogHost == null) throw new ArgumentNullException("dialogHost");
            var viewModel = DataContext as WindowBaseViewModel;
            if (viewModel == null) throw new InvalidOperationException("WindowBase must have a DataContext which inherits from WindowBaseViewModel");
            viewModel.TraceMsg("Window: {0} shown", GetType());

            // Set before showing so the check in the Loaded handler passes.
            _showWindowCalled = true;
            bool result = false;

            var messageDialogService = viewModel.Container.Resolve<IMessageDialog>();
            // The view model's InitOnBackgroundThread is passed as a delegate; if
            // ShowProgressWindow returns false, the window is never shown and the result stays
            // false.
            if (messageDialogService.ShowProgressWindow(dialogHost, viewModel.InitOnBackgroundThread))
            {
                result = dialogHost.ShowDialog(this);
            }

            viewModel.TraceMsg("Window: {0} closed with result, {1}", GetType(), result);

            return result;
        }

    }
}
