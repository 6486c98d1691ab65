using System.Collections;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    /// <summary>
    /// A tree node that supplies its own children; <see cref="DynamicTreeViewManager"/> loads them
    /// in the background when the node is first expanded.
    /// </summary>
    public interface IDynamicChildProvider
    {
        /// <summary>
        /// Gets the children of the node. Called on a background thread.
        /// </summary>
        IEnumerable GetChildren();
    }
}
