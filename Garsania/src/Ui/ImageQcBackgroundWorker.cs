/*
 * Runs ApplicationManager.CreateAndAnalyze5Measurements on the worker thread, passing the worker
 * itself so that call can use its progress reporting, which the constructor enables.
 */
using System.ComponentModel;

namespace Garsania.Ui
{
    public class ImageQcBackgroundWorker : BackgroundWorker
    {
        public ImageQcBackgroundWorker()
        {
            WorkerReportsProgress = true;
        }
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            var argument = (Argument) e.Argument;
            argument.AppManager.CreateAndAnalyze5Measurements(this);
            base.OnDoWork(e);
        }

        public class Argument
        {
            public ApplicationManager AppManager { get; }

            public Argument(ApplicationManager appManager)
            {
                AppManager = appManager;
            }
        }
    }
}
