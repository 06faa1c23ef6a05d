/*
 * Performs no checks and leaves the measurement's QC result untouched.
 */
using Garsania.Analysis.Analysis;

namespace Garsania.Analysis.Qc
{
    public class EmptyQcService : IQcService
    {
        public void PerformQc(AnalysisResult measurement)
        {
        }
    }
}
