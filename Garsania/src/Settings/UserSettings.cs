/*
 * Holds the user's saved settings as a JSON object, with each property mapped to a snake_case key
 * through Newtonsoft's JsonProperty attribute. Seven string properties share their names with
 * DefaultSettings. Every non-string value is nullable, so a key missing from the file reads as
 * null rather than as false or zero. The class itself does no loading, saving or validation.
 */
using System;
using Newtonsoft.Json;

namespace Garsania.Settings
{
	public class UserSettings
	{
		/// <summary>
		/// The JSON key, not the property name, is what appears in the file. Renaming a property
		/// keeps saved files readable only while its PropertyName stays the same.
		/// </summary>
		[JsonProperty(PropertyName = "data_directory")]
		public string DataDirectoryPath { get; set; }

		/// <summary>
		/// Null means the file has no dpi key; this class chooses no fallback.
		/// </summary>
		[JsonProperty(PropertyName = "dpi")]
		public int? Dpi { get; set; }

		[JsonProperty(PropertyName = "barcode_settings")]
		public string BarcodeSettingsString { get; set; }

		/// <summary>
		/// Takes the same form as DefaultSettings.GuiVisibilityString, a string of T/F characters.
		/// Nothing here checks its length or its characters.
		/// </summary>
		[JsonProperty(PropertyName = "gui_visibility")]
		public string GuiVisibilityString { get; set; }

		[JsonProperty(PropertyName = "image_settings")]
		public string ImageSettingsString { get; set; }

		[JsonProperty(PropertyName = "calibration")]
		public string Calibration { get; set; }

		[JsonProperty(PropertyName = "api_url")]
		public string ApiUrl { get; set; }

		[JsonProperty(PropertyName = "website_url")]
		public string WebsiteUrl { get; set; }

		/// <summary>
		/// Nullable like every flag here: a missing key reads as null, which callers can tell apart
		/// from an explicit false.
		/// </summary>
		[JsonProperty(PropertyName = "display_research_spots")]
		public bool?  DisplayResearchSpots{ get; set; }

		[JsonProperty(PropertyName = "automatically_adjust_array_edges")]
		public bool? AutomaticallyAdjustArrayEdges { get; set; }

		[JsonProperty(PropertyName = "log_detailed_background_pixels")]
		public bool? LogDetailedBackgroundPixels { get; set; }

