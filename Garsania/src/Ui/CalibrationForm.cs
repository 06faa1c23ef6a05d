/*
 * Runs the test from a button press. RunTest checks the camera, reads and validates the cartridge
 * barcode, asks for a barcode by hand when the scanned one carries no test values, finds the test
 * array in a full frame, then compares images at several exposures with the expected values.
 * Camera work and report rendering run on Task.Run, while progress lines are written to the text
 * box after each await. The static IsBusy flag is held for the whole run and blocks closing the
 * form. The image settings are written only when the best exposure's deviation is in range, but
 * the report is attempted either way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using NLog;
using Garsania.Analysis.Calibration.Edges;
using Garsania.Analysis.Calibration.Exposure;
using Garsania.Calibration;
using Garsania.Camera;
using Garsania.Pylon;
using Garsania.Settings;

namespace Garsania.Ui
{
    /// <summary>
    /// Runs the ImageXplorer Test: reads the test cartridge's barcode, finds the test array, looks
    /// for the exposure whose values match the barcode's expected values and, when the deviation is
    /// in range, stores the array region and exposure as the new image settings. A report PDF is
    /// written to the export folder for every test that gets an exposure result.
    /// </summary>
    internal class CalibrationForm : Form
    {
        /// <summary>
        /// RunTest passes these settings to the barcode reader, the exposure search and the report
        /// service, and StoreImageSettings writes the new region and exposure back into them.
        /// </summary>
        private readonly AppSettings _appSettings;
        /// <summary>
        /// Static, so the static helpers StoreImageSettings and StoreImage can log as well as the
        /// instance methods.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger("CalibrationForm");

        private IContainer components;
        private TableLayoutPanel TableLayout;
        private Label lblIntro;
        private TextBox txtProgress;
        private Label lblResult;
        private Button btnStart;
        private Button btnClose;

        /// <summary>
        /// True while a test runs; the main dialog then leaves the camera alone.
        /// </summary>
        public static bool IsBusy { get; private set; }

        public CalibrationForm(AppSettings appSettings)
        {
            InitializeComponent();
            _appSettings = appSettings;
        }

        /// <summary>
        /// An exception escaping an async void handler would reach no caller, so every failure of
        /// RunTest is caught here, logged and shown as a test that could not be completed. Both
        /// buttons are disabled before the first await so a second run cannot start, and the
        /// finally block re-enables them and clears IsBusy after a pass, an early return or a
        /// failure alike.
        /// </summary>
        private async void btnStart_Click(object sender, EventArgs e)
        {
            IsBusy = true;
            btnStart.Enabled = false;
            btnClose.Enabled = false;
            // Clears the previous run's lines and result so the box shows only this run.
            txtProgress.Clear();
            lblResult.Text = "";
            try
            {
                await RunTest();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "ImageXplorer Test failed: " + ex.Message);
                ShowResult("The ImageXplorer Test could not be completed: " + ex.Message, false);
            }
            finally
            {
                IsBusy = false;
                btnStart.Enabled = true;
                btnClose.Enabled = true;
            }
        }

        /// <summary>
        /// Each failed check shows a red result and returns, leaving the settings untouched; only
        /// the final in-range check stores anything. The awaits resume on the form's thread, which
        /// is why AddProgress and ShowResult can touch the controls directly.
        /// </summary>
        private async Task RunTest()
        {
            var camera = Program.GetCameraManager();
            var cameraAvailable = camera.IsCameraAvailable();
            // Any value other than Available stops the test before the barcode is read, and the
            // value is shown in the message.
            if (cameraAvailable != CameraAvailableResult.Available)
            {
                ShowResult($"ImageXplorer is not available ({cameraAvailable}).", false);
                return;
            }

            AddProgress("Reading barcode ...");
            // The barcode is read on a worker thread so the form keeps repainting during the
            // camera work.
            var barcode = await Task.Run(() => new GarsaniaBarcodeReader().ReadBarcode(camera, _appSettings));
            // Only Invalid and Blocked stop the test; any other result goes on to parse the
            // expected values. For Invalid, the message tells a barcode that could not be read
            // (null or empty) from one that was read but belongs to another cartridge.
            switch (ValidCalibrationBarcodeService.IsBarcodeForCalibration(barcode))
            {
                case ValidCalibrationBarcodeService.ResultTypes.Invalid:
                    ShowResult(string.IsNullOrEmpty(barcode)
                                   ? "No barcode could be read. Please insert an ImageXplorer Test ALEX cartridge."
                                   : $"The barcode '{barcode}' does not belong to an ImageXplorer Test ALEX cartridge.", false);
                    return;
                case ValidCalibrationBarcodeService.ResultTypes.Blocked:
                    ShowResult($"The barcode version of '{barcode}' is not allowed for an ImageXplorer Test.", false);
                    return;
            }
            AddProgress($"Barcode: {barcode}");

            var exposureCalibration = new ExposureCalibrationServiceWrapper(_appSettings);
            // A null result means the barcode yields no expected values. The operator may then
            // type a barcode, which replaces the scanned one for the rest of the run, including
            // the exposure images and the report.
            var expectedValues = exposureCalibration.ParseBarcode(barcode);
            if (expectedValues == null)
            {
                using (var valuesMissingForm = new CalibrationValuesMissingForm(barcode))
                {
                    if (valuesMissingForm.ShowDialog(this) != DialogResult.OK)
                    {
                        ShowResult("The ImageXplorer Test was cancelled: the test values are missing.", false);
                        return;
                    }
                    barcode = valuesMissingForm.EnteredBarcode;
                }
                // The entered barcode is parsed once, and if it still yields no values the test
                // stops rather than asking again.
                expectedValues = exposureCalibration.ParseBarcode(barcode);
                if (expectedValues == null)
                {
                    ShowResult($"The test values could not be read from '{barcode}'.", false);
                    return;
                }
                AddProgress($"Barcode entered: {barcode}");
            }

            AddProgress("Searching the test array ...");
            EdgesResult edges;
            try
            {
                // Only the two edge-search failures become a test result here. Any other exception
                // from the frame capture propagates to btnStart_Click and is shown as a test that
                // could not be completed.
                edges = await Task.Run(() => FindEdges(camera, _appSettings));
            }
            catch (Exception ex) when (ex is EdgesCalibrationService.EdgesShapesException || ex is EdgesCalibrationService.EdgesPlausibilityException)
            {
                ShowResult("The test array was not found: " + ex.Message, false);
                return;
            }
            AddProgress($"Test array found at x={edges.X}, y={edges.Y}, width={edges.Width}, height={edges.Height}.");

            AddProgress("Taking test images at several exposures ... this takes a few minutes.");
            // This is the long step, so it runs off the form's thread. The best exposure is then
            // picked by its deviation from the expected values, and IsDeviationInRange alone
            // decides pass or fail. SumDeviation is printed as a percentage with two decimals, so
            // 0.0345 shows as 3.45 percent.
            var allValues = await Task.Run(() => exposureCalibration.TakeImagesAndCalculateValues(camera, barcode, edges, expectedValues));
            var exposure = ExposureResult.FindOptimalExposureByDeviation(allValues, expectedValues);
            var isSuccessful = exposure.IsDeviationInRange();
            AddProgress($"Best exposure: {exposure.Values.Exposure} µs, deviation of the sum: {exposure.SumDeviation:P2} (allowed: {ExposureResult.MaxAllowedDeviation:P0}).");

            // Settings are stored before the report is written, so a failing report cannot undo a
            // passed test.
            if (isSuccessful)
            {
                StoreImageSettings(_appSettings, edges, exposure);
            }
            else
            {
                _logger.Warn($"ImageXplorer Test failed; deviation {exposure.SumDeviation:P2}.");
            }

            AddProgress("Writing the test report ...");
            // The report gets every measured exposure paired with the expected values, not only
            // the chosen one.
            var allExposureValues = allValues.Select(x => new ExposureResult(x, expectedValues)).ToList();
            // A report failure is only logged and listed in the progress; the final result still
            // follows the deviation check.
            try
            {
                var reportPath = await Task.Run(() => new CalibrationReportService(_appSettings).RenderCalibrationReport(barcode, edges, exposure, allExposureValues));
                AddProgress($"Test report saved to '{reportPath}'.");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Unable to write the test report: " + ex.Message);
                AddProgress("Unable to write the test report: " + ex.Message);
            }

            ShowResult(isSuccessful
                           ? $"The ImageXplorer Test passed. The new image settings (x={edges.X}, y={edges.Y}, width={edges.Width}, height={edges.Height}, exposure={exposure.Values.Exposure}) are saved."
                           : "The ImageXplorer Test failed: the deviation is above the allowed limit. The image settings were not changed.", isSuccessful);
        }

        /// <summary>
        /// Stores the test array's region and the exposure of a passed test as the new image
        /// settings, and the time of the test.
        /// </summary>
        internal static void StoreImageSettings(AppSettings appSettings, EdgesResult edges, ExposureResult exposure)
        {
            // All five values are set on the local value and then assigned back through the
            // ImageSettings setter in a single assignment.
            var imageSettings = appSettings.ImageSettings;
            imageSettings.X = edges.X;
            imageSettings.Y = edges.Y;
            imageSettings.Width = edges.Width;
            imageSettings.Height = edges.Height;
            imageSettings.Exposure = exposure.Values.Exposure;
            appSettings.ImageSettings = imageSettings;
            // Recorded only on this pass path, as UTC.
            appSettings.LastAutoCalibrationUtc = DateTime.UtcNow;
            _logger.Info($"ImageXplorer Test passed; new image settings {imageSettings}.");
        }

        /// <summary>
        /// Takes one full-sensor frame, with the camera's automatic exposure or the configured edge
        /// calibration exposure, and finds the test array in it.
        /// </summary>
        internal static EdgesResult FindEdges(ICameraManager camera, AppSettings appSettings)
        {
            // The frame spans the whole sensor, from 0,0 to XResolution by YResolution, because
            // the array's position is not known yet. The exposure argument is passed only when
            // automatic exposure is off.
            var pixels = appSettings.EdgeCalibrationAutoExposure
                             ? camera.AcquireSingle(0, 0, camera.XResolution, camera.YResolution)
                             : camera.AcquireSingle(0, 0, camera.XResolution, camera.YResolution, appSettings.EdgeCalibrationExposure);
            var bitmap = Pylon.ImageConverter.ConvertToBitmap(pixels, camera.XResolution, camera.YResolution);
            // The callback lets the edge service save any image it chooses under the log folder,
            // using the file name it supplies.
            return new EdgesCalibrationService(new Logger<EdgesCalibrationService>(), (image, fileName) => StoreImage(image, Path.Combine(appSettings.LogDirectoryPath, fileName)))
                .FindGridEdgesForImageXplorer(bitmap);
        }

        /// <summary>
        /// Keeps the frame the edges search looked at beside the log, like the exposure search's
        /// last image; a failure only logs.
        /// </summary>
        private static void StoreImage(Bitmap bitmap, string path)
        {
            // Saving is best effort: any exception is only traced, so a failed save never stops
            // the edge search.
            try
            {
                bitmap.Save(path, ImageFormat.Bmp);
            }
            catch (Exception ex)
            {
                _logger.Trace($"Unable to store {path}: {ex.Message}");
            }
        }

        private void AddProgress(string text)
        {
            _logger.Info(text);
            // Each line starts with the local time as hours, minutes and seconds, such as
            // 14:05:09.
            txtProgress.AppendText($"{DateTime.Now:HH:mm:ss} {text}{Environment.NewLine}");
        }

        /// <summary>
        /// The result is also logged and listed through AddProgress. It shows dark green for a pass
        /// and dark red for every stop or failure.
        /// </summary>
        private void ShowResult(string text, bool isSuccessful)
        {
            AddProgress(text);
            lblResult.ForeColor = isSuccessful ? Color.DarkGreen : Color.DarkRed;
            lblResult.Text = text;
        }

        /// <summary>
        /// Cancelling here also blocks the title-bar close and Alt+F4, which the disabled Close
        /// button alone would not cover.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The test keeps using the form until it ends.
            e.Cancel = IsBusy;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the intro text sits above a growing progress box, followed by the
        /// bold result line, with Start and Close side by side in a fixed 40-pixel row. The intro,
        /// progress box and result span both columns.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CalibrationForm));
            TableLayout = new TableLayoutPanel();
            lblIntro = new Label();
            txtProgress = new TextBox();
            lblResult = new Label();
            btnStart = new Button();
            btnClose = new Button();
            TableLayout.SuspendLayout();
            SuspendLayout();

            // TableLayout
            TableLayout.ColumnCount = 2;
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            TableLayout.Controls.Add(lblIntro, 0, 0);
            TableLayout.Controls.Add(txtProgress, 0, 1);
            TableLayout.Controls.Add(lblResult, 0, 2);
            TableLayout.Controls.Add(btnStart, 0, 3);
            TableLayout.Controls.Add(btnClose, 1, 3);
            TableLayout.Dock = DockStyle.Fill;
            TableLayout.Location = new Point(10, 10);
            TableLayout.Margin = new Padding(0);
            TableLayout.Name = "TableLayout";
            TableLayout.RowCount = 4;
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            TableLayout.Size = new Size(674, 413);
            TableLayout.TabIndex = 1;

            // lblIntro
            lblIntro.AutoSize = true;
            TableLayout.SetColumnSpan(lblIntro, 2);
            lblIntro.Dock = DockStyle.Top;
            lblIntro.Margin = new Padding(5);
            lblIntro.Name = "lblIntro";
            lblIntro.TabIndex = 2;
            lblIntro.Text = "Insert an ImageXplorer Test ALEX cartridge and press Start. The test reads the barcode, finds the test array, " +
                            "takes images at several exposures and stores the image settings that match the test values best. It takes a few minutes.";

            // txtProgress
            TableLayout.SetColumnSpan(txtProgress, 2);
            txtProgress.Dock = DockStyle.Fill;
            txtProgress.Margin = new Padding(5);
            txtProgress.Multiline = true;
            txtProgress.Name = "txtProgress";
            txtProgress.ReadOnly = true;
            txtProgress.ScrollBars = ScrollBars.Vertical;
            txtProgress.TabIndex = 3;

            // lblResult
            lblResult.AutoSize = true;
            TableLayout.SetColumnSpan(lblResult, 2);
            lblResult.Dock = DockStyle.Top;
            lblResult.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblResult.Margin = new Padding(5);
            lblResult.Name = "lblResult";
            lblResult.TabIndex = 4;

            // btnStart
            btnStart.Dock = DockStyle.Fill;
            btnStart.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnStart.Margin = new Padding(2);
            btnStart.Name = "btnStart";
            btnStart.TabIndex = 0;
            btnStart.Text = "Start";
            btnStart.UseVisualStyleBackColor = true;
            btnStart.Click += btnStart_Click;

            // btnClose
            btnClose.Dock = DockStyle.Fill;
            btnClose.Margin = new Padding(2);
            btnClose.Name = "btnClose";
            btnClose.TabIndex = 1;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;

            // CalibrationForm
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(694, 433);
            Controls.Add(TableLayout);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(2);
            Name = "CalibrationForm";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ImageXplorer Test";
            FormClosing += Form_FormClosing;
            TableLayout.ResumeLayout(false);
            TableLayout.PerformLayout();
            ResumeLayout(false);
        }
    }
}
