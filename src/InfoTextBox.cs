/*
 * A TextBox that adds help text, a read-only HasText flag, and flags for the border, the error
 * visual and help-text wrapping. The static constructor adds a callback to the inherited Text
 * property, so each change of Text calls TextPropertyChanged. That method runs UpdateHasProperty,
 * which keeps HasText equal to whether Text is non-empty. The key for HasText is private, so only
 * this class can write it, while styles and bindings can still read it. OnTextChanged separately
 * removes a lone high surrogate left just before the caret when a length limit is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class InfoTextBox : TextBox
    {
        /// <summary>
        /// This is the control's own string property, with an empty-string default. It is separate
        /// from the attached HelpText in HelpTextExtension, which is typed object and defaults to
        /// null.
        /// </summary>
        public static readonly DependencyProperty HelpTextProperty =
            DependencyProperty.Register("HelpText",
                typeof(string),
                typeof(InfoTextBox),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Only code that holds this private key can set HasText, which here means the private
        /// setter. The public HasTextProperty below exposes the read side.
        /// </summary>
        private static readonly DependencyPropertyKey HasTextPropertyKey =
           DependencyProperty.RegisterReadOnly("HasText",
               typeof(Boolean),
               typeof(InfoTextBox),
               new FrameworkPropertyMetadata(default(bool)));

        public static readonly DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;

        // Represents whether to display the border of the InfoTextBox
        public static readonly DependencyProperty IsBorderVisibleProperty =
            DependencyProperty.Register("IsBorderVisible",
            typeof(bool),
            typeof(InfoTextBox),
            new UIPropertyMetadata(true));

        // Represents whether to display the error visual of the InfoTextBox
        public static readonly DependencyProperty RenderErrorProperty =
            DependencyProperty.Register("RenderError",
            typeof(bool),
            typeof(InfoTextBox),
            new UIPropertyMetadata(false));

        // Represents the text wrapping of the help text of the InfoTextBox
        public static readonly DependencyProperty HelpTextWrappingProperty =
            DependencyProperty.Register("HelpTextWrapping",
            typeof(TextWrapping),
            typeof(InfoTextBox),
            new UIPropertyMetadata(TextWrapping.NoWrap));

        static InfoTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InfoTextBox),
              new FrameworkPropertyMetadata(typeof(InfoTextBox)));
            TextProperty.OverrideMetadata(typeof(InfoTextBox),
            new FrameworkPropertyMetadata(
                (s, e) => ((InfoTextBox)s).TextPropertyChanged(s, e)));
        }

        public string HelpText
        {
            get { return (string)GetValue(HelpTextProperty); }
            set { SetValue(HelpTextProperty, value); }
        }

        public bool HasText
        {
            get
            {
                return (bool)GetValue(HasTextProperty);
            }
            private set
            {
                this.SetValue(HasTextPropertyKey, value);
            }
        }

        private void UpdateHasProperty()
        {
            // Only length counts, so whitespace still counts as text: for example, a single space
            // gives true.
            var newval = Text.Length > 0;
            // Skips SetValue when the flag already matches the current text.
            if (newval != this.HasText)
            {
                this.HasText = newval;
            }
        }

        /// <summary>
        /// The static callback passes the sender, which is the same instance the lambda cast it to.
        /// It is cast again here before updating.
        /// </summary>
        private void TextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((InfoTextBox)sender).UpdateHasProperty();
        }

        /// <summary>
        /// The bounds checks make SelectionStart - 1 a valid index into Text before
        /// char.IsHighSurrogate reads it. A MaxLength of 0 means no limit, so the repair is skipped
        /// in that case.
        /// </summary>
        protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
        {
            // When a length limit is set and the character before the caret is a high surrogate,
            // remove it - SelectionStart & Length are in terms of actual characters, not text elements.
            if (MaxLength != 0 &&
                SelectionStart >= 1 &&
                SelectionStart <= Text.Length &&
                char.IsHighSurrogate(Text, SelectionStart - 1))
            {
                // Example: Text has 5 chars, index 4 is a high surrogate and the caret is at 5.
                // The check reads index 4, Remove leaves 4 chars, and the caret is restored to 4
                // from this saved value.
                int selStart = SelectionStart;
                Text = Text.Remove(selStart - 1, 1);
                SelectionStart = selStart - 1;
            }
            // Runs whether or not a character was removed, so the base TextChanged handling still
            // happens.
            base.OnTextChanged(e);
        }

        public bool IsBorderVisible
        {
            get { return (bool)GetValue(IsBorderVisibleProperty); }
            set { SetValue(IsBorderVisibleProperty, value); }
        }

        public bool RenderError
        {
            get { return (bool)GetValue(RenderErrorProperty); }
            set { SetValue(RenderErrorProperty, value); }
        }

        public TextWrapping HelpTextWrapping
        {
            get { return (TextWrapping)GetValue(HelpTextWrappingProperty); }
            set { SetValue(HelpTextWrappingProperty, value); }
        }
    }
}
