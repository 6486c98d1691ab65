namespace Obrotro.Console.CommonControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Base for console user controls whose height should follow the space they are given rather
    /// than their content.
    /// </summary>
    public class ObrotroUserControl : UserControl
    {
        protected override Size MeasureOverride(Size constraint)
        {
            Size measuredSize = base.MeasureOverride(constraint);

            //In StackPanel shrink the desired size to available size when VerticalAlignment is Stretch.
            //An unbounded height (a vertical StackPanel or ScrollViewer) keeps the content height.
            if (this.VerticalAlignment == VerticalAlignment.Stretch && !double.IsInfinity(constraint.Height))
            {
                // Replaces the content height with the offered height, so a Stretch control never
                // asks for more or less than it receives.
                measuredSize.Height = constraint.Height;

                // Flooring keeps the height whole, e.g. 120.6 becomes 120.
                if (this.SnapsToDevicePixels)
                {
                    measuredSize.Height = System.Math.Floor(measuredSize.Height);
                }
            }

            return measuredSize;
        }
    }
}
