using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Interaction logic for ProgressSpinner.xaml
    /// </summary>
    public partial class ProgressSpinner : UserControl
    {
        public static readonly DependencyProperty DotBrushProperty = DependencyProperty.Register("DotBrush", typeof (Brush), typeof (ProgressSpinner), new UIPropertyMetadata(Brushes.Black));

        public Brush DotBrush
        {
            get { return (Brush) GetValue(DotBrushProperty); }
            set { SetValue(DotBrushProperty, value); }
        }

        /// <summary>
        /// The storyboards are indexed 0 to 7 for Fade1 to Fade8. _runningStoryboards tracks which
        /// ones have been started and not yet removed.
        /// </summary>
        readonly IList<Storyboard> _storyboards;
        readonly bool[] _runningStoryboards;
        int _nextFade;
        readonly DispatcherTimer _timer;

        public ProgressSpinner()
        {
            CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
            InitializeComponent();

            // We use a timer to begin the next fade in the series. We
            // could do this using storyboards and triggers but this turns
            // out to be the simplest solution.
            // Load all the storyboards we always need once, so they're quick to use
            _storyboards = new List<Storyboard>();
            for (int i = 1; i <= 8; i++)
                _storyboards.Add((Storyboard)FindResource("Fade" + i));
            _runningStoryboards = new bool[_storyboards.Count];
            // Every 0.1 s the next spoke is restarted at full opacity. Across 8 spokes a full
            // cycle takes 0.8 s, matching each fade's duration.
            _timer = new DispatcherTimer{Interval = TimeSpan.FromSeconds(0.1)};
            _timer.Tick += Tick;

            // We need to manage the animation, you can't let it run
            // continuously because it is a memory hog. Stop the timer
            // when we're invisible and remove any storyboards
            IsVisibleChanged += (s, e) => StartStopTimer();
            Loaded += (s, e) => StartStopTimer();
            Unloaded += (s, e) => StopTimer();

            if (SystemParameters.HighContrast)
            {
                DotBrush = SystemColors.ControlTextBrush;
            }
        }

        void StartStopTimer()
        {
            if (IsVisible)
                StartTimer();
            else
                StopTimer();
        }

        /// <summary>
        /// Removes every running storyboard so that no animation clocks stay alive while the
        /// control is hidden or unloaded.
        /// </summary>
        void StopTimer()
        {
            if (_timer.IsEnabled)
            {
                _timer.Stop();
                for(int i=0; i<_storyboards.Count; i++)
                    StopStoryboard(i);
            }
        }

        void StartTimer()
        {
            if (!_timer.IsEnabled)
                _timer.Start();
        }

        /// <summary>
        /// Restarts the current spoke and advances cyclically. Example: after 7 comes (7+1) % 8 =
        /// 0.
        /// </summary>
        void Tick(object sender, EventArgs e)
        {
            int fade = _nextFade;
            StopStoryboard(fade);
            // The storyboard is begun as controllable so that Remove can stop it later.
            _storyboards[fade].Begin(this, isControllable: true);
            _runningStoryboards[fade] = true;
            _nextFade = (fade + 1)%_storyboards.Count;
        }

        /// <summary>
        /// Does nothing for a storyboard that is not running, so stopping is safe to repeat.
        /// </summary>
        void StopStoryboard(int fade)
        {
            if (!_runningStoryboards[fade])
                return;
            _storyboards[fade].Remove(this);
            _runningStoryboards[fade] = false;
        }
    }
}
