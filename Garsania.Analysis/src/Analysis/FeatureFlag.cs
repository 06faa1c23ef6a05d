namespace Garsania.Analysis.Analysis
{
	/// <summary>
	/// Zero is NotSet, so a freshly created flag carries no judgement until one is assigned.
	/// </summary>
	public enum FeatureFlag
	{
		NotSet = 0,

		/// <summary>
		///     Bad, to be sorted out by LIS. (also QC failed if at least 1 bad)
		/// </summary>
		Bad = 1,

		/// <summary>
		///     Absent/negative, so Total IgE under LOQ or below threshold sIgE and not cocktail (IgE cocktails are
		///     always flagged, except if QC failed). The value will be 0.
		/// </summary>
		Absent = 2,

		/// <summary>
		///     Present/positive, so above threshold sIgE or part of a cocktail (IgE cocktails are
		///     always flagged, except if QC failed).
		/// </summary>
		Present = 3,

		/// <summary>
		///     Good, set in LIS by operator, e.g. to indicate positive compound allergen.
		/// </summary>
		Good = 4,

		/// <summary>
		///     Everything's OK, but further testing is recommended. The value was mostly too high or low.
		/// </summary>
		Warning = 5
	}
}
