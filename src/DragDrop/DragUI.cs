using System.Windows;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// What the window that follows the mouse during a drag shows, and where it sits.
    /// </summary>
    public sealed class DragUI
    {
        /// <summary>
        /// Gets or sets the content of the drag window: a UI element, or a view model whose view is
        /// registered with <c>DataTemplated</c>.
        /// </summary>
        public object DragUIElement { get; set; }

        /// <summary>
        /// Gets or sets the point of the window that sits at the mouse.
        /// </summary>
        public AnchorPoint AnchorPoint { get; set; }

        /// <summary>
        /// Gets or sets how far the window is moved from its anchored position.
        /// </summary>
        public Vector Offset { get; set; }
    }
}
