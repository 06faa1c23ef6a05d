/*
 * Reads and writes a pipe-delimited ASTM-style text format holding patients, their orders and each
 * order's results. AstmParser splits text into records and builds an AstmDocument tree: a header
 * with patients, each with orders, each with results. On output, every record's ToString(sequence)
 * writes its own line, indents it with tabs by depth, and then appends its children numbered from
 * 1. AstmAggregator parses every *.astm file in a directory, merges all patients under the first
 * file's header, and can then drop orders by testing date and barcode text. The static Astm class
 * holds the delimiters, the encoding, record joining and date conversion used in both directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Garsania.Astm
{
    public static class Astm
    {
        /// <summary>
        /// The field, repeat, component and escape characters; the header writes the last three
        /// together as its second field, giving "\^&amp;".
        /// </summary>
        public const char FieldDelimiter = '|';
        public const char RepeatDelimiter = '\\';
        public const char ComponentDelimiter = '^';
        public const char EscapeCharacter = '&';

        public static Encoding Encoding
        {
            // Latin-1 maps every byte to exactly one char; ParseFromFile reads with it, and a new
            // lookup runs on each access.
            get { return Encoding.GetEncoding("ISO-8859-1"); }
        }

        public static string GetDate(DateTime? date)
        {
            // A null date becomes an empty string, so absent dates are written as empty fields.
            return date != null ? GetDate(date.Value) : "";
        }

        public static string GetDate(DateTime date)
        {
            // Years up to 1800 count as no date and are written empty; the parser turns such years
            // back into null, so DateTime.MinValue round-trips as an empty field.
            if (date.Year <= 1800)
                return "";

            var format = "yyyyMMddHHmmsszzz";
            // "zzz" yields an offset such as "+01:00", and removing colons gives "+0100", so the
            // full form is 14 digits plus a 5-character offset, 19 characters in all, which is the
            // length the string parser expects.
            var formatted = date.ToString(format, CultureInfo.InvariantCulture).Replace(":", "");
            //If time == 00:00 return date only.
            if (date.Hour == 00 && date.Minute == 00)
                return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

            // Reached only when hour or minute is nonzero; a time at midnight with nonzero seconds
            // took the date-only branch above, so its seconds are not written.
            return formatted;
        }

        public static DateTime? GetDate(string date)
        {
            // Blank input gives null, matching the empty fields that GetDate writes for missing
            // dates.
            if (string.IsNullOrWhiteSpace(date)) return null;

            // A three-digit "-100" or "-200" suffix is rewritten as "+0100" or "+0200", flipping
            // the sign, so 14 digits plus "-100" (18 chars) becomes 19 chars and reaches the
            // full-timestamp branch.
            if (date.EndsWith("-100"))
            {
                date = date.Substring(0, date.Length - 4) + "+0100";
            }
            else if (date.EndsWith("-200"))
            {
                date = date.Substring(0, date.Length - 4) + "+0200";
            }

            if (date.Length == 19)
            {
                // With an offset present, ParseExact applies it and returns the moment as local
                // time.
                var dt = DateTime.ParseExact(date, "yyyyMMddHHmmsszzz", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeLocal);
                if (dt.Year <= 1800) return null;
                return dt;
            }

            if (date.Length == 13) //If time == 00:00, is omitted
            {
                // 13 characters are 8 date digits plus a 5-character offset; only the date is
                // kept, and the offset is dropped.
                date = date.Substring(0, 8);
            }

            if (date.Length == 8)
            {
                var datetime = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
                //Normalize with time to ensure same conversions as above when times are available
                datetime = new DateTime(datetime.Year, datetime.Month, datetime.Day, 0, 0, 0, DateTimeKind.Local);
                if (datetime.Year <= 1800) return null;
                return datetime;
            }

            // Any other length, such as 14 digits with no offset, throws; the parser's record
            // methods rethrow it with the offending line.
            throw new FormatException("Unable to parse date '" + date + "'.");
        }

        public static string Record(params string[] fields)
        {
            // Empty strings still produce their delimiters, so every field keeps a fixed index
            // that the parser reads by position; the trailing carriage return is the character
            // ParseFromString splits on.
            return string.Join(FieldDelimiter.ToString(), fields) + RecordTerminator;
        }

        public static string Field(params string[] components)
        {
            // For example, Field("", "", "O") gives "^^O".
            return string.Join(ComponentDelimiter.ToString(), components);
        }

        /// <summary>
        /// ParseFromString splits on the first character of this field, so changing it changes both
        /// writing and reading.
        /// </summary>
        public static string RecordTerminator = '\r'.ToString();
        /// <summary>
        /// Tabs only indent nested records; the parser trims every line, so they are removed on
        /// reading.
        /// </summary>
        public static string LevelSeparator = '\t'.ToString();

        public static string GetDate()
        {
            return GetDate(DateTime.Now);
        }
    }

    /// <summary>
    /// Stores only the directory; each Aggregate call parses the files again.
    /// </summary>
    public class AstmAggregator
    {
        private readonly string _directory;

        public AstmAggregator(string directory)
        {
            _directory = directory;
        }

        /// <summary>
        /// The date filter runs first and the barcode filter second, and each pass removes patients
        /// left with no orders. Orders with no testing date count as DateTime.MaxValue, so the date
        /// filter keeps them. The barcode match is a case-insensitive substring test, so filter
        /// "ab1" keeps barcode "XAB12".
        /// </summary>
        public AstmDocument Aggregate(DateTime minDate, string filter)
        {
            // Null when the directory holds no file that parses to a document, and both filters
            // are then skipped.
            var document = Aggregate();

            if (document != null)
            {
                foreach (var patient in document.Header.Patients)
                {
                    patient.Orders = patient.Orders.Where(x=>(x.TestingDate ?? DateTime.MaxValue) >= minDate).ToList();
                }

                document.Header.Patients = document.Header.Patients.Where(x => x.Orders.Any()).ToList();
            }

            if (document != null && string.IsNullOrWhiteSpace(filter) == false)
            {
                foreach (var patient in document.Header.Patients)
                {
                    patient.Orders = patient.Orders.Where(x => x.Barcode.ToLower().Contains(filter.ToLower())).ToList();
                }

                document.Header.Patients = document.Header.Patients.Where(x => x.Orders.Any()).ToList();
            }

            return document;
        }

        /// <summary>
        /// The first parsed file becomes the master. Its header is kept and restamped with the
        /// current time. Later files only add their patients, and their headers are dropped. A file
        /// that parses to null, such as an empty one, is skipped.
        /// </summary>
        public AstmDocument Aggregate()
        {
            AstmDocument master = null;

            var parser = new AstmParser();

            // Directory.GetFiles does not guarantee any order, so which file becomes the master
            // depends on the order it returns.
            foreach (var file in System.IO.Directory.GetFiles(_directory, "*.astm"))
            {
                // A malformed file throws from ParseFromFile, which stops the whole aggregation.
                var document = parser.ParseFromFile(file);
                if (document == null)
                    continue;

                if (master == null)
                {
                    master = document;
                    master.Header.DateTime = DateTime.Now;
                }
                else
                {
                    foreach (var patient in document.Header.Patients)
                    {
                        // Patients are moved by reference; sequence numbers are computed during
                        // ToString, so nothing needs renumbering.
                        master.Header.Patients.Add(patient);
                    }
                }
            }

            return master;
        }
    }

    public class AstmDocument
    {
        public AstmDocument()
        {
            // Both records start non-null, which the parser relies on when attaching patients
            // before any H line.
            Header = new AstmHeaderRecord();
            End = new AstmEndRecord();
        }

        public AstmHeaderRecord Header { get; set; }

        public AstmEndRecord End { get; set; }

        public override string ToString()
        {
            // The header's text already contains every patient, order and result, and the end
            // record then adds "L|1|N" with its terminator.
            return Header.ToString() + End;
        }
    }

    public class AstmEndRecord
    {
        public override string ToString()
        {
            return Astm.Record("L", "1", "N");
        }
    }

    public class AstmHeaderRecord
    {
        public string ApplicationVersion { get; set; }

        public DateTime DateTime { get; set; }
        public IList<AstmPatientRecord> Patients { get; set; } = new List<AstmPatientRecord>();

        public override string ToString()
        {
            // Field 4 holds the name and version as components, and field 13 holds the timestamp;
            // these are the positions ParseHeader reads back.
            var text = Astm.Record("H",
                string.Format("{0}{1}{2}", Astm.RepeatDelimiter, Astm.ComponentDelimiter, Astm.EscapeCharacter),
                "", "", Astm.Field("GARSANIA Analysis Software", ApplicationVersion),
                "", "", "", "", "", "", "P",
                "1394-97", Astm.GetDate(DateTime));
            // Add patients
            var i = 1;
            // Patients are numbered from 1 in list order.
            foreach (var record in Patients)
            {
                text += record.ToString(i++);
            }

            return text;
        }
    }

    public class AstmOrderRecord
    {
        public string Barcode { get; set; }

        public string Id { get; set; }

        public string SampleId { get; set; }

        public DateTime? SamplingDate { get; set; }

        public DateTime? TestingDate { get; set; }

        public DateTime? ApprovalDate { get; set; }

        public IList<AstmResultRecord> Results { get; set; } = new List<AstmResultRecord>();

        public override string ToString()
        {
            return ToString(0);
        }

        public string ToString(int sequenceNumber)
        {
            // Barcode sits at index 2, the specimen id at 3, the sampling date at 7, the testing
            // date at 14 and the approval date at 24, matching the indices ParseOrder reads; the
            // barcode is trimmed only when written.
            var text = Astm.Record("O",
                string.Format("{0}", sequenceNumber),
                Barcode?.Trim() ?? "",
                GetSpecimenId(),
                "", // Skip test field
                "R", // Routine testing
                "", // Skip setTime
                Astm.GetDate(SamplingDate), // Sampling time 
                "", // Skip collection end time
                "", // Skip Capacity
                "", // Skip Volume
                "N", // Normal
                "", // Skip action code
                "", // Skip danger code
                Astm.GetDate(TestingDate), // Date
                "", // Skip time
                Astm.Field("", "", "O"), // Whole blood & other also as undefined
                "", // Skip dilution
                "", // Skip problem
                "", // Skip medicine
                "", // Skip analyser name
                "", // Skip transfer
                "", // Skip hematocrit value
                "",
                Astm.GetDate(ApprovalDate), // Approval time
                "",
                "",
                "F", // Test finished
                "", // Skip physician name
                "", // Skip send type
                "", // Skip report type
                "", // Skip feild
                "");
            // Make level 2 record (there is no documentented way of having multiple level 2 records but we need one per allergen - so pad level 2 and 3 with extra delimiters)
            text = Astm.LevelSeparator+Astm.LevelSeparator + text;
            // Add output
            var i = 1;
            // Result numbering restarts at 1 for each order.
            foreach (var record in Results)
            {
                text += record.ToString(i++);
            }

            return text;
        }

        /// <summary>
        /// Gets a combined specimen ID for the order
        /// </summary>
        /// <returns></returns>
        private string GetSpecimenId()
        {
            // Id and SampleId are joined with '^', so Id "A7" and SampleId "3" give "A7^3", which
            // ParseId splits back; a whitespace-only SampleId is left out.
            var id = Id ?? "";

            if (!string.IsNullOrWhiteSpace(SampleId))
            {
                id += Astm.ComponentDelimiter + SampleId;
            }

            // Strip newline
            return id.Replace("\n", "").Replace("\r", "");
        }
    }

    public class AstmParser
    {
        /// <summary>
        /// Counts non-empty trimmed records, not physical lines. It is reset by each
        /// ParseFromString call and read by ParseFromFile's error message, so two parses on one
        /// instance at once would overwrite each other's count.
        /// </summary>
        private int _lastLineNumber = 0;

        public AstmDocument ParseFromFile(string filePath)
        {
            // Thrown before the try block, so a missing file surfaces as FileNotFoundException
            // instead of being wrapped.
            if (File.Exists(filePath) == false)
            {
                throw new FileNotFoundException("File not found", filePath);
            }

            try
            {
                return ParseFromString(File.ReadAllText(filePath, Astm.Encoding));
            }
            catch (Exception e)
            {
                // Any parse failure becomes a plain Exception carrying only the original message
                // and the record count reached.
                throw new Exception(string.Format("Unable to parse ASTM file '{0}' (line {1}): {2}", filePath,
                    _lastLineNumber, e.Message));
            }
        }

        public AstmDocument ParseFromString(string astm)
        {
            // Blank text gives null, which Aggregate skips.
            if (string.IsNullOrWhiteSpace(astm)) return null;

            var document = new AstmDocument();

            // Splitting on the carriage return and trimming also strips the newline of CRLF files
            // and the tab indentation; empty pieces are dropped.
            var lines = astm
                .Split(Astm.RecordTerminator[0])
                .Select(x => x.Trim())
                .Where(x => string.IsNullOrEmpty(x) == false)
                .ToList();

            _lastLineNumber = 0;

            foreach (var line in lines)
            {
                _lastLineNumber++;
                // The first letter picks the record type, and nesting follows order: P joins the
                // current header, O the last patient, and R the last order of the last patient.
                // Records that arrive before a parent, and other letters such as L, are ignored. A
                // second H line replaces the header and discards earlier patients. Header is never
                // null here, because the constructor sets it and ParseHeader either returns a
                // record or throws.
                if (line.StartsWith("H"))
                {
                    document.Header = ParseHeader(line);
                }
                else if (document.Header != null)
                {
                    if (line.StartsWith("P"))
                    {
                        document.Header.Patients.Add(ParsePatient(line));
                    }
                    else if (document.Header.Patients.Count > 0)
                    {
                        if (line.StartsWith("O"))
                        {
                            document.Header.Patients.Last().Orders.Add(ParseOrder(line));
                        }
                        else if (document.Header.Patients.Last().Orders.Count > 0)
                        {
                            if (line.StartsWith("R"))
                            {
                                document.Header.Patients.Last().Orders.Last().Results.Add(ParseResult(line));
                            }
                        }
                    }
                }
            }

            return document.Header != null ? document : null;
        }

        private AstmHeaderRecord ParseHeader(string line)
        {
            
            
                try
                {
                    // A missing field or component throws an index error, which is rethrown as a
                    // FormatException with the line; an empty date becomes DateTime.MinValue.
                    var fields = line.Split(Astm.FieldDelimiter);
                    return new AstmHeaderRecord()
                    {
                        ApplicationVersion = fields[4].Split(Astm.ComponentDelimiter)[1],
                        DateTime = Astm.GetDate(fields[13]) ?? DateTime.MinValue
                    };
                }
                catch (Exception e)
                {
                    throw new FormatException("Unable to parse header from '" + line + "': " + e.Message);
                }
        }

        private AstmPatientRecord ParsePatient(string line)
        {
            
            
                try
                {
                    // Indices 2, 5 and 7 match the code, name and birth date positions written by
                    // AstmPatientRecord.
                    var fields = line.Split(Astm.FieldDelimiter);
                    return new AstmPatientRecord()
                    {
                        DateOfBirth = Astm.GetDate(fields[7]),
                        PatientCode = fields[2],
                        PatientName = fields[5]
                    };
                }
                catch (Exception e)
                {
                    throw new FormatException("Unable to parse patient from '" + line + "': " + e.Message);
                }

        }

        private AstmOrderRecord ParseOrder(string line)
        {
            
                try
                {
                    var fields = line.Split(Astm.FieldDelimiter);
                    // Object initializer assignments run in order, so Id calls ParseId and fills
                    // sampleId before SampleId reads it.
                    string sampleId;
                    return new AstmOrderRecord()
                    {
                        TestingDate = Astm.GetDate(fields[14]),
                        ApprovalDate = Astm.GetDate(fields[24]),
                        SamplingDate = Astm.GetDate(fields[7]),
                        Barcode = fields[2],
                        Id = ParseId(fields[3], out sampleId),
                        SampleId = sampleId
                    };
                }
                catch (Exception e)
                {
                    throw new FormatException("Unable to parse order from '" + line + "': " + e.Message);
                }

        }

        private string ParseId(string component, out string sampleId)
        {
            sampleId = null;

            // Null or blank input comes back unchanged, with sampleId left null.
            if (string.IsNullOrWhiteSpace(component)) return component;

            var recordComponent = component.Split(Astm.ComponentDelimiter);
            // Only exactly two components are split; "A^B^C" stays whole and gets no sample id.
            if (recordComponent.Length == 2)
            {
                sampleId = recordComponent[1];
                return recordComponent[0];
            }

            return component;
        }

        private AstmResultRecord ParseResult(string line)
        {
            
                try
                {
                    // The name field has the form "^^^code^name", so components 3 and 4 are the
                    // code and name; field 3 must parse as an invariant-culture number, with '.'
                    // as the decimal point.
                    var fields = line.Split(Astm.FieldDelimiter);

                    return new AstmResultRecord()
                    {
                        CalibratedValue = double.Parse(fields[3], CultureInfo.InvariantCulture),
                        TestingDate = Astm.GetDate(fields[11]),
                        AllergenCode = fields[2].Split(Astm.ComponentDelimiter)[3],
                        AllergenName = fields[2].Split(Astm.ComponentDelimiter)[4],
                        User = fields[10]
                    };
                }
                catch (Exception e)
                {
                    throw new FormatException("Unable to parse result from '" + line + "': " + e.Message);
                }
        }
    }

    public class AstmPatientRecord
    {
        public string PatientCode { get; set; }

        public string PatientName { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public IList<AstmOrderRecord> Orders { get; set; } = new List<AstmOrderRecord>();

        public override string ToString()
        {
            return ToString(0);
        }

        public string ToString(int sequenceNumber)
        {
            // Field 10 is four component delimiters, "^^^^"; code, name and birth date sit at
            // indices 2, 5 and 7.
            var text = Astm.Record("P",
                string.Format("{0}", sequenceNumber),
                PatientCode,
                "", // Skip practice ass id
                "", // Skip lab ass id
                PatientName,
                "", // Skip type
                Astm.GetDate(DateOfBirth),
                "U", //Unknown sex
                "", // Skip patient address
                Astm.Field("", "", "", "", ""),
                "", // Skip telephone number
                "", // Skip attending doctor
                "", // Skip special field 1
                "", // Skip special field 2
                "", // Skip height
                "", // Skip weight
                "", // Skip diagnosis
                "", // Skip medication
                "", // Skip diet
                "", // Skip practice field 1
                "", // Skip practice field 2
                "", // Skip admission date
                "", // Skip admission date
                "", // Skip location
                "", // Skip relations
                "", // Skip location2
                "", // Skip special info 1
                "", // Skip special info 2
                "", // Skip report date
                "", // Skip birthplace
                "", // Skip marital
                "", // Skip immigration
                "", // Skip country
                "" // Skip status
            );
            // One tab marks a patient, two an order and three a result.
            text = Astm.LevelSeparator + text;
            var i = 1;
            foreach (var record in Orders)
            {
                text += record.ToString(i++);
            }

            return text;
        }
    }

    public class AstmResultRecord
    {
        public string AllergenName { get; set; }

        public string AllergenCode { get; set; }

        public string User { get; set; }

        public DateTime? TestingDate { get; set; }

        public double CalibratedValue { get; set; }

        public override string ToString()
        {
            return ToString(0);
        }

        public string ToString(int sequenceNumber)
        {
            var text = Astm.Record("R",
                string.Format("{0}", sequenceNumber),
                GetName(),
                CalibratedValue.ToString(CultureInfo.InvariantCulture),
                "kUA/l",
                "", // Skip dilution factor
                "", // Skip test indexing
                "", // Skip test indexing
                "F",
                "", // Skip norm
                User, // user
                Astm.GetDate(TestingDate), // testing date
                "", // Skip analyser
                ""
            );
            text = Astm.LevelSeparator+Astm.LevelSeparator+Astm.LevelSeparator + text;
            return text;
        }

        private string GetName()
        {
            // Code and name must stay in component positions 3 and 4, which ParseResult reads.
            return Astm.Field("", "", "", AllergenCode, AllergenName);
        }
    }
}
