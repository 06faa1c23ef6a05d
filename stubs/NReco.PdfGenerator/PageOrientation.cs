// Stand-in for NReco.PdfGenerator (not served by any registry): hands on to wkhtmltopdf. See README, "Stand-ins".
namespace NReco.PdfGenerator
{
    /// <summary>
    /// Page orientation, passed to wkhtmltopdf as --orientation.
    /// </summary>
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }
}
