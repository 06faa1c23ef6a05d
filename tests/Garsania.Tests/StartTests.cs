/*
 * Tests startup from a settings file: the helper writes a snake_case JSON file into a fresh
 * temporary folder and feeds it to Program's private loader the way a command line would. It then
 * rebuilds the camera manager, and the test checks the loaded paths and flags and that a new
 * ApplicationManager starts with an empty index.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Xunit;

namespace Garsania.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one after another, which matters because they share the
    /// static Program.AppSettings.
    /// </summary>
    [Collection("Program")]
    public class StartTests
    {
        /// <summary>
        /// Settings as Program.Main loads them (--settings file, snake_case keys): folders in a new
        /// temporary folder, the in-memory camera, an ImageXplorer test passed just now.
        /// </summary>
        internal static string LoadSettingsAsProgramDoes()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var file = Path.Combine(dir, "settings.json");
            File.WriteAllText(file, JsonConvert.SerializeObject(new
            {
                data_directory = dir,
                db_directory = Path.Combine(dir, "Db"),
                use_hardcoded_camera_manager = true,
                last_imagexplorer_test_run_utc = DateTime.UtcNow,
            }));
            // LoadSettings is private, so it is reached through reflection; if it is renamed,
            // GetMethod returns null and Invoke throws NullReferenceException.
            typeof(Program).GetMethod("LoadSettings", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "--settings", file } });
            // Requests a fresh camera manager once the new settings are in place.
            Program.GetCameraManager(forceNew: true);
            return Path.Combine(dir, "Db");
        }

        [Fact]
        public void StartReadsTheSettingsFileAndCreatesAnEmptyIndex()
        {
            var db = LoadSettingsAsProgramDoes();

            var index = new ApplicationManager().Index;

            Assert.Equal(db, Program.AppSettings.DbDirectoryPath);
            Assert.True(Program.AppSettings.UseHardcodedCameraManager);
            Assert.Empty(index.Measurements);
            // Passes only if building ApplicationManager wrote index.json into the Db folder.
            Assert.True(File.Exists(Path.Combine(db, "index.json")));
        }
    }
}
