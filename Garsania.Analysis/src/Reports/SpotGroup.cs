/*
 * Top-level allergen source categories, numbered implicitly from zero in declared order.
 */
namespace Garsania.Analysis.Reports
{
	public enum SpotGroup
	{
		Pollen,

		Mites,

		Microorganisms,

		PlantBasedFood,

		AnimalDerivedFood,

		InsectsVenoms,

		EpithelialTissuesAnimals,

		Others
	}
}
