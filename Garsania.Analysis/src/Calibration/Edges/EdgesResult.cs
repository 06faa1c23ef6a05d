/*
 * Padded, aligned region bounds in full-image coordinates, together with the bitmap they were
 * found in.
 */
using System.Drawing;

namespace Garsania.Analysis.Calibration.Edges
{
    public class EdgesResult
    {
        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public Bitmap Image { get; set; }
    }
}
