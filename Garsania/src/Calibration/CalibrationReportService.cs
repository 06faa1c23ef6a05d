/*
 * Renders the ImageXplorer test report as a PDF in the export directory and returns its path. A
 * Razor template from the Files/ImageXplorerTestReportTemplates folder next to the assembly is
 * filled with a view model holding the edges, the chosen exposure, up to 19 exposure values sorted
 * by exposure, the camera serial and the barcode. PdfGeneratorService then turns that HTML into
 * the PDF file. CalibrationReportViewModel is the model the template reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;
using Garsania.Analysis;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Calibration.Edges;
using Garsania.Analysis.Calibration.Exposure;
using Garsania.Pylon;
using Garsania.Analysis.Qc;
using Garsania.Settings;
using RazorLight;

namespace Garsania.Calibration
{
    public class CalibrationReportService
    {
        private readonly IAppSettings _appSettings;
        private readonly ILogger _logger;

        public CalibrationReportService(IAppSettings appSettings)
        {
            _appSettings = appSettings;
            _logger = LogManager.GetLogger("CalibrationReportService");
        }

        public string RenderCalibrationReport(
            string barcodeId,
            EdgesResult edges,
            ExposureResult exposure,
            IList<ExposureResult> allExposureValues)
        {
            // The file name holds the local time to the second, so two reports rendered in the
            // same second get the same path.
            var reportPath = Path.Combine(_appSettings.ExportDirectoryPath, $"ImageXplorer_Test_Report_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.pdf");
            var pdfOptions = new PdfOptions();

            var html = GenerateHtml(barcodeId, edges, exposure, allExposureValues);

            var htmlToPdf = new PdfGeneratorService(_appSettings);
            htmlToPdf.RenderHtmlToPdf(pdfOptions, html, null, reportPath);

            _logger.Info($"Test report saved to '{reportPath}'.");

            return reportPath;
        }

        private string GenerateHtml(string barcodeId, EdgesResult edges, ExposureResult exposure, IList<ExposureResult> allExposureValues)
        {
            // The template folder is located relative to the running assembly's directory, so the
            // Files folder must be shipped next to it.
            var dir = Path.GetDirectoryName(this.GetType().Assembly.Location);
            var engine = new RazorLightEngineBuilder()
                .SetOperatingAssembly(this.GetType().Assembly)
                .UseFileSystemProject(Path.Combine(dir, "Files", "ImageXplorerTestReportTemplates"))
                .UseMemoryCachingProvider()
                .Build();

            // If no camera is available the serial stays an empty string and the report is still
            // rendered.
            var cameraManager = Program.GetCameraManager(false);
            var cameraSerialNumber = "";
            if (cameraManager.IsCameraAvailable() == CameraAvailableResult.Available)
            {
                cameraSerialNumber = cameraManager.SerialNumber;
            }

            // IsSuccessful comes from the chosen exposure's deviation check alone, and the edges
            // play no part in it.
            var model = new CalibrationReportViewModel
            {
                Exposure = exposure,
                Edges = edges,
                AllExposureValues = allExposureValues.OrderBy(x => x.Values.Exposure).ToList(),
                IsSuccessful = exposure.IsDeviationInRange(),
                CameraSerial = cameraSerialNumber,
                BarcodeId = barcodeId,
            };
            // Keeps a middle window of 19 values. With 25 values, toRemove is 3, so 3 are dropped
            // at each end. With 24, integer division gives 2, so 2 are dropped at the low end and
            // 3 at the high end.
            if (model.AllExposureValues.Count > 19)
            {
                var toRemove = (model.AllExposureValues.Count - 19) / 2;
                model.AllExposureValues = model.AllExposureValues.Skip(toRemove).Take(19).ToList();
            }

            // The async render is waited on synchronously, so this method blocks until the HTML is
            // ready.
            return engine.CompileRenderAsync("index", model).GetAwaiter().GetResult();
        }
    }

    public class CalibrationReportViewModel
    {
        /// <summary>
        /// Date and User are computed each time they are read. Date is in UTC, while the PDF file
        /// name uses local time.
        /// </summary>
        public DateTime Date => DateTime.UtcNow;
        /// <summary>
        /// Trim removes leading and trailing backslashes and spaces, so an empty domain leaves just
        /// the user name.
        /// </summary>
        public string User => (Environment.UserDomainName + "\\" + Environment.UserName).Trim('\\', ' ');
        public string CameraSerial { get; set; }
        public bool IsSuccessful { get; set; }
        public EdgesResult Edges { get; set; }
        public ExposureResult Exposure { get; set; }
        public IList<ExposureResult> AllExposureValues { get; set; }
        public string BarcodeId { get; set; }
    }
}
