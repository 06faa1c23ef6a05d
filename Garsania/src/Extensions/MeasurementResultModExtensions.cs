/*
 * Restricts a measurement's results to the features named in chosen MOD panels, and can strip
 * everything else out. DoModSelection marks which rows are shown, using feature lists loaded from
 * the definitions storage. BlankOutModNonSelected first zeroes the image pixels that the
 * quantification mask does not class as background. It then uses the ShowResult flags to delete
 * hidden rows.
 */
using System.Linq;
using Garsania.Analysis;
using Garsania.Data;
using Garsania.Settings;
using Garsania.Storage;

namespace Garsania.Extensions
{
    public static class MeasurementResultModExtensions
    {
        public static void DoModSelection(this MeasurementResult measurement, IAppSettings appSettings,
            string[] modPanels)
        {
            // Selection starts from scratch on each call because every row is shown again, so an
            // empty panel list means no filtering.
            measurement.MODPanelsSelection = "";
            foreach (var row in measurement.AnalysisDataSet.AnalyticData.ToList())
            {
                row.ShowResult = true;
            }

            if (modPanels.Length == 0) return;

            var definitionsService = new DefinitionsStorageService(appSettings);
            var modDefinitions = definitionsService.LoadModFiles();

            var featureNames = new System.Collections.Generic.List<string>();
            foreach (var modPanel in modPanels)
            {
                // Names are joined with no separator; for example, panels A and B give
                // "A.modB.mod".
                measurement.MODPanelsSelection += modPanel + ".mod";

                featureNames.AddRange(modDefinitions[modPanel]);
            }

            foreach (var row in measurement.AnalysisDataSet.AnalyticData.ToList())
            {
                row.ShowResult = featureNames.Contains(row.FeatureName);
            }
        }

        public static void BlankOutModNonSelected(this MeasurementResult measurement)
        {
            // Make a mask
            var spotAnalysis = new AnalysisResultMapper().Map(measurement);
            var mask = new Analysis.Analysis.QuantMask(spotAnalysis, measurement.DrawScalingFactor,
                measurement.imageSize.Width, measurement.imageSize.Height, true);

            // Loop through the pixels and black out features that are not selected
            for (var j = 0; j < measurement.imageSize.Width; j++)
            {
                for (var i = 0; i < measurement.imageSize.Height; i++)
                {
                    if (!mask.IsBgPixel(j, i))
                    {
                        measurement.Pixels[i * measurement.imageSize.Width + j] = 0;
                    }
                }
            }

            // ToList takes a snapshot, so deleting rows does not disturb the enumeration.
            foreach (var row in measurement.AnalysisDataSet.AnalyticData.ToList())
            {
                if (row.ShowResult) continue;

                // This is the magic for future extended features Ids
                if (row.ID <= 10 && measurement.IsAlexVersion1)
                {
                    continue;
                }

                row.Delete();
            }
        }
    }
}
