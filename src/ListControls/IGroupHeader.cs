using System;

namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// The header of one group of list items for one grouping property. Headers sort among
    /// themselves through <see cref="IComparable"/>.
    /// </summary>
    public interface IGroupHeader : IComparable
    {
        /// <summary>
        /// Gets or sets whether the items of the group are shown.
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Gets the name of the property that this header groups by.
        /// </summary>
        string PropertyName { get; }

        /// <summary>
        /// Raised when <see cref="IsExpanded"/> changes.
        /// </summary>
        event EventHandler ExpandedChanged;
    }
}
