namespace Garsania
{
    public static class Constants
    {
        /// <summary>
        /// Feature IDs of the research-use-only spots, matched against
        /// AnalysisDataSet.AnalyticDataRow.DuplicateFeatureId. None is known: research spots are
        /// recognised by their feature name (suffix "_ruo", SpotTypeGroups.ResearchSpots).
        /// </summary>
        public static readonly int[] ResearchSpots = new int[0];
    }
}
