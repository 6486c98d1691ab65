/*
 * Keeps one group header per property name for an ICanBeGrouped owner, raises a group-changed
 * event when a header is replaced, and links the owner into a one-level parent tree.
 * AddGroupHeader stores the header under its PropertyName and reports both the old and new header,
 * and GetGroupHeader reads the same dictionary. The event handler is fetched from the supplied
 * delegate each time a change is raised, so subscribers added after construction are still
 * reached.
 */
using System;
using System.Collections.Generic;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls.ListControls
{
    public sealed class CanBeGroupedHelper
    {
        /// <summary>
        /// Held as object although the constructor only accepts ICanBeGrouped; it is also the
        /// sender of the group-changed event.
        /// </summary>
        private readonly object _owner;
        private readonly Func<EventHandler<GroupChangedEventArgs>> _getGroupChangedEventHandler;
        private readonly IDictionary<string, IGroupHeader> _groups = new Dictionary<string, IGroupHeader>();

        public CanBeGroupedHelper(ICanBeGrouped owner, Func<EventHandler<GroupChangedEventArgs>> getGroupChanged)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (getGroupChanged == null) throw new ArgumentNullException("getGroupChanged");
            _owner = owner;
            _getGroupChangedEventHandler = getGroupChanged;
        }

        public IEnumerable<IGroupHeader> AllGroupHeaders
        {
            get { return _groups.Values; }
        }

        public void AddGroupHeader(IGroupHeader groupHeader)
        {
            if (groupHeader == null) throw new ArgumentNullException("groupHeader");
            // A null PropertyName makes the dictionary lookup below throw ArgumentNullException.
            string propertyName = groupHeader.PropertyName;
            IGroupHeader previousHeader;
            _groups.TryGetValue(propertyName, out previousHeader);
            // Adding the same instance again returns before the store, so no event is raised.
            if (previousHeader == groupHeader) return;
            _groups[propertyName] = groupHeader;
            EventHandler<GroupChangedEventArgs> groupChanged = _getGroupChangedEventHandler();
            if (groupChanged != null)
            {
                groupChanged(_owner, new GroupChangedEventArgs(propertyName, previousHeader, groupHeader));
            }
        }

        public void SetParent(ICanBeGrouped parent)
        {
            var canBeGrouped = _owner as ICanBeGrouped;
            if (canBeGrouped == null) return;
            
            // Checked before the owner takes the parent, so a refused parent leaves it unchanged.
            if (parent != null && parent.Parent != null)
            {
                throw new InvalidOperationException("Multiple nesting not supported in interface ICanBeGrouped.");
            }
            canBeGrouped.Parent = parent;
            // A null parent clears Parent and returns; only a non-null parent has the owner
            // appended to its Children.
            if (canBeGrouped.Parent == null) return;
            ListUtilities.AddRange<ICanBeGrouped>(canBeGrouped.Parent.Children, new List<ICanBeGrouped> { canBeGrouped });
        }

        /// <summary>
        /// A null name yields the shared NullGroupHeader instance, while an unknown name yields
        /// null.
        /// </summary>
        public IGroupHeader GetGroupHeader(string propertyName)
        {
            if (propertyName == null)
            {
                return NullGroupHeader.Instance;
            }
            
            // May be null
            IGroupHeader header;
            _groups.TryGetValue(propertyName, out header);
            return header;
        }
    }
}
