/*
 * Builds, in code, the two-table DataSet that holds one measurement: AnalyticData with one row per
 * spot, and Info with the image rotation. InitClass creates both tables and adds them to Tables.
 * Both constructors call it, so the schema exists before rows are added or read back. The
 * NewRowFromBuilder overrides make every row the table creates an AnalyticDataRow or an InfoRow.
 * The row properties read and write by column name, so each name used in AddColumns must match the
 * name its property uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace Garsania.Data
{
    /// <summary>
    /// Typed DataSet in the form the DataSet designer generates, but with only the members the
    /// program uses. The columns, their types and defaults below are those the stored measurements
    /// and the definition files expect: numbers default to 0, AnalyticalValue and ShowResult
    /// to true, CorrectInSampleYn / CorrectInWellYn / CorrectInChipYn to "Y"; other strings have
    /// no default and read as null.
    /// </summary>
    [Serializable]
    public class AnalysisDataSet : DataSet
    {
        /// <summary>
        /// Both fields are set only in InitClass and exposed read-only.
        /// </summary>
        private AnalyticDataDataTable _analyticData;
        private InfoDataTable _info;

        public AnalysisDataSet()
        {
            InitClass();
        }

        /// <summary>
        /// BinaryFormatter (the .madx files): the schema is built here and the rows are read back
        /// from the stored diffgram.
        /// </summary>
        protected AnalysisDataSet(SerializationInfo info, StreamingContext context) : base(info, context, false)
        {
            // InitClass must run before GetSerializationData, because the stored rows are loaded
            // into the tables it adds. The base call passes false so the base class does not build
            // a schema of its own first.
            InitClass();
            GetSerializationData(info, context);
        }

        public AnalyticDataDataTable AnalyticData => _analyticData;

        public InfoDataTable Info => _info;

        private void InitClass()
        {
            // The name and namespace are written into and read from the dataset's XML, so they
            // stay fixed.
            DataSetName = "AnalysisDataSet";
            Namespace = "http://tempuri.org/AnalysisDataSet.xsd";
            _analyticData = new AnalyticDataDataTable();
            Tables.Add(_analyticData);
            _info = new InfoDataTable();
            Tables.Add(_info);
        }

        /// <summary>
        /// Adds one column per name, all with the same type and default, in the order given. A
        /// repeated name makes Columns.Add throw DuplicateNameException.
        /// </summary>
        private static void AddColumns(DataTable table, Type type, object defaultValue, params string[] names)
        {
            foreach (var name in names)
            {
                // The default fills each new row, so a row from NewRow already holds 0, false,
                // true or "Y" before any setter runs.
                table.Columns.Add(new DataColumn(name, type) { DefaultValue = defaultValue });
            }
        }

        public class AnalyticDataDataTable : DataTable, IEnumerable<AnalyticDataRow>
        {
            public AnalyticDataDataTable() : base("AnalyticData")
            {
                // Columns are added in the order of these calls: ints, then doubles, bools and
                // strings. Access by index would depend on this order; access by name does not.
                AddColumns(this, typeof(int), 0, "ID", "X", "Y", "Size", "XU", "YU", "SizeU", "Flag",
                    "SignalPixels", "NoisePixels", "SignalIntegration", "DuplicateFeatureId");
                AddColumns(this, typeof(double), 0d, "Value", "CalibratedValue", "SignalMean", "SignalMedian",
                    "SignalSD", "SNR", "NoiseMean", "NoiseMedian", "NoiseSD");
                AddColumns(this, typeof(bool), false, "Highlited", "Selected");
                AddColumns(this, typeof(bool), true, "ShowResult", "AnalyticalValue");
                // DBNull as the default leaves these strings unset, and the row properties read
                // that back as null.
                AddColumns(this, typeof(string), DBNull.Value, "FeatureName", "Info", "AllergomeCode",
                    "BiochemicalName", "CommonCode", "CommonName", "LatinCode", "LatinName", "Link", "Tissue",
                    "TissueDetail", "Type", "Exposure", "ExceptionYn", "ExceptionCd", "CorrectInAnalyticYn",
                    "CorrectInPrecipitateYn", "CorrectInViscosityYn");
                // These three start as "Y", while the other Yn columns start as null.
                AddColumns(this, typeof(string), "Y", "CorrectInSampleYn", "CorrectInWellYn", "CorrectInChipYn");
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder returns an AnalyticDataRow.
            /// </summary>
            public AnalyticDataRow NewAnalyticDataRow() => (AnalyticDataRow)NewRow();

            /// <summary>
            /// Rows.Add throws if the row already belongs to this table or to another one.
            /// </summary>
            public void AddAnalyticDataRow(AnalyticDataRow row) => Rows.Add(row);

            /// <summary>
            /// Lets callers foreach the table and use LINQ on typed rows. Rows marked Deleted but
            /// not yet accepted are yielded too, and their values cannot be read.
            /// </summary>
            public IEnumerator<AnalyticDataRow> GetEnumerator() => Rows.Cast<AnalyticDataRow>().GetEnumerator();

            /// <summary>
            /// The non-generic form that IEnumerable requires; it forwards to the typed enumerator.
            /// </summary>
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            /// <summary>
            /// DataTable calls this for each row it creates, from NewRow and when rows are loaded,
            /// so every row has the typed class.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new AnalyticDataRow(builder);
        }

        public class InfoDataTable : DataTable
        {
            public InfoDataTable() : base("Info")
            {
                // Info has only Rotation, which defaults to 0.
                AddColumns(this, typeof(double), 0d, "Rotation");
            }

            /// <summary>
            /// Counts every entry in Rows, including rows marked Deleted.
            /// </summary>
            public int Count => Rows.Count;

            /// <summary>
            /// Throws IndexOutOfRangeException for an index outside 0 to Count-1.
            /// </summary>
            public InfoRow this[int index] => (InfoRow)Rows[index];

            public InfoRow NewInfoRow() => (InfoRow)NewRow();

            public void AddInfoRow(InfoRow row) => Rows.Add(row);

            /// <summary>
            /// Creates, fills and adds the row in one step. For example, AddInfoRow(90.0) adds a
            /// row whose Rotation is 90.
            /// </summary>
            public void AddInfoRow(double rotation)
            {
                var row = NewInfoRow();
                row.Rotation = rotation;
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new InfoRow(builder);
        }

        /// <summary>
        /// Value columns always hold their default unless set; string columns give null for DBNull.
        /// </summary>
        public class AnalyticDataRow : DataRow
        {
            /// <summary>
            /// Internal, so rows come only from the table's NewRowFromBuilder.
            /// </summary>
            internal AnalyticDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// The value getters cast directly. A DBNull stored in one of these columns, set
            /// explicitly or read from stored data, makes the cast throw InvalidCastException.
            /// </summary>
            public int ID { get => (int)this["ID"]; set => this["ID"] = value; }
            public int X { get => (int)this["X"]; set => this["X"] = value; }
            public int Y { get => (int)this["Y"]; set => this["Y"] = value; }
            public int Size { get => (int)this["Size"]; set => this["Size"] = value; }
            public int XU { get => (int)this["XU"]; set => this["XU"] = value; }
            public int YU { get => (int)this["YU"]; set => this["YU"] = value; }
            public int SizeU { get => (int)this["SizeU"]; set => this["SizeU"] = value; }
            public int Flag { get => (int)this["Flag"]; set => this["Flag"] = value; }
            public int SignalPixels { get => (int)this["SignalPixels"]; set => this["SignalPixels"] = value; }
            public int NoisePixels { get => (int)this["NoisePixels"]; set => this["NoisePixels"] = value; }
            public int SignalIntegration { get => (int)this["SignalIntegration"]; set => this["SignalIntegration"] = value; }
            public int DuplicateFeatureId { get => (int)this["DuplicateFeatureId"]; set => this["DuplicateFeatureId"] = value; }
            public double Value { get => (double)this["Value"]; set => this["Value"] = value; }
            public double CalibratedValue { get => (double)this["CalibratedValue"]; set => this["CalibratedValue"] = value; }
            public double SignalMean { get => (double)this["SignalMean"]; set => this["SignalMean"] = value; }
            public double SignalMedian { get => (double)this["SignalMedian"]; set => this["SignalMedian"] = value; }
            public double SignalSD { get => (double)this["SignalSD"]; set => this["SignalSD"] = value; }
            public double SNR { get => (double)this["SNR"]; set => this["SNR"] = value; }
            public double NoiseMean { get => (double)this["NoiseMean"]; set => this["NoiseMean"] = value; }
            public double NoiseMedian { get => (double)this["NoiseMedian"]; set => this["NoiseMedian"] = value; }
            public double NoiseSD { get => (double)this["NoiseSD"]; set => this["NoiseSD"] = value; }
            public bool Highlited { get => (bool)this["Highlited"]; set => this["Highlited"] = value; }
            public bool Selected { get => (bool)this["Selected"]; set => this["Selected"] = value; }
            public bool ShowResult { get => (bool)this["ShowResult"]; set => this["ShowResult"] = value; }
            public bool AnalyticalValue { get => (bool)this["AnalyticalValue"]; set => this["AnalyticalValue"] = value; }
            /// <summary>
            /// "as string" turns DBNull into null, and setting null stores DBNull.
            /// </summary>
            public string FeatureName { get => this["FeatureName"] as string; set => this["FeatureName"] = value; }
            public string Info { get => this["Info"] as string; set => this["Info"] = value; }
            public string AllergomeCode { get => this["AllergomeCode"] as string; set => this["AllergomeCode"] = value; }
            public string BiochemicalName { get => this["BiochemicalName"] as string; set => this["BiochemicalName"] = value; }
            public string CommonCode { get => this["CommonCode"] as string; set => this["CommonCode"] = value; }
            public string CommonName { get => this["CommonName"] as string; set => this["CommonName"] = value; }
            public string LatinCode { get => this["LatinCode"] as string; set => this["LatinCode"] = value; }
            public string LatinName { get => this["LatinName"] as string; set => this["LatinName"] = value; }
            public string Link { get => this["Link"] as string; set => this["Link"] = value; }
            public string Tissue { get => this["Tissue"] as string; set => this["Tissue"] = value; }
            public string TissueDetail { get => this["TissueDetail"] as string; set => this["TissueDetail"] = value; }
            public string Type { get => this["Type"] as string; set => this["Type"] = value; }
            public string Exposure { get => this["Exposure"] as string; set => this["Exposure"] = value; }
            /// <summary>
            /// These three read "Y" on a new row, from the column default.
            /// </summary>
            public string CorrectInSampleYn { get => this["CorrectInSampleYn"] as string; set => this["CorrectInSampleYn"] = value; }
            public string CorrectInWellYn { get => this["CorrectInWellYn"] as string; set => this["CorrectInWellYn"] = value; }
            public string CorrectInChipYn { get => this["CorrectInChipYn"] as string; set => this["CorrectInChipYn"] = value; }
            public string ExceptionYn { get => this["ExceptionYn"] as string; set => this["ExceptionYn"] = value; }
            public string ExceptionCd { get => this["ExceptionCd"] as string; set => this["ExceptionCd"] = value; }
            public string CorrectInAnalyticYn { get => this["CorrectInAnalyticYn"] as string; set => this["CorrectInAnalyticYn"] = value; }
            public string CorrectInPrecipitateYn { get => this["CorrectInPrecipitateYn"] as string; set => this["CorrectInPrecipitateYn"] = value; }
            public string CorrectInViscosityYn { get => this["CorrectInViscosityYn"] as string; set => this["CorrectInViscosityYn"] = value; }

            /// <summary>
            /// Only AnalyticalValue has a null check. It is true only when DBNull has been stored,
            /// since the column defaults to true.
            /// </summary>
            public bool IsAnalyticalValueNull() => IsNull("AnalyticalValue");
        }

        public class InfoRow : DataRow
        {
            internal InfoRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Reads 0 unless a rotation was set.
            /// </summary>
            public double Rotation { get => (double)this["Rotation"]; set => this["Rotation"] = value; }
        }
    }
}
