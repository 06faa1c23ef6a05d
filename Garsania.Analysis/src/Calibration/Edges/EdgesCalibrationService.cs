/*
 * Finds a large rectangular region in a bitmap with OpenCV and returns its padded, aligned bounds.
 * The bitmap is re-encoded as BMP and loaded into a Mat. A binary edge image is then built:
 * grayscale, denoise, histogram-based threshold, erode/dilate, Canny. Contours whose hull is large
 * enough and whose box falls inside fixed position and size windows become candidates. The darkest
 * candidate in the grayscale image wins. EdgesShapesException is thrown when no contour passes.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using OpenCvSharp;

namespace Garsania.Analysis.Calibration.Edges
{
    public class EdgesCalibrationService
    {
        private readonly ILogger<EdgesCalibrationService> _logger;
        /// <summary>
        /// When set, receives the input bitmap with a fixed file name before processing. When null,
        /// nothing is stored.
        /// </summary>
        private readonly Action<System.Drawing.Bitmap, string> _storeImagesCallback;

        public EdgesCalibrationService(ILogger<EdgesCalibrationService> logger, Action<System.Drawing.Bitmap,string> storeImagesCallback = null)
        {
            _logger = logger;
            _storeImagesCallback = storeImagesCallback;
        }

        /// <summary>
        /// Use when bitmap is a crop of a larger image. The offsets move both the plausibility
        /// windows and the returned bounds into full-image coordinates.
        /// </summary>
        public EdgesResult FindGridEdgesForAutomat(System.Drawing.Bitmap bitmap, int cropOffsetX = 0, int cropOffsetY = 0, int kernelSize = 11, int denoiseH = 3)
        {
            return FindGridEdges(bitmap, cropOffsetX, cropOffsetY, kernelSize, denoiseH);
        }
        
        public EdgesResult FindGridEdgesForImageXplorer(System.Drawing.Bitmap bitmap, int kernelSize = 11, int denoiseH = 3)
        {
            return FindGridEdges(bitmap, 0, 0, kernelSize, denoiseH);
        }

        private EdgesResult FindGridEdges(System.Drawing.Bitmap bitmap, int cropOffsetX, int cropOffsetY, int kernelSize, int denoiseH)
        {
            _storeImagesCallback?.Invoke(bitmap, "test_gridedges_original.bmp");

            // Saving to an in-memory BMP lets OpenCV decode the bitmap through Mat.FromStream.
            // AnyColor keeps the channels, and GetPreparedImage converts them to gray later.
            using (var ms = new System.IO.MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                ms.Seek(0, System.IO.SeekOrigin.Begin);

                using (var grayScaleImage = Mat.FromStream(ms, ImreadModes.AnyColor))
                {
                    using (var preparedImage = GetPreparedImage(grayScaleImage, kernelSize, denoiseH))
                    {
                        var candidateBoundingBoxes = GetCandidateBoundingBoxes(preparedImage, cropOffsetX, cropOffsetY).ToArray();

                        if (!candidateBoundingBoxes.Any())
                        {
                            _logger.LogError("No matching shapes found.");
                            throw new EdgesShapesException();
                        }

                        // grayScaleImage was converted to one channel in place by
                        // GetPreparedImage, so the fitness reads gray intensity. Candidate boxes
                        // are still in local coordinates here; the offset is added afterwards.
                        var bestMatch = GetBestMatch(grayScaleImage, candidateBoundingBoxes,
                            GetInvertedAveragePixelValueInBoundingBox);

                        // Pads by 5 pixels per side, then rounds x and y up to even, width up to a
                        // multiple of 4 and height up to even. Example: match at 400,351 sized
                        // 611x301 gives x=395→396, y=346, width 621→624 and height 311→312.
                        const int offset = 5;
                        bestMatch.X += cropOffsetX;
                        bestMatch.Y += cropOffsetY;
                        var x = bestMatch.X - offset;
                        var y = bestMatch.Y - offset;
                        var width = bestMatch.Width + offset * 2;
                        var height = bestMatch.Height + offset * 2;

                        x = (x % 2 == 0) ? x : x + 1;
                        y = (y % 2 == 0) ? y : y + 1;
                        width = (width % 4 == 0) ? width : width - (width % 4) + 4;
                        height = (height % 2 == 0) ? height : height + 1;

                        return new EdgesResult() { X = x, Y = y, Width = width, Height = height, Image = bitmap };
                    }
                }
            }
        }

        /// <summary>
        /// Converts originalImage to grayscale in place if it has several channels, so the caller's
        /// Mat changes. It returns a new Mat that the caller must dispose.
        /// </summary>
        private Mat GetPreparedImage(Mat originalImage, int kernelSize, int denoiseH)
        {
            if (originalImage.Channels() > 1)
            {
                Cv2.CvtColor(originalImage, originalImage, ColorConversionCodes.BGR2GRAY);
            }

            var clone = new Mat();
            originalImage.CopyTo(clone);
            Cv2.FastNlMeansDenoising(clone, clone, denoiseH);

            using (var hist = new Mat())
            {
                // The histogram covers only intensities 127 to 256, so the peak and the threshold
                // come from the bright part of the image.
                Cv2.CalcHist(new[] { clone }, new[] { 0 }, null, hist, 1, new[] { 256 }, new[] { new Rangef(127, 256) });
                Cv2.MinMaxLoc(hist, out var _, out var _, out var _, out var maxVal);
                // The threshold is set 20 below the intensity of the histogram bin with the highest
                // count. MinMaxLoc returns that location as a point, and for a 256x1 histogram its Y
                // is the bin index; the 256 bins share the intensities 127 to 256, so bin b starts at
                // 127 + b * 129 / 256. For example, peak bin 164 (intensity 209.6) gives threshold 189.6.
                Cv2.Threshold(clone, clone, (127 + maxVal.Y * 129 / 256.0 - 20) % 256, 256, ThresholdTypes.Binary);

                // Erode followed by dilate removes bright specks smaller than the kernelSize
                // square while keeping larger regions. Canny then leaves only their outlines for
                // contour search.
                using (var kernel = Mat.Ones(kernelSize, kernelSize, MatType.CV_8UC1))
                {
                    Cv2.Erode(clone, clone, kernel);
                    Cv2.Dilate(clone, clone, kernel);
                    Cv2.Canny(clone, clone, 100, 200);
                    return clone;
                }
            }
        }

        /// <summary>
        /// RetrievalModes.List returns every contour without hierarchy, so nested outlines are
        /// candidates too.
        /// </summary>
        private Rect[] GetCandidateBoundingBoxes(Mat preparedImage, int cropOffsetX, int cropOffsetY)
        {
            var candidateBoundingBoxes = new System.Collections.Generic.List<Rect>();

            using (var colorImage = new Mat())
            {
                preparedImage.CopyTo(colorImage);
                Cv2.CvtColor(colorImage, colorImage, ColorConversionCodes.GRAY2RGB);

                Cv2.FindContours(preparedImage, out var contours, out var _, mode: RetrievalModes.List,
                    method: ContourApproximationModes.ApproxSimple);

                for (var index = 0; index < contours.Length; index++)
                {
                    var shape = contours[index];

                    // The polygon tolerance is 2% of the closed perimeter. Area is taken from the
                    // hull of that polygon, so small notches do not shrink it, but the box comes
                    // from the raw contour.
                    var approx = Cv2.ApproxPolyDP(shape, 0.02 * Cv2.ArcLength(shape, true), true);
                    var hull = Cv2.ConvexHull(approx);
                    var area = Cv2.ContourArea(hull);

                    if (area < 115000)
                    {
                        continue;
                    }

                    var boundingBox = Cv2.BoundingRect(shape);
                    if (!IsPlausible(boundingBox, cropOffsetX, cropOffsetY))
                    {
                        continue;
                    }
                    candidateBoundingBoxes.Add(boundingBox);
                }

                return candidateBoundingBoxes.ToArray();
            }
        }

        /// <summary>
        /// Fitness values are non-negative while max starts at -1, so a non-empty input always
        /// yields a candidate. Ties keep the earlier box, and empty input gives a default Rect.
        /// </summary>
        private Rect GetBestMatch(Mat originalImage, System.Collections.Generic.IEnumerable<Rect> candidateBoundingBoxes,
            Func<Mat, Rect, double> fitness)
        {
            var maxBoundingBox = new Rect();
            var max = -1d;

            foreach (var candidateBoundingBox in candidateBoundingBoxes)
            {
                var newFitness = fitness(originalImage, candidateBoundingBox);
                if (newFitness > max)
                {
                    maxBoundingBox = candidateBoundingBox;
                    max = newFitness;
                }
            }

            return maxBoundingBox;
        }

        /// <summary>
        /// Builds a view onto the box region and scores it as 255 minus the mean of channel 0.
        /// Example: a mean of 55 scores 200, so darker regions win.
        /// </summary>
        private double GetInvertedAveragePixelValueInBoundingBox(Mat originalImage,
            Rect boundingBox)
        {
            using (var masked = new Mat(originalImage, boundingBox))
            {
                var mean = Cv2.Mean(masked);
                return 255 - mean.Val0;
            }
        }

        /// <summary>
        /// Adds the crop offset so the fixed windows apply to full-image coordinates. All bounds
        /// are inclusive. Example: local 80,50 with offset 300,300 becomes 380,350 and passes the
        /// position check.
        /// </summary>
        private bool IsPlausible(Rect boundingBox, int cropOffsetX, int cropOffsetY)
        {
            // Calculate global X, Y (incl. crop offset).
            var x = boundingBox.X + cropOffsetX;
            var y = boundingBox.Y + cropOffsetY;
            const int xMin = 350;
            const int xMax = 500;
            const int yMin = 300;
            const int yMax = 450;
            const int widthMin = 550;
            const int widthMax = 700;
            const int heightMin = 250;
            const int heightMax = 400;
            if (x < xMin || x > xMax || y < yMin || y > yMax || boundingBox.Width < widthMin || boundingBox.Width > widthMax || boundingBox.Height < heightMin || boundingBox.Height > heightMax)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Thrown by FindGridEdges when no contour passes the area and plausibility filters.
        /// </summary>
        public class EdgesShapesException : Exception
        {
            public EdgesShapesException() : base("No matching shapes found.")
            {
            }
        }

        public class EdgesPlausibilityException : Exception
        {
            public EdgesPlausibilityException(int x, int y, int width, int height) : base(
                $"The values x={x}, y={y}, width={width}, height={height} failed the plausibility check for edges.")
            {
            }
        }
    }
}
