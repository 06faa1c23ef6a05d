/*
 * Exposes the application's options as properties that merge a user override with a fallback and
 * save on change. Most getters return the UserSettings member when it is non-null, and otherwise a
 * value from DefaultSettings, a fixed constant, or a path built under DataDirectoryPath. Most
 * setters store null when the new value equals that fallback, so the JSON that AppSettingsService
 * writes with nulls omitted keeps only real overrides. Apart from RenderGrid, every setter ends in
 * AppSettingsService.SaveSettings, which rewrites the whole file on each assignment. The Display*
 * flags and the two camera-settings properties are views over stored strings, and they save
 * through those strings' setters.
 */
using System;
using System.IO;
using Garsania.Export;

namespace Garsania.Settings
{
    public class AppSettings : IAppSettings
    {
        /// <summary>
        /// Read only, as the fallback for options that have one there; AppSettingsService passes in
        /// the instance it created.
        /// </summary>
        private readonly DefaultSettings _defaultSettings;
        /// <summary>
        /// Holds only overrides, where null means use the fallback. Every setter mutates this
        /// object, and it is serialized whole on each save.
        /// </summary>
        private readonly UserSettings _userSettings;
        /// <summary>
        /// Called after each change to persist _userSettings; LoadSettings passes the service
        /// itself here.
        /// </summary>
        private readonly AppSettingsService _appSettingsService;

        /// <summary>
        /// Relative fallbacks with no base directory, unlike TranslationsDirectoryPath, whose
        /// fallback is anchored to the application base directory.
        /// </summary>
        private readonly string _definitionsDirectoryPathDefault = Path.Combine("Files", "Definitions");
        private readonly string _reportTemplatesDefaultsDefault = Path.Combine("Files", "ReportTemplates");

        /// <summary>
        /// Kept only in memory. It is not part of UserSettings, is never saved, and starts as true
        /// in each new instance.
        /// </summary>
        public bool RenderGrid { get; set; } = true;

        public AppSettings(DefaultSettings defaultSettings, UserSettings userSettings, AppSettingsService appSettingsService)
        {
            _defaultSettings = defaultSettings;
            _userSettings = userSettings;
            _appSettingsService = appSettingsService;
        }

