/*
 * Two-state QC outcome; Failed is 0 and therefore the default.
 */
namespace Garsania.Analysis.Qc
{
	public enum QcResult
	{
		Failed = 0,

		Ok = 1,
	}
}
