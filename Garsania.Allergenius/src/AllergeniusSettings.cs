/*
 * Holds the service address and the license key the client needs. Both are plain strings and are
 * not validated here.
 */
using System;

namespace Garsania.Allergenius
{
    [Serializable]
    public class AllergeniusSettings
    {
        public string Url { get; set; }

        public string LicenseKey { get; set; }
    }
}
