namespace Obrotro.Console.CommonControls.InternalControls
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// An extension of the ContentPresenter that fires an event when the child element is changed
    /// </summary>
    internal sealed class ObrotroContentPresenter : ContentPresenter
    {
        /// <summary>
        /// Array of all the properties to Forward
        /// </summary>
        private static readonly DependencyProperty[] PropertiesToForward = new[]
        {
            TextElement.ForegroundProperty,
            TextElement.FontFamilyProperty,
            TextElement.FontSizeProperty,
            TextElement.FontStretchProperty,
            TextElement.FontStyleProperty,
            TextElement.FontWeightProperty,
        };

        /// <summary>
        /// Identifies the GeneratedChild dependency property.
        /// </summary>
        public static readonly DependencyProperty GeneratedChildProperty =
            DependencyProperty.Register(
                "GeneratedChild",
                typeof(DependencyObject),
                typeof(ObrotroContentPresenter),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the GeneratedChildChanged routed event.
        /// </summary>
        public static readonly RoutedEvent GeneratedChildChangedEvent =
            EventManager.RegisterRoutedEvent(
                "GeneratedChildChanged",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(ObrotroContentPresenter));        

        /// <summary>
        /// Applies the ControlTemplate and raises GeneratedChildChanged if the child is changed by the Control Template
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base class applies the template first, so the first visual child exists by the
            // time it is read back as GeneratedChild. GeneratedChildChanged is raised after that,
            // so handlers see the new value.
            base.OnApplyTemplate();
            this.GeneratedChild = VisualTreeHelper.GetChild(this, 0);

            // raise the generated child changed event
            this.RaiseEvent(new RoutedEventArgs(GeneratedChildChangedEvent));
        }

        /// <summary>
        /// Gets or sets a UIElement that wraps the content of a ContentControl.
        /// </summary>
        public DependencyObject GeneratedChild
        {
            get { return (DependencyObject)this.GetValue(GeneratedChildProperty); }
            set { this.SetValue(GeneratedChildProperty, value); }
        }

        /// <summary>
        /// Occurs when the generated child changes
        /// </summary>
        public event RoutedEventHandler GeneratedChildChanged
        {
            // These accessors wrap the routed event, so handlers added here and handlers added
            // through AddHandler on GeneratedChildChangedEvent are the same handlers. The event
            // bubbles to ancestors.
            add
            {
                this.AddHandler(GeneratedChildChangedEvent, value);
            }

            remove
            {
                this.RemoveHandler(GeneratedChildChangedEvent, value);
            }
        }

        /// <summary>
        /// Invoked when the visual children of this presenter change.
        /// The child for this presenter is gotten here
        /// </summary>
        /// <param name="visualAdded">The Visual that was added to the collection.</param>
        /// <param name="visualRemoved">The Visual that was removed from the collection.</param>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            // This runs on every add or remove of a visual child. When a child is only removed,
            // visualAdded is null and GeneratedChild becomes null.
            this.GeneratedChild = visualAdded;

            var element = visualAdded as FrameworkElement;

            // Only a FrameworkElement child gets the forwarders. This presenter is the source, and
            // the foreground and font properties in PropertiesToForward are the properties passed
            // on.
            if (element != null)
            {
                element.AddPropertyForwarders(this, PropertiesToForward);
            }
        }
    }
}
