namespace Obrotro.Console.CommonControls.IdlePoolGraphs.CustomControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Focus Cell for Focusing on graphs.
    /// </summary>
    public class FocusCell : Control
    {
        /// <summary>
        /// Follows the graph's GotFocus and LostFocus, so the template can tell a focused graph
        /// from an unfocused one.
        /// </summary>
        public static readonly DependencyProperty ParentControlFocusedProperty = DependencyProperty.Register(
            "ParentControlFocused",
            typeof(bool),
            typeof(FocusCell),
            new PropertyMetadata(false));

        /// <summary>
        /// Holds whether the hour under the focus cell is peak. The graph updates it on redraw and
        /// on the arrow keys.
        /// </summary>
        public static readonly DependencyProperty CellSetProperty = DependencyProperty.Register(
            "CellSet",
            typeof(bool),
            typeof(FocusCell),
            new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether the contained parent control is focused or not.
        /// </summary>
        public bool ParentControlFocused
        {
            get { return (bool)GetValue(ParentControlFocusedProperty); }
            set { SetValue(ParentControlFocusedProperty, value); }
        }

        public bool CellSet
        {
            get { return (bool)GetValue(CellSetProperty); }
            set { SetValue(CellSetProperty, value); }
        }
    }
}
