/*
 * Carries a grouping change as three values fixed at construction and read back through get-only
 * properties: the grouped-by property name and the group headers before and after.
 */
namespace Obrotro.Console.CommonControls.ListControls
{
    using System;

    public class GroupChangedEventArgs : EventArgs
    {
        private readonly string _groupByProperty;
        private readonly IGroupHeader _oldHeader;
        private readonly IGroupHeader _newHeader;

        public GroupChangedEventArgs(string groupByProperty, IGroupHeader oldHeader, IGroupHeader newHeader)
        {
            // Only the property name must be non-null; either header may be null, since neither is
            // checked.
            if (groupByProperty == null)
            {
                throw new ArgumentNullException("groupByProperty");
            }

            _groupByProperty = groupByProperty;
            _oldHeader = oldHeader;
            _newHeader = newHeader;
        }

        public string GroupByProperty
        {
            get
            {
                return _groupByProperty;
            }
        }

        public IGroupHeader OldHeader
        {
            get
            {
                return _oldHeader;
            }
        }

        public IGroupHeader NewHeader
        {
            get
            {
                return _newHeader;
            }
        }
    }
}
