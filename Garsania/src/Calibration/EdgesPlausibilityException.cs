/*
 * Exception carrying the edge rectangle values that failed a plausibility check, written into its
 * message.
 */
using System;

namespace Garsania.Calibration
{
    public class EdgesPlausibilityException : Exception
    {
        public EdgesPlausibilityException(int x, int y, int width, int height)
            : base($"The values x={x}, y={y}, width={width}, height={height} failed the plausibility check for edges.")
        {
        }
    }
}
