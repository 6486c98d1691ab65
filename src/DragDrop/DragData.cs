/*
 * Bundles what one drag operation needs: the data object handed to the drop target, the effects
 * the source offers, and an optional preview. Only the data object is required.
 */
using System;
using System.Windows;

namespace Obrotro.Console.CommonControls.DragDrop
{
    public sealed class DragData
    {
        private readonly DataObject _data;

        private readonly DragDropEffects _dragEffects;

        private readonly DragUI _dragUI;

        /// <summary>
        /// When dragUI is left null, no preview window follows the pointer during the drag.
        /// </summary>
        public DragData(DataObject data, DragDropEffects dragEffects, DragUI dragUI = null)
        {
            if (null == data)
                throw new ArgumentNullException("data");
            _data = data;
            _dragEffects = dragEffects;
            _dragUI = dragUI;
        }

        public DataObject Data
        {
            get { return _data; }
        }

        public DragDropEffects DragEffects
        {
            get { return _dragEffects; }
        }

        public DragUI DragUI
        {
            get { return _dragUI; }
        }
    }
}
