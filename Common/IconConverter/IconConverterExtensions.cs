using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Obrotro.Console.Common.IconConverter
{
    /// <summary>
    /// Turns .ico data into WPF images.
    /// </summary>
    public static class IconConverterExtensions
    {
        /// <summary>
        /// Picks the frame of <paramref name="ico"/> that fits <paramref name="size"/> and the display's
        /// colour depth best, and scales it to exactly <paramref name="size"/> pixels.
        /// </summary>
        /// <param name="ico">The bytes of a .ico file.</param>
        /// <param name="size">The wanted size in pixels.</param>
        /// <param name="bitsPerPixel">The colour depth of the display.</param>
        /// <param name="mode">How the frame is scaled.</param>
        public static ImageSource ToBitmapSource(this byte[] ico, System.Drawing.Size size, short bitsPerPixel, ConversionMode mode)
        {
            var decoder = new IconBitmapDecoder(new MemoryStream(ico), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            var frame = decoder.Frames[BestFrame(ico, size, bitsPerPixel)];
            if (frame.PixelWidth == size.Width && frame.PixelHeight == size.Height)
            {
                return frame;
            }

            var visual = new DrawingVisual();
            RenderOptions.SetBitmapScalingMode(visual, BitmapScalingMode.HighQuality);
            using (var context = visual.RenderOpen())
            {
                context.DrawImage(frame, new Rect(0, 0, size.Width, size.Height));
            }

            var bitmap = new RenderTargetBitmap(size.Width, size.Height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// The index of the best frame in the icon's directory: the smallest frame at least as wide as
        /// wanted (else the widest), then the deepest colour not beyond the display's.
        /// </summary>
        private static int BestFrame(byte[] ico, System.Drawing.Size size, short bitsPerPixel)
        {
            var count = BitConverter.ToUInt16(ico, 4);
            var best = 0;
            var bestScore = long.MaxValue;
            for (var i = 0; i < count; i++)
            {
                var entry = 6 + (i * 16);
                var width = ico[entry] == 0 ? 256 : ico[entry];
                var depth = BitConverter.ToUInt16(ico, entry + 6);
                depth = depth == 0 ? (ushort)32 : depth;

                var sizeScore = width >= size.Width ? width - size.Width : 1000 + size.Width - width;
                var depthScore = depth <= bitsPerPixel ? bitsPerPixel - depth : 100 + depth;
                var score = (sizeScore * 1000L) + depthScore;
                if (score < bestScore)
                {
                    best = i;
                    bestScore = score;
                }
            }

            return best;
        }
    }
}
