using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// A class to add animation capabilities to a ProgressBar
    /// </summary>
    /// <remarks>
    /// This attached property tracks the value of a progress bar and
    /// creates a shadow property <see cref="AnimatingValueProperty"/> 
    /// that provides an animation between the values of the ProgressBar.
    /// </remarks>
    public static class ProgressBarExtension
    {
        /// <summary>
        /// Duration of the progress animation
        /// </summary>
        private static readonly TimeSpan _progressAnimationDuration = TimeSpan.FromSeconds(0.2);

        /// <summary>
        /// Time for Progress animation
        /// </summary>
        public static TimeSpan ProgressAnimationDuration
        {
            get
            {
                return _progressAnimationDuration;
            }
        }

        /// <summary>
        /// Dependency property to store animating value
        /// </summary>
        public static readonly DependencyProperty AnimatingValueProperty =
            DependencyProperty.RegisterAttached(
                "AnimatingValue", typeof(double), typeof(ProgressBarExtension),
                new PropertyMetadata(0.0));

        /// <summary>
        /// Enables the animated progress indicator on a progress bar
        /// </summary>
        public static readonly DependencyProperty EnableAnimatedProgressIndicatorProperty =
            DependencyProperty.RegisterAttached(
                "EnableAnimatedProgressIndicator", typeof(bool),
                typeof(ProgressBarExtension),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(EnableAnimatedProgressIndicatorChanged)));

        /// <summary>
        /// Animate the value on a progress bar
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void EnableAnimatedProgressIndicatorChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true attaches the handlers below.
            if (e.NewValue as bool? == true)
            {
                //Enable animation
                ProgressBar pb = (ProgressBar)d;

                //Animate the value changed
                pb.ValueChanged += (s, args) =>
                    {
                        AnimateToNewValue((ProgressBar)s);
                    };


                // IsIndeterminate raises no change event of its own, so a property descriptor is
                // used to observe it on this bar.
                var dpd = DependencyPropertyDescriptor.FromProperty(
                    ProgressBar.IsIndeterminateProperty, typeof(ProgressBar));
                dpd.AddValueChanged(pb, IsIndeterminatePropertyChanged);
                // The descriptor keeps the handler registered for this bar until it is removed, so
                // the registration is dropped when the bar unloads and made again when it loads.
                pb.Unloaded += (s, args) =>
                    {
                        dpd.RemoveValueChanged(pb, IsIndeterminatePropertyChanged);
                    };
                pb.Loaded += (s, args) =>
                    {
                        dpd.RemoveValueChanged(pb, IsIndeterminatePropertyChanged);
                        dpd.AddValueChanged(pb, IsIndeterminatePropertyChanged);
                    };
            }
        }

        /// <summary>
        /// Animate if IsIndeterminate gets changed
        /// </summary> 
        private static void IsIndeterminatePropertyChanged(object sender, EventArgs e)
        {
            AnimateToNewValue((ProgressBar)sender);
        }

        /// <summary>
        /// Animate the value
        /// </summary>
        private static void AnimateToNewValue(ProgressBar pb)
        {
            // Normalises the value to a fraction from 0 to 1. For example, Minimum 0, Maximum 200
            // and Value 50 give 0.25. An empty range counts as full, which also avoids dividing by
            // zero.
            var newValue = pb.Maximum == pb.Minimum
                ? 1 : (pb.Value - pb.Minimum) / (pb.Maximum - pb.Minimum);
            var oldValue = GetAnimatingValue(pb);

            // Only forward progress glides. A decrease, or any change while indeterminate, jumps
            // straight to the target.
            if (newValue > oldValue && !pb.IsIndeterminate)
            {
                var animation = new DoubleAnimation(
                    oldValue, newValue, new Duration(_progressAnimationDuration));
                // The bar eases in over the first half of the 0.2 second run and eases out over
                // the second half.
                animation.AccelerationRatio = .5;
                animation.DecelerationRatio = .5;

                pb.BeginAnimation(AnimatingValueProperty, animation);
            }
            else
            {
                // A running animation would override the local value set next, so its clock is
                // removed first.
                pb.ApplyAnimationClock(AnimatingValueProperty, null);
                // An indeterminate bar is shown as full.
                SetAnimatingValue(pb, pb.IsIndeterminate ? 1 : newValue);
            }
        }


        /// <summary>
        /// Get the animating value
        /// </summary>
        public static double GetAnimatingValue(DependencyObject obj)
        {
            return (double)obj.GetValue(AnimatingValueProperty);
        }

        /// <summary>
        /// Set animating value
        /// </summary>
        public static void SetAnimatingValue(DependencyObject obj, double value)
        {
            obj.SetValue(AnimatingValueProperty, value);
        }

        /// <summary>
        /// Get the Animated Progress indicator property
        /// </summary>
        public static bool GetEnableAnimatedProgressIndicator(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableAnimatedProgressIndicatorProperty);
        }

        /// <summary>
        /// Set the animated progress indicator properry
        /// </summary>
        public static void SetEnableAnimatedProgressIndicator(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableAnimatedProgressIndicatorProperty, value);
        }
    }
}
