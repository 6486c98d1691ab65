/*
 * Uses a test row to check how CanBeGroupedHelper keeps group headers and parent links for an
 * ICanBeGrouped item. The row passes the helper both itself and a lambda that reads its
 * GroupChanged event, and the tests expect the events to arrive with the row as sender.
 */
using System;
using System.Collections.Generic;
using Obrotro.Console.CommonControls.ListControls;
using Xunit;
using Header = Obrotro.Console.CommonControls.Tests.Common.ComparerGeneratorTests.Header;

namespace Obrotro.Console.CommonControls.Tests.Common
{
    public class CanBeGroupedHelperTests
    {
        /// <summary>
        /// A list item that implements ICanBeGrouped through the helper.
        /// </summary>
        private sealed class Row : ICanBeGrouped
        {
            public Row()
            {
                // Only the row can invoke its field-like event, so the helper gets a lambda
                // instead; each call of the lambda returns the handlers subscribed at that moment,
                // including those added after construction.
                Helper = new CanBeGroupedHelper(this, () => GroupChanged);
            }

            public CanBeGroupedHelper Helper { get; }

            public ICanBeGrouped Parent { get; set; }

            public ICollection<ICanBeGrouped> Children { get; } = new List<ICanBeGrouped>();

            public event EventHandler<GroupChangedEventArgs> GroupChanged;

            public IGroupHeader GetGroupHeader(string propertyName)
            {
                return Helper.GetGroupHeader(propertyName);
            }
        }

        [Fact]
        public void AddingAHeaderRaisesGroupChangedWithTheOldAndNewHeader()
        {
            var row = new Row();
            var events = new List<GroupChangedEventArgs>();
            row.GroupChanged += (sender, e) =>
            {
                Assert.Same(row, sender);
                events.Add(e);
            };
            var first = new Header("H1");
            var second = new Header("H2");

            // Adding first a second time must raise no event, so the three adds produce exactly
            // two events: null to H1, then H1 to H2.
            row.Helper.AddGroupHeader(first);
            row.Helper.AddGroupHeader(first);
            row.Helper.AddGroupHeader(second);

            Assert.Equal(2, events.Count);
            // The asserts expect these headers to be filed under the property name Group.
            Assert.Equal("Group", events[0].GroupByProperty);
            Assert.Null(events[0].OldHeader);
            Assert.Same(first, events[0].NewHeader);
            Assert.Same(first, events[1].OldHeader);
            Assert.Same(second, events[1].NewHeader);
            // Looking up the filed name returns the latest header, an unknown name returns null,
            // and a null name returns the shared NullGroupHeader instance.
            Assert.Same(second, row.GetGroupHeader("Group"));
            Assert.Null(row.GetGroupHeader("Other"));
            Assert.Same(NullGroupHeader.Instance, row.GetGroupHeader(null));
        }

        [Fact]
        public void OnlyOneLevelOfNestingIsAllowed()
        {
            var parent = new Row();
            var child = new Row();
            child.Helper.SetParent(parent);
            Assert.Same(parent, child.Parent);
            Assert.Same(child, Assert.Single(parent.Children));

            var grandChild = new Row();
            // The child already has a parent, so using it as a parent would make a third level,
            // and the helper throws.
            Assert.Throws<InvalidOperationException>(() => grandChild.Helper.SetParent(child));
        }
    }
}
