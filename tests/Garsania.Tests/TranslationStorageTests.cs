/*
 * Tests translation loading and culture switching. The first test writes a default and a custom
 * en.json plus a settings file, loads the settings through AppSettingsService and asks
 * TranslationStorage for en-GB, expecting custom keys to win and default keys to fill the gaps.
 * The second checks that disposing CultureSwitcher puts back both thread cultures.
 */
using System.Globalization;
using System.IO;
using System.Threading;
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
            // The custom file holds only Summary_Egg, so Summary_Milk must still come from the
            // defaults.
            File.WriteAllText(Path.Combine(custom, "en.json"), "{\"Summary_Egg\": \"Hen's egg\"}");
            var settingsFile = Path.Combine(dir, "settings.json");
            File.WriteAllText(settingsFile, JsonConvert.SerializeObject(new UserSettings { TranslationsDirectoryPath = defaults, TranslationsCustomDirectoryPath = custom }));

            // Both files are named en.json, so this passes only if loading for en-GB reads the en
            // files.
            var translations = new TranslationStorage(new AppSettingsService(settingsFile).LoadSettings()).LoadTranslations(new CultureInfo("en-GB"));

            Assert.Equal("Milk", translations["Summary_Milk"]);
            Assert.Equal("Hen's egg", translations["Summary_Egg"]);
        }

        [Fact]
        public void CultureSwitcher_RestoresTheFormattingAndTheUiCulture()
        {
            var thread = Thread.CurrentThread;
            // Saved so the finally block can return the thread to its original cultures whatever
            // the assertions do.
            var (culture, uiCulture) = (thread.CurrentCulture, thread.CurrentUICulture);
            try
            {
                thread.CurrentCulture = new CultureInfo("de-DE");
                // The formatting culture and the UI culture are set to different values so that
                // swapping or dropping either one on restore fails the check.
                thread.CurrentUICulture = new CultureInfo("en-US");
                using (new CultureSwitcher("fr-FR"))
                    Assert.Equal("fr-FR", thread.CurrentCulture.Name);

                // After disposal, both cultures must be back to the values set before the switch.
                Assert.Equal(new[] { "de-DE", "en-US" }, new[] { thread.CurrentCulture.Name, thread.CurrentUICulture.Name });
            }
            finally
            {
                (thread.CurrentCulture, thread.CurrentUICulture) = (culture, uiCulture);
            }
        }
    }
}
