/*
 * Sorts items into relative-date groups: today, yesterday, each earlier day of the current week,
 * past weeks, past months, and older. GetHeaders builds every possible header up front and gives
 * each a rising search index, which fixes the display order from oldest to newest. It then walks
 * the items and picks the first bucket whose lower bound the item's date exceeds. It hands each
 * header and item pair to the caller's callback and collects the headers that were used. Week
 * boundaries follow the current thread culture's first day of the week, and every boundary is
 * taken from the local clock when the call is made.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using Obrotro.Console.CommonControls.Properties;
using Unity;

namespace Obrotro.Console.CommonControls.ListControls
{
    public class TimeGroupHeader<T> : GroupHeader<T>
    {
        /// <summary>
        /// The default branch catches integers outside 0 to 6 that have been cast to DayOfWeek.
        /// </summary>
        private static string LocalisedDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case System.DayOfWeek.Sunday:
                    return ControlResources.TimeGroupHeader_Sunday_Group;
                case System.DayOfWeek.Monday:
                    return ControlResources.TimeGroupHeader_Monday_Group;
                case System.DayOfWeek.Tuesday:
                    return ControlResources.TimeGroupHeader_Tuesday_Group;
                case System.DayOfWeek.Wednesday:
                    return ControlResources.TimeGroupHeader_Wednesday_Group;
                case System.DayOfWeek.Thursday:
                    return ControlResources.TimeGroupHeader_Thursday_Group;
                case System.DayOfWeek.Friday:
                    return ControlResources.TimeGroupHeader_Friday_Group;
                case System.DayOfWeek.Saturday:
                    return ControlResources.TimeGroupHeader_Saturday_Group;
                default:
                    return ControlResources.TimeGroupHeader_UnknownDay_Group;
            }
        }

        /// <summary>
        /// Fresh header instances are created on every call. An empty item list returns an empty
        /// set. getDateFunc supplies each item's date, and addGroupToItem lets the caller attach
        /// the chosen header to the item.
        /// </summary>
        public static HashSet<TimeGroupHeader<T>> GetHeaders(
            IUnityContainer container,
             IList<ICanBeGrouped> items,
            Expression<Func<T, object>> property,
            Func<ICanBeGrouped, DateTime> getDateFunc,
            Action<TimeGroupHeader<T>, ICanBeGrouped> addGroupToItem)
        {
            var dayOfWeekHeaders = new Dictionary<DayOfWeek, TimeGroupHeader<T>>();

            // Indices follow creation order: Older gets 1 and LastWeek gets 9. The seven day
            // headers get 10 to 16, Yesterday gets 17, and Today reuses the final value, 18,
            // without incrementing.
            Int32 searchIndex = 1;

            var headerOlder = new TimeGroupHeader<T>(container, ControlResources.TimeGroupHeader_Older_Group, property, searchIndex++);
            var headerHydraThreeMonthsAgo = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_ThreeMonthsAgo_Group, property, searchIndex++);
            var headerHydraTwoMonthsAgo = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_TwoMonthsAgo_Group, property, searchIndex++);
            var headerHydraLastMonth = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_LastMonth_Group, property, searchIndex++);
            var headerHydraFiveWeeksAgo = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_FiveWeeksAgo_Group, property, searchIndex++);
            var headerHydraFourWeeksAgo = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_FourWeeksAgo_Group, property, searchIndex++);
            var headerHydraThreeWeeksAgo = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_ThreeWeeksAgo_Group, property, searchIndex++);
            var headerHydraTwoWeeksAgo = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_TwoWeeksAgo_Group, property, searchIndex++);
            var headerHydraLastWeek = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_LastWeek_Group, property, searchIndex++);

            var enumValues = Enum.GetValues(typeof(System.DayOfWeek));
            var currDayOfWeekIndex = (int)FirstDayOfWeek();

            // Starts at the culture's first weekday and wraps past Saturday to Sunday, so the day
            // headers get indices in week order. For example, with Monday first, Monday gets 10
            // and Sunday gets 16.
            for (int i = 0; i < enumValues.Length; ++i)
            {
                if (currDayOfWeekIndex >= enumValues.Length)
                {
                    currDayOfWeekIndex = 0;
                }

                var dayOfWeek = (DayOfWeek)enumValues.GetValue(currDayOfWeekIndex);
                dayOfWeekHeaders[dayOfWeek] = new TimeGroupHeader<T>(container, LocalisedDayOfWeek(dayOfWeek), property, searchIndex++);
                currDayOfWeekIndex++;
            }

            var headerYesterday = new TimeGroupHeader<T>(
                container, ControlResources.TimeGroupHeader_Yesterday_Group, property, searchIndex++);
            var headerToday = new TimeGroupHeader<T>(container, ControlResources.TimeGroupHeader_Today_Group, property, searchIndex);

            var groupHeaders = new HashSet<TimeGroupHeader<T>>();

            DateTime today = DateTime.Now.Date;
            DateTime yesterday = today.AddDays(-1);
            // Steps back to day 1 of the month. For example, on the 17th this adds minus 16 days.
            DateTime firstOfThisMonth = today.AddDays(1 - today.Day);
            DateTime firstOfLastMonth = firstOfThisMonth.AddMonths(-1);
            DateTime firstOfTwoMonthsAgo = firstOfLastMonth.AddMonths(-1);
            DateTime firstOfThreeMonthsAgo = firstOfTwoMonthsAgo.AddMonths(-1);
            DateTime startOfThisWeek = StartOfWeek();
            DateTime startOfLastWeek = startOfThisWeek.AddDays(-7);
            DateTime startOfTwoWeeksAgo = startOfLastWeek.AddDays(-7);
            DateTime startOfThreeWeeksAgo = startOfTwoWeeksAgo.AddDays(-7);
            DateTime startOfFourWeeksAgo = startOfThreeWeeksAgo.AddDays(-7);

            // Every bound is exclusive, so a time exactly on a boundary falls into the older
            // bucket. For example, midnight today counts as Yesterday. Dates later than today land
            // in Today.
            foreach (var item in items)
            {
                DateTime groupByTime = getDateFunc(item);

                TimeGroupHeader<T> headerForItem;
                if (groupByTime > today)
                {
                    headerForItem = headerToday;
                }
                else if (groupByTime > yesterday)
                {
                    headerForItem = headerYesterday;
                }
                else if (groupByTime > startOfThisWeek)
                {
                    // This branch is reached only for dates after the start of the week and no
                    // later than yesterday's midnight, and it looks up the header by the item's
                    // own weekday.
                    headerForItem = dayOfWeekHeaders[groupByTime.DayOfWeek];
                }
                else if (groupByTime > startOfLastWeek)
                {
                    headerForItem = headerHydraLastWeek;
                }
                else if (groupByTime > startOfTwoWeeksAgo)
                {
                    headerForItem = headerHydraTwoWeeksAgo;
                }
                else if (groupByTime > startOfThreeWeeksAgo)
                {
                    headerForItem = headerHydraThreeWeeksAgo;
                }
                else if (groupByTime > firstOfThisMonth)
                {
                    headerForItem = groupByTime > startOfFourWeeksAgo ?
                        headerHydraFourWeeksAgo :
                        headerHydraFiveWeeksAgo;
                }
                else if (groupByTime > firstOfLastMonth)
                {
                    headerForItem = headerHydraLastMonth;
                }
                else if (groupByTime > firstOfTwoMonthsAgo)
                {
                    headerForItem = headerHydraTwoMonthsAgo;
                }
                else if (groupByTime > firstOfThreeMonthsAgo)
                {
                    headerForItem = headerHydraThreeMonthsAgo;
                }
                else
                {
                    headerForItem = headerOlder;
                }

                // The callback runs once per item, so each item receives exactly one header.
                addGroupToItem(headerForItem, item);

                groupHeaders.Add(headerForItem);
            }

            return groupHeaders;
        }

        public Int32 SearchIndex { get; private set; }

        private static DayOfWeek FirstDayOfWeek()
        {
            return Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }

        private static DateTime StartOfWeek()
        {
            DayOfWeek day = FirstDayOfWeek();
            // Adding 7 keeps the difference non-negative before the modulo. With Monday first, a
            // Wednesday gives (7 + 2) % 7 = 2, and a Sunday gives (7 - 1) % 7 = 6.
            int daysSinceStart = (7 + (DateTime.Today.DayOfWeek - day)) % 7;
            return DateTime.Today.AddDays(-daysSinceStart);
        }

        protected TimeGroupHeader(IUnityContainer container, string displayName, Expression<Func<T, object>> property, Int32 searchIndex)
            : base(container, displayName, property)
        {
            SearchIndex = searchIndex;
        }

        protected override int CompareToInternal(object value)
        {
            // Comparing by SearchIndex sorts older buckets before newer ones. A value of another
            // type compares as equal.
            var other = value as TimeGroupHeader<T>;
            if (other != null)
            {
                return SearchIndex.CompareTo(other.SearchIndex);
            }

            return 0;
        }
    }
}
