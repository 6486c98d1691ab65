using System.Windows;
using System.Windows.Data;

namespace Obrotro.Console.CommonControls.ListControls
{
    public static class DataGridHelper
    {
        /// <summary>
        /// The binding for sourceDependencyProperty object is copied over to the target object's dependency property.
        /// </summary>
        internal static void CopyDependencyPropertyBinding(DependencyObject source, FrameworkElement target, DependencyProperty sourceDependencyProperty, DependencyProperty targetDependencyProperty)
        {
            // GetBinding returns null when the source property has no Binding, including when it
            // is set by a MultiBinding or PriorityBinding.
            Binding sourceBinding = BindingOperations.GetBinding(source, sourceDependencyProperty);
            // The same Binding instance is shared, so target and source then both resolve it
            // against their own DataContext. Without one, only a binding on the target is cleared.
            ApplyBinding(target, targetDependencyProperty, sourceBinding);
        }

        /// <summary>
        /// Syncs the target property to have the same value as the source property
        /// </summary>
        /// <param name="source">Source DependencyObject </param>
        /// <param name="target">Target DependencyObject</param>
        /// <param name="sourceProperty">Source DependencyProperty</param>
        /// <param name="targetProperty">Target DependencyProperty</param>
        internal static void SyncProperties(DependencyObject source, DependencyObject target, DependencyProperty sourceProperty, DependencyProperty targetProperty)
        {
            // Only the base value source is checked, so a value from a style, template or local
            // set counts as non-default and is copied.
            if (IsDefaultValue(source, sourceProperty))
            {
                // Clearing rather than copying the default lets the target fall back to its own
                // default, style or inherited value.
                target.ClearValue(targetProperty);
            }
            else
            {
                // This copies the current effective value once; later changes on the source are
                // not followed.
                target.SetValue(targetProperty, source.GetValue(sourceProperty));
            }
        }

        /// <summary>
        /// Applies a binding to a target dependency property, or clears the binding if none is given
        /// </summary>
        /// <param name="target">The element has to be synced with the source</param>
        /// <param name="property">The property</param>
        /// <param name="binding">The binding needed to be applied</param>
        internal static void ApplyBinding(DependencyObject target, DependencyProperty property, BindingBase binding)
        {
            if (null != binding)
            {
                BindingOperations.SetBinding(target, property, binding);
                return;
            }

            // A null binding removes any existing binding instead of leaving a stale one on the
            // target.
            BindingOperations.ClearBinding(target, property);
        }

        /// <summary>
        /// Checks if a given dependency property is set with base value
        /// </summary>
        /// <param name="d">The object on which property is set</param>
        /// <param name="dp">the DependencyProperty</param>
        /// <returns>if the property is of base value</returns>
        internal static bool IsDefaultValue(DependencyObject d, DependencyProperty dp)
        {           
            // Uses the base value source, so animations and coercion on top do not affect the
            // result.
            return (DependencyPropertyHelper.GetValueSource(d, dp).BaseValueSource == BaseValueSource.Default);
        }
    }
}
