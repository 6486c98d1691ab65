/*
 * DataGrid subclass that points its default style key at its own type, so a theme style keyed by
 * this type applies, and gives columns star width 1 by default so they share the available width
 * equally.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.ListControls
{
    public class ObrotroDataGrid : DataGrid
    {
        static ObrotroDataGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (ObrotroDataGrid), new FrameworkPropertyMetadata(typeof (ObrotroDataGrid)));
        }

        public ObrotroDataGrid()
        {
            this.ColumnWidth = new DataGridLength(1, DataGridLengthUnitType.Star);
        }
    }
}
