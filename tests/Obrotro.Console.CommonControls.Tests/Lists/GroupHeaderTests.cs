/*
 * Checks the group headers of list controls: TimeGroupHeader sorting dates into relative time
 * groups, and the equality and ordering of StringGroupHeader, TimeGroupHeader and NullGroupHeader.
 * GroupByTime wraps each date in a TestItem, lets GetHeaders report the header chosen for each
 * item through its callback, and returns those headers in the order of the dates. The time test
 * fixes the first day of the week with a cloned culture set on the current thread, and a finally
 * block puts the previous culture back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Obrotro.Console.CommonControls.ListControls;
using Obrotro.Console.CommonControls.Properties;
using Unity;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Lists
{
    public class GroupHeaderTests
    {
        private readonly IUnityContainer _container = Core.TestContainer.Create();

        /// <summary>
        /// The time header of each date, in the order of the dates.
        /// </summary>
        private List<TimeGroupHeader<TestItem>> GroupByTime(params DateTime[] dates)
        {
            // ToList<ICanBeGrouped> fits the item type that GetHeaders takes.
            var items = dates.Select(d => new TestItem { When = d }).ToList<ICanBeGrouped>();
            var headers = new Dictionary<ICanBeGrouped, TimeGroupHeader<TestItem>>();
            // The callback stores each reported header under its item.
            TimeGroupHeader<TestItem>.GetHeaders(_container, items, x => x.When, i => ((TestItem)i).When, (header, item) => headers[item] = header);
            // The lookup throws if GetHeaders reported no header for an item.
            return items.Select(i => headers[i]).ToList();
        }

        [Fact]
        public void TimeHeadersPutEachDateInItsGroup()
        {
            var today = DateTime.Today;
            // Trace: on the 15th, AddDays(-14) gives the 1st of this month, and AddMonths(-1) the
            // 1st of last month.
            var firstOfLastMonth = today.AddDays(1 - today.Day).AddMonths(-1);
            var expected = new[]
            {
                Tuple.Create(DateTime.Now, 18),                       // today
                Tuple.Create(today.AddDays(-1).AddHours(12), 17),     // yesterday
                Tuple.Create(today.AddDays(-2).AddHours(12), 11),     // this week, its second day
                Tuple.Create(today.AddDays(-5).AddHours(12), 9),      // last week
                Tuple.Create(firstOfLastMonth.AddHours(12), 4),       // last month
                Tuple.Create(firstOfLastMonth.AddHours(-12), 3)       // the day before: two months ago
            };

            // The week starts three days ago, so that this week holds two days before yesterday.
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            // Example: if today is Thursday the week starts on Monday, so the date two days back
            // (Tuesday) is this week's second day, and the date five days back (Saturday) falls in
            // last week.
            culture.DateTimeFormat.FirstDayOfWeek = today.AddDays(-3).DayOfWeek;
            var originalCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
            List<TimeGroupHeader<TestItem>> headers;
            try
            {
                headers = GroupByTime(expected.Select(e => e.Item1).ToArray());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = originalCulture;
            }

            // Each date is expected to get the SearchIndex of its group, with higher values for
            // more recent groups.
            Assert.Equal(expected.Select(e => e.Item2), headers.Select(h => h.SearchIndex));
        }

        [Fact]
        public void HeadersAreEqualByTypeNameAndProperty()
        {
            var header = new StringGroupHeader<TestItem>(_container, "A", x => x.When);
            var same = new StringGroupHeader<TestItem>(_container, "A", x => x.When);

            // Assert.Equal would compare through IComparable, so Equals is called directly.
            Assert.True(header == same);
            // Equal headers also give equal hash codes, as dictionary keys need.
            Assert.Equal(header.GetHashCode(), same.GetHashCode());
            Assert.False(header.Equals(new StringGroupHeader<TestItem>(_container, "B", x => x.When)));
            // The same name with a different property expression makes the headers unequal.
            Assert.False(header.Equals(new StringGroupHeader<TestItem>(_container, "A", x => x.Parent)));

            var today = GroupByTime(DateTime.Now).Single();
            // A string header holding the Today text still differs from the time header, because
            // the header type is part of equality.
            Assert.False(new StringGroupHeader<TestItem>(_container, ControlResources.TimeGroupHeader_Today_Group, x => x.When).Equals(today));
        }

        [Fact]
        public void HeadersAreOrderedWithinTheirType()
        {
            var upperB = new StringGroupHeader<TestItem>(_container, "B", x => x.When);
            var lowerA = new StringGroupHeader<TestItem>(_container, "a", x => x.When);
            var headers = GroupByTime(DateTime.Now, DateTime.Today.AddDays(-1).AddHours(12));
            var today = headers[0];
            var yesterday = headers[1];

            // Names compare by ordinal: upper case first.
            Assert.True(upperB < lowerA);
            // Between time headers, today compares greater than yesterday.
            Assert.True(today > yesterday);
            // Headers of different types compare as 0: no order is defined across types.
            Assert.Equal(0, upperB.CompareTo(today));
            // NullGroupHeader sorts before a string header and equals itself.
            Assert.Equal(-1, NullGroupHeader.Instance.CompareTo(upperB));
            Assert.Equal(0, NullGroupHeader.Instance.CompareTo(NullGroupHeader.Instance));
        }
    }
}
