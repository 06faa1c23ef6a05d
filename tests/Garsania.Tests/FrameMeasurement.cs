using Xunit;

namespace Garsania.Tests
{
    /// <summary>
    /// The set-up the measuring tests share: the in-memory camera's "02" frame measured as the
    /// Analyze button does, with the settings the caller loaded into Program.AppSettings.
    /// </summary>
    internal static class FrameMeasurement
    {
        /// <summary>
        /// A new camera and CreateMeasurement (barcode, definition, mapping, save), then, when
        /// analyse is set, what AnalyzeBackgroundWorker runs. The manager holds the measurement and
        /// the index.
        /// </summary>
        internal static ApplicationManager Measure(bool analyse = true, bool warnOnDuplicateBarcode = true)
        {
            Program.GetCameraManager(true);
            var manager = new ApplicationManager();
            Assert.True(manager.CreateMeasurement(false, warnOnDuplicateBarcode).GetAwaiter().GetResult());
            if (analyse)
            {
                new AnalyzeService().Analyze(manager.Measurement, Program.AppSettings, _ => { });
            }
            return manager;
        }
    }
}
