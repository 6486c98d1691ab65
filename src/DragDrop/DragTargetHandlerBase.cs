/*
 * Turns one ItemsControl into a drop target. Attach forces AllowDrop on and hooks the tunnelling
 * drag events, and Detach undoes both. On each drag-over, the handler finds the item container
 * under the pointer and works out whether the pointer is near its leading edge, its trailing edge,
 * or over it. It then asks the subclass's OnCanDrop and highlights that container with the
 * returned effect. A drop asks OnCanDrop again and calls OnPerformDrop only if it allows the drop.
 * Clearing the highlight after a leave is deferred by one dispatcher cycle, so a new target can
 * take the highlight first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Unity;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// Defines the Base DragTargetHandler for handling the drop action during a drag operation.
    /// </summary>
    public abstract class DragTargetHandlerBase : ViewModelBase, IDragTarget
    {
        // when the mouse leaves a target object it generates a leave event then after a while 
        // triggers the event for the new target (if needed)
        // this means that the highlighting applied to the previous target is
        // removed after the new one gets processed - so the user sees a glitch.
        // To get round this we detect the leave event then on the next dispatcher cycle we 
        // clear the highlight IF no one has done a drag over whilst we were waiting..
        private bool _leaveHappening;

        /// <summary>
        /// Container reported by the latest leave event. It can be null, which is why the deferred
        /// clear checks it before use.
        /// </summary>
        private FrameworkElement _leavingObject;

        /// <summary>
        /// The one container whose drag operation value is currently set. HighlightItem resets the
        /// previous one before marking another, so at most one item is highlighted.
        /// </summary>
        private FrameworkElement _lastHighlighted;

        /// <summary>
        /// AllowDrop as it was before Attach forced it to true, restored by Detach.
        /// </summary>
        private bool _oldAllowDrop;

        /// <summary>
        /// Only one element at a time: a second Attach throws until Detach has been called for this
        /// one.
        /// </summary>
        private FrameworkElement _attachedTo;

        protected DragTargetHandlerBase(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Called on every drag-over and again at drop. The view model is the container's
        /// DataContext; both it and the location are null when no item container is under the
        /// pointer. Returning None refuses the drop.
        /// </summary>
        protected abstract DragDropEffects OnCanDrop(DragEventArgs e, object targetViewModel, DropTargetLocation? location);

        /// <summary>
        /// Runs only when OnCanDrop at drop time returned something other than None. Its result
        /// becomes the effect reported back to the drag source.
        /// </summary>
        protected abstract DragDropEffects OnPerformDrop(DragEventArgs e, object targetViewModel, DropTargetLocation? location);

        void IDragTarget.Attach(FrameworkElement frameworkElement)
        {
            // Throws unless called on the thread that owns this handler's dispatcher, since the
            // element and its events belong to that thread.
            Dispatcher.VerifyAccess();
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }
            if (!(frameworkElement is ItemsControl))
            {
                throw new InvalidOperationException("DragSourceHandlerBase only supports ItemsControls");
            }
            if (_attachedTo != null)
            {
                throw new InvalidOperationException("Already attached");
            }
            _attachedTo = frameworkElement;
            // The old value is saved before forcing true so Detach can restore it. WPF raises no
            // drag events on an element whose AllowDrop is false.
            _oldAllowDrop = frameworkElement.AllowDrop;
            frameworkElement.AllowDrop = true;
            // Preview (tunnelling) events reach this element before its item containers, so the
            // handler sees every drag over any item.
            frameworkElement.PreviewDragEnter += PreviewDragEnter;
            frameworkElement.PreviewDragLeave += PreviewDragLeave;
            frameworkElement.PreviewDragOver += PreviewDragOver;
            frameworkElement.PreviewDrop += PreviewDrop;
        }

        void IDragTarget.Detach(FrameworkElement frameworkElement)
        {
            Dispatcher.VerifyAccess();
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }
            // Detaching an element other than the attached one throws instead of being ignored.
            if (frameworkElement != _attachedTo)
            {
                throw new InvalidOperationException("Attempt to detach from a FrameWork element that is not attached to");
            }
            _attachedTo = null;
            frameworkElement.AllowDrop = _oldAllowDrop;
            frameworkElement.PreviewDragEnter -= PreviewDragEnter;
            frameworkElement.PreviewDragLeave -= PreviewDragLeave;
            frameworkElement.PreviewDragOver -= PreviewDragOver;
            frameworkElement.PreviewDrop -= PreviewDrop;
        }

        private void PreviewDragEnter(object sender, DragEventArgs e)
        {
            // A drag enter does nothing except cancel a pending leave for this same container. The
            // queued clear then finds no leave happening, and the highlight stays.
            var container = DragDropHelper.GetContainerFromElement((DependencyObject)e.OriginalSource);
            if (_leaveHappening)
            {
                if (_leavingObject == container)
                {
                    _leaveHappening = false;
                    _leavingObject = null;
                }
            }
        }

        private void PreviewDragLeave(object sender, DragEventArgs e)
        {
            var container = DragDropHelper.GetContainerFromElement((DependencyObject)e.OriginalSource);
            // Instead of clearing now, the leave is recorded and the clear is queued. Example:
            // when moving from item A to item B, if a drag-over on B runs before the queued
            // action, B takes the highlight, and ClearHighlight(A) then finds A no longer
            // highlighted and does nothing.
            _leaveHappening = true;
            _leavingObject = container;
            Dispatcher.BeginInvoke(new Action(() =>
                                                  {
                                                      // Rechecked because a drag enter on the same
                                                      // container may have cancelled the leave while the
                                                      // action waited.
                                                      if (_leaveHappening)
                                                      {
                                                          if (_leavingObject != null)
                                                          {
                                                              ClearHighlight(_leavingObject);
                                                          }
                                                          _leaveHappening = false;
                                                          _leavingObject = null;
                                                      }
                                                  }));
        }

        private void PreviewDragOver(object sender, DragEventArgs e)
        {
            var container = DragDropHelper.GetContainerFromElement((DependencyObject)e.OriginalSource);
            // Location stays null over parts of the control that are not inside an item container,
            // such as empty space below the last item.
            var relativePosition = container != null ? GetRelativePosition(e, container) : (DropTargetLocation?)null;
            var viewModel = container?.DataContext;
            // Starts at None so an exception from OnCanDrop or HighlightItem leaves the drag
            // showing no allowed effect.
            var res = DragDropEffects.None;
            try
            {
                res = OnCanDrop(e, viewModel, relativePosition);
                // The container is marked even when the result is None. A null container only
                // removes the previous highlight.
                HighlightItem(container, res);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex);
            }
            finally
            {
                // Set in finally so every drag-over reports an effect and is marked handled, even
                // after an error.
                e.Effects = res;
                e.Handled = true;
            }
        }

        private void PreviewDrop(object sender, DragEventArgs e)
        {
            var container = DragDropHelper.GetContainerFromElement((DependencyObject)e.OriginalSource);
            var relativePosition = container != null ? GetRelativePosition(e, container) : (DropTargetLocation?)null;
            var viewModel = container?.DataContext;
            var res = DragDropEffects.None;
            try
            {
                // clear any drag and drop highlighting
                if (container != null)
                {
                    // Resets the drop container's highlight before the drop is carried out.
                    DragDropHelper.SetCurrentDragOperation(container, DragDropEffects.None);
                }
                // Asked again with the final position, so no drop is performed at a spot where it
                // was refused. In that case res stays None.
                if (OnCanDrop(e, viewModel, relativePosition) != DragDropEffects.None)
                {
                    res = OnPerformDrop(e, viewModel, relativePosition);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex);
            }
            finally
            {
                e.Effects = res;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Uses the parent panel's orientation and a 3-unit band at each edge. Example: in a
        /// vertical panel with an item 20 high, Y below 3 gives NearPrevious, Y of 17 or more gives
        /// NearNext, and anything between gives OverItem.
        /// </summary>
        private static DropTargetLocation GetRelativePosition(DragEventArgs e, FrameworkElement container)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            if (container == null)
                throw new ArgumentNullException("container");
            const int EdgeSize = 3;
            var parentContainer = VisualTreeHelper.GetParent(container);
            DropTargetLocation dropTargetLocation;
            var stackPanel = parentContainer as StackPanel;
            var virtualizingStackPanel = parentContainer as VirtualizingStackPanel;
            if (stackPanel != null || virtualizingStackPanel != null)
            {
                var orientation = stackPanel != null ? stackPanel.Orientation : virtualizingStackPanel.Orientation;
                var mousePos = e.GetPosition(container);
                // A horizontal panel applies the same bands to X and ActualWidth.
                if (orientation == Orientation.Vertical)
                {
                    // NearPrevious is tested first, so it wins when the bands overlap on a very
                    // small item. Example: with a height of 4, Y = 2 gives NearPrevious, while Y =
                    // 3.5 passes the 4 - 3 = 1 test and gives NearNext.
                    if (mousePos.Y < EdgeSize)
                    {
                        dropTargetLocation = DropTargetLocation.NearPrevious;
                    }
                    else
                        if (mousePos.Y >= container.ActualHeight - EdgeSize)
                        {
                            dropTargetLocation = DropTargetLocation.NearNext;
                        }
                        else
                        {
                            dropTargetLocation = DropTargetLocation.OverItem;
                        }
                }
                else
                {
                    if (mousePos.X < EdgeSize)
                    {
                        dropTargetLocation = DropTargetLocation.NearPrevious;
                    }
                    else
                        if (mousePos.X >= container.ActualWidth - EdgeSize)
                        {
                            dropTargetLocation = DropTargetLocation.NearNext;
                        }
                        else
                        {
                            dropTargetLocation = DropTargetLocation.OverItem;
                        }
                }
            }
            else
            {
                // Item containers whose parent is not a StackPanel or VirtualizingStackPanel are
                // always treated as being dropped over.
                dropTargetLocation = DropTargetLocation.OverItem;
            }
            return dropTargetLocation;
        }

        /// <summary>
        /// Moves the highlight: the previous container is reset to None when it differs, then the
        /// new one is marked with the effect OnCanDrop returned.
        /// </summary>
        private void HighlightItem(FrameworkElement container, DragDropEffects dropType)
        {
            if (_lastHighlighted != null && _lastHighlighted != container)
            {
                DragDropHelper.SetCurrentDragOperation(_lastHighlighted, DragDropEffects.None);
                _lastHighlighted = null;
            }
            if (container != null)
            {
                DragDropHelper.SetCurrentDragOperation(container, dropType);
                _lastHighlighted = container;
            }
        }

        /// <summary>
        /// Clears the highlight only when the given item still holds it, so a stale deferred leave
        /// cannot remove a newer target's highlight.
        /// </summary>
        private void ClearHighlight(FrameworkElement itemToClear)
        {
            if (itemToClear == _lastHighlighted)
            {
                DragDropHelper.SetCurrentDragOperation(_lastHighlighted, DragDropEffects.None);
                _lastHighlighted = null;
            }
        }
    }
}
