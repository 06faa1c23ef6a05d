/*
 * Lets a caller correct the position of a spot array: it moves one spot within a limited region,
 * shifts every spot, rotates all spots about the centre of their bounding box, and measures that
 * bounding box. Spot coordinates are changed in place. The mutating methods end by calling
 * ResetResults on the measurement. MoveArray and RotateArray also rewrite each spot's
 * automatically detected position, and MoveSpot uses that position to bound its moves.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Garsania.Analysis.Analysis
{
    /// <summary>
    /// Extension Methods for AnalysisResult that interact with array.
    /// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        /// Move Spot.
        /// </summary>
        public static void MoveSpot(this AnalysisResult measurement, 
            AnalysisResultSpot spot, int dx, int dy)
        {
            // The allowed region is a square of AutomaticallyDetectedSize anchored at the detected
            // position, then shifted up and left by half the spot's current Size. For example,
            // detected (100,100), detected size 20 and Size 10 give x and y from 95 through 114.
            Rectangle maxSize = new Rectangle(
                spot.AutomaticallyDetectedX,
                spot.AutomaticallyDetectedY,
                spot.AutomaticallyDetectedSize,
                spot.AutomaticallyDetectedSize);
            maxSize.Offset(-spot.Size / 2, -spot.Size / 2);

            // Check if we are going beyond the calculated maximum values
            Point newPosition = new Point(spot.X + dx, spot.Y + dy);

            // Rectangle.Contains includes the left and top edges but not the right and bottom
            // ones, so in the example a move to x = 115 is rejected. A rejected move leaves the
            // spot unchanged and does not throw.
            if (maxSize.Contains(newPosition))
            {
                // No - move is valid.
                spot.X += dx;
                spot.Y += dy;
            }
          
            CalculateArrayDimensions(measurement);
            measurement.ResetResults();
        }

        /// <summary>
        /// Move Array.
        /// </summary>
        public static void MoveArray(this AnalysisResult measurement, int dx, int dy)
        {
            // The detected position moves together with X and Y, so the region that MoveSpot
            // allows moves with the array.
            foreach (AnalysisResultSpot spot in measurement.Spots)
            {
                spot.X += dx;
                spot.Y += dy;
                spot.AutomaticallyDetectedX += dx;
                spot.AutomaticallyDetectedY += dy;
            }
            
            CalculateArrayDimensions(measurement);
            measurement.ResetResults();
        }
        
        /// <summary>
        /// Rotate Array.
        /// </summary>
        public static void RotateArray(this AnalysisResult result, float rotationAngle)
        {
            // Get Array Dimensions
            RectangleF rect = result.CalculateArrayDimensions();

            // Create Matrix to rotate around center of array
            Matrix matrix = new Matrix();
            // RotateAt takes degrees and pivots on the centre of the bounding box from
            // CalculateArrayDimensions, which includes each spot's Size margin.
            matrix.RotateAt(rotationAngle, new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));

            // Create Point[] containing all spot coordinates
            PointF[] points = new PointF[result.Spots.Count];
            int i = 0;

            foreach (AnalysisResultSpot spot in result.Spots)
            {
                points[i].X = spot.X;
                points[i].Y = spot.Y;
                i++;
            }
            // transform the points
            matrix.TransformPoints(points);
            matrix.Dispose();
            i = 0;

            // write back results
            foreach (AnalysisResultSpot spot in result.Spots)
            {
                // Convert.ToInt32 rounds half to even, so 2.5 becomes 2. The rotated position also
                // replaces the detected one, which moves MoveSpot's allowed region.
                spot.X = Convert.ToInt32(points[i].X);
                spot.Y = Convert.ToInt32(points[i].Y);
                spot.AutomaticallyDetectedX = spot.X;
                spot.AutomaticallyDetectedY = spot.Y;
                i++;
            }
            
            // Remember Rotation for subsequent analysis
            result.Rotation += rotationAngle;

            result.ResetResults();
        }
                

        /// <summary>
        /// Calculate array dimensions based on spot position.
        /// </summary>
        public static RectangleF CalculateArrayDimensions(this AnalysisResult result)
        {
            int minX = int.MaxValue;
            int maxX = int.MinValue;
            int minY = int.MaxValue;
            int maxY = int.MinValue;

            foreach (AnalysisResultSpot spot in result.Spots)
            {
                // Each centre is widened by the full Size on every side, not by half of it. A spot
                // at (50,40) with Size 10 covers x 40 to 60 and y 30 to 50.
                if (minX > spot.X - spot.Size)
                    minX = spot.X - spot.Size;

                if (minY > spot.Y - spot.Size)
                    minY = spot.Y - spot.Size;

                if (maxX < spot.X + spot.Size)
                    maxX = spot.X + spot.Size;

                if (maxY < spot.Y + spot.Size)
                    maxY = spot.Y + spot.Size;
            }

            return new RectangleF(
                minX,
                minY,
                maxX - minX,
                maxY - minY);
        }
    }
}
