/*
 * Estimates the background brightness of an image by sampling one pixel per row outside every
 * known spot. A measurement is turned into a parameter object, so callers without a full
 * measurement can use the second Calculate overload. FindBackgroundPixels walks the rows inside
 * the crop and asks IsInSpot whether a candidate lies under a spot, stepping right past each spot
 * it hits. The result object computes all of its statistics in its constructor: totals for the
 * whole original image, and trimmed average, deviation and CV for the sampled background.
 * LogResult writes these figures at trace level.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Garsania.Analysis.Analysis
{
    public class BackgroundStatisticsService
    {
        private readonly ILogger<BackgroundStatisticsService> _logger;

        public BackgroundStatisticsService(ILogger<BackgroundStatisticsService> logger)
        {
            _logger = logger;
        }

        public BackgroundStatisticsResult Calculate(AnalysisResult measurement)
        {
            // Returns null when there is no image data. LogResult accepts null and only logs that
            // nothing could be calculated.
            if (measurement.OriginalPixels == null || measurement.OriginalPixels.Length == 0)
            {
                _logger.LogWarning("Unable to calculate background statistics, because original image data is not available.");
                return null;
            }
            
            // The crop offset and size are taken from the measurement. They place the cropped
            // coordinates inside the original image.
            return Calculate(new BackgroundStatisticsParameter
            {
                CroppedSize = new RectangleF(
                    measurement.CroppedPixelsOffsetX,
                    measurement.CroppedPixelsOffsetY,
                    measurement.CroppedPixelsWidth,
                    measurement.CroppedPixelsHeight
                    ),
                OriginalPixels = measurement.OriginalPixels,
                ScalingFactor = measurement.DrawScalingFactor,
                OriginalWidth = measurement.OriginalPixelsWidth,
                Spots = measurement.Spots
            });
        }
        
        public BackgroundStatisticsResult Calculate(BackgroundStatisticsParameter param)
        {
            // The overall statistics cover every pixel of the original image. The background
            // statistics cover only the sampled pixels.
            return new BackgroundStatisticsResult(
                param.OriginalPixels,
                FindBackgroundPixels(param.ScalingFactor, param.CroppedSize, param.OriginalPixels, param.OriginalWidth, param.Spots));
        }

        private List<BackgroundStatisticsResult.BackgroundPixel> FindBackgroundPixels(double scalingFactor, 
            RectangleF croppedSize, ushort[] originalPixels, int originalWidth, IList<AnalysisResultSpot> spots)
        {
            var result = new List<BackgroundStatisticsResult.BackgroundPixel>();
            
            // We first take 10 dots in steps of 10% of the image size
            float stepSize = croppedSize.Width / 10;

            // Takes at most one candidate per row, from row 6 through Height - 5. The start x
            // cycles through ten positions: with a crop width of 200 the step is 20, so row 13
            // starts at x = 60 and row 20 starts at x = 0.
            for (int y = 6; y <= croppedSize.Height - 5; y++)
            {
                int x = (int)(stepSize * (y % 10));

                // skip horizontal steps until we find the next point without a spot.
                // this seem easier than some preprocessing, as we would have to 
                // suround one pixel by 8 instead of 1.
                while (IsInSpot(scalingFactor, x, y, spots, out int newX))
                {
                    // Jumps 3 pixels past the right edge of the spot that was hit and checks
                    // again. A neighbouring spot can therefore push x further right. For example,
                    // x = 95 inside a spot that ends at 111 continues at 114.
                    x = newX + 3;
                }

                // A row whose spots reach the right edge of the crop has no background pixel.
                if (x >= croppedSize.Width)
                {
                    continue;
                }

                int croppedX = (int) (x + croppedSize.X);
                int croppedY = (int) (y + croppedSize.Y);
                // Row-major index into the original image, found by adding the crop offset to the
                // cropped coordinates.
                int pos = originalWidth * croppedY + croppedX;
                
                result.Add(new BackgroundStatisticsResult.BackgroundPixel
                {
                    CroppedCoordinates = new Point(x, y),
                    OriginalCoordinates = new Point(croppedX, croppedY),
                    OriginalValue = originalPixels[pos]
                });
            }

            return result;
        }

        private bool IsInSpot(double scalingFactor, int x, int y, IList<AnalysisResultSpot> spots, out int spotEndX)
        {
            foreach (AnalysisResultSpot spot in spots)
            {
                // Spot positions and sizes are multiplied by the scaling factor to reach
                // cropped-pixel units, and the box is enlarged by 10%. Size 10, X = 50 and factor
                // 2 give a box 22 wide from 89 to 111.
                var spotSize = spot.Size * scalingFactor * 1.1;
                double posX = spot.X * scalingFactor - spotSize / 2;
                double posY = spot.Y * scalingFactor - spotSize / 2;

                // check hori spots
                if (x >= posX && x <= posX + spotSize && y >= posY &&
                    y <= posY + spotSize)
                {
                    // The first matching spot in list order decides the end x. It is rounded up so
                    // the caller's jump clears the box.
                    spotEndX = (int)Math.Ceiling(posX + spotSize);
                    return true;
                }
            }
            spotEndX = 0;
            return false;
        }

        public void LogResult(BackgroundStatisticsResult result)
        {
            if (result == null || !(result.BackgroundPixelsCount > 0))
            {
                _logger.LogTrace("No background statistics could be calculated, because no background pixels could be identified.");
                return;
            }
            
            _logger.LogTrace($"Calculated background statistics for {result.BackgroundPixelsExcludingSkippedCount} pixels " +
                             $"(from a total of {result.BackgroundPixelsCount}, skipped smallest {result.SkippedBottom}, and highest {result.SkippedTop} pixels). " +
                             $"The average is {result.BackgroundAverage:N0}, the minimum {result.BackgroundMin} and the maximum {result.BackgroundMax} (minimum and maximum is calculated including skipped pixels). " +
                             $"This results in an average difference of {result.BackgroundAverageDifference:N0}, which is an SD of {result.BackgroundStandardDeviation:N2} and a CV of {result.BackgroundCv * 100:N2}%.");
            _logger.LogTrace($"For comparison, there is an overall total of {result.OverallCount} pixels. " +
                             $"The overall average is {result.OverallAverage:N0}, the minimum {result.OverallMin:N0} and the maximum {result.OverallMax:N0}.");
        }

        public class BackgroundStatisticsParameter
        {
            public double ScalingFactor { get; set; }

            public RectangleF CroppedSize { get; set; }

            public ushort[] OriginalPixels { get; set; }
            
            public int OriginalWidth { get; set; }

            public IList<AnalysisResultSpot> Spots { get; set; }
        }

        public class BackgroundStatisticsResult
        {
            /// <summary>
            /// Computes every statistic once, here, from the full image and from the sampled
            /// background pixels. Most of the properties are read-only afterwards.
            /// </summary>
            public BackgroundStatisticsResult(ushort[] overallPixels, IList<BackgroundPixel> backgroundPixels)
            {
                OverallCount = overallPixels.Length;
                OverallMin = overallPixels.Min();
                OverallMax = overallPixels.Max();
                OverallAverage = overallPixels.Select(Convert.ToInt32).Average();

                BackgroundPixelsCount = backgroundPixels.Count;
                // Trims 5% of the samples from each end. Math.Round rounds half to even, so 100
                // samples skip 5 on each side and 50 samples skip 2 on each side, not 3.
                SkippedBottom = (int)Math.Round((backgroundPixels.Count * 0.05));
                SkippedTop = (int)Math.Round((backgroundPixels.Count * 0.05));

                // Minimum and maximum come from the untrimmed samples. The average and deviations
                // use only the trimmed, sorted values.
                BackgroundMin = backgroundPixels.Select(x => x.OriginalValue).Min();
                BackgroundMax = backgroundPixels.Select(x => x.OriginalValue).Max();
                var backgroundPixelValues = backgroundPixels.Select(x => x.OriginalValue)
                    .OrderBy(x => x)
                    .Skip(SkippedBottom)
                    .Take(backgroundPixels.Count - SkippedBottom - SkippedTop)
                    .ToArray();

                BackgroundPixelsExcludingSkippedCount = backgroundPixelValues.Length;
                BackgroundPixels = backgroundPixels;
                BackgroundAverage = backgroundPixelValues.Select(Convert.ToInt32).Average();
                // Mean absolute distance of the trimmed values from their average.
                BackgroundAverageDifference = backgroundPixelValues.Average(x => Math.Abs(BackgroundAverage - x));
                // The sample standard deviation of the trimmed values. With n=1 the division is by zero.
                BackgroundStandardDeviation = Math.Sqrt(backgroundPixelValues.Sum(x => Math.Pow(x - BackgroundAverage, 2)) / (backgroundPixelValues.Length - 1));
                // Coefficient of variation as a plain ratio. LogResult multiplies it by 100 to
                // show a percentage.
                BackgroundCv = BackgroundStandardDeviation / BackgroundAverage;
            }

            public int OverallCount { get; set; }
            
            public int SkippedBottom { get; set; }
            
            public int SkippedTop { get; set; }

            public ushort OverallMin { get; }
            
            public ushort OverallMax { get; }
            
            public double OverallAverage { get; }
            
            public int BackgroundPixelsCount { get; set; }

            public int BackgroundPixelsExcludingSkippedCount { get; set; }
            
            public ushort BackgroundMin { get; }
            
            public ushort BackgroundMax { get; }
            
            public double BackgroundAverage { get; }
            
            public double BackgroundAverageDifference { get; set; }
            
            public double BackgroundStandardDeviation { get; }
            
            public double BackgroundCv { get; }

            public IList<BackgroundPixel> BackgroundPixels { get; set; }

            public class BackgroundPixel
            {
                public Point OriginalCoordinates { get; set; }
                
                public Point CroppedCoordinates { get; set; }

                public ushort OriginalValue { get; set; }
            }
        }
    }
}
