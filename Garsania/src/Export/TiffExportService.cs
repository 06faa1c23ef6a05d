/*
 * Produces one multi-page, black-and-white TIFF report per approved measurement. The report is
 * rendered to a temporary PDF, ImageMagick rasterizes each page, and the pages are written as one
 * Group 4 compressed TIFF named from the filename template. A static constructor preloads the
 * native ImageMagick library on Unix. The run stops early and offers the user a download page when
 * ImageMagick raises a delegate error.
 */
using ImageMagick;
using NLog;
using Garsania.Export;
using Garsania.Reporting;
using Garsania.Settings;
using Garsania.Storage;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Garsania.Export
{
    public class TiffExportService
    {
        private readonly IAppSettings _settings;
        /// <summary>
        /// This takes the concrete MeasurementStorageService rather than
        /// IMeasurementStorageService, so callers must supply that class.
        /// </summary>
        private readonly MeasurementStorageService _measurementStorage;
        private readonly ExportFilenameGeneratorService _filenameGenerator;
        private readonly ILogger _logger = LogManager.GetLogger("TiffExportService");

        public TiffExportService(IAppSettings appSettings, MeasurementStorageService measurementStorage, ExportFilenameGeneratorService filenameGenerator)
        {
            _settings = appSettings;
            _measurementStorage = measurementStorage;
            _filenameGenerator = filenameGenerator;
        }

        /// <summary>
        /// On Linux, Magick.Native holds its own GLib/GObject. Loaded after libgdiplus (System.Drawing),
        /// its GObject start-up binds to the system's copy and aborts the process; loaded first with
        /// RTLD_DEEPBIND (from beside Magick.NET, where Mono looks) it keeps to its own, and Magick.NET's
        /// own load then finds it in place.
        /// </summary>
        static TiffExportService()
        {
            // A static constructor runs once, before the first instance or static member is used,
            // which places the preload ahead of any Magick.NET call made through this class.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // OSArchitecture gives names such as X64, so the lowercased value builds a file
                // name like libMagick.Native-Q8-x64.dll.so beside the Magick.NET assembly.
                var arch = RuntimeInformation.OSArchitecture.ToString().ToLowerInvariant();
                dlopen(Path.Combine(Path.GetDirectoryName(typeof(MagickImageCollection).Assembly.Location), $"libMagick.Native-Q8-{arch}.dll.so"), 2 | 8); // RTLD_NOW | RTLD_DEEPBIND
            }
        }

        /// <summary>
        /// The import is resolved on first call, and the only call is on Unix, so Windows never
        /// needs libdl.
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        public int ExportTiff(IEnumerable<int> measurementIds)
        {
            return ExportTiff(measurementIds, _settings.ExportDirectoryPath);
        }

        public int ExportTiff(IEnumerable<int> measurementIds, string targetDirectory)
        {
            if (string.IsNullOrEmpty(targetDirectory))
            {
                throw new ArgumentException("Target directory must not be empty.", nameof(targetDirectory));
            }
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            int createdFiles = 0;
            // A null id list creates nothing and returns zero.
            measurementIds = measurementIds ?? Enumerable.Empty<int>();
            foreach (var id in measurementIds)
            {
                var measurement = _measurementStorage.LoadById(id);
                // Unapproved measurements are skipped without any message and are not counted.
                if (measurement.Approved)
                {
                    // workaround: first we generate a PDF file, then we use ImageMagick to convert it to a TIFF (2-bit black-white)
                    string pdfPath = Path.GetTempFileName();
                    // Path.GetTempFileName creates an empty temp file, which the report renderer
                    // then fills; the TIFF name is the filled template plus ".tiff".
                    string tiffPath = Path.Combine(targetDirectory, _filenameGenerator.FillTemplate(_settings.ExportFilenameTemplate, measurement) + ".tiff");

                    var reportGenerator = new ReportGeneratorService(_settings);
                    reportGenerator.RenderToPdfFile(measurement, pdfPath);

                    try
                    {
                        using (var pdfImages = new MagickImageCollection())
                        {
                            // Pages are rasterized at 200 dots per inch, giving one image per PDF
                            // page.
                            pdfImages.Read(pdfPath, new MagickReadSettings() { Density = new Density(200) });
                            using (var tiffImages = new MagickImageCollection())
                            {
                                foreach (var pdfImage in pdfImages)
                                {
                                    pdfImage.Depth = 8; // until ImageMagick version 8.x, 8bit is required for G4 compression, see: https://github.com/dlemstra/Magick.NET/issues/473
                                    pdfImage.Settings.Format = MagickFormat.Tiff;
                                    pdfImage.Settings.Compression = CompressionMethod.Group4;
                                    // Alpha is replaced by white, so the page background is
                                    // written as white.
                                    pdfImage.ColorAlpha(new MagickColor("white"));
                                    tiffImages.Add(pdfImage);
                                }
                                // All pages go into one file, so a multi-page report gives a
                                // multi-page TIFF.
                                tiffImages.Write(new FileInfo(tiffPath));
                            }
                        }
                    }
                    catch (MagickDelegateErrorException error)
                    {
                        // Only delegate errors are handled here; any other exception reaches the
                        // caller after the finally block has removed the temp PDF.
                        _logger.Error("Unable to generate TIFF file: " + error.Message);
                        var response = MessageBox.Show(
                            "There was an error while attempting to create a TIFF file." + Environment.NewLine + Environment.NewLine +
                            "This happened most likely due to the component \"GhostScript\" missing on your system. This component is required to create TIFF files." + Environment.NewLine + Environment.NewLine +
                            "Please download this component from the \"GhostScript\" website (choose Windows and 32 bit), install it, restart Garsania and try again." + Environment.NewLine + Environment.NewLine +
                            "Do you want to open the website to download the missing component?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (response == DialogResult.Yes)
                        {
                            Process.Start("https://www.ghostscript.com/download/gsdnld.html");
                        }
                        // The export stops at the first such error and returns the files created
                        // so far, leaving the remaining ids unprocessed; the finally block still
                        // deletes the temp PDF.
                        return createdFiles;
                    }
                    finally
                    {
                        // The temp PDF is removed best-effort, also when the conversion fails; a
                        // failed delete must not count against the export.
                        try
                        {
                            File.Delete(pdfPath);
                        }
                        catch { }
                    }

                    // Counted only after the TIFF write has returned without an exception.
                    createdFiles++;
                }
            }

            return createdFiles;
        }

    }
}
