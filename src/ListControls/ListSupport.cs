using Obrotro.Console.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// A special group header object that is provided when no grouping has been specified on 
    /// a group header list.
    /// </summary>
    /// <remarks>Just to be safe we make the instance compare very low so that it always comes first
    /// in any sorts.</remarks>
    public sealed class NullGroupHeader : IGroupHeader
    {
        
        #region IGroupHeader Members

        public bool IsExpanded { get; set; }

        public event EventHandler ExpandedChanged;

        public string PropertyName { get; set; }

        #endregion

        #region IComparable

        /// <summary>
        /// <see cref="IComparable"/>
        /// </summary>
        /// <returns>Returns 0 when compared with another NullGroupHeader, otherwise -1.</returns>
        public int CompareTo(object obj)
        {
            // Anything that is not a NullGroupHeader compares lower than this one, which puts this
            // header before every other header in a sort.
            if (!(obj is NullGroupHeader)) return -1;
            return 0;
        }

        /// <summary>
        /// Instance of this type.
        /// </summary>
        public static readonly NullGroupHeader Instance = new NullGroupHeader();

        #endregion
    }

    /// <summary>
    /// Provides support for the <see cref="ListBoxEx"/> and <see cref="CheckListBoxEx"/> controls. Having
    /// this as a single class that then forwards information to the controls allows us to implement the 
    /// controls separately without having to worry about their inheritance models.
    /// </summary>
    internal sealed class ListSupport
    {

        #region Constructor

        public ListSupport(IObrotroListControl listControl)
        {
            if (listControl == null) throw new ArgumentNullException("listControl");
            // The dispatcher of the list control is needed so that the header state is always
            // updated on the thread that owns the control.
            _headerCheckedUpdatePending = false;
            _listControl = listControl;
            //we now get the dispatcher for the main list as we need this later to ensure that we 
            //are running its context when updating the header
            DependencyObject listControlDependencyObject = _listControl as DependencyObject;
            if(listControlDependencyObject != null)
            {
                _dispatcher = listControlDependencyObject.Dispatcher;
            }
            // Controls that are not dependency objects give no dispatcher, so they are rejected
            // here rather than failing later when a header update is queued.
            if (_dispatcher == null) throw new System.InvalidOperationException("Could not retrieve the dispatcher from the IObrotroListControl");
            
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Helper method to toggle the values of all of the checked items. IF the first listbox item is checked
        /// then it unchecks all of them, if its unchecked then it will check all of the list box items.
        /// </summary>
        /// <param name="selection">Currently selected items to toggle.</param>
        public static void ToggleSelectedItemsCheckedState(IEnumerable selection)
        {
            bool newCheckedState = false;
            bool first = false;
            // Disabled items and items that are not ViewModelBase are left untouched.
            IEnumerable<ViewModelBase> enabledItems = from ViewModelBase vmb in selection.OfType<ViewModelBase>()
                                                      where vmb.IsEnabled
                                                      select vmb;

            foreach (ViewModelBase vmb in enabledItems)
            {
                if (first == false)
                {
                    // The first enabled item sets the direction for all: if it is unchecked or
                    // indeterminate, everything is checked; if it is checked, everything is
                    // unchecked.
                    newCheckedState = vmb.IsChecked != true;
                    first = true;
                }
                vmb.IsChecked = newCheckedState;
            }
        } 

        #endregion

        #region Callbacks

        /// <summary>
        /// Invoked when the header checked value changes. When this occurs we need to update the check state on all
        /// all list items to the value described by the header.
        /// </summary>
        internal void OnHeaderCheckedChanged()
        {
            // A header change caused by recomputing the header from the items must not be pushed
            // back onto the items.
            if (_updatingItemCheckBox) return;
            // While this is set, item change handlers still update CheckedItems but skip queuing a
            // header recompute for every single item.
            _updatingHeaderCheckBox = true;
            //We effectively want to select all items that aren't disabled.
            bool value = _listControl.IsHeaderChecked == true;

            // Only enabled items follow the header; disabled items keep their own state.
            IEnumerable<ViewModelBase> enabledItems = _listControl.Items.OfType<ViewModelBase>().Where(viewModel => viewModel.IsEnabled);
            foreach (ViewModelBase item in enabledItems)
            {
                item.IsChecked = value;
            }

            _updatingHeaderCheckBox = false;
        }

        /// <summary>
        /// Attaches event handlers to the supplied collection object.
        /// </summary>
        /// <remarks>
        /// This is useful when constructing an alternative IObrotroListControl object e.g. CheckListBoxEx
        /// </remarks>
        internal void OnCheckedItemsCollectionChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            
            //attach/detach the events that deal with when the CheckedItems, 
            //there is no need to hookup to non NotifyPropertyChanged collections, 
            //so attach the change handlers to what we can.
            if (e.OldValue != null)
            {
                INotifyCollectionChanged observableOldCollection = e.OldValue as INotifyCollectionChanged;
                if (observableOldCollection != null)
                {
                    observableOldCollection.CollectionChanged -= OnCheckItemsChanged;
                    // Listeners are dropped from all items, which also takes them out of the old
                    // collection before the new one is bound.
                    RemoveAllListeners();
                }
            }

            //ensure that the bound collection is up to date. 
            _listControl.Items.OfType<ViewModelBase>()
                .Where(viewModel => viewModel.IsChecked == true)
                .ForEach(AddItemToCheckedItems);

            // Only a collection that reports its changes is watched; a plain list is still filled
            // with the checked items above but is never watched.
            INotifyCollectionChanged observableNewCollection = _listControl.CheckedItems as INotifyCollectionChanged;
            if (observableNewCollection != null)
            {
                observableNewCollection.CollectionChanged += OnCheckItemsChanged;
                AddListeners(_listControl.Items);
            }

        }

        /// <summary>
        /// Invoked when the binding to the collection of checked items changes. The control is not aware if 
        /// the provided IEnumerable object supports being synchronized in a two way method, however if it 
        /// supports ICollection from the System.Collections.Generic library then it should be safe to change.
        /// 
        /// If this method is invoked externally so the collection has changed all of the items in the collection 
        /// should all have their check state updated accordingly.
        /// </summary>
        void OnCheckItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //if we are currently updating the collection internally then ignore the request to update...
            if (_updatingCheckItems)
            {
                // Changes made by this class itself through AddItemToCheckedItems or
                // RemovedItemFromCheckedItems are ignored so they do not feed back.
                return;
            }

            // Each item that the change touches takes the check state of its membership; a reset
            // does that for every enabled item of the list.
            IEnumerable<ViewModelBase> touchedItems = e.Action == NotifyCollectionChangedAction.Reset
                ? _listControl.Items.OfType<ViewModelBase>().Where(vm => vm.IsEnabled)
                : (e.OldItems ?? new ViewModelBase[0]).OfType<ViewModelBase>().Concat((e.NewItems ?? new ViewModelBase[0]).OfType<ViewModelBase>());
            foreach (ViewModelBase viewModelBase in touchedItems.ToList())
            {
                viewModelBase.IsChecked = _listControl.CheckedItems.Contains(viewModelBase);
            }
        }
        #endregion Callbacks

        #region Utilities
        /// <summary>
        /// Invoked when an item in the list changes its checked property.
        /// </summary>
        void ItemIsCheckedChanged(object sender, EventArgs e)
        {
            ViewModelBase viewModelBase = sender as ViewModelBase;
            // Only ViewModelBase items are ever subscribed, so any other sender means the wiring
            // is wrong.
            if (viewModelBase == null) throw new ArgumentException("Can only be fired from a ViewModelBase", "sender");

            //This is a disabled item, we remove the disabled check because 
            // we are akward somewhere and our state is not correct
            if (viewModelBase.IsEnabled == false) return;

            if (viewModelBase.IsChecked == true)
            {
                //add the item to the checked items collection
                AddItemToCheckedItems(viewModelBase);
            }
            else
            {
                RemovedItemFromCheckedItems(viewModelBase);
            }

            // During a bulk change from the header, one recompute per item is skipped; the header
            // already holds the value being applied.
            if (_updatingHeaderCheckBox) return;

            UpdateHeaderChecked();
        }

        void ItemIsEnabledChanged(object sender, EventArgs e)
        {
            ViewModelBase viewModelBase = sender as ViewModelBase;

            if (viewModelBase == null) throw new ArgumentException("Can only be fired from a ViewModelBase", "sender");

            // Enabling puts a checked item back into CheckedItems and disabling takes it out, so
            // the collection only ever holds enabled checked items.
            if (viewModelBase.IsEnabled == true)
            {
                if(viewModelBase.IsChecked == true)
                {
                    AddItemToCheckedItems(viewModelBase);
                }
            }
            else
            {
                if(viewModelBase.IsChecked == true)
                {
                    RemovedItemFromCheckedItems(viewModelBase);
                }
            }
            UpdateHeaderChecked();
        }

        /// <summary>
        /// Safely update the head checked state for the _listControl. This method is actually responsible for work.
        /// </summary>
        private void UpdateHeaderCheckedInternal()
        {
            // Blocks OnHeaderCheckedChanged while the header is set from the items, so the new
            // header value is not applied back to every item.
            _updatingItemCheckBox = true;
            bool? headerChecked;
            // True when at least one watched item is enabled; with none enabled the header is
            // disabled and works out its state from all items.
            bool anyItemEnabled = _viewModelChangeListenedTo.Any(vm => vm.IsEnabled == true);
            if (anyItemEnabled)
            {
                // With enabled items present, disabled items are ignored. For example, with two
                // enabled items, one checked and one unchecked, the header is indeterminate
                // (null).
                if (!_viewModelChangeListenedTo.Any(vm => (vm.IsEnabled == true ? (vm.IsChecked == true || vm.IsChecked == null) : false)))
                {
                    headerChecked = false;
                }
                else if (_viewModelChangeListenedTo.All(vm => (vm.IsEnabled == true) ? (vm.IsChecked == true && vm.IsEnabled == true) : true))
                {
                    headerChecked = true;
                }
                else
                {
                    headerChecked = null;
                }
            }
            else
            {
                // An empty watch set gets here and gives false, because Any over no items is
                // false.
                if (!_viewModelChangeListenedTo.Any(vm => vm.IsChecked == true || vm.IsChecked == null))
                {
                    headerChecked = false;
                }
                else if (_viewModelChangeListenedTo.All(vm => vm.IsChecked == true))
                {
                    headerChecked = true;
                }
                else
                {
                    headerChecked = null;
                }
            }

            _listControl.IsHeaderEnabled = anyItemEnabled;
            _listControl.IsHeaderChecked = headerChecked;
            _updatingItemCheckBox = false;
            //allow other tasks to update the checked state
            _headerCheckedUpdatePending = false;
        }

        /// <summary>
        /// Update header checked state. This will queue up an action to update the header check state.
        /// As this is called on a separate line the calling object might not have finished the check state for instance
        /// or we might be updating on a different thread. A dispatcher operation gets around this issue.
        /// </summary>
        private void UpdateHeaderChecked()
        {
            //lock this so that it can't be entered until we have exited setting _headerCheckedUpdatePending to false
            lock (_updateHeaderCheckedLock)
            {
                //bail as we have already requested an update
                if (_headerCheckedUpdatePending) return;
                //prevent anyone else queueing another update
                _headerCheckedUpdatePending = true;
                // BeginInvoke queues the work and returns at once, so the header is recomputed
                // later on the dispatcher thread.
                _dispatcher.BeginInvoke(new Action(UpdateHeaderCheckedInternal));
            }
        }

        /// <summary>
        /// Invoked when the source collection of the model is changed.
        /// </summary>
        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //add any listeners to the new items
                    AddListeners(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveListeners(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The old items are removed before the new ones are subscribed, so an item in
                    // both lists stays subscribed.
                    RemoveListeners(e.OldItems);
                    AddListeners(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    //just replace the listener list...
                    RemoveAllListeners();
                    AddListeners(_listControl.Items);
                    break;
                // A move changes neither which items exist nor their check state, so nothing needs
                // to be done.
                case NotifyCollectionChangedAction.Move:
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes all of the event handlers attached to the subscribe models.
        /// </summary>
        void RemoveAllListeners()
        {

            foreach (ViewModelBase viewModelBase in _viewModelChangeListenedTo)
            {
                viewModelBase.IsCheckedChangedViaProperty -= ItemIsCheckedChanged;
                viewModelBase.IsEnabledChanged -= ItemIsEnabledChanged;
                // Each item is also taken out of CheckedItems, so unbinding the items leaves no
                // stale checked entries behind.
                RemovedItemFromCheckedItems(viewModelBase);
            }

            //we don't want to update the subscribed to lists whilst we are enumerating over them
            _viewModelChangeListenedTo.Clear();
            UpdateHeaderChecked();
        }

        /// <summary>
        /// Adds event handlers to the supplied collection of <see cref="ViewModelBase"/> objects. 
        /// Items that are already subscribed to are skipped.
        /// </summary>
        /// <param name="addedViewModels">Collection to add listeners to</param>
        void AddListeners(IList addedViewModels)
        {
            foreach (ViewModelBase viewModelBase in addedViewModels.OfType<ViewModelBase>())
            {
                // Only this item is skipped; the rest are still subscribed and the header updated.
                if (_viewModelChangeListenedTo.Contains(viewModelBase)) continue;
                viewModelBase.IsCheckedChangedViaProperty += ItemIsCheckedChanged;
                viewModelBase.IsEnabledChanged += ItemIsEnabledChanged;
                _viewModelChangeListenedTo.Add(viewModelBase);

                //items that are already checked go into the checked items collection
                if (viewModelBase.IsChecked == true)
                {
                    AddItemToCheckedItems(viewModelBase);
                }
            }
            UpdateHeaderChecked();
        }
        /// <summary>
        /// Removes event handers to the supplied collection of <see cref="ViewModelBase"/> objects.
        /// </summary>
        /// <param name="removedViewModels">Collection to remove listeners from</param>
        void RemoveListeners(IList removedViewModels)
        {
            foreach (ViewModelBase viewModelBase in removedViewModels.OfType<ViewModelBase>())
            {
                viewModelBase.IsCheckedChangedViaProperty -= ItemIsCheckedChanged;
                viewModelBase.IsEnabledChanged -= ItemIsEnabledChanged;
                // Removing an item from the HashSet is harmless when the item was never there, so
                // removing an item twice does nothing.
                _viewModelChangeListenedTo.Remove(viewModelBase);
                RemovedItemFromCheckedItems(viewModelBase);
            }
            UpdateHeaderChecked();
        }

        /// <summary>
        /// Safely add a checked item to the collection of checked items. Safely meaning in 
        /// two way event notification senario we don't get into an infinite loop.
        /// </summary>
        /// <param name="viewModelBase">Item to add to the Checked items collection.</param>
        void AddItemToCheckedItems(ViewModelBase viewModelBase)
        {
            //bail if we are null, or already contain the item
            if (_listControl.CheckedItems == null || _listControl.CheckedItems.Contains(viewModelBase))return;
            // The flag brackets the Add so that the CollectionChanged event it raises is ignored
            // by OnCheckItemsChanged.
            _updatingCheckItems = true;
            _listControl.CheckedItems.Add(viewModelBase);
            _updatingCheckItems = false;
        }

        /// <summary>
        /// Safely remove a checked item to the collection of checked items. Safely meaning in 
        /// two way event notification senario we don't get into an infinite loop.
        /// </summary>
        /// <param name="viewModelBase">Item to remove from the Checked items collection.</param>
        void RemovedItemFromCheckedItems(ViewModelBase viewModelBase)
        {
            //bail if we are null, or already removed item
            if (_listControl.CheckedItems == null || !_listControl.CheckedItems.Contains(viewModelBase)) return;
            _updatingCheckItems = true;
            _listControl.CheckedItems.Remove(viewModelBase);
            _updatingCheckItems = false;
        }
        #endregion Utilities

        #region Worker Methods

        /// <summary>
        /// This method does the actual work to attach event handlers to the ItemsSource.
        /// </summary>
        /// <param name="oldValue">Old value for the ItemsSource.</param>
        /// <param name="newValue">New value for the ItemsSource.</param>
        internal void OnItemsSourceChangedWorker(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue != null)
            {
                //ensure that we don't get events anymore after the itemssource changes
                INotifyCollectionChanged observableCollection = oldValue as INotifyCollectionChanged;
                if (observableCollection != null)
                {
                    observableCollection.CollectionChanged -= OnItemsChanged;
                }
                // The items of a plain list were watched too, so they are let go whatever the old
                // source was.
                RemoveAllListeners();
            }

            if (newValue != null)
            {
                //Only add event handlers for items which imlement Notification properties.
                INotifyCollectionChanged observableCollection = newValue as INotifyCollectionChanged;
                if (observableCollection != null)
                {
                    observableCollection.CollectionChanged += OnItemsChanged;
                }
                // Synchonize the collection if we're bound to checked items.
                if (_listControl.CheckedItems != null)
                {
                    // CheckedItems is rebuilt from scratch with only the enabled checked items,
                    // under the guard flag so that none of the changes are echoed back.
                    _updatingCheckItems = true;
                    _listControl.CheckedItems.Clear();
                    foreach (ViewModelBase vm in newValue.OfType<ViewModelBase>()
                                .Where(vm => vm.IsChecked == true && vm.IsEnabled == true))
                    {
                        _listControl.CheckedItems.Add(vm);
                    }
                    _updatingCheckItems = false;
                }
                // Subscribes to the control's Items rather than newValue, so the control is
                // expected to have taken on the new source by now.
                AddListeners(_listControl.Items);
            }
        }

        #endregion

        #region Bindable Selected Items support

        public static readonly DependencyProperty BindableSelectedItemsProperty =
            DependencyProperty.RegisterAttached("BindableSelectedItems", typeof(IList), typeof(ListSupport),
            new FrameworkPropertyMetadata((IList)null,
            new PropertyChangedCallback(BindableSelectedItemsChanged)));

        public static IList GetBindableSelectedItems(DependencyObject obj)
        {
            return (IList)obj.GetValue(BindableSelectedItemsProperty);
        }

        public static void SetBindableSelectedItems(DependencyObject obj, IList value)
        {
            obj.SetValue(BindableSelectedItemsProperty, value);
        }

        /// <summary>
        /// Called when the value for the IList BindableSelectedItems has changed.
        /// </summary>
        private static void BindableSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws for any target that is not a ListBox, so this property can only be
            // attached to ListBox instances.
            ListBox listBox = (ListBox)d;

            if (e.OldValue != null)
            {
                var sync = GetSelectedItemsSynchronizer(listBox);

                if (sync != null)
                {
                    // The old synchronizer is stopped and removed before a new one is made, so at
                    // most one synchronizer is attached to each list box.
                    sync.Stop();
                    SetSelectedItemsSynchronizer(listBox, null);
                }
            }

            if (e.NewValue != null)
            {
                IList newValueList = (IList)e.NewValue;

                // The items are used unchanged in both directions.
                var sync = new ListSynchronizer
                    .CollectionSynchronizer(listBox.SelectedItems, newValueList, source => source, model => model, false);

                SetSelectedItemsSynchronizer(listBox, sync);
            }
        }
        #endregion Bindable Selected Items support

        #region Selection Locks support
        public static readonly DependencyProperty SelectedItemsSynchronizerProperty =
            DependencyProperty.RegisterAttached(
            "SelectedItemsSynchronizer",
            typeof(ListSynchronizer.CollectionSynchronizer),
            typeof(ListSupport),
            new PropertyMetadata(null));


        public static ListSynchronizer.CollectionSynchronizer GetSelectedItemsSynchronizer(DependencyObject obj)
        {
            return (ListSynchronizer.CollectionSynchronizer)obj.GetValue(SelectedItemsSynchronizerProperty);
        }

        public static void SetSelectedItemsSynchronizer(DependencyObject obj, ListSynchronizer.CollectionSynchronizer value)
        {
            obj.SetValue(SelectedItemsSynchronizerProperty, value);
        }

        #endregion Selection Locks support

        #region Fields

        /// <summary>
        /// The collection of viewmodels whose change in selection state we are listening to
        /// </summary>
        readonly HashSet<ViewModelBase> _viewModelChangeListenedTo = new HashSet<ViewModelBase>();

        /// <summary>
        /// List control we are subscribing for this style
        /// </summary>
        readonly IObrotroListControl _listControl;

        /// <summary>
        /// Reference used to update the header checked value on the correct thread if it is 
        /// updated by another thread.
        /// </summary>
        readonly Dispatcher _dispatcher;

        /// <summary>
        /// True if the header checkbox is actually being updated.
        /// </summary>
        bool _updatingHeaderCheckBox;

        /// <summary>
        /// True if the item checkbox is actually being updated.
        /// </summary>
        bool _updatingItemCheckBox;
        /// <summary>
        /// True if the header checkbox check state update has been queued to another thread so we don't need to keep 
        /// queueing up another check.
        /// </summary>
        volatile bool _headerCheckedUpdatePending;

        /// <summary>
        /// True if we are updating the check items collection
        /// </summary>
        bool _updatingCheckItems;

        /// <summary>
        /// Locking object.
        /// </summary>
        readonly object _updateHeaderCheckedLock = new object();

       

        #endregion Fields
    } 
}
