using System.Windows;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// Starts drags from the items of an items control; attached through
    /// <see cref="DragDropHelper.DragSourceProperty"/>.
    /// </summary>
    public interface IDragSource
    {
        /// <summary>
        /// Starts listening to the mouse on <paramref name="frameworkElement"/>.
        /// </summary>
        void Attach(FrameworkElement frameworkElement);

        /// <summary>
        /// Stops listening to <paramref name="frameworkElement"/>.
        /// </summary>
        void Detach(FrameworkElement frameworkElement);
    }
}
