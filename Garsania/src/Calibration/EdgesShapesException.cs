/*
 * Exception whose message says that no matching shapes were found.
 */
using System;

namespace Garsania.Calibration
{
    public class EdgesShapesException : Exception
    {
        public EdgesShapesException()
            : base("No matching shapes found.")
        {
        }
    }
}
