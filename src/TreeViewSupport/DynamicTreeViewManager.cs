using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Obrotro.Console.Common;
using Unity;
using Obrotro.Console.CommonControls.Properties;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    // This class manages the dynamic binding to a tree control. The list of root items are exposed
    // as a property on this class. This property can then be bound to the ItemsSource of a tree control
    public sealed class DynamicTreeViewManager : CommonObject, IDisposable
    {
        /// <summary>
        /// Guards the root list against concurrent rebuild in Start/Stop and against walks from a
        /// background thread in TraverseTree; the checked-state handler also takes it.
        /// </summary>
        private readonly object _targetListLock = new object();
        private readonly IList<TreeItemViewModel> _targetList;

        /// <summary>
        /// Types listed here get their children loaded in the same background pass as their parent,
        /// so they never receive a placeholder or an Expanded handler.
        /// </summary>
        private readonly HashSet<Type> _expandNowTypes = new HashSet<Type>();
        /// <summary>
        /// Keyed by the exact runtime type: GetType() is used for lookup, so an expander registered
        /// for a base type never matches a derived instance.
        /// </summary>
        private readonly IDictionary<Type, Func<object, IEnumerable>> _expanders = new Dictionary<Type, Func<object, IEnumerable>>();

        private Func<IEnumerable> _objectProvider;
        private Workers _workers;
        private bool _stopped = true;
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// Starts signalled so a walk never blocks before the first Start; Start resets it and the
        /// root worker sets it again once the root items are in place.
        /// </summary>
        private ManualResetEvent _rootExpansionComplete = new ManualResetEvent(true);

        private readonly object _disposalLock = new object();

        private Func<object, TreeItemViewModel> _viewModelConverter;

        // As DynamicTreeViewSupport does not fully expand the nodes, this property can't be used for Select All/None.
        // In order to get accurate state of the Selection hasCheckedItems should be computed for each node expansion.
        private bool _hasCheckedItems;

        private bool _isDisposed;

        /// <summary>
        /// The dispatcher is resolved from the container here, so every VerifyAccess check in this
        /// class compares against that dispatcher's thread.
        /// </summary>
        public DynamicTreeViewManager(IUnityContainer container, IList<TreeItemViewModel> targetList, 
            Func<IEnumerable> objectProvider) : base(container, false)
        {
            if (targetList == null)
            {
                throw new ArgumentNullException("targetList");
            }

            _dispatcher = container.Resolve<Dispatcher>();

            // Assigned through the property so a null provider is rejected at construction; the
            // instance is still stopped at this point, so the running check passes.
            ObjectProvider = objectProvider;

            _targetList = targetList;
        }

        public Func<IEnumerable> ObjectProvider
        {
            get { return _objectProvider; }

            set
            {
                CheckDisposed();
                _dispatcher.VerifyAccess();

                if (!_stopped)
                {
                    throw new InvalidOperationException("ObjectProvider cannot be changed while runnning");
                }

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _objectProvider = value;
            }
        }

        public Func<object, TreeItemViewModel> ViewModelConverter
        {
            get { return _viewModelConverter; }

            set
            {
                CheckDisposed();
                _dispatcher.VerifyAccess();

                if (!_stopped)
                {
                    throw new InvalidOperationException("ViewModelConverter cannot be changed while runnning");
                }

                _viewModelConverter = value;
            }
        }

        public bool IsRunning
        {
            get { return !_stopped; }
        }

        public bool HasCheckedItems
        {
            get { return _hasCheckedItems; }

            private set
            {
                if (_hasCheckedItems == value)
                {
                    return;
                }
                _hasCheckedItems = value;
                OnHasCheckedItemsChanged();
            }
        }

        public event EventHandler HasCheckedItemsChanged;

        /// <summary>
        /// Only callable while stopped because the expander tables are read from worker threads
        /// without a lock. Registering the same type twice throws from Dictionary.Add.
        /// </summary>
        private void AddExpander(Type type, Func<object, IEnumerable> expander, bool expandImmediately)
        {
            if (!_stopped)
            {
                throw new InvalidOperationException("Cannot add expanders while running");
            }

            if (type == null)
            {
                throw new ArgumentException("type cannot be NULL", "type");
            }

            if (expander == null)
            {
                throw new ArgumentException("expander cannot be NULL", "expander");
            }

            _expanders.Add(type, expander);

            if (expandImmediately)
            {
                _expandNowTypes.Add(type);
            }
        }

        public void ClearExpanders()
        {
            CheckDisposed();
            _dispatcher.VerifyAccess();

            if (!_stopped)
            {
                throw new InvalidOperationException("Cannot clear expanders while running");
            }


            _expanders.Clear();
            _expandNowTypes.Clear();
        }

        public void AddExpander<T>(Func<T, IEnumerable> expander, bool expandImmediately)
        {
            CheckDisposed();
            _dispatcher.VerifyAccess();

            // Wraps the typed expander in an untyped one; the cast throws InvalidCastException if
            // an object of another type is ever passed to it.
            AddExpander(typeof(T), o => expander((T)o), expandImmediately);
        }

        public void RemoveExpander(Type type)
        {
            CheckDisposed();
            _dispatcher.VerifyAccess();

            if (!_stopped)
            {
                throw new InvalidOperationException("Cannot remove expanders while running");
            }

            _expanders.Remove(type);

            if (_expandNowTypes.Contains(type))
            {
                _expandNowTypes.Remove(type);
            }
        }

        /// <summary>
        /// Replaces whatever the root list held with a single placeholder, then fills it in the
        /// background from ObjectProvider; completion signals _rootExpansionComplete.
        /// </summary>
        public void Start()
        {
            CheckDisposed();
            _dispatcher.VerifyAccess();

            if (!_stopped)
            {
                throw new InvalidOperationException("DynamicTreeviewSupport already started");
            }

            _stopped = false;

            lock (_targetListLock)
            {
                ClearTargetList();

                // add a placeholder so we have something to expand
                _targetList.Add(new ExpandingPlaceholder(Container));

                _rootExpansionComplete.Reset();

                _workers = new Workers(this);

                // The root list is passed as the target collection with no parent node, so
                // AddNodesToTree hooks checked-state changes on each root item and calls no
                // FinishExpanding. HasCheckedItems is worked out again once the roots replace the
                // placeholder.
                _workers.RunExpandNodeWorker(_targetList, o => _objectProvider(), () =>
                {
                    UpdateHasCheckedItems();
                    _rootExpansionComplete.Set();
                });

                UpdateHasCheckedItems();
            }
        }

        /// <summary>
        /// Unhooks checked-state handlers before clearing so removed items cannot keep raising
        /// HasCheckedItems updates on this manager.
        /// </summary>
        private void ClearTargetList()
        {
            foreach (var treeItem in _targetList)
            {
                treeItem.IsCheckedChanged -= TreeItemCheckedChanged;
            }
            _targetList.Clear();
        }

        /// <summary>
        /// Stops the current Workers object so results still in flight are dropped, then empties
        /// the tree. Calling it before Start throws, because _workers is still null.
        /// </summary>
        public void Stop()
        {
            CheckDisposed();
            _dispatcher.VerifyAccess();

            _stopped = true;

            _workers.Stop();
            _workers = null;
            // This run's root worker no longer signals, so a walk waiting for the roots is let go here.
            _rootExpansionComplete.Set();

            lock (_targetListLock)
            {
                ClearTargetList();
            }
        }

        /// <summary>
        /// Must run off the UI thread: each node is visited through Dispatcher.Invoke and the walk
        /// blocks on expansion waits, which would deadlock on the dispatcher thread.
        /// </summary>
        public void TraverseTree(EventHandler<TreeVisitorEventArgs> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            if (_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("TraverseTree should not be called from the DispatcherThread as it will lock up the UI");
            }

            TraverseTree(_targetList, visitor);
        }

        /// <summary>
        /// Visits only fully checked nodes. Partially checked (null) nodes are descended into
        /// without being reported, and unchecked branches are skipped entirely.
        /// </summary>
        public void TraverseCheckedItems(EventHandler<TreeVisitorEventArgs> visitor)
        {
            TraverseTree((sender, args) =>
            {
                if (args.Item.IsChecked == true)
                {
                    // node is checked so count it
                    var newArgs = new TreeVisitorEventArgs(args.Item) { VisitChildren = true };

                    visitor(this, newArgs);

                    args.VisitChildren = newArgs.VisitChildren;
                    args.Abort = newArgs.Abort;
                }
                else if (args.Item.IsChecked == null)
                {
                    // node is partially checked so go into the children
                    args.VisitChildren = true;
                }
                else
                {
                    // node isn't checked so don't go into children
                    args.VisitChildren = false;
                }
            });
        }

        private void ExpandTreeNode(object sender, EventArgs e)
        {
            _dispatcher.VerifyAccess();
            ExpandNode((TreeItemViewModel)sender);
        }

        /// <summary>
        /// Runs once per node: the handler is removed before loading starts, and a node that
        /// already lost its placeholder is ignored.
        /// </summary>
        private void ExpandNode(TreeItemViewModel expandingNode)
        {
            _dispatcher.VerifyAccess();

            if (!expandingNode.HasPlaceholder)
            {
                return;
            }

            if (expandingNode.IsExpanding)
            {
                throw new InvalidOperationException("Event handler called when it should have been deregistered");
            }

            // add a place holder so we have something to expand
            expandingNode.StartExpanding();

            // make sure the node expand only happens once
            expandingNode.Expanded -= ExpandTreeNode;

            // Load node always uses the nodes object provider

            _workers.RunExpandNodeWorker(expandingNode.Children, expandingNode, null);
        }

        /// <summary>
        /// The converter runs on the UI thread because view models are created there; with no
        /// converter, objects that are not TreeItemViewModel are dropped as null.
        /// </summary>
        private TreeItemViewModel ConvertToViewModel(object model)
        {
            var viewModel = model;
            if (_viewModelConverter != null)
            {
                _dispatcher.Invoke(() => viewModel = _viewModelConverter(model));
            }
            return viewModel as TreeItemViewModel;
        }

        // This allows derived classes to determine if a node can be expanded
        // this can either be because it implements IDynamicChildProvider or 
        // because an expander was registered for its type
        private bool IsExpandableNode(object obj)
        {
            return (obj is IDynamicChildProvider) || _expanders.ContainsKey(obj.GetType());
        }

        // Indicates that this node should be expanded immediately
        // this is only valid if the node is an "expander node"
        private bool IsExpandNowNode(object obj)
        {
            return _expandNowTypes.Contains(obj.GetType());
        }

        // Get an expander for an object
        private Func<object, IEnumerable> GetNodeExpander(object nodeObjectToExpand)
        {
            var key = nodeObjectToExpand.GetType();

            if (_expanders.ContainsKey(key))
            {
                return _expanders[key];
            }

            var dynamicChildProvider = nodeObjectToExpand as IDynamicChildProvider;
            if (dynamicChildProvider != null)
            {
                return o => dynamicChildProvider.GetChildren();
            }

            throw new InvalidOperationException("Attempting to expand an object for which an expander is not available");
        }

        // Recursive function to traverse the tree and visit each node
        private void TraverseTree(IEnumerable<TreeItemViewModel> list, EventHandler<TreeVisitorEventArgs> visitor)
        {
            if (_stopped)
            {
                throw new InvalidOperationException("TraverseTree cannot be used when DynamicTreeviewSupport is stopped");
            }

            // Wait for root expansion to complete or _stopped to become true            
            _rootExpansionComplete.WaitOne();

            if (_isDisposed || _stopped)
            {
                return;
            }

            // The list is copied under the lock and walked without it: the walk waits on the UI
            // thread, which takes the lock in Start, Stop and the checked-state handler.
            List<TreeItemViewModel> items;
            lock (_targetListLock)
            {
                items = list.ToList();
            }

            // Perform work on the UI thread 
            // Since we are reading from the UI and firing events we have to 
            foreach (var item in items)
            {
                var treeItem = item;

                // These predeclarations are required because we are passing them
                // into a closure
                var visitChildren = false;
                var abort = false;

                // Visitor and node state are touched only on the UI thread; the flags are copied
                // out so the background walk can act on them afterwards.
                _dispatcher.Invoke(() =>
                {
                    // Raise the visitTreeNode function
                    var args = new TreeVisitorEventArgs(treeItem);

                    visitor(this, args);

                    abort = args.Abort || _isDisposed;
                    if (abort)
                    {
                        // This breaks the entire traversal
                        return;
                    }

                    visitChildren = args.VisitChildren;

                    // if we are going to visit the children make sure they are available
                    if (!visitChildren || !treeItem.HasPlaceholder)
                    {
                        return;
                    }

                    treeItem.Expanded -= ExpandTreeNode;
                    treeItem.StartExpanding();

                    // We need to expand the children synchronously because we can't
                    // continue expanding children while other children are expanding
                    // also note that we're not using the object provider here
                    _workers.RunExpandNodeWorker(treeItem.Children, treeItem, null);
                });

                if (abort)
                {
                    // This breaks the entire traversal
                    return;
                }

                // If we have a child visitor and the node expanded for us wait for
                // the children to be expanded
                // This wait blocks the main UI thread so we can't call any dispatched code
                // if we weren't expanding the children would never be added
                if (treeItem.IsExpanding)
                {
                    treeItem.WaitForExpandComplete();
                }

                if (visitChildren && treeItem.Children.Count > 0)
                {
                    TraverseTree(treeItem.Children, visitor);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. A null return means the node has no children, while a failing
        /// provider yields a single error item instead of throwing.
        /// </summary>
        private IEnumerable<TreeItemViewModel> GetChildrenForObject(TreeItemViewModel nodeObjectToExpand, Func<object, IEnumerable> expander)
        {
            // use the node's object provider if one is available
            var provider = expander ?? GetNodeExpander(nodeObjectToExpand);

            // actual object provider
            IEnumerable objects;
            try
            {
                // For root loads this is the ObjectProvider wrapper, which ignores its argument,
                // so the null node passed here is harmless.
                objects = provider(nodeObjectToExpand);
            }
            catch (Exception ex)
            {
                // We failed to expand this node for some reason
                // tell the user the error
                var errorMessage = ExceptionHelper.GetFriendlyExceptionMessage(ex);

                TraceErr("Exception in objProvider {0}", ex.ToString());

                IList<TreeItemViewModel> errorChildren = new List<TreeItemViewModel>();

                // ensure this is run on the dispatched thread
                _dispatcher.Invoke(() =>
                {
                    // The error view model is built on the UI thread, like every other view model
                    // in this class.
                    errorChildren.Add(new ErrorTreeItemViewModel(Container, errorMessage));
                });

                return errorChildren;
            }

            if (objects == null)
            {
                // Node is collapsed
                return null;
            }

            // Convert from objects to TreeItemViewModels
            // Any objects that are "expander" objects and "Expand now" also get their child nodes populated here
            IList<TreeItemViewModel> rawitems = new List<TreeItemViewModel>();
            foreach (var item in objects)
            {
                var viewModel = ConvertToViewModel(item);
                if (viewModel != null)
                {
                    // Expand-now items get their children loaded now, recursively and on the same
                    // worker thread, before the parent list is returned.
                    if (IsExpandNowNode(viewModel))
                    {
                        // This is where we make the recursive call to add children
                        // for expand now children
                        var grandchildren = GetChildrenForObject(viewModel, null);

                        _dispatcher.Invoke(() =>
                        {
                            AddNodesToTree(viewModel, viewModel.Children, grandchildren);
                        });
                    }

                    rawitems.Add(viewModel);
                }
            }

            return rawitems;
        }

        /// <summary>
        /// Must run on the UI thread. The collection is cleared first, so the placeholder is
        /// removed before real children are added; a null list leaves it empty.
        /// </summary>
        private void AddNodesToTree(TreeItemViewModel parent, ICollection<TreeItemViewModel> collectionToAddTo, IEnumerable<TreeItemViewModel> nodesToAdd)
        {

            _dispatcher.VerifyAccess();

            // remove the current contents of the collection
            collectionToAddTo.Clear();

            if (nodesToAdd != null)
            {
                foreach (var treeItem in nodesToAdd)
                {
                    // Only the root collection handles the "Checked" state
                    // derived nodes do not support the checked bindings
                    if (collectionToAddTo == _targetList)
                    {
                        treeItem.IsCheckedChanged += TreeItemCheckedChanged;
                    }

                    // enumerate the items in the model tree
                    // if there is a object provider for something there would be a child
                    if (IsExpandableNode(treeItem) && !IsExpandNowNode(treeItem))
                    {
                        // we need to wait for the parent to expand
                        treeItem.Expanded += ExpandTreeNode;

                        // Only add a place holder if we don't expand immediately
                        var placeholder = new ExpandingPlaceholder(Container) { Parent = treeItem };
                        treeItem.Children.Add(placeholder);
                    }

                    // add them to the target collection
                    collectionToAddTo.Add(treeItem);
                }
            }

            if (parent != null)
            {
                // Marks the node as finished expanding once its children are in place;
                // TraverseTree waits on this before descending.
                parent.FinishExpanding();
            }

        }

        private void UpdateHasCheckedItems()
        {
            _dispatcher.VerifyAccess();

            if (_stopped)
            {
                // Stop has already been called so don't start looking at children which
                // might have been released
                return;
            }

            // A partially checked root (null) counts as having checked items.
            HasCheckedItems = _targetList.Any(t => t.IsChecked != false);
        }

        private void TreeItemCheckedChanged(object sender, EventArgs e)
        {
            lock (_targetListLock)
            {
                UpdateHasCheckedItems();
            }
        }

        private void OnHasCheckedItemsChanged()
        {
            if (HasCheckedItemsChanged != null)
            {
                HasCheckedItemsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stops first if still running, then sets and closes the root event so any walk waiting on
        /// it wakes up and returns. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            lock (_disposalLock)
            {
                if (_isDisposed)
                {
                    // Nothing more to do
                    return;
                }

                if (!_stopped)
                {
                    Stop();
                }

                _isDisposed = true;

                _rootExpansionComplete.Set();
                _rootExpansionComplete.Close();
                _rootExpansionComplete = null;
            }
        }

        private void CheckDisposed()
        {
            lock (_disposalLock)
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(ToString());
                }
            }
        }

        // Nested class to do the actual work of the tree view management
        // Run Expand node 
        private class Workers
        {
            private readonly HashSet<BackgroundWorker> _bgWorkers = new HashSet<BackgroundWorker>();
            private readonly DynamicTreeViewManager _owner;
            /// <summary>
            /// Volatile because it is set from the UI thread in Stop and read again when a worker
            /// completes.
            /// </summary>
            private volatile bool _stopped;

            public Workers(DynamicTreeViewManager owner)
            {
                _owner = owner;
            }

            public void Stop()
            {
                _stopped = true;
            }

            /// <summary>
            /// Gets the children at the request of specific node and populates the collection with those added children.
            /// Overload method with completionCallback parameter.
            /// </summary>
            /// <param name="collection">The collection that is being added the results of the query. This will be the Children property of the 
            /// nodeObjectToExpand</param>
            /// <param name="nodeObjectToExpand">node item that the user has requested to see the children</param>
            /// <param name="completionCallback">Action to be executed on completion</param>
            public void RunExpandNodeWorker(ICollection<TreeItemViewModel> collection, TreeItemViewModel nodeObjectToExpand,
                Action completionCallback)
            {
                RunExpandNodeWorker(collection, nodeObjectToExpand, null, completionCallback);
            }

            /// <summary>
            /// Gets the children from the object provider and populates the collection with those added children.
            /// Overload method with completionCallback parameter.
            /// </summary>
            /// <param name="collection">The collection that is being added the results of the query. Will not be the Children property of the 
            /// nodeObjectToExpand</param>
            /// <param name="expander">Object provider to use to get the children, cannot be used if nodeObjectToExpand is specified</param>
            /// <param name="completionCallback">Action to be executed on completion</param>
            public void RunExpandNodeWorker(ICollection<TreeItemViewModel> collection, Func<object, IEnumerable> expander, Action completionCallback)
            {
                RunExpandNodeWorker(collection, null, expander, completionCallback);
            }

            /// <summary>
            /// Gets the children at the request of specific node or gets the children from the object provider and populates the collection 
            /// with those added children.
            /// </summary>
            /// <param name="collection">The collection that is being added the results of the query</param>
            /// <param name="nodeObjectToExpand">node item that the user has requested to see the children. This will be the Children property of the 
            /// nodeObjectToExpand, it cannot be used if the expander is specified</param>
            /// <param name="expander">Object provider to use to get the children, any collection being used in this query will not be the Children property of the 
            /// nodeObjectToExpand, cannot be used if the nodeObjectToExpand is specified</param>
            /// <param name="completionCallback">Action to be executed on completion</param>
            private void RunExpandNodeWorker(ICollection<TreeItemViewModel> collection, TreeItemViewModel nodeObjectToExpand,
                Func<object, IEnumerable> expander, Action completionCallback)
            {
                if (nodeObjectToExpand == null && expander == null)
                {
                    throw new ArgumentException("both nodeObjectToExpand and expander were null, one must be provided");
                }

                if (nodeObjectToExpand != null && expander != null)
                {
                    throw new InvalidOperationException("RunExpandNodeWorker cannot use both nodeObjectToExpand and expander at the same time");
                }

                if (_stopped)
                {
                    // Nothing to do
                    return;
                }

                // Now start a background worker to get the list or children
                var bg = new BackgroundWorker();
                // Each Start creates a new Workers object, so stopping this one cannot cancel
                // loads belonging to a later run.
                _bgWorkers.Add(bg);

                // do work and some point this will be run in the ThreadPool
                bg.DoWork += (dws, dwe) =>
                {
                    dwe.Result = _owner.GetChildrenForObject(nodeObjectToExpand, expander);
                };

                // Work complete, bind the result to the tree view and signal completion
                bg.RunWorkerCompleted += (rwcs, rwce) =>
                {
                    // RunWorkerCompleted is raised on the thread that called RunWorkerAsync; these
                    // calls all come from the UI thread, so the result is added on the dispatcher.
                    _bgWorkers.Remove((BackgroundWorker)rwcs);

                    // Perform the rest of the work on the main thread
                    if (!_stopped)
                    {
                        // A failure past the provider call (expander lookup, converter, enumeration)
                        // shows as an error item like a failing provider, so the node still finishes.
                        var result = rwce.Error == null ? (IEnumerable<TreeItemViewModel>)rwce.Result : new TreeItemViewModel[]
                            { new ErrorTreeItemViewModel(_owner.Container, ExceptionHelper.GetFriendlyExceptionMessage(rwce.Error)) };
                        _owner.AddNodesToTree(nodeObjectToExpand, collection, result);
                    }
                    else if (nodeObjectToExpand != null)
                    {
                        // The children are dropped, but a walk waiting on this node is let go.
                        nodeObjectToExpand.FinishExpanding();
                    }

                    // The callback runs under the disposal lock, so it cannot fire after Dispose
                    // has closed the root event, nor after Stop, when a later Start owns that event.
                    lock (_owner._disposalLock)
                    {
                        if (!_owner._isDisposed && !_stopped)
                        {
                            if (completionCallback != null)
                            {
                                completionCallback();
                            }
                        }
                    }
                };

                bg.RunWorkerAsync();
            }
        }
    }
}
