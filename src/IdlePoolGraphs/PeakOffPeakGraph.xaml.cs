namespace Obrotro.Console.CommonControls.IdlePoolGraphs
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using CustomControls;
    using Application = System.Windows.Application;
    using UserControl = System.Windows.Controls.UserControl;

    /// <summary>
    /// Graph for displaying peak and off peak hours. 
    /// </summary>
    public partial class PeakOffPeakGraph : UserControl
    {
        /// <summary>
        /// Indentifies the DisplayXAxis Dependancy property.
        /// </summary>
        public static readonly DependencyProperty DisplayXAxisProperty = DependencyProperty.Register(
            "DisplayXAxis",
            typeof(bool),
            typeof(PeakOffPeakGraph),
            new UIPropertyMetadata(true));

        /// <summary>
        /// Indentifies the PeakHours Dependency property.
        /// </summary>
        public static readonly DependencyProperty PeakHoursProperty = DependencyProperty.Register(
            "PeakHours",
            typeof(IList<bool>),
            typeof(PeakOffPeakGraph),
            new UIPropertyMetadata(null, 
                (d, e) => ((PeakOffPeakGraph)d).DrawPeakHours()));

        /// <summary>
        /// List of cells representing peak hours.
        /// </summary>
        private readonly IList<PeakCell> _peakHours;

        /// <summary>
        /// The focus cell.
        /// </summary>
        private readonly FocusCell _focusCell;

        /// <summary>
        /// A drag cell for dragging.
        /// </summary>
        private DragCell _dragCell;

        /// <summary>
        /// Keep track of where the users mouse started dragging from.
        /// </summary>
        private int _dragStartingColumnPosition;

        /// <summary>
        /// Labels shown as ticks on the X Axis
        /// </summary>
        private IList<Label> _xAxisTicks;

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakOffPeakGraph"/> class. 
        /// </summary>
        public PeakOffPeakGraph()
        {
            CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
            this.InitializeComponent();

            _peakHours = new List<PeakCell>();

            // The outline is added before any cell. Children added later draw on top, so the
            // dashed lines stay behind the peak and focus cells.
            this.DrawGraphOutline();

            _focusCell = new FocusCell();
            // Start and end both 0 give span 1, so the focus cell starts on the first hour.
            SetColumnAndSpan(_focusCell, 0, 0);
            PeakGraph.Children.Add(_focusCell);
        }

        /// <summary>
        /// Gets or Sets whether to Display.
        /// </summary>
        public bool DisplayXAxis
        {
            get { return (bool)GetValue(DisplayXAxisProperty); }
            set { SetValue(DisplayXAxisProperty, value); }
        }

        /// <summary>
        /// Gets or Sets a list with time as the index and true to represent peak.
        /// </summary>
        public IList<bool> PeakHours
        {
            get { return (IList<bool>)GetValue(PeakHoursProperty); }
            set { SetValue(PeakHoursProperty, value); }
        }

        /// <summary>
        /// Draws all the Peak Hours in the usercontrol.
        /// </summary>
        private void DrawPeakHours()
        {
            // A null PeakHours leaves the graph as it is. This method runs on Loaded and whenever
            // PeakHours is replaced.
            if (PeakHours == null)
            {
                return;
            }

            int startingIndex, i;
            // Tick labels from the previous draw are removed before DrawXAxisLabels builds a new
            // list. Without this they would pile up on each redraw.
            if (_xAxisTicks != null)
            {
                foreach (Label xAxisTick in _xAxisTicks)
                {
                    PeakGraph.Children.Remove(xAxisTick);
                }
            }

            if (DisplayXAxis)
            {
                XAxis0.Visibility = Visibility.Visible;
                XAxis24.Visibility = Visibility.Visible;
                DrawXAxisLabels();
            }
            else
            {
                XAxis0.Visibility = Visibility.Collapsed;
                XAxis24.Visibility = Visibility.Collapsed;
            }

            // Old cells are removed and the list is cleared, so each call rebuilds the blocks from
            // PeakHours alone.
            foreach (PeakCell peakHour in _peakHours)
            {
                PeakGraph.Children.Remove(peakHour);
            }

            _peakHours.Clear();

            // Each run of consecutive true hours becomes one PeakCell. A startingIndex of -1 means
            // no run is open. Example: true at 2, 3, 4 and 9 gives one cell spanning columns 2-4
            // and one on column 9.
            startingIndex = -1;
            for (i = 0; i < this.PeakHours.Count; i++)
            {
                if (PeakHours[i] && startingIndex == -1)
                {
                    startingIndex = i;
                }
                else if (!PeakHours[i])
                {
                    if (startingIndex != -1)
                    {
                        PeakCell cell = new PeakCell();
                        SetColumnAndSpan(cell, startingIndex, (i - 1));
                        _peakHours.Add(cell);
                    }

                    startingIndex = -1;
                }
            }

            // A run still open after the loop is closed at column 23. This assumes 24 entries, one
            // per grid column.
            if (startingIndex != -1)
            {
                PeakCell cell = new PeakCell();
                SetColumnAndSpan(cell, startingIndex, 23);
                _peakHours.Add(cell);
            }

            foreach (PeakCell peakHour in _peakHours)
            {
                PeakGraph.Children.Add(peakHour);
            }

            // The focus cell is removed and added again so it is the last child and draws above
            // the new peak cells. Its column must be a valid index into PeakHours.
            int focusLocation = Grid.GetColumn(_focusCell);
            PeakGraph.Children.Remove(_focusCell);
            _focusCell.CellSet = this.PeakHours[focusLocation];
            PeakGraph.Children.Add(_focusCell);
        }

        /// <summary>
        /// Draws the axis labes.
        /// </summary>
        private void DrawXAxisLabels()
        {
            _xAxisTicks = new List<Label>();
            // Labels run every three hours from 03:00 to 21:00. 00:00 and 24:00 come from XAxis0
            // and XAxis24 in the XAML.
            for (var i = 3; i < 23; i += 3)
            {
                var label = new Label
                {
                    Content = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}:00",
                        i.ToString("00", CultureInfo.InvariantCulture)),
                    HorizontalAlignment = HorizontalAlignment.Center
                };
                // Each label spans columns i-2 to i+1 and is centred, so its centre lands on hour
                // i. Example: i = 3 spans columns 1-4, from x 1 to 5, and is centred at 3.
                Grid.SetColumn(label, i - 2);
                Grid.SetColumnSpan(label, 4);
                Grid.SetRow(label, 2);
                PeakGraph.Children.Add(label);
                _xAxisTicks.Add(label);
            }
        }

        private void DrawGraphOutline()
        {
            // Draws dashed lines at hours 3, 6 and so on up to 21. Each 1-pixel line is centred
            // over columns i and i+1, which puts it at boundary i+1. Example: i = 2 gives a line
            // at hour 3.
            for (int i = 2; i < 23; i += 3)
            {
                Rectangle rect = new Rectangle
                {
                    Width = 1,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    StrokeDashArray = new DoubleCollection { 2, 3 },
                    Stroke = new SolidColorBrush(Colors.DarkGray)
                };
                Grid.SetColumn(rect, i);
                Grid.SetColumnSpan(rect, 2);
                Grid.SetRow(rect, 0);
                PeakGraph.Children.Add(rect);
            }
        }

        /// <summary>
        /// Returns the column index of the cell that the point is in.
        /// </summary>
        /// <param name="relativePosition">The position relative to the graph to check.</param>
        /// <returns>Column which contains the relativePosition.</returns>
        private int ColumnMouseIsIn(Point relativePosition)
        {
            // Adds column widths until the point falls inside one. A point left of the graph gives
            // 0. A point at or past the right edge gives 24.
            double columnMarker = 0;
            int startingPosition = 0;

            foreach (var column in PeakGraph.ColumnDefinitions)
            {
                columnMarker += column.ActualWidth;
                if (relativePosition.X < columnMarker)
                {
                    break;
                }

                startingPosition++;
            }

            return startingPosition;
        }

        /// <summary>
        /// Sets the column position and the column span.
        /// </summary>
        /// <param name="element">The element to set Column and Column span to.</param>
        /// <param name="startingPosition">Position for Column.</param>
        /// <param name="endPosition">Position for Column Span.</param>
        private static void SetColumnAndSpan(UIElement element, int startingPosition, int endPosition)
        {
            // The ends may come in either order, because a drag can go leftward. The span always
            // covers both ends inclusive. Example: 5 and 2 give column 2 with span 4.
            int columnStartPosition = startingPosition;
            int spanAmount = endPosition - startingPosition + 1;

            if (endPosition < startingPosition)
            {
                columnStartPosition = endPosition;
                spanAmount = startingPosition - endPosition + 1;
            }

            Grid.SetColumn(element, columnStartPosition);
            Grid.SetColumnSpan(element, spanAmount);
        }

        /// <summary>
        /// Draw the dragging cell when left mouse clicked onto graph.
        /// </summary>
        /// <param name="sender">The object this event is called from.</param>
        /// <param name="e">Contains information about the event.</param>
        private void PeakGraphPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no data no drag cell is made, so the move and up handlers, which check
            // _dragCell, also do nothing.
            if (PeakHours == null)
            {
                return;
            }

            // Capture keeps move and up events coming to the graph while the pointer is outside it
            // during a drag.
            PeakGraph.CaptureMouse();
            _dragStartingColumnPosition = ColumnMouseIsIn(e.MouseDevice.GetPosition(PeakGraph));
            _dragStartingColumnPosition = _dragStartingColumnPosition > 23 ? 23 : _dragStartingColumnPosition;

            PeakGraph.Focus();

            Grid.SetColumn(_focusCell, _dragStartingColumnPosition);
            
            // The clicked hour decides the whole drag. Starting on an off-peak hour adds peak
            // hours; starting on a peak hour removes them.
            _dragCell = new DragCell { AddingHours = !this.PeakHours[_dragStartingColumnPosition] };
            SetColumnAndSpan(_dragCell, _dragStartingColumnPosition, _dragStartingColumnPosition);
            PeakGraph.Children.Add(_dragCell);
        }

        /// <summary>
        /// Finish drag on mouse release, setting the peak or off peak hours.
        /// </summary>
        /// <param name="sender">The object this event is called from.</param>
        /// <param name="e">Contains information about the event.</param>
        private void PeakGraphPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragCell == null)
            {
                return;
            }

            int endingColumnPosition = ColumnMouseIsIn(e.MouseDevice.GetPosition(PeakGraph));
            // ColumnMouseIsIn gives 24 past the right edge, and 23 is the last hour.
            endingColumnPosition = endingColumnPosition > 23 ? 23 : endingColumnPosition;

            PeakGraph.ReleaseMouseCapture();
            PeakGraph.Children.Remove(_dragCell);
            // Orders the ends so the loop runs left to right whichever way the drag went.
            var start = _dragStartingColumnPosition > endingColumnPosition ? endingColumnPosition : _dragStartingColumnPosition;
            var end = _dragStartingColumnPosition > endingColumnPosition ? _dragStartingColumnPosition : endingColumnPosition;

            for (int i = start; i <= end; i++)
            {
                this.PeakHours[i] = _dragCell.AddingHours;
            }

            _dragCell = null;

            // Changing items in the list does not run the PeakHours property callback, which only
            // fires when the list itself is replaced. So the graph is redrawn here.
            this.DrawPeakHours();
        }

        /// <summary>
        /// Updates the drag cell on mouse move.
        /// </summary>
        /// <param name="sender">The object this event is called from.</param>
        /// <param name="e">Contains information about the event.</param>
        private void PeakGraphPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragCell == null)
            {
                return;
            }

            int columnPosition = ColumnMouseIsIn(e.MouseDevice.GetPosition(PeakGraph));

            // Only the preview span changes while dragging; PeakHours is written on release.
            SetColumnAndSpan(_dragCell, _dragStartingColumnPosition, columnPosition);
        }

        /// <summary>
        /// Handles key interactions with the graph. 
        /// </summary>
        /// <param name="sender">The object this event is called from.</param>
        /// <param name="e">Contains information about the event.</param>
        private void PeakGraphPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape discards the preview without writing anything to PeakHours.
            if (e.Key == Key.Escape)
            {
                if (_dragCell != null)
                {
                    PeakGraph.ReleaseMouseCapture();
                    PeakGraph.Children.Remove(_dragCell);
                    _dragCell = null;
                }
            }
            else if (e.Key == Key.Left)
            {
                Debug.Assert(PeakHours != null, "Peak hours has not been initialized");
                // Left stops at column 0 and Right stops at 23. CellSet follows the hour under the
                // focus cell.
                var columnPosition = Grid.GetColumn(_focusCell) - 1;
                if (columnPosition >= 0)
                {
                    Grid.SetColumn(_focusCell, columnPosition);
                }

                _focusCell.CellSet = PeakHours[Grid.GetColumn(_focusCell)];
            }
            else if (e.Key == Key.Right)
            {
                var columnPosition = Grid.GetColumn(_focusCell) + 1;
                if (columnPosition < 24)
                {
                    Grid.SetColumn(_focusCell, columnPosition);
                    _focusCell.CellSet = PeakHours[Grid.GetColumn(_focusCell)];
                }
            }
            else if (e.Key == Key.Space)
            {
                Debug.Assert(PeakHours != null, "Peak hours has not been initialized");
                var columnPosition = Grid.GetColumn(_focusCell);
                // Flips the focused hour in the list in place.
                this.PeakHours[columnPosition] = !this.PeakHours[columnPosition];
                this.DrawPeakHours();
            }
        }

        /// <summary>
        /// Indicates whether the peak graph has got the focus.
        /// </summary>
        /// <param name="sender">The object this event is called from.</param>
        /// <param name="e">Contains information about the event.</param>
        private void PeakGraphGotFocus(object sender, RoutedEventArgs e)
        {
            _focusCell.ParentControlFocused = true;
        }

        /// <summary>
        /// Indicates whether the peak graph has lost the focus.
        /// </summary>
        /// <param name="sender">The object this event is called from.</param>
        /// <param name="e">Contains information about the event.</param>
        private void PeakGraphLostFocus(object sender, RoutedEventArgs e)
        {
            _focusCell.ParentControlFocused = false;
        }

        /// <summary>
        /// Redraw the peak graph so that the hours are displayed correctly.
        /// </summary>
        /// <param name="sender">The object this event is called from.</param>
        /// <param name="e">Contains information about the event.</param>
        private void PeakGraphLoaded(object sender, RoutedEventArgs e)
        {
            // DisplayXAxis has no change callback, so a value set after PeakHours only takes
            // effect on a redraw such as this one.
            this.DrawPeakHours();
        }
    }
}
