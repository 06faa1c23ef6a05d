using System;

namespace Garsania.Analysis.Analysis
{
    /// <summary>
    /// Feature specific extensions.
    /// </summary>
    public static class FeatureExtensions
    {
        /// <summary>
        /// Align Features.
        /// </summary>
        public static void AlignFeatures(this AnalysisResult measurement)
        {
            // The size of the search area.
            const int alignSize = 20;

            // The samplesize within the search area.
            const int sampleSize = 14;

            // The offset of the spot from its search area.
            const int spotOffset = alignSize / 2;

            // Create a mask for the overlap.
            SpotMask spotMask = new SpotMask().Fill(alignSize, sampleSize);

            // Spots flagged Good or Bad keep their position.
            foreach (AnalysisResultSpot spot in measurement.Spots)
            {
                if (spot.Flag != FeatureFlag.Good && spot.Flag != FeatureFlag.Bad)
                {
                    // The current position of the spot in the image.
                    int currentX = (int)(spot.X * measurement.DrawScalingFactor);
                    int currentY = (int)(spot.Y * measurement.DrawScalingFactor);

                    // Determine the start points for the search.
                    int startX = currentX - sampleSize;
                    // The window's top-left corner scans 14 positions on each axis, from
                    // current-14 to current-1. After adding spotOffset the centre can land between
                    // current-4 and current+9, e.g. 96 to 109 for current 100.
                    int startY = currentY - sampleSize;

                    // The highest and the current summed intensity of the sample area.
                    long maxIntensity = long.MinValue;
                    long intensityVariable = 0;
                    long pixel;

                    // The variables for the new spot positions.
                    int newSpotPositionX = 0;
                    int newSpotPositionY = 0;

                    // Move the sample area one pixel at a time through the search area.
                    for (int iScanX = startX; iScanX < startX + sampleSize; iScanX++)
                    {
                        for (int iScanY = startY; iScanY < startY + sampleSize; iScanY++)
                        {
                            // Scan through the spot area, but only count in the circle region ignore the values in the sampleArea that are not inside the circle.
                            for (int iSampleX = 0; iSampleX < alignSize; iSampleX++)
                            {
                                for (int iSampleY = 0; iSampleY < alignSize; iSampleY++)
                                {
                                    // Each pixel is weighted by IsInside, so only mask positions
                                    // contribute to the window sum.
                                    pixel = spotMask.IsInside(iSampleX, iSampleY) *
                                            measurement.GetPixel(iScanX + iSampleX, iScanY + iSampleY);
                                    intensityVariable += pixel;
                                }
                            }

                            // Strict comparison keeps the first maximum in scan order, the
                            // smallest x and then the smallest y.
                            if (intensityVariable > maxIntensity)
                            {
                                maxIntensity = intensityVariable;
                                newSpotPositionX = iScanX;
                                newSpotPositionY = iScanY;
                            }

                            // The sum is reset for the next window position.
                            intensityVariable = 0;
                        }
                    }

                    // Add in the edge of the search area.
                    newSpotPositionX += spotOffset;
                    newSpotPositionY += spotOffset;

                    // If the spot is moved to a position where it overlaps another spot, skip it
                    int tempX = (int)(newSpotPositionX / measurement.DrawScalingFactor);
                    int tempY = (int)(newSpotPositionY / measurement.DrawScalingFactor);

                    // Other spots are checked at their current positions, which may already
                    // include moves made earlier in this loop. An overlapping spot keeps its old
                    // position.
                    if (IsInsideOtherSpots(spot, tempX, tempY, measurement.Spots))
                    {
                        continue;
                    }

                    // Return the new spot location.
                    spot.X = tempX;
                    spot.Y = tempY;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified spot overlaps the spot possition.
        /// </summary>
        /// <param name="currentSpot">The current spot.</param>
        /// <param name="newX">The spot new x position.</param>
        /// <param name="newY">The spot new y potition.</param>
        /// <param name="spots">The runtime file spots.</param>
        /// <returns>
        ///   <c>True</c> if it overlaps.
        /// </returns>
        private static bool IsInsideOtherSpots(
            AnalysisResultSpot currentSpot,
            int newX,
            int newY,
            System.Collections.Generic.IList<AnalysisResultSpot> spots)
        {
            foreach (AnalysisResultSpot spot in spots)
            {
                // This is a reference comparison, so the spot is never tested against itself.
                if (spot != currentSpot)
                {
                    // Radii use integer halves, so Size 15 gives a radius of 7.
                    if (Overlaps(
                        newX,
                        newY,
                        currentSpot.Size / 2,
                        spot.X,
                        spot.Y,
                        spot.Size / 2))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the two cicle overlap.
        /// </summary>
        /// <param name="x1">The x coordinate for the center of the first cicle.</param>
        /// <param name="y1">The y coordinate for the center of the first cicle.</param>
        /// <param name="r1">The radius of the first cicle.</param>
        /// <param name="x2">The x coordinate for the center of the second cicle.</param>
        /// <param name="y2">The y coordinate for the center of the second cicle.</param>
        /// <param name="r2">The radius of the second cicle.</param>
        /// <returns>
        ///   <c>true</c> if the two cicle overlap; otherwise, <c>false</c>.
        /// </returns>
        private static bool Overlaps(int x1, int y1, int r1, int x2, int y2, int r2)
        {
            int r = r1 + r2;
            int x = x1 - x2;
            int y = y1 - y2;
            // Strict comparison means touching circles do not overlap. Radii 5 and 5 with centres
            // 10 apart give 100 > 100, which is false.
            return Math.Pow(r, 2) > (Math.Pow(x, 2) + Math.Pow(y, 2));
        }

        /// <summary>
        /// Quantify Features.
        /// </summary>
        public static void QuantifyFeatures(this AnalysisResult measurement, bool firstRun)
        {
            if (measurement.CroppedPixelsWidth <= 0 || measurement.CroppedPixelsHeight <= 0)
            {
                throw new Exception($"Unable to quantify measurement, because image size ({measurement.CroppedPixelsWidth}x{measurement.CroppedPixelsHeight}) is invalid.");
            }
            
            // One mask serves all spots, and the spot loop only reads from it.
            QuantMask quantMask = new QuantMask(
                measurement,
                measurement.DrawScalingFactor,
                measurement.CroppedPixelsWidth,
                measurement.CroppedPixelsHeight,
                false);

            // These objects are reused for every spot, and their Data is replaced on each pass.
            StatisticCalculations signalMask = new StatisticCalculations();
            StatisticCalculations noiseMask = new StatisticCalculations();

            // Calculate pixel values for various features
            foreach (AnalysisResultSpot spot in measurement.Spots)
            {
                var signalPixelsList = new System.Collections.Generic.List<int>();
                var noisePixelsList = new System.Collections.Generic.List<int>();
                
                // Calculate square dimensions (can be actual size, except where spot is fading)
                int squareSize = (int)(((spot.Size + spot.Size) * measurement.DrawScalingFactor) * 0.5);
                int radius = squareSize/2;

                int square = 2*radius;
                // the current feature position in default value
                int spotPosX = (int)(spot.X * measurement.DrawScalingFactor);
                int spotPosY = (int)(spot.Y * measurement.DrawScalingFactor);

                int signalPixels = 0, noisePixels = 0;

                // Loop through all relevant pixels in square around spot
                for (int x = -square; x <= square; x++)
                {
                    for (int y = -square; y <= square; y++)
                    {
                        var radiusLength = Math.Sqrt((x * x) + (y * y));

                        // pixel is insite the circle.
                        if (radius >= radiusLength)
                        {
                            int pixel = measurement.GetPixel(spotPosX + x, spotPosY + y);

                            // Signal Area
                            signalPixelsList.Add(pixel);
                            signalPixels++;
                        }
                        else if (radiusLength <= square && quantMask.IsBgPixel(spotPosX + x, spotPosY + y))
                        {
                            int pixel = measurement.GetPixel(spotPosX + x, spotPosY + y);
                            noisePixelsList.Add(pixel);
                            noisePixels++;
                        }
                    }
                }

                signalMask.Data = signalPixelsList.ToArray();
                noiseMask.Data = noisePixelsList.ToArray();

                spot.SignalPixels = signalPixels;
                spot.NoisePixels = noisePixels;

                // The signal mean is truncated to int here. The Snr below uses this truncated
                // value.
                spot.SignalMean = (int) signalMask.Mean;
                spot.SignalMedian = signalMask.Median;

                // Calculate Noise 
                spot.NoiseMean = noiseMask.Mean;
                spot.NoiseMedian = noiseMask.Median;

                // Spot Value is Spot Signal - Spot Noise
                spot.Value = (int)(spot.SignalMedian - spot.NoiseMedian);

                spot.SignalSd = signalMask.StdDeviation;
                spot.NoiseSd = noiseMask.StdDeviation;

                // Rounded to 2 decimals. A noise SD of 0 yields Infinity or NaN, which becomes 0
                // below.
                spot.Snr = Math.Round((spot.SignalMean - spot.NoiseMean) / spot.NoiseSd, 2);

                if (double.IsInfinity(spot.Snr) || double.IsNaN(spot.Snr))
                {
                    spot.Snr = 0;
                }

                // only set it to not set after the first run. existing good or bad
                // flags are never altered.
                if (spot.Flag == FeatureFlag.Good || spot.Flag == FeatureFlag.Bad)
                {
                }
                else if (!firstRun && spot.Snr < 4)
                {
                    spot.Flag = FeatureFlag.NotSet;
                }
                else
                {
                    spot.Flag = FeatureFlag.Present;
                }

                // Bad spots always report Value 0, whatever the medians.
                if (spot.Flag == FeatureFlag.Bad)
                {
                    spot.Value = 0;
                }
            }
        }
    }
}
