/*
 * A modal window that shows a progress view model bound through DataContext. It swallows F4 key
 * presses, Alt+F4 included, so the user can't close it from the keyboard while work runs.
 * Disposing the window disposes the view model it was given, once; later Dispose calls do nothing.
 */
using System;
using System.Windows.Input;
using Unity;

namespace Obrotro.Console.CommonControls.ProgressDisplay
{
    /// <summary>
    /// Interaction logic for ProgressWindow.xaml.
    /// </summary>
    public partial class ProgressWindow : WindowBase, IDisposable
    {
        #region private fields
        private readonly ProgressWindowViewModel _progressWindowViewModel;
        private bool _disposed;
        #endregion private fields

        #region constructors

        private ProgressWindow()
        {
            NeedToUseShowWindow = false;
            CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
            InitializeComponent();

            PreviewKeyDown += ProgressWindowPreviewKeyDown;
        }

        internal ProgressWindow(IUnityContainer container, ProgressWindowOperation progressWindowOperation, ProgressWindowViewModel progressWindowViewModel)
            : this()
        {
            // The operation and container are only checked for null here; neither is stored by the
            // window.
            if (progressWindowOperation == null) { throw new ArgumentNullException("progressWindowOperation"); }
            if (container == null) { throw new ArgumentNullException(nameof(container)); }

            _progressWindowViewModel = progressWindowViewModel;

            DataContext = _progressWindowViewModel;
        }
        #endregion constructors

        private static void ProgressWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with the real key in SystemKey, so both forms are
            // tested; marking the event handled stops the window from acting on it.
            if ((e.Key == Key.System ? e.SystemKey : e.Key) == Key.F4)
            {
                e.Handled = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated calls harmless, so the view model is disposed at
            // most once.
            if (!_disposed)
            {
                if (disposing)
                {
                    _progressWindowViewModel.Dispose();
                }
                _disposed = true;
            }
        }
    }
}
