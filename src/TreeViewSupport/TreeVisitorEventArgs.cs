using System;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    /// <summary>
    /// Passed to the visitor of <see cref="DynamicTreeViewManager.TraverseTree"/> for each node; the
    /// visitor says whether to go into the node's children or to stop the walk.
    /// </summary>
    public class TreeVisitorEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a visit of <paramref name="item"/>.
        /// </summary>
        public TreeVisitorEventArgs(TreeItemViewModel item)
        {
            Item = item;
        }

        /// <summary>
        /// Gets the node being visited.
        /// </summary>
        public TreeItemViewModel Item { get; private set; }

        /// <summary>
        /// Gets or sets whether the node's children are visited (loading them if needed). False by default.
        /// </summary>
        public bool VisitChildren { get; set; }

        /// <summary>
        /// Gets or sets whether the whole walk stops after this node.
        /// </summary>
        public bool Abort { get; set; }
    }
}
