/*
 * Fetches the ImageXplorer setting for one serial number from the website's imagexplorer-setting
 * endpoint. Each call builds and disposes its own HttpClient from AppSettings.WebsiteUrl. Failures
 * of any kind are logged at Trace level and reported to the caller as null, not as exceptions.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using NLog;
using Garsania.Extensions;
using Garsania.Settings;

namespace Garsania.Api.Website
{
    public class WebsiteApiClient
    {
        private readonly AppSettings _settings;
        private readonly ILogger _logger;

        public WebsiteApiClient(AppSettings settings)
        {
            _settings = settings;
            _logger = LogManager.GetLogger("WebsiteApiClient");
        }

        /// <summary>
        /// The client is created per call and disposed by the caller's using block. Relative paths
        /// resolve against this base, so its last segment is replaced unless WebsiteUrl ends with a
        /// slash.
        /// </summary>
        private HttpClient GetClient()
        {
            return new HttpClient
            {
                BaseAddress = new Uri(_settings.WebsiteUrl),
            };
        }

        public async Task<ImageXplorerSetting> FetchImageXplorerSettings(string serial)
        {
            // A null or empty serial returns null without any request.
            if (string.IsNullOrEmpty(serial))
            {
                return null;
            }

            _logger.Trace($"Loading ImageXplorer settings for '{serial}' from website ...");
            // The catch also covers a WebsiteUrl that is not a valid URI, since GetClient runs
            // inside the try.
            try
            {
                using (var httpClient = GetClient())
                {
                    var response = await httpClient.GetAsync($"imagexplorer-setting/{serial}");
                    // A non-success HTTP status throws here and ends in the catch below, so the
                    // caller gets null.
                    response.EnsureSuccessStatusCode();
                    var setting = await response.Content.ReadAsJsonAsync<ImageXplorerSetting>();

                    _logger.Trace($"Loading of ImageXplorer suceeded (serial='{setting.SerialNumber}', x={setting.X}, y={setting.Y}, exposure={setting.Exposure}).");

                    return setting;
                }
            }
            catch (Exception e)
            {
                // Errors are logged only at Trace level, so a failed fetch is silent unless
                // tracing is enabled.
                _logger.Trace($"Loading of ImageXplorer settings failed: {e}");
                return null;
            }
        }
    }
}
