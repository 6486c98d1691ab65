namespace Obrotro.Console.CommonControls.ListControls
{
    using System.Collections;
    using System.Windows.Controls;

    /// <summary>
    /// A list control whose items can be checked as well as selected. ListSupport keeps its
    /// CheckedItems and its header check box in step with the items' check state.
    /// </summary>
    public interface IObrotroListControl
    {
        /// <summary>
        /// Gets the items shown by the control.
        /// </summary>
        ItemCollection Items { get; }

        /// <summary>
        /// Gets the collection that holds the checked items; null when nothing is bound to it.
        /// </summary>
        IList CheckedItems { get; }

        /// <summary>
        /// Gets or sets the state of the header check box: null when only some items are checked.
        /// </summary>
        bool? IsHeaderChecked { get; set; }

        /// <summary>
        /// Gets or sets whether the header check box can be used.
        /// </summary>
        bool IsHeaderEnabled { get; set; }
    }
}
