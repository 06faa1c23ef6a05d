/*
 * Gives pixel access to a Bitmap through a managed copy of its locked buffer. LockBits copies the
 * raw rows, stride padding included, into Pixels; the getter and setter work on that array, and
 * UnlockBits copies it back before releasing the lock. Calls must come in that order, since the
 * accessors need the BitmapData that LockBits stores.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Garsania.Pylon
{
    public class LockBitmap
    {
        private readonly Bitmap _source;
        private BitmapData _bitmapData;
        public byte[] Pixels { get; set; }
        public int Depth { get; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public LockBitmap(Bitmap source)
        {
            _source = source;
            Depth = Image.GetPixelFormatSize(source.PixelFormat);
        }
    
        public void LockBits()
        {
            Width = _source.Width;
            Height = _source.Height;

            var rect = new Rectangle(0, 0, Width, Height);
            _bitmapData = _source.LockBits(rect, ImageLockMode.ReadWrite, _source.PixelFormat);

            // Stride times height covers the padding at the end of each row, so the whole buffer
            // round-trips unchanged through UnlockBits.
            var byteCount = _bitmapData.Stride * _bitmapData.Height;
            Pixels = new byte[byteCount];

            _iptr = _bitmapData.Scan0;
            Marshal.Copy(_iptr, Pixels, 0, Pixels.Length); 
        }

        public void UnlockBits()
        {
            Marshal.Copy(Pixels, 0, _iptr, Pixels.Length);
            _source.UnlockBits(_bitmapData);
        }

        /// <summary>
        /// Reads the first byte of the pixel at y * Stride + x * bytesPerPixel; for a 24-bit image
        /// that is a single colour channel, and other depths give 0.
        /// </summary>
        public byte GetPixel8BitGray(int x, int y)
        {
            var clr = Color.Empty;

            int depth = Depth / 8;

            var i = (y * _bitmapData.Stride) + (x * depth);

            if (Depth == 24)
            {
                return Pixels[i];
            }

            if (Depth == 8)
            {
                return Pixels[i];
            }

            return clr.R;
        }

        /// <summary>
        /// The offset ignores Depth and assumes one byte per pixel, which fits 8-bit bitmaps such
        /// as those ImageConverter creates.
        /// </summary>
        public void SetPixel8BitGray(int x, int y, byte intensity)
        {
            var i = (y * _bitmapData.Stride) + x;
            Pixels[i] = intensity;
        }

        private IntPtr _iptr = IntPtr.Zero;
    }
}
