/*
 * Describes one spot of a definition: its position and size, fixed at construction, plus optional
 * text fields that ParseDefinitionXml fills from matching XML elements and leaves null when an
 * element is absent.
 */
namespace Garsania.Analysis.Definitions
{
    public class DefinitionSpot : IFeatureName
    {
        public DefinitionSpot(string featureName, int x, int y, int size)
        {
            FeatureName = featureName;
            X = x;
            Y = y;
            Size = size;
        }

        /// <summary>
        /// Unlike X, Y and Size, the feature name stays settable; Definition.FindSpot matches
        /// against it ignoring case.
        /// </summary>
        public string FeatureName { get; set; }

        public int X { get; }

        public int Y { get; }

        public int Size { get; }

        public string? Id { get; set; }

        public string? CommonName { get; set; }

        public string? LatinName { get; set; }

        public string? LatinCode { get; set; }

        public string? AllergomeCode { get; set; }

        public string? Tissue { get; set; }

        public string? TissueDetail { get; set; }

        public string? Exposure { get; set; }

        public string? Type { get; set; }

        public string? BiochemicalName { get; set; }

        public string? CommonCode { get; set; }

        public string? Info { get; set; }

        public string? Link { get; set; }
    }
}
