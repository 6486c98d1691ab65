/*
 * Checks ListViewFilter.ShouldBeShown with and without a grouping property. CreateFilter builds an
 * ItemsInGroupTracker that files each item under its P and Q headers. It adds one item in
 * ExpandedP and FullQ and one in CollapsedP, then hands the tracker to the filter, so EmptyP has
 * no items.
 */
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.ListControls;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Lists
{
    public class ListViewFilterTests
    {
        private static readonly TestHeader ExpandedP = new TestHeader("P");
        /// <summary>
        /// The false argument makes this header collapsed; its items are hidden when grouping by P.
        /// </summary>
        private static readonly TestHeader CollapsedP = new TestHeader("P", false);
        /// <summary>
        /// Same name as ExpandedP but a separate instance; the tests expect it hidden, so
        /// ExpandedP's items do not count for it.
        /// </summary>
        private static readonly TestHeader EmptyP = new TestHeader("P");
        private static readonly TestHeader FullQ = new TestHeader("Q");

        private static ListViewFilter CreateFilter(string groupBy)
        {
            var tracker = new ItemsInGroupTracker<IGroupHeader, ICanBeGrouped>(i => new[] { i.GetGroupHeader("P"), i.GetGroupHeader("Q") });
            tracker.Add(new TestItem(ExpandedP, FullQ));
            tracker.Add(new TestItem(CollapsedP));
            return new ListViewFilter(groupBy, tracker);
        }

        [Fact]
        public void WithoutGroupingHeadersAreHiddenAndItemsShown()
        {
            var filter = CreateFilter(null);

            // Without grouping, headers are hidden, while items are shown whatever their group's
            // collapse state, and so are objects that cannot be grouped.
            Assert.False(filter.ShouldBeShown(ExpandedP));
            Assert.True(filter.ShouldBeShown(new TestItem(CollapsedP)));
            Assert.True(filter.ShouldBeShown("not groupable"));
        }

        [Fact]
        public void OnlyHeadersOfTheGroupingPropertyWithItemsAreShown()
        {
            var filter = CreateFilter("P");

            Assert.True(filter.ShouldBeShown(ExpandedP));
            Assert.True(filter.ShouldBeShown(CollapsedP));
            Assert.False(filter.ShouldBeShown(EmptyP));
            // FullQ has an item, but it is hidden because it belongs to Q, not to the grouping
            // property P.
            Assert.False(filter.ShouldBeShown(FullQ));
        }

        [Fact]
        public void ItemsOfCollapsedGroupsAreHidden()
        {
            var filter = CreateFilter("P");

            Assert.True(filter.ShouldBeShown(new TestItem(ExpandedP)));
            Assert.False(filter.ShouldBeShown(new TestItem(CollapsedP)));
            // When grouping by P, an item whose only header is FullQ is hidden, and so is an
            // object that cannot be grouped.
            Assert.False(filter.ShouldBeShown(new TestItem(FullQ)));
            Assert.False(filter.ShouldBeShown("not groupable"));
        }
    }
}
