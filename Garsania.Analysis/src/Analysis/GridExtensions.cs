/*
 * Aligns the spot grid with the image by matching a one-dimensional template of the expected spot
 * columns and rows against brightness profiles of the cropped image. FindGrid builds the templates
 * from the spot positions and average size in scaled pixels, adding a margin of one spot width on
 * each side. It slides each template along the image profile from GetColumnAndLinePatterns and
 * picks the offset where covered positions are brightest relative to uncovered ones. The best
 * offsets are converted back to spot coordinates, and the whole array is shifted through
 * MoveArray, which also resets results.
 */
using System.Drawing;

namespace Garsania.Analysis.Analysis
{
    public static class GridExtensions
    {
        /// <summary>
        /// Find the Grid.
        /// </summary>
        public static void FindGrid(this AnalysisResult measurement)
        {
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            long totalDiameterHori = 0;
            int totalDiameterHoriCount = 0;
            long totalDiameterVert = 0;
            int totalDiameterVertCount = 0;

            // Finds the bounding box of the spot centres and sums the sizes. The horizontal and
            // vertical averages both come from Size.
            foreach (AnalysisResultSpot featureDefinition in measurement.Spots)
            {
                if (featureDefinition.X < minX)
                    minX = featureDefinition.X;
                if (featureDefinition.X > maxX)
                    maxX = featureDefinition.X;
                
                if (featureDefinition.Y < minY)
                    minY = featureDefinition.Y;
                if (featureDefinition.Y > maxY)
                    maxY = featureDefinition.Y;
                
                totalDiameterHori += featureDefinition.Size;
                totalDiameterHoriCount++;
            }
            
            foreach (AnalysisResultSpot featureDefinition in measurement.Spots)
            {
                totalDiameterVert += featureDefinition.Size;
                totalDiameterVertCount++;
            }

            // Average size in scaled pixels, truncated. With sizes averaging 10, factor 2 and a
            // centre span of 100 in x, the spot width is 20 and the template is 2*20 + 200 = 240
            // long.
            int estimatedSpotWidth = (int)(totalDiameterHori / (double)totalDiameterHoriCount * measurement.DrawScalingFactor);
            int estimatedSpotHeight = (int)(totalDiameterVert / (double)totalDiameterVertCount * measurement.DrawScalingFactor);
            int arrayWidthEstimated = (2 * estimatedSpotWidth) + (int)((maxX - minX) * measurement.DrawScalingFactor);
            int arrayHeightEstimated = (2 * estimatedSpotHeight) + (int)((maxY - minY) * measurement.DrawScalingFactor);
            Rectangle startPosition = new Rectangle();
            startPosition.X = minX;
            startPosition.Y = minY;
            // estimatedSpotLinesX has one entry per template row and estimatedSpotLinesY one per
            // template column. The names are swapped relative to the axis they index.
            int[] estimatedSpotLinesX = new int[arrayHeightEstimated];

            for (int n = 0; n < arrayHeightEstimated; n++)
            {
                estimatedSpotLinesX[n] = 0;
            }
            
            int[] estimatedSpotLinesY = new int[arrayWidthEstimated];
            
            for (int m = 0; m < arrayWidthEstimated; m++)
            {
                estimatedSpotLinesY[m] = 0;
            }

            int spotRadiusHori = estimatedSpotWidth / 2;
            int spotRadiusVert = estimatedSpotHeight / 2;

            foreach (AnalysisResultSpot featureDefinition in measurement.Spots)
            {
                // Spots of any type other than Normal weigh 5 times as much.
                int weight = featureDefinition.GetSpotType() == SpotTypes.Normal ? 1 : 5;
                // The one-spot-width margin keeps each band, which runs from the position minus
                // the radius to just below the position plus the radius, within the array bounds.
                int spotPositionX = (int)((featureDefinition.X - minX) * measurement.DrawScalingFactor) +
                                    estimatedSpotWidth;
                int spotPositionY = (int)((featureDefinition.Y - minY) * measurement.DrawScalingFactor) +
                                    estimatedSpotHeight;

                for (int n = spotPositionX - spotRadiusHori;
                     n < spotPositionX + spotRadiusHori;
                     n++)
                {
                    estimatedSpotLinesY[n] += weight;
                }

                for (int n = spotPositionY - spotRadiusVert;
                     n < spotPositionY + spotRadiusVert;
                     n++)
                {
                    estimatedSpotLinesX[n] += weight;
                }
            }

            // patternLinesX is the per-column profile and patternLinesY the per-row profile.
            GetColumnAndLinePatterns(measurement.CroppedPixels, measurement.CroppedPixelsWidth, measurement.CroppedPixelsHeight, 1, out int[] patternLinesX, out int[] patternLinesY);

            Rectangle gridOffset = new Rectangle();
            // Both sums start at 1 so the ratio never divides by zero, even when the profile is
            // dark under uncovered positions.
            float foreground = 1;
            float background = 1;
            int maxFindBin = 0;
            float maxFind = -1;

            // Tries every start column at which the whole template fits inside the image profile.
            // If the template is as wide as the profile or wider, the loop does not run and the
            // best bin stays 0.
            for (int n = 0;
                 n < patternLinesX.Length - estimatedSpotLinesY.Length;
                 n++)
            {
                for (int m = 0; m < estimatedSpotLinesY.Length; m++)
                {
                    if (estimatedSpotLinesY[m] == 0)
                    {
                        background += patternLinesX[n + m];
                    }
                    else
                    {
                        foreground += patternLinesX[n + m];
                    }
                }

                // The strict comparison keeps the first offset when several give the same ratio.
                float ratio = foreground / background;
                foreground = 1;
                background = 1;

                if (ratio > maxFind)
                {
                    maxFind = ratio;
                    maxFindBin = n;
                }
            }

            // Template index estimatedSpotWidth matches minX, so adding the margin and dividing by
            // the scaling factor gives the image position for minX in spot coordinates.
            gridOffset.X = (int)((maxFindBin + estimatedSpotWidth) / measurement.DrawScalingFactor);
            foreground = 1;
            background = 1;
            maxFindBin = 0;
            maxFind = -1;

            for (int n = 0;
                 n < patternLinesY.Length - estimatedSpotLinesX.Length;
                 n++)
            {
                for (int m = 0; m < estimatedSpotLinesX.Length; m++)
                {
                    if (estimatedSpotLinesX[m] == 0)
                    {
                        background += patternLinesY[n + m];
                    }
                    else
                    {
                        foreground += patternLinesY[n + m];
                    }
                }

                float ratio = foreground / background;
                foreground = 1;
                background = 1;
                if (ratio > maxFind)
                {
                    maxFind = ratio;
                    maxFindBin = n;
                }
            }

            gridOffset.Y = (int)((maxFindBin + estimatedSpotHeight) / measurement.DrawScalingFactor);

            // Shifts every spot so that the leftmost and topmost centres land on the offsets that
            // were found.
            measurement.MoveArray(gridOffset.X - startPosition.X, gridOffset.Y - startPosition.Y);
        }


        /// <summary>
        /// Gets pattern laying over array.
        /// </summary>
        public static void GetColumnAndLinePatterns(ushort[] pixels, int width, int height, int stepSize, out int[] columnPattern, out int[] linePattern)
        {
            // One entry per sampled column and row. With a step above 1, the entries beyond the
            // sampled count stay zero.
            linePattern = new int[height];
            columnPattern = new int[width];
            int columnIndex = 0;

            for (int x = 0; x < width; x += stepSize)
            {
                int lineIndex = 0;

                for (int y = 0; y < height; y += stepSize)
                {
                    ushort pixel = pixels.GetPixel(width, height, x, y);
                    columnPattern[columnIndex] += pixel;
                    linePattern[lineIndex] += pixel;
                    lineIndex++;
                }
                
                columnIndex++;
            }

            for (int n = 0; n < columnPattern.Length; n++)
            {
                // Each column total is divided by the number of columns. Each row total below is
                // divided by the number of rows.
                columnPattern[n] = columnPattern[n] / columnPattern.Length;
            }

            for (int n = 0; n < linePattern.Length; n++)
            {
                linePattern[n] = linePattern[n] / linePattern.Length;
            }
        }
    }
}
