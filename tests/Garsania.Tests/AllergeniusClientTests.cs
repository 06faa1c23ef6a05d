/*
 * Tests AllergeniusClient against a loopback HTTP listener that answers a single request with a
 * canned JSON body and records the method, path, LicenseKey header and body it received. Each test
 * points a client at the listener's URL and awaits the client call. It then awaits the recorded
 * request and checks two things: what the client sent, and how the response JSON was mapped onto
 * result objects. The listener lives only inside each test's using block, so every test gets its
 * own server and port.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Garsania.Allergenius;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Garsania.Tests
{
    public class AllergeniusClientTests
    {
        /// <summary>
        /// Answers one request on 127.0.0.1 with the given status and body, and hands back what
        /// was asked: method, path, LicenseKey header and body.
        /// </summary>
        private sealed class OneShotServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly string Url;
            public readonly Task<string[]> Request;

            public OneShotServer(int status, string body)
            {
                // A TcpListener bound to port 0 gets a free port from the OS. It is stopped at
                // once so that HttpListener can register a prefix on that same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}/";
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // The handler runs on a background task so the constructor returns before any
                // request arrives. Tests await Request only after the client call has returned.
                Request = Task.Run(async () =>
                {
                    var context = await _listener.GetContextAsync();
                    string requestBody;
                    using (var reader = new StreamReader(context.Request.InputStream))
                        requestBody = reader.ReadToEnd();
                    // The recorded array holds, in order, the HTTP method, the absolute path, the
                    // LicenseKey header and the request body. Tests read it by these positions,
                    // comparing the first three directly and parsing the fourth as JSON.
                    var seen = new[] { context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Headers["LicenseKey"], requestBody };
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    // Closing the response ends it, which lets the client's awaited call complete.
                    context.Response.Close();
                    return seen;
                });
            }

            public void Dispose() => _listener.Close();
        }

        [Fact]
        public async Task FetchMainReport_PostsRequestWithSplitSymptomsAndReadsReport()
        {
            using (var server = new OneShotServer(200,
                "{\"note_for_user\":\"check\",\"report\":[{\"name\":\"summary\",\"value\":\"ok\",\"subreports\":[{\"name\":\"cat\",\"value\":\"high\"}]}]}"))
            {
                // The expected symptom list further down shows what the client sends. The combined
                // SeasonalAndPerennial value becomes two oral allergy syndrome entries, one
                // perennial and one seasonal. Rhinitis is kept as it is, and the asthma entry with
                // two severity values is not sent at all.
                var request = new AllergeniusRequest
                {
                    Language = "en", UniqueIdentifier = "17_0212345601012099", AllergeniusReportType = AllergeniusReportType.Raven,
                    Patient = new AllergeniusPatient
                    {
                        Age = 45, Environment = AllergeniusEnvironment.Pollen, Gender = AllergeniusGender.Female, TotalIge = 120,
                        Allergens = new[] { new AllergeniusAllergen { Name = "Fel d 1", Value = 3.5 } },
                        Symptoms = new[]
                        {
                            new AllergeniusSymptom(AllergeniusSymptomName.OralAllergySyndrome, new[] { AllergeniusSymptomValue.SeasonalAndPerennial }),
                            new AllergeniusSymptom(AllergeniusSymptomName.Rhinitis, new[] { AllergeniusSymptomValue.Seasonal }),
                            new AllergeniusSymptom(AllergeniusSymptomName.Asthma, new[] { AllergeniusSymptomValue.Mild, AllergeniusSymptomValue.Severe }),
                        },
                    },
                };

                // The LicenseKey in the settings is what the first assertion expects to find in
                // the request header.
                var response = await new AllergeniusClient(new AllergeniusSettings { Url = server.Url, LicenseKey = "KEY-1" }).FetchMainReport(request);

                var seen = await server.Request;
                Assert.Equal(new[] { "POST", "/api/report", "KEY-1" }, seen.Take(3));
                var body = JObject.Parse(seen[3]);
                // Enum values go out as lower-case strings: Raven is sent as "raven", Pollen as
                // "pollen" and Female as "female".
                Assert.Equal("raven", (string)body["report_type"]);
                Assert.Equal("17_0212345601012099", (string)body["unique_identifier"]);
                Assert.Equal("pollen", (string)body["patient"]["environment"]);
                Assert.Equal("female", (string)body["patient"]["gender"]);
                Assert.Equal(3.5, (double)body["patient"]["allergens"][0]["value"]);
                // Each sent symptom is flattened to "name:value,value", so that names and value
                // arrays are compared together in one ordered sequence.
                Assert.Equal(new[] { "oral allergy syndrome:perennial", "oral allergy syndrome:seasonal", "rhinitis:seasonal" },
                    body["patient"]["symptoms"].Select(s => (string)s["name"] + ":" + string.Join(",", s["value"].Select(v => (string)v))));
                // note_for_user maps to UserNotes, the report array maps to Parts, and subreports
                // maps to SubParts.
                Assert.Equal("check", response.UserNotes);
                var part = response.Parts.Single();
                Assert.Equal(new[] { "summary", "ok", "cat", "high" }, new[] { part.Name, part.Value, part.SubParts.Single().Name, part.SubParts.Single().Value });
            }
        }

        [Fact]
        public async Task FetchLicense_SendsGivenKeyAndReadsLicense()
        {
            using (var server = new OneShotServer(200, "{\"holder\":\"Lab A\",\"valid_until\":\"2030-01-31T00:00:00\",\"remaining_counter\":12345}"))
            {
                // The settings hold one key while the call passes another. The header assertion
                // shows that the key passed to FetchLicense is the one sent, not the saved one.
                var license = await new AllergeniusClient(new AllergeniusSettings { Url = server.Url, LicenseKey = "SAVED" }).FetchLicense("TYPED");

                Assert.Equal(new[] { "GET", "/api/license", "TYPED" }, (await server.Request).Take(3));
                Assert.Equal("Lab A", license.Holder);
                // valid_until is read into a DateTime carrying no time of day, and
                // remaining_counter into RemainingCounter.
                Assert.Equal(new DateTime(2030, 1, 31), license.ValidUntil);
                Assert.Equal(12345, license.RemainingCounter);
            }
        }
    }
}
