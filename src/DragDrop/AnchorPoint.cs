using System;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// The point of the drag window that sits at the mouse: one horizontal and one vertical value;
    /// an axis with neither value is centred.
    /// </summary>
    [Flags]
    public enum AnchorPoint
    {
        /// <summary>
        /// The left edge is at the mouse.
        /// </summary>
        Left = 1,

        /// <summary>
        /// The right edge is at the mouse.
        /// </summary>
        Right = 2,

        /// <summary>
        /// Selects the horizontal value.
        /// </summary>
        HMask = Left | Right,

        /// <summary>
        /// The top edge is at the mouse.
        /// </summary>
        Top = 4,

        /// <summary>
        /// The bottom edge is at the mouse.
        /// </summary>
        Bottom = 8,

        /// <summary>
        /// Selects the vertical value.
        /// </summary>
        VMask = Top | Bottom
    }
}
