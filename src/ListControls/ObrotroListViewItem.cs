/*
 * A list view item that, when its data context is an IGroupHeader, marks itself as a group header
 * and lets the Right and Left arrow keys expand or collapse that header. The IsGroupHeader flag is
 * recomputed on every data-context change, and key handling reads it to decide whether to act.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.ListControls
{
    public class ObrotroListViewItem : ListViewItem
    {
        private IGroupHeader _groupHeader;

        static ObrotroListViewItem()
        {
            // Registered here rather than inline so the readonly field below gets its value before
            // any instance exists; it defaults to false.
            IsGroupHeaderProperty = DependencyProperty.Register("IsGroupHeader", typeof(bool), typeof(ObrotroListViewItem), new UIPropertyMetadata(false));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ObrotroListViewItem), new FrameworkPropertyMetadata(typeof(ObrotroListViewItem)));
        }

        public ObrotroListViewItem()
        {
            DataContextChanged += ObrotroListViewItemDataContextChanged;
        }

        private void ObrotroListViewItemDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other data context, including null, clears the stored header and resets the flag
            // to false.
            _groupHeader = e.NewValue as IGroupHeader;
            IsGroupHeader = _groupHeader != null;
        }

        /// <summary>
        /// Marking the arrow key handled at the preview stage stops the normal KeyDown routing for
        /// it; other keys, and all keys on non-header items, pass through untouched.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (!IsGroupHeader)
                return;

            if (e.Key == Key.Right)
            {
                _groupHeader.IsExpanded = true;
                e.Handled = true;
            }

            if (e.Key == Key.Left)
            {
                _groupHeader.IsExpanded = false;
                e.Handled = true;
            }
        }

        public bool IsGroupHeader
        { 
            get { return (bool)GetValue(IsGroupHeaderProperty); } 
            set { SetValue(IsGroupHeaderProperty, value); } 
        }

        public static readonly DependencyProperty IsGroupHeaderProperty;
    }
}
