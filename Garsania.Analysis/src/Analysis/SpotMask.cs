/*
 * Builds a square grid, dimension by dimension, that marks cells inside a centred circle of the
 * given diameter as 1 and all others as −1. Fill draws a white circle on a black bitmap, reads the
 * pixels back and returns this for chaining. IsInside reads the grid as [x, y] and only works
 * after Fill.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Garsania.Analysis.Analysis
{
	public class SpotMask
	{
		private int[,] _binarymask = null;


		/// <summary>
		///     Fills the _binarymask array
		/// </summary>
		public SpotMask Fill(int dimension, int diameter)
		{
			_binarymask = new int[dimension, dimension];
			var mask = new Bitmap(dimension, dimension, PixelFormat.Format24bppRgb);
			Brush white = new SolidBrush(Color.White);
			Brush black = new SolidBrush(Color.Black);

			Graphics g = Graphics.FromImage(mask);
			g.FillRectangle(black, new Rectangle(0, 0, dimension, dimension));

			// Centres the circle; for example, dimension 11 and diameter 5 put its box at offset
			// 3.
			int tmp = (dimension - diameter) / 2;
			var rect = new Rectangle(tmp, tmp, diameter, diameter);
			g.FillEllipse(white, rect);
			var lockBitmap = new LockBitmap(mask);
			lockBitmap.LockBits();
			for (int i = 0; i < dimension; i++)
			{
				for (int j = 0; j < dimension; j++)
				{
					// Only pure white, 255, becomes 1 under integer division; grey edge pixels
					// from anti-aliasing give 0 and so count as outside.
					_binarymask[i, j] = lockBitmap.GetPixel8BitGray(i, j) / 255;
					if (_binarymask[i, j] == 0)
					{
						_binarymask[i, j] = -1;
					}
				}
			}

			lockBitmap.UnlockBits();
			g.Dispose();
			mask.Dispose();
			white.Dispose();
			black.Dispose();
			return this;
		}

		public int IsInside(int x, int y)
		{
			return _binarymask[x, y];
		}
	}
}
