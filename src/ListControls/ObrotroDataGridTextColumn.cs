namespace Obrotro.Console.CommonControls.ListControls
{
    using System.Windows;
    using System.Windows.Documents;


    public class ObrotroDataGridTextColumn : System.Windows.Controls.DataGridTextColumn
    {
        /// <summary>
        /// Cached per column instance after the first lookup, so later cells skip the resource
        /// search.
        /// </summary>
        private Style DefaultTextBlockStyle { get; set; }


        protected override FrameworkElement GenerateElement(
            System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            // A user-set ElementStyle is kept; only the default value is replaced by the themed
            // style.
            if (DataGridHelper.IsDefaultValue(this, ElementStyleProperty))
            {
                ElementStyle = GetDefaultTextBlockStyle(cell);
            }

            Text.ObrotroTextBlock element = new Text.ObrotroTextBlock() { Style = ElementStyle };
            // Font and foreground settings on the column are copied to the element, because the
            // custom element does not get them from the base implementation.
            SyncProperties(this, element);
            DataGridHelper.ApplyBinding(element, System.Windows.Controls.TextBlock.TextProperty, Binding);

            return element;
        }

        protected override FrameworkElement GenerateEditingElement(
            System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            if (DataGridHelper.IsDefaultValue(this, EditingElementStyleProperty))
            {
                // The editor style is looked up by the TextBox type key in the cell's resources
                // and is used only while the column still has the default EditingElementStyle.
                EditingElementStyle = cell.FindResource(typeof(System.Windows.Controls.TextBox)) as Style;
            }

            return base.GenerateEditingElement(cell, dataItem);
        }


        /// <summary>
        /// Retrieve the default style for Obrotro text blocks from the resources of a given UI element
        /// </summary>
        /// <param name="element">A UI element whose resources probably contains the default style</param>
        /// <returns>The default style for Obrotro text blocks, null if no style has been found</returns>
        private Style GetDefaultTextBlockStyle(FrameworkElement element)
        {
            if (DefaultTextBlockStyle == null)
            {
                // FindResource throws when the key cannot be resolved, so the resource must be
                // reachable from the first cell that is generated.
                DefaultTextBlockStyle = element.FindResource(
                        "ObrotroDataGridTextColumnDefaultStyle") as
                        Style;
            }

            return DefaultTextBlockStyle;
        }

        /// <summary>
        /// Synchronize some properties between the DataGridTextColumn and the generated
        /// FrameworkElement
        /// </summary>
        /// <param name="source">The DataGridTextColumn</param>
        /// <param name="target">The generated FrameworkElement</param>
        private static void SyncProperties(DependencyObject source, DependencyObject target)
        {
            // Each call pairs a column property with the matching text element property, in the
            // form source, target, source property, target property.
            DataGridHelper.SyncProperties(source, target,
                System.Windows.Controls.DataGridTextColumn.FontFamilyProperty,
                TextElement.FontFamilyProperty);
            DataGridHelper.SyncProperties(source, target,
                System.Windows.Controls.DataGridTextColumn.FontSizeProperty,
                TextElement.FontSizeProperty);
            DataGridHelper.SyncProperties(source, target,
                System.Windows.Controls.DataGridTextColumn.FontStyleProperty,
                TextElement.FontStyleProperty);
            DataGridHelper.SyncProperties(source, target,
                System.Windows.Controls.DataGridTextColumn.FontWeightProperty,
                TextElement.FontWeightProperty);
            DataGridHelper.SyncProperties(source, target,
                System.Windows.Controls.DataGridTextColumn.ForegroundProperty,
                TextElement.ForegroundProperty);
        }
    }
}
