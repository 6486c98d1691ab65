using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    /// <summary>
    /// Generates ObrotroTreeViewItem containers so that root items get the space-bar and indent
    /// behaviour.
    /// </summary>
    public class ObrotroTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ObrotroTreeViewItem();
        }
    }
}
