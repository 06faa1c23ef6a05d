using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Garsania.Settings;

namespace Garsania.Translations
{
    /// <summary>
    /// Reads the texts of a language: each file is one JSON object of key and text, named after
    /// the language ("en.json") or the culture ("en-GB.json"). The custom folder overrides the
    /// default folder key by key, and in each folder a culture's file overrides its language's.
    /// </summary>
    public class TranslationStorage
    {
        private readonly IAppSettings _appSettings;

        public TranslationStorage(IAppSettings appSettings)
        {
            _appSettings = appSettings;
        }

        public IDictionary<string, string> LoadTranslations(CultureInfo culture)
        {
            var translations = new Dictionary<string, string>();
            foreach (var directory in new[] { _appSettings.TranslationsDirectoryPath, _appSettings.TranslationsCustomDirectoryPath })
            {
                foreach (var name in new[] { culture.TwoLetterISOLanguageName, culture.Name }.Distinct())
                {
                    var filePath = Path.Combine(directory, name + ".json");
                    if (!File.Exists(filePath))
                    {
                        continue;
                    }

                    foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath)))
                    {
                        translations[pair.Key] = pair.Value;
                    }
                }
            }

            return translations;
        }
    }
}
