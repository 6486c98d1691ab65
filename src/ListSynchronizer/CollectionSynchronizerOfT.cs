/*
 * Mirrors changes between a list of TFirst and a list of TSecond, converting added items with the
 * delegate for that direction and, when asked, disposing the converted items it created once they
 * are removed. Change notices arrive as weak events; ReceiveWeakEvent picks the direction by the
 * sender's reference and PerformSyncAction dispatches on the action. The target list is
 * unregistered while it is updated, so its own notice does not echo back. Nothing is copied at
 * construction, listening starts only with Start, and all work must run on the creating dispatcher
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls.ListSynchronizer
{
    /// <summary>
    /// Sycnhronizes two lists so that changes to either one are automatically applied to the other.
    /// Alternate version of CollectionSynchronizer that provides slightly better error messages for use
    /// in strictly typed situations. See CollectionSynchronizer for documentation.
    /// Constructor is setup so that type inference makes it easier to use with lambdas
    /// </summary>
    public sealed class CollectionSynchronizer<TFirst, TSecond> : IWeakEventListener, IDisposable where TFirst : class where TSecond : class
    {
        #region Private Fields

        /// <summary>
        /// Captured from the constructing thread; Start, Stop, ReceiveWeakEvent and Dispose call
        /// VerifyAccess on it and throw on any other thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private bool _disposed;
        /// <summary>
        /// Reference comparison tracks each converted instance separately even when its type
        /// overrides Equals.
        /// </summary>
        private readonly HashSet<object> _convertedObjects = new HashSet<object>(new ObjectReferenceEqualityComparer());

        private readonly IList<TFirst> _firstList;
        private readonly IList<TSecond> _secondList;
        private readonly bool _disposeConvertedObjects;
        private readonly Func<TFirst, TSecond> _firstToSecondConverter;
        private readonly Func<TSecond, TFirst> _secondToFirstConverter;

        #endregion

        #region Constructors

        public CollectionSynchronizer(IList<TFirst> firstList, IList<TSecond> secondList, Func<TFirst, TSecond> firstToSecond, Func<TSecond, TFirst> secondToFirst, bool disposeConvertedObjects)
        {
            if (firstList == null) throw new ArgumentNullException("firstList");
            if (secondList == null) throw new ArgumentNullException("secondList");
            // Only the case of both converters being null is rejected; a direction's converter is
            // used only for Add, Replace and Reset from that side.
            if (firstToSecond == null && secondToFirst == null) throw new ArgumentNullException("firstToSecond", "At least one converter must be supplied");

            _firstList = firstList;
            _secondList = secondList;
            _firstToSecondConverter = firstToSecond;
            _secondToFirstConverter = secondToFirst;
            _disposeConvertedObjects = disposeConvertedObjects;
            // FromThread returns null on a thread without a dispatcher, which the next line turns
            // into an exception.
            _dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
            if (_dispatcher == null) throw new InvalidOperationException("CollectionSynchronizer must be used on the Dispatcher thread");
        }

        #endregion
        #region Private Methods

        private void RegisterForListChanges<T>(IList<T> selectedItems)
        {
            var observableCollection = selectedItems as INotifyCollectionChanged;
            if (observableCollection != null)
            {
                // Registered weakly, so the lists do not keep this synchronizer alive; a list that
                // raises no change notices is not watched.
                CollectionChangedEventManager.AddListener(observableCollection, this);
            }
        }

        private void UnRegisterForListChanges<T>(IList<T> selectedItems)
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
            _dispatcher.VerifyAccess();
            UnRegisterForListChanges(_firstList);
            UnRegisterForListChanges(_secondList);
        }

        /// <summary>
        /// Start the synchronizer processing changes to the two lists
        /// </summary>
        public void Start()
        {
            _dispatcher.VerifyAccess();
            // Both lists are watched, so either one may drive changes.
            RegisterForListChanges(_firstList);
            RegisterForListChanges(_secondList);
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            _dispatcher.VerifyAccess();
            var observableCollection = sender as IList;
            var collectionChangeArgs = e as NotifyCollectionChangedEventArgs;

            if (observableCollection == null || collectionChangeArgs == null)
            {
                return false;
            }

            // Reference comparison picks the direction; a sender that is neither list changes
            // nothing but is still reported as handled.
            if (observableCollection == _firstList)
            {
                PerformSyncAction(_firstList, _secondList, _firstToSecondConverter, collectionChangeArgs);
            }
            else if (observableCollection == _secondList)
            {
                PerformSyncAction(_secondList, _firstList, _secondToFirstConverter, collectionChangeArgs);
            }
            return true;
        }

        private void PerformSyncAction<TFrom, TTo>(IEnumerable<TFrom> senderList, IList<TTo> listToUpdate, Func<TFrom, TTo> converter, NotifyCollectionChangedEventArgs args)
        {
            // Unregistering the target first keeps the edits below from raising notices that would
            // be mirrored back onto the source.
            UnRegisterForListChanges(listToUpdate);
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddAction(listToUpdate, args, converter);
                    break;
                case NotifyCollectionChangedAction.Move:
                    MoveAction(listToUpdate, args);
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
            RegisterForListChanges(listToUpdate);
        }

        /// <summary>
        /// Here TA is the target element type and TB the source element type. A
        /// ObrotroObservableCollection target receives all items through one AddRange call. Any
        /// other target receives them one at a time.
        /// </summary>
        private void ResetAction<TA, TB>(ICollection<TA> listToUpdate, IEnumerable<TB> sourceList, Func<TB, TA> converter)
        {
            DisposeItems(listToUpdate);
            listToUpdate.Clear();
            var obrotroListToUpdate = listToUpdate as ObrotroObservableCollection<TA>;
            if (obrotroListToUpdate != null)
            {
                obrotroListToUpdate.AddRange(sourceList.Select(converter));
            }
            else
            {
                foreach (var item in sourceList)
                {
                    listToUpdate.Add(converter(item));
                }
            }
            // Every item now in the target was converted here, so each is recorded for disposal.
            _convertedObjects.UnionWith(listToUpdate.Cast<object>());
        }

        /// <summary>
        /// Moves are applied by index without conversion, so both lists must hold matching items in
        /// matching order. For example, with OldStartingIndex 0, NewStartingIndex 2 and one item,
        /// the target element at 0 is removed and reinserted at 2.
        /// </summary>
        private static void MoveAction<T>(IList<T> destinationlist, NotifyCollectionChangedEventArgs args)
        {
            var count = args.OldItems.Count;
            for (int i = 0; i < count; i++)
            {
                var item = destinationlist[i + args.OldStartingIndex];
                destinationlist.RemoveAt(i + args.OldStartingIndex);
                destinationlist.Insert(i + args.NewStartingIndex, item);
            }
        }

        private void ReplaceAction<TA, TB>(IList<TA> destinationlist, NotifyCollectionChangedEventArgs args, Func<TB, TA> converter)
        {
            // Just remove all + add everything back for now
            RemoveAction(destinationlist, args);
            AddAction(destinationlist, args, converter);
        }

        private void AddAction<TA, TB>(IList<TA> destinationlist, NotifyCollectionChangedEventArgs args, Func<TB, TA> converter)
        {
            var count = args.NewItems.Count;
            for (int i = 0; i < count; i++)
            {
                // A position past the end also appends; for example, NewStartingIndex 4 with a
                // 3-item target adds the item at position 3.
                int index = args.NewStartingIndex + i;
                // The cast throws InvalidCastException if the source reports an item that is not a
                // TB.
                var itemToAdd = (TB) args.NewItems[i];
                var convertedItem = converter(itemToAdd);
                // An Add without a position (-1) appends.
                if (args.NewStartingIndex < 0 || index > destinationlist.Count)
                {
                    destinationlist.Add(convertedItem);
                }
                else
                {
                    destinationlist.Insert(index, convertedItem);
                }
                _convertedObjects.Add(convertedItem);
            }
        }

        private void RemoveAction<T>(IList<T> destinationlist, NotifyCollectionChangedEventArgs args)
        {
            for (int i = 0; i < args.OldItems.Count; i++)
            {
                // Each pass reads OldStartingIndex itself, because each removal shifts the next
                // item into that slot; removing 2 items at index 1 deletes target positions 1 and
                // 2.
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
        /// Only tracked items are affected, so items placed in a list by other code are never
        /// disposed; the tracking entry is dropped whether or not disposal is enabled.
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
        }

        private void Dispose(bool disposing)
        {
            // Even disposal must run on the dispatcher thread.
            _dispatcher.VerifyAccess();
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Stop unregisters from both lists.
                Stop();
                if (_disposeConvertedObjects && _convertedObjects != null)
                {
                    // Every item still tracked is disposed, even if it is still in a list; the set
                    // is not cleared, and the _disposed flag keeps a second call from repeating
                    // this.
                    foreach (var item in _convertedObjects)
                    {
                        var disposableItem = item as IDisposable;
                        if (disposableItem != null)
                        {
                            disposableItem.Dispose();
                        }
                    }
                }
            }

            _disposed = true;
        }

        #endregion
    }
}
