/*
 * Checks the comparer that ComparerGenerator builds from item sort definitions, fallback
 * definitions, a group direction, an item type and a grouping property name. Header and Item are
 * minimal header and groupable item types: an Item reports its Header only for the property
 * "Group", and Header orders by ordinal name. Sort copies the objects into an ArrayList, sorts
 * them with the generated comparer and joins their ToString results with spaces, so each expected
 * string is the resulting order of names. The tests cover headers placed before their items, items
 * without a header, children after their parent, and fallback tie breaking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Obrotro.Console.CommonControls.ListControls;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Common
{
    public class ComparerGeneratorTests
    {
        public sealed class Header : IGroupHeader
        {
            public Header(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public bool IsExpanded { get; set; }

            public string PropertyName
            {
                // Fixed to "Group", the same property name the tests pass to Generate.
                get { return "Group"; }
            }

            /// <summary>
            /// The accessors keep no handlers; expansion changes play no part in sorting.
            /// </summary>
            public event EventHandler ExpandedChanged { add { } remove { } }

            public int CompareTo(object obj)
            {
                // Assumes the other object is a Header, so headers order by ordinal name: "H1"
                // before "H2".
                return string.CompareOrdinal(Name, ((Header)obj).Name);
            }

            public override string ToString()
            {
                return Name;
            }
        }

        public sealed class Item : ICanBeGrouped
        {
            public Item(string name, Header group, int id = 0)
            {
                Name = name;
                Group = group;
                Id = id;
            }

            public string Name { get; }

            public int Id { get; }

            public Header Group { get; }

            public ICanBeGrouped Parent { get; set; }

            public ICollection<ICanBeGrouped> Children { get; } = new List<ICanBeGrouped>();

            public event EventHandler<GroupChangedEventArgs> GroupChanged { add { } remove { } }

            public IGroupHeader GetGroupHeader(string propertyName)
            {
                // Any other property name gets null, as does an Item built with a null header.
                return propertyName == "Group" ? Group : null;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// One sort definition on the Name field with an ordinal string comparer, in the given
        /// direction.
        /// </summary>
        private static SortDefinition ByName(ListSortDirection direction)
        {
            return new SortDefinition { FieldName = "Name", Comparer = StringComparer.Ordinal, Direction = direction };
        }

        private static string Sort(IComparer comparer, params object[] items)
        {
            // ArrayList.Sort takes the non-generic IComparer, so headers and items can be mixed in
            // one list.
            var list = new ArrayList(items);
            list.Sort(comparer);
            return string.Join(" ", list.Cast<object>());
        }

        [Theory]
        [InlineData(ListSortDirection.Ascending, ListSortDirection.Ascending, "H1 a c H2 b")]
        [InlineData(ListSortDirection.Descending, ListSortDirection.Ascending, "H2 b H1 a c")]
        [InlineData(ListSortDirection.Ascending, ListSortDirection.Descending, "H1 c a H2 b")]
        public void HeadersComeBeforeTheirItemsInEitherDirection(ListSortDirection groupDirection, ListSortDirection itemDirection, string expected)
        {
            var h1 = new Header("H1");
            var h2 = new Header("H2");
            var comparer = ComparerGenerator.Generate(new[] { ByName(itemDirection) }, new SortDefinition[0], groupDirection, typeof(Item), "Group");

            // Trace for ascending and ascending: H1, then its items a and c, then H2 and b. A
            // descending group direction moves the whole H2 block first, and a descending item
            // direction reverses only the items inside each group (c before a).
            Assert.Equal(expected, Sort(comparer, new Item("b", h2), h2, new Item("c", h1), h1, new Item("a", h1)));
        }

        [Fact]
        public void AnItemWithoutAHeaderSortsAfterAHeader()
        {
            var header = new Lists.TestHeader("Group");
            var comparer = ComparerGenerator.Generate(new[] { ByName(ListSortDirection.Ascending) }, new SortDefinition[0], ListSortDirection.Ascending, typeof(Item), "Group");

            // Compare returning 1 means an item with no header sorts after a header.
            Assert.Equal(1, comparer.Compare(new Item("a", null), header));
        }

        [Fact]
        public void NestedItemFollowsItsParent()
        {
            var h1 = new Header("H1");
            var parent = new Item("b", h1);
            var child = new Item("a", h1) { Parent = parent };
            var comparer = ComparerGenerator.Generate(new[] { ByName(ListSortDirection.Ascending) }, new SortDefinition[0], ListSortDirection.Ascending, typeof(Item), "Group");

            // By name, child "a" would come before "b", but as the child of parent "b" it is
            // placed right after it, and "c" follows.
            Assert.Equal("H1 b a c", Sort(comparer, new Item("c", h1), child, h1, parent));
        }

        [Fact]
        public void FallbackOrdersTiesAndThrowsWhenItCannotTellItemsApart()
        {
            var fallback = new[] { new SortDefinition { FieldName = "Id", Comparer = Comparer<int>.Default } };
            // A null grouping property means no grouping; items tied on Name fall back to Id.
            var comparer = ComparerGenerator.Generate(new[] { ByName(ListSortDirection.Ascending) }, fallback, ListSortDirection.Ascending, typeof(Item), null);
            var item = new Item("x", null, 2);

            // Both items are named "x", so Id decides: 2 against 1 compares greater.
            Assert.True(comparer.Compare(item, new Item("x", null, 1)) > 0);
            // The same instance compares as equal without throwing.
            Assert.Equal(0, comparer.Compare(item, item));
            // Two distinct items equal on both Name and Id make Compare throw, and the message
            // quotes the fallback field name.
            var ex = Assert.Throws<InvalidOperationException>(() => comparer.Compare(item, new Item("x", null, 2)));
            Assert.Contains("\"Id\"", ex.Message);
        }
    }
}
