/*
 * A lookless WPF control, derived from HeaderedContentControl, that adds three dependency
 * properties: a command, a section header string and a style choice. The static constructor sets
 * the default style key to the class's own type, so WPF looks up a theme style keyed by
 * FrontPageButton to supply the template. The class holds no logic of its own, and each CLR
 * property only wraps GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls
{
    public class FrontPageButton : HeaderedContentControl
    {
        /// <summary>
        /// Stored only: the class never calls Execute or CanExecute itself, so anything that runs
        /// the command must read it through a style, template or binding.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command",
                    typeof(ICommand),
                    typeof(FrontPageButton),
                    new UIPropertyMetadata(null));

        public static readonly DependencyProperty SectionHeaderProperty =
            DependencyProperty.Register("SectionHeader",
                    typeof(string),
                    typeof(FrontPageButton),
                    new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to FrontPageButtonStyle.Whole when no local or style value is set.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty =
            DependencyProperty.Register("ButtonStyle",
                    typeof(FrontPageButtonStyle),
                    typeof(FrontPageButton),
                    new UIPropertyMetadata(FrontPageButtonStyle.Whole));

        static FrontPageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FrontPageButton),
                    new FrameworkPropertyMetadata(typeof(FrontPageButton)));
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string SectionHeader
        {
            get { return (string)GetValue(SectionHeaderProperty); }
            set { SetValue(SectionHeaderProperty, value); }
        }

        public FrontPageButtonStyle ButtonStyle
        {
            get { return (FrontPageButtonStyle)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }
    }
}
