/*
 * Finds report templates on disk and picks the one to use. GetAvailableTemplates turns every
 * subfolder of the defaults and custom template folders into a ReportTemplate. GetCurrentTemplate
 * matches the configured selection against that list, falling back to an English template and then
 * to any template.
 */
using NLog;
using Garsania.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Garsania.Reporting
{
    public class ReportStorageService
    {
        private readonly IAppSettings _appSettings;
        private readonly ILogger _logger = LogManager.GetLogger("ReportStorageService");

        public ReportStorageService(IAppSettings appSettings)
        {
            _appSettings = appSettings;
        }

        public IEnumerable<ReportTemplate> GetAvailableTemplates()
        {
            var templates = new List<ReportTemplate>();

            if (Directory.Exists(_appSettings.ReportTemplatesDefaultsDirectoryPath))
            {
                foreach (var directory in Directory.GetDirectories(_appSettings.ReportTemplatesDefaultsDirectoryPath))
                {
                    // Folders whose path ends in _shared, in any case, hold parts the engines
                    // search for every template, so they are not listed as templates.
                    if (!directory.EndsWith("_shared", StringComparison.InvariantCultureIgnoreCase))
                    {
                        templates.Add(new ReportTemplate(directory, true));
                    }
                }
            }

            if (Directory.Exists(_appSettings.ReportTemplatesCustomDirectoryPath))
            {
                foreach (var directory in Directory.GetDirectories(_appSettings.ReportTemplatesCustomDirectoryPath))
                {
                    if (!directory.EndsWith("_shared", StringComparison.InvariantCultureIgnoreCase))
                    {
                        templates.Add(new ReportTemplate(directory, false));
                    }
                }
            }

            // OrderBy puts false before true, so custom templates come first, and as a stable sort
            // it keeps folder order within each group.
            return templates.OrderBy(x => x.IsDefaultTemplate).ToList();
        }

        public ReportTemplate GetCurrentTemplate()
        {
            // A template matches when the selection equals its full directory path or its name,
            // ignoring case. Each GetAvailableTemplates call rescans the disk.
            var myTemplate = GetAvailableTemplates().FirstOrDefault(x =>
                x.Directory.Equals(_appSettings.SelectedReportTemplate, StringComparison.InvariantCultureIgnoreCase) ||
                x.Name.Equals(_appSettings.SelectedReportTemplate, StringComparison.InvariantCultureIgnoreCase));

            if (myTemplate == null)
            {
                // Custom templates are listed first, so a custom English template is preferred
                // over a default one.
                myTemplate = GetAvailableTemplates().FirstOrDefault(x => x.Language.TwoLetterISOLanguageName.Equals("en", StringComparison.InvariantCultureIgnoreCase));
                if (myTemplate == null)
                {
                    _logger.Trace($"No English Template found. Using another template randomly.");
                    myTemplate = GetAvailableTemplates().FirstOrDefault();
                }
                else
                {
                    _logger.Trace($"Using an English template randomly.");
                }

                if(myTemplate == null)
                {
                    _logger.Error($"No report templates available.");
                    return null;
                }

                // The warning is logged only when a selection was configured. With none, the
                // fallback leaves just the trace above.
                if (!string.IsNullOrWhiteSpace(_appSettings.SelectedReportTemplate))
                {
                    _logger.Warn($"Unable to find template {_appSettings.SelectedReportTemplate}. Falling back to template {myTemplate.Name}.");
                }
            }

            return myTemplate;
        }
    }
}