        public string DataDirectoryPath
        {
            // Root for most of the derived folder fallbacks below, which are recomputed from it on
            // each read.
            get => _userSettings.DataDirectoryPath ?? _defaultSettings.DataDirectoryPath;
            set
            {
                // Null is turned into "" so Equals can run. A null value and a case-insensitive
                // match of the default both store null and clear the override: if the default were
                // Data, setting DATA stores null, and the getter again returns the default's own
                // spelling.
                _userSettings.DataDirectoryPath = (value ?? "").Equals(_defaultSettings.DataDirectoryPath, StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string BarcodeSettingsString
        {
            get => _userSettings.BarcodeSettingsString ?? _defaultSettings.BarcodeSettingsString;
            set
            {
                // Unlike the path properties, these string options compare with ==, which is
                // ordinal and case-sensitive. A value that differs from the default only in case
                // is stored as an override, and null is stored as null, which reads back the
                // default.
                _userSettings.BarcodeSettingsString = value == _defaultSettings.BarcodeSettingsString ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string GuiVisibilityString
        {
            get => _userSettings.GuiVisibilityString ?? _defaultSettings.GuiVisibilityString;
            set
            {
                // Also written by the Display* setters below. A rebuilt string that ends up equal
                // to the default is stored as null.
                _userSettings.GuiVisibilityString = value == _defaultSettings.GuiVisibilityString ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ImageSettingsString
        {
            get => _userSettings.ImageSettingsString ?? _defaultSettings.ImageSettingsString;
            set
            {
                _userSettings.ImageSettingsString = value == _defaultSettings.ImageSettingsString ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string Calibration
        {
            get => _userSettings.Calibration ?? _defaultSettings.Calibration;
            set
            {
                _userSettings.Calibration = value == _defaultSettings.Calibration ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ApiUrl
        {
            get => _userSettings.ApiUrl ?? _defaultSettings.ApiUrl;
            set
            {
                _userSettings.ApiUrl = (value ?? "").Equals(_defaultSettings.ApiUrl, StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string WebsiteUrl
        {
            get => _userSettings.WebsiteUrl ?? _defaultSettings.WebsiteUrl;
            set
            {
                _userSettings.WebsiteUrl = (value ?? "").Equals(_defaultSettings.WebsiteUrl, StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool AutomaticallyAdjustArrayEdges
        {
            get => _userSettings.AutomaticallyAdjustArrayEdges ?? true;
            set
            {
                // Default-true pattern: true is stored as null and only false is written, so the
                // getter's ?? true restores true when the key is absent from the file.
                _userSettings.AutomaticallyAdjustArrayEdges = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool LogDetailedBackgroundPixels
        {
            get => _userSettings.LogDetailedBackgroundPixels ?? false;
            set
            {
                // Default-false pattern: only true is written, and false becomes null, which the
                // getter's ?? false reads back.
                _userSettings.LogDetailedBackgroundPixels = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool DisplayResearchSpots
        {
            get => _userSettings.DisplayResearchSpots ?? false;
            set
            {
                _userSettings.DisplayResearchSpots = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string DefinitionsDirectoryPath
        {
            // The fallback is the relative path in _definitionsDirectoryPathDefault, not a folder
            // under DataDirectoryPath.
            get => _userSettings.DefinitionsDirectoryPath ?? _definitionsDirectoryPathDefault;
            set
            {
                _userSettings.DefinitionsDirectoryPath = (value ?? "").Equals(_definitionsDirectoryPathDefault, StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string DefinitionsCustomDirectoryPath
        {
            // The fallback is Path.Combine(DataDirectoryPath, "Definitions"), recomputed on each
            // read. It follows later changes to DataDirectoryPath, while an explicit override
            // stays where it was.
            get => _userSettings.DefinitionsCustomDirectoryPath ?? Path.Combine(DataDirectoryPath, "Definitions");
            set
            {
                // The comparison uses the current DataDirectoryPath. With data root D, setting
                // Path.Combine(D, "Definitions") in any letter case clears the override, while a
                // path saved earlier under another root stays stored as an override.
                _userSettings.DefinitionsCustomDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "Definitions"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ExportDirectoryPath
        {
            // Same derived-from-DataDirectoryPath pattern as DefinitionsCustomDirectoryPath, with
            // Export as the subfolder.
            get => _userSettings.ExportDirectoryPath ?? Path.Combine(DataDirectoryPath, "Export");
            set
            {
                _userSettings.ExportDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "Export"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string DbDirectoryPath
        {
            get => _userSettings.DbDirectoryPath ?? Path.Combine(DataDirectoryPath, "Db");
            set
            {
                // Db subfolder under the data root; a case-insensitive match clears the override.
                _userSettings.DbDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "Db"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ReportTemplatesDefaultsDirectoryPath
        {
            // The fallback is the relative path in _reportTemplatesDefaultsDefault, so it does not
            // move with DataDirectoryPath.
            get => _userSettings.ReportTemplatesDefaultsDirectoryPath ?? _reportTemplatesDefaultsDefault;
            set
            {
                _userSettings.ReportTemplatesDefaultsDirectoryPath = (value ?? "").Equals(_reportTemplatesDefaultsDefault, StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ReportTemplatesCustomDirectoryPath
        {
            get => _userSettings.ReportTemplatesCustomDirectoryPath ?? Path.Combine(DataDirectoryPath, "ReportTemplates");
            set
            {
                // The custom templates folder derives from the data root, while the defaults
                // folder above does not.
                _userSettings.ReportTemplatesCustomDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "ReportTemplates"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ImportDirectoryPath
        {
            get => _userSettings.ImportDirectoryPath ?? Path.Combine(DataDirectoryPath, "Import");
            set
            {
                // Import, Temp and Logs below use the same derived-path folding as the other
                // data-root folders.
                _userSettings.ImportDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "Import"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string TempDirectoryPath
        {
            get => _userSettings.TempDirectoryPath ?? Path.Combine(DataDirectoryPath, "Temp");
            set
            {
                _userSettings.TempDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "Temp"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }        
        public string LogDirectoryPath
        {
            get => _userSettings.LogDirectoryPath ?? Path.Combine(DataDirectoryPath, "Logs");
            set
            {
                _userSettings.LogDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "Logs"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }        
        public string TranslationsDirectoryPath
        {
            // The fallback is anchored to the application's base directory rather than to
            // DataDirectoryPath or the working directory, so changing the data root never moves
            // it.
            get => _userSettings.TranslationsDirectoryPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files", "Translations");
            set
            {
                _userSettings.TranslationsDirectoryPath = (value ?? "").Equals(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files", "Translations"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }        
        public string TranslationsCustomDirectoryPath
        {
            get => _userSettings.TranslationsCustomDirectoryPath ?? Path.Combine(DataDirectoryPath, "Translations");
            set
            {
                // The custom translations folder derives from the data root, unlike
                // TranslationsDirectoryPath above.
                _userSettings.TranslationsCustomDirectoryPath = (value ?? "").Equals(Path.Combine(DataDirectoryPath, "Translations"), StringComparison.OrdinalIgnoreCase) ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ExportFilenameTemplate
        {
            // A new ExportFilenameGeneratorService is created on every read and write to obtain
            // the default template. The override is kept only when it differs from that template
            // by ordinal comparison.
            get => _userSettings.ExportFilenameTemplate ?? new ExportFilenameGeneratorService().GetDefaultFilenameTemplate();
            set
            {
                _userSettings.ExportFilenameTemplate = value == new ExportFilenameGeneratorService().GetDefaultFilenameTemplate() ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string SelectedReportTemplate
        {
            get => _userSettings.SelectedReportTemplate ?? "";
            set
            {
                // The empty string is the fallback. Setting "" stores null, and setting null also
                // stores null, so both read back as "".
                _userSettings.SelectedReportTemplate = value == "" ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string ApiLicenseKey
        {
            get => _userSettings.ApiLicenseKey ?? "";
            set
            {
                // As with SelectedReportTemplate, "" and null both clear the key, so an empty key
                // is never written to the file.
                _userSettings.ApiLicenseKey = value == "" ? null : value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ExportIncludePdf
        {
            get => _userSettings.ExportIncludePdf ?? true;
            set
            {
                // PDF and CSV export default to on and are stored only when false. TIFF, XLSX,
                // image, ASTM and diagnosis-pack export default to off and are stored only when
                // true.
                _userSettings.ExportIncludePdf = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ExportIncludeTiff
        {
            get => _userSettings.ExportIncludeTiff ?? false;
            set
            {
                _userSettings.ExportIncludeTiff = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ExportIncludeCsv
        {
            get => _userSettings.ExportIncludeCsv ?? true;
            set
            {
                _userSettings.ExportIncludeCsv = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ExportIncludeXlsx
        {
            get => _userSettings.ExportIncludeXlsx ?? false;
            set
            {
                _userSettings.ExportIncludeXlsx = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ExportIncludeImage
        {
            get => _userSettings.ExportIncludeImage ?? false;
            set
            {
                _userSettings.ExportIncludeImage = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ExportIncludeAstm
        {
            get => _userSettings.ExportIncludeAstm ?? false;
            set
            {
                _userSettings.ExportIncludeAstm = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ExportIncludeDiagnosisPack
        {
            get => _userSettings.ExportIncludeDiagnosisPack ?? false;
            set
            {
                _userSettings.ExportIncludeDiagnosisPack = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeSampleDate
        {
            get => _userSettings.ReportIncludeSampleDate ?? true;
            set
            {
                // Sample date, test date, print date, total IgE, all results and
                // ReportIncludeAllergenius default to on. Assay date, approval date and both
                // cross-reactive flags default to off. Each setter's null branch must match its
                // getter's ?? fallback.
                _userSettings.ReportIncludeSampleDate = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeAssayDate
        {
            get => _userSettings.ReportIncludeAssayDate ?? false;
            set
            {
                _userSettings.ReportIncludeAssayDate = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeTestDate
        {
            get => _userSettings.ReportIncludeTestDate ?? true;
            set
            {
                _userSettings.ReportIncludeTestDate = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeApprovalDate
        {
            get => _userSettings.ReportIncludeApprovalDate ?? false;
            set
            {
                _userSettings.ReportIncludeApprovalDate = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludePrintDate
        {
            get => _userSettings.ReportIncludePrintDate ?? true;
            set
            {
                _userSettings.ReportIncludePrintDate = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeTotalIge
        {
            get => _userSettings.ReportIncludeTotalIge ?? true;
            set
            {
                _userSettings.ReportIncludeTotalIge = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeCrossReactiveInformation
        {
            get => _userSettings.ReportIncludeCrossReactiveInformation ?? false;
            set
            {
                _userSettings.ReportIncludeCrossReactiveInformation = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeCrossReactiveInformationAllergens
        {
            get => _userSettings.ReportIncludeCrossReactiveInformationAllergens ?? false;
            set
            {
                _userSettings.ReportIncludeCrossReactiveInformationAllergens = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeAllResults
        {
            get => _userSettings.ReportIncludeAllResults ?? true;
            set
            {
                _userSettings.ReportIncludeAllResults = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public ReportDetailsSortOrder ReportDetailsSortOrder
        {
            // The fallback is default(ReportDetailsSortOrder), the enum's zero value, and choosing
            // that value stores null.
            get => _userSettings.ReportDetailsSortOrder ?? default(ReportDetailsSortOrder);
            set
            {
                // The cast to the nullable enum lets both branches of the conditional share one
                // type.
                _userSettings.ReportDetailsSortOrder = value == default(ReportDetailsSortOrder) ? null : (ReportDetailsSortOrder?)value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool ReportIncludeAllergenius
        {
            get => _userSettings.ReportIncludeAllergenius ?? true;
            set
            {
                _userSettings.ReportIncludeAllergenius = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool UseHardcodedCameraManager
        {
            get => _userSettings.UseHardcodedCameraManager ?? false;
            set
            {
                _userSettings.UseHardcodedCameraManager = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool StoreRawImageData
        {
            get => _userSettings.StoreRawImageData ?? false;
            set
            {
                _userSettings.StoreRawImageData = value ? true : (bool?)null;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public string HistoricMeasurementsGridSorting
        {
            // Pass-through with no fallback and no default folding, so null means unset and
            // reaches callers as null.
            get => _userSettings.HistoricMeasurementsGridSorting;
            set
            {                
                _userSettings.HistoricMeasurementsGridSorting = value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public DateTime? LastAutoCalibrationUtc
        {
            get => _userSettings.LastAutoCalibrationUtc;
            set
            {                
                // Stored as given, null included, with no conversion of the DateTime.
                _userSettings.LastAutoCalibrationUtc = value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public int ImageXplorerIlluminationMs
        {
            get => _userSettings.ImageXplorerIlluminationMs ?? 250;
            set
            {                
                // 250 is the fallback. Setting exactly 250 stores null, so the file keeps the key
                // only for other values, for example 300.
                _userSettings.ImageXplorerIlluminationMs = value == 250 ? null : (int?)value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public long? ImageXplorerThroughputLimit
        {
            // This option and the next two are nullable pass-throughs with no fallback. Null stays
            // null in memory, and being omitted, it is absent from the file.
            get => _userSettings.ImageXplorerThroughputLimit;
            set
            {                
                _userSettings.ImageXplorerThroughputLimit = value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public int? ImageXplorerCalibrationSlowdownMs
        {
            get => _userSettings.ImageXplorerCalibrationSlowdownMs;
            set
            {                
                _userSettings.ImageXplorerCalibrationSlowdownMs = value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool? ImageXplorerEnableThroughputLimitMode
        {
            get => _userSettings.ImageXplorerEnableThroughputLimitMode;
            set
            {                
                _userSettings.ImageXplorerEnableThroughputLimitMode = value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public int EdgeCalibrationExposure
        {
            get => _userSettings.EdgeCalibrationExposure ?? 2250;
            set
            {                
                // Same folding as ImageXplorerIlluminationMs, with 2250 as the fallback.
                _userSettings.EdgeCalibrationExposure = value == 2250 ? null : (int?)value;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool EdgeCalibrationAutoExposure
        {
            get => _userSettings.EdgeCalibrationAutoExposure ?? true;
            set
            {                
                // Default-true pattern: only false is persisted.
                _userSettings.EdgeCalibrationAutoExposure = value ? null : (bool?)false;
                _appSettingsService.SaveSettings(_userSettings);
            }
        }
        public bool DisplayCodeColumn 
        { 
            // Reads position 0 of GuiVisibilityString, and only 'T' counts as shown, so any other
            // character reads false. An index past the end of the string throws.
            get => GuiVisibilityString[0] == 'T'; 
            set
            {
                var valueStringBuilder = new System.Text.StringBuilder(GuiVisibilityString);
                valueStringBuilder[0] = value ? 'T' : 'F';
                // Assigning through the property rather than the field is what folds a
                // default-equal result to null and saves it.
                GuiVisibilityString = valueStringBuilder.ToString();
            }
        }
        public bool DisplaySpeciesColumn 
        { 
            get => GuiVisibilityString[1] == 'T';
            set
            {
                var valueStringBuilder = new System.Text.StringBuilder(GuiVisibilityString);
                valueStringBuilder[1] = value ? 'T' : 'F';
                GuiVisibilityString = valueStringBuilder.ToString();
            }
        }
        public bool DisplayTissueColumn 
        { 
            get => GuiVisibilityString[2] == 'T';
            set
            {
                // Example: with "TTFTTFT" stored, setting true replaces index 2 and assigns
                // "TTTTTFT".
                var valueStringBuilder = new System.Text.StringBuilder(GuiVisibilityString);
                valueStringBuilder[2] = value ? 'T' : 'F';
                GuiVisibilityString = valueStringBuilder.ToString();
            }
        }
        public bool DisplayExposureColumn 
        { 
            get => GuiVisibilityString[3] == 'T';
            set
            {
                var valueStringBuilder = new System.Text.StringBuilder(GuiVisibilityString);
                valueStringBuilder[3] = value ? 'T' : 'F';
                GuiVisibilityString = valueStringBuilder.ToString();
            }
        }
        public bool DisplayRawValueColumn 
        { 
            get => GuiVisibilityString[4] == 'T';
            set
            {
                var valueStringBuilder = new System.Text.StringBuilder(GuiVisibilityString);
                valueStringBuilder[4] = value ? 'T' : 'F';
                GuiVisibilityString = valueStringBuilder.ToString();
            }
        }
        public bool DisplayBiochemicalNameColumn 
        { 
            get => GuiVisibilityString[5] == 'T';
            set
            {
                var valueStringBuilder = new System.Text.StringBuilder(GuiVisibilityString);
                valueStringBuilder[5] = value ? 'T' : 'F';
                GuiVisibilityString = valueStringBuilder.ToString();
            }
        }
        public bool DisplayAllResults 
        { 
            // Index 6 is the highest position read, so all Display* properties need
            // GuiVisibilityString to have at least seven characters.
            get => GuiVisibilityString[6] == 'T';
            set
            {
                var valueStringBuilder = new System.Text.StringBuilder(GuiVisibilityString);
                valueStringBuilder[6] = value ? 'T' : 'F';
                GuiVisibilityString = valueStringBuilder.ToString();
            }
        }

        public BarcodeCameraSettings BarcodeSettings
        {
            // Parsed afresh on every read. Changing a property on the returned object has no
            // effect until the object is assigned back here.
            get => new BarcodeCameraSettings(BarcodeSettingsString);
            // value must not be null. Its ToString produces the key=value form the constructor
            // parses, and the result is saved through BarcodeSettingsString's setter.
            set => BarcodeSettingsString = value.ToString();
        }

        public ImageCameraSettings ImageSettings
        {
            // Same fresh-copy behaviour as BarcodeSettings, and ImageCameraSettings.ToString also
            // carries the N count.
            get => new ImageCameraSettings(ImageSettingsString);
            set => ImageSettingsString = value.ToString();
        }
    }
}
