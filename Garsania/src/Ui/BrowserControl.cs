/*
 * Subclasses WebBrowser so that the only page it shows is about:blank. Any http or https link is
 * handed to Process.Start, and every other navigation is cancelled. SetHtml loads markup by going
 * to about:blank, which OnNavigating lets through, and then writing the HTML into a new document.
 * ForceLatestBrowserVersion is static: it stores a browser-version value for the current
 * executable under the user's registry key.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using NLog;

namespace Garsania.Ui
{
    public class BrowserControl : System.Windows.Forms.WebBrowser
    {
        protected override void OnNavigating(System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            // SetHtml relies on this exception; cancelling about:blank would stop it from loading.
            if (e.Url.ToString().Equals("about:blank", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // Schemes other than http and https, such as file or mailto, are cancelled and then
            // ignored.
            e.Cancel = true;
            if (e.Url.Scheme == Uri.UriSchemeHttp || e.Url.Scheme == Uri.UriSchemeHttps)
            {
                Process.Start(e.Url.ToString());
            }
        }

        public void SetHtml(string html)
        {
            try
            {
                Navigate("about:blank");
                Document?.OpenNew(false);
                Document?.Write(html);
                Refresh();
            }
            catch (Exception e)
            {
                // Only the message is logged, and the control keeps whatever it showed before.
                _logger.Error("Unable to set HTML: " + e.Message);
            }
        }

        private readonly ILogger _logger = LogManager.GetLogger("BrowserControl");

        #region Emulation

        /// <summary>
        ///     使控件采用最新的IE版本
        /// </summary>
        public static void ForceLatestBrowserVersion()
        {
            int browserVersion;
            using (var ver = new System.Windows.Forms.WebBrowser())
            {
                // A temporary control is created only to read the version, and it is disposed
                // straight away.
                browserVersion = ver.Version.Major;
            }

            int registryVersion;
            // For example, major version 11 or higher gives 11001, and 7 or lower falls through to
            // 7000.
            if (browserVersion >= 11)
            {
                registryVersion = 11001;
            }
            else if (browserVersion == 10)
            {
                registryVersion = 10001;
            }
            else if (browserVersion == 9)
            {
                registryVersion = 9999;
            }
            else if (browserVersion == 8)
            {
                registryVersion = 8888;
            }
            else
            {
                registryVersion = 7000;
            }

            using (var key = Registry.CurrentUser.CreateSubKey(ProductKey,
                RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (key != null)
                {
                    // The value name is the process name plus ".exe", and an existing value is
                    // never overwritten.
                    if (key.GetValue(Process.GetCurrentProcess().ProcessName + ".exe") == null)
                    {
                        key.SetValue(Process.GetCurrentProcess().ProcessName + ".exe", registryVersion, RegistryValueKind.DWord);
                    }
                }
            }
        }

        private const string ProductKey = "SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION";

        #endregion Emulation
    }
}
