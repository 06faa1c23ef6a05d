/*
 * Turns a measurement into a report. The template picked by ReportStorageService is filled with a
 * view model from ReportViewModelFactory and rendered by the engine TemplatingEngineFactory
 * chooses for it. RenderToString returns that HTML. RenderToPdfFile also renders an optional
 * footer to a temporary file, loads PDF options from the template's JSON file and hands everything
 * to PdfGeneratorService with up to three attempts. Template errors become an HTML error block in
 * the page, while a PDF failure on the last attempt is rethrown.
 */
using NLog;
using Garsania.Data;
using Garsania.Reporting.StringTemplate;
using Garsania.Settings;
using Garsania.Translations;
using System;
using System.IO;
using System.Linq;

namespace Garsania.Reporting
{
    public class ReportGeneratorService
    {
        public enum ReportGeneratorMode
        {
            Pdf,
            Html
        }

        private readonly IAppSettings _appSettings;
        private readonly ReportStorageService _reportStorage;
        private readonly ILogger _logger = LogManager.GetLogger("ReportGeneratorService");

        public ReportGeneratorService(IAppSettings appSettings)
        {
            _appSettings = appSettings;
            _reportStorage = new ReportStorageService(appSettings);
        }

        public string RenderToString(MeasurementResult measurement, ReportGeneratorMode mode)
        {
            // Uses the current template and discards the view model, which only the PDF path needs
            // for the footer.
            return RenderToString(measurement, mode, _reportStorage.GetCurrentTemplate(), out _);
        }

        private string RenderToString(MeasurementResult measurement, ReportGeneratorMode mode, ReportTemplate template, out ReportViewModel viewModel)
        {
            // Returns an empty string with viewModel null when there is no template, and an empty
            // string when the factory builds no view model.
            if (template == null)
            {
                viewModel = null;
                return string.Empty;
            }
            var translator = new TranslationStorage(_appSettings).LoadTranslations(template.Language);
            viewModel = ReportViewModelFactory.Create(_appSettings, measurement, mode, translator, !_appSettings.ReportIncludeAllResults);
            if (viewModel == null)
            {
                return string.Empty;
            }

            try
            {
                var engine = new TemplatingEngineFactory(_appSettings).GetEngine(template);
                _logger.Trace($"Rendering report based on template '{template.Name}' using templating engine '{engine.GetType()}' ...");

                // The async render is waited on synchronously, so this call blocks until the
                // template is done.
                return engine.RenderTemplateToString(template, viewModel).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // The key shown is the one RazorLightTemplateProvider last fetched.
                _logger.Error($"Error while rendering template '{Razor.RazorLightTemplateProvider.LastFetchedTemplateKey}': "+ex.Message);

                // The error comes back as HTML in place of the report, so RenderToPdfFile still
                // gets a page to turn into a PDF.
                return $"<p style='font-family:sans-serif;'>Error while rendering template <code>{Razor.RazorLightTemplateProvider.LastFetchedTemplateKey}</code></p><pre>" + ex.Message + "</pre>";
            }
        }

        /// <summary>
        /// Returns the rendered footer HTML, or an empty string when the template has no footer
        /// file or rendering fails. The footer file's name without extension is the template key,
        /// so footer.html renders as key "footer".
        /// </summary>
        private string RenderFooterToFile(ReportTemplate template, ReportViewModel viewModel)
        {
            var footerFilePath = template.GetFooterTemplateFilePath(_appSettings);
            if(string.IsNullOrWhiteSpace(footerFilePath))
            {
                return string.Empty;
            }
            var templateName = Path.GetFileNameWithoutExtension(footerFilePath);
            try
            {
                var engine = new TemplatingEngineFactory(_appSettings).GetEngine(template);
                _logger.Trace($"Rendering PDF footer based on template '{templateName}' using templating engine '{engine.GetType()}' ...");

                return engine.RenderTemplateToString(template, templateName, viewModel).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                _logger.Error($"Error while rendering PDF footer: " + ex.Message);

                return string.Empty;
            }
        }

        public string RenderToPdfFile(MeasurementResult measurement, string targetFilePath = null)
        {
            var template = _reportStorage.GetCurrentTemplate();
            if (template == null)
            {
                _logger.Error($"No template available.");

                return null;
            }
            var html = RenderToString(measurement, ReportGeneratorMode.Pdf, template, out var viewModel);

            var footerFilePath = string.Empty;
            var footerHtml = RenderFooterToFile(template, viewModel);
            if (!string.IsNullOrWhiteSpace(footerHtml))
            {
                // The generator receives the footer as a file path, so it goes to a GUID-named
                // file in the system temp folder and is deleted in the finally block below.
                footerFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
                File.WriteAllText(footerFilePath, footerHtml);
            }

            // Default options stay in place when the template has no options file or its JSON
            // cannot be parsed.
            var pdfOptions = new PdfOptions();
            var optionsFilePath = template.GetPdfOptionsFilePath(_appSettings);
            if (!string.IsNullOrWhiteSpace(optionsFilePath) && File.Exists(optionsFilePath))
            {
                try
                {
                    pdfOptions = Newtonsoft.Json.JsonConvert.DeserializeObject<PdfOptions>(File.ReadAllText(optionsFilePath));
                }
                catch (Exception ex)
                {
                    _logger.Warn("Unable to parse PDF settings file: " + ex.Message);
                    _logger.Trace(ex.ToString);
                }
            }

            try
            {
                // Up to three attempts, with counter 1, 2, 3. Each attempt replaces every spacer
                // div with (counter - 1) * 3 line breaks: none on the first try, 3 on the second
                // and 6 on the third, so each retry renders a slightly different layout.
                for (int counter = 0, loopAmount = 3; (++counter <= loopAmount);)
                {
                    var htmlToExport = html;
                    try
                    {
                        var addSpaceBlock = string.Concat(Enumerable.Repeat("<br />", (counter - 1) * 3));
                        htmlToExport = htmlToExport.Replace("<div class=\"spacer\"></div>", addSpaceBlock);

                        if (string.IsNullOrWhiteSpace(targetFilePath))
                        {
                            // With no target path given, the generator picks one and returns it,
                            // and that path becomes this method's result.
                            targetFilePath = new PdfGeneratorService(_appSettings).RenderHtmlToPdf(pdfOptions, htmlToExport, footerFilePath);
                        }
                        else
                        {
                            new PdfGeneratorService(_appSettings).RenderHtmlToPdf(pdfOptions, htmlToExport, footerFilePath, targetFilePath);
                        }

                        break;
                    }
                    catch (Exception ex)
                    {
                        _logger.Trace("Unable to create PDF", ex);

                        // Failures before the third attempt are only traced. The third propagates
                        // to the caller after the finally block runs.
                        if (counter == loopAmount)
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                // The temporary footer file is removed whether or not the PDF was made. Delete
                // errors are ignored.
                try
                {
                    if (!string.IsNullOrEmpty(footerFilePath))
                    {
                        File.Delete(footerFilePath);
                    }
                }
                catch { }
            }

            // Null only when no template exists; otherwise the given path or the one the generator
            // returned.
            return targetFilePath;
        }
    }
}
