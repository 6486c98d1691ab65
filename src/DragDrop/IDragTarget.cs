using System.Windows;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// Accepts drops onto the items of an items control; attached through
    /// <see cref="DragDropHelper.DragTargetProperty"/>.
    /// </summary>
    public interface IDragTarget
    {
        /// <summary>
        /// Lets <paramref name="frameworkElement"/> take drops.
        /// </summary>
        void Attach(FrameworkElement frameworkElement);

        /// <summary>
        /// Stops taking drops on <paramref name="frameworkElement"/>.
        /// </summary>
        void Detach(FrameworkElement frameworkElement);
    }
}
