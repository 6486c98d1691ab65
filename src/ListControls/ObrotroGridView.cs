namespace Obrotro.Console.CommonControls.ListControls
{
    using System.Windows;
    using System.Windows.Controls;


    public class ObrotroGridView : GridView
    {
        public ObrotroGridView()
        {
            // Columns in this view cannot be reordered by dragging headers, so the order stays as
            // declared or as set by the ColumnManager.
            AllowsColumnReorder = false;
        }


        /// <summary>
        /// Dependency property for the item footer style
        /// </summary>
        public static readonly DependencyProperty ItemFooterStyleProperty =
            DependencyProperty.Register("ItemFooterStyle", typeof(Style), typeof(ObrotroGridView),
            new UIPropertyMetadata(null, null));
        /// <summary>
        /// Custom style for item footers
        /// </summary>
        public Style ItemFooterStyle
        {
            get { return (Style)GetValue(ItemFooterStyleProperty); }
            set { SetValue(ItemFooterStyleProperty, value); }
        }

        /// <summary>
        /// Dependency property to get or set whether to enable column management functionalities or not
        /// </summary>
        public static readonly DependencyProperty ManageColumnsProperty = ColumnManager.ManageColumnsProperty.AddOwner(
            typeof(ObrotroGridView));
        /// <summary>
        /// Gets or sets whether to enable column management functionalities or not
        /// </summary>
        public bool ManageColumns
        {
            get { return (bool)GetValue(ManageColumnsProperty); }
            set { SetValue(ManageColumnsProperty, value); }
        }

        /// <summary>
        /// Dependency property to get or set whether to allow adding and removing columns dynamically
        /// </summary>
        public static readonly DependencyProperty AllowColumnAddingRemovingProperty = ColumnManager.AllowColumnAddingRemovingProperty.AddOwner(
            typeof(ObrotroGridView));
        /// <summary>
        /// Gets or sets whether to allow adding and removing columns dynamically
        /// </summary>
        public bool AllowColumnAddingRemoving
        {
            get { return (bool)GetValue(AllowColumnAddingRemovingProperty); }
            set { SetValue(AllowColumnAddingRemovingProperty, value); }
        }

        /// <summary>
        /// ColumnManager readonly dependency property
        /// </summary>
        private static readonly DependencyPropertyKey ColumnManagerPropertyKey = DependencyProperty.RegisterReadOnly(
            "ColumnManager", typeof(ColumnManager), typeof(ObrotroGridView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));
        /// <summary>
        /// ColumnManager dependency property
        /// </summary>
        public static readonly DependencyProperty ColumnManagerProperty = ColumnManagerPropertyKey.DependencyProperty;
        /// <summary>
        /// Get the column manager
        /// </summary>
        public ColumnManager ColumnManager
        {
            get { return (ColumnManager)this.GetValue(ColumnManagerProperty); }
            internal set { this.SetValue(ColumnManagerPropertyKey, value); }
        }

        /// <summary>
        /// Whether the control column is currently displayed
        /// </summary>
        public static readonly DependencyProperty ControlColumnProperty =
            DependencyProperty.Register("ControlColumn", typeof(ControlColumnType), typeof(ObrotroGridView),
            new UIPropertyMetadata(ControlColumnType.None));
        /// <summary>
        /// Whether to display or not the control column
        /// </summary>
        public ControlColumnType ControlColumn
        {
            get { return (ControlColumnType)GetValue(ControlColumnProperty); }
            set { SetValue(ControlColumnProperty, value); }
        }
    }
}
