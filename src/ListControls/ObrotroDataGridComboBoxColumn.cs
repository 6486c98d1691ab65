namespace Obrotro.Console.CommonControls.ListControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;


    /// <summary>
    /// A Obrotro custom implementation of the DataGridComboBoxColumn.
    /// This class uses the ObrotroTextBlock as the default element
    /// </summary>
    public class ObrotroDataGridComboBoxColumn : System.Windows.Controls.DataGridComboBoxColumn
    {
        /// <summary>
        /// Replaces the inherited default element style with an empty style targeting
        /// ObrotroTextBlock, so a column whose style was never set still has a style of the
        /// correct target type.
        /// </summary>
        static ObrotroDataGridComboBoxColumn()
        {
            ElementStyleProperty.OverrideMetadata(typeof(ObrotroDataGridComboBoxColumn), new FrameworkPropertyMetadata(new Style(typeof(Text.ObrotroTextBlock))));
        }


        protected override FrameworkElement GenerateElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            // Only a column whose ElementStyle is still the metadata default picks up the themed
            // style from the cell's resources; a style set by the user is kept. Once assigned, the
            // property is no longer default, so the lookup runs once per column.
            if (DataGridHelper.IsDefaultValue(this, ElementStyleProperty))
            {
                ElementStyle = cell.FindResource(typeof(Text.ObrotroTextBlock)) as Style;
            }

            Text.ObrotroTextBlock element = new Text.ObrotroTextBlock() { Style = ElementStyle };
            // The text block's DataContext is the selected item, so the DisplayMemberPath binding
            // below resolves against that item rather than the row.
            DataGridHelper.ApplyBinding(element, FrameworkElement.DataContextProperty, SelectedItemBinding);
            DataGridHelper.ApplyBinding(element, TextBlock.TextProperty, new Binding(DisplayMemberPath));
            return element;
        }

        protected override FrameworkElement GenerateEditingElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            if (DataGridHelper.IsDefaultValue(this, EditingElementStyleProperty))
            {
                EditingElementStyle = cell.FindResource(typeof(ComboBox)) as Style;
            }

            FrameworkElement editingElement = base.GenerateEditingElement(cell, dataItem);
            // The base editor does not take the column's ItemsSource binding, so it is copied onto
            // the combo box; without it the editor opens with no choices.
            DataGridHelper.CopyDependencyPropertyBinding(this, editingElement, ItemsSourceProperty, ItemsControl.ItemsSourceProperty);

            return editingElement;
        }
    }
}
