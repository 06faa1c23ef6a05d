/*
 * JSON-serialisable page settings for PDF rendering. The defaults describe an A4 portrait page
 * (210 by 297 mm) with 10 mm margins except 15 mm at the bottom, a "page / total" footer at font
 * size 8, and 300 dpi with zoom 1.33.
 */
using NReco.PdfGenerator;
using Newtonsoft.Json;

namespace Garsania
{
    public class PdfOptions
    {
        [JsonProperty("margin_top_mm")]
        public float MarginTopMm { set; get; } = 10;
        [JsonProperty("margin_right_mm")]
        public float MarginRightMm { set; get; } = 10;
        [JsonProperty("margin_bottom_mm")]
        public float MarginBottomMm { set; get; } = 15;
        [JsonProperty("margin_left_mm")]
        public float MarginLeftMm { set; get; } = 10;
        [JsonProperty("orientation")]
        public PageOrientation Orientation { set; get; } = PageOrientation.Portrait;
        [JsonProperty("width_mm")]
        public float WidthMm { set; get; } = 210;
        [JsonProperty("height_mm")]
        public float HeightMm { set; get; } = 297;
        /// <summary>
        /// These strings are passed as raw wkhtmltopdf arguments. Setting this property in JSON
        /// replaces the default footer arguments entirely rather than adding to them.
        /// </summary>
        [JsonProperty("additional_page_parameters")]
        public string AdditionalPageParameters { set; get; } = "--footer-right \"[page] / [topage]\" --footer-font-size 8 --footer-spacing 5";
        [JsonProperty("additional_parameters")]
        public string AdditionalParameters { set; get; } = "--dpi 300 --zoom 1.33";
    }
}
