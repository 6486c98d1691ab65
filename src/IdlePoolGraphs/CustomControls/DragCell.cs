namespace Obrotro.Console.CommonControls.IdlePoolGraphs.CustomControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A custom controlls for Dragging on graphs
    /// </summary>
    public class DragCell : Control
    {       
        /// <summary>
        /// Identifies the AddingHours Dependency Property.
        /// </summary>
        public static readonly DependencyProperty AddingHoursProperty = DependencyProperty.Register(
            "AddingHours",
            typeof(bool),
            typeof(DragCell),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Gets or Sets whether the cell should be Adding or removing.
        /// </summary>
        public bool AddingHours
        {
            // Set at mouse-down from the clicked hour and written to every hour in the dragged
            // range on release. True makes those hours peak; false makes them off-peak.
            get { return (bool)GetValue(AddingHoursProperty); }
            set { SetValue(AddingHoursProperty, value); }
        }
    }
}
