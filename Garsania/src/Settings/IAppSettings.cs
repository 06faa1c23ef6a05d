/*
 * Application settings and the sort order of report details. Directory paths, templates and camera
 * settings are read-only through IAppSettings. The report-content switches and the sort order also
 * have setters, so callers can change what a report includes at run time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Garsania.Settings
{
    /// <summary>
    /// StringEnumConverter makes Json.NET write and read the EnumMember text instead of the number.
    /// For example, Value is written as "descending_by_value", and that text is read back to Value.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReportDetailsSortOrder
    {
        [EnumMember(Value = "alphabetically_by_allergen")]
        Allergen,

        [EnumMember(Value = "descending_by_value")]
        Value,

        [EnumMember(Value = "alphabetically_by_name")]
        Name
    }

    /// <summary>
    /// Holds application configuration
    /// </summary>
    public interface IAppSettings
    {
        string ExportDirectoryPath { get; }
        
        string DbDirectoryPath { get; }
        string DefinitionsDirectoryPath { get; }
        
        string DefinitionsCustomDirectoryPath { get; }

        string ExportFilenameTemplate { get; }
        string TempDirectoryPath { get; }

        string TranslationsDirectoryPath { get; }
        
        string TranslationsCustomDirectoryPath { get; }

        string ReportTemplatesDefaultsDirectoryPath { get; }
        
        string ReportTemplatesCustomDirectoryPath { get; }
        
        string SelectedReportTemplate { get; }

        /// <summary>
        /// The report switches here and down to ReportIncludeAllergenius can all be set as well as
        /// read, unlike the paths above.
        /// </summary>
        bool ReportIncludeSampleDate { get; set; }

        bool ReportIncludeAssayDate { get; set; }

        bool ReportIncludeTestDate { get; set; }

        bool ReportIncludeApprovalDate { get; set; }

        bool ReportIncludePrintDate { get; set; }

        bool ReportIncludeTotalIge { get; set; }
        
        bool ReportIncludeCrossReactiveInformation { get; set; }
        bool ReportIncludeCrossReactiveInformationAllergens { get; set; }
        
        bool ReportIncludeAllResults { get; set; }
        
        ReportDetailsSortOrder ReportDetailsSortOrder { get; set; }

        bool ReportIncludeAllergenius { get; set; }

        BarcodeCameraSettings BarcodeSettings { get; }

        int EdgeCalibrationExposure { get; }

        string ImportDirectoryPath { get; }

        string LogDirectoryPath { get; }

        /// <summary>
        /// Delay between each move in imageXplorer calibration.
        /// </summary>
        int? ImageXplorerCalibrationSlowdownMs { get; }
    }
}
