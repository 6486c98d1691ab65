using System;
using System.Collections.Generic;
using System.Linq;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Counts the items in each group, so that empty groups can be hidden. Each item is counted in
    /// the groups that it had when it was added, until it is removed.
    /// </summary>
    public class ItemsInGroupTracker<TGroup, TItem>
    {
        private readonly Func<TItem, IEnumerable<TGroup>> _groupsOfItem;
        private readonly Dictionary<TItem, TGroup[]> _itemGroups = new Dictionary<TItem, TGroup[]>();
        private readonly Dictionary<TGroup, int> _counts = new Dictionary<TGroup, int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsInGroupTracker{TGroup, TItem}"/> class.
        /// </summary>
        /// <param name="groupsOfItem">Gets the groups an item belongs to; null entries are ignored.</param>
        public ItemsInGroupTracker(Func<TItem, IEnumerable<TGroup>> groupsOfItem)
        {
            if (groupsOfItem == null)
            {
                throw new ArgumentNullException(nameof(groupsOfItem));
            }

            _groupsOfItem = groupsOfItem;
        }

        /// <summary>
        /// Counts the item in its groups. Adding an item again first removes its old count, so this
        /// also refreshes an item whose groups changed.
        /// </summary>
        public void Add(TItem item)
        {
            Remove(item);
            var groups = (_groupsOfItem(item) ?? Enumerable.Empty<TGroup>()).Where(g => g != null).Distinct().ToArray();
            _itemGroups.Add(item, groups);
            foreach (var group in groups)
            {
                int count;
                _counts.TryGetValue(group, out count);
                _counts[group] = count + 1;
            }
        }

        /// <summary>
        /// Stops counting the item; an item that is not counted is ignored.
        /// </summary>
        public void Remove(TItem item)
        {
            TGroup[] groups;
            if (!_itemGroups.TryGetValue(item, out groups))
            {
                return;
            }

            _itemGroups.Remove(item);
            foreach (var group in groups)
            {
                if (--_counts[group] == 0)
                {
                    _counts.Remove(group);
                }
            }
        }

        /// <summary>
        /// Stops counting all items.
        /// </summary>
        public void Clear()
        {
            _itemGroups.Clear();
            _counts.Clear();
        }

        /// <summary>
        /// Gets whether any counted item is in the group.
        /// </summary>
        public bool GroupHasItems(TGroup group)
        {
            return group != null && _counts.ContainsKey(group);
        }
    }
}
