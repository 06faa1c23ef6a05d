/*
 * Finer allergen source categories numbered implicitly from zero, so inserting or reordering a
 * member shifts the numeric value of every later member.
 */
namespace Garsania.Analysis.Reports
{
	public enum SpotSubgroup
	{
		GrassPollen,
		TreePollen,
		WeedPollen,
		HouseMites,
		DustMites,
		Yeast,
		FungalSpores,
		Pulse,
		Grain,
		Spices,
		Fruits,
		VegetablesMushrooms,
		Vegetables,
		Nuts,
		Seeds,
		Milk,
		Egg,
		FishSeafood,
		Meat,
		Ants,
		Bee,
		Wasp,
		Cockroach,
		Pets,
		Animals,
		Latex,
		FicusHops,
		Ficus,
		Ccd,
		Parasites,
		Others
	}
}
