/*
 * Exposes a read-only CalibratedValue double for implementing types to share.
 */
namespace Garsania.Analysis
{
	public interface IFeatureValue
	{
		double CalibratedValue { get; }
	}
}
