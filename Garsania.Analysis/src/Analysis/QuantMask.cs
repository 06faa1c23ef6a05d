using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Garsania.Analysis.Analysis
{
	/// <summary>
	/// Background mask: white everywhere except black ellipses over the spots, so non-zero pixels
	/// are background.
	/// </summary>
	[Serializable]
	public sealed class QuantMask
	{
		/// <summary>
		///     Number of pixels to increase the spot region before the quant mask
		///     is created.
		/// </summary>
		public static float MaskPixelOffset = 2;

		private readonly Bitmap _mask = null;

		private readonly LockBitmap _lockMask = null;


		public QuantMask(AnalysisResult measurement, double drawScalingFactor, int width, int height, bool modBlanks)
		{
			_mask = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// White and black brushes
			var white = new SolidBrush(Color.White);
			var black = new SolidBrush(Color.Black);

			// Blank the mask
			Graphics g = Graphics.FromImage(_mask);
			g.FillRectangle(white, new Rectangle(0, 0, width, height));

			// .. and blank all defined spot areas
			foreach (var spot in measurement.Spots)
			{
				// With modBlanks set, no spot is drawn and every pixel in range counts as
				// background.
				if (modBlanks)
				{
					continue;
				}

				var spotRect = new RectangleF(
					(float)(spot.X * drawScalingFactor),
					(float)(spot.Y * drawScalingFactor),
					(float)(spot.Size * drawScalingFactor),
					(float)(spot.Size * drawScalingFactor));

				// Spot X and Y are centres, so the rectangle is moved back by half the size before
				// it grows by MaskPixelOffset on each side.
				spotRect.Offset((float)-(spot.Size * drawScalingFactor / 2), (float)-(spot.Size * drawScalingFactor / 2));
				spotRect.Inflate(MaskPixelOffset, MaskPixelOffset);

				g.FillEllipse(black, spotRect);
			}

			g.Dispose();
			white.Dispose();
			black.Dispose();

			_lockMask = new LockBitmap(_mask);
			_lockMask.LockBits();
		}

		public byte PixelValue(int x, int y)
		{
			return _lockMask.GetPixel8BitGray(x, y);
		}

		/// <summary>
		///     checks if a pixel is the background
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public bool IsBgPixel(int x, int y)
		{
			// Pixels outside the mask are never treated as background.
			if (x >= 0 && x < _mask.Width && y >= 0 && y < _mask.Height)
			{
				byte pixelValue = _lockMask.GetPixel8BitGray(x, y);

				if (pixelValue != 0)
				{
					return true;
				}
			}

			return false;
		}
	}
}