		[JsonProperty(PropertyName = "definitions_directory")]
		public string DefinitionsDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "definitions_custom_directory")]
		public string DefinitionsCustomDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "export_directory")]
		public string ExportDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "db_directory")]
		public string DbDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "report_templates_defaults_directory")]
		public string ReportTemplatesDefaultsDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "report_templates_custom_directory")]
		public string ReportTemplatesCustomDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "translations_directory")]
		public string TranslationsDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "translations_custom_directory")]
		public string TranslationsCustomDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "import_directory")]
		public string ImportDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "temp_directory")]
		public string TempDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "logs_directory")]
		public string LogDirectoryPath { get; set; }

		[JsonProperty(PropertyName = "export_filename_template")]
		public string ExportFilenameTemplate { get; set; }

		[JsonProperty(PropertyName = "selected_report_template")]
		public string SelectedReportTemplate { get; set; }

		/// <summary>
		/// Stored under the key "api_key", which differs from the property name.
		/// </summary>
		[JsonProperty(PropertyName = "api_key")]
		public string ApiLicenseKey { get; set; }

		[JsonProperty(PropertyName = "export_include_pdf")]
		public bool? ExportIncludePdf { get; set; }

		[JsonProperty(PropertyName = "export_include_tiff")]
		public bool? ExportIncludeTiff { get; set; }

		[JsonProperty(PropertyName = "export_include_image")]
		public bool? ExportIncludeImage { get; set; }

		[JsonProperty(PropertyName = "export_include_csv")]
		public bool? ExportIncludeCsv { get; set; }

		[JsonProperty(PropertyName = "export_include_xlsx")]
		public bool? ExportIncludeXlsx { get; set; }

		[JsonProperty(PropertyName = "export_include_astm")]
		public bool? ExportIncludeAstm { get; set; }

		[JsonProperty(PropertyName = "export_include_diagnosispack")]
		public bool? ExportIncludeDiagnosisPack { get; set; }

		[JsonProperty(PropertyName = "historic_measurements_grid_sorting")]
		public string HistoricMeasurementsGridSorting { get; set; }

		[JsonProperty(PropertyName = "report_include_sample_date")]
		public bool? ReportIncludeSampleDate { get; set; }

		[JsonProperty(PropertyName = "report_include_assay_date")]
		public bool? ReportIncludeAssayDate { get; set; }

		[JsonProperty(PropertyName = "report_include_test_date")]
		public bool? ReportIncludeTestDate { get; set; }

		[JsonProperty(PropertyName = "report_include_approval_date")]
		public bool? ReportIncludeApprovalDate { get; set; }

		[JsonProperty(PropertyName = "report_include_print_date")]
		public bool? ReportIncludePrintDate { get; set; }

		[JsonProperty(PropertyName = "report_include_total_ige")]
		public bool? ReportIncludeTotalIge { get; set; }

		[JsonProperty(PropertyName = "report_include_cross_reactive_information")]
		public bool? ReportIncludeCrossReactiveInformation { get; set; }

		[JsonProperty(PropertyName = "report_include_cross_reactive_information_allergens")]
		public bool? ReportIncludeCrossReactiveInformationAllergens { get; set; }

		[JsonProperty(PropertyName = "report_include_all_results")]
		public bool? ReportIncludeAllResults { get; set; }

		/// <summary>
		/// With Newtonsoft's default settings an enum is written as its number. Reordering or
		/// inserting members of ReportDetailsSortOrder would therefore change what existing files
		/// mean.
		/// </summary>
		[JsonProperty(PropertyName = "report_details_sort_order")]
		public ReportDetailsSortOrder? ReportDetailsSortOrder { get; set; }

		[JsonProperty(PropertyName = "report_include_allergenius")]
		public bool? ReportIncludeAllergenius { get; set; }

		[JsonProperty(PropertyName = "use_hardcoded_camera_manager")]
		public bool? UseHardcodedCameraManager { get; set; }

		[JsonProperty(PropertyName = "store_raw_image_data")]
		public bool? StoreRawImageData { get; set; }

		/// <summary>
		/// The property name and the JSON key differ: the value is stored under
		/// last_imagexplorer_test_run_utc, so saved files must be searched for that key.
		/// </summary>
		[JsonProperty(PropertyName = "last_imagexplorer_test_run_utc")]
		public DateTime? LastAutoCalibrationUtc { get; set; }

		[JsonProperty(PropertyName = "imagexplorer_illumination_ms")]
		public int? ImageXplorerIlluminationMs { get; set; }

		/// <summary>
		/// Unlike the other ImageXplorer numbers, this is a long, so stored values beyond the int
		/// range still deserialize.
		/// </summary>
		[JsonProperty(PropertyName = "imagexplorer_throughput_limit")]
		public long? ImageXplorerThroughputLimit { get; set; }

		[JsonProperty(PropertyName = "imagexplorer_enable_throughput_limit_mode")]
		public bool? ImageXplorerEnableThroughputLimitMode { get; set; }

		[JsonProperty(PropertyName = "imagexplorer_calibration_slowdown_ms")]
		public int? ImageXplorerCalibrationSlowdownMs { get; set; }

		[JsonProperty(PropertyName = "edge_calibration_exposure")]
		public int? EdgeCalibrationExposure { get; set; }

		[JsonProperty(PropertyName = "edge_calibration_auto_exposure")]
		public bool? EdgeCalibrationAutoExposure { get; set; }
	}
}
