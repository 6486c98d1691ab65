using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Obrotro.Console.Common;
using Obrotro.Console.Common.Properties;

namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// Class that manages the geometry of a <see cref="ListView"/>.
    /// </summary>
    public sealed class ColumnManager : ObjectWithPropertyBag
    {
        /// <summary>
        /// This is the lower bound applied to every width this class sets, during drags,
        /// proportional refits and when showing a column.
        /// </summary>
        private const double MinSizeOfColumn = 18;

        private IList<ColumnInformation> _columnsToResize;
        private ColumnInformation _columnBeingResized;
        private IList<ColumnInformation> _allColumns;

        private readonly DragDeltaEventHandler _dragDeltaEventHandler;
        private readonly DragStartedEventHandler _dragStartedEventHandler;
        private readonly DragCompletedEventHandler _dragCompletedEventHandler;
        private readonly MouseButtonEventHandler _lvDoubleClickEvent;
        private readonly EventHandler _scrollBarVisibilityChangedHandler;

        private ListView _listViewToBeManaged;
        private GridView _gridView;
        private bool _initialised;

        // When the last column is removed we add a single fake column with a 1px width.
        // This dustbin column will hold the rest of the empty space in the header and
        // eliminate the space between the header and content.
        private readonly GridViewColumn _fakeColumn;

        /// <summary>
        /// Occurs when the Column Manager has been applied and initialisation has been completed.
        /// </summary>
        public event EventHandler OnInitialized;

        private ColumnManager(ListView lv)
        {
            if (lv == null)
            {
                throw new ArgumentNullException("lv");
            }

            _listViewToBeManaged = lv;
            _listViewToBeManaged.Loaded += LvLoaded;
            _listViewToBeManaged.SizeChanged += LvSizeChanged;

            _dragDeltaEventHandler = OnColumnResize;
            _dragStartedEventHandler = OnColumnResizeStart;
            _dragCompletedEventHandler = OnColumnResizeEnd;
            _lvDoubleClickEvent = OnMouseDoubleClick;
            _scrollBarVisibilityChangedHandler = (s, eventArgs) => ResizeColumnsInProportion(_listViewToBeManaged);

            _fakeColumn = new GridViewColumn
            {
                Width = 1,
                CellTemplate = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(TextBlock)) }
            };
        }

        /// <summary>
        /// Removes the listview from column management when the listview is closing.
        /// </summary>
        public void RemoveListView(FrameworkElement lv)
        {
            // Only the Loaded and SizeChanged subscriptions are removed. Handlers added during
            // Initialize stay on the list view.
            lv.Loaded -= LvLoaded;
            lv.SizeChanged -= LvSizeChanged;
        }

        /// <summary>
        /// Adds the listview to column management when it is being displayed.
        /// </summary>
        public void AddListView(ListView lv)
        {
            _listViewToBeManaged = lv;
            lv.Loaded += LvLoaded;
            lv.SizeChanged += LvSizeChanged;
        }

        /// <summary>
        /// Returns a list of <see cref="ColumnInformation"/> that describe the columns currently being displayed.
        /// </summary>
        public IList<ColumnInformation> GetCurrentlyDisplayedColumns()
        {
            // Before initialisation with column adding and removing allowed, this returns an empty
            // list. Otherwise it returns a read-only snapshot in _allColumns order.
            return _allColumns == null
                ? (IList<ColumnInformation>)new List<ColumnInformation>()
                : _allColumns.Where(x => x.IsDisplayed).ToList().AsReadOnly();
        }

        /// <summary>
        /// Identifies the ManageColumns XAML attached property.
        /// </summary>
        public static readonly DependencyProperty ManageColumnsProperty =
            DependencyProperty.RegisterAttached("ManageColumns", typeof(bool), typeof(ColumnManager),
                new UIPropertyMetadata(false, OnManageColumnsChanged));

        /// <summary>
        /// Identifies the ColumnManager dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnManagerProperty =
            DependencyProperty.RegisterAttached("ColumnManager", typeof(ColumnManager), typeof(ColumnManager));

        /// <summary>
        /// Gets a value indicating whether to manage columns.
        /// </summary>
        public static bool GetManageColumns(DependencyObject obj)
        {
            return (bool)obj.GetValue(ManageColumnsProperty);
        }

        /// <summary>
        /// Sets the GetManageColumns dependency property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Public methods are called by WPF framework and parameters will be set by WPF")]
        public static void SetManageColumns(DependencyObject obj, bool value)
        {
            obj.SetValue(ManageColumnsProperty, value);
        }

        /// <summary>
        /// Sets the GetColumnManager dependency property.
        /// </summary>
        private static void SetColumnManager(DependencyObject obj, ColumnManager value)
        {
            obj.SetValue(ColumnManagerProperty, value);
        }

        /// <summary>
        /// Gets the value of the ColumnManager dependency property.
        /// </summary>
        public static ColumnManager GetColumnManager(DependencyObject obj)
        {
            return (ColumnManager)obj.GetValue(ColumnManagerProperty);
        }

        /// <summary>
        /// Identifies the ColumnGroup dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnGroupProperty =
            DependencyProperty.RegisterAttached("ColumnGroup", typeof(string), typeof(ColumnManager),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets a value indicating the GetColumnGroup dependency property.
        /// </summary>
        public static string GetColumnGroup(DependencyObject obj)
        {
            return (string)obj.GetValue(ColumnGroupProperty);
        }

        /// <summary>
        /// Sets the GetColumnGroup dependency property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Public methods are called by WPF framework and parameters will be set by WPF")]
        public static void SetColumnGroup(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnGroupProperty, value);
        }

        /// <summary>
        /// Identifies the DefaultColumn dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnProperty =
            DependencyProperty.RegisterAttached("DefaultColumn", typeof(bool), typeof(ColumnManager),
                new UIPropertyMetadata(false));

        /// <summary>
        /// Gets a value indicating the GetDefaultColumn dependency property.
        /// </summary>
        public static bool GetDefaultColumn(DependencyObject obj)
        {
            return (bool)obj.GetValue(DefaultColumnProperty);
        }

        /// <summary>
        /// Sets the GetDefaultColumn dependency property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Public methods are called by WPF framework and parameters will be set by WPF")]
        public static void SetDefaultColumn(DependencyObject obj, bool value)
        {
            obj.SetValue(DefaultColumnProperty, value);
        }

        /// <summary>
        /// Identifies the AllowColumnAddingRemoving dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowColumnAddingRemovingProperty =
            DependencyProperty.RegisterAttached("AllowColumnAddingRemoving", typeof(bool), typeof(ColumnManager),
                new UIPropertyMetadata(false));

        /// <summary>
        /// Gets a value indicating the GetAllowColumnAddingRemoving dependency property.
        /// </summary>
        public static bool GetAllowColumnAddingRemoving(DependencyObject obj)
        {
            return (bool)obj.GetValue(AllowColumnAddingRemovingProperty);
        }

        /// <summary>
        /// Sets the GetAllowColumnAddingRemoving dependency property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Public methods are called by WPF framework and parameters will be set by WPF")]
        public static void SetAllowColumnAddingRemoving(DependencyObject obj, bool value)
        {
            obj.SetValue(AllowColumnAddingRemovingProperty, value);
        }

        /// <summary>
        /// Identifies the ColumnId dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnIdProperty =
            DependencyProperty.RegisterAttached("ColumnId", typeof(string), typeof(ColumnManager),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets a value indicating ColumnId dependency property.
        /// </summary>
        public static string GetColumnId(DependencyObject obj)
        {
            return (string)obj.GetValue(ColumnIdProperty);
        }

        /// <summary>
        /// Sets the ColumnId dependency property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Public methods are called by WPF framework and parameters will be set by WPF")]
        public static void SetColumnId(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnIdProperty, value);
        }

        private static void OnManageColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var lv = d as ListView;
            if (lv != null)
            {
                // No manager is created in the designer. Turning the property off detaches the
                // manager from both the list view and a ObrotroGridView.
                if (e.NewValue != null && (bool)e.NewValue && !DesignerProperties.GetIsInDesignMode(lv))
                {
                    var columnManager = new ColumnManager(lv);

                    var gridView = lv.View as ObrotroGridView;
                    if (gridView != null)
                        gridView.ColumnManager = columnManager;

                    SetColumnManager(lv, columnManager);
                }
                else
                {
                    var gridView = lv.View as ObrotroGridView;
                    if (gridView != null)
                        gridView.ColumnManager = null;

                    SetColumnManager(lv, null);
                }
            }
        }

        private void OnColumnResizeEnd(object sender, DragCompletedEventArgs e)
        {
            // Clearing the drag state makes any stray DragDelta after completion return early in
            // OnColumnResize.
            _columnsToResize = null;
            _columnBeingResized = null;

            var actualSender = (ListView)sender;
            actualSender.RemoveHandler(Thumb.DragDeltaEvent, _dragDeltaEventHandler);
            actualSender.RemoveHandler(Thumb.DragCompletedEvent, _dragCompletedEventHandler);
        }

        private void OnColumnResizeStart(object sender, DragStartedEventArgs e)
        {
            var actualSender = (ListView)sender;
            var gridView = actualSender.View as GridView;

            if (gridView == null)
                return;

            var columnBeingDraged = GetColumnBeingDraged(e);

            if (columnBeingDraged == null)
                return;

            // The delta and completed handlers exist only for the duration of one drag. They are
            // registered with handledEventsToo set to true because the header thumb marks its drag
            // events handled.
            actualSender.AddHandler(Thumb.DragDeltaEvent, _dragDeltaEventHandler, true);
            actualSender.AddHandler(Thumb.DragCompletedEvent, _dragCompletedEventHandler, true);

            // The width at drag start is kept so that every delta is computed against the start of
            // the drag, not against the previous delta. This way repeated DragDelta events do not
            // accumulate rounding.
            _columnBeingResized = new ColumnInformation(columnBeingDraged)
            {
                OriginalSize = columnBeingDraged.Width,
            };

            // Only the columns to the right of the dragged one take part in the resize. Columns to
            // the left keep their widths.
            var indexOfColumnBeingDragged = gridView.Columns.IndexOf(columnBeingDraged);
            double remainingSizeOfColumns = 0;
            for (var i = indexOfColumnBeingDragged + 1; i < gridView.Columns.Count; i++)
            {
                var column = gridView.Columns[i];
                remainingSizeOfColumns += column.ActualWidth;
            }

            _columnsToResize = new List<ColumnInformation>();

            // Each trailing column's proportion is its share of the combined width of the trailing
            // columns, so the proportions add up to 1.
            for (var i = indexOfColumnBeingDragged + 1; i < gridView.Columns.Count; i++)
            {
                var column = gridView.Columns[i];
                var columnData = new ColumnInformation(column)
                {
                    OriginalSize = column.ActualWidth,
                    ProportionOfTotalWidth = column.ActualWidth / remainingSizeOfColumns
                };
                _columnsToResize.Add(columnData);
            }
        }

        private static void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            if (source == null)
                return;

            var parent = source.FindVisualParent<GridViewColumnHeader>();
            if (parent == null)
                return;

            // Marking a double click on a column header as handled suppresses the default
            // auto-size on the header grip, which would break the fill-the-width layout.
            e.Handled = true;
        }

        private static GridViewColumn GetColumnBeingDraged(RoutedEventArgs e)
        {
            var thumb = e.OriginalSource as Thumb;

            if (thumb == null)
                return null;

            var header = thumb.TemplatedParent as GridViewColumnHeader;

            if (header == null)
                return null;

            return header.Column;
        }

        private void OnColumnResize(object sender, DragDeltaEventArgs e)
        {
            if (_columnBeingResized == null)
                return;

            // With no columns to its right, the dragged column has nothing to trade width with, so
            // it is held at the width it had when the drag started.
            if (_columnsToResize.Count == 0)
            {
                _columnBeingResized.Column.Width = _columnBeingResized.OriginalSize;
                return;
            }

            double deltaSize;
            // A dragged column never goes below MinSizeOfColumn. The delta is then measured from
            // the clamped width, so the trailing columns grow by exactly what the dragged column
            // actually lost.
            if (_columnBeingResized.Column.ActualWidth < MinSizeOfColumn)
            {
                _columnBeingResized.Column.Width = MinSizeOfColumn;
                deltaSize = _columnBeingResized.OriginalSize - MinSizeOfColumn;
            }
            else
            {
                // A positive delta means the dragged column shrank and the columns to its right
                // must grow by that amount. A negative delta means they must shrink.
                deltaSize = _columnBeingResized.OriginalSize - _columnBeingResized.Column.ActualWidth;
            }

            // The delta is spread over the trailing columns in proportion to their widths at drag
            // start, so the total width of all columns stays constant during the drag.
            var leftover = ResizeColumns(_columnsToResize, deltaSize);
            // Trailing columns that hit the minimum width could not absorb their share, so the
            // dragged column gives that amount back. For example, the dragged column grows by 30
            // and the trailing columns are 40 and 20 wide (proportions 2/3 and 1/3). They become
            // 20 and 10; the 10 is clamped to 18, leaving 8, so the dragged column ends 8 narrower
            // than the user's drag.
            _columnBeingResized.Column.Width = _columnBeingResized.Column.ActualWidth - leftover;
        }

        private void LvSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var listView = (ListView)sender;
            // Before loading, ActualWidth values are not meaningful, so resizing waits for Loaded.
            if (listView.IsLoaded)
                ResizeColumnsInProportion(listView);
        }

        private void LvLoaded(object sender, RoutedEventArgs e)
        {
            var lv = (ListView) sender;
            // Initialisation is driven by the first Loaded event only. AddListView subscribes
            // again when the list is displayed anew.
            lv.Loaded -= LvLoaded;

            // No ScrollViewer yet means the control template has not been applied. Initialisation
            // is deferred until it is, because the width calculation depends on the ScrollViewer.
            if (_listViewToBeManaged.FindVisualChild<ScrollViewer>() == null)
            {
                var shell = lv as ObrotroListView;
                if (shell != null)
                {
                    shell.TemplateApplied += HandleTemplateApplied;
                }
                else
                {
                    // Templates are applied asynchoronously and we wait for it to happen before continuing our initialization
                    lv.Dispatcher.BeginInvoke((Action)(() => Initialize(lv)));
                }
            }
            else
            {
                Initialize(lv);
            }     
        }
        private void HandleTemplateApplied(object sender, EventArgs e)
        {
            var clv = (ObrotroListView)sender;
            clv.TemplateApplied -= HandleTemplateApplied;

            // Template is not applied until after we start our initialization. We use BeginInvoke to give it some time to apply.
            clv.Dispatcher.BeginInvoke((Action)(() => Initialize(clv)));
        }

        private void Initialize(ListView lv)
        {
            // Without a GridView there are no columns to manage, and none of the handlers are
            // attached.
            _gridView = lv.View as GridView;

            if (_gridView == null)
                return;

            // Listen for thumb drags so that the user can resize columns; a handler left by an
            // earlier initialisation is removed first
            lv.RemoveHandler(Thumb.DragStartedEvent, _dragStartedEventHandler);
            lv.AddHandler(Thumb.DragStartedEvent, _dragStartedEventHandler, true);

            // Prevent double clicks on the resize grip
            lv.RemoveHandler(Control.PreviewMouseDoubleClickEvent, _lvDoubleClickEvent);
            lv.AddHandler(Control.PreviewMouseDoubleClickEvent, _lvDoubleClickEvent, true);

            if (GetAllowColumnAddingRemoving(_gridView))
            {
                var groupedColumns = new Dictionary<string, IList<ColumnInformation>>();
                var previousColumns = _allColumns;
                _allColumns = new List<ColumnInformation>();

                // Unsubscribe any columns on reused ColumnManager
                if (previousColumns != null)
                {
                    // A reused manager detaches from its old ColumnInformation objects first, so
                    // old entries no longer raise visibility changes into this manager.
                    foreach (var column in previousColumns)
                    {
                        column.IsDisplayChanged -= ColumnVisibiltyChanged;
                    }
                }

                var usedIds = new HashSet<string>();

                // Create columninformation for each column and enforce unique column IDs
                foreach (var column in _gridView.Columns)
                {
                    string columnId = GetColumnId(column);
                    if (columnId != null)
                    {
                        // ColumnIds must be unique because IsSameColumn relies on them to match
                        // columns across re-initialisations and moves. Columns without an id are
                        // not checked here.
                        if (usedIds.Contains(columnId))
                        {
                            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                "Multiple columns have the same ColumnId ({0})", columnId));
                        }
                        usedIds.Add(columnId);
                    }

                    var columnGroup = GetColumnGroup(column);

                    // Columns without a group are collected under the localized default group
                    // name.
                    if (string.IsNullOrEmpty(columnGroup))
                        columnGroup = CommonResources.ColumnManager_DefaultColumnGroup;

                    var columnInformation = new ColumnInformation(column, GetDefaultColumn(column));

                    // On a re-initialisation, each column's visibility is taken from its
                    // counterpart in the previous list, matched by IsSameColumn. First throws if a
                    // column has no counterpart. On the first initialisation, the DefaultColumn
                    // flag decides.
                    columnInformation.IsDisplayed = _initialised && previousColumns != null
                        ? previousColumns.First(a => IsSameColumn(a.Column, columnInformation.Column)).IsDisplayed
                        : columnInformation.DefaultColumn;

                    var columns = groupedColumns.GetWithInit(columnGroup, () => new List<ColumnInformation>());
                    columns.Add(columnInformation);

                    _allColumns.Add(columnInformation);
                }

                // This works differently than in VS. We allow the user to move the columns on the listview. 
                // This means that we need to filter out all not displayed
                // columns and sort it based on the display order. The columns are relatively unlikely to be in the same order 
                // as the column infos, so we recreate the GridView columns each time we initialize. 
                var visibleColumnsInOrder = _allColumns.Where(columnInformation => columnInformation.IsDisplayed)
                    .Select(x => x.Column).ToList();

                // The GridView is rebuilt only when its columns differ from the visible columns in
                // _allColumns order. This avoids needless collection change notifications.
                if (!visibleColumnsInOrder.SequenceEqual(_gridView.Columns))
                {
                    _gridView.Columns.Clear();
                    _gridView.Columns.AddRange(visibleColumnsInOrder);
                }

                // Subscribe to column visibility changes
                foreach (var columnInformation in _allColumns)
                {
                    columnInformation.IsDisplayChanged += ColumnVisibiltyChanged;
                }

                // This subscription is made after the rebuild, so the Clear and AddRange above do
                // not trigger a proportional resize through ColumnsCollectionChanged. One left by
                // an earlier initialisation is removed first.
                _gridView.Columns.CollectionChanged -= ColumnsCollectionChanged;
                _gridView.Columns.CollectionChanged += ColumnsCollectionChanged;
                GroupedColumns = groupedColumns;

                _initialised = true;
            }

            // We need to resize the columns whenever the vertical scrollbar changes visibility, but this does not trigger a SizeChange event, 
            // so we need to listen for changes to ComputedVerticalScrollbarVisibility and resize the columns there
            var scrollViewer = lv.FindVisualChild<ScrollViewer>();

            if (scrollViewer != null)
            {
                // Showing or hiding the vertical scrollbar changes the usable width without
                // raising SizeChanged, so a change of visibility triggers a refit. The handler is
                // removed first, so a list initialised again holds it once.
                var visibilityDescriptor = DependencyPropertyDescriptor.FromProperty(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty
                    , typeof(ScrollViewer));
                visibilityDescriptor.RemoveValueChanged(scrollViewer, _scrollBarVisibilityChangedHandler);
                visibilityDescriptor.AddValueChanged(scrollViewer, _scrollBarVisibilityChangedHandler);
            }
    
            ResizeColumnsInProportion(lv);

            if (OnInitialized != null)
            {
                OnInitialized(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Usable width is the ScrollViewer's width minus the checkbox and radio button header
        /// parts and the vertical scrollbar when it is shown. The result is 0 before the template
        /// provides a ScrollViewer.
        /// </summary>
        private double GetUsableWidthOfListView()
        {
            var scrollViewer = _listViewToBeManaged.FindVisualChild<ScrollViewer>();
            if (scrollViewer == null)
                return 0;
            var availableWidth = scrollViewer.ActualWidth;

            var checkBoxHost = scrollViewer.FindVisualChild(o =>
            {
                var element = o as FrameworkElement;
                return (element != null && element.Name == "PART_ControlColumn_CheckBox_Header");
            }) as FrameworkElement;

            var radioButtonHost = scrollViewer.FindVisualChild(o =>
            {
                var element = o as FrameworkElement;
                return (element != null && element.Name == "PART_ControlColumn_RadioButton_Header");
            }) as FrameworkElement;
            
            if (checkBoxHost != null)
            {
                availableWidth -= checkBoxHost.ActualWidth;
            }

            if (radioButtonHost != null)
            {
                availableWidth -= radioButtonHost.ActualWidth;
            }

            // If the scrollbar is visible, reduce width with the scrollbar width.
            if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                // The scrollbar is searched in the list view's own visual tree. Only a visible
                // vertical bar is subtracted.
                var scrollBar = _listViewToBeManaged.FindVisualChild(
                    o =>
                    {
                        var element = o as ScrollBar;
                        return element != null && element.Visibility == Visibility.Visible &&
                               element.Orientation == Orientation.Vertical;
                    }) as ScrollBar;

                if (scrollBar != null)
                {
                    availableWidth -= scrollBar.Width;
                }
            }

            return availableWidth;
        }

        private void ColumnsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                // A header drag in the view is mirrored into _allColumns. The moved column is
                // placed directly after its new left neighbour, so hidden columns keep their
                // relative place and reappear where they were.
                GridViewColumn columnBeingMoved = (GridViewColumn)e.NewItems[0];
                ColumnInformation destinationColumnInformation = null;
                // A move to index 0 has no left neighbour, so the column goes to the front of
                // _allColumns.
                if (e.NewStartingIndex != 0)
                {
                    GridViewColumn destinationColumn = _gridView.Columns[e.NewStartingIndex - 1];
                    destinationColumnInformation = _allColumns.Single(x => IsSameColumn(x.Column, destinationColumn));
                }

                ColumnInformation columnInformationBeingMoved = _allColumns.Single(x => IsSameColumn(x.Column, columnBeingMoved));
                _allColumns.Remove(columnInformationBeingMoved);

                if (destinationColumnInformation == null)
                {
                    _allColumns.Insert(0, columnInformationBeingMoved);
                }
                else
                {
                    int insertAfterIndex = _allColumns.IndexOf(destinationColumnInformation) + 1;
                    // After the moved entry is removed, the insertion index can equal the count,
                    // which means the column is appended at the end.
                    if (insertAfterIndex > (_allColumns.Count - 1))
                    {
                        // Can only move to one position less that the number of columns when counting in the new positions with the columzn being moved ignored
                        _allColumns.Add(columnInformationBeingMoved);
                    }
                    else
                    {
                        _allColumns.Insert(insertAfterIndex, columnInformationBeingMoved);
                    }
                }
            }
            else
            {
                // Any change other than a move (add, remove, reset) refits the remaining columns
                // to the width of the list.
                var listView = _listViewToBeManaged;
                if (listView.IsLoaded)
                    ResizeColumnsInProportion(listView);
            }
        }

        private void ColumnVisibiltyChanged(object sender, EventArgs e)
        {
            var columnInformation = (ColumnInformation)sender;

            var gridView = (GridView)_listViewToBeManaged.View;

            // If we hide something when we only have the dustbin column left, we remove it from the view as we cannot have both
            if (_gridView.Columns.Count == 1 && _gridView.Columns[0] == _fakeColumn)
                _gridView.Columns.Remove(_fakeColumn);

            if (columnInformation.IsDisplayed)
            {
                // A shown column is inserted to the right of the nearest displayed column that
                // precedes it in _allColumns. If none is displayed, it goes at position 0.
                var indexInAllColumns = _allColumns.IndexOf(columnInformation);
                int closestDisplayedIndex = 0;
                if (indexInAllColumns != 0)
                {
                    // Iterate columns down to 0 and insert the column to the right of the first displayed one 
                    for (int i = indexInAllColumns - 1; i >= 0; i--)
                    {
                        if (_allColumns[i].IsDisplayed)
                        {
                            closestDisplayedIndex = gridView.Columns.IndexOf(_allColumns[i].Column) + 1;
                            break;
                        }
                    }
                }

                var columnWidth = columnInformation.Column.Width;

                var columnToTheLeft = closestDisplayedIndex > 0 ? gridView.Columns[closestDisplayedIndex - 1] : null;
                var columnToTheRight = closestDisplayedIndex < gridView.Columns.Count
                    ? gridView.Columns[closestDisplayedIndex]
                    : null;

                // If we are inserting in beginning, columnToTheLeft is null and columnToTheRight is firstcolumn
                columnToTheLeft = columnToTheLeft ?? columnToTheRight;

                // Width for the returning column is borrowed from its left neighbour, or from the
                // first column when it is inserted at the front. This happens only if the
                // neighbour stays at least MinSizeOfColumn wide; otherwise the proportional resize
                // below absorbs the difference.
                if (columnToTheLeft != null && columnToTheLeft.Width >= (columnWidth + MinSizeOfColumn))
                    columnToTheLeft.Width -= columnWidth;

                gridView.Columns.Insert(closestDisplayedIndex, columnInformation.Column);
            }
            else
            {
                var indexToRemove = gridView.Columns.IndexOf(columnInformation.Column);

                // A hidden column's width goes to its left neighbour, or to its right neighbour
                // when it is first. This keeps the remaining total width unchanged before the
                // proportional resize.
                if (indexToRemove > 0)
                {
                    gridView.Columns[indexToRemove - 1].Width += columnInformation.Column.Width;
                }
                else if (indexToRemove < gridView.Columns.Count - 1)
                {
                    gridView.Columns[indexToRemove + 1].Width += columnInformation.Column.Width;
                }
                gridView.Columns.Remove(columnInformation.Column);
            }

            // If last column was removed we set a fake column so that the table doesn't show empty headers with a gap.
            if (gridView.Columns.Count == 0)
            {
                gridView.Columns.Add(_fakeColumn);
            }

            // Always resize the columns
            ResizeColumnsInProportion(_listViewToBeManaged);
        }

        private void ResizeColumnsInProportion(ListView lv)
        {
            var gridView = lv.View as GridView;

            if (gridView == null)
                return;

            // Every column is scaled by its share of the current total, so relative widths survive
            // a resize of the list. For example, columns of 100 and 300 with 600 usable width
            // share a difference of 200 as 50 and 150, giving 150 and 450.
            var totalSize = gridView.Columns.Sum(column => column.ActualWidth);
            var columnInformations = gridView.Columns.Select(column => new ColumnInformation(column, false)
            {
                OriginalSize = column.ActualWidth,
                ProportionOfTotalWidth = column.ActualWidth / totalSize
            }).ToList();

            // The difference is negative when the list shrinks. Columns that would fall below the
            // minimum are clamped, and the returned leftover is ignored here, so the columns can
            // then overflow the usable width.
            var differenceBetweenListAndColumns = GetUsableWidthOfListView() - totalSize;

            ResizeColumns(columnInformations, differenceBetweenListAndColumns);
        }

        private static double ResizeColumns(IEnumerable<ColumnInformation> columnToResize, double changeInSize)
        {
            double leftover = 0;

            foreach (var column in columnToResize)
            {
                // The new size is the original width plus this column's proportional share of the
                // change. The shortfall from clamping is returned to the caller rather than being
                // redistributed.
                var newSize = column.OriginalSize + (changeInSize * column.ProportionOfTotalWidth);

                // If resize is to less than minimum width then set it to minimum width
                if (newSize < MinSizeOfColumn)
                {
                    leftover += (MinSizeOfColumn - newSize);

                    newSize = MinSizeOfColumn;
                }

                column.Column.Width = newSize;
            }

            return leftover;
        }

        private static bool IsSameColumn(GridViewColumn column1, GridViewColumn column2)
        {
            if (column1 == column2)
            {
                return true;
            }

            if (column1 == null || column2 == null)
            {
                return false;
            }

            var columnId1 = GetColumnId(column1);
            var columnId2 = GetColumnId(column2);

            // When either column has an id, the ids alone decide, so a column with an id never
            // matches one without. The header text is compared only when neither has an id.
            if (columnId1 != null || columnId2 != null)
            {
                // Compare columnId if either has columnId
                return string.Equals(columnId1, columnId2);
            }

            // Backup alternative comparison on the header
            // This is dodgy.  We should consider that the real object could be wrapped in something.
            return string.Equals(column1.Header.ToString(), column2.Header.ToString());
        }

        public IDictionary<string, IList<ColumnInformation>> GroupedColumns
        {
            get { return this.PropertyBag.GetAuto<IDictionary<string, IList<ColumnInformation>>>(); }
            private set { this.PropertyBag.SetAuto(value); }
        }
    }
}
