/*
 * Collects one mean brightness per frame and reports how much those means vary. Each AddImage call
 * stores its frame's mean under the next index, starting at 0. LogResult derives the overall mean,
 * the spread and the extremes from that dictionary and warns when a frame strays too far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Garsania.Pylon
{
    public class PixelAverageService
    {
        private readonly ILogger _logger;
        private readonly IDictionary<int, double> _pixelAverage = new Dictionary<int, double>();

        public PixelAverageService(ILogger logger)
        {
            _logger = logger;
        }

        public void AddImage(byte[] pixels)
        {
            // An empty pixel array makes LINQ's Average throw InvalidOperationException, and no
            // entry is added for it.
            _pixelAverage.Add(_pixelAverage.Count, CalculatePixelAverage(pixels));
        }

        private double CalculatePixelAverage(byte[] pixels)
        {
            return pixels.Select(x => (int) x).Average();
        }

        public double Average => _pixelAverage.Average(x => x.Value);
        public KeyValuePair<int, double> Lowest => _pixelAverage.OrderBy(x => x.Value).First();
        public KeyValuePair<int, double> Highest => _pixelAverage.OrderByDescending(x => x.Value).First();

        /// <summary>
        /// Population form, the square root of the mean of squares minus the square of the mean:
        /// means 100 and 110 give sqrt(11050 - 11025) = 5.
        /// </summary>
        public double StandardDeviation =>
            Math.Sqrt(
                _pixelAverage.Average(x => x.Value * x.Value) - 
                Math.Pow(_pixelAverage.Average(x => x.Value), 2));

        /// <summary>
        /// Percentage by which the darkest frame lies below the overall mean, e.g. average 120 and
        /// lowest 114 give 5; the next line mirrors this for the brightest frame.
        /// </summary>
        public double LowestDeviationPercentage => 100f - 100f / Average * Lowest.Value;
        public double HighestDeviationPercentage => -100f + 100f / Average * Highest.Value;
        
        public void LogResult()
        {
            if (_pixelAverage.Any())
            {
                _logger.LogTrace($"The pixel average for {_pixelAverage.Count} images is {Average:N3}, with a standard deviation of {StandardDeviation:N3}. " +
                                 $"The min value was image #{Lowest.Key} with a value of {Lowest.Value:N3} (-{LowestDeviationPercentage:N3}%). " +
                                 $"The max value was image #{Highest.Key} with a value of {Highest.Value:N3} (+{HighestDeviationPercentage:N3}%).");
            }
            else
            {
                _logger.LogTrace($"No pixel average information available, because no images have been added.");
            }

            // Either side reaching 3 percent triggers the warning. The Any check comes first
            // because the deviation properties throw on an empty dictionary.
            if (_pixelAverage.Any() && (HighestDeviationPercentage >= 3 || LowestDeviationPercentage >= 3))
            {
                _logger.LogWarning($"The pixel average for all images show an unusually high deviation. More information in the log file.");
            }
            
        }
    }
}
