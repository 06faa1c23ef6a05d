/*
 * Loads user settings from the first existing file among the path passed in, a fixed absolute
 * path, and settings.json relative to the working directory. It wraps them with a DefaultSettings
 * instance in an AppSettings that points back to this service. SaveSettings always writes to the
 * first location, so values read from a fallback file move there on the first change.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Garsania.Settings
{
    public class AppSettingsService
    {
        private readonly string[] _settingsFileLocations;

        private readonly DefaultSettings _defaultSettings;

        public AppSettingsService(string userSettingsFilePath)
        {
            _defaultSettings = new DefaultSettings();
            _settingsFileLocations = new[] {userSettingsFilePath, @"c:\Garsania\settings.json", "settings.json" };
        }

        public AppSettings LoadSettings()
        {
            UserSettings userSettings = null;
            foreach (var file in _settingsFileLocations)
            {
                if (File.Exists(file))
                {
                    userSettings = JsonConvert.DeserializeObject<UserSettings>(File.ReadAllText(file));
                    break;
                }
            }

            // Covers both the case where no file is found and a file whose JSON deserializes to
            // null.
            userSettings = userSettings ?? new UserSettings();
            return new AppSettings(_defaultSettings, userSettings, this);
        }

        public void SaveSettings(UserSettings userSettings)
        {
            string file = _settingsFileLocations.First();

            var dir = Path.GetDirectoryName(file);

            if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }            

            // Omitting nulls keeps only overrides, which matches AppSettings' null-means-fallback
            // scheme.
            File.WriteAllText(
                file, 
                JsonConvert.SerializeObject(
                    userSettings, 
                    Formatting.Indented, 
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    }));
        }
    }
}
