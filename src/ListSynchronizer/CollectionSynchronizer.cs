using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls.ListSynchronizer
{
    /// <summary>
    /// Sycnhronizes two lists so that changes to either one are automatically applied to the other
    /// </summary>
    public class CollectionSynchronizer : IWeakEventListener, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Identity converter for the two-list constructor, so both lists hold the same item
        /// instances.
        /// </summary>
        private static readonly Func<object, object> _nullConverter = 
            x => x;

        private bool _disposed;
        /// <summary>
        /// Compares by reference, so items that override Equals are still tracked one instance at a
        /// time. Only items added through AddAction or a Reset are recorded here. Items copied at
        /// start-up are not recorded and are never disposed by this class.
        /// </summary>
        private readonly HashSet<object> _convertedObjects = new HashSet<object>(new ObjectReferenceEqualityComparer());

        private readonly IList _firstList;
        private readonly IList _secondList;
        private bool _isRunning;
        private readonly bool _disposeConvertedObjects;
        private readonly Func<object, object> _firstToSecondConverter;
        private readonly Func<object, object> _secondToFirstConverter;
        /// <summary>
        /// Set while this synchronizer writes to a list. That write raises the list's own
        /// CollectionChanged, which must not be copied back to the list it came from.
        /// </summary>
        private bool _updating;

        #endregion

        #region Constructors

        /// <summary>
        /// Uses identity converters in both directions and never disposes items.
        /// </summary>
        public CollectionSynchronizer(IList firstList, IList secondList)
            : this(firstList, secondList, _nullConverter, _nullConverter, false)
        {
        }

        /// <summary>
        /// The first and second iLists the CollectionSynchronizer synchronizes
        /// </summary>
        /// <param name="firstList">First list the synchronizer will sync with. Cannot be null.</param>
        /// <param name="secondList">Second list the synchronizer will sync with.  Cannot be null.</param>
        /// <param name="firstToSecond">Function to convert items of the first list to items of the second list</param>
        /// <param name="secondToFirst">Function to convert items of the second list to items of the first list</param>
        /// <param name="disposeConvertedObjects">
        /// If true CollectionChangeSynchronizer will call dispose on any objects it has converted if the items are removed from a collection
        /// This should only be true is the items that are being converted have no references to the items produced by the conversions
        /// </param>
        public CollectionSynchronizer(IList firstList, IList secondList, Func<object, object> firstToSecond, Func<object, object> secondToFirst, bool disposeConvertedObjects)
        {
            if (firstList == null) throw new ArgumentNullException("firstList");
            if (secondList == null) throw new ArgumentNullException("secondList");
            if (firstToSecond == null) throw new ArgumentNullException("firstToSecond");
            if (secondToFirst == null) throw new ArgumentNullException("secondToFirst");

            // If both arguments were the same list, every change would be applied to that list a
            // second time.
            if (firstList == secondList) throw new InvalidOperationException("First and second lists cannot be the same list");
            // At least one side must be writable, or no change could ever be applied.
            if (firstList.IsReadOnly && secondList.IsReadOnly) throw new InvalidOperationException("Both lists cannot be readonly");

            _firstList = firstList;
            _secondList = secondList;
            _firstToSecondConverter = firstToSecond;
            _secondToFirstConverter = secondToFirst;
            _disposeConvertedObjects = disposeConvertedObjects;
            // Start throws when both lists already hold items, so the constructor throws too.
            Start();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lists that do not implement INotifyCollectionChanged are not watched. The weak event
        /// manager keeps the lists from holding this synchronizer alive.
        /// </summary>
        private void RegisterForListChanges(IList selectedItems)
        {
            var observableCollection = selectedItems as INotifyCollectionChanged;
            if (observableCollection != null)
            {
                CollectionChangedEventManager.AddListener(observableCollection, this);
            }
        }

        private void UnRegisterForListChanges(IList selectedItems)
        {
            var observableCollection = selectedItems as INotifyCollectionChanged;
            if (observableCollection != null)
            {
                CollectionChangedEventManager.RemoveListener(observableCollection, this);
            }
        }

        /// <summary>
        /// Stop the synchronizer processing changes from the two lists
        /// </summary>
        public void Stop()
        {
            // Calling Stop twice in a row throws.
            if (!_isRunning)
            {
                throw new InvalidOperationException("CollectionSynchronizer is not running");
            }
            UnRegisterForListChanges(_firstList);
            UnRegisterForListChanges(_secondList);
            _isRunning = false;
        }

        /// <summary>
        /// Start the synchronizer processing changes to the two lists
        /// </summary>
        public void Start()
        {
            if (_isRunning)
            {
                throw new InvalidOperationException("CollectionSynchronizer is already running");
            }
            // Start-up copies one whole list into the other and never merges, so one side must be
            // empty.
            if (_firstList.Count != 0 && _secondList.Count != 0)
            {
                throw new InvalidOperationException("At least one list must be empty");
            }
            _isRunning = true;

            // The non-empty list is the source. When both are empty, nothing is copied.
            if (_firstList.Count > 0)
            {
                SynchronizeListsOnStartUp(_secondList, _firstList, _firstToSecondConverter);
            }
            else if (_secondList.Count > 0)
            {
                SynchronizeListsOnStartUp(_firstList, _secondList, _secondToFirstConverter);
            }

            // A list is watched only when its counterpart can be written. Changes to the first
            // list go to the second, so the second must not be read-only.
            if (!_secondList.IsReadOnly)
            {
                RegisterForListChanges(_firstList);
            }

            if (!_firstList.IsReadOnly)
            {
                RegisterForListChanges(_secondList);
            }
        }

        /// <summary>
        /// The target comes first and the source second, the reverse of the order in
        /// PerformSyncAction.
        /// </summary>
        private static void SynchronizeListsOnStartUp(IList to, IList from, Func<object, object> converter)
        {
            if (to.IsReadOnly)
            {
                throw new InvalidOperationException("Target list is readonly");
            }
            foreach (object o in from)
            {
                to.Add(converter(o));
            }
        }

        /// <summary>
        /// Returning false tells the event manager the event was not handled. That happens when the
        /// sender is not an IList or the args are not collection-change args.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // The target list raises its change event during the write, and this returns early for
            // it.
            if (_updating)
            {
                return true;
            }

            var observableCollection = sender as IList;
            var collectionChangeArgs = e as NotifyCollectionChangedEventArgs;

            if (observableCollection == null || collectionChangeArgs == null)
            {
                return false;
            }

            // The finally block clears the flag even when a converter or a list operation throws.
            // Otherwise every later change would be ignored.
            try
            {
                _updating = true;
                if (observableCollection == _firstList)
                {
                    PerformSyncAction(_firstList, _secondList, _firstToSecondConverter, collectionChangeArgs);
                }
                else if (observableCollection == _secondList)
                {
                    PerformSyncAction(_secondList, _firstList, _secondToFirstConverter, collectionChangeArgs);
                }
            }
            finally
            {
                _updating = false;
            }
            return true;
        }

        private void PerformSyncAction(IEnumerable senderList, IList listToUpdate, Func<object, object> converter, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddAction(listToUpdate, args, converter);
                    break;
                case NotifyCollectionChangedAction.Move:
                    MoveAction(listToUpdate, args, converter);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ReplaceAction(listToUpdate, args, converter);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveAction(listToUpdate, args);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetAction(listToUpdate, senderList, converter);
                    break;
            }
        }

        /// <summary>
        /// A Reset carries no item details, so the target is rebuilt from the whole source. Tracked
        /// converted items in the target are disposed before the clear, and the new ones recorded.
        /// </summary>
        private void ResetAction(IList listToUpdate, IEnumerable sourceList, Func<object, object> converter)
        {
            DisposeItems(listToUpdate);
            listToUpdate.Clear();
            foreach (object item in sourceList)
            {
                listToUpdate.Add(converter(item));
            }
            _convertedObjects.UnionWith(listToUpdate.Cast<object>());
        }

        /// <summary>
        /// Moved items are removed at the old index and converted again at the new index. The
        /// previous converted instances are disposed if tracked.
        /// </summary>
        private void MoveAction(IList listToUpdate, NotifyCollectionChangedEventArgs args, Func<object, object> converter)
        {
            // Just remove all + add everything back for now
            RemoveAction(listToUpdate, args);
            AddAction(listToUpdate, args, converter);
        }

        private void ReplaceAction(IList listToUpdate, NotifyCollectionChangedEventArgs args, Func<object, object> converter)
        {
            // Just remove all + add everything back for now
            RemoveAction(listToUpdate, args);
            AddAction(listToUpdate, args, converter);
        }

        private void AddAction(IList destinationlist, NotifyCollectionChangedEventArgs args, Func<object, object> converter)
        {
            var count = args.NewItems.Count;
            for (int i = 0; i < count; i++)
            {
                // If the source position is past the end of the target, or not given (-1), the
                // item is appended instead of inserted. For example, index 5 with a target count
                // of 3 adds at position 3.
                int index = args.NewStartingIndex + i;
                var itemToAdd = args.NewItems[i];
                var convertedItem = converter(itemToAdd);
                if (args.NewStartingIndex < 0 || index > destinationlist.Count)
                {
                    destinationlist.Add(convertedItem);
                }
                else
                {
                    destinationlist.Insert(index, convertedItem);
                }
                // Recorded so DisposeItem can dispose it when it is later removed.
                _convertedObjects.Add(convertedItem);
            }
        }

        private void RemoveAction(IList destinationlist, NotifyCollectionChangedEventArgs args)
        {
            // Each RemoveAt shifts the next old item into the same slot. With OldStartingIndex 2
            // and three old items, the original positions 2, 3 and 4 are removed.
            for (int i = 0; i < args.OldItems.Count; i++)
            {
                var item = destinationlist[args.OldStartingIndex];
                destinationlist.RemoveAt(args.OldStartingIndex);
                DisposeItem(item);
            }
        }

        private void DisposeItems(IEnumerable items)
        {
            foreach (var item in items)
            {
                DisposeItem(item);
            }
        }

        /// <summary>
        /// Only items this synchronizer converted are disposed, and only when the flag is set. The
        /// record is dropped in either case, so an item is never disposed twice.
        /// </summary>
        private void DisposeItem(object item)
        {
            if (_convertedObjects.Contains(item))
            {
                if (_disposeConvertedObjects)
                {
                    var disposableItem = item as IDisposable;
                    if (disposableItem != null)
                    {
                        disposableItem.Dispose();
                    }
                }
                _convertedObjects.Remove(item);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path only sets the flag and touches no other object. Disposing stops the
        /// synchronization and forgets the converted items, so none is disposed twice.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && _isRunning)
                {
                    Stop();
                }
                if (disposing && _disposeConvertedObjects && _convertedObjects != null)
                {
                    foreach (var item in _convertedObjects)
                    {
                        var disposableItem = item as IDisposable;
                        if (disposableItem != null)
                        {
                            disposableItem.Dispose();
                        }
                    }
                    _convertedObjects.Clear();
                }
                _disposed = true;
            }
        }

        ~CollectionSynchronizer()
        {
            Dispose(false);
        }

        #endregion
    }
}
