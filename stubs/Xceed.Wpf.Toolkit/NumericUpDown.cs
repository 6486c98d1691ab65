// Stand-in for the common base of the numeric up/down controls of Extended.Wpf.Toolkit
// (Xceed.Wpf.Toolkit), which no registry serves here. Written from what
// Obrotro.Console.CommonControls and its styles use: a nullable Value kept between Minimum and
// Maximum, an Increment, and up and down.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A text box with up and down buttons for a number of type T. The template may hold a TextBox
    /// named PART_TextBox and buttons named PART_UpButton and PART_DownButton; the Up and Down keys
    /// step the value, and the typed text is taken on Enter or when the box loses focus.
    /// </summary>
    public abstract class NumericUpDown<T> : Control
        where T : struct, IComparable<T>
    {
        /// <summary>
        /// The number shown, or null when the box is empty. Kept between Minimum and Maximum.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T?), typeof(NumericUpDown<T>),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((NumericUpDown<T>)d).ShowValue(),
                    (d, v) => ((NumericUpDown<T>)d).Clamp((T?)v)));

        /// <summary>
        /// The smallest value; each control sets its type's minimum as the default.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(T), typeof(NumericUpDown<T>),
                new FrameworkPropertyMetadata(default(T), (d, e) => d.CoerceValue(ValueProperty)));

        /// <summary>
        /// The largest value; each control sets its type's maximum as the default.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(T), typeof(NumericUpDown<T>),
                new FrameworkPropertyMetadata(default(T), (d, e) => d.CoerceValue(ValueProperty)));

        /// <summary>
        /// The step of up and down; each control sets 1 as the default.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(T), typeof(NumericUpDown<T>),
                new FrameworkPropertyMetadata(default(T)));

        private TextBox _textBox;

        /// <summary>
        /// Gets or sets the number shown, or null for an empty box.
        /// </summary>
        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the smallest value.
        /// </summary>
        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the largest value.
        /// </summary>
        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the step of up and down.
        /// </summary>
        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        /// <summary>
        /// Adds Increment to the value, stopping at Maximum. An empty box counts as 0.
        /// </summary>
        public void Up()
        {
            Step(1);
        }

        /// <summary>
        /// Subtracts Increment from the value, stopping at Minimum. An empty box counts as 0.
        /// </summary>
        public void Down()
        {
            Step(-1);
        }

        /// <summary>
        /// Hooks up the text box and the up and down buttons of the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _textBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (_textBox != null)
            {
                _textBox.LostFocus += (s, e) => TakeText();
                ShowValue();
            }

            var upButton = GetTemplateChild("PART_UpButton") as ButtonBase;
            if (upButton != null)
            {
                upButton.Click += (s, e) => Up();
            }

            var downButton = GetTemplateChild("PART_DownButton") as ButtonBase;
            if (downButton != null)
            {
                downButton.Click += (s, e) => Down();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    TakeText();
                    Up();
                    e.Handled = true;
                    break;
                case Key.Down:
                    TakeText();
                    Down();
                    e.Handled = true;
                    break;
                case Key.Enter:
                    TakeText();
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        private void Step(int direction)
        {
            double current = Value.HasValue ? Convert.ToDouble(Value.Value, CultureInfo.InvariantCulture) : 0;
            double next = current + direction * Convert.ToDouble(Increment, CultureInfo.InvariantCulture);
            double minimum = Convert.ToDouble(Minimum, CultureInfo.InvariantCulture);
            double maximum = Convert.ToDouble(Maximum, CultureInfo.InvariantCulture);
            next = Math.Max(minimum, Math.Min(maximum, next));
            Value = (T)Convert.ChangeType(next, typeof(T), CultureInfo.InvariantCulture);
        }

        private T? Clamp(T? value)
        {
            if (!value.HasValue)
            {
                return null;
            }

            if (value.Value.CompareTo(Minimum) < 0)
            {
                return Minimum;
            }

            return value.Value.CompareTo(Maximum) > 0 ? Maximum : value;
        }

        /// <summary>
        /// Takes the typed number as the value; empty text clears it, and text that is no number
        /// of type T is replaced by the current value.
        /// </summary>
        private void TakeText()
        {
            if (_textBox == null)
            {
                return;
            }

            string text = _textBox.Text.Trim();
            if (text.Length == 0)
            {
                Value = null;
            }
            else
            {
                try
                {
                    Value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            ShowValue();
        }

        private void ShowValue()
        {
            if (_textBox != null)
            {
                _textBox.Text = Value.HasValue
                    ? Convert.ToString(Value.Value, CultureInfo.CurrentCulture)
                    : string.Empty;
            }
        }
    }
}
