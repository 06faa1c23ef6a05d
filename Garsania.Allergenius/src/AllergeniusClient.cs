/*
 * Sends licence lookups and report requests to an HTTP service whose base URL and default licence
 * key come from the settings passed in. Each call builds its own HttpClient with a LicenseKey
 * header, passes the response to SuccessOrException, then reads the JSON body into a response
 * type. Before posting, report requests have their symptom values split into single-value entries
 * and gain headers naming the entry assembly and its version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Garsania.Allergenius.Extensions;

namespace Garsania.Allergenius
{
    public class AllergeniusClient
    {
        private readonly AllergeniusSettings _settings;

        public AllergeniusClient(AllergeniusSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Uses the settings' licence key when none is given. Each call creates a new client, and
        /// the caller's using block disposes it.
        /// </summary>
        private HttpClient GetClient(string licenseKey = null)
        {
            var httpClient = new HttpClient { BaseAddress = new Uri(_settings.Url) };
            httpClient.DefaultRequestHeaders.Add("LicenseKey", licenseKey ?? _settings.LicenseKey);

            return httpClient;
        }

        public async Task<LicenseResponse> FetchLicense(string licenseKey = null)
        {
            using (HttpClient httpClient = GetClient(licenseKey ?? _settings.LicenseKey))
            {
                HttpResponseMessage response = await httpClient.GetAsync("api/license");

                response.SuccessOrException();

                return await response.Content.ReadAsJsonAsync<LicenseResponse>();
            }
        }

        public async Task<AllergeniusResponse> FetchMainReport(AllergeniusRequest requestModel)
        {
            using (HttpClient httpClient = GetClient())
            {
                if (requestModel?.Patient?.Symptoms != null)
                {
                    // Each symptom yields at most two single-value entries with the same name. For
                    // example, SeasonalAndPerennial becomes one Perennial entry and one Seasonal
                    // entry, and a symptom holding neither value is dropped.
                    var newSymptoms = new List<AllergeniusSymptom>();
                    foreach (AllergeniusSymptom s in requestModel.Patient.Symptoms)
                    {
                        if (s.Value.Contains(AllergeniusSymptomValue.Perennial) ||
                            s.Value.Contains(AllergeniusSymptomValue.SeasonalAndPerennial))
                        {
                            newSymptoms.Add(new AllergeniusSymptom(s.Name, new[] { AllergeniusSymptomValue.Perennial }));
                        }
                        if (s.Value.Contains(AllergeniusSymptomValue.Seasonal) ||
                            s.Value.Contains(AllergeniusSymptomValue.SeasonalAndPerennial))
                        {
                            newSymptoms.Add(new AllergeniusSymptom(s.Name, new[] { AllergeniusSymptomValue.Seasonal }));
                        }
                    }
                    // Replaces the list on the caller's own request object, so the caller sees the
                    // rewritten symptoms after the call.
                    requestModel.Patient.Symptoms = newSymptoms;
                }
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                AssemblyName entryAssemblyName = entryAssembly.GetName();
                // Uses the informational version if the attribute is present, otherwise the
                // assembly version number.
                string entryAssemblyVersion = entryAssembly
                    .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?
                    .InformationalVersion ?? entryAssemblyName.Version.ToString();
                httpClient.DefaultRequestHeaders.Add("Source", entryAssemblyName.Name);
                httpClient.DefaultRequestHeaders.Add("Version", entryAssemblyVersion);

                HttpResponseMessage response = await httpClient.PostAsJsonAsync("api/report", requestModel);

                // Runs before the body is parsed, so the JSON is read only after this check.
                response.SuccessOrException();

                return await response.Content.ReadAsJsonAsync<AllergeniusResponse>();
            }
        }
    }
}
