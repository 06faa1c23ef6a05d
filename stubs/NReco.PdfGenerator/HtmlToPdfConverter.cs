// Stand-in for NReco.PdfGenerator (not served by any registry): hands on to wkhtmltopdf. See README, "Stand-ins".
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace NReco.PdfGenerator
{
    /// <summary>
    /// Converts HTML to PDF by running wkhtmltopdf on a temporary copy of the HTML.
    /// </summary>
    public class HtmlToPdfConverter
    {
        private const string ToolName = "wkhtmltopdf";

        public PageMargins Margins { get; } = new PageMargins();
        /// <summary>Page width in millimetres.</summary>
        public float? PageWidth { get; set; }
        /// <summary>Page height in millimetres.</summary>
        public float? PageHeight { get; set; }
        public PageOrientation Orientation { get; set; } = PageOrientation.Portrait;
        /// <summary>wkhtmltopdf page options, placed after the page.</summary>
        public string CustomWkHtmlPageArgs { get; set; }
        /// <summary>wkhtmltopdf global options, placed before the page.</summary>
        public string CustomWkHtmlArgs { get; set; }
        /// <summary>
        /// Set by the program; the stand-in always runs wkhtmltopdf from PATH.
        /// </summary>
        public string PdfToolPath { get; set; }
        public License License { get; } = new License();

        public byte[] GeneratePdf(string html)
        {
            var baseName = Path.Combine(Path.GetTempPath(), "pdfgen-" + Guid.NewGuid().ToString("N"));
            var htmlFile = baseName + ".html";
            var pdfFile = baseName + ".pdf";
            try
            {
                File.WriteAllText(htmlFile, html ?? "", new UTF8Encoding(false));

                var args = new StringBuilder("-q");
                AddOption(args, "--margin-top", Margins.Top);
                AddOption(args, "--margin-bottom", Margins.Bottom);
                AddOption(args, "--margin-left", Margins.Left);
                AddOption(args, "--margin-right", Margins.Right);
                AddOption(args, "--page-width", PageWidth);
                AddOption(args, "--page-height", PageHeight);
                args.Append(" --orientation ").Append(Orientation);
                args.Append(' ').Append(CustomWkHtmlArgs);
                // Pages read local files (images, styles, the footer) beside the HTML.
                args.Append(" page \"").Append(htmlFile).Append("\" --encoding utf-8 --enable-local-file-access ");
                args.Append(CustomWkHtmlPageArgs);
                args.Append(" \"").Append(pdfFile).Append('"');

                var startInfo = new ProcessStartInfo(ToolName, args.ToString())
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true
                };
                string errors;
                int exitCode;
                using (var process = Process.Start(startInfo))
                {
                    errors = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }

                // wkhtmltopdf exits with 1 but still writes the document when a linked resource
                // fails to load.
                if (!File.Exists(pdfFile) || new FileInfo(pdfFile).Length == 0)
                {
                    throw new InvalidOperationException($"wkhtmltopdf failed (exit code {exitCode}): {errors}");
                }
                return File.ReadAllBytes(pdfFile);
            }
            finally
            {
                File.Delete(htmlFile);
                File.Delete(pdfFile);
            }
        }

        private static void AddOption(StringBuilder args, string name, float? millimetres)
        {
            if (millimetres.HasValue)
            {
                args.Append(' ').Append(name).Append(' ')
                    .Append(millimetres.Value.ToString(CultureInfo.InvariantCulture)).Append("mm");
            }
        }
    }
}
