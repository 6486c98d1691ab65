using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace Obrotro.Console.CommonControls.DialogHost
{
    /// <summary>
    /// The library's own dialog host: one object is both the stack of owner windows and the host
    /// that shows dialogs over the window on top. A null entry stands for "no owner".
    /// </summary>
    public class DialogHostStack : IDialogHost, IDialogHostStack
    {
        private readonly Stack<Window> _windows = new Stack<Window>();
        private readonly object _lock = new object();

        /// <summary>
        /// Makes the window the owner of the dialogs shown from now on.
        /// </summary>
        public void PushWindow(Window window)
        {
            lock (_lock)
            {
                _windows.Push(window);
            }
        }

        /// <summary>
        /// Removes the window pushed last.
        /// </summary>
        public void PopDialogHost()
        {
            lock (_lock)
            {
                _windows.Pop();
            }
        }

        /// <summary>
        /// Shows the window modally over the top window and returns true when its DialogResult is
        /// true.
        /// </summary>
        public bool ShowDialog(Window window)
        {
            var owner = TopWindow;
            if (owner != null && owner != window)
            {
                window.Owner = owner;
            }

            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Shows the form modally over the top window and returns true when its DialogResult is OK.
        /// </summary>
        public bool ShowDialog(Form form)
        {
            var owner = TopWindow;
            var result = owner == null ? form.ShowDialog() : form.ShowDialog(NativeWindow.GetWindowFromWpf(owner));
            return result == DialogResult.OK;
        }

        private Window TopWindow
        {
            get
            {
                lock (_lock)
                {
                    return _windows.Count == 0 ? null : _windows.Peek();
                }
            }
        }
    }
}
