using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// An <see cref="ObservableCollection{T}"/> that can add many items with one change notification.
    /// </summary>
    public class ObrotroObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Adds the items at the end and then raises one Reset notification (list views do not accept
        /// a multi-item Add).
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            CheckReentrancy();
            foreach (var item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
