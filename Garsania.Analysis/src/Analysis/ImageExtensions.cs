using System;
using System.Drawing;
using System.Linq;

namespace Garsania.Analysis.Analysis
{
	public static class ImageExtensions
	{
		public static ushort GetPixel(this AnalysisResult measurement, int x, int y)
		{
			return GetPixel(measurement.CroppedPixels, measurement.CroppedPixelsWidth, measurement.CroppedPixelsHeight, x, y);
		}

		public static ushort GetPixel(this ushort[] pixels, int width, int height, int x, int y)
		{
			// Coordinates outside the image read as 0 instead of throwing, so callers may sample
			// past the edges.
			return x >= 0 && y >= 0 && x < width && y < height ?
				pixels[y * width + x] : (ushort)0;
		}

		public static void BgSubtractFromPixelValue(this AnalysisResult measurement, int x, int y, ushort value)
		{
			if (x >= 0 && y >= 0 && x < measurement.CroppedPixelsWidth && y < measurement.CroppedPixelsHeight)
			{
				int index = y * measurement.CroppedPixelsWidth + x;
				// Clamps at zero because ushort subtraction would otherwise wrap round to a large
				// value.
				if (measurement.CroppedPixels[index] > value)
				{
					measurement.CroppedPixels[index] = (ushort)(measurement.CroppedPixels[index] - value);
				}
				else
				{
					measurement.CroppedPixels[index] = 0;
				}
			}
		}

		/// <summary>
		/// Walks the cropped image in 3x3 blocks and subtracts from each block the noise median of
		/// the spot nearest its top-left corner. Spot positions are scaled by DrawScalingFactor to
		/// match pixel coordinates. With width 10, blocks start at 0, 3, 6 and 9; the pixels of the
		/// last block that lie outside the image are skipped.
		/// </summary>
		public static void SubtractBackground(this AnalysisResult measurement)
		{
			for (int i = 0; i < measurement.CroppedPixelsWidth; i += 3)
			{
				for (int j = 0; j < measurement.CroppedPixelsHeight; j += 3)
				{
					int minDistance = int.MaxValue;
					string featureName = string.Empty;
					foreach (var spot in measurement.Spots)
					{
						// The casts truncate, so distances are whole pixels; ties keep the first
						// spot found.
						int distanceHorizontal = i - (int)(spot.X * measurement.DrawScalingFactor);
						int distanceVertical = j - (int)(spot.Y * measurement.DrawScalingFactor);
						int distance =
							(int)Math.Sqrt(distanceHorizontal * distanceHorizontal + distanceVertical * distanceVertical);

						if (distance < minDistance)
						{
							minDistance = distance;
							featureName = spot.FeatureName;
						}
					}

					// Single throws if no spot or several spots share the chosen name, and also
					// when Spots is empty, since the name then stays empty.
					var noiseMedian = (ushort)measurement.Spots.Single(x => x.FeatureName == featureName).NoiseMedian;
					BgSubtractFromPixelValue(measurement, i, j, noiseMedian);
					BgSubtractFromPixelValue(measurement, i + 1, j, noiseMedian);
					BgSubtractFromPixelValue(measurement, i + 2, j, noiseMedian);
					BgSubtractFromPixelValue(measurement, i, j + 1, noiseMedian);
					BgSubtractFromPixelValue(measurement, i + 1, j + 1, noiseMedian);
					BgSubtractFromPixelValue(measurement, i + 2, j + 1, noiseMedian);
					BgSubtractFromPixelValue(measurement, i, j + 2, noiseMedian);
					BgSubtractFromPixelValue(measurement, i + 1, j + 2, noiseMedian);
					BgSubtractFromPixelValue(measurement, i + 2, j + 2, noiseMedian);
				}
			}
		}

		/// <summary>
		/// Crops the original pixels to the array rectangle, scaled to pixel space and clipped to
		/// the image, then shifts the spots by the same offset in array units.
		/// </summary>
		public static void CropImage(this AnalysisResult measurement)
		{
			if (measurement.OriginalPixelsWidth <= 0 || measurement.OriginalPixelsHeight <= 0)
			{
				throw new Exception("Original size is 0.");
			}

			if (measurement.DrawScalingFactor <= 0)
			{
				throw new Exception("Draw scaling factor is 0.");
			}

			var rectangle = measurement.CalculateArrayDimensions();
			var newRect = new Rectangle((int)(rectangle.X * measurement.DrawScalingFactor),
				(int)(rectangle.Y * measurement.DrawScalingFactor),
				(int)(rectangle.Width * measurement.DrawScalingFactor),
				(int)(rectangle.Height * measurement.DrawScalingFactor));

			var originalRect =
				new Rectangle(0, 0, measurement.OriginalPixelsWidth, measurement.OriginalPixelsHeight);

			newRect.Intersect(originalRect);
			// If the clipped rectangle still spans the full width or height, nothing is cropped
			// and the spot positions stay as they were; the cropped pixels become a copy of the
			// original ones, so that background subtraction leaves the original untouched.
			if (newRect.Width >= originalRect.Width || newRect.Height >= originalRect.Height)
			{
				if (ReferenceEquals(measurement.CroppedPixels, measurement.OriginalPixels))
				{
					measurement.CroppedPixels = (ushort[])measurement.OriginalPixels.Clone();
				}
				return;
			}

			var croppedPixels = new ushort[newRect.Width * newRect.Height];
			for (int i = 0; i < newRect.Width; i++)
			{
				for (int j = 0; j < newRect.Height; j++)
				{
					// Update the new pixels
					croppedPixels[j * newRect.Width + i] =
						measurement.GetOriginalPixel(i + newRect.X, j + newRect.Y);
				}
			}

			// Save cropped image info
			measurement.CroppedPixels = croppedPixels;
			measurement.CroppedPixelsWidth = newRect.Width;
			measurement.CroppedPixelsHeight = newRect.Height;
			measurement.CroppedPixelsOffsetX = newRect.X;
			measurement.CroppedPixelsOffsetY = newRect.Y;

			// The offset is divided back by the scaling factor because spots are kept in unscaled
			// units; for example, X 120 with factor 2 moves spots by -60.
			measurement.MoveArray(-(int)(newRect.X / measurement.DrawScalingFactor), -(int)(newRect.Y / measurement.DrawScalingFactor));
		}

		private static ushort GetOriginalPixel(this AnalysisResult measurement, int x, int y)
		{
			return x >= 0 && y >= 0 && x < measurement.OriginalPixelsWidth && y < measurement.OriginalPixelsHeight ?
				measurement.OriginalPixels[y * measurement.OriginalPixelsWidth + x] : (ushort)0;
		}
	}
}
