namespace Obrotro.Console.CommonControls.ListControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// A generator of <see cref="IComparer"/>s
    /// </summary>
    public static class ComparerGenerator
    {
        /// <summary>
        /// Generates an <see cref="IComparer"/>.
        /// </summary>
        /// <param name="sortDefinitions">The sort definition.</param>
        /// <param name="uniqueFallbackSortingDefinitions">The unique fallback sort definition.</param>
        /// <param name="groupSortDirection">The sort direction of the groups</param>
        /// <param name="sortOnType">Type of the sort on.</param>
        /// <param name="propertyName">Parent property name, that if not null or empty, all ICanBeGrouped objects are compared on.</param>
        /// <returns>The generated <see cref="IComparer"/>.</returns>
        public static IComparer Generate(IList<SortDefinition> sortDefinitions, IList<SortDefinition> uniqueFallbackSortingDefinitions, ListSortDirection groupSortDirection, Type sortOnType, string propertyName)
        {
            // Reflection and expression compilation happen once here, when the comparer is built.
            // Each Compare call only runs the compiled delegates in list order, and the first
            // non-zero result wins.
            var sortFuncs = sortDefinitions.Select(delegate(SortDefinition sortDefinition) { return Generate(sortDefinition, sortOnType); }).ToList();
            var uniqueFallbackSortingFuncs = uniqueFallbackSortingDefinitions.Select(delegate(SortDefinition uniqueFallbackSortingDefinition) { return Generate(uniqueFallbackSortingDefinition, sortOnType); }).ToList();

            return new ComparerFuncWrapper(
                delegate(object x, object y)
                    {
                        // Main sort
                        foreach (var f in sortFuncs)
                        {
                            var res = f(x, y);
                            if (res != 0)
                            {
                                return res;
                            }
                        }

                        // With no fallback definitions, ties from the main sort return 0.
                        // Otherwise Equals decides whether x and y count as the same item, so the
                        // fallback runs only for distinct items that tie.
                        if (!uniqueFallbackSortingFuncs.Any() || x.Equals(y))
                        {
                            // Unique fallback sorting has been disabled or x and y are the same object, no need to execute unique fallback sorting
                            return 0;
                        }

                        // Unique fallback sorting
                        foreach (var f in uniqueFallbackSortingFuncs)
                        {
                            var res = f(x, y);
                            if (res != 0)
                            {
                                return res;
                            }
                        }

                        // The fallback must give every distinct pair a non-zero result. A tie on
                        // all fallback fields throws and names the first fallback field.
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "ObrotroListView's UniqueFallbackSortingPropertyName property needs to correspond to a unique identifier of the objects being sorted. At least two of the compared objects share the same \"{0}\"",
                                uniqueFallbackSortingDefinitions.First().FieldName));
                    },
                groupSortDirection,
                propertyName);
        }

        /// <summary>
        /// Wraps an existing comparer so that it gets the same group-header handling as generated
        /// ones.
        /// </summary>
        public static IComparer GenerateCustomComparer(ListSortDirection groupSortDirection, string propertyName, IComparer comparer)
        {
            return new ComparerFuncWrapper(comparer.Compare, groupSortDirection, propertyName);
        }

        private static Func<object, object, int> Generate(SortDefinition sortDefinition, Type sortOnType)
        {
            // A FieldName that names no public property on sortOnType fails here, when the
            // comparer is built rather than during a sort.
            var property = sortOnType.GetProperty(sortDefinition.FieldName);
            var iComparerOfPropertyType = typeof(IComparer<>).MakeGenericType(property.PropertyType);
            // The comparer must list IComparer<T> for the exact property type among its
            // interfaces. For a string property, a comparer that only implements IComparer<object>
            // is rejected, even though variance would allow it.
            if (!sortDefinition.Comparer.GetType().GetInterfaces().Contains(iComparerOfPropertyType))
            {
                throw new ArgumentException("sortDefinitions compairer does not contain iComparerOfPropertyType");
            }

            var xParameter = Expression.Parameter(typeof(object), "x");
            var yParameter = Expression.Parameter(typeof(object), "y");

            // Both operands are cast to sortOnType, so any object reaching the delegate that is
            // not of that type throws InvalidCastException during the sort.
            var xLeftMemberExpression = Expression.Property(Expression.Convert(xParameter, sortOnType), property);
            var yRightMemberExpression = Expression.Property(Expression.Convert(yParameter, sortOnType), property);

            var comparerConstant = Expression.Constant(sortDefinition.Comparer);
            var compareMethodInfo = iComparerOfPropertyType.GetMethods().Single();
            var expression = Expression.Call(comparerConstant, compareMethodInfo, xLeftMemberExpression, yRightMemberExpression);

            // Descending negates each comparer result, e.g. 3 becomes -3, so each definition keeps
            // its own direction.
            var lambda = sortDefinition.Direction == ListSortDirection.Descending ? (Expression)Expression.Negate(expression) : expression;
            return Expression.Lambda<Func<object, object, int>>(lambda, xParameter, yParameter).Compile();
        }

        /// <summary>
        /// Puts group logic in front of the item comparison. Groups are ordered first, each header
        /// sorts directly before its own items, and members with a Parent stay next to that parent.
        /// </summary>
        private class ComparerFuncWrapper : IComparer
        {
            private readonly Func<object, object, int> _func;
            private readonly ListSortDirection _groupSortDirection;
            private readonly string _propertyName;

            public ComparerFuncWrapper(Func<object, object, int> func, ListSortDirection groupSortDirection, string propertyName)
            {
                _func = func;
                _groupSortDirection = groupSortDirection;
                _propertyName = propertyName;
            }

            public int Compare(object x, object y)
            {
                var firstGroupHeader = x as IGroupHeader;
                var secondGroupHeader = y as IGroupHeader;

                if (firstGroupHeader != null && secondGroupHeader != null)
                {
                    // Both objects are group headers -> compare groups
                    return ProcessGroupSortDirection(firstGroupHeader.CompareTo(secondGroupHeader));
                }

                var firstCanBeGrouped = x as ICanBeGrouped;
                var secondCanBeGrouped = y as ICanBeGrouped;

                if (firstGroupHeader == null && secondGroupHeader == null)
                {
                    // Neither object is a group header -> check for possible grouping on other attributes
                    if (!string.IsNullOrEmpty(_propertyName) &&
                        firstCanBeGrouped != null &&
                        secondCanBeGrouped != null)
                    {
                        firstGroupHeader = firstCanBeGrouped.GetGroupHeader(_propertyName);
                        secondGroupHeader = secondCanBeGrouped.GetGroupHeader(_propertyName);

                        // If either item has no header for the property, grouping is skipped and
                        // the items are compared by the sort definitions alone.
                        if (firstGroupHeader != null &&
                            secondGroupHeader != null)
                        {
                            var compareResult = firstGroupHeader.CompareTo(secondGroupHeader);
                            if (compareResult != 0)
                            {
                                return ProcessGroupSortDirection(compareResult);
                            }

                            return CompareCanBeGroupedObjects(firstCanBeGrouped, secondCanBeGrouped);
                        }
                    }

                    return _func(x, y);
                }

                if (firstGroupHeader != null)
                {
                    // One of the comparees (the one being x) is a group header -> the one being y has to be comparable with it
                    if (secondCanBeGrouped == null)
                    {
                        throw new InvalidOperationException("Non groupable item encountered in list with groups list");
                    }

                    var compareResult = firstGroupHeader.CompareTo(secondCanBeGrouped.GetGroupHeader(_propertyName));
                    if (compareResult != 0)
                    {
                        return ProcessGroupSortDirection(compareResult);
                    }

                    // Same group: the header always sorts before its items. This -1 is not flipped
                    // by groupSortDirection, so headers stay on top in descending order too.
                    // Compare(item, header) below returns the mirrored 1.
                    return -1;
                }

                // One of the comparees (the one being y) is a group header -> the one being x has to be comparable with it
                if (firstCanBeGrouped == null)
                {
                    throw new InvalidOperationException("Non groupable item encountered in list with groups list");
                }

                // The mirror of the case above, so an item without a header for the property sorts
                // the same way against the header.
                var compareResult2 = -secondGroupHeader.CompareTo(firstCanBeGrouped.GetGroupHeader(_propertyName));
                if (compareResult2 != 0)
                {
                    return ProcessGroupSortDirection(compareResult2);
                }

                return 1;
            }

            /// <summary>
            /// A member sorts by its parent's position and directly after it. Example: child C of P
            /// against an unrelated Q compares P with Q. P against C gives -1 and C against P gives
            /// 1, so the pair stays antisymmetric.
            /// </summary>
            private int CompareCanBeGroupedObjects(ICanBeGrouped x, ICanBeGrouped y)
            {
                // Compare ICanBeGrouped objects while taking group members into account.
                if (x.Parent == null)
                {
                    // The object being x is not a group member...
                    if (y.Parent == null)
                    {
                        // ... but neither is the one being y.
                        return _func(x, y);
                    }

                    // ... while the one being y is.
                    if (y.Parent.Equals(x))
                    {
                        // The parent of the one being y is the one being x.
                        return -1;
                    }

                    // The parent of the one being y is not x.
                    return _func(x, y.Parent);
                }

                // The object being x is a group member...
                if (y.Parent != null)
                {
                    // ... and so is y.
                    if (x.Parent.Equals(y.Parent))
                    {
                        // Group sibblings.
                        return _func(x, y);
                    }

                    // Different groups.
                    return _func(x.Parent, y.Parent);
                }

                // The object being y is not a group member...

                if (x.Parent.Equals(y))
                {
                    // ... and the one x is the parent of.
                    return 1;
                }

                // ... while the one being x is a group member of another group.
                return _func(x.Parent, y);
            }

            /// <summary>
            /// Only the order of groups is flipped here. Items inside a group follow the directions
            /// of their own sort definitions.
            /// </summary>
            private int ProcessGroupSortDirection(int compareResult)
            {
                return _groupSortDirection == ListSortDirection.Descending ? -compareResult : compareResult;
            }
        }
    }

    /// <summary>
    /// A definition of a sort based on some property and method of comparison.
    /// </summary>
    public class SortDefinition
    {
        /// <summary>
        /// Gets or sets the name of the field which will be sorted on.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the comparer the <see cref="FieldName"/> property should be compared by.
        /// This comparer <b>must</b> implement <see cref="IComparer{T}"/>, where T is the CLR
        /// type of the FieldName's property on the object that will be sorted.
        /// This is a runtime check.
        /// </summary>
        public object Comparer { get; set; }

        /// <summary>
        /// Gets or sets the direction of the sort.
        /// </summary>
        public ListSortDirection Direction { get; set; }
    }
}
