/*
 * Exposes a read-only FeatureName string for implementing types to share.
 */
namespace Garsania.Analysis
{
	public interface IFeatureName
	{
		string FeatureName { get; }
	}
}
