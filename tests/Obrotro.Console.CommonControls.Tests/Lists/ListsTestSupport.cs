/*
 * Minimal grouping test doubles: a header that holds a property name and an expanded flag, and an
 * item that maps property names to the headers passed to its constructor. GetGroupHeader returns
 * the header for a name, or null when none matches. Both event accessors discard their handlers,
 * so no notifications are ever delivered.
 */
using System;
using System.Collections.Generic;
using Obrotro.Console.CommonControls.ListControls;

namespace Obrotro.Console.CommonControls.Tests.Lists
{
    /// <summary>
    /// A group header of the list tests.
    /// </summary>
    internal sealed class TestHeader : IGroupHeader
    {
        public TestHeader(string propertyName, bool isExpanded = true)
        {
            PropertyName = propertyName;
            IsExpanded = isExpanded;
        }

        /// <summary>
        /// The accessors are empty, so subscribers are never stored and nothing is raised, even
        /// when IsExpanded changes.
        /// </summary>
        public event EventHandler ExpandedChanged { add { } remove { } }

        public bool IsExpanded { get; set; }

        public string PropertyName { get; private set; }

        public int CompareTo(object obj)
        {
            // Every header compares equal to any object, so sorting by header gives no defined
            // order among headers.
            return 0;
        }
    }

    /// <summary>
    /// A groupable item of the list tests, with a date to group by.
    /// </summary>
    internal sealed class TestItem : ICanBeGrouped
    {
        private readonly Dictionary<string, IGroupHeader> _headers = new Dictionary<string, IGroupHeader>();

        public TestItem(params IGroupHeader[] headers)
        {
            foreach (var header in headers)
            {
                // Indexer assignment lets a later header with the same PropertyName replace an
                // earlier one instead of throwing as Add would.
                _headers[header.PropertyName] = header;
            }
        }

        public event EventHandler<GroupChangedEventArgs> GroupChanged { add { } remove { } }

        public DateTime When { get; set; }

        public ICanBeGrouped Parent { get; set; }

        public ICollection<ICanBeGrouped> Children { get; } = new List<ICanBeGrouped>();

        public IGroupHeader GetGroupHeader(string propertyName)
        {
            IGroupHeader header;
            // TryGetValue leaves header null when no entry matches, so an unknown property name
            // yields null rather than an exception.
            _headers.TryGetValue(propertyName, out header);
            return header;
        }
    }
}
