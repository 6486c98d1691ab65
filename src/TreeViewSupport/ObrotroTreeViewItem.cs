using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    /// <summary>
    /// Tree item that indents itself from its nearest item ancestor and toggles its check box from
    /// the space bar.
    /// </summary>
    public class ObrotroTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IndentProperty = DependencyProperty.RegisterAttached("Indent", typeof(double), typeof(ObrotroTreeViewItem), new PropertyMetadata(0.0));
        public static readonly DependencyProperty TrackIndentProperty = DependencyProperty.RegisterAttached("TrackIndent", typeof(bool), typeof(ObrotroTreeViewItem), new FrameworkPropertyMetadata(false, TrackIndentChanged));
        private const double _indentWidth = 15.0;
        private const double _headerParentIndentWidth = 35.0;

        static ObrotroTreeViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ObrotroTreeViewItem),
                new FrameworkPropertyMetadata(typeof(ObrotroTreeViewItem)));
        }
        
        /// <summary>
        /// Child containers must be this type too, or nested levels lose the custom behaviour.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ObrotroTreeViewItem();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Space Bar can be used to check or uncheck a check box which represents a data item.
            if (e.Key == Key.Space && (Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt)
            {
                TreeItemViewModel viewModelItem = DataContext as TreeItemViewModel;

                // Space is consumed for any TreeItemViewModel, even when the command is missing or
                // cannot run, so the base handling never sees it.
                if (viewModelItem != null)
                {
                    ICommand command = viewModelItem.ChangeCheckBoxCommand;
                    if (command != null && command.CanExecute(null))
                    {
                        command.Execute(null);
                    }

                    // Mark key as handled for space bar presses on Data nodes that have a checkbox.
                    e.Handled = true;
                }
            }

            // Skips the base handling once the key has been consumed above.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        public static double GetIndent(DependencyObject obj)
        {
            return (double)obj.GetValue(IndentProperty);
        }
 
        public static void SetIndent(DependencyObject obj, double value)
        {
            obj.SetValue(IndentProperty, value);
        }
        public static bool GetTrackIndent(DependencyObject obj)
        {
            return (bool)obj.GetValue(TrackIndentProperty);
        }
 
        public static void SetTrackIndent(DependencyObject obj, bool value)
        {
            obj.SetValue(TrackIndentProperty, value);
        }
 
        /// <summary>
        /// Recalculates on both true and false, so setting TrackIndent is what triggers the
        /// calculation.
        /// </summary>
        private static void TrackIndentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // No matter should TrackIndent be set to true or false
            // we shall update indent of TreeViewItem
            CalculateIndent(d);
        }

        /// <summary>
        /// Calculate indentation of current <see cref="TreeViewItem"/>
        /// depending on its type of parent (<see cref="TreeView"/> or <see cref="TreeViewItem"/>)
        /// or calling this method recursively on parent <see cref="TreeViewItem"/>.
        /// If parent is neither <see cref="TreeView"/> or <see cref="TreeViewItem"/>. 
        /// This current one will be treated as top-most item, therefore
        /// its indentation will be set to 0.
        /// </summary>
        private static void CalculateIndent(DependencyObject d)
        {
            // The nearest tree or item ancestor decides the indent; the parent's own indent is
            // read as already set, so ancestors must be calculated first.
            DependencyObject parent = WpfExtensions.FindVisualParent(d, x => x is TreeViewItem || x is TreeView);

            TreeViewItem treeViewItem = parent as TreeViewItem;
            if (parent is TreeView)
            {
                SetIndent(d, 0);
            }
            else if (treeViewItem != null)
            {
                // Handle the children which have a check box which are a special case.
                TreeItemViewModel viewModel = treeViewItem.DataContext as TreeItemViewModel;
                // Under a parent with a check box the indent grows by 35 instead of 15, e.g. 15 +
                // 35 = 50 rather than 30.
                if (viewModel != null && viewModel.HasCheckBox)
                {
                    // Compensate for the indent to the check box.
                    SetIndent(d, GetIndent(treeViewItem) + _headerParentIndentWidth);
                }
                else
                {
                    SetIndent(d, GetIndent(treeViewItem) + _indentWidth);
                }
            }
            else
            {
                // With no tree or item ancestor, such as before the item is in the visual tree,
                // the item is treated as top-most.
                SetIndent(d, 0);
            }
        }
    }
}
