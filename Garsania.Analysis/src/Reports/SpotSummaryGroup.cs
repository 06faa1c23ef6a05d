/*
 * Summary categories with explicit numbers, so the stored values stay stable when members are
 * added. Value 21 and values 34–39 are marked reserved and have no member. The categories from 40
 * onward continue after that gap, and no member takes 0, which is the enum's default.
 */
namespace Garsania.Analysis.Reports
{
	public enum SpotSummaryGroup
	{
		GrassPollen = 1,
		TreePollen = 2,
		WeedPollen = 3,
		Pets = 4,
		Animals = 5,
		HouseDustMites = 6,
		Fruits = 7,
		VegetablesMushrooms = 8,
		NutsSeeds = 9,
		Pulse = 10,
		Grain = 11,
		Spices = 12,
		Milk = 13,
		Egg = 14,
		FishSeafood = 15,
		Meat = 16,
		BeeWasp = 17,
		Cockroach = 18,
		Latex = 19,
		FungalSporesYeast = 20,
		/*
		 * Reserved 21
		 */
		Pr10 = 22,
		Ltps = 23,
		StorageProteins = 24,
		Lipocalins = 25,
		Profilin = 26,
		Parvalbumin = 27,
		SerumAlbumin = 28,
		Polcalcin = 29,
		CcdCrossReactive = 30,
		Tropomyosin = 31,
		Npc2 = 32,
		Olee1 = 33,
		/*
		 * Reserved 34-39
		 */
		FicusHops = 40,
		Ccd = 41,
		ArgininKinase = 42,
		Uteroglobin = 43,
		AntBeeWasp = 44,
		Parasite = 45,
		Vegetables = 46,
		Ficus = 47
	}
}
