using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using Unity;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    /// <summary>
    /// A node of a lazily loaded tree. Until its children are loaded it holds a single
    /// <see cref="ExpandingPlaceholder"/>; <see cref="Expanded"/> tells the
    /// <see cref="DynamicTreeViewManager"/> when the user opens it.
    /// </summary>
    public abstract class TreeItemViewModel : ViewModelBase
    {
        private readonly ObservableCollection<TreeItemViewModel> _children = new ObservableCollection<TreeItemViewModel>();

        /// <summary>
        /// Signalled while no load of the children is running.
        /// </summary>
        private readonly ManualResetEvent _expandComplete = new ManualResetEvent(true);

        private readonly ICommand _changeCheckBoxCommand;

        /// <summary>
        /// Read by a background walk while the UI thread changes it.
        /// </summary>
        private volatile bool _isExpanding;

        protected TreeItemViewModel(IUnityContainer container)
            : base(container)
        {
            _changeCheckBoxCommand = NewSimpleCommand(() => IsChecked = IsChecked != true);
        }

        /// <summary>
        /// Raised when the node is opened, that is when <see cref="IsExpanded"/> becomes true.
        /// </summary>
        public event EventHandler Expanded;

        /// <summary>
        /// Gets or sets the parent node.
        /// </summary>
        public TreeItemViewModel Parent { get; set; }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        public ObservableCollection<TreeItemViewModel> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Gets whether the children are not loaded yet, that is the only child is the placeholder.
        /// </summary>
        public bool HasPlaceholder
        {
            get { return _children.Count == 1 && _children[0] is ExpandingPlaceholder; }
        }

        /// <summary>
        /// Gets whether the children are being loaded.
        /// </summary>
        public bool IsExpanding
        {
            get { return _isExpanding; }
        }

        /// <summary>
        /// Gets or sets whether the node is open; bound to the tree view item.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return PropertyBag.GetAuto<bool>();
            }

            set
            {
                if (PropertyBag.SetAuto(value) && value)
                {
                    FireEvent(Expanded);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the node shows a check box.
        /// </summary>
        public bool HasCheckBox
        {
            get { return PropertyBag.GetAuto<bool>(); }
            protected set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Gets the command that checks the node, or unchecks it when it is checked.
        /// </summary>
        public ICommand ChangeCheckBoxCommand
        {
            get { return _changeCheckBoxCommand; }
        }

        /// <summary>
        /// Marks the start of a load of the children.
        /// </summary>
        public void StartExpanding()
        {
            _expandComplete.Reset();
            _isExpanding = true;
        }

        /// <summary>
        /// Marks the end of a load of the children and wakes up <see cref="WaitForExpandComplete"/>.
        /// </summary>
        public void FinishExpanding()
        {
            _isExpanding = false;
            _expandComplete.Set();
        }

        /// <summary>
        /// Blocks a background thread until the running load of the children has finished.
        /// </summary>
        public void WaitForExpandComplete()
        {
            _expandComplete.WaitOne();
        }
    }
}
