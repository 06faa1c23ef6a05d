/*
 * Groups two points with an analytic data row, as a plain settable holder.
 */
using System.Drawing;
using Garsania.Data;

namespace Garsania.Ui
{
    public class DisplayInfo
    {
        public Point Position { get; set; }

        public Point PixelPosition { get; set; }

        public AnalysisDataSet.AnalyticDataRow Feature { get; set; }
    }
}
