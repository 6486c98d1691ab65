using System.Windows;

namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// This class provides a way to set categories in ListBoxItems grouped together
    /// </summary>
    public static class ListBoxItemExtensions
    {
        // Using a DependencyProperty as the backing store for ItemStyle. This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.RegisterAttached("ItemStyle", typeof(ListBoxItemStyle), typeof(ListBoxItemExtensions), new UIPropertyMetadata(ListBoxItemStyle.Normal));

        /// <summary>
        /// Attached property setter; any DependencyObject can hold the style, not only a
        /// ListBoxItem.
        /// </summary>
        public static void SetItemStyle(DependencyObject element, ListBoxItemStyle value)
        {
            element.SetValue(ItemStyleProperty, value);
        }

        /// <summary>
        /// Returns Normal when the element never had a style set, because that is the registered
        /// default.
        /// </summary>
        public static ListBoxItemStyle GetItemStyle(DependencyObject element)
        {
            return (ListBoxItemStyle)element.GetValue(ItemStyleProperty);
        }
    }
}
