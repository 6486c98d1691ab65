namespace Obrotro.Console.CommonControls.InternalControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Displays a Collapsible Group Button.
    /// </summary>
    public class CollapsibleGroupHeaderButton : ContentControl
    {
        /// <summary>
        /// The Dependency Property for the RenderFocused property.
        /// </summary>
        public static readonly DependencyProperty RenderFocusedProperty =
            DependencyProperty.Register("RenderFocused", typeof(bool), typeof(CollapsibleGroupHeaderButton), new PropertyMetadata(false));

        /// <summary>
        /// The Dependency Property for the RenderSelected property.
        /// </summary>
        public static readonly DependencyProperty RenderSelectedProperty =
            DependencyProperty.Register("RenderSelected", typeof(bool), typeof(CollapsibleGroupHeaderButton), new UIPropertyMetadata(false));

        /// <summary>
        /// The Dependency Property for the ShowExpander property.
        /// </summary>
        public static readonly DependencyProperty ShowExpanderProperty =
            DependencyProperty.Register("ShowExpander", typeof(bool), typeof(CollapsibleGroupHeaderButton), new UIPropertyMetadata(true));
        
        /// <summary>
        /// The Dependency Property for the IsChecked property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(
            "IsChecked", 
            typeof(bool), 
            typeof(CollapsibleGroupHeaderButton), 
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Initializes static members of the <see cref="CollapsibleGroupHeaderButton"/> class. 
        /// </summary>
        static CollapsibleGroupHeaderButton()
        {
            // Points the default style key at this type, so the theme style for
            // CollapsibleGroupHeaderButton is used rather than the ContentControl one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CollapsibleGroupHeaderButton), 
                new FrameworkPropertyMetadata(typeof(CollapsibleGroupHeaderButton)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollapsibleGroupHeaderButton"/> class. 
        /// </summary>
        public CollapsibleGroupHeaderButton()
        {
            // A double-click is the only input in this class that changes IsChecked. The handler
            // lives as long as the button, so it is never removed.
            this.MouseDoubleClick += (s, e) => this.HandleDoubleClick();
        }

        /// <summary>
        /// Gets or sets a value indicating whether Render focused or not.
        /// </summary>
        public bool RenderFocused
        {
            get { return (bool)this.GetValue(RenderFocusedProperty); }
            set { this.SetValue(RenderFocusedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render selected or not.
        /// </summary>
        public bool RenderSelected
        {
            get { return (bool)this.GetValue(RenderSelectedProperty); }
            set { this.SetValue(RenderSelectedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating Expand Button is displayed or not.
        /// </summary>
        public bool ShowExpander
        {
            // Defaults to true, so double-click toggling works unless the expander is turned off.
            get { return (bool)this.GetValue(ShowExpanderProperty); }
            set { this.SetValue(ShowExpanderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the button is checked or not
        /// </summary>
        public bool IsChecked
        {
            // IsChecked binds two-way by default, so a toggle made by double-click reaches the
            // bound source without Mode=TwoWay being set.
            get { return (bool)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Toggles the checked state of the button when the expander is shown.
        /// </summary>
        private void HandleDoubleClick()
        {
            // When ShowExpander is false, a double-click leaves IsChecked unchanged.
            if (this.ShowExpander)
            {
                this.IsChecked = !this.IsChecked;
            }
        }
    }
}
