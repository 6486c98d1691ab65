/*
 * A GroupBox subclass that carries presentation settings for a titled section: descriptions above
 * and below the content, a refreshing flag, header spacing, indentation, header level and header
 * visibility. Every setting is a plain dependency property with no change callback, so the class
 * itself runs no code when any of them changes. The static constructor sets the default style key
 * to this type, so a style keyed by HeaderedSection is looked up to read these values.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class HeaderedSection : GroupBox
    {
        /// <summary>
        /// Typed object, unlike BottomDescription, which is a string, so it can hold text or any
        /// other content. Its getter returns the value without a cast.
        /// </summary>
        public static readonly DependencyProperty TopDescriptionProperty =
            DependencyProperty.Register("TopDescription",
                    typeof(object),
                    typeof(HeaderedSection),
                    new UIPropertyMetadata(null));

        public static readonly DependencyProperty BottomDescriptionProperty =
            DependencyProperty.Register("BottomDescription",
                    typeof(string),
                    typeof(HeaderedSection),
                    new UIPropertyMetadata(null));

        /// <summary>
        /// This is only a flag: nothing here starts or ends a refresh, so whatever sets it to true
        /// must also set it back to false.
        /// </summary>
        public static readonly DependencyProperty IsRefreshingProperty =
            DependencyProperty.Register("IsRefreshing",
                    typeof(bool),
                    typeof(HeaderedSection),
                    new UIPropertyMetadata(false));

        public static readonly DependencyProperty ReducedHeaderSpacingProperty =
            DependencyProperty.Register("ReducedHeaderSpacing",
                    typeof(bool),
                    typeof(HeaderedSection),
                    new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsIndentedProperty =
            DependencyProperty.Register("IsIndented",
                    typeof(bool),
                    typeof(HeaderedSection),
                    new UIPropertyMetadata(true)); // indent by default

        /// <summary>
        /// Defaults to HeaderLevel.Header1 when no value is set.
        /// </summary>
        public static readonly DependencyProperty HeaderLevelProperty =
            DependencyProperty.Register("HeaderLevel",
                    typeof(HeaderLevel),
                    typeof(HeaderedSection),
                    new UIPropertyMetadata(HeaderLevel.Header1));

        public static readonly DependencyProperty HideHeaderProperty =
            DependencyProperty.Register("HideHeader",
                   typeof(bool),
                   typeof(HeaderedSection),
                    new UIPropertyMetadata(false));

        static HeaderedSection()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderedSection),
                new FrameworkPropertyMetadata(typeof(HeaderedSection)));
        }

        /// <summary>
        /// Localizable(true) marks both descriptions as text for localization tooling to pick up.
        /// It does not change how the value is stored or read.
        /// </summary>
        [Localizable(true)]
        public object TopDescription
        {
            get { return GetValue(TopDescriptionProperty); }
            set { SetValue(TopDescriptionProperty, value); }
        }

        [Localizable(true)]
        public string BottomDescription
        {
            get { return (string)GetValue(BottomDescriptionProperty); }
            set { SetValue(BottomDescriptionProperty, value); }
        }

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public bool ReducedHeaderSpacing
        {
            get { return (bool)GetValue(ReducedHeaderSpacingProperty); }
            set { SetValue(ReducedHeaderSpacingProperty, value); }
        }

        public bool IsIndented
        {
            get { return (bool)GetValue(IsIndentedProperty); }
            set { SetValue(IsIndentedProperty, value); }
        }

        public HeaderLevel HeaderLevel
        {
            get { return (HeaderLevel)GetValue(HeaderLevelProperty); }
            set { SetValue(HeaderLevelProperty, value); }
        }

        /// <summary>
        /// The expression-bodied accessors behave the same as the block-bodied wrappers above. The
        /// default is false.
        /// </summary>
        public bool HideHeader
        {
            get => (bool)GetValue(HideHeaderProperty);
            set => SetValue(HideHeaderProperty, value);
        }
    }
}
