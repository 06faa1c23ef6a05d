/*
 * Contract for a service running quality control on one AnalysisResult, returning nothing.
 */
using Garsania.Analysis.Analysis;

namespace Garsania.Analysis.Qc
{
	public interface IQcService
	{
		void PerformQc(AnalysisResult measurement);
	}
}
