// Stand-in for NReco.PdfGenerator (not served by any registry): hands on to wkhtmltopdf. See README, "Stand-ins".
namespace NReco.PdfGenerator
{
    /// <summary>
    /// Page margins in millimetres; a margin left unset keeps wkhtmltopdf's default.
    /// </summary>
    public class PageMargins
    {
        public float? Top { get; set; }
        public float? Bottom { get; set; }
        public float? Left { get; set; }
        public float? Right { get; set; }
    }
}
