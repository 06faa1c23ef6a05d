using System;
using System.Windows.Forms;
using System.ComponentModel;
using Garsania.Data;

namespace Garsania.Ui
{
    /// <summary>
    /// Analyzes one measurement in the background, reporting progress, and hands the measurement
    /// back as the result.
    /// </summary>
    public class AnalyzeBackgroundWorker : BackgroundWorker
    {
        public AnalyzeBackgroundWorker()
        {
            WorkerReportsProgress = true;
        }
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            var argument = (Argument) e.Argument;

            var analyzeService = new AnalyzeService();
            analyzeService.Analyze(argument.Measurement, Program.AppSettings, ReportProgress);

            e.Result = argument.Measurement;

            base.OnDoWork(e);
        }
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A null measurement or null QC result counts as not OK, so the warning is also shown
            // then; the comparison ignores case. It is shown on the UI thread: under Mono a message
            // box on the worker thread takes the window events from it and the program hangs.
            if (!((e.Error == null ? e.Result as MeasurementResult : null)?.QCResult ?? "").Equals("OK", StringComparison.InvariantCultureIgnoreCase))
            {
                MessageBox.Show("Please note: The QC for this measurement was not OK.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            base.OnRunWorkerCompleted(e);
        }

        public class Argument
        {
            public MeasurementResult Measurement { get; }

            public Argument(MeasurementResult measurement)
            {
                Measurement = measurement;
            }
        }
    }
}
