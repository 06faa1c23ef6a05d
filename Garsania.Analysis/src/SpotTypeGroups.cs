/*
 * Spot category groups numbered implicitly from zero, so Others is the default.
 */
namespace Garsania.Analysis
{
	public enum SpotTypeGroups
	{
		Others,

		GuideDots,

		WaterSpots,

		IgeSpots,

		ResearchSpots
	}
}
