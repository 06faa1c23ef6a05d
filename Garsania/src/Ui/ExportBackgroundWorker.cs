/*
 * Exports a set of measurements on a worker thread in each format the passed settings switch on.
 * Formats that take the whole id list (CSV, XLSX, ASTM, diagnosis pack) run first, each once; then
 * PDF, TIFF and image exports run per measurement, and progress is reported after each one. The
 * result is the number of measurements handled in that loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garsania.Settings;
using Garsania.Storage;
using Garsania.Export;

namespace Garsania.Ui
{
    public class ExportBackgroundWorker : BackgroundWorker
    {
        private readonly NLog.ILogger _logger = NLog.LogManager.GetLogger(nameof(ExportBackgroundWorker));
        public ExportBackgroundWorker()
        {
            WorkerReportsProgress = true;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            var argument = (Argument) e.Argument;
            var reportCount = 0;

            // With no ids the method returns before base.OnDoWork, so attached DoWork handlers do
            // not run and e.Result stays null; an empty list instead falls through, reports no
            // progress and yields 0.
            if (argument.MeasurementIds == null)
            {
                return;
            }

            // One storage and filename generator are shared by all exporters below.
            var storage = new MeasurementStorageService(Program.AppSettings);
            var filenameGenerator = new ExportFilenameGeneratorService();
            if (argument.AppSettings.ExportIncludeCsv)
            {
                var csvWorker = new CsvExportServiceWrapper(Program.AppSettings, storage);
                csvWorker.ExportCsv(argument.MeasurementIds);
            }

            if (argument.AppSettings.ExportIncludeXlsx)
            {
                var excelWorker = new ExcelExportServiceWrapper(Program.AppSettings, storage);
                excelWorker.ExportExcel(argument.MeasurementIds);
            }

            if (argument.AppSettings.ExportIncludeAstm)
            {
                var astmWorker = new AstmExportServiceWrapper(Program.AppSettings, storage);
                astmWorker.ExportAstm(argument.MeasurementIds);
            }
            // The returned path is only logged, not passed back to the caller.
            if (argument.AppSettings.ExportIncludeDiagnosisPack)
            {
                var exportService = new DiagnosisPackExportService(Program.AppSettings, storage);
                var filePath = exportService.ExportDiagnosisPack(argument.MeasurementIds);
                _logger.Info($"Exported diagnosis pack to '{filePath}'");
            }

            // Each per-measurement exporter is built fresh and given a one-element array, so
            // progress can advance between measurements.
            foreach (var measurementId in argument.MeasurementIds)
            {
                if (argument.AppSettings.ExportIncludePdf)
                {
                    var aPdfWorker = new PdfExportService(Program.AppSettings, storage, filenameGenerator);
                    aPdfWorker.ExportPdf(new[] { measurementId });
                }
                if (argument.AppSettings.ExportIncludeTiff)
                {
                    var aTiffWorker = new TiffExportService(Program.AppSettings, storage, filenameGenerator);
                    aTiffWorker.ExportTiff(new[] { measurementId });
                }

                if (argument.AppSettings.ExportIncludeImage)
                {
                    var aImgWorker = new BitmapExportService(Program.AppSettings, storage, filenameGenerator);
                    aImgWorker.ExportBitmap(new[] { measurementId });
                }
                reportCount++;
                // Percent done, rounded: with 3 ids the steps give 33, 67, then 100. Count() is
                // evaluated again on every pass.
                ReportProgress((int) Math.Round((100.0/argument.MeasurementIds.Count())*reportCount));
            }

            e.Result = reportCount;
            base.OnDoWork(e);
        }

        public class Argument
        {
            /// <summary>
            /// Decides which formats are exported; the exporters themselves are constructed with
            /// Program.AppSettings.
            /// </summary>
            public AppSettings AppSettings { get; }

            /// <summary>
            /// Gets the measurement ids.
            /// </summary>
            public IEnumerable<int> MeasurementIds { get; }

            public Argument(AppSettings appSettings, IEnumerable<int> measurementIds)
            {
                AppSettings = appSettings;
                MeasurementIds = measurementIds;
            }
        }
    }
}
