/*
 * Provides an inline editor for a ListView GridView cell that exposes Text, Command, HelpText and
 * ShowEllipses as dependency properties for its template to bind to. Once the template is applied,
 * it hooks the text box and ellipses button parts found by name. Up and Down (and Return in the
 * text box) move focus to the same part of the editor in the same column of the row predicted in
 * that direction, and select that row. Mouse presses on the text box are re-raised as MouseDown
 * from the control itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Obrotro.Console.CommonControls
{
    public class ListViewInlineEditControl : Control
    {
        /// <summary>
        /// Binds two-way with a PropertyChanged trigger, so a bound source receives every keystroke
        /// instead of waiting for focus to leave.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(ListViewInlineEditControl),
            new FrameworkPropertyMetadata { DefaultValue = string.Empty, BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged }
            );

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(ICommand),
            typeof(ListViewInlineEditControl),
            new UIPropertyMetadata { DefaultValue = null }
            );

        public static readonly DependencyProperty HelpTextProperty = DependencyProperty.Register(
            "HelpText",
            typeof(string),
            typeof(ListViewInlineEditControl),
            new UIPropertyMetadata()
            );

        public static readonly DependencyProperty ShowEllipsesProperty = DependencyProperty.Register(
            "ShowEllipses",
            typeof(bool),
            typeof(ListViewInlineEditControl),
            new UIPropertyMetadata(false)
            );

        /// <summary>
        /// Either part stays null when the template has no element of that name and type, and its
        /// key handlers are then never attached.
        /// </summary>
        private TextBox _textBox;
        private Button _ellipsesButton;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _textBox = Template.FindName("PART_TextBox", this) as TextBox;
            _ellipsesButton = Template.FindName("PART_EllipsesButton", this) as Button;

            if (_textBox != null)
            {
                _textBox.PreviewMouseDown += TextBoxPreviewMouseDown;
                _textBox.PreviewKeyDown += TextBoxPreviewKeyDown;
            }

            if (_ellipsesButton != null)
            {
                _ellipsesButton.PreviewKeyDown += EllipsesButtonPreviewKeyDown;
            }
        }

        /// <summary>
        /// Bubbling a MouseDown from this control lets handlers on the control or its ancestors see
        /// presses that land inside the text box.
        /// </summary>
        private void TextBoxPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton)
            {
                RoutedEvent = MouseDownEvent
            });
        }

        /// <summary>
        /// The move sets Handled only when it succeeds, so on the first or last row the key reaches
        /// the text box as usual; Return acts like Down.
        /// </summary>
        private void TextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = MoveFocus(FocusNavigationDirection.Up, Field.TextBox);
                    break;

                case Key.Return:
                case Key.Down:
                    e.Handled = MoveFocus(FocusNavigationDirection.Down, Field.TextBox);
                    break;
            }
        }

        /// <summary>
        /// Return has no case here and is left to the button's own handling.
        /// </summary>
        private void EllipsesButtonPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = MoveFocus(FocusNavigationDirection.Up, Field.Button);
                    break;

                case Key.Down:
                    e.Handled = MoveFocus(FocusNavigationDirection.Down, Field.Button);
                    break;
            }
        }

        /// <summary>
        /// Returns false at the first missing piece, leaving focus unchanged and the key unhandled.
        /// For example, Down in column 2 of row 4 predicts row 5's ListViewItem, takes child 2 of
        /// its GridViewRowPresenter, finds the editor inside that cell and focuses the same part
        /// there.
        /// </summary>
        private bool MoveFocus(FocusNavigationDirection direction, Field field)
        {
            var listViewItem = PredictFocus(direction) as ListViewItem;
            if (listViewItem == null)
            {
                return false;
            }

            var displayIndex = this.GetColumnIndexInListView();
            if (displayIndex == -1)
            {
                return false;
            }

            var gridViewRowPresenter = listViewItem.FindVisualChild<GridViewRowPresenter>();
            if (gridViewRowPresenter == null)
            {
                return false;
            }

            // The column index of this editor is reused as the child index in the target row's
            // presenter, so both rows must share the same column layout.
            var columnCell = VisualTreeHelper.GetChild(gridViewRowPresenter, displayIndex);
            if (columnCell == null)
            {
                return false;
            }

            var listViewInlineEditControl = columnCell.FindVisualChild<ListViewInlineEditControl>();
            if (listViewInlineEditControl == null)
            {
                return false;
            }

            // Selection changes only when the target row is not already selected: this row is
            // deselected and the target is selected, and other selected rows keep their state.
            if (!listViewItem.IsSelected)
            {
                var currentListViewItem = this.FindVisualParent<ListViewItem>();
                if (currentListViewItem != null)
                {
                    currentListViewItem.IsSelected = false;
                }

                listViewItem.IsSelected = true;
            }
            listViewInlineEditControl.FocusField(field);
                
            return true;
        }

        /// <summary>
        /// Called on the target editor with the kind of part that had focus here, so focus lands on
        /// the matching part in the new row.
        /// </summary>
        private void FocusField(Field field)
        {
            switch (field)
            {
                case Field.TextBox:
                    _textBox.Focus();
                    break;

                case Field.Button:
                    _ellipsesButton.Focus();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("field");
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string HelpText
        {
            get { return (string)GetValue(HelpTextProperty); }
            set { SetValue(HelpTextProperty, value); }
        }

        public bool ShowEllipses
        {
            get { return (bool)GetValue(ShowEllipsesProperty); }
            set { SetValue(ShowEllipsesProperty, value); }
        }

        /// <summary>
        /// Names which template part receives focus in the destination editor.
        /// </summary>
        private enum Field
        {
            TextBox,
            Button
        }

    }
}
