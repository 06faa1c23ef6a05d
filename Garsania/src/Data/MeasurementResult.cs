/*
 * Holds one measurement: identifying text, dates, current and original pixel buffers, the analysis
 * data set, QC and approval state, drawing state, and Allergenius inputs and report.
 * AnalyzeWithoutGridFinding maps it into an AnalysisResult, aligns, crops and requantifies that,
 * copies the results back, logs background statistics and saves the measurement. ResetResults
 * clears computed values and QC state. The Allergenius report is kept as a JSON string and exposed
 * as a typed object through AllergeniusReportValue.
 */
using System;
using System.Drawing;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Garsania.Allergenius;
using Garsania.Analysis;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Qc;
using Garsania.Settings;
using Garsania.Storage;

namespace Garsania.Data
{
    [Serializable]
    public class MeasurementResult
    {
        public int UID;
        public string Barcode;
        public string SampleCode;
        public string PatientCode;
        public string PatientName;
        public string Info;
        public string Operator;
        public string ImagerSerial;

        public string DocInfo;
        public Rectangle imageSize, originalSize;

        public AnalysisDataSet AnalysisDataSet;

        /// <summary>
        /// Only TestingDate and MDate are set by the constructor. The others keep
        /// DateTime.MinValue, which the Has*Date checks treat as absent.
        /// </summary>
        public DateTime MDate, TestingDate, SamplingDate, DateOfBirth, ApprovalDate, AssayDate;
        public ushort[] Pixels;

        public ushort[] originalPixels;
        public bool Approved;

        public bool ProcessingComplete;
        public PointF[] IgECalibrators;
        public string MODPanelsSelection;

        public const String QcNa = "NA";
        public const String QcOk = "OK";
        public const String QcFail = "FAIL";
        public const String QcApproved = "Approved";
        public const int SizeChange = 25;
        public String QCResult;

        public string AutomaticQcResult { get; set; }

        /// <summary>
        /// The bitmap is excluded from serialization and must be rebuilt after loading.
        /// </summary>
        [NonSerialized]
        public Bitmap Bitmap;
        public float DrawScalingFactor;
        public RectangleF arrayRectangle;
        public Point trackStart, trackEnd, selectStart;
        public bool multiSelect;
        public ActionMode ActionMode;
        public bool isTracking;
        public DrawingMode drawingMode = DrawingMode.Normal;

        public bool selected;

        public double curveCorrQC; // Quality control of Standard Curve fit

        /// <summary>
        /// Excluded from serialization and filled by AnalyzeWithoutGridFinding, so it is null on a
        /// freshly loaded measurement until that runs.
        /// </summary>
        [NonSerialized]
        public AnalysisResult AnalysisResult;

        [Obsolete("Only used for deserialization of old stored measurements")]
        public Api.ReportResponse AllergeniusReport;
        [Obsolete("Only used for deserialization of old stored measurements")]
        public Api.RequestGender? Gender;
        [Obsolete("Only used for deserialization of old stored measurements")]
        public Api.RequestEnvironment? Environment;

        [Obsolete("Only used for deserialization of old stored measurements")]
        public System.Collections.Generic.IEnumerable<Api.ReportRequest.RequestPatient.RequestSymptom> Symptoms;

        /// <summary>
        /// Backing store for AllergeniusReportValue. Only this string is persisted for the report.
        /// </summary>
        public string AllergeniusReportJsonString;

        public AllergeniusGender? AllergeniusGender;
        public int? Age;
        public AllergeniusEnvironment? AllergeniusEnvironment;
        public System.Collections.Generic.IEnumerable<AllergeniusSymptom> AllergeniusSymptoms;

        /// <summary>
        /// The getter parses the JSON again on every read and returns null for empty, whitespace or
        /// unparseable text. Setting null clears the string.
        /// </summary>
        public AllergeniusResponse AllergeniusReportValue
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(AllergeniusReportJsonString))
                {
                    try
                    {
                        return JsonConvert.DeserializeObject<AllergeniusResponse>(AllergeniusReportJsonString);
                    }
                    catch
                    {
                    }
                }

