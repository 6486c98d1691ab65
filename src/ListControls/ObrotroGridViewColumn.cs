namespace Obrotro.Console.CommonControls.ListControls
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;


    public class ObrotroGridViewColumn : GridViewColumn
    {
        #region Dependency properties

        /// <summary>
        /// The DefaultColumn dependency property
        /// </summary>
        /// <remarks>
        /// Used by the ColumnManager to know whether the current column must be in the default layout or not
        /// </remarks>
        public static readonly DependencyProperty DefaultColumnProperty = ColumnManager.DefaultColumnProperty.AddOwner(
            typeof(ObrotroGridViewColumn));
        /// <summary>
        /// Whether the current column must be in the default layout or not
        /// </summary>
        public bool DefaultColumn
        {
            get { return (bool)GetValue(DefaultColumnProperty); }
            set { SetValue(DefaultColumnProperty, value); }
        }

        /// <summary>
        /// The ColumnGroup dependency property
        /// </summary>
        /// <remarks>
        /// Used to organize columns into groups, for example grouping columns by product version
        /// </remarks>
        public static readonly DependencyProperty ColumnGroupProperty = ColumnManager.ColumnGroupProperty.AddOwner(
            typeof(ObrotroGridViewColumn));
        /// <summary>
        /// Identify the group this column belongs to
        /// </summary>
        public string ColumnGroup
        {
            get { return (string)GetValue(ColumnGroupProperty); }
            set { SetValue(ColumnGroupProperty, value); }
        }

        /// <summary>
        /// The ColumnId dependency property
        /// </summary>
        /// <remarks>
        /// Used to allow easing handling columns in XAML
        /// </remarks>
        public static readonly DependencyProperty ColumnIdProperty = ColumnManager.ColumnIdProperty.AddOwner(
            typeof(ObrotroGridViewColumn));
        /// <summary>
        /// Unique & meaningful ID for the current column
        /// </summary>
        public string ColumnId
        {
            get { return (string)GetValue(ColumnIdProperty); }
            set { SetValue(ColumnIdProperty, value); }
        }

        /// <summary>
        /// The ColumnSortDirection dependency property
        /// </summary>
        /// <remarks>
        /// Used to set the desired column sort direction in XAML
        /// </remarks>
        public static readonly DependencyProperty ColumnSortDirectionProperty =
            ObrotroListView.ColumnSortDirectionProperty.AddOwner(typeof(ObrotroGridViewColumn));
        /// <summary>
        /// The column default sort direction, if null the view sort direction is applied
        /// </summary>
        public ListSortDirection? ColumnSortDirection
        {
            get { return (ListSortDirection?)GetValue(ColumnSortDirectionProperty); }
            set { SetValue(ColumnSortDirectionProperty, value); }
        }

        /// <summary>
        /// The SortByPropertyName dependency property
        /// </summary>
        public static readonly DependencyProperty SortByPropertyNameProperty =
            ObrotroListView.SortByPropertyNameProperty.AddOwner(typeof(ObrotroGridViewColumn));
        /// <summary>
        /// The property to use for short when clicking on the column header
        /// </summary>
        public string SortByPropertyName
        {
            get { return (string)GetValue(SortByPropertyNameProperty); }
            set { SetValue(SortByPropertyNameProperty, value); }
        }

        /// <summary>
        /// The GroupByPropertyName dependency property
        /// </summary>
        public static readonly DependencyProperty GroupByPropertyNameProperty =
            ObrotroListView.GroupByPropertyNameProperty.AddOwner(typeof(ObrotroGridViewColumn));
        /// <summary>
        /// The property to use for grouping when clicking on the column header
        /// </summary>
        public string GroupByPropertyName
        {
            get { return (string)GetValue(GroupByPropertyNameProperty); }
            set { SetValue(GroupByPropertyNameProperty, value); }
        }

        #endregion
    }
}
