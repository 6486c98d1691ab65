using System;
using System.Windows;
using Unity;

namespace Obrotro.Console.CommonControls.DragDrop
{
    /// <summary>
    /// Defines the types of drop targets when dropping a drag-able element.
    /// </summary>
    public enum DropTargetLocation
    {
        /// <summary>
        /// The drop target is over the item.
        /// </summary>
        OverItem,
        /// <summary>
        /// The drop target is close to the previous item.
        /// </summary>
        NearPrevious,
        /// <summary>
        /// The drop target is close to the next immediate item.
        /// </summary>
        NearNext
    }

    /// <summary>
    /// Is the delegate to define actions that need to be executed when a data entity is dropped.
    /// </summary>
    /// <param name="targetViewModel">The view model that corresponds to the drop target.</param>
    /// <param name="data">The Data Object that represents the data entity being dropped.</param>
    /// <param name="allowedEffects">Defines the effects on the Data Object which have to be executed when the link is dropped</param>
    /// <param name="location">The location where the DataObject is dropped relative to the drop target.  If there is no drop target the value will be null.</param>
    /// <returns></returns>
    public delegate DragDropEffects PerformDropHandler(object targetViewModel, IDataObject data, DragDropEffects allowedEffects, DropTargetLocation? location);

    /// <summary>
    /// Is the delegate to define actions that need to be executed when a drag-able element is hovered over a 
    /// drop target.
    /// </summary>
    /// <param name="targetViewModel">The view model that corresponds to the drop target.</param>
    /// <param name="data">The Data Object that represents the hovering link.</param>
    /// <param name="allowedEffects">Defines the effects on the Data Object which have to be executed when the link is dropped</param>
    /// <param name="location">The location where the DataObject would cause the drop relative to the drop target.   If there is no drop target the value will be null.</param>
    /// <returns></returns>
    public delegate DragDropEffects CanDropHandler(object targetViewModel, IDataObject data, DragDropEffects allowedEffects, DropTargetLocation? location);

    /// <summary>
    /// Defines a DragTargetHandler that implements the IDragTarget interface for enabling the drop action.
    /// </summary>
    public sealed class DragTargetHandler : DragTargetHandlerBase
    {
        /// <summary>
        /// Both delegates are required. canDrop may be called many times per drag; performDrop is
        /// called at most once per drop.
        /// </summary>
        private readonly CanDropHandler _canDrop;

        private readonly PerformDropHandler _performDrop;

        /// <summary>
        /// Constructs an instance of the DragTargetHandler that it is used to customize the drop action of a drag 
        /// and drop operation.
        /// </summary>
        /// <param name="container">Unity container <see cref="IUnityContainer"/> which provides the dependency injection container to the <see cref="ViewModelBase"/>.</param>
        /// <param name="canDrop">Action called during drag operation when the drag enters the drop target.</param>
        /// <param name="performDrop">Action called on the mouse drop to trigger the actions that need to be performed on the drop.</param>
        public DragTargetHandler(IUnityContainer container, CanDropHandler canDrop, PerformDropHandler performDrop) : base(container)
        {
            if (null == canDrop)
                throw new ArgumentNullException("canDrop");
            if (null == performDrop)
                throw new ArgumentNullException("performDrop");
            _canDrop = canDrop;
            _performDrop = performDrop;
        } 

        /// <summary>
        /// Called on every drag-over and once more at drop. Returning None refuses the drop.
        /// targetViewModel and location are null when not over an item.
        /// </summary>
        protected override DragDropEffects OnCanDrop(DragEventArgs e, object targetViewModel, DropTargetLocation? location)
        {
            // this method is called when an object dragged is entering a target to see if the drop is allowed there
            return _canDrop(targetViewModel, e.Data, e.AllowedEffects, location);
        }

        /// <summary>
        /// Called only when canDrop allowed the drop at that moment. The result becomes the effect
        /// reported back to the drag source.
        /// </summary>
        protected override DragDropEffects OnPerformDrop(DragEventArgs e, object targetViewModel, DropTargetLocation? location)
        {
            return _performDrop(targetViewModel, e.Data, e.AllowedEffects, location);
        }
    }
}
