/*
 * Picks the rendering engine for a template from the main file in its folder, and passes the
 * shared settings to each engine it creates.
 */
using System.IO;
using Garsania.Reporting.Razor;
using Garsania.Reporting.StringTemplate;
using Garsania.Settings;

namespace Garsania.Reporting
{
    public class TemplatingEngineFactory
    {
        private readonly IAppSettings _settings;

        public TemplatingEngineFactory(IAppSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// When both main files exist, "index.cshtml" wins and Razor is used. This matches the
        /// footer extension chosen in ReportTemplate. A folder with neither file throws
        /// FileNotFoundException.
        /// </summary>
        public ITemplatingEngine GetEngine(ReportTemplate template)
        {
            if (File.Exists(Path.Combine(template.Directory, "index.cshtml")))
                return new RazorTemplatingEngine(_settings);
            if (File.Exists(Path.Combine(template.Directory, "index.html")))
                return new StringTemplateTemplatingEngine(_settings);
            throw new FileNotFoundException($"Main template file 'index.cshtml' or 'index.html' not found at directory '{template.Directory}'.");
        }
    }
}
