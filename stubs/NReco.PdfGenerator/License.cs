// Stand-in for NReco.PdfGenerator (not served by any registry): hands on to wkhtmltopdf. See README, "Stand-ins".
namespace NReco.PdfGenerator
{
    /// <summary>
    /// Keeps the owner and key it is given. The stand-in checks nothing and needs no key.
    /// </summary>
    public class License
    {
        public string Owner { get; private set; }
        public string Key { get; private set; }

        public void SetLicenseKey(string owner, string key)
        {
            Owner = owner;
            Key = key;
        }
    }
}
