/*
 * A headered items control whose static constructor makes it look up its default style keyed by
 * its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.SummaryBoxControl
{
    public class SummaryBox : HeaderedItemsControl
    {
        static SummaryBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SummaryBox), new FrameworkPropertyMetadata(typeof (SummaryBox)));
        }
    }
}
