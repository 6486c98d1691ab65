using System;
using System.Collections.Generic;

namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// A list item with one group header per grouping property and one level of parent/child
    /// nesting. <see cref="CanBeGroupedHelper"/> implements the logic for it.
    /// </summary>
    public interface ICanBeGrouped
    {
        /// <summary>
        /// Gets or sets the item that this item is nested under, or null.
        /// </summary>
        ICanBeGrouped Parent { get; set; }

        /// <summary>
        /// Gets the items nested under this item.
        /// </summary>
        ICollection<ICanBeGrouped> Children { get; }

        /// <summary>
        /// Gets the item's group header for the property, or null when it has none.
        /// </summary>
        IGroupHeader GetGroupHeader(string propertyName);

        /// <summary>
        /// Raised when the item's group header for a property changes.
        /// </summary>
        event EventHandler<GroupChangedEventArgs> GroupChanged;
    }
}
