/*
 * Builds a non-sortable hyperlink column whose cells are ObrotroTextBlocks holding a single
 * ObrotroHyperlink, with styles looked up from the cell's resources.
 */
namespace Obrotro.Console.CommonControls.ListControls
{
    using System.Windows;
    using System.Windows.Documents;


    public class ObrotroDataGridHyperlinkColumn : System.Windows.Controls.DataGridHyperlinkColumn
    {
        public ObrotroDataGridHyperlinkColumn()
        {
            CanUserSort = false;
        }


        protected override FrameworkElement GenerateElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            // While no element style has been set, the ObrotroTextBlock style found from the cell
            // is assigned to the column itself.
            if (DataGridHelper.IsDefaultValue(this, ElementStyleProperty))
            {
                ElementStyle = cell.FindResource(typeof(Text.ObrotroTextBlock)) as Style;
            }

            Text.ObrotroTextBlock textBlock = new Text.ObrotroTextBlock() { Style = ElementStyle };
            Text.ObrotroHyperlink hyperlink = new Text.ObrotroHyperlink() { Style = cell.FindResource(typeof(Text.ObrotroHyperlink)) as Style };
            textBlock.Inlines.Add(hyperlink);

            DataGridHelper.ApplyBinding(hyperlink, Hyperlink.NavigateUriProperty, Binding);
            // Binding supplies the link target, and also the shown text whenever ContentBinding is
            // null.
            DataGridHelper.ApplyBinding(hyperlink, Text.ObrotroHyperlink.TextProperty, ContentBinding ?? Binding);

            return textBlock;
        }
    }
}
