/*
 * Carries whether a close request was a cancel; WindowBase turns true into DialogResult false.
 */
using System;

namespace Obrotro.Console.CommonControls
{
    public class WindowCloseEventArgs : EventArgs
    {
        public WindowCloseEventArgs(bool canceled)
        {
            Canceled = canceled;
        }

        public bool Canceled { get; private set; }
    }
}
