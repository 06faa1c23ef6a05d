/*
 * Tests storage round trips and related helpers. Each test builds its own data: a measurement is
 * produced without analysis, given known row values and saved, then loaded by UID through a second
 * service instance. The tests also cover a save that fails, a serialized stream holding the wrong
 * type, and sorting typed rows with SortableBindingList.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Garsania.Data;
using Garsania.Storage;
using Garsania.Ui;
using Xunit;

namespace Garsania.Tests
{
    /// <summary>
    /// Shares the "Program" collection with StartTests because these tests also replace the static
    /// settings.
    /// </summary>
    [Collection("Program")]
    public class StorageTests
    {
        [Fact]
        public void SavedMeasurementLoadsWithItsRowsAndValues()
        {
            StartTests.LoadSettingsAsProgramDoes();
            // With analyse: false the measurement still has analytic rows, since the next line
            // takes the last one.
            var measurement = FrameMeasurement.Measure(analyse: false).Measurement;
            var row = measurement.AnalysisDataSet.AnalyticData.Last();
            // Distinct values such as 12345.5 and 3.25 make a lost or rounded column show up in
            // the comparison.
            row.Value = 12345.5;
            row.CalibratedValue = 3.25;
            new MeasurementStorageService(Program.AppSettings).Save(measurement);

            // A second service instance makes the load read from storage instead of reusing
            // anything held by the saving instance.
            var loaded = new MeasurementStorageService(Program.AppSettings).LoadById(measurement.UID);

            Assert.Equal(measurement.Barcode, loaded.Barcode);
            // Comparing tuples checks row order together with each compared column.
            Assert.Equal(
                measurement.AnalysisDataSet.AnalyticData.Select(x => (x.FeatureName, x.X, x.Y, x.Value, x.CalibratedValue, x.CorrectInSampleYn)),
                loaded.AnalysisDataSet.AnalyticData.Select(x => (x.FeatureName, x.X, x.Y, x.Value, x.CalibratedValue, x.CorrectInSampleYn)));
            Assert.Equal(3.25, loaded.AnalysisDataSet.AnalyticData.Last().CalibratedValue);
        }

        [Fact]
        public void SaveThatFails_Throws()
        {
            StartTests.LoadSettingsAsProgramDoes();
            var measurement = FrameMeasurement.Measure(analyse: false).Measurement;

            // The target path is the Db directory itself, so writing a file there fails. ThrowsAny
            // also accepts exceptions derived from UnauthorizedAccessException.
            Assert.ThrowsAny<UnauthorizedAccessException>(() => new MeasurementStorageService(Program.AppSettings).Save(Program.AppSettings.DbDirectoryPath, measurement));
        }

        [Fact]
        public void FileHoldingAnotherType_IsRefusedBeforeItIsBuilt()
        {
            var stream = new MemoryStream();
            // A valid BinaryFormatter stream whose root object is an ArrayList, not a
            // MeasurementResult.
            new BinaryFormatter().Serialize(stream, new ArrayList());
            stream.Position = 0;

            // ReadFromStream must raise SerializationException for this stream instead of
            // returning an object of the wrong type.
            Assert.Throws<SerializationException>(() => new SerializationService<MeasurementResult>().ReadFromStream(stream));
        }

        [Fact]
        public void SortableBindingListSortsTypedRowsByAColumn()
        {
            var table = new AnalysisDataSet().AnalyticData;
            // The rows are created through the table's factory but never added to it, so only the
            // list holds them.
            var rows = new[] { 0.5, 2.0, 1.0 }.Select(v => { var r = table.NewAnalyticDataRow(); r.CalibratedValue = v; return r; }).ToList();
            IBindingList list = new SortableBindingList<AnalysisDataSet.AnalyticDataRow>(rows);

            // The column is looked up through TypeDescriptor, the same route data binding uses, so
            // the sort goes through the typed property.
            list.ApplySort(TypeDescriptor.GetProperties(typeof(AnalysisDataSet.AnalyticDataRow))["CalibratedValue"], ListSortDirection.Descending);

            // Descending order turns the input 0.5, 2.0, 1.0 into 2.0, 1.0, 0.5.
            Assert.Equal(new[] { 2.0, 1.0, 0.5 }, list.Cast<AnalysisDataSet.AnalyticDataRow>().Select(x => x.CalibratedValue));
        }
    }
}
