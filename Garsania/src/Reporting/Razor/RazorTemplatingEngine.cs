/*
 * Renders a report template with RazorLight. Each call builds a fresh engine around a
 * RazorLightTemplateProvider rooted at the template's folder, then compiles and renders a two-part
 * key made of that folder's name and the template key.
 */
using RazorLight;
using Garsania.Settings;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Garsania.Reporting.Razor
{
    public class RazorTemplatingEngine : ITemplatingEngine
    {
        private readonly IAppSettings _settings;
        
        /// <summary>
        /// Creates an instance of a templating engine
        /// </summary>
        public RazorTemplatingEngine(IAppSettings settings)
        {
            _settings = settings;
        }

        public async Task<string> RenderTemplateToString(ReportTemplate template, object model)
        {
            return await RenderTemplateToString(template, "index", model);
        }

        public async Task<string> RenderTemplateToString(ReportTemplate template, string templateKey, object model)
        {
            var engine = new RazorLightEngineBuilder()
                .SetOperatingAssembly(GetType().Assembly)
                .UseProject(new RazorLightTemplateProvider(_settings, template.Directory))
                .UseMemoryCachingProvider()
                .Build();
            // For a folder ending in Basic and the default key, this yields "Basic/index", the
            // folder-plus-file form the provider splits on.
            return await engine.CompileRenderAsync(Path.GetFileName(template.Directory) + "/" + templateKey, model);
        }
    }
}
