using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Unity;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// Defines a Base DragSourceHandler for handling drag operations of a particular UI Element.
    /// </summary>
    public abstract class DragSourceHandlerBase : ViewModelBase, IDragSource
    {
        /// <summary>
        /// Win32 index of the extended window style, used with GetWindowLong and SetWindowLong.
        /// </summary>
        private const int GwlExStyle = -20;

        /// <summary>
        /// Win32 WS_EX_TRANSPARENT extended style. With a layered window it lets mouse input pass
        /// through to windows beneath.
        /// </summary>
        private const int WsExTransparent = 0x20;

        // used to work out when we should initiate a drag operation (can't do it on the first move
        // so need to work out when we have had enough movement and only then start one)
        private Point? _lastClickPoint;

        /// <summary>
        /// Set on mouse down over an item. Cleared on button up, on a move with the button
        /// released, and after every drag.
        /// </summary>
        private DragData _dragData;

        private Window _dragWindow;

        // an element is only allowed to have 1 drag source - the last one that
        // attached wins
        private FrameworkElement _currentDragSource;

        /// <summary>
        /// Constructs an instance of the DragSourceHandlerBase that handles drag operations initiated from a particular framework element.
        /// </summary>
        /// <param name="container"><see cref="IUnityContainer"/> which provides the dependency injection container for Console ViewModel. </param>
        protected DragSourceHandlerBase(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// OnDragComplete is called when a drag operation has been finished.
        /// </summary>
        protected virtual void OnDragComplete(DragDropEffects result)
        {
        }

        /// <summary>
        /// GetDataToDrag retrieves the data that needs to be dragged based on the selected element.
        /// </summary>
        /// <param name="uiControl">The framework element whose corresponding view data will be dragged.</param>
        protected abstract DragData GetDataToDrag(FrameworkElement uiControl);

        /// <summary>
        /// UI thread only. Attaching to a new element silently detaches the previous one.
        /// </summary>
        void IDragSource.Attach(FrameworkElement frameworkElement)
        {
            Dispatcher.VerifyAccess();
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }
            if (!(frameworkElement is ItemsControl))
            {
                throw new InvalidOperationException("DragSourceHandlerBase only supports ItemsControls");
            }
            if (_currentDragSource != null)
            {
                ((IDragSource)this).Detach(_currentDragSource);
            }
            // Must be set before the handlers are hooked, so that a later Detach of this element
            // matches.
            _currentDragSource = frameworkElement;

            // for this to work the UI element should have their IsHitTestVisible property set to 'false'
            // so that all input events will go through to the underlying items ctrl
            frameworkElement.PreviewMouseLeftButtonDown += PreviewMouseLeftButtonDown;
            frameworkElement.PreviewMouseLeftButtonUp += PreviewMouseLeftButtonUp;
            frameworkElement.PreviewMouseMove += PreviewMouseMove;
            frameworkElement.QueryContinueDrag += QueryContinueDrag;
        }

        void IDragSource.Detach(FrameworkElement frameworkElement)
        {
            Dispatcher.VerifyAccess();
            // the detach may have been called because the item is going out of scope
            // or some other event (in which case we will have already been called from
            // the detach of some other assoc object)
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }
            // Detaching an element other than the current one is ignored rather than rejected.
            if (_currentDragSource != frameworkElement)
            {
                // not associated with us
                return;
            }
            _currentDragSource = null;
            frameworkElement.PreviewMouseLeftButtonDown -= PreviewMouseLeftButtonDown;
            frameworkElement.PreviewMouseLeftButtonUp -= PreviewMouseLeftButtonUp;
            frameworkElement.PreviewMouseMove -= PreviewMouseMove;
            frameworkElement.QueryContinueDrag -= QueryContinueDrag;
        }

        private void PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only if a mouse down over an item produced data.
            if (_dragData != null && _lastClickPoint.HasValue)
            {
                // be very careful about accessing the e.LeftButton property directly
                // it seems if you have other mouse buttons pressed (e.g. the right button)
                // when the left button is pressed the IsLeftButton property gets set to 
                // 'false' even though the left button state does say 'pressed'
                if (e.LeftButton == MouseButtonState.Released)
                {
                    _lastClickPoint = null;
                    _dragData = null;
                    return;
                }

                var element = (FrameworkElement)sender;
                var relativePosition = e.MouseDevice.GetPosition(element);
                var mousePos = element.PointToScreen(relativePosition);
                var differenceDistance = (_lastClickPoint.Value - mousePos);
                
                // The distance is measured in screen coordinates from the press point. If both
                // minimums were 4, a move of 3 right and 3 down would not start a drag, but 4 on
                // either axis would.
                if (Math.Abs(differenceDistance.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(differenceDistance.Y) >= SystemParameters.MinimumVerticalDragDistance)
                {
                    Exception ex = null;
                    try
                    {
                        if (_dragData.DragUI != null)
                        {
                            if (_dragWindow != null)
                            {
                                // Any preview window left over from a previous drag is closed
                                // before a new one is created.
                                CloseAndRemoveDragWindow();
                            }

                            _dragWindow = CreateDragWindow(_dragData.DragUI);
                            _dragWindow.Show();
                            // Positioned after Show so that ActualWidth and ActualHeight are
                            // measured; before layout both are 0.
                            SetWindowLocation();
                        }

                        // Blocks until the drop or cancel. During the drag, QueryContinueDrag
                        // keeps moving the preview window. The effects that the caller put in
                        // DragData are offered.
                        var effects = System.Windows.DragDrop.DoDragDrop(element, _dragData.Data, _dragData.DragEffects);
                        // The preview is closed before OnDragComplete runs, so it never lingers
                        // while the callback works.
                        CloseAndRemoveDragWindow();
                        try
                        {
                            OnDragComplete(effects);
                        }
                        catch (Exception ex2)
                        {
                            TraceErr("Error during OnDragComplete: {0}", ex2);
                            ex = ex2;
                        }
                    }
                    catch (Exception ex2)
                    {
                        TraceErr("Error during DoDragDrop: {0}", ex2);
                        ex = ex2;
                        try
                        {
                            OnDragComplete(DragDropEffects.None);
                        }
                        catch (Exception ex3)
                        {
                            TraceErr("Error during OnDragComplete: {0}", ex3);
                        }
                    }
                    finally
                    {
                        // Resetting state here stops further mouse moves from starting another
                        // drag before the next press. The error is shown only after the preview
                        // has closed.
                        _dragData = null;
                        _lastClickPoint = null;
                        CloseAndRemoveDragWindow();
                        if (ex != null)
                        {
                            ShowErrorMessage(ex);
                        }
                    }
                }
            }
        }

        private void CloseAndRemoveDragWindow()
        {
            if (_dragWindow != null)
            {
                // The dragWindow needs to be closed; otherewise sometimes the drag window will remain on 
                // the screen in half a second after we create the next drag window, making it look like
                // one drop window has very long delay in removing itself from the screen. e.g.:
                // we have three ShowFoldersDualListBoxes in host property page. If the mouse
                // goes from the 1st ShowFoldersDualListBox to the 3rd directly, the drag window in 1st box
                // will notbe removed from acreen until half second later. But if the mouse goes from 1st box
                // to second box, then go to the 3rd box, no residual drag window will be left.
                _dragWindow.Close();
                _dragWindow = null;
            }
        }

        private void PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button before the threshold is reached cancels the pending drag.
            _lastClickPoint = null;
            _dragData = null;
        }

        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = (FrameworkElement)sender;
            // A press that is not on an item container leaves the drag state untouched.
            var targetElement = DragDropHelper.GetContainerFromElement((DependencyObject)e.OriginalSource);
            if (targetElement != null)
            {
                var relativePosition = e.MouseDevice.GetPosition(element);
                _lastClickPoint = element.PointToScreen(relativePosition);
                try
                {

                    // A throwing GetDataToDrag is reported to the user and leaves no drag pending.
                    _dragData = GetDataToDrag(targetElement);
                
                }
                catch (Exception ex)
                {
                    TraceErr("Exception during GetDataToDrag: {0}", ex);
                    ShowErrorMessage(ex);
                    _dragData = null;
                }
                // Marking the press handled on an already selected item, with no modifier keys
                // held, keeps the item's own mouse-down handling from running, so the current
                // selection survives to start the drag. Presses inside toggle buttons are left
                // alone so those buttons still work.
                if (!IsToggleButton(e) && _dragData != null)
                {
                    if (Selector.GetIsSelected(targetElement))
                    {
                        if (Keyboard.Modifiers == ModifierKeys.None)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private static bool IsToggleButton(RoutedEventArgs e)
        {
            var dependencyObject = e.OriginalSource as DependencyObject;
            return dependencyObject != null && dependencyObject.FindVisualParent<ToggleButton>() != null;
        }

        private void QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // None of the three buttons is held, meaning the drop is happening. SetWindowLocation
            // below then does nothing, because the window is null.
            if ((e.KeyStates & (DragDropKeyStates.LeftMouseButton | DragDropKeyStates.RightMouseButton | DragDropKeyStates.MiddleMouseButton)) == DragDropKeyStates.None)
            {
                // mouse was released - ensure the drag window has gone
                CloseAndRemoveDragWindow();
            }
            SetWindowLocation();
        }

        private static Point GetMousePosOnScreen()
        {
            // Screen position taken from Windows Forms, which needs no WPF element to measure
            // against.
            var mousePos = System.Windows.Forms.Control.MousePosition;
            return new Point(mousePos.X, mousePos.Y);
        }

        private void SetWindowLocation()
        {
            if (_dragWindow != null && _dragData != null && _dragData.DragUI != null)
            {
                var dragUI = _dragData.DragUI;
                var dragWindowPos = GetMousePosOnScreen();
                // Left puts the window's left edge at the cursor, Right puts its right edge there,
                // and any other value centers it. For example, with a width of 120 and the cursor
                // at x 500: Left gives 500, Right 380, centered 440. Offset is added after both
                // axes.
                switch (dragUI.AnchorPoint & AnchorPoint.HMask)
                {
                    case AnchorPoint.Left:
                        {
                            break;
                        }
                    case AnchorPoint.Right:
                        {
                            dragWindowPos.X -= _dragWindow.ActualWidth;
                            break;
                        }
                    default:
                        {
                            dragWindowPos.X -= _dragWindow.ActualWidth / 2d;
                            break;
                        }
                }
                switch (dragUI.AnchorPoint & AnchorPoint.VMask)
                {
                    case AnchorPoint.Top:
                        {
                            break;
                        }
                    case AnchorPoint.Bottom:
                        {
                            dragWindowPos.Y -= _dragWindow.ActualHeight;
                            break;
                        }
                    default:
                        {
                            dragWindowPos.Y -= _dragWindow.ActualHeight / 2d;
                            break;
                        }
                }
                
                dragWindowPos += dragUI.Offset;
                
                _dragWindow.Left = dragWindowPos.X;
                _dragWindow.Top = dragWindowPos.Y;
            }
        }

        private static Window CreateDragWindow(DragUI dragUi)
        {
            // A borderless, topmost, transparent window that never takes hit tests, so it cannot
            // become its own drop target.
            var window = new Window
                             {
                                 Background = Brushes.Transparent,
                                 AllowsTransparency = true,
                                 IsHitTestVisible = false,
                                 Topmost = true,
                                 AllowDrop = false,
                                 WindowStyle = WindowStyle.None,
                                 WindowState = WindowState.Normal,
                                 Title = string.Empty,
                                 ShowInTaskbar = false
                             };
            Type viewType;
            // If a view is registered for the DragUIElement type, that view is created with the
            // element as its DataContext. Otherwise the element itself is shown as the content.
            AutoDataTemplateResourceDictionary.TryGetViewForViewModel(dragUi.DragUIElement.GetType(), out viewType);
            object content;
            if (viewType == null)
            {
                content = dragUi.DragUIElement;
            }
            else
            {
                window.DataContext = dragUi.DragUIElement;
                content = Activator.CreateInstance(viewType);
            }
            var cp = new ContentPresenter { Content = content };
            window.Content = cp;
            window.SizeToContent = SizeToContent.WidthAndHeight;
            // SourceInitialized is the first point at which the window handle exists, so the style
            // can be changed.
            window.SourceInitialized += (s, e) =>
            {
                var windowHandle = new System.Windows.Interop.WindowInteropHelper(window).Handle;
                var extendedStyle = NativeMethods.GetWindowLong(windowHandle, GwlExStyle);
                NativeMethods.SetWindowLong(windowHandle, GwlExStyle, extendedStyle | WsExTransparent);

                // Deferred until after the first layout, then fixed at the measured size so that
                // repositioning never triggers a resize.
                window.Dispatcher.BeginInvoke(new Action(() =>
                                                             {
                                                                 window.SizeToContent = SizeToContent.Manual;
                                                                 window.Width = cp.DesiredSize.Width;
                                                                 window.Height = cp.DesiredSize.Height;
                                                             }));
            };
            return window;
        }
    }
}
