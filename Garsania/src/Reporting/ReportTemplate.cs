/*
 * Describes one report template folder and resolves its display name, language and side files from
 * it. A folder name may end in " [culture]". Language reads that suffix and falls back to "en",
 * and Name strips it. The footer and PDF option lookups search the template folder first, then the
 * "_shared" folders under the custom and default template paths from IAppSettings. Each lookup
 * returns null when no candidate exists.
 */
using System;
using System.Globalization;
using System.IO;
using Garsania.Settings;

namespace Garsania.Reporting
{
    public class ReportTemplate
    {
        /// <summary>
        /// Only blank input is rejected with ArgumentOutOfRangeException; the directory is not
        /// checked for existence.
        /// </summary>
        public ReportTemplate(string directory, bool isDefaultTemplate)
        {
            if (string.IsNullOrWhiteSpace(directory))
                throw new ArgumentOutOfRangeException(nameof(directory));
            Directory = directory;
            IsDefaultTemplate = isDefaultTemplate;
        }

        public string Directory { get; }

        public bool IsDefaultTemplate { get; set; }

        public string GetFooterTemplateFilePath(IAppSettings appSettings)
        {
            // Footer lookup goes from most to least specific: template folder, then the custom
            // shared folder, then the default shared folder, each trying the language-specific
            // file before the generic one. Returns null when none exists. The footer has the
            // extension of the engine that renders the template (see TemplatingEngineFactory).
            var ext = File.Exists(Path.Combine(Directory, "index.cshtml")) ? ".cshtml" : ".html";
            // Language is formatted through CultureInfo.ToString, so the name holds the culture
            // name, such as "_footer_de-DE.cshtml", or "_footer_en.html" under the "en" fallback.
            var specificLanguageFilePath = Path.Combine(Directory, $"_footer_{Language}{ext}");
            if (File.Exists(specificLanguageFilePath))
                return specificLanguageFilePath;
            var languageFilePath = Path.Combine(Directory, "_footer" + ext);
            if (File.Exists(languageFilePath))
                return languageFilePath;
            var myreportsSpecificLanguage = Path.Combine(appSettings.ReportTemplatesCustomDirectoryPath, "_shared", $"_footer_{Language}{ext}");
            if (File.Exists(myreportsSpecificLanguage))
                return myreportsSpecificLanguage;
            var myreportsLanguageFile = Path.Combine(appSettings.ReportTemplatesCustomDirectoryPath, "_shared", "_footer" + ext);
            if (File.Exists(myreportsLanguageFile))
                return myreportsLanguageFile;
            var defaultsSpecificLanguage = Path.Combine(appSettings.ReportTemplatesDefaultsDirectoryPath, "_shared", $"_footer_{Language}{ext}");
            if (File.Exists(defaultsSpecificLanguage))
                return defaultsSpecificLanguage;
            var defaultsLanguageFile = Path.Combine(appSettings.ReportTemplatesDefaultsDirectoryPath, "_shared", "_footer" + ext);
            if (File.Exists(defaultsLanguageFile))
                return defaultsLanguageFile;
            return null;
        }

        /// <summary>
        /// Uses the same three-folder order as the footer lookup but has no language variants,
        /// returning null when no pdfsettings.json is found.
        /// </summary>
        public string GetPdfOptionsFilePath(IAppSettings appSettings)
        {
            var pdfSettingsFilePath = Path.Combine(Directory, "pdfsettings.json");
            if (File.Exists(pdfSettingsFilePath))
                return pdfSettingsFilePath;
            var myreportsDefaultPdfSettings = Path.Combine(appSettings.ReportTemplatesCustomDirectoryPath, "_shared", "pdfsettings.json");
            if (File.Exists(myreportsDefaultPdfSettings))
                return myreportsDefaultPdfSettings;
            var defaultTemplatesDefaultPdfSettings = Path.Combine(appSettings.ReportTemplatesDefaultsDirectoryPath, "_shared", "pdfsettings.json");
            if (File.Exists(defaultTemplatesDefaultPdfSettings))
                return defaultTemplatesDefaultPdfSettings;
            return null;
        }

        public string Name
        {
            get
            {
                // The match ignores case, and the cut removes the culture name plus 3 characters
                // for " [" and "]". For example, "Report [de-DE]" becomes "Report".
                var result = Path.GetFileName(Directory) ?? "";
                foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
                {
                    if (result.ToLowerInvariant().EndsWith(" [" + culture.ToString().ToLowerInvariant() + "]"))
                        result = result.Substring(0, result.Length - culture.ToString().Length - 3);
                }
                return result;
            }
        }

        public CultureInfo Language
        {
            get
            {
                // Returns the first culture, in GetCultures order, whose name or two-letter ISO
                // code matches the bracketed suffix in any case. Without a suffix it builds a new
                // "en" culture. Each access enumerates every culture again.
                var folderName = Path.GetFileName(Directory) ?? "";
                foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
                {
                    if (folderName.ToLowerInvariant().EndsWith(" [" + culture.ToString().ToLowerInvariant() + "]") || folderName.ToLowerInvariant().EndsWith(" [" + culture.TwoLetterISOLanguageName.ToLowerInvariant() + "]"))
                        return culture;
                }
                return new CultureInfo("en");
            }
        }

        /// <summary>
        /// For example, "Report [de-DE]" gives "Report (de-DE)".
        /// </summary>
        public override string ToString()
        {
            return $"{Name} ({Language})";
        }
    }
}
