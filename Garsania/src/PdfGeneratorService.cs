/*
 * Renders HTML to PDF files with NReco's HtmlToPdfConverter, applying page size, margins,
 * orientation and extra wkhtmltopdf arguments from PdfOptions. The converter's tool path is the
 * configured temp directory, which is created hidden when missing. The second overload writes to a
 * uniquely named file in the system temp folder and returns its path.
 */
using System;
using System.IO;
using NLog;
using NReco.PdfGenerator;
using Garsania.Settings;

namespace Garsania
{
    public class PdfGeneratorService
    {
        private readonly IAppSettings _appSettings;
        private readonly ILogger _logger = LogManager.GetLogger("PdfGeneratorService");

        public PdfGeneratorService(IAppSettings appSettings)
        {
            this._appSettings = appSettings;
        }
            
        
        /// <summary>
        /// If the temp directory cannot be created, the method logs a warning and returns without
        /// writing a file or throwing. The target's parent folder is created first, and a failure
        /// there is not caught.
        /// </summary>
        public void RenderHtmlToPdf(PdfOptions options, string html, string footerPath, string targetFilePath)
        {
            _logger.Trace("Rendering report to file " + targetFilePath + " ...");
            if(!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(targetFilePath))))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(targetFilePath)) ?? "");
            }

            try
            {
                if(!Directory.Exists(_appSettings.TempDirectoryPath))
                {
                    Directory.CreateDirectory(_appSettings.TempDirectoryPath).Attributes =
                        FileAttributes.Hidden | FileAttributes.Directory;
                }
            }
            catch (Exception e)
            {
                _logger.Warn("Unable to create temporary directory " + _appSettings.TempDirectoryPath + ": " + e.Message);
                _logger.Trace(e);
                return;
            }
            
            var converter = new HtmlToPdfConverter
            {
                Margins =
                {
                    Bottom = options.MarginBottomMm,
                    Left = options.MarginLeftMm,
                    Right = options.MarginRightMm,
                    Top = options.MarginTopMm,
                },                
                PageWidth = options.WidthMm,
                PageHeight = options.HeightMm,
                Orientation = options.Orientation
            };

            // The footer path is quoted so that paths with spaces stay one argument. With no
            // footer path, only the extra page parameters remain, followed by a space.
            converter.CustomWkHtmlPageArgs = options.AdditionalPageParameters + " " + 
                                             (string.IsNullOrEmpty(footerPath) ? "" : "--footer-html \"" + footerPath + "\"");
            converter.CustomWkHtmlArgs = options.AdditionalParameters;
            converter.PdfToolPath = _appSettings.TempDirectoryPath;
            converter.License.SetLicenseKey("LICENSE_OWNER_PLACEHOLDER",
                "LICENSE_KEY_PLACEHOLDER");
            var pdfBytes = converter.GeneratePdf(html);
            File.WriteAllBytes(targetFilePath, pdfBytes);
        }

        public string RenderHtmlToPdf(PdfOptions options, string html, string footerPath)
        {
            // A GUID file name keeps concurrent renders apart; the caller owns the returned file.
            var tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            RenderHtmlToPdf(options, html, footerPath, tempFile);
            return tempFile;
        }
    }
}
