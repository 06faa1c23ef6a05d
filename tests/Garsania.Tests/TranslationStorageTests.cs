using System.Globalization;
using System.IO;
using Garsania.Settings;
using Garsania.Translations;
using Newtonsoft.Json;
using Xunit;

namespace Garsania.Tests
{
    public class TranslationStorageTests
    {
        [Fact]
        public void CustomTranslationsOverrideTheDefaultsKeyByKey()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var defaults = Directory.CreateDirectory(Path.Combine(dir, "Translations")).FullName;
            var custom = Directory.CreateDirectory(Path.Combine(dir, "Custom")).FullName;
            File.WriteAllText(Path.Combine(defaults, "en.json"), "{\"Summary_Milk\": \"Milk\", \"Summary_Egg\": \"Egg\"}");
            File.WriteAllText(Path.Combine(custom, "en.json"), "{\"Summary_Egg\": \"Hen's egg\"}");
            var settingsFile = Path.Combine(dir, "settings.json");
            File.WriteAllText(settingsFile, JsonConvert.SerializeObject(new UserSettings { TranslationsDirectoryPath = defaults, TranslationsCustomDirectoryPath = custom }));

            var translations = new TranslationStorage(new AppSettingsService(settingsFile).LoadSettings()).LoadTranslations(new CultureInfo("en-GB"));

            Assert.Equal("Milk", translations["Summary_Milk"]);
            Assert.Equal("Hen's egg", translations["Summary_Egg"]);
        }
    }
}
