using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls.PropertyChangedSupport
{
    /// <summary>
    /// Runs actions when a dotted property path below a root object changes, e.g.
    /// "ColumnManager.GroupedColumns". Each object on a path gets a ListenerNode (a weak
    /// subscription); the last segment holds the leaves. When an object on the path changes, the
    /// nodes below it are rebuilt over the new objects and their actions run. While a segment is
    /// null, the leaves below it wait as orphans of the node above.
    /// </summary>
    internal sealed class PropertyChangedListener
    {
        private const BindingFlags PropertyFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly object _lock = new object();
        private readonly object _root;
        private readonly ListenerNode _rootNode;
        private readonly IDictionary<object, ICollection<ListenerNode>> _objectToNodes =
            new Dictionary<object, ICollection<ListenerNode>>(new ObjectReferenceEqualityComparer());

        /// <summary>
        /// Watches paths below root.
        /// </summary>
        public PropertyChangedListener(object root)
        {
            _root = root;
            _rootNode = CreateNode("root", root);
        }

        /// <summary>
        /// When set, the node tree is written to the root's log after each change (DEBUG builds).
        /// </summary>
        public bool DebuggingEnabled { get; set; }

        /// <summary>
        /// Runs action whenever the property at the dotted path, or any object on the way to it,
        /// changes.
        /// </summary>
        public void RegisterOnPropertyChanged(string qualifiedPropertyName, Action action)
        {
            lock (_lock)
            {
                Attach(new ListenerLeaf(qualifiedPropertyName, action));
                DumpIfDebugging();
            }
        }

        /// <summary>
        /// Walks the leaf's path from the root, reusing or creating the nodes on the way.
        /// </summary>
        private void Attach(ListenerLeaf leaf)
        {
            var segments = leaf.PropertyName.Split('.');
            var node = _rootNode;
            for (int i = 0; i < segments.Length - 1; i++)
            {
                ListenerNode subNode;
                if (!node.TryGetSubNode(segments[i], out subNode))
                {
                    var value = GetPropertyValue(node.ReferencedObject, segments[i]);
                    if (value == null)
                    {
                        leaf.Orphaned = true;
                        node.AddOrphanedLeaf(segments[i], leaf);
                        return;
                    }

                    subNode = CreateNode(segments[i], value);
                    node.AddSubNode(segments[i], subNode);
                }

                node = subNode;
            }

            leaf.Orphaned = false;
            node.AddLeaf(segments[segments.Length - 1], leaf);
        }

        private ListenerNode CreateNode(string propertyName, object value)
        {
            var node = new ListenerNode(OnPropertyChanged, propertyName, value);
            ICollection<ListenerNode> nodes;
            if (!_objectToNodes.TryGetValue(value, out nodes))
            {
                nodes = new List<ListenerNode>();
                _objectToNodes.Add(value, nodes);
            }

            nodes.Add(node);
            return node;
        }

        private static object GetPropertyValue(object source, string propertyName)
        {
            for (var type = source.GetType(); type != null; type = type.BaseType)
            {
                var property = type.GetProperty(propertyName, PropertyFlags | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property.GetValue(source, null);
                }
            }

            throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} has no property {1}", source.GetType(), propertyName));
        }

        /// <summary>
        /// Collects the leaves to notify under the lock, then runs them outside it.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName ?? string.Empty;
            var toNotify = new List<ListenerLeaf>();
            lock (_lock)
            {
                ICollection<ListenerNode> nodes;
                if (!_objectToNodes.TryGetValue(sender, out nodes))
                {
                    return;
                }

                foreach (var node in nodes.ToList())
                {
                    ICollection<ListenerLeaf> leaves;
                    if (node.TryGetLeaves(propertyName, out leaves))
                    {
                        toNotify.AddRange(leaves);
                    }

                    // The object under this name changed: every path through it is rebuilt.
                    var moved = new List<ListenerLeaf>();
                    ListenerNode subNode;
                    if (node.TryGetSubNode(propertyName, out subNode))
                    {
                        moved.AddRange(subNode.GetAllSubLeafs());
                        subNode.Delete(_objectToNodes);
                        node.RemoveSubNode(propertyName);
                    }

                    if (node.TryGetOrphanedLeaves(propertyName, out leaves))
                    {
                        moved.AddRange(leaves);
                        node.RemoveOrphanedLeaf(propertyName);
                    }

                    moved.ForEach(Attach);
                    toNotify.AddRange(moved);
                }

                DumpIfDebugging();
            }

            foreach (var leaf in toNotify)
            {
                leaf.NotifyChange();
            }
        }

        private void DumpIfDebugging()
        {
            var log = _root as ICommonLog;
            if (DebuggingEnabled && log != null)
            {
                _rootNode.DumpListenerHierarchy(log);
            }
        }
    }
}
