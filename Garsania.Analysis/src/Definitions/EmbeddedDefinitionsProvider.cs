/*
 * Loads spot definitions from two sources, a set supplied by the subclass and XML resources
 * embedded in the assembly, and caches the combined list for the provider's lifetime.
 * LoadDefinitions merges the sources once, and FindDefinition selects from that cache by a
 * two-digit version prefix. LoadEmbeddedDefinitions turns each matching resource into a Definition
 * through GetEmbeddedString and ParseDefinitionXml. The semaphore and the cached list are the only
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Garsania.Analysis.Definitions
{
    public abstract class EmbeddedDefinitionsProvider : IDefinitionsProvider
    {
        /// <summary>
        /// One permit, so only one caller at a time can check and fill _definitions.
        /// </summary>
        private readonly SemaphoreSlim _definitionsSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Null until the first successful load; after that, every LoadDefinitions call returns
        /// this same list instance.
        /// </summary>
        private List<Definition>? _definitions;

        /// <summary>
        /// Subclasses supply extra definitions here; a null result is treated as none.
        /// </summary>
        public abstract Task<IList<Definition>> LoadAdditionalDefinitions();

        /// <summary>
        /// The semaphore makes concurrent first callers load only once. An exception while loading
        /// reaches the caller and leaves nothing cached, so the next call loads again.
        /// </summary>
        public async Task<IList<Definition>> LoadDefinitions()
        {
            await _definitionsSemaphore.WaitAsync();
            try
            {
                if (_definitions == null)
                {
                    var definitions = new List<Definition>();
                    // Additional definitions go first, so FindDefinition, which takes the first
                    // name match, prefers them over embedded ones with the same prefix.
                    definitions.AddRange(await LoadAdditionalDefinitions() ?? Enumerable.Empty<Definition>());
                    definitions.AddRange(LoadEmbeddedDefinitions() ?? Enumerable.Empty<Definition>());
                    _definitions = definitions;
                }
            }
            finally
            {
                _definitionsSemaphore.Release();
            }

            return _definitions;
        }

        public async Task<Definition?> FindDefinition(string alexVersion)
        {
            // Accepts exactly two characters that parse as an integer, such as "02"; "2", "123" or
            // "ab" throw before anything is loaded.
            if (string.IsNullOrWhiteSpace(alexVersion) || alexVersion.Length != 2 || !int.TryParse(alexVersion, out _))
            {
                throw new ArgumentOutOfRangeException(nameof(alexVersion));
            }

            var allDefinitions = await LoadDefinitions();
            // Returns the first definition whose name starts with the version, or null. Among
            // embedded definitions the descending sort means that, for example, "02B" is found
            // before "02A".
            return allDefinitions.FirstOrDefault(x => x.Name.StartsWith(alexVersion, StringComparison.OrdinalIgnoreCase));
        }

        public IList<Definition> LoadEmbeddedDefinitions()
        {
            var definitions = new List<Definition>();
            var currentAssembly = typeof(EmbeddedDefinitionsProvider).Assembly;

            // Only resources under the definitions namespace prefix are read, and the prefix test
            // ignores case.
            var assemblyManifestResourceNames =
                currentAssembly.GetManifestResourceNames()
                    .Where(x => x.StartsWith("Garsania.Analysis.Definitions.", StringComparison.OrdinalIgnoreCase));
            foreach (var resource in assemblyManifestResourceNames)
            {
                // Strips the namespace prefix and the ".xml" suffix, so
                // "Garsania.Analysis.Definitions.02Foo.xml" becomes "02Foo". This assumes every
                // matching resource ends in ".xml".
                var name = resource.Substring("Garsania.Analysis.Definitions.".Length);
                name = name.Substring(0, name.Length - ".xml".Length);
                // A resource whose stream cannot be opened gives null here, which
                // ParseDefinitionXml rejects by throwing, so the whole load fails.
                var def = ParseDefinitionXml(name, GetEmbeddedString(resource));
                def.IsEmbedded = true;
                definitions.Add(def);
            }

            definitions = definitions.OrderByDescending(x => x.Name).ToList();
            return definitions;
        }

        public static Definition ParseDefinitionXml(string name, string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                throw new Exception("XML string must not be empty.");
            }

            // Malformed XML throws here, and the exception reaches the caller of LoadDefinitions.
            var document = XDocument.Parse(xml);
            // Every spot field is read as a child element in this namespace; an element outside it
            // counts as absent.
            var ns = XNamespace.Get("http://tempuri.org/AnalysisDataSet.xsd");
            var root = document.Root;
            if (root == null)
            {
                throw new Exception("XML must not be null.");
            }

            // Create definition
            var items = root.Elements().Select(x => new DefinitionSpot((string) x.Element(ns + "FeatureName"), int.Parse((string) x.Element(ns + "X") ?? "0"), int.Parse((string) x.Element(ns + "Y") ?? "0"), int.Parse((string) x.Element(ns + "Size") ?? "0"))
                {
                    // Each child of the root becomes a spot, whatever its element name. A missing
                    // X, Y or Size reads as 0, but non-integer text in one of them makes int.Parse
                    // throw.
                    Id = (string) x.Element(ns + "ID"),
                    CommonName = (string) x.Element(ns + "CommonName"),
                    LatinName = (string) x.Element(ns + "LatinName"),
                    LatinCode = (string) x.Element(ns + "LatinCode"),
                    AllergomeCode = (string) x.Element(ns + "AllergomeCode"),
                    Tissue = (string) x.Element(ns + "Tissue"),
                    TissueDetail = (string) x.Element(ns + "TissueDetail"),
                    Exposure = (string) x.Element(ns + "Exposure"),
                    FeatureName = (string) x.Element(ns + "FeatureName"),
                    Type = (string) x.Element(ns + "Type"),
                    BiochemicalName = (string) x.Element(ns + "BiochemicalName"),
                    CommonCode = (string) x.Element(ns + "CommonCode"),
                    Info = (string) x.Element(ns + "Info"),
                    Link = (string) x.Element(ns + "Link")
                })
                .ToList();
            var definition = new Definition()
            {
                Name = name,
                Spots = items
            };

            return definition;
        }

        private string? GetEmbeddedString(string name)
        {
            // GetManifestResourceStream returns null when no resource has that name, and that null
            // is passed on to the caller.
            using (var resourceStream = typeof(Definition).Assembly.GetManifestResourceStream(name))
            {
                if (resourceStream == null)
                {
                    return null;
                }

                using (var reader = new StreamReader(resourceStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
