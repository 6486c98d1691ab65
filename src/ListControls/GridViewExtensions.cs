namespace Obrotro.Console.CommonControls.ListControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Extension class for GridViewColumn - adds Margins to the cell
    /// </summary>
    public static class GridViewExtensions
    {
        /// <summary>
        /// NaN on all four sides is the default for CellMargins and marks a margin that was never
        /// set, which a real value such as 0 could not.
        /// </summary>
        private static readonly Thickness _nullThickness = new Thickness(double.NaN);

        /// <summary>
        /// Margins for the cell
        /// </summary>
        public static readonly DependencyProperty CellMarginsProperty =
            DependencyProperty.RegisterAttached("CellMargins", typeof(Thickness),
                                                typeof(GridViewExtensions),
                                                new UIPropertyMetadata(_nullThickness));

        /// <summary>
        /// Text alignment in the cell
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.RegisterAttached("TextAlignment", typeof(TextAlignment),
                                                typeof(GridViewExtensions),
                                                new UIPropertyMetadata(TextAlignment.Left));

        /// <summary>
        /// Text trimming in the cell
        /// </summary>
        public static readonly DependencyProperty TextTrimmingProperty =
            DependencyProperty.RegisterAttached("TextTrimming", typeof(TextTrimming),
                                                typeof(GridViewExtensions),
                                                new UIPropertyMetadata(TextTrimming.CharacterEllipsis));

        /// <summary>
        /// Wrapping for text in the cell
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.RegisterAttached("TextWrapping", typeof(TextWrapping),
                                                typeof(GridViewExtensions),
                                                new UIPropertyMetadata(TextWrapping.NoWrap));

        /// <summary>
        /// Gets the Thickness for a dependency object
        /// </summary>
        /// <param name="obj">Object to get the thickness from</param>
        /// <returns>Thickness of the object</returns>
        public static Thickness GetCellMargins(DependencyObject obj)
        {
            // Returns the NaN marker when nothing was set. Test a side with double.IsNaN, because
            // a NaN side compared with == is never equal, not even to NaN.
            return (Thickness)obj.GetValue(CellMarginsProperty);
        }

        /// <summary>
        /// Sets the Thickness to a dependency object
        /// </summary>
        public static void SetCellMargins(DependencyObject obj, Thickness value)
        {
            // All these properties are registered without a change callback, so setting one
            // changes nothing here by itself. It only matters where the value is read back through
            // the getters.
            obj.SetValue(CellMarginsProperty, value);
        }

        /// <summary>
        /// Exposes the unset marker so callers can tell a default margin from one they set.
        /// </summary>
        public static Thickness NullThickness
        {
            get
            {
                return _nullThickness;
            }
        }

        /// <summary>
        /// Gets the TextAlignment for a dependency object
        /// </summary>
        /// <param name="obj">Object to get the TextAlignment from</param>
        /// <returns>TextAlignment of the object</returns>
        public static TextAlignment GetTextAlignment(DependencyObject obj)
        {
            return (TextAlignment)obj.GetValue(TextAlignmentProperty);
        }

        /// <summary>
        /// Sets the TextAlignment to a dependency object
        /// </summary>
        public static void SetTextAlignment(DependencyObject obj, TextAlignment value)
        {
            obj.SetValue(TextAlignmentProperty, value);
        }

        /// <summary>
        /// Gets the TextTrimming for a dependency object
        /// </summary>
        /// <param name="obj">Object to get the TextTrimming from</param>
        /// <returns>TextTrimming of the object</returns>
        public static TextTrimming GetTextTrimming(DependencyObject obj)
        {
            // Unset columns get CharacterEllipsis trimming, NoWrap wrapping and Left alignment, as
            // given in the registrations.
            return (TextTrimming)obj.GetValue(TextTrimmingProperty);
        }

        /// <summary>
        /// Sets the TextTrimming to a dependency object
        /// </summary>
        public static void SetTextTrimming(DependencyObject obj, TextTrimming value)
        {
            obj.SetValue(TextTrimmingProperty, value);
        }

        /// <summary>
        /// Gets the TextWrapping for a dependency object
        /// </summary>
        /// <param name="obj">Object to get the TextWrapping from</param>
        /// <returns>TextWrapping of the object</returns>
        public static TextWrapping GetTextWrapping(DependencyObject obj)
        {
            return (TextWrapping)obj.GetValue(TextWrappingProperty);
        }

        /// <summary>
        /// Sets the TextWrapping to a dependency object
        /// </summary>
        public static void SetTextWrapping(DependencyObject obj, TextWrapping value)
        {
            obj.SetValue(TextWrappingProperty, value);
        }
    }
}
