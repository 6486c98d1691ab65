using System;
using System.Windows;
using Unity;

namespace Obrotro.Console.CommonControls.DragDrop {
    /// <summary>
    /// Is the delegate to get the data to be dragged in a drag operation for a particular view model.
    /// </summary>
    /// <param name="sourceViewModel"> view model to whose corresponding view data will be dragged.</param>
    /// <returns> <see cref="DragData" />.</returns>
    public delegate DragData GetDataToDragHandler(object sourceViewModel);

    /// <summary>
    /// Is the delegate that will be called when a drag operation with a particular view model as the source 
    /// is completed.
    /// </summary>
    /// <param name="result"><see cref="DragDropEffects" /> of the result of the drag.</param>
    public delegate void DragCompleteHandler(DragDropEffects result);

    /// <summary>
    /// Defines a DragSourceHandler that implements the IDragSource interface for enabling drag operations.
    /// </summary>
    public sealed class DragSourceHandler : DragSourceHandlerBase
    {
        /// <summary>
        /// Receives the DataContext of the item container that was pressed; it may return null to
        /// refuse the drag.
        /// </summary>
        private readonly GetDataToDragHandler _getDataToDrag;

        /// <summary>
        /// Optional; when null, drag completion is ignored.
        /// </summary>
        private readonly DragCompleteHandler _dragComplete;

        /// <summary>
        /// Constructs an instance of the <see cref="DragSourceHandler"/> that is use to customize the drag and drop
        /// operation.
        /// </summary>
        /// <param name="container">Unity container <see cref="IUnityContainer"/> which provides the dependency injection container to the <see cref="ViewModelBase"/>.</param>
        /// <param name="getDataToDrag">This is called on the mouse down event to get the data to drag for a particular view.</param>
        /// <param name="dragComplete">This is called when the data is dropped to perform any post-drop actions.</param>
        public DragSourceHandler(IUnityContainer container, GetDataToDragHandler getDataToDrag, DragCompleteHandler dragComplete = null) : base(container)
        {
            // Only getDataToDrag is required; dragComplete may be left null.
            if (null == getDataToDrag)
                throw new ArgumentNullException("getDataToDrag");
            _getDataToDrag = getDataToDrag;
            _dragComplete = dragComplete;
        }

        protected override void OnDragComplete(DragDropEffects result)
        {
            if (null != _dragComplete)
                _dragComplete(result);
        }

        protected override DragData GetDataToDrag(FrameworkElement uiControl)
        {
            // The clicked item container's DataContext is passed, not the container itself.
            return _getDataToDrag(uiControl.DataContext);
        }
    }
}
