namespace Obrotro.Console.CommonControls.ListControls
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// The state that the <see cref="ColumnManager"/> keeps for one column: whether it is shown and
    /// the widths used while columns are resized in proportion.
    /// </summary>
    public sealed class ColumnInformation
    {
        private bool _isDisplayed;

        /// <summary>
        /// Creates the information for a column that is not part of the default layout.
        /// </summary>
        public ColumnInformation(GridViewColumn column)
            : this(column, false)
        {
        }

        /// <summary>
        /// Creates the information for a column.
        /// </summary>
        /// <param name="column">The column described.</param>
        /// <param name="defaultColumn">Whether the column is shown in the default layout.</param>
        public ColumnInformation(GridViewColumn column, bool defaultColumn)
        {
            Column = column;
            DefaultColumn = defaultColumn;
        }

        /// <summary>
        /// Raised when <see cref="IsDisplayed"/> changes; the column manager then shows or hides the column.
        /// </summary>
        public event EventHandler IsDisplayChanged;

        /// <summary>
        /// Gets the column described.
        /// </summary>
        public GridViewColumn Column { get; private set; }

        /// <summary>
        /// Gets whether the column is shown in the default layout.
        /// </summary>
        public bool DefaultColumn { get; private set; }

        /// <summary>
        /// Gets or sets whether the column is shown.
        /// </summary>
        public bool IsDisplayed
        {
            get
            {
                return _isDisplayed;
            }

            set
            {
                if (_isDisplayed == value)
                {
                    return;
                }

                _isDisplayed = value;
                var handler = IsDisplayChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the column when a resize started.
        /// </summary>
        public double OriginalSize { get; set; }

        /// <summary>
        /// Gets or sets the share of the resized width that this column takes.
        /// </summary>
        public double ProportionOfTotalWidth { get; set; }
    }
}
