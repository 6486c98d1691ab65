using System;

using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// Intended to provide a predicate for a <see cref="System.Windows.Data.ListCollectionView.Filter"/>
    /// that prevents child items from being rendered when their container is collapsed.
    /// <para></para>
    /// It also prevents the group headers from being rendered when there are no items in the group.
    /// </summary>
    internal class ListViewFilter
    {
        private readonly string _groupByProperty;
        private readonly ItemsInGroupTracker<IGroupHeader, ICanBeGrouped> _itemsInGroupTracker;

        /// <summary>
        /// A null groupByProperty means the list is not grouped. Headers are then hidden and every
        /// item is shown.
        /// </summary>
        public ListViewFilter(string groupByProperty, ItemsInGroupTracker<IGroupHeader, ICanBeGrouped> itemsInGroupTracker)
        {
            if (itemsInGroupTracker == null)
            {
                throw new ArgumentNullException("itemsInGroupTracker");
            }

            _groupByProperty = groupByProperty;
            _itemsInGroupTracker = itemsInGroupTracker;
        }

        /// <summary>
        /// Returns <c>true</c> if the item should be displayed as this item is a group header,
        /// the user selected to group by it and the group has items, else returns <c>false</c>.
        /// </summary>
        public bool ShouldBeShown(object listItem)
        {
            if (listItem == null)
            {
                throw new ArgumentNullException("listItem");
            }

            // Headers and items share one list, so anything that is not a header is filtered as an
            // item.
            IGroupHeader groupHeader = listItem as IGroupHeader;

            if (groupHeader == null)
            {
                return FilterListItem(listItem);
            }

            return FilterGroupHeader(groupHeader);
        }

        private bool FilterGroupHeader(IGroupHeader group)
        {
            if (_groupByProperty == null)
            {
                return false;
            }

            // Each header belongs to one grouping property. Headers for any other property stay
            // hidden even when their group has items.
            if (!string.Equals(group.PropertyName, _groupByProperty))
            {
                return false;
            }

            return _itemsInGroupTracker.GroupHasItems(group);
        }

        private bool FilterListItem(object listItem)
        {
            ICanBeGrouped canBeGrouped = listItem as ICanBeGrouped;
            if (canBeGrouped == null)
            {
                // Not a grouping item. Only show it if we are not grouping at the moment.
                return _groupByProperty == null;
            }

            if (_groupByProperty != null)
            {
                // An item is hidden when its header for the current property is missing or
                // collapsed.
                IGroupHeader group = canBeGrouped.GetGroupHeader(_groupByProperty);
                return group != null && group.IsExpanded;
            }

            return true;
        }
    }
}
