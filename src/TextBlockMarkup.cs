/*
 * Fills a TextBlock from a string with a small tag syntax: setting the attached MarkupText
 * replaces the block's inlines with runs split at the tags. Only <B> has an effect, and it makes
 * the next run of text bold. All other tags, including </B>, add no output.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// A class to provide limited text formating properties to the TextBlock.
    /// </summary>
    public static class TextBlockMarkup
    {
        #region Attached Properties

        public static readonly DependencyProperty MarkupTextProperty =
            DependencyProperty.RegisterAttached("MarkupText", typeof(string),
            typeof(TextBlockMarkup), new UIPropertyMetadata("", MarkupChanged));

        /// <summary>
        /// Gets the MarkupText Property
        /// </summary>
        public static string GetMarkupText(DependencyObject obj)
        {
            return (string)obj.GetValue(MarkupTextProperty);
        }

        /// <summary>
        /// Sets the MarkupText Property
        /// </summary>
        public static void SetMarkupText(DependencyObject obj, string value)
        {
            obj.SetValue(MarkupTextProperty, value);
        }

        #endregion

        #region private helper functions

        /// <summary>
        /// Measures the MarkUp Text and sets all prefixed attachedProperties
        /// </summary>
        private static void MarkupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string newText = (string)e.NewValue;

            // A null or empty value returns before Inlines.Clear, so the block keeps its previous
            // runs.
            if (string.IsNullOrEmpty(newText))
                return;

            TextBlock textControl = d as TextBlock;
            if (textControl == null)
                return;

            textControl.Inlines.Clear();

            string text = newText;

            // newRun is the pending run, and a tag sets its formatting before its text is
            // assigned. A tag with no text after it leaves a run that is never added.
            Run newRun = new Run();

            int iStart, iEnd;

            while (!string.IsNullOrEmpty(text))
            {
                iStart = text.IndexOf('<');

                // no more markups
                if (iStart == -1)
                {
                    newRun.Text = text;
                    textControl.Inlines.Add(newRun);
                    break;
                }

                // Text before a tag is added as its own run and a fresh run is started. A tag at
                // index 0 keeps the pending run, so formatting from back-to-back tags adds up.
                if (iStart != 0)
                {
                    newRun.Text = text.Substring(0, iStart);
                    textControl.Inlines.Add(newRun);
                    newRun = new Run();
                }

                iEnd = text.IndexOf('>', iStart);
                // A '<' that no '>' closes is shown as it is, with the text after it.
                if (iEnd == -1)
                {
                    newRun.Text = text.Substring(iStart);
                    textControl.Inlines.Add(newRun);
                    break;
                }

                // The tag name is the text between the brackets and is matched case-sensitively,
                // so "<b>" is ignored.
                switch (text.Substring(iStart + 1, iEnd - iStart - 1))
                {
                    case "B":
                        newRun.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
                        break;
                    case "/B":
                        break;
                }

                // For "a<B>b", the first pass adds "a" and marks a new run bold, and the second
                // pass adds "b" to that bold run.
                text = text.Substring(iEnd + 1);
            }
        }
        #endregion
    }
}
