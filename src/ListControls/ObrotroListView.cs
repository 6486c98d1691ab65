namespace Obrotro.Console.CommonControls.ListControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Threading;
    using Obrotro.Console.Common;

    /// <summary>
    /// A list view that sorts by the column whose header is clicked and groups its items under the
    /// group headers (<see cref="IGroupHeader"/>) held in the same list. Headers of empty groups and
    /// the items of collapsed groups are filtered out. Its containers are
    /// <see cref="ObrotroListViewItem"/>s.
    /// </summary>
    public class ObrotroListView : ListView
    {
        #region Dependency properties

        /// <summary>
        /// Identifies the ColumnSortDirection attached property: on the list view the direction of
        /// the current sort, on a column the direction that a click on its header sorts in first.
        /// </summary>
        public static readonly DependencyProperty ColumnSortDirectionProperty =
            DependencyProperty.RegisterAttached("ColumnSortDirection", typeof(ListSortDirection?), typeof(ObrotroListView),
                new PropertyMetadata(null, OnSortingChanged));

        /// <summary>
        /// Identifies the SortByPropertyName attached property: on the list view the item property
        /// sorted on, on a column the property that a click on its header sorts on.
        /// </summary>
        public static readonly DependencyProperty SortByPropertyNameProperty =
            DependencyProperty.RegisterAttached("SortByPropertyName", typeof(string), typeof(ObrotroListView),
                new PropertyMetadata(null, OnSortingChanged));

        /// <summary>
        /// Identifies the GroupByPropertyName attached property: on the list view the property whose
        /// group headers the items are grouped under (null: not grouped), on a column the grouping
        /// that a click on its header selects.
        /// </summary>
        public static readonly DependencyProperty GroupByPropertyNameProperty =
            DependencyProperty.RegisterAttached("GroupByPropertyName", typeof(string), typeof(ObrotroListView),
                new PropertyMetadata(null, OnSortingChanged));

        /// <summary>
        /// Identifies the UniqueFallbackSortingPropertyName dependency property.
        /// </summary>
        public static readonly DependencyProperty UniqueFallbackSortingPropertyNameProperty =
            DependencyProperty.Register("UniqueFallbackSortingPropertyName", typeof(string), typeof(ObrotroListView),
                new PropertyMetadata(null, OnSortingChanged));

        #endregion

        private readonly List<IGroupHeader> _groupHeaders = new List<IGroupHeader>();
        private readonly List<ICanBeGrouped> _groupedItems = new List<ICanBeGrouped>();
        private bool _updatePending;

        /// <summary>
        /// Creates the list view, listening to clicks on its column headers.
        /// </summary>
        public ObrotroListView()
        {
            AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(OnColumnHeaderClick));
        }

        /// <summary>
        /// Raised when the template has been applied.
        /// </summary>
        public event EventHandler TemplateApplied;

        #region Properties

        public static ListSortDirection? GetColumnSortDirection(DependencyObject obj)
        {
            return (ListSortDirection?)obj.GetValue(ColumnSortDirectionProperty);
        }

        public static void SetColumnSortDirection(DependencyObject obj, ListSortDirection? value)
        {
            obj.SetValue(ColumnSortDirectionProperty, value);
        }

        public static string GetSortByPropertyName(DependencyObject obj)
        {
            return (string)obj.GetValue(SortByPropertyNameProperty);
        }

        public static void SetSortByPropertyName(DependencyObject obj, string value)
        {
            obj.SetValue(SortByPropertyNameProperty, value);
        }

        public static string GetGroupByPropertyName(DependencyObject obj)
        {
            return (string)obj.GetValue(GroupByPropertyNameProperty);
        }

        public static void SetGroupByPropertyName(DependencyObject obj, string value)
        {
            obj.SetValue(GroupByPropertyNameProperty, value);
        }

        /// <summary>
        /// Gets or sets the direction of the current sort (ascending when null).
        /// </summary>
        public ListSortDirection? ColumnSortDirection
        {
            get { return GetColumnSortDirection(this); }
            set { SetColumnSortDirection(this, value); }
        }

        /// <summary>
        /// Gets or sets the item property sorted on.
        /// </summary>
        public string SortByPropertyName
        {
            get { return GetSortByPropertyName(this); }
            set { SetSortByPropertyName(this, value); }
        }

        /// <summary>
        /// Gets or sets the property whose group headers the items are grouped under.
        /// </summary>
        public string GroupByPropertyName
        {
            get { return GetGroupByPropertyName(this); }
            set { SetGroupByPropertyName(this, value); }
        }

        /// <summary>
        /// Gets or sets a property that tells any two items apart; items that the sort leaves equal
        /// are ordered by it.
        /// </summary>
        public string UniqueFallbackSortingPropertyName
        {
            get { return (string)GetValue(UniqueFallbackSortingPropertyNameProperty); }
            set { SetValue(UniqueFallbackSortingPropertyNameProperty, value); }
        }

        #endregion

        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var handler = TemplateApplied;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ObrotroListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ObrotroListViewItem;
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            var oldCollection = oldValue as INotifyCollectionChanged;
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= OnSourceCollectionChanged;
            }

            var newCollection = newValue as INotifyCollectionChanged;
            if (newCollection != null)
            {
                newCollection.CollectionChanged += OnSourceCollectionChanged;
            }

            UpdateView();
        }

        #endregion

        #region Sorting and grouping

        private static void OnSortingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The attached properties are also set on columns, which are left alone.
            var listView = d as ObrotroListView;
            if (listView != null)
            {
                listView.ScheduleUpdate();
            }
        }

        /// <summary>
        /// A click on the header of the current sort column reverses the sort; a click on another
        /// sortable column sorts and groups as that column says.
        /// </summary>
        private void OnColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            var header = e.OriginalSource as GridViewColumnHeader;
            if (header == null || header.Column == null)
            {
                return;
            }

            string sortBy = GetSortByPropertyName(header.Column);
            string groupBy = GetGroupByPropertyName(header.Column);
            if (sortBy == null && groupBy == null)
            {
                return;
            }

            ListSortDirection direction;
            if (sortBy == SortByPropertyName && groupBy == GroupByPropertyName)
            {
                direction = ColumnSortDirection == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            }
            else
            {
                direction = GetColumnSortDirection(header.Column) ?? ColumnSortDirection ?? ListSortDirection.Ascending;
            }

            SortByPropertyName = sortBy;
            GroupByPropertyName = groupBy;
            ColumnSortDirection = direction;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ScheduleUpdate();
        }

        private void OnGroupChanged(object sender, EventArgs e)
        {
            ScheduleUpdate();
        }

        /// <summary>
        /// Several changes in a row (a click sets three properties) give one update, made after the
        /// view has taken in the change of its source.
        /// </summary>
        private void ScheduleUpdate()
        {
            if (_updatePending)
            {
                return;
            }

            _updatePending = true;
            Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(UpdateView));
        }

        /// <summary>
        /// Recounts the items of each group, then gives the view its filter and sort.
        /// </summary>
        private void UpdateView()
        {
            _updatePending = false;
            var view = CollectionViewSource.GetDefaultView(ItemsSource) as ListCollectionView;
            var items = view == null ? new List<object>() : view.SourceCollection.Cast<object>().ToList();
            UpdateSubscriptions(items);
            if (view == null)
            {
                return;
            }

            string groupBy = GroupByPropertyName;
            var tracker = new ItemsInGroupTracker<IGroupHeader, ICanBeGrouped>(item => new[] { item.GetGroupHeader(groupBy) });
            if (groupBy != null)
            {
                foreach (var item in items.OfType<ICanBeGrouped>())
                {
                    tracker.Add(item);
                }
            }

            using (view.DeferRefresh())
            {
                view.Filter = new ListViewFilter(groupBy, tracker).ShouldBeShown;
                view.CustomSort = CreateComparer(items, groupBy);
            }
        }

        /// <summary>
        /// Listens to the opening and closing of each group and to the group changes of each item.
        /// </summary>
        private void UpdateSubscriptions(IList<object> items)
        {
            _groupHeaders.ForEach(header => header.ExpandedChanged -= OnGroupChanged);
            _groupedItems.ForEach(item => item.GroupChanged -= OnGroupChanged);
            _groupHeaders.ClearAndAddRange(items.OfType<IGroupHeader>());
            _groupedItems.ClearAndAddRange(items.OfType<ICanBeGrouped>());
            _groupHeaders.ForEach(header => header.ExpandedChanged += OnGroupChanged);
            _groupedItems.ForEach(item => item.GroupChanged += OnGroupChanged);
        }

        /// <summary>
        /// Returns null (the source order) when there is neither a sort nor a grouping, or no item
        /// to take the item type from.
        /// </summary>
        private IComparer CreateComparer(IEnumerable<object> items, string groupBy)
        {
            string sortBy = SortByPropertyName;
            var itemType = items.Where(item => !(item is IGroupHeader)).Select(item => item.GetType()).FirstOrDefault();
            if ((sortBy == null && groupBy == null) || itemType == null)
            {
                return null;
            }

            var direction = ColumnSortDirection ?? ListSortDirection.Ascending;
            return ComparerGenerator.Generate(
                CreateSortDefinitions(itemType, sortBy, direction),
                CreateSortDefinitions(itemType, UniqueFallbackSortingPropertyName, ListSortDirection.Ascending),
                direction,
                itemType,
                groupBy);
        }

        /// <summary>
        /// One definition that compares the property with the default comparer of its type, or none
        /// when no property is named.
        /// </summary>
        private static IList<SortDefinition> CreateSortDefinitions(Type itemType, string propertyName, ListSortDirection direction)
        {
            var definitions = new List<SortDefinition>();
            if (propertyName != null)
            {
                var propertyType = itemType.GetProperty(propertyName).PropertyType;
                definitions.Add(new SortDefinition
                {
                    FieldName = propertyName,
                    Comparer = typeof(Comparer<>).MakeGenericType(propertyType).GetProperty("Default").GetValue(null, null),
                    Direction = direction
                });
            }

            return definitions;
        }

        #endregion
    }
}
