/*
 * Tests the path to the external interpretation service: a licence check against a local server
 * that refuses it, the request model the form builds from a measured frame, and how a stored
 * response shows in the report model and the index overview. The measured frame and its settings
 * are kept in static fields. The first test that calls Measurement builds them, and later tests
 * reuse the same object and change it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Garsania.Allergenius;
using Garsania.Data;
using Garsania.Reporting;
using Garsania.Settings;
using Garsania.Storage;
using Newtonsoft.Json;
using Xunit;

namespace Garsania.Tests
{
    [Collection("Program")]
    public class InterpretationTests
    {
        /// <summary>
        /// The frame's full barcode. The request's UniqueIdentifier joins it after the measurement
        /// UID.
        /// </summary>
        private const string SampleBarcode = "02SMP00131122035EST0030;01200;0120;03000;0360;07500;1100;22000;3300;40000;20;6;1000EST";
        /// <summary>
        /// Null until Measurement first runs.
        /// </summary>
        private static MeasurementResult _measurement;
        private static AppSettings _settings;

        /// <summary>
        /// The in-memory camera's "02" frame measured as the Analyze button does, in a folder of its
        /// own whose only report template is German.
        /// </summary>
        private static MeasurementResult Measurement()
        {
            // Later calls return the cached result and leave Program.AppSettings as it stands.
            if (_measurement != null)
                return _measurement;
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // The only template folder, marked [de]. The request language is therefore asserted to
            // be "de".
            Directory.CreateDirectory(Path.Combine(dir, "Templates", "Bericht [de]"));
            File.WriteAllText(Path.Combine(dir, "settings.json"), JsonConvert.SerializeObject(new UserSettings
            {
                DataDirectoryPath = dir, UseHardcodedCameraManager = true, LastAutoCalibrationUtc = DateTime.UtcNow,
                ReportTemplatesDefaultsDirectoryPath = Path.Combine(dir, "Templates"),
            }));
            // Kept in _settings as well, so later tests pass the same settings object explicitly.
            Program.AppSettings = _settings = new AppSettingsService(Path.Combine(dir, "settings.json")).LoadSettings();
            return _measurement = FrameMeasurement.Measure().Measurement;
        }

        [Fact]
        public async Task LicenceCheck_AgainstTheStandIn_IsRefusedWith401()
        {
            // Port 0 lets the OS choose a free port, which is released again for the server.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new AllergeniusServer.Server(port);
            server.Start();
            try
            {
                var client = new AllergeniusClient(new AllergeniusSettings { Url = $"http://127.0.0.1:{port}/", LicenseKey = "ANY-KEY" });

                // The server refuses every key. FetchLicense reports the refusal as an
                // HttpRequestException whose message carries the status code.
                var ex = await Assert.ThrowsAsync<HttpRequestException>(() => client.FetchLicense());

                Assert.Contains("401", ex.Message);
            }
            finally
            {
                // Stops the server even when an assertion fails.
                server.Stop();
            }
        }

        [Fact]
        public void BuildRequestModel_For02Measurement()
        {
            var measurement = Measurement();
            measurement.Age = 38;
            measurement.AllergeniusGender = AllergeniusGender.Female;
            measurement.AllergeniusEnvironment = AllergeniusEnvironment.Pollen;
            // The form as Save uses it; only the report storage is needed, so no window is made.
            var formType = typeof(ApplicationManager).Assembly.GetType("Garsania.Ui.AllergeniusForm");
            // GetUninitializedObject skips the constructor, so no window or handle is made. The
            // finalizer is suppressed because the object was never set up.
            var form = FormatterServices.GetUninitializedObject(formType);
            GC.SuppressFinalize(form);
            // Set by reflection, because the field is private and no constructor ran to fill it.
            formType.GetField("_reportStorage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new ReportStorageService(_settings));

            // BuildRequestModel is private, so it is found by name and invoked with the
            // measurement and settings.
            var request = (AllergeniusRequest)formType.GetMethod("BuildRequestModel", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { measurement, _settings });

            // ToDictionary would throw on a duplicate feature name, so this also asserts that the
            // frame's names are unique.
            var rows = measurement.AnalysisDataSet.AnalyticData.ToDictionary(x => x.FeatureName, x => x.CalibratedValue);
            var names = request.Patient.Allergens.Select(x => x.Name).ToList();
            Assert.Equal("de", request.Language);
            Assert.Equal($"{measurement.UID}_{SampleBarcode}", request.UniqueIdentifier);
            // Allergens are every feature except tIgE and the GD features, sorted by name.
            Assert.Equal(rows.Keys.Where(x => x != "tIgE" && !x.StartsWith("GD")).OrderBy(x => x), names);
            Assert.All(request.Patient.Allergens, x => Assert.Equal(rows[x.Name], x.Value));
            Assert.True(rows["tIgE"] > 0);
            // tIgE goes to TotalIge instead of the allergen list, and its value must be positive.
            Assert.Equal(rows["tIgE"], request.Patient.TotalIge);
            Assert.Equal(new object[] { 38, AllergeniusGender.Female, AllergeniusEnvironment.Pollen, true },
                new object[] { request.Patient.Age, request.Patient.Gender, request.Patient.Environment, request.Patient.RavenIncludeTotalIge });
        }

        [Fact]
        public void StoredInterpretation_ShowsInReportAndMarksMeasurement()
        {
            var measurement = Measurement();
            // Three parts: one with padded text and a sub-part, one named elapsed_time, and one
            // holding only whitespace.
            measurement.AllergeniusReportValue = new AllergeniusResponse
            {
                Parts = new[]
                {
                    new AllergeniusResponse.ReportPart { Name = "summary", Value = " sensitised ", SubParts = new[] { new AllergeniusResponse.SubReportPart { Name = "cat", Value = "high " } } },
                    new AllergeniusResponse.ReportPart { Name = "elapsed_time", Value = "1 s", SubParts = new AllergeniusResponse.SubReportPart[0] },
                    new AllergeniusResponse.ReportPart { Name = "empty", Value = " ", SubParts = new AllergeniusResponse.SubReportPart[0] },
                },
            };

            var model = ReportViewModelFactory.Create(_settings, measurement, ReportGeneratorService.ReportGeneratorMode.Html, new Dictionary<string, string>(), false);

            // The index overview flags the measurement as having a stored response.
            Assert.True(IndexStorageService.CreateOverviewFromMeasurement(measurement).HasAllergeniusData);
            Assert.True(model.HasAllergeniusReport);
            // Only the summary part remains: the elapsed_time part and the whitespace-only part
            // are dropped.
            var part = Assert.Single(model.AllergeniusReport);
            // The part name gets the Report_ prefix and values are trimmed, e.g. " sensitised "
            // becomes "sensitised" and "high " becomes "high". The sub-part name "cat" stays
            // without a prefix.
            Assert.Equal(new[] { "Report_summary", "sensitised", "cat", "high" },
                new[] { part.Name, part.Value, part.SubReports.Single().Name, part.SubReports.Single().Value });
        }
    }
}
