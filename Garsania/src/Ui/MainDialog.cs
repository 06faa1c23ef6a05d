using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NLog;
using NLog.Targets;
using Garsania.Data;
using Garsania.Export;
using Garsania.Import;
using Garsania.Pylon;
using Garsania.Reporting;
using Garsania.Storage;
using Garsania.Calibration;
using Garsania.Extensions;
using Garsania.Analysis;

namespace Garsania.Ui
{
    /// <summary>
    /// Main application form
    /// </summary>
    public partial class MainDialog : Form
    {
        private readonly ApplicationManager _appManager;
        private readonly ILogger _logger = LogManager.GetLogger("MainDialog");
        private DisplayInfo _info;
        private readonly ExportBackgroundWorker _exportBackgroundWorker;
        private readonly AnalyzeBackgroundWorker _analyzeBackgroundWorker;
        private readonly ImageQcBackgroundWorker _imagexQcBackgroundWorker;
        private readonly IndexStorageService _indexStorage;
        private readonly MeasurementStorageService _measurementStorage;
        private readonly ReportStorageService _reportStorage;
        private readonly Translations.TranslationStorage _translationStorage;
        private IDictionary<string, string> _translations;
        private static bool _calibrationWarningAlreadyDisplayed;

        /// <summary>
        /// Create new main form
        /// </summary>
        public MainDialog()
        {
            Program.PerformanceTracer.Trace("Initializing services ...");
            _indexStorage = new IndexStorageService(Program.AppSettings);
            _measurementStorage = new MeasurementStorageService(Program.AppSettings);
            _reportStorage = new ReportStorageService(Program.AppSettings);
            _translationStorage = new Translations.TranslationStorage(Program.AppSettings);

            Program.PerformanceTracer.Trace("Running 'InitializeComponent' ...");
            InitializeComponent();

            try
            {
                Program.PerformanceTracer.Trace("Initializing application manager ...");
                // An exception here is only logged and the form still opens. _appManager is then
                // null.
                _appManager = new ApplicationManager();

                // set up palette
                rangeBarPalette.RangeMinimum = 0;
                // This widens the selected palette range to the full 0–256 scale. The designer
                // sets 0–10. This line sits inside the try, so it is skipped when creating the
                // ApplicationManager throws.
                rangeBarPalette.RangeMaximum = 256;
            }
            catch (Exception ex)
            {
                _logger.Error("Error during initialization: " + ex.Message);
            }

            Program.PerformanceTracer.Trace("Setting up background workers ...");
            _exportBackgroundWorker = new ExportBackgroundWorker();

            _exportBackgroundWorker.RunWorkerCompleted += (o, args) =>
            {
                EnableControls(true);
                progressBarAnalysis.Value = 0;
                if (args.Error != null)
                {
                    _logger.Error(args.Error, "Export failed: " + args.Error.Message);
                    return;
                }

                _logger.Info($"{args.Result} measurement(s) exported to '{Program.AppSettings.ExportDirectoryPath}'.");
                if (MessageBox.Show($"{args.Result} measurement(s) exported to the directory {Program.AppSettings.ExportDirectoryPath}.{Environment.NewLine}{Environment.NewLine}Do you want to open this directory?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    try
                    {
                        OpenWithSystem(Program.AppSettings.ExportDirectoryPath);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "Unable to open export directory.");
                    }
                }
            };

            _exportBackgroundWorker.ProgressChanged += (o, args) =>
            {
                progressBarAnalysis.Value = args.ProgressPercentage;
            };

            _analyzeBackgroundWorker = new AnalyzeBackgroundWorker();

            _analyzeBackgroundWorker.RunWorkerCompleted += (o, args) =>
            {
                if (args.Error != null)
                {
                    _logger.Error(args.Error, "Analysis failed: " + args.Error.Message);
                    AnalysisComplete();
                    return;
                }

                // measurement needs to be saved again. otherwise the extracted values will be empty
                _measurementStorage.Save(_appManager.Measurement);
                // The measurement is saved first and then copied into the index, so the overview
                // grids show the values just extracted.
                _indexStorage.SynchronizeAndSaveIndex(_appManager.Index, _appManager.Measurement);
                AnalysisComplete();
            };

            _analyzeBackgroundWorker.ProgressChanged += (o, args) =>
            {
                progressBarAnalysis.Value = args.ProgressPercentage;
            };

            _imagexQcBackgroundWorker = new ImageQcBackgroundWorker();

            _imagexQcBackgroundWorker.RunWorkerCompleted += (o, args) =>
            {
                AnalysisComplete();
            };

            _imagexQcBackgroundWorker.ProgressChanged += (o, args) =>
            {
                progressBarAnalysis.Value = args.ProgressPercentage;
            };

            // make grids flicker-free
            Program.PerformanceTracer.Trace("Setting up grid buffering ...");
            // DoubleBuffered is a protected property of DataGridView, so it can only be set by
            // reflection with NonPublic binding. If the property is not found, the grid simply
            // stays unbuffered.
            var propertyInfo = analyticDataDataGridView.GetType().GetProperty("DoubleBuffered",
                BindingFlags.Instance | BindingFlags.NonPublic);
            if (propertyInfo == null)
            {
                _logger.Trace("Unable to set grid to 'double buffered', because the property cannot be found.");
            }
            else
            {
                propertyInfo.SetValue(analyticDataDataGridView, true, null);
            }

            // update log from time to time
            UpdateLog();
        }
        /// <summary>
        /// Perform initialization after GUI has been displayed.
        /// </summary>
        /// <param name="sender">Send of the event</param>
        /// <param name="e">Event object reference</param>
        private void MainDialog_Load(object sender, EventArgs e)
        {
            Program.PerformanceTracer.Trace("Applying settings to GUI ...");
            // This forces the option off and hidden whatever the designer state is. Ctrl+V shows
            // it, and Ctrl+0 only acts while it is checked.
            chkCalibrationFromSettings.Checked = false;
            chkCalibrationFromSettings.Available = false;
            chkExportCsv.Checked = Program.AppSettings.ExportIncludeCsv;
            chkExportXlsx.Checked = Program.AppSettings.ExportIncludeXlsx;
            chkExportPdf.Checked = Program.AppSettings.ExportIncludePdf;
            chkExportTiff.Checked = Program.AppSettings.ExportIncludeTiff;
            chkExportImage.Checked = Program.AppSettings.ExportIncludeImage;
            chkExportAstm.Checked = Program.AppSettings.ExportIncludeAstm;
            chkExportDiagnosisPack.Checked = Program.AppSettings.ExportIncludeDiagnosisPack;
            // Analyze is enabled only once a camera tick finds the camera online. Approve is
            // enabled when an unapproved measurement is selected.
            btnApprove.Enabled = btnAnalyze.Enabled = false;

            Program.PerformanceTracer.Trace("Updating overview grids for the first time ...");
            UpdateOverviewGrids();

            Program.PerformanceTracer.Trace("Updating report display for the first time ...");
            _info = new DisplayInfo();

            UpdateReportDropdown();
            UpdateReport();
            UpdateGuiVisibility();

            Program.PerformanceTracer.Trace("Starting camera timer ...");
            // This overrides the designer interval of 5000 ms. Until the first tick after 3 s, the
            // status bar shows the designer's red default.
            timerCamera.Interval = 3000;
            timerCamera.Start();

            Program.PerformanceTracer.Trace("Starting import timer ...");
            // The designer sets this timer to fire every 10 seconds.
            TimerImport.Start();

            _logger.Info("Garsania started by operator: " + Environment.UserName);
            Text = "GARSANIA Analysis Software v" + Application.ProductVersion;

            Program.PerformanceTracer.Trace("Startup completed.");
        }
        /// <summary>
        /// Check if calibration is required and display a warning if yes.
        /// </summary>
        private void DisplayCalibrationWarning()
        {
            var result = CalibrationRequiredService.IsCalibrationRequired(Program.AppSettings, out var days, out var daysLeft);
            // A null day count means no test has ever been recorded.
            if (result == CalibrationRequiredService.Result.Required && days == null) // no test ever
            {
                MessageBox.Show("You have not completed an ImageXplorer Test yet. This is required to ensure that ImageXplorer is using the optimal configuration." +
                    $"{Environment.NewLine}{Environment.NewLine}" +
                    $"You can continue to use Garsania, but you will not be able to do any new measurements until you complete an ImageXplorer Test.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (result == CalibrationRequiredService.Result.Required) // normal test overdue
            {
                MessageBox.Show(
                    $"You have not completed an ImageXplorer Test in the last {days} days. This is required to ensure that ImageXplorer is using the optimal configuration.{Environment.NewLine}{Environment.NewLine}" +
                    $"You can continue to use Garsania, but you will not be able to do any new measurements until you complete an ImageXplorer Test.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (result == CalibrationRequiredService.Result.RequiredSoon)
            {
                MessageBox.Show(
                    $"Your last ImageXplorer Test has been {days} days ago. Regular ImageXplorer Tests are required to ensure that ImageXplorer is using the optimal configuration." +
                    $"{Environment.NewLine}{Environment.NewLine}" +
                    $"You can continue to use Garsania, but note that you only have " + (daysLeft == 1 ? "1 day" : $"{daysLeft} days") +
                    $" left until a mandatory ImageXplorer Test will be required.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Update the details grid
        /// </summary>
        private void UpdateDetailsGrid()
        {
            UpdateDetailsGrid(_appManager.Measurement);
        }
        /// <summary>
        /// Update the details grid
        /// </summary>
        /// <param name="measurement">Measurement to update</param>
        private void UpdateDetailsGrid(MeasurementResult measurement)
        {
            // this operation is quite intensive so only do it if absolutely necessary.
            if (!analyticDataDataGridView.Visible)
            {
                return;
            }
            analyticDataDataGridView.AutoGenerateColumns = false;

            // get the list of analytes
            var analytes = measurement == null ? new List<AnalysisDataSet.AnalyticDataRow>() : measurement.AnalysisDataSet.AnalyticData.ToList();

            // only display positive reactions
            analytes = analytes.Where(x => (!x.IsAnalyticalValueNull()) && x.AnalyticalValue).ToList();

            // apply filter settings
            if (!Program.AppSettings.DisplayAllResults) // only > 0.3
            {
                // The 0.3 cut-off is inclusive and matches the lowest colour band in the
                // CalibratedValue cell formatting.
                analytes = analytes.Where(x => x.CalibratedValue >= 0.3).ToList();
            }

            if (!Program.AppSettings.DisplayResearchSpots) // hide research spots
            {
                analytes = analytes.Where(x => !x.FeatureName.IsSpotGroup(SpotTypeGroups.ResearchSpots)).ToList();
            }

            // apply translations
            var currentTemplate = _reportStorage.GetCurrentTemplate();
            // Translations are reloaded on every refresh from the current report template's
            // language and kept in the field that Translate and the cell formatting read. With no
            // template, an empty dictionary makes every lookup return its input.
            _translations = currentTemplate != null ? _translationStorage.LoadTranslations(currentTemplate.Language) : new Dictionary<string, string>();
            var displayedAnalytes = new List<AnalysisDataSet.AnalyticDataRow>();
            foreach (var analyte in analytes)
            {
                if (measurement != null)
                {
                    // NewAnalyticDataRow creates a row with the table's schema but does not add it
                    // to the table. The translated copies therefore stay out of the measurement's
                    // own data.
                    var displayAnalyte = measurement.AnalysisDataSet.AnalyticData.NewAnalyticDataRow();

                    // These columns are translated again in CellFormatting. A translated text that
                    // is not itself a key passes through that second lookup unchanged.
                    displayAnalyte.FeatureName = Translate(analyte.FeatureName);
                    displayAnalyte.CommonName = Translate(analyte.CommonName);
                    displayAnalyte.Tissue = Translate(analyte.Tissue);
                    displayAnalyte.Exposure = Translate(analyte.Exposure);
                    displayAnalyte.BiochemicalName = Translate(analyte.BiochemicalName);

                    // Only the codes E and M are given a translated type label. Any other code
                    // leaves Type unset on the copy.
                    if (analyte.Type != null && analyte.Type.Equals("E", StringComparison.OrdinalIgnoreCase))
                    {
                        displayAnalyte.Type = Translate("Allergen_Type_E");
                    }
                    else if (analyte.Type != null && analyte.Type.Equals("M", StringComparison.OrdinalIgnoreCase))
                    {
                        displayAnalyte.Type = Translate("Allergen_Type_M");
                    }

                    displayAnalyte.TissueDetail = analyte.TissueDetail;
                    displayAnalyte.AllergomeCode = analyte.AllergomeCode;
                    displayAnalyte.CalibratedValue = analyte.CalibratedValue;
                    displayAnalyte.LatinCode = analyte.LatinCode;
                    displayAnalyte.LatinName = analyte.LatinName;
                    displayAnalyte.Value = analyte.Value;
                    displayAnalyte.CommonCode = analyte.CommonCode;
                    displayAnalyte.Highlited = analyte.Highlited;

                    displayedAnalytes.Add(displayAnalyte);
                }
            }

            // write the details list to the grid
            analyticDataDataGridView.AutoGenerateColumns = false;
            // The existing BindingSource is reused, and its Sort is rebuilt from the grid's
            // current sort column, so a user's sort survives the refresh. The Sort string has the
            // form "<property> ASC|DESC", for example "CalibratedValue DESC".
            var bs = analyticDataDataGridView.DataSource as BindingSource ?? new BindingSource();
            bs.DataSource = new SortableBindingList<AnalysisDataSet.AnalyticDataRow>(displayedAnalytes);
            if (analyticDataDataGridView.SortedColumn != null)
            {
                bs.Sort = analyticDataDataGridView.SortedColumn.DataPropertyName + " " + (analyticDataDataGridView.SortOrder == SortOrder.Descending ? "DESC" : "ASC");
            }
            analyticDataDataGridView.DataSource = bs;
        }
        /// <summary>
        /// Translate the given value
        /// </summary>
        /// <param name="defaultValue">Value to translate</param>
        /// <returns>The translated value if available, otherwise the input value</returns>
        private string Translate(string defaultValue)
        {
            if (_translations == null)
            {
                return defaultValue;
            }

            if (defaultValue == null || !_translations.ContainsKey(defaultValue))
            {
                return defaultValue;
            }
            return _translations[defaultValue];
        }
        /// <summary>
        /// Update the measurement overview grids
        /// </summary>
        private void UpdateOverviewGrids()
        {
            if (_appManager.Index == null)
            {
                return;
            }

            // update new measurements grid
            if (grdNew.Visible)
            {
                // The handler is detached while rebinding so that each row change during binding
                // does not load a measurement. It is called once after rebinding instead.
                grdNew.SelectionChanged -= grdNew_SelectionChanged;
                // Status splits the index between the two grids. Values below 2 go to this grid
                // with the highest Id first, and 2 or above go to the historic grid.
                var newMeasurements = _appManager.Index.Measurements.Where(x => x.Status < 2).OrderByDescending(x => x.Id).ToList();
                grdNew.AutoGenerateColumns = false;
                var bs = grdNew.DataSource as BindingSource ?? new BindingSource();
                // Under Mono, swapping the list while the current row lies past the new list's end
                // throws, so only then the position goes back to the first row first; otherwise
                // the current row stays selected.
                if (bs.Position >= newMeasurements.Count)
                {
                    bs.Position = 0;
                }
                bs.DataSource = new SortableBindingList<MeasurementOverview>(newMeasurements);
                if (grdNew.SortedColumn != null)
                {
                    try
                    {
                        // A sort column whose DataPropertyName is not a MeasurementOverview
                        // property throws ArgumentException. The grid is then bound unsorted.
                        bs.Sort = grdNew.SortedColumn.DataPropertyName + " " + (grdNew.SortOrder == SortOrder.Descending ? "DESC" : "ASC");
                    }
                    catch (ArgumentException)
                    {
                        // property does not exist. ignore
                    }
                }
                grdNew.DataSource = bs;

                grdNew.SelectionChanged += grdNew_SelectionChanged;
                grdNew_SelectionChanged(null, null);
            }

            // now update historic measurements
            if (grdHistoric.Visible)
            {
                // suppress events
                grdHistoric.SelectionChanged -= grdHistoric_SelectionChanged;
                var historicMeasurements = _appManager.Index.Measurements.Where(x => x.Status >= 2).ToList();

                // include search filter
                if (!string.IsNullOrWhiteSpace(txtSearch.Text))
                {
                    // filter by patient name and barcode
                    historicMeasurements = historicMeasurements.Where(x => x.PatientName.IndexOf(txtSearch.Text, StringComparison.InvariantCultureIgnoreCase) >= 0 || x.Barcode.IndexOf(txtSearch.Text, StringComparison.InvariantCultureIgnoreCase) >= 0 || x.SampleId.IndexOf(txtSearch.Text, StringComparison.InvariantCultureIgnoreCase) >= 0).ToList();
                }

                grdHistoric.AutoGenerateColumns = false;

                var bs = grdHistoric.DataSource as BindingSource ?? new BindingSource();
                // As above: back to the first row only when the current row lies past the new list's end.
                if (bs.Position >= historicMeasurements.Count)
                {
                    bs.Position = 0;
                }
                bs.DataSource = new SortableBindingList<MeasurementOverview>(historicMeasurements);
                if (grdHistoric.SortedColumn != null)
                {
                    bs.Sort = grdHistoric.SortedColumn.DataPropertyName + " " + (grdHistoric.SortOrder == SortOrder.Descending ? "DESC" : "ASC");
                }

                grdHistoric.DataSource = bs;

                // apply user sort order
                if (!string.IsNullOrWhiteSpace(Program.AppSettings.HistoricMeasurementsGridSorting))
                {
                    try
                    {
                        var sortData = Program.AppSettings.HistoricMeasurementsGridSorting.Split('_');
                        // The setting has the format "<column index>_<direction>", for example
                        // "5_Descending", which sorts by the sixth column in descending order.
                        // SortOrder and ListSortDirection share the names Ascending and
                        // Descending, so the string written on a header click parses back here. A
                        // malformed value only logs a warning.
                        grdHistoric.Sort(grdHistoric.Columns[int.Parse(sortData[0])], (ListSortDirection)Enum.Parse(typeof(ListSortDirection), sortData[1]));
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn("Unable to set sort order for grid. Please check that your custom sort order setting is valid.");
                        _logger.Trace(ex);
                    }
                }

                grdHistoric.SelectionChanged += grdHistoric_SelectionChanged;
                // This selects the measurement under the rebuilt grid's current row, so the detail
                // views follow the new contents.
                grdHistoric_SelectionChanged(null, null);
            }
        }
        /// <summary>
        /// Check if an operation is already processed in the background.
        /// </summary>
        public bool IsBusyInBackground
        {
            get
            {
                // CalibrationForm.IsBusy is part of this check, so a running calibration also
                // blocks camera polling and key-up handling.
                return (_exportBackgroundWorker != null && _exportBackgroundWorker.IsBusy) || (_analyzeBackgroundWorker != null && _analyzeBackgroundWorker.IsBusy) || (_imagexQcBackgroundWorker != null && _imagexQcBackgroundWorker.IsBusy) || CalibrationForm.IsBusy;
            }
        }
        /// <summary>
        /// Do final work of an analysis or ImageXplorer measurement.
        /// </summary>
        private void AnalysisComplete()
        {
            EnableControls(true);
            progressBarAnalysis.Value = 0;
            UpdateOverviewGrids();
            UpdateImage();
            UpdateReport();
            UpdateDetailsGrid();
        }
        /// <summary>
        /// Update the log box.
        /// </summary>
        private void UpdateLog()
        {
            // This casts the NLog target named "m" to MemoryTarget, so the logging configuration
            // must define a memory target with that name.
            var memoryLogger = (MemoryTarget)LogManager.Configuration.FindTargetByName("m");
            // This thread is never stopped and is not marked as background. It polls the memory
            // log target once a second and copies its entries to the UI thread through Invoke.
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(1000);

                    if (memoryLogger.Logs.Any())
                    {
                        try
                        {
                            // Invoke blocks until the text box is updated, so the copied entries
                            // are already shown when they are removed below; entries logged
                            // meanwhile stay for the next pass. Errors from Invoke, such as when
                            // no window handle is available, are swallowed and the loop carries on.
                            var logs = memoryLogger.Logs.ToList();
                            Invoke(new MethodInvoker(() =>
                            {
                                try
                                {
                                    textBoxErrors.Text += Environment.NewLine + logs.Aggregate((seed, val) => seed + Environment.NewLine + val);
                                    // The trim drops the leading newline that the first append
                                    // would otherwise leave at the top.
                                    textBoxErrors.Text = textBoxErrors.Text.Trim();
                                    textBoxErrors.SelectionStart = textBoxErrors.Text.Length;
                                    textBoxErrors.ScrollToCaret();
                                }
                                catch
                                {
                                    // can't do much
                                }
                            }));
                            for (var i = 0; i < logs.Count; i++)
                            {
                                memoryLogger.Logs.RemoveAt(0);
                            }
                        }
                        catch
                        {
                            // nothing we can do
                        }
                    }
                }
            }).Start();
        }
        /// <summary>
        /// Update the status bar by examining the camera status.
        /// </summary>
        private void UpdateCamStatus()
        {
            var isOffline = true;
            try
            {
                var cameraManager = Program.GetCameraManager(false);

                if (cameraManager.IsCameraAvailable() == CameraAvailableResult.Available)
                {
                    toolStripStatusLabelCamName.Text = "Camera " + cameraManager.FriendlyName;
                    toolStripStatusLabelOnlineStatus.Text = "Online";
                    toolStripStatusLabelOnlineStatus.BackColor = Color.Green;
                    btnAnalyze.Enabled = true;
                    isOffline = false;

                    // The flag is static, so the calibration warning appears at most once per
                    // process, the first time the camera reports available.
                    if (!_calibrationWarningAlreadyDisplayed)
                    {
                        _calibrationWarningAlreadyDisplayed = true;
                        DisplayCalibrationWarning();
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                _logger.Trace("The camera driver is missing. Please install the Basler Pylon v5 Runtime.");
                _logger.Trace(ex);
            }
            catch (Exception ex)
            {
                _logger.Trace("Unable to connect to camera. Please restart the camera by un- and replugging the USB connection.");
                _logger.Trace(ex);
            }

            // Any failure above leaves isOffline true, which shows Offline and disables Analyze.
            if (isOffline)
            {
                toolStripStatusLabelCamName.Text = "Camera";
                toolStripStatusLabelOnlineStatus.Text = "Offline";
                toolStripStatusLabelOnlineStatus.BackColor = Color.Red;
                btnAnalyze.Enabled = false;
            }
        }
        /// <summary>
        /// Retrieve IDs of the selected measurements
        /// </summary>
        /// <returns></returns>
        private IEnumerable<int> GetSelectedMeasurementIds()
        {
            // get selection for export. maybe not the most efficient approach, but the best way to avoid binding errors.
            return _appManager.Index.Measurements.Where(x => x.IsSelected).Select(x => x.Id).ToList();
        }
        /// <summary>
        /// Enable/disable controls
        /// </summary>
        /// <param name="yesNo">True to enable controls</param>
        private void EnableControls(bool yesNo)
        {
            btnAnalyze.Enabled = yesNo;
            btnApprove.Enabled = yesNo;
            btnExport.Enabled = yesNo;
            btnCheckImageXplorer.Enabled = yesNo;
            grdNew.Enabled = yesNo;
            analyticDataDataGridView.Enabled = yesNo;
            pictureBox.Enabled = yesNo;
        }
        /// <summary>
        /// Select the measurement in the grid
        /// </summary>
        private void SelectMeasurement()
        {
            var id = 0;

            // determine the data binding source
            if (grdNew.Visible)
            {
                // Only the first selected row is used. Both grids are set to MultiSelect false.
                foreach (DataGridViewRow row in grdNew.SelectedRows)
                {
                    id = ((MeasurementOverview)row.DataBoundItem).Id;
                    break;
                }
            }
            else if (grdHistoric.Visible)
            {
                foreach (DataGridViewRow row in grdHistoric.SelectedRows)
                {
                    id = ((MeasurementOverview)row.DataBoundItem).Id;
                    break;
                }
            }

            // process
            if (id <= 0)
            {
                return; // nothing selected
            }
            // This skips reloading when the row already belongs to the current measurement, so
            // repeated SelectionChanged events do not reset it.
            if (_appManager.Measurement != null && _appManager.Measurement.UID == id)
            {
                return; // is already the current measurement
            }

            _logger.Trace($"Measurement with Id '{id}' selected.");
            _appManager.SelectMeasurement(id);

            if (_appManager.Measurement != null)
            {
                UpdateDetailsGrid();
                UpdateImage();
                UpdateReport();
            }

            // Approve is offered only for a loaded measurement that is not yet approved.
            btnApprove.Enabled = (_appManager.Measurement != null && !_appManager.Measurement.Approved);
            UpdateExportCount();
        }
        /// <summary>
        /// Update the item count for the export button
        /// </summary>
        private void UpdateExportCount()
        {
            var itemCount = GetSelectedMeasurementIds().Count();
            // The count sets the label, for example "Export 1 selected item" or "Export 3 selected
            // items". Zero selected disables the button.
            if (itemCount == 1)
            {
                btnExport.Text = "Export 1 selected item";
                btnExport.Enabled = true;
            }
            else if (itemCount == 0)
            {
                btnExport.Text = "Export selected items";
                btnExport.Enabled = false;
            }
            else
            {
                btnExport.Text = $"Export {itemCount} selected items";
                btnExport.Enabled = true;
            }
        }
        /// <summary>
        /// Update the visualization image
        /// </summary>
        private void UpdateImage()
        {
            UpdateImage(_appManager.Measurement);
        }
        /// <summary>
        /// Update the visualization image
        /// </summary>
        /// <param name="measurement">Measurement to update</param>
        private void UpdateImage(MeasurementResult measurement)
        {
            // this operation is quite intensive so only do it if absolutely necessary.
            if (!pictureBox.Visible)
            {
                return;
            }
            pictureBox.Image = measurement?.Bitmap;
            pictureBox.UpdatePalette(rangeBarPalette.RangeMinimum, rangeBarPalette.RangeMaximum);
        }
        /// <summary>
        /// Update the list of available report templates
        /// </summary>
        private void UpdateReportDropdown()
        {
            var storage = new ReportStorageService(Program.AppSettings);
            var templates = storage.GetAvailableTemplates().ToList();
            var currentTemplate = storage.GetCurrentTemplate();

            // With no templates or no current template, the dropdown is left unbound and an error
            // is logged.
            if (!templates.Any())
            {
                _logger.Error("No report templates available.");
                return;
            }
            if (currentTemplate == null)
            {
                _logger.Error("No template available.");
                return;
            }

            // Binding the list selects its first item and raises SelectedIndexChanged, which
            // stores that template name in the settings and re-renders. The next step sets the
            // current template back.
            drpReportTemplate.DataSource = templates;

            try
            {
                drpReportTemplate.SelectedValue = currentTemplate.Name;
            }
            catch (Exception ex)
            {
                _logger.Warn("Unable to select report template " + currentTemplate.Name + ": " + ex.Message);
            }
        }
        /// <summary>
        /// Update the displayed report
        /// </summary>
        private void UpdateReport()
        {
            UpdateReport(_appManager.Measurement);
        }
        /// <summary>
        /// Update the displayed report
        /// </summary>
        /// <param name="measurement">Measurement to update</param>
        private void UpdateReport(MeasurementResult measurement)
        {
            // this operation is quite intensive so only do it if absolutely necessary.
            if (!ReportWebView.Visible)
            {
                return;
            }
            // With no measurement, the view is cleared and both report buttons are disabled.
            if (measurement == null)
            {
                btnOpenPdf.Enabled = false;
                btnAllergenius.Enabled = false;
                ReportWebView.SetHtml("");
                return;
            }

            // display processing message
            ReportWebView.SetHtml("<div style=\"font-family: sans-serif;\">Rendering report ...</div>");

            // render report outside of GUI thread
            new Thread(() =>
            {
                try
                {
                    var html = new ReportGeneratorService(Program.AppSettings).RenderToString(measurement, ReportGeneratorService.ReportGeneratorMode.Html);

                    Invoke(new MethodInvoker(() =>
                    {
                        // A render for a measurement that is no longer selected is dropped.
                        if (measurement != _appManager.Measurement) return;
                        // Opening the PDF and fetching an interpretation are offered only for
                        // approved measurements.
                        btnOpenPdf.Enabled = measurement.Approved;
                        btnAllergenius.Enabled = measurement.Approved;
                        ReportWebView.SetHtml(html);
                    }));
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, $"Unable to render report: {ex.Message}");
                    Invoke(new MethodInvoker(() =>
                    {
                        if (measurement != _appManager.Measurement) return;
                        btnOpenPdf.Enabled = false;
                        // When rendering fails, the PDF button stays off, but an approved
                        // measurement can still fetch an interpretation.
                        btnAllergenius.Enabled = measurement.Approved;
                        ReportWebView.SetHtml("<div style=\"font-family: sans-serif;\">Unable to render report. Usually this is caused by an invalid or unexpected measurement definition that does not match the report template.<br /><br /><code>" + ex.Message + "</code></div>");
                    }));
                }
            }).Start();
        }
        #region "Form and control event handlers

        /// <summary>
        /// Handle key press (only when the main window has the focus)
        /// </summary>
        /// <param name="sender">Control that wants to handle the event</param>
        /// <param name="e">Event args</param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift combinations are tested before the plain Ctrl ones because the later
            // checks do not test Shift. Ctrl+Shift+U must match here first, or the Ctrl+U branch
            // would take it and unselect all items.
            if (e.Control && e.Shift && e.KeyCode == Keys.C)
            {
                // show calibration dialog
                using (var form = new CalibrationForm(Program.AppSettings))
                {
                    form.ShowDialog();
                }
                return;
            }
            else if (e.Control && e.Shift && e.KeyCode == Keys.S)
            {
                // export spot data
                var measurementIds = GetSelectedMeasurementIds().ToList();
                if (!measurementIds.Any() && _appManager.Measurement != null)
                {
                    measurementIds.Add(_appManager.Measurement.UID);
                }

                var exportService = new SpotExportService(Program.AppSettings, new MeasurementStorageService(Program.AppSettings));
                exportService.ExportSpots(measurementIds);
                return;
            }
            else if (e.Control && e.Shift && e.KeyCode == Keys.U)
            {
                // unapprove
                if (_appManager.Measurement != null && _appManager.Measurement.Approved)
                {
                    _logger.Info($"Un-approving measurement {_appManager.Measurement.UID} ...");
                    _appManager.UnapproveMeasurement();
                    UpdateImage();
                    UpdateOverviewGrids();
                    UpdateReport();
                    UpdateDetailsGrid();
                }
                return;
            }
            else if (e.Control && e.KeyCode == Keys.G)
            {
                // toggle grid visibility
                Program.AppSettings.RenderGrid = !Program.AppSettings.RenderGrid;
                _logger.Info("Toggling grid visibility ...");
                UpdateImage();
                return;
            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                // select all items
                var dataGrid = grdHistoric.Visible ? grdHistoric : grdNew;
                if (dataGrid.DataSource != null)
                {
                    // This relies on UpdateOverviewGrids having bound a BindingSource over a
                    // SortableBindingList<MeasurementOverview>. In the historic grid, only rows
                    // that pass the search filter are marked.
                    foreach (var item in (IEnumerable<MeasurementOverview>)((BindingSource)dataGrid.DataSource).DataSource)
                    {
                        item.IsSelected = true;
                    }
                }
                UpdateExportCount();
                // The grid is rebound so the changed checkboxes are redrawn.
                UpdateOverviewGrids();
                return;
            }
            else if (e.Control && e.KeyCode == Keys.U)
            {
                // unselect all items
                var dataGrid = grdHistoric.Visible ? grdHistoric : grdNew;
                if (dataGrid.DataSource != null)
                {
                    foreach (var item in (IEnumerable<MeasurementOverview>)((BindingSource)dataGrid.DataSource).DataSource)
                    {
                        item.IsSelected = false;
                    }

                }
                UpdateExportCount();
                UpdateOverviewGrids();
                return;
            }
            else if (e.Control && e.KeyCode == Keys.V) // second-level super-user settings
            {
                _logger.Info("CTRL+V pressed. Triggered super-user settings.");
                // calibration warning
                chkCalibrationFromSettings.Available = !chkCalibrationFromSettings.Available;

                // imagexplorer test
                btnCheckImageXplorer.Available = !btnCheckImageXplorer.Available;
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Enter opens the sample info editor for the current measurement, as a
                // double-click does. Approved measurements are ignored.
                grdNew_DoubleClick(this, EventArgs.Empty);
            }
            else if (e.Control && (e.KeyCode == Keys.NumPad0 || e.KeyCode == Keys.D0)) // third-level super-user settings
            {
                _logger.Trace("CTRL+0 pressed.");
                // The option is forced off at load, so this branch only runs after Ctrl+V has
                // shown it and the user has checked it.
                if (!chkCalibrationFromSettings.Checked)
                {
                    return;
                }

                // re-calibrate
                _logger.Info("Triggered super-user unapprove & recalibrate.");
                _appManager.UnapproveAllReCalibrate(chkCalibrationFromSettings.Checked);
                UpdateOverviewGrids();
                UpdateDetailsGrid();
                UpdateImage();
                return;
            }

            if (_appManager.Measurement == null)
            {
                return;
            }

            // HandleKey is called with false on key down and with true on key up. A true result
            // means the measurement changed, so it is persisted and every view is refreshed.
            if (_appManager.Measurement.HandleKey(pictureBox, e, false))
            {
                _measurementStorage.Save(_appManager.Measurement);
                _indexStorage.SynchronizeAndSaveIndex(_appManager.Index, _appManager.Measurement);
                UpdateOverviewGrids();
                UpdateImage();
                UpdateReport();
                UpdateDetailsGrid();
            }
        }
        /// <summary>
        /// Handle key ups
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void Main_KeyUp(object sender, KeyEventArgs e)
        {
            // Key-up edits are ignored while any background operation runs.
            if (_appManager.Measurement == null || IsBusyInBackground)
            {
                return;
            }

            if (_appManager.Measurement.HandleKey(pictureBox, e, true))
            {
                _indexStorage.SynchronizeAndSaveIndex(_appManager.Index, _appManager.Measurement);
                pictureBox.Refresh();
                pictureBox.UpdatePalette(rangeBarPalette.RangeMinimum, rangeBarPalette.RangeMaximum);
            }

            if (e.KeyCode == Keys.Delete)
            {
                // This commits a pending checkbox edit before the confirmation dialog takes focus.
                grdNew.EndEdit();
                if (MessageBox.Show("Are you sure you want to delete this measurement?" +
                    $"{Environment.NewLine}{Environment.NewLine}" +
                    "Any data of this measurement that you have not exported, will be irretrievably lost.", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    // The id is captured before deletion for the log entry.
                    var id = _appManager.Measurement.UID;
                    _appManager.DeleteMeasurement();
                    UpdateOverviewGrids();
                    // After rebinding, the grid's new current row decides the next measurement.
                    SelectMeasurement();
                    UpdateReport();
                    UpdateImage();
                    UpdateDetailsGrid();
                    _logger.Info($"Measurement {id} deleted.");
                }
            }
        }
        /// <summary>
        /// Update image when selection changes
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void analyticDataDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // clear all selections
            foreach (var row in _appManager.Measurement.AnalysisDataSet.AnalyticData)
            {
                row.Highlited = false;
            }

            // check the current selection and update
            for (var i = 0; i < analyticDataDataGridView.SelectedRows.Count; i++)
            {
                var allergenName = analyticDataDataGridView.SelectedRows[i].Cells["FeatureName"].Value as string;
                if (string.IsNullOrWhiteSpace(allergenName))
                {
                    continue;
                }
                // The grid rows are copies whose FeatureName is already translated, so each
                // original name is translated before it is compared, ignoring case. Only the first
                // match is highlighted.
                var analyticDataRow = _appManager.Measurement.AnalysisDataSet.AnalyticData.FirstOrDefault(x => allergenName.Equals(Translate(x.FeatureName), StringComparison.InvariantCultureIgnoreCase));
                if (analyticDataRow != null)
                {
                    analyticDataRow.Highlited = true;
                }
            }

            // update image
            pictureBox.Refresh();
        }
        /// <summary>
        /// Display the sample info form.
        /// </summary>
        /// <param name="showWhileMeasuring">True if the form is displayed while a measurement is running in the background.</param>
        private void ShowSampleInfoForm(bool showWhileMeasuring)
        {
            // The dialog is modal, and the measurement is saved after it closes whatever the user
            // did in it. While it is open, messages are still processed, so background worker
            // events can run. If the analysis still runs when it closes, the worker's completion
            // saves and indexes the measurement instead.
            using (var form = new SampleInfoForm(_appManager.Measurement, Program.AppSettings, showWhileMeasuring))
            {
                form.ShowDialog();
            }
            if (showWhileMeasuring && _analyzeBackgroundWorker.IsBusy)
            {
                return;
            }

            _measurementStorage.Save(_appManager.Measurement);
            _indexStorage.SynchronizeAndSaveIndex(_appManager.Index, _appManager.Measurement);
            UpdateOverviewGrids();
            UpdateReport();
            UpdateImage();
            UpdateDetailsGrid();
        }
        /// <summary>
        /// Export the current measurement to all configured formats
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // This saves the current measurement so that unsaved edits are included. The export
            // itself uses the checkbox-selected ids.
            _measurementStorage.Save(_appManager.Measurement);
            // Export is disabled while the worker runs. Starting a BackgroundWorker that is
            // already busy throws InvalidOperationException.
            EnableControls(false);
            var arg = new ExportBackgroundWorker.Argument(Program.AppSettings, GetSelectedMeasurementIds());
            _exportBackgroundWorker.RunWorkerAsync(arg);
        }
        /// <summary>
        /// Translate analyte values and highlight allergen reactions
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void analyticDataDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var column = analyticDataDataGridView.Columns[e.ColumnIndex];
            if (column == null || e.Value == null)
            {
                return;
            }

            // translations
            if (column.Name == "FeatureName")
            {
                e.Value = Translate(e.Value.ToString());
            }
            else if (column.Name == "CommonName" || column.Name == "Exposure" || column.Name == "Tissue" || column.Name == "BiochemicalName")
            {
                e.Value = Translate(e.Value.ToString());
            }
            else if (column.Name == "Type" && e.Value != null)
            {
                if ("E".Equals(e.Value.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    e.Value = Translate("Allergen_Type_E");
                }
                else if ("M".Equals(e.Value.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    e.Value = Translate("Allergen_Type_M");
                }
            }

            // highlight allergen reactions
            if (column.Name == "CalibratedValue")
            {
                // The value is converted to text and parsed back in the same culture. Bands are:
                // above 15 is Firebrick, above 5 is Coral, above 1 is SandyBrown, and 0.3 or above
                // is LemonChiffon. For example, 15 exactly is Coral, 0.3 is LemonChiffon and 0.29
                // is uncoloured.
                var text = e.Value?.ToString() ?? "";
                if (!string.IsNullOrEmpty(text))
                {
                    if (double.TryParse(text, out double val))
                    {
                        if (val > 15)
                        {
                            e.CellStyle.BackColor = Color.Firebrick;
                            e.CellStyle.ForeColor = Color.White;
                        }
                        else if (val > 5)
                        {
                            e.CellStyle.BackColor = Color.Coral;
                        }
                        else if (val > 1)
                        {
                            e.CellStyle.BackColor = Color.SandyBrown;
                        }
                        else if (val >= 0.3)
                        {
                            e.CellStyle.BackColor = Color.LemonChiffon;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Update the user interface based on super-user settings.
        /// </summary>
        private void UpdateGuiVisibility()
        {
            if (analyticDataDataGridView != null)
            {
                // Each column is looked up by name and skipped if absent, so removing a column
                // from the designer does not throw here.
                if (analyticDataDataGridView.Columns["CommonCode"] != null)
                {
                    analyticDataDataGridView.Columns["CommonCode"].Visible = Program.AppSettings.DisplayCodeColumn;
                }
                if (analyticDataDataGridView.Columns["LatinName"] != null)
                {
                    analyticDataDataGridView.Columns["LatinName"].Visible = Program.AppSettings.DisplaySpeciesColumn;
                }
                if (analyticDataDataGridView.Columns["Tissue"] != null)
                {
                    analyticDataDataGridView.Columns["Tissue"].Visible = Program.AppSettings.DisplayTissueColumn;
                }
                if (analyticDataDataGridView.Columns["Exposure"] != null)
                {
                    analyticDataDataGridView.Columns["Exposure"].Visible = Program.AppSettings.DisplayExposureColumn;
                }
                if (analyticDataDataGridView.Columns["Value"] != null)
                {
                    analyticDataDataGridView.Columns["Value"].Visible = Program.AppSettings.DisplayRawValueColumn;
                }
                if (analyticDataDataGridView.Columns["BiochemicalName"] != null)
                {
                    analyticDataDataGridView.Columns["BiochemicalName"].Visible = Program.AppSettings.DisplayBiochemicalNameColumn;
                }
            }
        }
        /// <summary>
        /// Update lis when switching tabs.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void tabControlCurrent_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOverviewGrids();
            SelectMeasurement();
        }
        /// <summary>
        /// Exit the application.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            _logger.Trace(Program.PerformanceTracer);
            // The log polling thread from UpdateLog is a foreground thread in an endless loop, so
            // a normal close would not end the process. Environment.Exit ends it no matter what
            // threads are still running. The form is disposed first: under Mono, Exit finalizes the
            // undisposed status-strip progress bar, which fails and ends the process with 255.
            Dispose();
            Environment.Exit(0); // hard exit because of remaining threads
        }
        /// <summary>
        /// Rebuild the index. This is only required when no index file is present at all.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnRepairIndex_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to repair the index file?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The current measurement is cleared before the index is replaced, so no
                // measurement from the old index stays selected.
                _appManager.Measurement = null;
                _logger.Info("Index repaired.");
                _appManager.Index = _indexStorage.GetRepairedIndex();
                UpdateOverviewGrids();
            }
        }
        /// <summary>
        /// Perform a quality check of the ImageXplorer.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnCheckImageXplorer_Click(object sender, EventArgs e)
        {
            EnableControls(false);
            // The QC worker's completion handler only refreshes the views. It does not save the
            // measurement or the index.
            _imagexQcBackgroundWorker.RunWorkerAsync(new ImageQcBackgroundWorker.Argument(_appManager));
        }
        /// <summary>
        /// Display export settings.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnExportSettings_Click(object sender, EventArgs e)
        {
            using (var o = new ExportSettingsForm(_appManager.Measurement))
            {
                o.ShowDialog();
            }
        }
        /// <summary>
        /// Display settings for GUI elements.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnDisplaySettings_Click(object sender, EventArgs e)
        {
            using (var form = new DisplaySettingsForm(Program.AppSettings))
            {
                form.ShowDialog();
            }
            UpdateGuiVisibility();
            UpdateReport();
            UpdateDetailsGrid();
            UpdateImage();
        }
        /// <summary>
        /// Show the camera settings dialog
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnCameraSetttings_Click(object sender, EventArgs e)
        {
            using (var form = new CameraSettingsForm(Program.AppSettings))
            {
                form.ShowDialog();
            }
        }
        /// <summary>
        /// Show the report settings dialog.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnReportSettings_Click(object sender, EventArgs e)
        {
            using (var form = new ReportSettingsForm(Program.AppSettings))
            {
                form.ShowDialog();
            }
            UpdateReport();
            UpdateDetailsGrid();
        }
        /// <summary>
        /// Show import file settings dialog.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnImportSettings_Click(object sender, EventArgs e)
        {
            using (var form = new ImportSettingsForm(Program.AppSettings))
            {
                form.ShowDialog();
            }
        }
        /// <summary>
        /// Show the Allergenius API settings dialog
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnApiSettings_Click(object sender, EventArgs e)
        {
            using (var form = new ApiSettingsForm(Program.AppSettings))
            {
                form.ShowDialog();
            }
        }
        /// <summary>
        /// Toggle a menu checkbox and save the export settings.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void MenuCheckbox_Clicked(object sender, EventArgs e)
        {
            // toggle checkbox
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                // The designer does not set CheckOnClick, so the click is toggled here. All export
                // flags are then written back from the current menu state.
                menuItem.Checked = !menuItem.Checked;
            }

            // save new settings
            Program.AppSettings.ExportIncludeCsv = chkExportCsv.Checked;
            Program.AppSettings.ExportIncludeXlsx = chkExportXlsx.Checked;
            Program.AppSettings.ExportIncludePdf = chkExportPdf.Checked;
            Program.AppSettings.ExportIncludeTiff = chkExportTiff.Checked;
            Program.AppSettings.ExportIncludeImage = chkExportImage.Checked;
            Program.AppSettings.ExportIncludeAstm = chkExportAstm.Checked;
            Program.AppSettings.ExportIncludeDiagnosisPack = chkExportDiagnosisPack.Checked;
        }
        /// <summary>
        /// Analyze the image with the configured config.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private async void btnAnalyze_Click(object sender, EventArgs e)
        {
            EnableControls(false);

            // create measurement (including image)
            var result = await _appManager.CreateMeasurement(chkCalibrationFromSettings.Checked, true, true, true);
            // If no measurement was created, the controls are restored and no analysis starts.
            if (!result)
            {
                EnableControls(true);
                return;
            }

            // prepare UI while calculations run
            grdNew.DataSource = null;
            UpdateOverviewGrids();

            // start background calculations for analytical results
            _analyzeBackgroundWorker.RunWorkerAsync(new AnalyzeBackgroundWorker.Argument(_appManager.Measurement));

            // display sample info dialog
            ShowSampleInfoForm(true);
        }
        /// <summary>
        /// Approve a measurement.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnApprove_Click(object sender, EventArgs e)
        {
            _appManager.ApproveMeasurement();
            // The button is disabled while the views refresh and then re-enabled, whatever the
            // approval state.
            btnApprove.Enabled = false;
            UpdateImage();
            UpdateOverviewGrids();
            UpdateReport();
            btnApprove.Enabled = true;
        }
        /// <summary>
        /// Edit the sample info of the current, not yet approved measurement.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void grdNew_DoubleClick(object sender, EventArgs e)
        {
            if (_appManager.Measurement == null || _appManager.Measurement.Approved)
            {
                return;
            }
            ShowSampleInfoForm(false);
        }
        /// <summary>
        /// Select a new measurement.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void grdNew_SelectionChanged(object sender, EventArgs e)
        {
            SelectMeasurement();
        }
        /// <summary>
        /// Handle selecting/unselecting items.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void grdNew_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            grdNew.EndEdit();
            UpdateExportCount();
        }
        /// <summary>
        /// Highlight selected rows.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void grdNew_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // audit result column, highlight FAIL
            if (e.ColumnIndex == 2 && (e.Value ?? "").ToString().Equals("FAIL", StringComparison.InvariantCultureIgnoreCase))
            {
                e.CellStyle.BackColor = Color.OrangeRed;
            }

            // audit result column, highlight OK
            else if (e.ColumnIndex == 2 && (e.Value ?? "").ToString().Equals("OK", StringComparison.InvariantCultureIgnoreCase))
            {
                e.CellStyle.BackColor = Color.MediumSeaGreen;
            }

            else if (e.ColumnIndex == 2)
            {
                e.CellStyle.BackColor = grdNew.DefaultCellStyle.BackColor;
            }
        }
        /// <summary>
        /// Forward errors to the log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdNew_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            _logger.Trace("Error refreshing new measurements table: " + e.Exception?.Message);
            _logger.Trace(e.Exception);
        }
        /// <summary>
        /// Select a different measurement from the list.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void grdHistoric_SelectionChanged(object sender, EventArgs e)
        {
            SelectMeasurement();
        }
        /// <summary>
        /// Update the list if the search field changes.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // update grids
            UpdateOverviewGrids();
        }
        /// <summary>
        /// Sort/update grid contents and update the export count
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void grdHistoric_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            grdHistoric.EndEdit();
            UpdateExportCount();
        }
        /// <summary>
        /// Write potential errors to the log
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void grdHistoric_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            _logger.Trace("Error refreshing historic measurements table: " + e.Exception?.Message);
            _logger.Trace(e.Exception);
        }
        /// <summary>
        /// Format cells from the history table
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void grdHistoric_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Allergenius column, display a check mark
            if (e.ColumnIndex == 6)
            {
                // Index 6 is colAllergeniusHistoric, bound to HasAllergeniusData. The cast expects
                // a non-null bool in that cell.
                if ((bool)e.Value)
                {
                    e.Value = "✓";
                }
                else
                {
                    e.Value = "";
                }
            }
        }
        /// <summary>
        /// Remember custom sort order
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void grdHistoric_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (grdHistoric.SortedColumn == null)
            {
                return;
            }
            // This stores the column index and SortOrder name, for example "2_Ascending", in the
            // format that UpdateOverviewGrids parses on the next refresh.
            Program.AppSettings.HistoricMeasurementsGridSorting = grdHistoric.SortedColumn.Index.ToString() + "_" + grdHistoric.SortOrder.ToString();
        }
        /// <summary>
        /// Update image or report if the tab changes.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void tabControlReportData_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateReport();
            UpdateImage();
            UpdateDetailsGrid();
        }
        /// <summary>
        /// Draw overlay over the image.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            _appManager.Measurement?.DrawArray(pictureBox, e.Graphics, DrawingMode.Normal, Program.AppSettings.DisplayResearchSpots);
        }
        /// <summary>
        /// Update the image after the palette has changed.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void rangeBarPalette_RangeChanging(object sender, EventArgs e)
        {
            // The image palette updates continuously while the range is being dragged.
            pictureBox.UpdatePalette(rangeBarPalette.RangeMinimum, rangeBarPalette.RangeMaximum);
        }
        /// <summary>
        /// Handle MouseDown event for the image.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            _appManager.Measurement?.HandleMouseDown(pictureBox, e);
        }
        /// <summary>
        /// Handle MouseUp event for the image.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (_appManager.Measurement == null)
            {
                return;
            }
            _appManager.Measurement.HandleMouseUp(pictureBox, e);
            // The measurement and index are saved on every mouse release, whether or not the click
            // changed anything.
            _measurementStorage.Save(_appManager.Measurement);
            _indexStorage.SynchronizeAndSaveIndex(_appManager.Index, _appManager.Measurement);
            UpdateOverviewGrids();
            UpdateDetailsGrid();
        }
        /// <summary>
        /// Handle MouseMove event for the image.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Arguments</param>
        private void pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (pictureBox.Image == null)
            {
                return;
            }

            // display current info in status bar
            if (_appManager.Measurement == null)
            {
                return;
            }
            // _info is updated by reference with the feature and pixel under the cursor.
            _appManager.Measurement.HandleMouseMove(pictureBox, e, ref _info);
            if (_info.Feature != null)
            {
                // Values show two decimals by default, for example 12.345 as "12.35". Semi- or
                // non-quantified spots show no decimals ("12"), and on IsAlexVersion2 such values
                // of 20 or less show as "≤20".
                var calibratedValue = _info.Feature.CalibratedValue.ToString("N2");
                if (_info.Feature.FeatureName.IsSpotGroup(SpotTypeGroups.IgeSpots))
                {
                    calibratedValue = _info.Feature.CalibratedValue.ToString("N0");
                }

                if (_appManager.Measurement.IsAlexVersion2 && _info.Feature.FeatureName.IsSpotGroup(
                    SpotTypeGroups.IgeSpots) && _info.Feature.CalibratedValue <= 20)
                {
                    calibratedValue = "≤20";
                }

                toolStripStatusLabelFeature.Text = $"Name={Translate(_info.Feature.FeatureName)}";
                toolStripStatusLabelSNR.Text = $"SNR={_info.Feature.SNR.ToString("N2")}";
                toolStripStatusLabelValue.Text = $"Value={calibratedValue}";
            }
            else
            {
                toolStripStatusLabelFeature.Text = string.Empty;
                toolStripStatusLabelValue.Text = string.Empty;
                toolStripStatusLabelSNR.Text = string.Empty;
            }

            toolStripStatusLabelCoordinate.Text = @"X=" + _info.PixelPosition.X + @";Y=" + _info.PixelPosition.Y;
            toolStripStatusLabelRawValue.Text = @"Intensity=" + _appManager.Measurement.GetPixel(_info.PixelPosition.X, _info.PixelPosition.Y);
        }
        /// <summary>
        /// Forward errors to the log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void analyticDataDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            _logger.Trace("Error refreshing measurement details table: " + e.Exception?.Message);
            _logger.Trace(e.Exception);
        }
        /// <summary>
        /// Select a different report template.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void drpReportTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is the template's Name through ValueMember. It is stored in the
            // settings and used for rendering.
            Program.AppSettings.SelectedReportTemplate = (string)drpReportTemplate.SelectedValue;
            UpdateReport();
        }
        /// <summary>
        /// Open the report in the default PDF reader.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnOpenPdf_Click(object sender, EventArgs e)
        {
            try
            {
                OpenWithSystem(new ReportGeneratorService(Program.AppSettings).RenderToPdfFile(_appManager.Measurement, null));
            }
            catch (Exception ex)
            {
                _logger.Error("Unable to open PDF file: " + ex.Message);
            }
        }
        /// <summary>
        /// Opens a file or folder with the program the system associates with it: Process.Start on
        /// Windows, xdg-open elsewhere (Mono's Process.Start would try to run the file itself).
        /// </summary>
        /// <param name="path">File or folder to open</param>
        private static void OpenWithSystem(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Process.Start(path);
                return;
            }
            Process.Start(new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false });
        }
        /// <summary>
        /// Open Allergenius dialog.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void btnAllergenius_Click(object sender, EventArgs e)
        {
            var measurement = _appManager.Measurement;
            if (measurement == null)
            {
                return;
            }

            // check if allergenius interpretation data exists
            if (measurement.HasAllergeniusData && MessageBox.Show("The selected measurement already has interpretation data associated." + Environment.NewLine + Environment.NewLine + "Are you sure you want to fetch another interpretation?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }

            using (var form = new AllergeniusForm(Program.AppSettings, measurement, _reportStorage))
            {
                form.ShowDialog();
            }
            // The measurement and index are saved after the dialog closes, even if nothing was
            // fetched.
            _measurementStorage.Save(measurement);
            _indexStorage.SynchronizeAndSaveIndex(_appManager.Index, measurement);
            UpdateReport();
            UpdateOverviewGrids();
        }
        /// <summary>
        /// Refresh status information
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void TimerCamera_Tick(object sender, EventArgs e)
        {
            // do not access camera when it is used for a measurement
            if (!IsBusyInBackground)
            {
                UpdateCamStatus();
            }
        }
        /// <summary>
        /// Import sample data from file
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void TimerImport_Tick(object sender, EventArgs e)
        {
            // update measurements in background
            new BarcodeInfoImportService(Program.AppSettings).ImportAllAndUpdateMeasurements(_appManager.Index.Measurements, measurement =>
            {
                // The open measurement takes the imported fields too, so its next save keeps them.
                var open = _appManager.Measurement;
                if (open != null && open.UID == measurement.UID)
                {
                    open.PatientName = measurement.PatientName;
                    open.PatientCode = measurement.PatientCode;
                    open.SampleCode = measurement.SampleCode;
                    open.DocInfo = measurement.DocInfo;
                    open.DateOfBirth = measurement.DateOfBirth;
                    open.SamplingDate = measurement.SamplingDate;
                }
                _indexStorage.SynchronizeAndSaveIndex(_appManager.Index, measurement);
                UpdateOverviewGrids();
                UpdateReport();
                UpdateImage();
                pictureBox.Refresh();
                pictureBox.UpdatePalette(rangeBarPalette.RangeMinimum, rangeBarPalette.RangeMaximum);
            });
        }
        #endregion
    }
}
