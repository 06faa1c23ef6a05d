/*
 * Renders a report with StringTemplate. The main page file is located in the template folder or
 * one of the two _shared folders. Every other .html file in those folders is loaded as a named
 * sub-template, and the page is rendered with the model bound as Model.
 */
using Antlr4.StringTemplate;
using NLog;
using Garsania.Settings;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Garsania.Reporting.StringTemplate
{
    public class StringTemplateTemplatingEngine : ITemplatingEngine
    {
        private readonly IAppSettings _settings;
        private readonly ILogger _logger = LogManager.GetLogger("ReportGeneratorService");

        /// <summary>
        /// Creates an instance of a templating engine
        /// </summary>
        public StringTemplateTemplatingEngine(IAppSettings settings)
        {
            _settings = settings;
        }

        public async Task<string> RenderTemplateToString(ReportTemplate template, object model)
        {
            return await RenderTemplateToString(template, "index", model);
        }

        public async Task<string> RenderTemplateToString(ReportTemplate template, string templateKey, object model)
        {
            // An empty or blank key throws ArgumentException. A trailing .html is stripped in any
            // case, so "footer.HTML" and "footer" name the same file.
            if (string.IsNullOrWhiteSpace(templateKey))
            {
                throw new ArgumentException(templateKey + " is empty");
            }

            if (templateKey.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
            {
                templateKey = templateKey.Substring(0, templateKey.Length - ".html".Length);
            }

            var directories = new string[] {
                template.Directory,
                Path.Combine(_settings.ReportTemplatesCustomDirectoryPath, "_shared"),
                Path.Combine(_settings.ReportTemplatesDefaultsDirectoryPath, "_shared"),
            };

            var filePath = "";
            // The first existing file wins: template folder, then custom _shared, then defaults
            // _shared.
            foreach (var directory in directories)
            {
                var testFilePath = Path.Combine(directory, templateKey + ".html");
                if (File.Exists(testFilePath))
                {
                    filePath = testFilePath;
                    break;
                }
            }

            // When no folder holds the file, the exception lists all three paths searched.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                var errorDir = $"Unable to find template {templateKey}. The following locations were searched:";
                foreach (var directory in directories)
                {
                    errorDir += Environment.NewLine + directory;
                }
                throw new Exception(errorDir);
            }

            // Templates use $ as both start and end delimiter, as in $Model$.
            var group = new TemplateGroup('$', '$');
            foreach (var directory in directories)
            {
                if (Directory.Exists(directory))
                {
                    foreach (var file in Directory.GetFiles(directory, "*.html"))
                    {
                        // Each other .html file becomes a sub-template, including those in the
                        // template's own folder. Its name is the file name without extension, with
                        // leading and trailing underscores trimmed, so _header.html is called as
                        // header.
                        if (!file.Equals(filePath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var name = Path.GetFileNameWithoutExtension(file).Trim('_');
                            group.DefineTemplate(name, File.ReadAllText(file));
                        }
                    }
                }
            }

            // The main page is built from the found file alone and reaches the other files only
            // through the group.
            var mainTemplate = new Template(group, File.ReadAllText(filePath));
            mainTemplate.Add("Model", model);
            // Rendering runs synchronously, and the result is wrapped in a completed task to fit
            // the async interface.
            return await Task.FromResult(mainTemplate.Render());
        }
    }
}
