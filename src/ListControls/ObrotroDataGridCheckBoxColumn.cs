/*
 * Check-box column that, each time a cell element is generated, applies display and editing styles
 * found by resource key, then binds the element's IsChecked to the column's Binding through
 * DataGridHelper.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.ListControls
{
    public class ObrotroDataGridCheckBoxColumn : DataGridCheckBoxColumn
    {
        /// <summary>
        /// Static, so cached once for every instance, and looked up from whichever cell asks first;
        /// later cells reuse that Style even if their resource scope differs.
        /// </summary>
        private static Style _defaultCheckBoxStyle;
        private static Style _defaultEditingCheckBoxStyle;

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            ElementStyle = GetDefaultCheckBoxStyle(cell);
            EditingElementStyle = GetDefaultEditingCheckBoxStyle(cell);
            var result = base.GenerateElement(cell, dataItem);
            DataGridHelper.ApplyBinding(result, ToggleButton.IsCheckedProperty, this.Binding);
            return result;
        }

        private static Style GetDefaultCheckBoxStyle(FrameworkElement element)
        {
            if (_defaultCheckBoxStyle == null)
            {
                // FindResource throws if the key is not in scope, while a resource that is not a
                // Style becomes null here and is looked up again on the next call.
                _defaultCheckBoxStyle = element.FindResource("ObrotroDataGridCheckBoxColumnDefaultStyle") as Style;
            }
            return _defaultCheckBoxStyle;
        }

        private static Style GetDefaultEditingCheckBoxStyle(FrameworkElement element)
        {
            if (_defaultEditingCheckBoxStyle == null)
            {
                _defaultEditingCheckBoxStyle = element.FindResource("ObrotroDataGridCheckBoxColumnEditingStyle") as Style;
            }
            return _defaultEditingCheckBoxStyle;
        }
    }
}
