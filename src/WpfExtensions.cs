/*
 * Extension helpers for walking the WPF element tree. SafeGetParent and SafeGetChildrenCount
 * accept 2D and 3D visuals, and SafeGetParent also accepts content elements; both return null or
 * zero for anything else, and the search helpers build on them. Other helpers bind dependency
 * properties to a source unless a higher-precedence value exists, find the nearest Unity container
 * held by a DataContext up the tree, and find a cell's column index inside a GridView row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Obrotro.Console.Common;
using Unity;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Set of useful WPF extensions.
    /// </summary>
    public static class WpfExtensions
    {
        /// <summary>
        /// Returns null for a null reference, for an element with no parent, and for
        /// DependencyObjects that are neither visuals nor content elements.
        /// </summary>
        public static DependencyObject SafeGetParent(this DependencyObject reference)
        {
            if (reference == null)
                return null;
            //Note: VisualTreeHelper is not closed over Visual3D so we need to have both checks
            if ((reference is Visual) || (reference is Visual3D))
                return VisualTreeHelper.GetParent(reference);
            //Visual doesn't recognize Glyphs and others so we need to support them as well.
            FrameworkContentElement element = reference as FrameworkContentElement;
            // Content elements are not in the visual tree, so their logical Parent is used
            // instead.
            if (element != null)
                return element.Parent;

            return null;
        }

        public static int SafeGetChildrenCount(this DependencyObject reference)
        {
            if (reference == null)
                return 0;
            //Note: VisualTreeHelper is not closed over Visual3D so we need to have both checks
            if ((reference is Visual) || (reference is Visual3D))
                return VisualTreeHelper.GetChildrenCount(reference);

            return 0;
        }

        /// <summary>
        /// Depth-first, pre-order search that never tests dpObj itself; the first match wins.
        /// Example: root with children A (which has child A1) and B is checked in the order A, A1,
        /// B. Returns null when nothing matches.
        /// </summary>
        public static DependencyObject FindVisualChild(this DependencyObject dpObj, Predicate<DependencyObject> condition)
        {
            int count = dpObj.SafeGetChildrenCount();
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(dpObj, i);
                //the predicate returns true then we return the child
                if (condition(child))
                {
                    return child;
                }

                DependencyObject foundChild = child.FindVisualChild(condition);

                //Get the child of the child and if not null we return it
                if (foundChild != null)
                {
                    return foundChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts at the parent, not dpObj itself. When the top of the tree is passed, the
        /// condition is called once with null, so predicates must handle null.
        /// </summary>
        public static DependencyObject FindVisualParent(this DependencyObject dpObj, Predicate<DependencyObject> condition)
        {
            while (dpObj != null)
            {
                dpObj = dpObj.SafeGetParent();
                if (condition(dpObj))
                    return dpObj;
            }
            return null;
        }

        /// <summary>
        /// The cast cannot fail, because the predicate accepts only T, and null passes through as
        /// null.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject dpObj) where T : DependencyObject
        {
            return (T)dpObj.FindVisualParent(x => x is T);
        }

        public static T FindVisualChild<T>(this DependencyObject dpObj) where T : DependencyObject
        {
            return (T)dpObj.FindVisualChild(x => x is T);
        }

        /// <summary>
        /// Binds each property to the path "(Owner.Name)" on source; for example TextBlock.FontSize
        /// gives "(TextBlock.FontSize)". A property is skipped if it already has a binding or a
        /// value from an unaccepted source, such as a local value.
        /// </summary>
        public static void AddPropertyForwarders(this FrameworkElement frameworkElement, object source, IEnumerable<DependencyProperty> props)
        {
            foreach (DependencyProperty dependencyProperty in props)
            {
                if (AcceptableSourceToOverwrite(DependencyPropertyHelper.GetValueSource(frameworkElement, dependencyProperty).BaseValueSource) && 
                    frameworkElement.GetBindingExpression(dependencyProperty) == null)
                {
                    var forwardingBinding =  
                        new Binding(string.Format(System.Globalization.CultureInfo.InvariantCulture,"({0}.{1})", dependencyProperty.OwnerType.Name, dependencyProperty.Name))
                        { Source = source };
                    frameworkElement.SetBinding(dependencyProperty, forwardingBinding);
                }
            }
        }

        /// <summary>
        /// Tests the element itself first, then its ancestors, and returns the container of the
        /// first FrameworkElement whose DataContext implements IUsesUnityContainer. Returns null if
        /// none is found.
        /// </summary>
        public static IUnityContainer FindUnityContainer(this DependencyObject dependencyObject)
        {
            while (dependencyObject != null)
            {
                FrameworkElement element = dependencyObject as FrameworkElement;
                if (element != null &&  element.DataContext is IUsesUnityContainer)
                    return ((IUsesUnityContainer) element.DataContext).Container;
                dependencyObject = dependencyObject.SafeGetParent();
            }
            return null;
        }

        /// <summary>
        /// Climbs to the enclosing GridViewRowPresenter, keeping the last element below it as the
        /// cell, and returns that cell's position among the presenter's visual children. Returns -1
        /// when there is no presenter or the cell is not found.
        /// </summary>
        public static int GetColumnIndexInListView(this DependencyObject itemInListView)
        {
            DependencyObject rowPresenterChild = itemInListView;
            DependencyObject parent = rowPresenterChild.SafeGetParent();
            while (parent != null && !(parent is GridViewRowPresenter))
            {
                rowPresenterChild = parent;
                parent = parent.SafeGetParent();
            }
            if (parent == null)
                return -1;
            int count = parent.SafeGetChildrenCount();
            for (int i = 0; i < count; i++)
            {
                if (VisualTreeHelper.GetChild(parent, i) == rowPresenterChild)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Only default, inherited and style-derived values may be replaced; local values, template
        /// values and all other sources block forwarding.
        /// </summary>
        static bool AcceptableSourceToOverwrite(BaseValueSource source)
        {
            return (source == BaseValueSource.Default ||
                    source == BaseValueSource.Inherited ||
                    source == BaseValueSource.DefaultStyle ||
                    source == BaseValueSource.DefaultStyleTrigger ||
                    source == BaseValueSource.Style ||
                    source == BaseValueSource.StyleTrigger);
        }

    }
}
