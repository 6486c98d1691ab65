using System;
using System.Runtime.InteropServices;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The user32 functions that the library calls.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// System parameters read through SystemParametersInfo.
        /// </summary>
        internal enum SPI : uint
        {
            GetScreenReader = 0x0046
        }

        /// <summary>
        /// Flags of SystemParametersInfo.
        /// </summary>
        [Flags]
        internal enum SPIF : uint
        {
            None = 0
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SystemParametersInfo(SPI uiAction, uint uiParam, [MarshalAs(UnmanagedType.Bool)] ref bool pvParam, SPIF fWinIni);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
