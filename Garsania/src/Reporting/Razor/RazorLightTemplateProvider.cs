using RazorLight.Razor;
using Garsania.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Garsania.Reporting.Razor
{
    public class RazorLightTemplateProvider : RazorLightProject
    {
        /// <summary>
        /// Stores the last template that was fetched
        /// </summary>
        /// <remarks>
        /// This is a rather ugly hack, but it enables us to report back to the user which template made it fail while compiling
        /// </remarks>
        internal static string LastFetchedTemplateKey;

        private readonly IAppSettings _settings;
        private readonly string _templateDirectory;

        /// <summary>
        /// Initializes a new instance which retrieves Razor templates from the template directory and the shared template directories.
        /// </summary>
        public RazorLightTemplateProvider(IAppSettings settings, string templateDirectory)
        {
            _settings = settings;
            _templateDirectory = templateDirectory;
        }

        /// <summary>
        /// Keys must resolve to "folder/name"; a bare name gets this template's folder prefixed.
        /// Deeper paths throw.
        /// </summary>
        public override async Task<RazorLightProjectItem> GetItemAsync(string templateKey)
        {
            // Recorded before any validation so the error report names the key even when
            // resolution fails.
            LastFetchedTemplateKey = templateKey;

            var templateParts = templateKey.Replace("\\", "/").Split('/');
            if (templateParts.Length != 2)
            {
                templateKey = Path.GetFileName(_templateDirectory) + "/" + templateKey; // Add template folder to template key
                templateParts = templateKey.Replace("\\", "/").Split('/');
            }

            if(templateParts.Length != 2)
            {
                throw new ArgumentException($"The template key {templateKey} is not valid.");
            }

            if (templateParts[1].ToLower().EndsWith(".cshtml"))
            {
                templateParts[1] = templateParts[1].Substring(0, templateParts[1].Length - ".cshtml".Length);
            }

            // As in the StringTemplate engine, the first existing file wins: template folder,
            // then custom _shared, then defaults _shared.
            var directories = new string[] {
                Path.Combine(_templateDirectory, templateParts[1] + ".cshtml"),
                Path.Combine(_settings.ReportTemplatesCustomDirectoryPath, "_shared", templateParts[1] + ".cshtml"),
                Path.Combine(_settings.ReportTemplatesDefaultsDirectoryPath, "_shared", templateParts[1] + ".cshtml"),
            };

            foreach (var directory in directories)
            {
                if (File.Exists(directory))
                {
                    return await Task.FromResult(new TextSourceRazorProjectItem(templateParts[0] + "/" + templateParts[1], File.ReadAllText(directory)));
                }
            }

            var errorDir = $"Unable to find template {templateKey}. The following locations were searched:";
            foreach(var directory in directories)
            {
                errorDir += Environment.NewLine + directory;
            }
            throw new FileNotFoundException(errorDir);
        }

        /// <summary>
        /// No import files are supplied to any template.
        /// </summary>
        public override Task<IEnumerable<RazorLightProjectItem>> GetImportsAsync(string templateKey)
        {
            return Task.FromResult(new RazorLightProjectItem[] { }.AsEnumerable());
        }
    }
}
