/*
 * Builds one node of a tree that tracks property-change subscriptions on a single object. When
 * that object implements INotifyPropertyChanged, the node subscribes through the WPF weak event
 * manager and passes every event it receives to the handler given at construction. Below the node,
 * callbacks are kept per property name as leaves and orphaned leaves, and child nodes are kept per
 * property name. Callers walk the tree with the TryGet methods and collect every leaf under a node
 * with GetAllSubLeafs. Delete tears down a whole subtree and keeps the caller's object-to-nodes
 * index in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Obrotro.Console.Common;
using System.Windows.Threading;

namespace Obrotro.Console.CommonControls.PropertyChangedSupport
{
    internal sealed class ListenerNode : IWeakEventListener
    {
        /// <summary>
        /// Called with the original sender and arguments for each event the weak event manager
        /// delivers to this node.
        /// </summary>
        readonly PropertyChangedEventHandler _propChangedHandler;
        /// <summary>
        /// One name can have several leaves, so each name maps to a list. This map exists from the
        /// start, while the two maps below stay null until their first Add call.
        /// </summary>
        readonly IDictionary<string, ICollection<ListenerLeaf>> _leaves = new Dictionary<string, ICollection<ListenerLeaf>>();
        IDictionary<string, ListenerNode> _subNodes;
        IDictionary<string, ICollection<ListenerLeaf>> _orphanedLeaves;

        /// <summary>
        /// All three arguments must be non-null. The subscription starts inside the constructor, so
        /// a node listens as soon as it exists; a node whose object lacks INotifyPropertyChanged
        /// never receives events.
        /// </summary>
        public ListenerNode(PropertyChangedEventHandler propChangedHandler, string propName, object referencedObject)
        {
            if (propChangedHandler == null)
            {
                throw new ArgumentNullException("propChangedHandler");
            }

            if (propName == null)
            {
                throw new ArgumentNullException("propName");
            }

            if (referencedObject == null)
            {
                throw new ArgumentNullException("referencedObject");
            }

            _propChangedHandler = propChangedHandler;
            ReferencedObject = referencedObject;
            // Runs last because ListenTarget reads ReferencedObject, which must already be set.
            this.AttachListener();
        }

        /// <summary>
        /// Delete also uses this object as the key for finding this node's entry in the shared
        /// object-to-nodes index.
        /// </summary>
        internal object ReferencedObject { get; private set; }

        public bool TryGetLeaves(string propertyName, out ICollection<ListenerLeaf> leaves)
        {
            return _leaves.TryGetValue(propertyName, out leaves);
        }

        /// <summary>
        /// Duplicates are kept. Adding two leaves for "Name" gives one list with two entries, and
        /// adding the same leaf twice stores it twice.
        /// </summary>
        internal void AddLeaf(string propName, ListenerLeaf leaf)
        {
            ICollection<ListenerLeaf> matchingLeaves;
            if (!_leaves.TryGetValue(propName, out matchingLeaves))
            {
                matchingLeaves = new List<ListenerLeaf>(1);
                _leaves.Add(propName, matchingLeaves);
            }

            matchingLeaves.Add(leaf);
        }

        /// <summary>
        /// Creates the orphaned map on the first call. The else branch skips the lookup because a
        /// newly made map is empty, so matchingLeaves stays null and a new list gets created.
        /// </summary>
        internal void AddOrphanedLeaf(string propName, ListenerLeaf leaf)
        {
            ICollection<ListenerLeaf> matchingLeaves = null;
            if (_orphanedLeaves == null)
            {
                _orphanedLeaves = new Dictionary<string, ICollection<ListenerLeaf>>();
            }
            else
            {
                _orphanedLeaves.TryGetValue(propName, out matchingLeaves);
            }

            if (matchingLeaves == null)
            {
                // I dont expect this to be a long list
                matchingLeaves = new List<ListenerLeaf>(1);
                _orphanedLeaves.Add(propName, matchingLeaves);
            }

            matchingLeaves.Add(leaf);
        }

        /// <summary>
        /// The order is this node's leaves, then its orphaned leaves, then each child's leaves
        /// depth-first, all gathered into one new list.
        /// </summary>
        internal IList<ListenerLeaf> GetAllSubLeafs()
        {
            List<ListenerLeaf> sublist = new List<ListenerLeaf>();
            ListenerNode.GetAllSubLeafs(sublist, this);
            return sublist;
        }

        /// <summary>
        /// Tears down this node and its whole subtree: each node drops itself from its object's entry
        /// in objectToNodes and unsubscribes before its children are deleted.
        /// </summary>
        internal void Delete(IDictionary<object, ICollection<ListenerNode>> objectToNodes)
        {
            // Other nodes of the same object stay listed; the entry goes with its last node.
            ICollection<ListenerNode> nodes;
            if (objectToNodes.TryGetValue(this.ReferencedObject, out nodes) && nodes.Remove(this) && nodes.Count == 0)
            {
                objectToNodes.Remove(this.ReferencedObject);
            }
            this.RemoveListener();
            if (_subNodes != null)
            {
                // Taking the first pair and removing it after the recursive call avoids changing
                // the dictionary while a foreach enumerates it. The child's Delete changes only
                // objectToNodes and the child's own maps.
                while (_subNodes.Count > 0)
                {
                    var pair = _subNodes.First();
                    pair.Value.Delete(objectToNodes);
                    _subNodes.Remove(pair);
                }
            }
            // Afterwards the node is empty and unsubscribed. AddLeaf still works, and AddSubNode
            // or AddOrphanedLeaf would create a new map.
            _orphanedLeaves = null;
            _leaves.Clear();
            _subNodes = null;
        }

        internal bool TryGetOrphanedLeaves(string propertyName, out ICollection<ListenerLeaf> orphanedLeaves)
        {
            if (_orphanedLeaves == null)
            {
                orphanedLeaves = null;
                return false;
            }

            return _orphanedLeaves.TryGetValue(propertyName, out orphanedLeaves);
        }

        /// <summary>
        /// Removes the whole list under that name, not a single leaf. An absent name or a missing
        /// map is a no-op.
        /// </summary>
        internal void RemoveOrphanedLeaf(string propertyName)
        {
            if (_orphanedLeaves == null)
            {
                return;
            }

            _orphanedLeaves.Remove(propertyName);
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Because")]
        internal bool TryGetSubNode(string propertyName, out ListenerNode subNode)
        {
            if (_subNodes == null)
            {
                subNode = null;
                return false;
            }

            return _subNodes.TryGetValue(propertyName, out subNode);
        }

        /// <summary>
        /// Only drops the mapping. It does not call Delete on the child, so the child's
        /// subscription and its index entry stay in place.
        /// </summary>
        internal void RemoveSubNode(string propertyName)
        {
            if (_subNodes == null)
            {
                return;
            }

            _subNodes.Remove(propertyName);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if that name already has a child node.
        /// </summary>
        internal void AddSubNode(string propName, ListenerNode listeningNode)
        {
            if (_subNodes == null)
            {
                _subNodes = new Dictionary<string, ListenerNode>();
            }

            _subNodes.Add(propName, listeningNode);
        }

        /// <summary>
        /// Null when the object does not implement INotifyPropertyChanged, and then both attach and
        /// remove do nothing.
        /// </summary>
        private INotifyPropertyChanged ListenTarget 
        { 
            get { return this.ReferencedObject as INotifyPropertyChanged; }
        }
        
        private void AttachListener()
        {
            if (this.ListenTarget == null)
            {
                return;
            }
            // With PropertyChangedEventManager, an empty property name subscribes to changes of
            // every property, so the handler filters by name itself.
            PropertyChangedEventManager.AddListener(this.ListenTarget, this, String.Empty);
        }

        private void RemoveListener()
        {
            if (this.ListenTarget == null)
            {
                return;
            }
            PropertyChangedEventManager.RemoveListener(this.ListenTarget, this, String.Empty);
        }

        /// <summary>
        /// A static recursive helper that appends into one shared list, so no intermediate lists
        /// are built per level.
        /// </summary>
        private static void GetAllSubLeafs(IList<ListenerLeaf> listToPopulate, ListenerNode node)
        {
            foreach (ListenerLeaf leaf in node._leaves.Values.SelectMany(leafList => leafList))
            {
                listToPopulate.Add(leaf);
            }

            if (node._orphanedLeaves != null)
            {
                foreach (ListenerLeaf leaf in node._orphanedLeaves.Values.SelectMany(leafList => leafList))
                {
                    listToPopulate.Add(leaf);
                }
            }

            if (node._subNodes != null)
            {
                foreach (ListenerNode subNode in node._subNodes.Values)
                {
                    ListenerNode.GetAllSubLeafs(listToPopulate, subNode);
                }
            }
        }

        #region IWeakEventListener Members

        /// <summary>
        /// Handles only events from PropertyChangedEventManager, so the cast to
        /// PropertyChangedEventArgs matches what that manager delivers. It returns false for any
        /// other manager.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                _propChangedHandler(sender, (PropertyChangedEventArgs)e);

                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method, along with their argument evaluation,
        /// from builds without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public void DumpListenerHierarchy(ICommonLog logger)
        {
            ListenerNode.DumpListenerHierarchy(logger, "root", this, 0);
        }

        [Conditional("DEBUG")]
        private static void DumpListenerHierarchy(ICommonLog logger, string key, ListenerNode node, int indentLevel)
        {
            // Two spaces per level, so a node at level 2 gets four spaces.
            string indent = new string(' ', indentLevel*2);
            
            logger.TraceMsg(indent + "Node: " + key);
            foreach (var leaf in node._leaves)
            {
                logger.TraceMsg(indent + "Leaf: " + leaf.Key);
                foreach (var leaflisten in leaf.Value)
                {
                    // Each leaf's own PropertyName goes two spaces deeper than its map key.
                    logger.TraceMsg(indent + "  " + leaflisten.PropertyName);
                }
            }

            if (node._orphanedLeaves != null)
            {
                foreach (var leaf in node._orphanedLeaves)
                {
                    logger.TraceMsg(indent + "Orphaned: " + leaf.Key);
                    foreach (var leaflisten in leaf.Value)
                    {
                        logger.TraceMsg(indent + "  " + leaflisten.PropertyName);
                    }
                }
            }

            if (node._subNodes != null)
            {
                foreach (var subNode in node._subNodes)
                {
                    ListenerNode.DumpListenerHierarchy(logger, subNode.Key, subNode.Value, indentLevel + 1);
                }
            }
        }
    }
}
