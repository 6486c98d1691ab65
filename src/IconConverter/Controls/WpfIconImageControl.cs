/*
 * Shows icon bytes as a WPF image rendered at the control's current size in screen pixels. Setting
 * IconId looks up embedded resource bytes and stores them in IconData. A change to IconData always
 * re-renders, while a size change re-renders only when the clamped pixel size differs from the
 * last one rendered. The screen's colour depth and DPI are read once into static fields and
 * refreshed when display settings change, and each conversion uses them.
 */
namespace Obrotro.Console.CommonControls.IconConverter.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using Obrotro.Console.Common;
    using Obrotro.Console.Common.IconConverter;
    using Microsoft.Win32;

    /// <summary>
    /// Replacement for the native WPF Image control that displays .ico data that is looked up by IconId.
    /// </summary>
    public class WpfIconImageControl : System.Windows.Controls.Image
    {
        public static readonly DependencyProperty IconDataProperty;

        public static readonly DependencyProperty IconIdProperty;

        private static short _displayBpp;

        private static float _dpiX;

        private static float _dpiY;

        static WpfIconImageControl()
        {
            // Both properties are registered without change callbacks; OnPropertyChanged handles
            // their changes instead.
            IconDataProperty = DependencyProperty.Register("IconData", typeof(IEnumerable<byte>), typeof(WpfIconImageControl));
            IconIdProperty = DependencyProperty.Register("IconId", typeof(Enum), typeof(WpfIconImageControl));

            GetDisplayProperties();
            // This handler only updates the static fields, so images already shown keep their
            // bitmap until their data or pixel size next changes.
            SystemEvents.DisplaySettingsChanged += (s, e) => GetDisplayProperties();
        }

        public WpfIconImageControl()
        {
            this.SizeChanged += this.OnSizeChanged;
        }

        /// <summary>
        /// Starts as 0 by 0, which WinFormsSize can never return because it clamps to at least 4,
        /// so the first size change always renders.
        /// </summary>
        private System.Drawing.Size _lastRenderedSize = System.Drawing.Size.Empty;

        public IEnumerable<byte> IconData
        {
            get
            {
                return (IEnumerable<byte>)GetValue(IconDataProperty);
            }

            set
            {
                SetValue(IconDataProperty, value);
            }
        }

        public Enum IconId
        {
            get
            {
                return (Enum)GetValue(IconIdProperty);
            }

            set
            {
                SetValue(IconIdProperty, value);
            }
        }

        /// <summary>
        /// Gets an array version of <see cref="IconData"/>.  This allows for optimizing repeated access by converting IEnumerable source to just an array.
        /// </summary>
        private byte[] IconDataArray
        {
            get
            {
                var iconData = IconData;
                if (iconData == null)
                {
                    return null;
                }

                // Reuses the value when it already is an array, and otherwise copies the sequence
                // on each call.
                return iconData as byte[] ?? iconData.ToArray();
            }
        }

        private System.Drawing.Size WinFormsSize
        {
            get
            {
                const int MaxSize = 256;
                const int MinSize = 4;
                // Falls back to the requested Width until layout has given the control an actual
                // width.
                double width = this.ActualWidth == 0 ? this.Width : this.ActualWidth;
                // Converts device-independent units (96 per inch) to device pixels, then clamps to
                // 4..256; for example, 32 units at 144 DPI give 32 * 144 / 96 = 48 pixels, and
                // 1000 units at 96 DPI give 256.
                width *= _dpiX;
                width = width / 96;
                var pixelWidth = Math.Min((int)width, MaxSize);
                pixelWidth = Math.Max(pixelWidth, MinSize);

                double height = this.ActualHeight == 0 ? this.Height : this.ActualHeight;
                height *= _dpiY;
                height = height / 96;
                var pixelHeight = Math.Min((int)height, MaxSize);
                pixelHeight = Math.Max(pixelHeight, MinSize);

                return new System.Drawing.Size(pixelWidth, pixelHeight);
            }
        }

        private void RecreateImage(bool force)
        {
            var size = this.WinFormsSize;

            // Size changes that round to the same pixel size skip the conversion; force is set
            // when the data itself changed.
            if (!force && size == _lastRenderedSize)
            {
                return;
            }

            _lastRenderedSize = size;
            var iconData = this.IconDataArray;
            Source = (iconData != null) ? iconData.ToBitmapSource(this.WinFormsSize, _displayBpp, ConversionMode.BestQualityScaling) : null;
        }

        /// <summary>
        /// Called when a property is changed.
        /// </summary>
        /// <param name="e"> The args for the changed property.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == IconDataProperty)
            {
                try
                {
                    this.RecreateImage(true);
                }
                catch (Exception)
                {
                    // Data that fails to convert shows no image rather than the previous one.
                    Source = null;
                }
            }
            else if (e.Property == IconIdProperty)
            {
                // Assigning IconData re-enters this method with IconDataProperty, which renders
                // the new bytes; a null IconId clears the image the same way.
                IconData = IconId != null ? EmbeddedResourcesCache.GetEmbeddedResource(IconId).GetResourceData() : null;
            }

            base.OnPropertyChanged(e);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.RecreateImage(false);
        }

        private static void GetDisplayProperties()
        {
            var screenDC = NativeMethods.GetDC(IntPtr.Zero);
            if (screenDC == IntPtr.Zero)
            {
                throw new Win32Exception();
            }

            try
            {
                int nPlanes = NativeMethods.GetDeviceCaps(screenDC, NativeMethods.DeviceCap.PLANES);
                // With more than one colour plane, the depth is 2 to the power of the plane count;
                // otherwise the bits-per-pixel capability is used as is.
                _displayBpp = nPlanes > 1 ? (short)(1 << nPlanes) : (short)NativeMethods.GetDeviceCaps(screenDC, NativeMethods.DeviceCap.BITSPIXEL);

                using (var graphics = Graphics.FromHdc(screenDC))
                {
                    _dpiX = graphics.DpiX;
                    _dpiY = graphics.DpiY;
                }
            }
            finally
            {
                // Runs even if reading the DPI throws, so the screen device context obtained above
                // is always released.
                NativeMethods.ReleaseDC(IntPtr.Zero, screenDC);
            }
        }

        private static class NativeMethods
        {
            public enum DeviceCap
            {
                BITSPIXEL = 12,
                PLANES = 14
            }

            [DllImport("user32.dll", SetLastError = false)]
            public static extern IntPtr GetDC(IntPtr hWnd);

            [DllImport("user32.dll")]
            public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

            [DllImport("gdi32.dll")]
            public static extern int GetDeviceCaps(IntPtr hdc, DeviceCap nIndex);
        }
    }
}
