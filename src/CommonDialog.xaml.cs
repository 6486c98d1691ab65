/*
 * Hosts a view model inside a dialog window. The constructor looks up the view type registered for
 * the view model's runtime type, creates it, gives it the view model as DataContext and sets it as
 * WindowContent. After the window loads, a deferred dispatcher callback does three things: it
 * turns the content's min and max sizes into window limits, fixes the window at its current size,
 * and moves the content's input bindings onto the window. The content's attached WindowResizeMode
 * value decides the window's ResizeMode, and a private attached flag on the content makes sure its
 * bindings are moved only once.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    ///  Messagebox style dialog function for Obrotro Administrator Console. 
    /// </summary>
    public partial class CommonDialog 
    {
        /// <summary>
        /// Holds the view built in the constructor, with a default of null; HandleLoaded and
        /// TransplantInputBindings both read it without a null check.
        /// </summary>
        public static readonly DependencyProperty WindowContentProperty = DependencyProperty.Register(
            "WindowContent",
            typeof (FrameworkElement),
            typeof (CommonDialog),
            new UIPropertyMetadata(null));


        /// <summary>
        /// Attached so that a view can declare the resize mode its hosting dialog should use; it is
        /// CanResize when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty WindowResizeModeProperty =
            DependencyProperty.RegisterAttached("WindowResizeMode", typeof (ResizeMode),
                                                typeof (CommonDialog), new UIPropertyMetadata(ResizeMode.CanResize));

        /// <summary>
        /// Throws InvalidOperationException when no view type is registered for the view model's
        /// runtime type.
        /// </summary>
        internal CommonDialog(WindowBaseViewModel viewModel)
        {
            CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
            InitializeComponent();
            Loaded += HandleLoaded;
            ShowInTaskbar = viewModel.ShowInTaskBar;
            // The window is centred on screen only for dialogs shown in the taskbar; otherwise the
            // startup location is left as it was.
            if (ShowInTaskbar)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            ShowMinimizeMaximizeButton = viewModel.ShowMinimizeMaximizeButton;

            Type viewType;
            if (!AutoDataTemplateResourceDictionary.TryGetViewForViewModel(viewModel.GetType(), out viewType))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "No view defined for viewmodel {0}", viewModel.GetType()));
            }

            // Activator needs a public parameterless constructor on the view type, and the cast
            // throws if the view is not a FrameworkElement.
            var view = (FrameworkElement)Activator.CreateInstance(viewType);
            view.DataContext = viewModel;
            // Stretch lets the view fill the window once its own Width and Height are cleared in
            // HandleLoaded.
            view.HorizontalAlignment = HorizontalAlignment.Stretch;
            view.VerticalAlignment = VerticalAlignment.Stretch;
            WindowContent = view;
            
            // The window and its view share the same view model instance.
            DataContext = viewModel;
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            // BeginInvoke defers this work past the Loaded handling, so the ActualWidth and
            // ActualHeight of both window and content come from a completed layout.
            Dispatcher.BeginInvoke((Action) (() =>
                                             {
                                                  // If our content has a minimum size specified, set the window to that same size
                                                  // as a reasonable minimum. Due to how resizing works this is slightly up to the
                                                  // user but nevertheless helpful. Similarly, if the content has a max size
                                                  // make sure the window doesn't get bigger, and if it has a build-in width or
                                                  // height then the same size becomes our window's size (default).
                                                  SizeToContent = SizeToContent.Manual;
                                                  ResizeMode = GetWindowResizeMode(WindowContent);
                                                  if (IsNormalValue(WindowContent.MinWidth))
                                                  {
                                                      // Keeps the chrome around the content constant:
                                                      // window minimum is window size minus the content's
                                                      // slack above its minimum. Example: window 820 wide,
                                                      // content 800 with MinWidth 600 gives 820 - 200 =
                                                      // 620.
                                                      MinWidth = ActualWidth - (WindowContent.ActualWidth - WindowContent.MinWidth);
                                                  }
                                                  if (IsNormalValue(WindowContent.MinHeight))
                                                  {
                                                      MinHeight = ActualHeight - (WindowContent.ActualHeight - WindowContent.MinHeight);
                                                  }
                                                  if (IsNormalValue(WindowContent.MaxWidth))
                                                  {
                                                      // Same idea upward: window 820, content 800,
                                                      // MaxWidth 1000 gives 820 - (800 - 1000) = 1020.
                                                      MaxWidth = ActualWidth - (WindowContent.ActualWidth - WindowContent.MaxWidth);
                                                  }
                                                  if (IsNormalValue(WindowContent.MaxHeight))
                                                  {
                                                      MaxHeight = ActualHeight - (WindowContent.ActualHeight - WindowContent.MaxHeight);
                                                  }

                                                  // Clearing the content's fixed size lets it follow
                                                  // the window when the user resizes it.
                                                  WindowContent.Width = double.NaN;
                                                  WindowContent.Height = double.NaN;   
                                                  // Pins the window to its measured size, since
                                                  // SizeToContent is now Manual and the content no
                                                  // longer carries a size.
                                                  Width = ActualWidth;
                                                  Height = ActualHeight;

                                                  // Runs last, after the size limits are set.
                                                  TransplantInputBindings();
                                             }));
        }

        /// <summary>
        /// MinWidth and MinHeight default to 0, which passes this check, so minimums are always
        /// applied; max values default to PositiveInfinity, so a maximum is applied only when the
        /// content sets one.
        /// </summary>
        private static bool IsNormalValue(double value)
        {
            return !Double.IsNaN(value) && !Double.IsNegativeInfinity(value) && !Double.IsPositiveInfinity(value);
        }

        public FrameworkElement WindowContent
        {
            get { return (FrameworkElement)GetValue(WindowContentProperty); }
            set { SetValue(WindowContentProperty, value); }
        }

        public static ResizeMode GetWindowResizeMode(DependencyObject obj)
        {
            return (ResizeMode) obj.GetValue(WindowResizeModeProperty);
        }

        public static void SetWindowResizeMode(DependencyObject obj, ResizeMode value)
        {
            obj.SetValue(WindowResizeModeProperty, value);
        }

        /// <summary>
        /// The flag is stored on the content rather than on the window, so a second call for the
        /// same content returns early. Without it, that call would clear the window's bindings and
        /// copy from the already emptied collection.
        /// </summary>
        private static readonly DependencyProperty InputBindingsTransplantedProperty =
            DependencyProperty.RegisterAttached("InputBindingsTransplanted", typeof (bool),
                                                typeof (CommonDialog), new UIPropertyMetadata(false));

        private static bool GetInputBindingsTransplanted(DependencyObject obj)
        {
            return (bool)obj.GetValue(InputBindingsTransplantedProperty);
        }

        private static void SetInputBindingsTransplanted(DependencyObject obj, bool value)
        {
            obj.SetValue(InputBindingsTransplantedProperty, value);
        }

        /// <summary>
        /// KeyBindings are not effective after window is loaded, let's transplant and get it working.
        /// </summary>
        private void TransplantInputBindings()
        {
            if (GetInputBindingsTransplanted(WindowContent)) return;
            
            // Any bindings already on the window are dropped, so the window ends up with exactly
            // the content's bindings.
            InputBindings.Clear();
            
            foreach (var inputBinding in WindowContent.InputBindings)
            {
                InputBindings.Add((InputBinding)inputBinding);
            }
            
            // Clearing the content's collection leaves each binding attached to one element only.
            WindowContent.InputBindings.Clear();
            SetInputBindingsTransplanted(WindowContent, true);
        }
    }
}
