using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Garsania.Analysis.Analysis
{
	/// <summary>
	/// Copies the pixel bytes of a bitmap into a managed array between LockBits and UnlockBits;
	/// edits to Pixels reach the bitmap only on UnlockBits.
	/// </summary>
	public class LockBitmap
	{
		private readonly Bitmap _source = null;

		private IntPtr _iptr = IntPtr.Zero;

		private BitmapData _bitmapData;

		public byte[] Pixels { get; set; }

		public int Depth { get; private set; }

		public int Width { get; private set; }

		public int Height { get; private set; }

		public LockBitmap(Bitmap source)
		{
			_source = source;
			Depth = System.Drawing.Image.GetPixelFormatSize(source.PixelFormat);
		}

		/// <summary>
		///     Lock bitmap data
		/// </summary>
		public void LockBits()
		{
			Width = _source.Width;
			Height = _source.Height;

			// form the source bitmap.
			var rect = new Rectangle(0, 0, Width, Height);
			_bitmapData = _source.LockBits(rect, ImageLockMode.ReadWrite, _source.PixelFormat);

			// Get total locked pixels count
			int pixelCount = _bitmapData.Stride * _bitmapData.Height;

			// Create byte array to copy pixel values
			Pixels = new byte[pixelCount];
			_iptr = _bitmapData.Scan0;

			// Copy data from pointer to array
			Marshal.Copy(_iptr, Pixels, 0, Pixels.Length);
		}

		/// <summary>
		///     Unlock bitmap data
		/// </summary>
		public void UnlockBits()
		{
			// Copy data from byte array to pointer
			Marshal.Copy(Pixels, 0, _iptr, Pixels.Length);

			// Unlock bitmap data
			_source.UnlockBits(_bitmapData);
		}

		/// <summary>
		///     Get the color of the specified pixel
		/// </summary>
		public byte GetPixel8BitGray(int x, int y)
		{
			var clr = Color.Empty;

			// Get color components count
			int cCount = Depth / 8;

			// Get start index of the specified pixel
			int i = ((y * _bitmapData.Stride) + (x * cCount));

			if (Depth == 24)
			{
				// Only the first byte, blue in GDI+ 24 bpp order, is read; this matches gray only
				// when all channels are equal, as with pure black and white masks.
				return Pixels[i];
			}

			if (Depth == 8) // For 8 bbp get color value (Red, Green and Blue values are the same)
			{
				return Pixels[i];
			}

			// Any other depth returns the R of Color.Empty, which is 0.
			return clr.R;
		}

		/// <summary>
		///     Sets the color of the specified pixel.
		/// </summary>
		public void SetPixel8BitGray(int x, int y, byte intensity)
		{
			// Get start index of the specified pixel
			int i = ((y * _bitmapData.Stride) + (x * (Depth / 8)));

			Pixels[i] = intensity;
		}
	}

}
