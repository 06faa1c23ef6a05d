/*
 * Copies files between directories. One method installs the CSV import template into a target
 * folder and rewrites its semicolons to the current culture's list separator. The other mirrors a
 * source directory tree into a target. CopyFiles validates its arguments and then hands off to a
 * private recursive walk that handles one directory level per call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using NLog;

namespace Garsania
{
    public class CopyFilesToDirectoryService
    {
        private static readonly NLog.ILogger Logger = LogManager.GetLogger("CopyFilesToDirectoryService");

        /// <summary>
        /// Failures are logged as warnings and never thrown. If the copy fails, the separator
        /// rewrite is skipped. If the rewrite fails, the copied template keeps its semicolons.
        /// </summary>
        public void CopyAndReplaceImportTemplate(string targetDirectory)
        {
            var path = Path.Combine(targetDirectory, "Import-Template.csv");
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    Directory.CreateDirectory(targetDirectory);
                }

                // The relative source path resolves against the process's current working
                // directory, and an existing template in the target is overwritten.
                File.Copy(Path.Combine(new[] {"Files/Import/Import-Template.csv"}), path, true);
            }
            catch (Exception e)
            {
                Logger.Warn($"Unable to copy import template to '{targetDirectory}': " + e.Message);
                return;
            }

            try
            {
                // For example, where the list separator is a comma, every ';' in the file becomes
                // ',', including any inside field text. When the separator already is ';', the
                // file stays as copied.
                var sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                if (sep != ";")
                {
                    var text = File.ReadAllText(path).Replace(";", sep);
                    File.WriteAllText(path, text);
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Unable to set Windows-specific list separator in import template: " + e.Message);
            }
        }

        /// <summary>
        /// Throws DirectoryNotFoundException for a missing source and ArgumentOutOfRangeException
        /// for a null or empty target before any file is touched.
        /// </summary>
        public void CopyFiles(string sourceDirectory, string targetDirectory, bool overWriteExistingFiles, bool deleteAdditionalFiles)
	    {
	        if (!Directory.Exists(sourceDirectory))
	        {
	            throw new DirectoryNotFoundException("Source directory '" + sourceDirectory + "' does not exist.");
            }

	        if (string.IsNullOrEmpty(targetDirectory))
	        {
	            throw new ArgumentOutOfRangeException(nameof(targetDirectory), "Target directory must not be empty.");
	        }

	        CopyFilesRecursive(sourceDirectory, targetDirectory, overWriteExistingFiles, deleteAdditionalFiles);
	    }

	    private void CopyFilesRecursive(string sourceDirectory, string targetDirectory, bool overwriteExistingFiles, bool deleteAdditionalFiles)
	    {
	        // With deleteAdditionalFiles, the target and all its contents are deleted before
	        // copying, so it ends up holding only what the source holds. This repeats at each
	        // recursion level on the freshly created subfolders.
	        if(deleteAdditionalFiles && Directory.Exists(targetDirectory))
	        {
	            Directory.Delete(targetDirectory, true);
	        }

            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            var files = Directory.GetFiles(sourceDirectory);
            foreach (var file in files)
            {
                var name = Path.GetFileName(file);
                var dest = Path.Combine(targetDirectory, name);
                // File.Copy always gets overwrite true, so this check alone keeps existing files
                // when overwriting is off.
                if (overwriteExistingFiles || !File.Exists(dest))
                {
                    File.Copy(file, dest, true);
                }
            }
 
	        // Only the folder names are taken, so each can be combined with both the source and
	        // the target path for the recursive call.
	        var folders = Directory.GetDirectories(sourceDirectory).Select(Path.GetFileName);
            foreach(var folder in folders)
            {
                CopyFilesRecursive(Path.Combine(sourceDirectory, folder), Path.Combine(targetDirectory, folder), overwriteExistingFiles, deleteAdditionalFiles);
			}
	    }
    }
}
