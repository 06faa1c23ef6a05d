/*
 * Each test measures the frame afresh, drives one job of the main window, and checks the outcome
 * by loading it back from disk: the .madx through MeasurementStorageService and the index through
 * IndexStorageService. Create saves the file and syncs the index itself only when analysis is
 * requested. Otherwise the tests rely on the save inside CreateMeasurement, which is the file that
 * the delete and repair tests find.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garsania.Data;
using Garsania.Extensions;
using Garsania.Import;
using Garsania.Settings;
using Garsania.Storage;
using Newtonsoft.Json;
using Xunit;

namespace Garsania.Tests
{
    /// <summary>
    /// The measurement jobs of the main window, through ApplicationManager and the services as
    /// MainDialog joins them, with the in-memory camera and a data folder of their own. The data
    /// is chosen so that no MessageBox or IgnoreBackErrorMessageBox opens.
    /// </summary>
    [Collection("Program")]
    public class MeasurementTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps every run's files apart.
        /// </summary>
        private readonly string _dataDirectory = Path.Combine(Path.GetTempPath(), "garsania-measurement-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit makes a new instance per test, so each test starts with a new folder and newly
        /// loaded Program.AppSettings.
        /// </summary>
        public MeasurementTests()
        {
            Directory.CreateDirectory(_dataDirectory);
            var settingsFile = Path.Combine(_dataDirectory, "settings.json");
            File.WriteAllText(settingsFile, JsonConvert.SerializeObject(new { data_directory = _dataDirectory, use_hardcoded_camera_manager = true }));
            Program.AppSettings = new AppSettingsService(settingsFile).LoadSettings();
            Program.AppSettings.LastAutoCalibrationUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Removes the folder along with every file and the index in it.
        /// </summary>
        public void Dispose() => Directory.Delete(_dataDirectory, true);

        /// <summary>
        /// A new service on each access, built over the current Program.AppSettings, so it follows
        /// changes a test makes to them.
        /// </summary>
        private MeasurementStorageService Storage => new MeasurementStorageService(Program.AppSettings);

        /// <summary>
        /// btnAnalyze_Click: CreateMeasurement, then (when analysed) what AnalyzeBackgroundWorker and
        /// its completion do.
        /// </summary>
        private ApplicationManager Create(bool analyse)
        {
            var manager = FrameMeasurement.Measure(analyse);
            if (analyse)
            {
                // Saves first and then syncs the index to the saved measurement, in the order the
                // worker's completion uses.
                Storage.Save(manager.Measurement);
                new IndexStorageService(Program.AppSettings).SynchronizeAndSaveIndex(manager.Index, manager.Measurement);
            }
            return manager;
        }

        [Fact]
        public void CreateAndAnalyze_GivesQcOkAndASavedMadx()
        {
            var manager = Create(true);

            // QC is read from the saved file, not from the in-memory object.
            Assert.Equal("OK", Storage.LoadById(manager.Measurement.UID).QCResult);
            Assert.Equal("OK", new IndexStorageService(Program.AppSettings).LoadIndex().Measurements.Single().Qc);
        }

        [Fact]
        public void ImageCheck_AnalysesEachOfItsFiveMeasurements()
        {
            // btnCheckImageXplorer_Click: ImageQcBackgroundWorker runs this on a reporting worker.
            Program.GetCameraManager(true);
            var manager = new ApplicationManager();

            // The worker is only passed so the method can report progress. It is never started, so
            // the five measurements run on this thread.
            manager.CreateAndAnalyze5Measurements(new BackgroundWorker { WorkerReportsProgress = true });

            var index = new IndexStorageService(Program.AppSettings).LoadIndex().Measurements;
            // In an empty folder the new measurements are numbered 1 to 5.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, index.Select(x => x.Id).OrderBy(x => x));
            Assert.All(index, x => Assert.Equal("OK", Storage.LoadById(x.Id).QCResult));
        }

        [Fact]
        public void Approve_SetsTheApprovalAndKeepsAControlSpotsWarning()
        {
            // QC OK and the only orange spot a guide dot: neither prompt is shown.
            var manager = Create(true);
            // After analysis, GD1 is flagged as a warning.
            manager.Measurement.AnalysisDataSet.AnalyticData.First(x => x.FeatureName == "GD1").Flag = (int)FeatureFlag.Warning;

            manager.ApproveMeasurement();

            var saved = Storage.LoadById(manager.Measurement.UID);
            Assert.True(saved.Approved);
            Assert.Equal("Approved", saved.QCResult);
            // The warning flag survives approval.
            Assert.Equal((int)FeatureFlag.Warning, saved.AnalysisDataSet.AnalyticData.First(x => x.FeatureName == "GD1").Flag);
            // Index status 2 after approval, compared with 1 after unapproval in the next test.
            Assert.Equal(2, new IndexStorageService(Program.AppSettings).LoadIndex().Measurements.Single().Status);
        }

        [Fact]
        public void Unapprove_RecomputesQc()
        {
            // Stored as approved, with the original pixels that QC's background check reads
            // (ApproveMeasurement itself drops them).
            var manager = Create(true);
            // The approval is set on the in-memory object and synced into the index, without
            // saving the .madx.
            manager.Measurement.Approved = true;
            manager.Measurement.QCResult = "Approved";
            new IndexStorageService(Program.AppSettings).SynchronizeAndSaveIndex(manager.Index, manager.Measurement);

            manager.UnapproveMeasurement();

            var saved = Storage.LoadById(manager.Measurement.UID);
            Assert.False(saved.Approved);
            // QC is computed again and comes back OK.
            Assert.Equal("OK", saved.QCResult);
            Assert.Equal(1, new IndexStorageService(Program.AppSettings).LoadIndex().Measurements.Single().Status);
        }

        [Fact]
        public void Delete_RemovesFileAndIndexEntry()
        {
            var manager = Create(false);
            var id = manager.Measurement.UID;

            manager.DeleteMeasurement();

            // LoadById gives null once the file is gone.
            Assert.Null(Storage.LoadById(id));
            Assert.Empty(new IndexStorageService(Program.AppSettings).LoadIndex().Measurements);
        }

        [Fact]
        public void BadKey_FlagsTheSelectedSpotAndIsSaved()
        {
            var manager = Create(false);
            var spot = manager.Measurement.AnalysisDataSet.AnalyticData.First(x => x.FeatureName == "Phl p 1");
            spot.Selected = true;

            // Form_KeyDown: HandleKey on key down, then save when it reports a change.
            Assert.True(manager.Measurement.HandleKey(null, new KeyEventArgs(Keys.B), false));
            // HandleKey changes only the in-memory object, so the caller saves.
            Storage.Save(manager.Measurement);

            Assert.Equal((int)FeatureFlag.Bad, Storage.LoadById(manager.Measurement.UID).AnalysisDataSet.AnalyticData.First(x => x.FeatureName == "Phl p 1").Flag);
        }

        [Fact]
        public void ImportCsv_FillsOnlyEmptyFields()
        {
            var manager = Create(false);
            // Saved with a sample code, so the rule that fills only empty fields shows on this
            // field.
            manager.Measurement.SampleCode = "KEEP";
            Storage.Save(manager.Measurement);
            // The CSV uses the current culture's list separator, e.g. ";" under German settings.
            var separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            Directory.CreateDirectory(Program.AppSettings.ImportDirectoryPath);
            // A header row and one row for the frame's barcode 02SMP001.
            File.WriteAllLines(Path.Combine(Program.AppSettings.ImportDirectoryPath, "lab.csv"), new[]
            {
                string.Join(separator, "Barcode", "SampleId", "PatientName"),
                string.Join(separator, "02SMP001", "S-1", "Jane Doe"),
            });

            // Holds the last measurement the import reports as updated.
            MeasurementResult updated = null;
            new BarcodeInfoImportService(Program.AppSettings).ImportAllAndUpdateMeasurements(manager.Index.Measurements, x => updated = x);

            var saved = Storage.LoadById(manager.Measurement.UID);
            Assert.Equal("Jane Doe", saved.PatientName);
            // Kept, although the CSV row has a different sample id.
            Assert.Equal("KEEP", saved.SampleCode);
            Assert.Equal(manager.Measurement.UID, updated.UID);

            // An empty import folder (Import Settings with the box cleared) imports nothing.
            Program.AppSettings.ImportDirectoryPath = "";
            // The callback fails the test if the import updates anything.
            new BarcodeInfoImportService(Program.AppSettings).ImportAllAndUpdateMeasurements(manager.Index.Measurements, x => Assert.True(false));
        }

        [Fact]
        public void RepairIndex_FindsAMadxMissingFromTheIndex()
        {
            var manager = Create(false);
            // The index is emptied and saved, while the .madx stays in the folder.
            manager.Index.Measurements.Clear();
            new IndexStorageService(Program.AppSettings).SaveIndex(manager.Index);

            // Rebuilds the index from the .madx files found in the data folder.
            var repaired = new IndexStorageService(Program.AppSettings).GetRepairedIndex();

            Assert.Equal(manager.Measurement.UID, repaired.Measurements.Single().Id);
        }

        [Fact]
        public void EmptyIndexFile_IsRepairedAtStart()
        {
            var manager = Create(false);
            // An empty index.json. A new ApplicationManager rebuilds the index from the .madx when
            // it loads.
            File.WriteAllText(Path.Combine(Program.AppSettings.DbDirectoryPath, "index.json"), "");

            Assert.Equal(manager.Measurement.UID, new ApplicationManager().Index.Measurements.Single().Id);
        }
    }
}
