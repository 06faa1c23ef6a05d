/*
 * Adds custom definitions to the embedded ones. DefinitionsStorageService fills a dictionary, and
 * each key/value pair is parsed as definition XML.
 */
using Garsania.Analysis.Definitions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garsania.Settings;
using Garsania.Storage;

namespace Garsania.Analysis
{
    public class GarsaniaDefinitionsProvider : EmbeddedDefinitionsProvider
    {
        private readonly IAppSettings _appSettings;

        public GarsaniaDefinitionsProvider(IAppSettings appSettings)
        {
            _appSettings = appSettings;
        }

        public override async Task<IList<Definition>> LoadAdditionalDefinitions()
        {
            var definitionsStorageService = new DefinitionsStorageService(_appSettings);
            var customDefinitions = new Dictionary<string, string>();

            // The loading runs synchronously. Task.FromResult only wraps the finished list to fit
            // the async override.
            definitionsStorageService.LoadCustomDefinitions(customDefinitions);

            return await Task.FromResult(customDefinitions.Select(x => ParseDefinitionXml(x.Key, x.Value)).ToList());
        }
    }
}