                return null;
            }
            set
            {
                AllergeniusReportJsonString = value == null ? null : JsonConvert.SerializeObject(value);
            }
        }

        /// <summary>
        /// Version is taken from the barcode prefix (01 or 02), ignoring case. A null barcode
        /// yields false for both.
        /// </summary>
        public bool IsAlexVersion1 => (Barcode ?? "").StartsWith("01", StringComparison.CurrentCultureIgnoreCase);
        public bool IsAlexVersion2 => (Barcode ?? "").StartsWith("02", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// True if either the current JSON report or the older report object has at least one part.
        /// Each read of AllergeniusReportValue parses the JSON again.
        /// </summary>
        public bool HasAllergeniusData =>
            (AllergeniusReportValue != null && AllergeniusReportValue.Parts.Any())
            || (AllergeniusReport != null && AllergeniusReport.Report.Any());

        /// <summary>
        /// Starts with empty strings, QC NA, testing and measurement dates at local now, and
        /// Operator as domain backslash user. Unlike the report view model, this value is not
        /// trimmed.
        /// </summary>
        public MeasurementResult(float drawScalingFactor)
        {
            Barcode = string.Empty;
            SampleCode = string.Empty;
            PatientCode = string.Empty;
            PatientName = string.Empty;
            MODPanelsSelection = string.Empty;
            QCResult = QcNa;
            AutomaticQcResult = null;
            TestingDate = DateTime.Now;
            MDate = DateTime.Now;
            Operator = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
            imageSize = new Rectangle(0, 0, 0, 0);
            AnalysisDataSet = new AnalysisDataSet();
            ActionMode = ActionMode.MoveArray;
            multiSelect = false;
            drawingMode = DrawingMode.Normal;
            DrawScalingFactor = drawScalingFactor;
        }

        /// <summary>
        /// Order matters: the result is mapped from this object, aligned, cropped and requantified,
        /// then mapped back, so this measurement holds the new values before statistics are logged
        /// and before it is saved. The parameter appSettings only feeds the definitions provider.
        /// The logging switch and the storage service use Program.AppSettings.
        /// </summary>
        public void AnalyzeWithoutGridFinding(IAppSettings appSettings, ILogger<AnalyzeService> logger)
        {
            var qcServiceFactory = new QcServiceFactory(
                new Logger<IQcService>(),
                new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>()));
            var garsaniaAnalysisService = new AnalysisService(
                new Logger<AnalysisService>(),
                new GarsaniaDefinitionsProvider(appSettings),
                qcServiceFactory
            );
            // Replaces any previous AnalysisResult on this instance.
            this.AnalysisResult = new AnalysisResultMapper().Map(this);

            this.AnalysisResult.AlignFeatures();

            this.AnalysisResult.CropImage();

            garsaniaAnalysisService.ReQuantify(this.AnalysisResult);

            // Copies the requantified values from AnalysisResult back into this measurement's
            // fields.
            new AnalysisResultMapper().Map(this.AnalysisResult, this);

            var statistics = new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>());
            var statisticsResult = statistics.Calculate(this.AnalysisResult);
            // When enabled, one log line is written per background pixel, with original and
            // cropped-array coordinates.
            if (Program.AppSettings.LogDetailedBackgroundPixels)
            {
                logger.LogInformation("Logging detailed background pixels, because this is enabled in settings. Format is [X]:[Y]=[VALUE] ([X Cropped Array]:[Y Cropped Array])");
                foreach (var p in statisticsResult.BackgroundPixels)
                {
                    logger.LogInformation($"{p.OriginalCoordinates.X}:{p.OriginalCoordinates.Y}={p.OriginalValue} ({p.CroppedCoordinates.X}:{p.CroppedCoordinates.Y})");
                }
            }

            statistics.LogResult(statisticsResult);

            // TestingDate is set just before saving, so the stored record carries the time of this
            // re-analysis.
            TestingDate = DateTime.Now;

            new MeasurementStorageService(Program.AppSettings).Save(this);
        }

        /// <summary>
        /// Zeroes every signal, noise and value column of each analytic row and returns QC to NA,
        /// unapproved and incomplete. Pixels and layout are kept.
        /// </summary>
        public void ResetResults()
        {
            foreach (var row in AnalysisDataSet.AnalyticData)
            {
                row.SignalMean = 0;
                row.SignalMedian = 0;
                row.SignalPixels = 0;
                row.SignalSD = 0;
                row.NoiseMean = 0;
                row.NoiseMedian = 0;
                row.NoisePixels = 0;
                row.NoiseSD = 0;
                row.CalibratedValue = 0;
                row.SignalIntegration = 0;
                row.Value = 0;
            }

            QCResult = QcNa;
            AutomaticQcResult = null;
            Approved = false;
            ProcessingComplete = false;
        }

        /// <summary>
        /// Reads the rotation of the first Info entry, so at least one entry must exist.
        /// </summary>
        public double GetRotation()
        {
            return AnalysisDataSet.Info[0].Rotation;
        }

        /// <summary>
        /// A year above 2000 counts as set, so the default DateTime.MinValue (year 1) means no
        /// date.
        /// </summary>
        public bool HasSamplingDate => SamplingDate.Year > 2000;
        public bool HasAssayDate => AssayDate.Year > 2000;
        public bool HasApprovalDate => ApprovalDate.Year > 2000;
    }
}
