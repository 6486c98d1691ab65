using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// Attached properties that attach drag sources and drop targets to items controls, and the
    /// drag operation over an item container that styles use to highlight the drop target.
    /// </summary>
    public static class DragDropHelper
    {
        /// <summary>
        /// Identifies the DragSource attached property: setting it attaches the handler to the
        /// element and detaches the previous one.
        /// </summary>
        public static readonly DependencyProperty DragSourceProperty =
            DependencyProperty.RegisterAttached("DragSource", typeof(IDragSource), typeof(DragDropHelper),
                new PropertyMetadata(null, OnDragSourceChanged));

        /// <summary>
        /// Identifies the DragTarget attached property: setting it attaches the handler to the
        /// element and detaches the previous one.
        /// </summary>
        public static readonly DependencyProperty DragTargetProperty =
            DependencyProperty.RegisterAttached("DragTarget", typeof(IDragTarget), typeof(DragDropHelper),
                new PropertyMetadata(null, OnDragTargetChanged));

        /// <summary>
        /// Identifies the CurrentDragOperation attached property: the effect that a drop on the item
        /// container would have, None when nothing is dragged over it.
        /// </summary>
        public static readonly DependencyProperty CurrentDragOperationProperty =
            DependencyProperty.RegisterAttached("CurrentDragOperation", typeof(DragDropEffects), typeof(DragDropHelper),
                new PropertyMetadata(DragDropEffects.None));

        public static IDragSource GetDragSource(DependencyObject obj)
        {
            return (IDragSource)obj.GetValue(DragSourceProperty);
        }

        public static void SetDragSource(DependencyObject obj, IDragSource value)
        {
            obj.SetValue(DragSourceProperty, value);
        }

        public static IDragTarget GetDragTarget(DependencyObject obj)
        {
            return (IDragTarget)obj.GetValue(DragTargetProperty);
        }

        public static void SetDragTarget(DependencyObject obj, IDragTarget value)
        {
            obj.SetValue(DragTargetProperty, value);
        }

        public static DragDropEffects GetCurrentDragOperation(DependencyObject obj)
        {
            return (DragDropEffects)obj.GetValue(CurrentDragOperationProperty);
        }

        public static void SetCurrentDragOperation(DependencyObject obj, DragDropEffects value)
        {
            obj.SetValue(CurrentDragOperationProperty, value);
        }

        /// <summary>
        /// Returns the item container that holds <paramref name="element"/> (or is it), or null
        /// when the element is not inside an item of an items control.
        /// </summary>
        public static FrameworkElement GetContainerFromElement(DependencyObject element)
        {
            for (var current = element; current != null; current = current.SafeGetParent())
            {
                if (current is FrameworkElement && ItemsControl.ItemsControlFromItemContainer(current) != null)
                {
                    return (FrameworkElement)current;
                }
            }

            return null;
        }

        private static void OnDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)d;
            var oldSource = e.OldValue as IDragSource;
            if (oldSource != null)
            {
                oldSource.Detach(element);
            }

            var newSource = e.NewValue as IDragSource;
            if (newSource != null)
            {
                newSource.Attach(element);
            }
        }

        private static void OnDragTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)d;
            var oldTarget = e.OldValue as IDragTarget;
            if (oldTarget != null)
            {
                oldTarget.Detach(element);
            }

            var newTarget = e.NewValue as IDragTarget;
            if (newTarget != null)
            {
                newTarget.Attach(element);
            }
        }
    }
}
