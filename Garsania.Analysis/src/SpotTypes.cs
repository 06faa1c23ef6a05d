/*
 * Spot kinds with explicit numbers; no member takes 12–19, and Normal is the default.
 */
namespace Garsania.Analysis
{
	public enum SpotTypes
	{
		Normal = 0,

		IgeStd1 = 1,

		IgeStd2 = 2,

		IgeStd3 = 3,

		IgeStd4 = 4,

		IgeStd5 = 5,

		TotalIge1 = 6,

		TotalIge2 = 7,

		Gd1 = 8,

		Gd2 = 9,

		Gd3 = 10,

		Gd4 = 11,

		ResearchUseOnly = 20,

		Qd = 21,

		TotalIge = 22
	}
}
