/*
 * Chooses a QC implementation from the barcode's first two characters and builds a new one on each
 * call, passing on the shared logger and background statistics service.
 */
using Microsoft.Extensions.Logging;
using Garsania.Analysis.Analysis;

namespace Garsania.Analysis.Qc
{
    public class QcServiceFactory
    {
        private readonly ILogger<IQcService> _logger;
        private readonly BackgroundStatisticsService _backgroundStatisticsService;

        public QcServiceFactory(ILogger<IQcService> logger, BackgroundStatisticsService backgroundStatisticsService)
        {
            _logger = logger;
            _backgroundStatisticsService = backgroundStatisticsService;
        }

        public IQcService GetQcService(string barcode)
        {
            // Null, empty or blank barcodes get the no-op service rather than an exception, just
            // like any unrecognised prefix.
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return new EmptyQcService();
            }

            if (barcode.StartsWith("01"))
            {
                return new Alex01QcService(_logger, _backgroundStatisticsService);
            }

            // Barcodes starting with "99" share the version-2 checks.
            if (barcode.StartsWith("02") || barcode.StartsWith("99"))
            {
                return new Alex02QcService(_logger, _backgroundStatisticsService);
            }

            return new EmptyQcService();
        }
    }
}
