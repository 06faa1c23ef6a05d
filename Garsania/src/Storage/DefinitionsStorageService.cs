/*
 * Loads definition text from disk. LoadCustomDefinitions passes each XML file in the custom "Test"
 * folder to FileIntegrityService and adds only files that pass the check to the caller's
 * dictionary, keyed by file name without extension. LoadModFiles turns "*.mod" files from the
 * standard and custom "MOD" folders into lists of lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;
using Garsania.Settings;

namespace Garsania.Storage
{
    public class DefinitionsStorageService
    {
        private readonly IAppSettings _settings;
        private readonly ILogger _logger = LogManager.GetLogger("ApplicationManager");
        private readonly FileIntegrityService _fileIntegrityService;

        public DefinitionsStorageService(IAppSettings settings)
        {
            _settings = settings;
            _fileIntegrityService = new FileIntegrityService();
        }

        /// <summary>
        /// Fills the caller's dictionary in place. Nothing is added when the custom directory
        /// setting is blank or its "Test" folder is missing. The logged total counts only verified
        /// files.
        /// </summary>
        public void LoadCustomDefinitions(IDictionary<string, string> definitions)
        {
            if (string.IsNullOrWhiteSpace(_settings.DefinitionsCustomDirectoryPath))
            {
                return;
            }

            var path = Path.Combine(_settings.DefinitionsCustomDirectoryPath, "Test");

            if (!Directory.Exists(path))
            {
                return;
            }

            var i = 0;
            var files = Directory.GetFiles(path, "*.xml");

            foreach (var file in files)
            {
                if (CheckIntegrityAndAdd(file, definitions))
                {
                    i++;
                }
            }

            _logger.Trace($"{i} test definition(s) loaded from directory '{path}'.");
        }

        /// <summary>
        /// Returns true only after the file has passed verification and its whole text has been
        /// added. Add throws if an entry with the same file name already exists, and that exception
        /// leaves LoadCustomDefinitions.
        /// </summary>
        private bool CheckIntegrityAndAdd(string filePath, IDictionary<string, string> definitions)
        {
            var verified = _fileIntegrityService.VerifyFile(filePath);

            if (verified)
            {
                definitions.Add(Path.GetFileNameWithoutExtension(filePath), File.ReadAllText(filePath));
                return true;
            }

            _logger.Warn($"Invalid signature for test definition '{Path.GetFileNameWithoutExtension(filePath)}', test definition not available.");
            return false;
        }

        /// <summary>
        /// When a name appears in both folders, the custom file wins because it is read second and
        /// the indexer overwrites. Any exception stops loading and returns what was read so far.
        /// For example, a null custom setting makes Path.Combine throw after the standard files are
        /// in, so those files are still returned.
        /// </summary>
        public IDictionary<string, IEnumerable<string>> LoadModFiles()
        {
            var modFiles = new Dictionary<string, IEnumerable<string>>();

            try
            {
                foreach (var filePath in Directory.GetFiles(Path.Combine(_settings.DefinitionsDirectoryPath, "MOD"), "*.mod"))
                {
                    // Splitting on '\n' and then trimming also removes a trailing '\r', so Windows
                    // line endings give the same lines. Blank lines are dropped.
                    modFiles[Path.GetFileNameWithoutExtension(filePath)] = File.ReadAllText(filePath).Split('\n').Select(x => x.Trim()).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                }

                var customModFiles = Path.Combine(_settings.DefinitionsCustomDirectoryPath, "MOD");

                if (Directory.Exists(customModFiles))
                {
                    foreach (var filePath in Directory.GetFiles(customModFiles, "*.mod"))
                    {
                        modFiles[Path.GetFileNameWithoutExtension(filePath)] = File.ReadAllText(filePath).Split('\n').Select(x => x.Trim()).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    }
                }

                _logger.Trace($"{modFiles.Count} MOD files loaded.");
            }
            catch (Exception ex)
            {
                _logger.Warn("Unable to load MOD files: " + ex.Message);
                _logger.Trace(ex);
            }

            return modFiles;
        }
    }
}
