/*
 * Shows the directory as a lazily expanded tree so the user can pick a location. A
 * DynamicTreeViewManager fills the root collection from the given root entries and wraps each
 * model through ConvertToViewModel. When a node expands, the manager calls GetChildItems for it.
 * OK is enabled only while a tree item is selected.
 */
namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using Obrotro.Console.Common;
    using Obrotro.Console.Common.Services;
    using Obrotro.Console.CommonControls.Commands;
    using Obrotro.Console.CommonControls.TreeViewSupport;
    using Unity;

    public sealed class LocationDialogViewModel : WindowBaseViewModel
    {
        private readonly SimpleCommand _okCommand;
        private readonly DynamicTreeViewManager _treeViewManager;

        public LocationDialogViewModel(IUnityContainer container, IList<ADDirectoryEntryModel> rootObjects)
            : base(container, Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.LocationDialogViewModel_WindowTitle)
        {
            this._okCommand = this.NewSimpleCommand(() => this.Close(false));
            // Starts disabled because nothing is selected yet.
            this._okCommand.CanExecute = false;

            this.RegisterOnPropertyChangedHandler(
                () => this.SelectedTreeItem,
                () =>
                {
                    this._okCommand.CanExecute = this.SelectedTreeItem != null;
                });

            var root = new ObservableCollection<TreeItemViewModel>();
            this._treeViewManager = new DynamicTreeViewManager(
                this.Container,
                root,
                () => rootObjects)
                {
                    ViewModelConverter = this.ConvertToViewModel
                };
            // The view gets a read-only wrapper; items are added through the manager, which holds
            // the underlying collection.
            this.TreeItems = new ReadOnlyObservableCollection<TreeItemViewModel>(root);
            this._treeViewManager.AddExpander<LocationTreeItemViewModel>(this.GetChildItems, false);
            this._treeViewManager.Start();
        }

        public ReadOnlyObservableCollection<TreeItemViewModel> TreeItems { get; private set; }

        public LocationTreeItemViewModel SelectedTreeItem
        {
            get { return this.PropertyBag.GetAuto<LocationTreeItemViewModel>(); }
            set { this.PropertyBag.SetAuto(value); }
        }

        public ICommand OkCommand
        {
            get { return this._okCommand; }
        }

        /// <summary>
        /// Synthetic forest nodes carry their children in Tag and return them without a query. Any
        /// other node queries the service, and below the top level that result is returned as is.
        /// </summary>
        private IEnumerable GetChildItems(LocationTreeItemViewModel vm)
        {
            var cached = vm.Model.Tag as List<ADDirectoryEntryModel>;
            if (cached != null)
            {
                return cached;
            }

            var children = this.ActiveDirectoryService.GetChildItems(vm.Model, false).ToList();
            if (vm.Parent != null)
            {
                return children;
            }

            // For a node without a parent, children spread over more than one forest are grouped
            // under one synthetic node per forest, with its Tag holding that forest's entries.
            // Children in forests A (two entries) and B (one) give nodes A and B with two and one
            // children. A single forest gives the flat list.
            var groups = children.GroupBy(m => m.Forest).ToList();
            if (groups.Count > 1)
            {
                // Loggedin to more than domain across forest
                return groups.Select(
                    f => new ADDirectoryEntryModel() { Name = f.Key, Tag = f.ToList() });
            }

            return children;
        }

        private LocationTreeItemViewModel ConvertToViewModel(object model)
        {
            var m = model as ADDirectoryEntryModel;
            // Models are wrapped; objects that are already LocationTreeItemViewModel pass through;
            // anything else yields null.
            return m == null ? model as LocationTreeItemViewModel : new LocationTreeItemViewModel(this.Container, m);
        }

        private IActiveDirectoryService ActiveDirectoryService
        {
            get
            {
                return this.Container.Resolve<IActiveDirectoryService>();
            }
        }
    }

    public class LocationTreeItemViewModel : TreeItemViewModel
    {
        public LocationTreeItemViewModel(IUnityContainer container, ADDirectoryEntryModel model)
            : base(container)
        {
            this.Model = model;
            this.Name = model.Name;
        }

        public ADDirectoryEntryModel Model { get; private set; }

        public string Name { get; private set; }
    }
}
