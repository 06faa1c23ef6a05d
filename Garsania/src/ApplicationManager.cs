/*
 * Coordinates the life cycle of measurements for the UI: creating one from a camera-read barcode,
 * selecting, approving, unapproving, deleting, and re-running QC on all of them. Each method works
 * on the shared Index, which the constructor loads once, and on the current Measurement. Changes
 * are persisted through storage services created on the spot from Program.AppSettings. Creation
 * reads a barcode, validates it, may divert to an ImageXplorer Test, builds the array definition
 * through the analysis service, maps the result to a MeasurementResult, assigns a new UID, and
 * saves both the measurement and the index. Approval and unapproval rewrite QC state, save the
 * measurement, sync its index entry and re-render its bitmap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using NLog;
using Garsania.Analysis;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Barcode;
using Garsania.Analysis.Definitions;
using Garsania.Analysis.Qc;
using Garsania.Calibration;
using Garsania.Camera;
using Garsania.Data;
using Garsania.Extensions;
using Garsania.Pylon;
using Garsania.Settings;
using Garsania.Storage;
using Garsania.Ui;

namespace Garsania
{
    public class ApplicationManager
    {
        private readonly NLog.ILogger _logger = LogManager.GetLogger(nameof(ApplicationManager));

        /// <summary>
        /// In-memory list of measurement overviews. Methods change this list and then write it back
        /// with SaveIndex or SynchronizeAndSaveIndex, so the index file matches the list only after
        /// those calls.
        /// </summary>
        public DataIndex Index;
        /// <summary>
        /// The measurement currently in use. It is null until one is created or selected, and after
        /// the last one is deleted. Approve and Unapprove dereference it directly, so it must be
        /// set before they are called.
        /// </summary>
        public MeasurementResult Measurement { get; set; }

        #region ## Construction

        /// <summary>
        /// The index is read from storage only here. Later changes are made to this object and
        /// saved back, never reloaded.
        /// </summary>
        public ApplicationManager()
        {
            // Load index
            Index = new IndexStorageService(Program.AppSettings).LoadIndex();
        }

        #endregion

        #region ## Measurements

        /// <summary>
        /// Returns true only when a new measurement was built, saved and made current. Every
        /// rejection, declined prompt or exception yields false and leaves Measurement as it was.
        /// The three flags let the method call itself after the user confirms a warning, with the
        /// already answered warning switched off so the retry does not ask again.
        /// </summary>
        public async Task<bool> CreateMeasurement(bool calibrationFromSettings,
                                                  bool warnOnDuplicateBarcode = true,
                                                  bool warnOnExpiry = true,
                                                  bool showImageXplorerTestMessageBox = true)
        {
            // Persists the current measurement before a new one replaces it. This save runs again
            // on each retry.
            if (Measurement != null) new MeasurementStorageService(Program.AppSettings).Save(Measurement);

            try
            {
                // Acquire image and barcode
                var barcode = default(string);
                // If no camera is available, the barcode stays null and is passed to validation as
                // is.
                var cameraManager = Program.GetCameraManager();
                if (cameraManager.IsCameraAvailable() == CameraAvailableResult.Available)
                    barcode = new GarsaniaBarcodeReader().ReadBarcode(cameraManager, Program.AppSettings);

                // Validate barcode (is object valid, is version supported, etc.)
                var analysisErrors = warnOnDuplicateBarcode
                                         ? new BarcodeService(new Logger<BarcodeService>())
                                            .ValidateBarcode(barcode, () => Index.Measurements.Any(x => x.Barcode != null && x.Barcode.StartsWith(barcode)), warnOnExpiry: warnOnExpiry)
                                         : new BarcodeService(new Logger<BarcodeService>())
                                            .ValidateBarcode(barcode, warnOnDuplicateCallback: null, warnOnExpiry: warnOnExpiry);

                // The duplicate callback is only supplied when warnOnDuplicateBarcode is set. It
                // counts any indexed barcode that starts with the new one, so reading AB12 matches
                // a stored AB12X as well as AB12. The checks below run in a fixed order, and the
                // first one that returns ends the call.
                if (analysisErrors.Any(x => x == AnalysisError.NoBarcodeDetected))
                {
                    MessageBox.Show("Barcode reading failed, detected Barcode is empty.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (analysisErrors.Any(x => x == AnalysisError.BarcodeTooShort))
                {
                    MessageBox.Show("Invalid barcode (" + barcode + " is too short, requires at least 16 characters).", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // The ImageXplorer Test prompt is skipped when the calibration comes from
                // settings.
                if (!calibrationFromSettings)
                {
                    // Image Xplorer Test check
                    var isBarcodeForCalibration = ValidCalibrationBarcodeService.IsBarcodeForCalibration(barcode);
                    switch (isBarcodeForCalibration)
                    {
                        case ValidCalibrationBarcodeService.ResultTypes.Invalid:
                            break;
                        case ValidCalibrationBarcodeService.ResultTypes.Valid:
                            // Answering Yes opens the calibration dialog instead of measuring and
                            // returns false. Answering No, or having the prompt disabled,
                            // continues as a normal measurement.
                            if (showImageXplorerTestMessageBox && MessageBox.Show("Barcode indicates an ImageXplorer Test Array. Do you want to proceed with an ImageXplorer Test?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                using (var form = new CalibrationForm(Program.AppSettings))
                                {
                                    form.ShowDialog();
                                }
                                return false;
                            }

                            break;
                        // A blocked test barcode is only logged, and the measurement continues.
                        case ValidCalibrationBarcodeService.ResultTypes.Blocked:
                            _logger.Warn("Barcode indicates an ImageXplorer Test Array, but the barcode version is not allowed for an ImageXplorer Test.");
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(isBarcodeForCalibration), isBarcodeForCalibration, "Argument not handled!");
                    }
                }

                // Because this check follows the test prompt, a required test does not stop a test
                // barcode from opening the calibration dialog. The out values are discarded.
                if (CalibrationRequiredService.IsCalibrationRequired(Program.AppSettings, out _, out _) == CalibrationRequiredService.Result.Required)
                {
                    _logger.Warn("Unable to continue measurement, because an ImageXplorer Test is required.");
                    MessageBox.Show("You cannot continue with the measurement, because a mandatory ImageXplorer Test is required. This ensures that ImageXplorer is using the optimal configuration. " + Environment.NewLine + Environment.NewLine + "Please insert an ImageXploer Test ALEX cartridge and start a new measurement to initiate an ImageXplorer Test.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }

                // Handle duplicate barcodes
                if (analysisErrors.Any(x => x == AnalysisError.BarcodeIsDuplicate))
                {
                    if (MessageBox.Show("Barcode already exists! Do you want to proceed with the image acquisition?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return false;

                    // The retry reads the barcode from the camera again and repeats every check
                    // except the duplicate warning and the test prompt. Its result becomes this
                    // call's result.
                    return await CreateMeasurement(calibrationFromSettings, warnOnDuplicateBarcode: false, warnOnExpiry: warnOnExpiry, showImageXplorerTestMessageBox: false);
                }

                if (analysisErrors.Any(x => x == AnalysisError.BarcodeExpired))
                {
                    if (MessageBox.Show("ALEX cartridge is beyond expiry date. Do you want to proceed with the image acquisition?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return false;

                    // The duplicate setting is passed through unchanged, so a retry after the
                    // expiry prompt still asks about duplicates unless an earlier call already
                    // turned that off.
                    return await CreateMeasurement(calibrationFromSettings, warnOnDuplicateBarcode: warnOnDuplicateBarcode, warnOnExpiry: false, showImageXplorerTestMessageBox: false);
                }

                // The calibration string from settings is appended and so becomes part of
                // CalibrationString. The definition lookup below still uses only the first two
                // characters.
                if (calibrationFromSettings)
                    barcode += Program.AppSettings.Calibration;

                // Definition check
                var definitions = new GarsaniaDefinitionsProvider(Program.AppSettings);
                // The exception is caught below, so a null barcode or one shorter than two
                // characters ends in false with a logged error.
                if (string.IsNullOrWhiteSpace(barcode) || barcode.Length < 2)
                    throw new Exception($"Unable to proceed, barcode '{barcode}' is invalid.");

                // The first two barcode characters select the array definition.
                var definition = await definitions.FindDefinition(barcode.Substring(0, 2));

                // Analyze
                var qcServiceFactory = new QcServiceFactory(new Logger<IQcService>(), new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>()));
                var analysisSvc = new AnalysisService(new Logger<AnalysisService>(), definitions, qcServiceFactory);
                var analysisResult = new AnalysisResult
                                     {
                                         CalibrationString = barcode
                                     };

                // Any error recorded while resetting the array definition cancels the measurement
                // before a UID is taken or anything is saved.
                await analysisSvc.ResetArrayDefinition(analysisResult, definition);

                if (analysisResult.Errors.Any())
                    return false;

                // Map to MeasurementResult
                var measurementResult = new AnalysisResultMapper().Map(analysisResult, definition);

                // Set UID
                var uid = Index.Measurements.Any() ? Index.Measurements.Max(x => x.Id) + 1 : 1;
                // The UID is one above the highest indexed Id: Ids 3 and 7 give 8, and an empty
                // index gives 1. A maximum below zero also falls back to 1.
                if (uid < 1)
                    uid = 1;
                measurementResult.UID = uid;

                // Save
                Index.Measurements.Add(IndexStorageService.CreateOverviewFromMeasurement(measurementResult));

                // The overview is added to the in-memory index first, then the measurement is
                // written, then the index that now lists it.
                new MeasurementStorageService(Program.AppSettings).Save(measurementResult);
                new IndexStorageService(Program.AppSettings).SaveIndex(Index);

                // The new measurement becomes current only after both saves have succeeded.
                Measurement = measurementResult;

                return true;
            }
            catch (Exception x)
            {
                // Errors are only logged, with no message box. The full exception goes to the
                // trace level.
                _logger.Error("Error creating measurement: " + x.Message);
                _logger.Trace(x);
                return false;
            }
        }

        /// <summary>
        /// Loads a measurement by Id. When storage returns null, the current measurement is kept
        /// and only a warning is logged.
        /// </summary>
        public void SelectMeasurement(int measurementId)
        {
            var storage = new MeasurementStorageService(Program.AppSettings);
            var measurement = storage.LoadById(measurementId);
            if (measurement == null)
            {
                _logger.Warn($"Unable to load measurement {measurementId}. Your index could be corrupted and contain a non-existing measurement; repairing your index could resolve this.");
                return;
            }

            Measurement = measurement;
        }

        /// <summary>
        /// Approval may ask for confirmation twice: once for a non-OK QC result and once for
        /// doubtful spots. Choosing Back at either prompt returns with nothing changed or saved.
        /// </summary>
        public void ApproveMeasurement()
        {
            // QC not OK && QC not overridden
            if (!(Measurement.QCResult ?? string.Empty).Equals("OK", StringComparison.InvariantCultureIgnoreCase))
            {
                // A null QC result counts as not OK. The comparison ignores case, so ok passes.
                using var window = new IgnoreBackErrorMessageBox("Measurement QC was not OK. Please note that a failed QC will be recorded on the report." + Environment.NewLine + Environment.NewLine + "Do you want to ignore this issue and approve the measurement regardless?");
                window.ShowDialog();

                if (window.Result == IgnoreBackErrorMessageBox.ResultTypes.Back)
                {
                    _logger.Trace("Measurement QC failed, user chose to go back.");
                    return;
                }

                _logger.Warn("Measurement QC failed, but user chose to ignore this issue.");
            }

            // Doubtful spots are those flagged as warnings, excluding guide dots and IgE spots.
            var doubtfulSpots = Measurement.AnalysisDataSet.AnalyticData.Where(x => x.Flag == (int) Data.FeatureFlag.Warning && !x.FeatureName.IsSpotGroup(SpotTypeGroups.GuideDots, SpotTypeGroups.IgeSpots)).ToList();

            if (doubtfulSpots.Any())
            {
                using var window = new IgnoreBackErrorMessageBox("Quality of " + (doubtfulSpots.Count == 1 ? "1 result" : $"{doubtfulSpots.Count} results") + " doubtful. Please double-check the \"orange\" spots." + Environment.NewLine + Environment.NewLine + "Do you want to ignore this issue and approve the measurement regardless?");
                window.ShowDialog();

                if (window.Result == IgnoreBackErrorMessageBox.ResultTypes.Back)
                {
                    _logger.Trace("Measurement contains \"orange\" spots, user chose to go back.");
                    return;
                }

                // Once the user confirms, the doubtful spots are set to Good, so they are saved as
                // green.
                _logger.Warn("Measurement contained \"orange\" spots, but user chose to ignore this issue.");

                // Convert orange spots to green
                foreach (var spot in doubtfulSpots)
                    spot.Flag = (int) Data.FeatureFlag.Good;
            }

            // The QC result is overwritten with Approved, and originalPixels is dropped before
            // saving, so storage receives the approved state.
            Measurement.Approved = true;
            Measurement.QCResult = "Approved";
            Measurement.originalPixels = null;
            Measurement.ApprovalDate = DateTime.Now;

            Measurement.BlankOutModNonSelected();

            new MeasurementStorageService(Program.AppSettings).Save(Measurement);
            // The index entry is synced after the measurement file is saved. The bitmap is
            // rendered last, from the final state.
            new IndexStorageService(Program.AppSettings).SynchronizeAndSaveIndex(Index, Measurement);

            Measurement.RenderBitmap();
        }

        /// <summary>
        /// Clears approval and recomputes QC from scratch. The measurement is mapped to an analysis
        /// result, checked by the QC service chosen from its barcode, and mapped back before
        /// saving.
        /// </summary>
        public void UnapproveMeasurement()
        {
            Measurement.Approved = false;
            Measurement.QCResult = "NA";
            Measurement.AutomaticQcResult = null;
            var qcServiceFactory = new QcServiceFactory(new Logger<IQcService>(), new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>()));
            var qcService = qcServiceFactory.GetQcService(Measurement.Barcode);
            var analysisResult = new AnalysisResultMapper().Map(Measurement);
            qcService.PerformQc(analysisResult);
            new AnalysisResultMapper().Map(analysisResult, Measurement);

            new MeasurementStorageService(Program.AppSettings).Save(Measurement);
            new IndexStorageService(Program.AppSettings).SynchronizeAndSaveIndex(Index, Measurement);

            Measurement.RenderBitmap();
        }

        /// <summary>
        /// Does nothing when there is no current measurement. The index is filtered and saved
        /// before the stored data is deleted. Then the first remaining measurement, if any, becomes
        /// current; if that load returns null, Measurement stays null.
        /// </summary>
        public void DeleteMeasurement()
        {
            // Measurements
            if (Measurement != null)
            {
                var storage = new MeasurementStorageService(Program.AppSettings);
                var indexStorage = new IndexStorageService(Program.AppSettings);

                // Update index: Delete in memory, save in index file
                Index.Measurements = Index.Measurements.Where(x => x.Id != Measurement.UID).ToList();
                indexStorage.SaveIndex(Index);

                // Delete images
                storage.DeleteById(Measurement.UID);

                Measurement = null;

                // Load first measurement if there are any
                if (Index.HasMeasurements)
                    Measurement = storage.LoadById(Index.Measurements.First().Id);
            }
        }

        /// <summary>
        /// Runs synchronously and reports progress through w. It blocks on each asynchronous
        /// CreateMeasurement and stops at the first failure, leaving measurements already created
        /// saved. Each of the five passes owns 20 points of progress: with progress 50 on the third
        /// pass (i = 2), it reports round(40 + 10) = 50.
        /// </summary>
        public void CreateAndAnalyze5Measurements(BackgroundWorker w)
        {
            var analysisService = new AnalyzeService();
            var storage = new MeasurementStorageService(Program.AppSettings);
            var indexStorage = new IndexStorageService(Program.AppSettings);

            for (var i = 0; i < 5; i++)
            {
                // The loop index is copied so the progress callback uses this pass's value.
                var iClosure = i;
                // Waits for the new measurement, so Analyze runs on the one just created.
                if (!CreateMeasurement(calibrationFromSettings: true,
                                  warnOnDuplicateBarcode: false,
                                  warnOnExpiry: true,
                                  showImageXplorerTestMessageBox: false).GetAwaiter().GetResult())
                    return;
                analysisService.Analyze(Measurement, Program.AppSettings, progress =>
                                                                           {
                                                                               w.ReportProgress((int) Math.Round(iClosure * 20 + progress / 5D));
                                                                           });
                // The analyzed measurement is saved and then synced into the index before the next
                // pass.
                storage.Save(Measurement);
                indexStorage.SynchronizeAndSaveIndex(Index, Measurement);
            }
        }

        /// <summary>
        /// Resets approval on every indexed measurement and recomputes normalization and QC for
        /// each. When requested, it uses the IgE calibrators parsed from settings instead of each
        /// measurement's own.
        /// </summary>
        public void UnapproveAllReCalibrate(bool useCalibrationFromSettings)
        {
            var storage = new MeasurementStorageService(Program.AppSettings);
            var indexStorage = new IndexStorageService(Program.AppSettings);
            var qcServiceFactory = new QcServiceFactory(new Logger<IQcService>(), new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>()));

            // Saving first puts the current measurement's in-memory changes on disk, because the
            // loop reloads every measurement from storage and the current one is replaced at the
            // end.
            storage.Save(Measurement);

            IList<AnalysisError> igeErrors = null;
            foreach (var info in Index.Measurements)
            {
                var measurement = storage.LoadById(info.Id);
                if (measurement == null)
                {
                    // Measurements that are listed in the index but missing from storage are
                    // skipped.
                    continue;
                }

                measurement.selected = false;
                measurement.Approved = false;
                measurement.QCResult = "NA";
                measurement.AutomaticQcResult = null;

                var igeCalibrators = measurement.IgECalibrators;
                if (useCalibrationFromSettings)
                {
                    // The settings calibration is parsed again for every measurement. On a parse
                    // error the method returns at once, so measurements already processed stay
                    // saved and Measurement is not reloaded.
                    igeCalibrators = AnalysisService.ParseIgeCalibrators(Program.AppSettings.Calibration, out igeErrors, new Logger<AnalysisService>());
                    if (igeErrors.Any())
                    {
                        _logger.Warn("Unable to parse calibration from settings: " + string.Join(", ", igeErrors) + ".");
                        return;
                    }

                    measurement.IgECalibrators = igeCalibrators;
                }

                var analysisResult = new AnalysisResultMapper().Map(measurement);
                // Normalization uses the chosen calibrators. QC is then chosen by the analysis
                // result's calibration string.
                analysisResult.NormalizeData(new Logger<AnalysisService>(), igeCalibrators);
                qcServiceFactory.GetQcService(analysisResult.CalibrationString).PerformQc(analysisResult);
                new AnalysisResultMapper().Map(analysisResult, measurement);

                storage.Save(measurement);

                info.Status = 1;
                // The index is synced and saved after each measurement, so stopping partway leaves
                // it covering the measurements already processed.
                indexStorage.SynchronizeAndSaveIndex(Index, measurement);
            }

            // Reload Measurement
            if (Index.HasMeasurements)
                Measurement = storage.LoadById(Index.Measurements.First().Id);
        }

        #endregion
    }
}
