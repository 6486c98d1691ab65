using System.Windows;
using System.Windows.Documents;

namespace Obrotro.Console.CommonControls.Text
{
    /// <summary>
    /// A hyperlink whose shown text comes from the bindable <see cref="Text"/> property.
    /// </summary>
    public class ObrotroHyperlink : Hyperlink
    {
        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ObrotroHyperlink),
                new PropertyMetadata(null, OnTextChanged));

        /// <summary>
        /// Gets or sets the text of the link.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var hyperlink = (ObrotroHyperlink)d;
            hyperlink.Inlines.Clear();
            hyperlink.Inlines.Add(new Run((string)e.NewValue ?? string.Empty));
        }
    }
}
