/*
 * Observable collection that fills itself with converted copies of a base list, then stays linked
 * both ways to that list through a CollectionSynchronizer. The synchronizer converts items in each
 * direction and disposes converted items it adds later once they are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls.ListSynchronizer
{
    /// <summary>
    /// A ObrotroObservableCollection that is linked to another collection and keeps changes synchronized
    /// between the two collections.
    /// </summary>
    public sealed class SynchronizingObservableCollection<TBase, TThis> : ObrotroObservableCollection<TThis>, IDisposable where TBase : class where TThis : class
    {
        private readonly CollectionSynchronizer<TBase, TThis> _synchronizer;

        private bool _disposed;

        public SynchronizingObservableCollection(IList<TBase> baseList, Func<TBase, TThis> baseToThis, Func<TThis, TBase> thisToBase)
        {
            if (baseList == null) throw new ArgumentNullException("baseList");
            // These first items are added before the synchronizer exists, so it never tracks or
            // disposes them; a null baseToThis makes Select throw here.
            AddRange(baseList.Select(baseToThis));
            // The synchronizer must be created on a dispatcher thread, so this constructor throws
            // on any other thread.
            _synchronizer = new CollectionSynchronizer<TBase, TThis>(baseList, this, baseToThis, thisToBase, true);
            _synchronizer.Start();
        }

        #region Dispose Pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only an explicit Dispose reaches the synchronizer; the finalizer path just
                    // sets the flag.
                    _synchronizer.Dispose();
                }

                _disposed = true;
            }
        }

        ~SynchronizingObservableCollection()
        {
            Dispose(false);
        }

        #endregion Dispose Pattern
    }
}
