/*
 * Collects a patient's age, gender, environment and nine symptom severities for one measurement,
 * then asks a remote interpretation service for a report and stores it on that measurement.
 * Form_Load fills the controls from the measurement, and btnSave_Click validates the input, writes
 * it back onto the same MeasurementResult object, builds a request with BuildRequestModel and
 * awaits the client. FindSymptom and FillSymptoms turn a stored symptom list into a combo box
 * position, and ReadSymptom turns the position back into a list. Both sides depend on one fixed
 * four-item order. The caller's measurement object is changed in place, and the dialog closes
 * after every request attempt, whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NLog;
using Garsania.Allergenius;
using Garsania.Allergenius.Extensions;
using Garsania.Analysis;
using Garsania.Api;
using Garsania.Data;
using Garsania.Reporting;
using Garsania.Settings;

namespace Garsania.Ui
{
    // ReSharper disable once InconsistentNaming
    internal class AllergeniusForm : Form
    {
        private readonly ILogger _logger = LogManager.GetLogger("AllergeniusForm");
        /// <summary>
        /// Read only by btnSave_Click, which passes it to BuildRequestModel. That method takes the
        /// total IgE flag from it.
        /// </summary>
        private readonly AppSettings _appSettings;
        /// <summary>
        /// The record being edited. It is shared by reference with whoever opened the dialog, so
        /// every value written here is visible to that caller after the dialog closes.
        /// </summary>
        private readonly MeasurementResult _measurement;
        /// <summary>
        /// Used only to read the current template's language for the request.
        /// </summary>
        private readonly ReportStorageService _reportStorage;
        private readonly AllergeniusClient _apiClient;

        private IContainer components;
        private TableLayoutPanel TableLayout;
        private Label lblIntro;
        private Label lblAgeLabel;
        private Button btnSave;
        private Label lblEnvironmentLabel;
        private Label lblGenderLabel;
        private ComboBox drpGender;
        private TextBox txtAge;
        private ComboBox drpEnvironment;
        private Label lblAsthmaLabel;
        private ComboBox drpAsthma;
        private ComboBox drpRhinitis;
        private Label lblRhinitisLabel;
        private Label lblUrticariaLabel;
        private Label lblConjunctivitisLabel;
        private Label lblAngioedemaLabel;
        private Label lblEczemaLabel;
        private Label lblOralAllergySyndromeLabel;
        private Label lblGastroentericSymptomsLabel;
        private Label lblAnaphylaxisLabel;
        private ComboBox drpConjunctivitis;
        private ComboBox drpUrticaria;
        private ComboBox drpAngioedema;
        private ComboBox drpEczema;
        private ComboBox drpGastroentericSymptoms;
        private ComboBox drpAnaphylaxis;
        private ComboBox drpOralAllergySyndrome;

        /// <summary>
        /// InitializeComponent runs first, so the controls and the Click and Load handlers exist
        /// before the fields are set. No handler can run until the form is shown.
        /// </summary>
        public AllergeniusForm(AppSettings appSettings, MeasurementResult measurement, ReportStorageService reportStorage)
        {
            InitializeComponent();
            _appSettings = appSettings;
            _measurement = measurement;
            _reportStorage = reportStorage;

            var apiSettings = new AllergeniusSettings
            {
                LicenseKey = appSettings.ApiLicenseKey,
                Url = appSettings.ApiUrl,
            };

            // One client per dialog, built from the license key and URL in the settings.
            _apiClient = new AllergeniusClient(apiSettings);
        }

        /// <summary>
        /// DefaultEnvironment is the first drpEnvironment item and the load fallback. btnSave_Click
        /// falls back to AllergeniusEnvironment.NotStated directly, so changing this constant alone
        /// would make loading and saving disagree.
        /// </summary>
        private const AllergeniusEnvironment DefaultEnvironment = AllergeniusEnvironment.NotStated;
        private const AllergeniusGender DefaultGender = AllergeniusGender.Male;
        private const int DefaultAge = 45;

        /// <summary>
        /// Wired to the Load event in InitializeComponent, so it runs before the dialog first
        /// appears. It only fills controls and writes nothing to the measurement.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            // A missing age is shown as 45. It is stored only if the user presses the button.
            txtAge.Text = (_measurement.Age ?? DefaultAge).ToString();

            // Clearing first means repeated loads do not duplicate entries.
            drpGender.Items.Clear();
            // DefaultGender must stay first, since btnSave_Click maps every index except 1 to it.
            drpGender.Items.Add(DefaultGender.GetText());
            drpGender.Items.Add(AllergeniusGender.Female.GetText());

            // A stored AllergeniusGender wins over the older Gender field. Only when it is null is
            // Gender converted.
            if (_measurement.AllergeniusGender != null)
            {
                // Selection is matched by the GetText string, so each gender's text must be
                // distinct for the right item to be chosen.
                drpGender.SelectedItem = _measurement.AllergeniusGender.Value.GetText();
            }
            else if (_measurement.Gender != null)
            {
                // Maps the stored Gender onto AllergeniusGender by member name, so both enums must
                // share names. A name with no match throws ArgumentException out of Form_Load.
                var convertedGender = (AllergeniusGender)Enum.Parse(typeof(AllergeniusGender), _measurement.Gender.ToString());
                drpGender.SelectedItem = convertedGender.GetText();
            }
            else
            {
                drpGender.SelectedItem = DefaultGender.GetText();
            }

            // Clearing here, as with gender, keeps the list at exactly four items.
            drpEnvironment.Items.Clear();
            // btnSave_Click maps the position in this list back to an environment, so this order
            // must be kept.
            drpEnvironment.Items.Add(DefaultEnvironment.GetText());
            drpEnvironment.Items.Add(AllergeniusEnvironment.Pollen.GetText());
            drpEnvironment.Items.Add(AllergeniusEnvironment.Companion.GetText());
            drpEnvironment.Items.Add(AllergeniusEnvironment.Farming.GetText());

            // The same priority applies here as for gender: the Allergenius field first, then the
            // older Environment field, then the default.
            if (_measurement.AllergeniusEnvironment != null)
            {
                drpEnvironment.SelectedItem = _measurement.AllergeniusEnvironment.Value.GetText();
            }
            else if (_measurement.Environment != null)
            {
                // Converts by member name, as gender does. An Environment name with no
                // AllergeniusEnvironment counterpart throws ArgumentException out of Form_Load.
                var convertedEnvironment = (AllergeniusEnvironment)Enum.Parse(typeof(AllergeniusEnvironment), _measurement.Environment.ToString());
                drpEnvironment.SelectedItem = convertedEnvironment.GetText();
            }
            else
            {
                drpEnvironment.SelectedItem = DefaultEnvironment.GetText();
            }

            // Allergenius symptoms take priority. The older Symptoms list is read only when they
            // are null. A symptom absent from the list used shows "No symptoms".
            if (_measurement.AllergeniusSymptoms != null)
            {
                // These nine rows must match the nine ReadSymptom calls in btnSave_Click, so that
                // each combo box reads and writes the same symptom.
                FillSymptoms(drpAsthma, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.Asthma));
                FillSymptoms(drpRhinitis, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.Rhinitis));
                FillSymptoms(drpConjunctivitis, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.Conjunctivitis));
                FillSymptoms(drpUrticaria, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.Urticaria));
                FillSymptoms(drpAngioedema, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.Angioedema));
                FillSymptoms(drpOralAllergySyndrome, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.OralAllergySyndrome));
                FillSymptoms(drpEczema, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.Eczema));
                FillSymptoms(drpAnaphylaxis, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.Anaphylaxis));
                FillSymptoms(drpGastroentericSymptoms, FindSymptom(_measurement.AllergeniusSymptoms, AllergeniusSymptomName.GastroentericSymptoms));
            }
            else
            {
                // The older list uses RequestSymptomName and RequestSymptomValue. The
                // RequestSymptomValue overload of FillSymptoms converts the values by name before
                // selecting an item.
                FillSymptoms(drpAsthma, FindSymptom(_measurement.Symptoms, RequestSymptomName.Asthma));
                FillSymptoms(drpRhinitis, FindSymptom(_measurement.Symptoms, RequestSymptomName.Rhinitis));
                FillSymptoms(drpConjunctivitis, FindSymptom(_measurement.Symptoms, RequestSymptomName.Conjunctivitis));
                FillSymptoms(drpUrticaria, FindSymptom(_measurement.Symptoms, RequestSymptomName.Urticaria));
                FillSymptoms(drpAngioedema, FindSymptom(_measurement.Symptoms, RequestSymptomName.Angioedema));
                FillSymptoms(drpOralAllergySyndrome, FindSymptom(_measurement.Symptoms, RequestSymptomName.OralAllergySyndrome));
                FillSymptoms(drpEczema, FindSymptom(_measurement.Symptoms, RequestSymptomName.Eczema));
                FillSymptoms(drpAnaphylaxis, FindSymptom(_measurement.Symptoms, RequestSymptomName.Anaphylaxis));
                FillSymptoms(drpGastroentericSymptoms, FindSymptom(_measurement.Symptoms, RequestSymptomName.GastroentericSymptoms));
            }


        }

        /// <summary>
        /// The handler is async void because it is an event handler. It validates the input, writes
        /// it to the measurement, disables the form, awaits the service, then re-enables the form
        /// and closes it.
        /// </summary>
        private async void btnSave_Click(object sender, EventArgs e)
        {
            // Accepts whole numbers from 1 to 150 only. Input such as "45.5" or "0" is refused and
            // nothing is saved.
            if (!int.TryParse(txtAge.Text, out var age) || age <= 0 || age > 150)
            {
                _logger.Warn($"'{txtAge.Text}' is not a valid age.");
                MessageBox.Show($"'{txtAge.Text}' is not a valid age.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here leaves the dialog open with the measurement untouched, so the
                // user can correct the age and press the button again.
                return;
            }

            // These indices mirror the item order set in Form_Load. Any index other than 1,
            // including -1, gives DefaultGender.
            var gender = DefaultGender;

            // Only the second item means Female. With one item for each gender, index 0 and a
            // missing selection both fall to the default.
            if (drpGender.SelectedIndex == 1)
            {
                gender = AllergeniusGender.Female;
            }

            var environment = AllergeniusEnvironment.NotStated;

            // Same index order as the items added in Form_Load. An index of 0 or -1 gives
            // NotStated.
            if (drpEnvironment.SelectedIndex == 1)
            {
                environment = AllergeniusEnvironment.Pollen;
            }
            else if (drpEnvironment.SelectedIndex == 2)
            {
                environment = AllergeniusEnvironment.Companion;
            }
            else if (drpEnvironment.SelectedIndex == 3)
            {
                environment = AllergeniusEnvironment.Farming;
            }

            // The measurement is changed before the service is called, so these inputs stay on it
            // even if the call fails. Clearing Gender, Environment and Symptoms makes the next
            // Form_Load read the Allergenius fields instead.
            _measurement.Age = age;
            _measurement.Gender = null;
            _measurement.Environment = null;
            _measurement.AllergeniusGender = gender;
            _measurement.AllergeniusEnvironment = environment;

            // A new list replaces the stored one completely. Stored entries are not merged with
            // it.
            var allSymptoms = new List<AllergeniusSymptom>();
            ReadSymptom(drpAsthma, AllergeniusSymptomName.Asthma, allSymptoms);
            ReadSymptom(drpRhinitis, AllergeniusSymptomName.Rhinitis, allSymptoms);
            ReadSymptom(drpConjunctivitis, AllergeniusSymptomName.Conjunctivitis, allSymptoms);
            ReadSymptom(drpUrticaria, AllergeniusSymptomName.Urticaria, allSymptoms);
            ReadSymptom(drpAngioedema, AllergeniusSymptomName.Angioedema, allSymptoms);
            ReadSymptom(drpOralAllergySyndrome, AllergeniusSymptomName.OralAllergySyndrome, allSymptoms);
            ReadSymptom(drpEczema, AllergeniusSymptomName.Eczema, allSymptoms);
            ReadSymptom(drpAnaphylaxis, AllergeniusSymptomName.Anaphylaxis, allSymptoms);
            ReadSymptom(drpGastroentericSymptoms, AllergeniusSymptomName.GastroentericSymptoms, allSymptoms);

            _measurement.Symptoms = null;
            _measurement.AllergeniusSymptoms = allSymptoms;

            // Disabling the form stops a second click while the request is awaited. Refresh
            // repaints it before the await hands control back.
            Enabled = false;
            Refresh();

            try
            {
                // The stopwatch covers both building the request and awaiting the reply, so the
                // logged time includes BuildRequestModel.
                _logger.Trace("Calling Allergenius ...");
                var watch = new Stopwatch();
                watch.Start();
                // The request is built inside the try block, so an exception from it is caught by
                // the catch block below.
                var apiRequest = BuildRequestModel(_measurement, _appSettings);
                // The report value is replaced only when the await completes without throwing.
                _measurement.AllergeniusReportValue = await _apiClient.FetchMainReport(apiRequest);
                // Reached only on success, so a failed call keeps whatever report was stored
                // before.
                _measurement.AllergeniusReport = null;
                watch.Stop();
                _logger.Info($"Successfully fetched interpretation in {watch.ElapsedMilliseconds:N0}ms.");
                // Count() enumerates Parts once just for this trace line.
                _logger.Trace($"{_measurement.AllergeniusReportValue.Parts.Count()} parts received.");

                // Null notes count as empty, so no message box appears for them.
                var message = (_measurement.AllergeniusReportValue.UserNotes ?? "").Trim();
                // Notes that are only spaces are trimmed to empty and produce no message box.
                if (!string.IsNullOrWhiteSpace(message))
                {
                    MessageBox.Show($"Information from interpretation service: {message}", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception exception)
            {
                // Any failure, including a missing field reported by BuildRequestModel, is logged
                // and shown before the dialog closes below.
                _logger.Warn("Unable to fetch interpretation: " + exception.Message);
                // Logs the whole exception object, with its stack trace, at Trace level. The
                // warning above holds only the message.
                _logger.Trace(exception);
                MessageBox.Show("Unable to fetch interpretation: " + exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Re-enables the form on both paths, before the Close call below runs.
                Enabled = true;
            }

            // Runs after success and failure alike.
            Close();
        }

        /// <summary>
        /// Returns the Value of the first entry with a matching name. Later duplicates are ignored,
        /// and an entry whose Value is null also gives null.
        /// </summary>
        private IEnumerable<RequestSymptomValue> FindSymptom(IEnumerable<ReportRequest.RequestPatient.RequestSymptom> symptoms,
            RequestSymptomName name)
        {
            // A null list gives null, which FillSymptoms shows as "No symptoms".
            if (symptoms == null) return null;

            // The null-conditional operator turns "no entry with this name" into null rather than
            // an exception.
            return symptoms.FirstOrDefault(x => x.Name == name)?.Value;
        }

        /// <summary>
        /// This overload is the counterpart for the current Allergenius list and has the same null
        /// and duplicate behaviour.
        /// </summary>
        private IEnumerable<AllergeniusSymptomValue> FindSymptom(IEnumerable<AllergeniusSymptom> symptoms,
            AllergeniusSymptomName name)
        {
            if (symptoms == null) return null;

            return symptoms.FirstOrDefault(x => x.Name == name)?.Value;
        }

        /// <summary>
        /// Handles the older value type by converting it to AllergeniusSymptomValue and then
        /// deferring to the other overload, so there is one selection rule.
        /// </summary>
        private void FillSymptoms(ComboBox comboBox, IEnumerable<RequestSymptomValue> values)
        {
            if (values == null)
            {
                // Null and empty both end up selecting "No symptoms".
                FillSymptoms(comboBox, Enumerable.Empty<AllergeniusSymptomValue>());
                return;
            }

            // Converts by member name, as with gender. Select is lazy, so a name with no
            // AllergeniusSymptomValue match throws only when the other overload calls ToList.
            var convertedVals = values.Select(x => (AllergeniusSymptomValue) Enum.Parse(typeof(AllergeniusSymptomValue), x.ToString()));
            FillSymptoms(comboBox, convertedVals);
        }

        /// <summary>
        /// Rebuilds the same four items on every call and then picks a position from the stored
        /// values. For example, [Severe] selects 2, [Mild] selects 1, and [Severe, Mild] or even
        /// [Mild, Mild] selects 3.
        /// </summary>
        private void FillSymptoms(ComboBox comboBox, IEnumerable<AllergeniusSymptomValue> values)
        {
            // Materialising once means Any, Count and the index checks share one pass. It is also
            // where a lazy Enum.Parse from the other overload would throw.
            var list = values?.ToList();

            comboBox.Items.Clear();
            comboBox.Items.Add("No symptoms");
            comboBox.Items.Add(AllergeniusSymptomValue.Mild.GetText());
            comboBox.Items.Add(AllergeniusSymptomValue.Severe.GetText());
            // The fourth item's text is built from the two GetText results. The index, not this
            // text, is what ReadSymptom relies on.
            comboBox.Items.Add(AllergeniusSymptomValue.Mild.GetText() + " & " + AllergeniusSymptomValue.Severe.GetText());

            // Item positions 0 to 3 mean none, mild, severe and both. ReadSymptom reads them back
            // by the same positions, so the two methods must change together.
            if (list == null || !list.Any())
            {
                comboBox.SelectedIndex = 0;
                return;
            }

            // Any two values select "both" without checking which values they are.
            if (list.Count == 2)
            {
                comboBox.SelectedIndex = 3;
                return;
            }

            // A single value other than Mild or Severe, or more than two values, leaves no
            // selection (index -1). ReadSymptom then saves that as no symptoms.
            if (list[0] == AllergeniusSymptomValue.Severe)
            {
                comboBox.SelectedIndex = 2;
                return;
            }

            if (list[0] == AllergeniusSymptomValue.Mild)
            {
                comboBox.SelectedIndex = 1;
                return;
            }
        }

        /// <summary>
        /// Appends one entry to the caller's list. The order of the calls in btnSave_Click sets the
        /// order of the saved list.
        /// </summary>
        private void ReadSymptom(ComboBox comboBox, AllergeniusSymptomName symptom,
            IList<AllergeniusSymptom> allSymptoms)
        {
            var values = new List<AllergeniusSymptomValue>();
            // Index 3 yields [Mild, Severe]. Index 0 or -1 yields an empty list.
            if (comboBox.SelectedIndex == 1 || comboBox.SelectedIndex == 3)
            {
                values.Add(AllergeniusSymptomValue.Mild);
            }

            if (comboBox.SelectedIndex == 2 || comboBox.SelectedIndex == 3)
            {
                values.Add(AllergeniusSymptomValue.Severe);
            }

            // An entry is added for every symptom even when its list is empty, so the saved list
            // always holds all nine.
            allSymptoms.Add(new AllergeniusSymptom
            {
                Name = symptom,
                Value = values
            });
        }

        /// <summary>
        /// Turns the measurement into a service request: patient fields, the language, an
        /// identifier and an allergen list taken from the analysis rows. The analysis rows are
        /// filtered in one of two ways depending on the barcode.
        /// </summary>
        private AllergeniusRequest BuildRequestModel(MeasurementResult measurement, AppSettings appSettings)
        {
            // The click handler sets all three fields before calling this. Anything thrown here is
            // caught and logged by that handler.
            if (measurement.Age == null) throw new Exception("Age is empty.");
            if (measurement.AllergeniusEnvironment == null) throw new Exception("Environment is empty");
            if (measurement.AllergeniusGender == null) throw new Exception("Gender is empty");


            // UID 17 with a null Barcode gives "17_". Trim removes only outer whitespace.
            var apiRequest = new AllergeniusRequest
            {
                Language = _reportStorage.GetCurrentTemplate().Language.TwoLetterISOLanguageName,
                UniqueIdentifier = $"{measurement.UID}_{measurement.Barcode}".Trim(),
                AllergeniusReportType = AllergeniusReportType.Raven,
                Patient = new AllergeniusPatient
                {
                    Age = measurement.Age.Value,
                    Environment = measurement.AllergeniusEnvironment.Value,
                    Gender = measurement.AllergeniusGender.Value,
                    Symptoms = measurement.AllergeniusSymptoms,
                    RavenIncludeTotalIge = appSettings.ReportIncludeTotalIge,
                }
            };

            // Collected unsorted here and ordered by Name only when the request is assigned below.
            var allergens = new List<AllergeniusAllergen>();
            // A barcode starting with "02", in any case, selects the first branch. A null barcode
            // counts as empty and takes the other branch.
            var isPediaTest =
                (measurement.Barcode ?? "").StartsWith("02", StringComparison.InvariantCultureIgnoreCase);

            // Every analysis row goes through the branch chosen once by isPediaTest.
            foreach (var data in measurement.AnalysisDataSet.AnalyticData)
            {
                if (isPediaTest)
                {
                    // The total IgE spot (tIgE1; tIgE on "02" arrays) feeds total IgE instead of the
                    // allergen list, and guide dots, IgE and water spots are left out. If several rows
                    // match, the last one read wins.
                    if (data.FeatureName.IsSpotType(SpotTypes.TotalIge1, SpotTypes.TotalIge))
                    {
                        apiRequest.Patient.TotalIge = data.CalibratedValue;
                    }
                    else if (!data.FeatureName.IsSpotGroup(SpotTypeGroups.GuideDots, SpotTypeGroups.IgeSpots, SpotTypeGroups.WaterSpots))
                    {
                        // Any row that is neither a total IgE spot nor in the three excluded
                        // groups counts as an allergen.
                        allergens.Add(new AllergeniusAllergen
                        {
                            Name = data.FeatureName,
                            Value = data.CalibratedValue,
                        });
                    }
                }
                else
                {
                    // Here allergens are picked by ID above 10 and total IgE by exact feature
                    // name. The two tests are independent, so one row can meet both.
                    if(data.ID > 10)
                    {
                        // For example, a row with ID 11 is sent and a row with ID 10 is not,
                        // whatever its name.
                        allergens.Add(new AllergeniusAllergen
                        {
                            Name = data.FeatureName,
                            Value = data.CalibratedValue,
                        });
                    }

                    // This is an exact, case-sensitive string comparison, so "TIGE1" does not
                    // match. If no row matches, TotalIge is not assigned here.
                    if (data.FeatureName == "tIgE1")
                    {
                        apiRequest.Patient.TotalIge = data.CalibratedValue;
                    }
                }

            }

            // OrderBy is deferred, so the sort runs when the request is enumerated.
            apiRequest.Patient.Allergens = allergens.OrderBy(x => x.Name);

            // A missing Barcode still yields a request. It only changes the identifier suffix and
            // the branch chosen above.
            return apiRequest;
        }

        /// <summary>
        /// Disposes the component container when it is not null, then lets the base Form dispose
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column, 17-row table. Column 0 is a 200-pixel label column and column 1
        /// holds the inputs. Rows 1, 5 and 15 are fixed 26-pixel empty spacers between the intro,
        /// the patient fields, the symptoms and the button. Every combo box uses DropDownList, so
        /// users can only pick listed items and SelectedIndex is the only value read from them. The
        /// Click and Load handlers are also attached here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(AllergeniusForm));
            TableLayout = new TableLayoutPanel();
            drpGastroentericSymptoms = new ComboBox();
            drpAnaphylaxis = new ComboBox();
            drpEczema = new ComboBox();
            drpOralAllergySyndrome = new ComboBox();
            drpAngioedema = new ComboBox();
            drpUrticaria = new ComboBox();
            drpConjunctivitis = new ComboBox();
            lblGastroentericSymptomsLabel = new Label();
            lblAnaphylaxisLabel = new Label();
            lblEczemaLabel = new Label();
            lblOralAllergySyndromeLabel = new Label();
            lblAngioedemaLabel = new Label();
            lblUrticariaLabel = new Label();
            lblConjunctivitisLabel = new Label();
            drpRhinitis = new ComboBox();
            lblRhinitisLabel = new Label();
            drpAsthma = new ComboBox();
            lblAsthmaLabel = new Label();
            lblEnvironmentLabel = new Label();
            lblGenderLabel = new Label();
            lblAgeLabel = new Label();
            lblIntro = new Label();
            btnSave = new Button();
            drpGender = new ComboBox();
            txtAge = new TextBox();
            drpEnvironment = new ComboBox();
            TableLayout.SuspendLayout();
            SuspendLayout();

            // TableLayout
            TableLayout.AutoSize = true;
            TableLayout.ColumnCount = 2;
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            TableLayout.ColumnStyles.Add(new ColumnStyle());
            TableLayout.Controls.Add(drpGastroentericSymptoms, 1, 14);
            TableLayout.Controls.Add(drpAnaphylaxis, 1, 13);
            TableLayout.Controls.Add(drpEczema, 1, 12);
            TableLayout.Controls.Add(drpOralAllergySyndrome, 1, 11);
            TableLayout.Controls.Add(drpAngioedema, 1, 10);
            TableLayout.Controls.Add(drpUrticaria, 1, 9);
            TableLayout.Controls.Add(drpConjunctivitis, 1, 8);
            TableLayout.Controls.Add(lblGastroentericSymptomsLabel, 0, 14);
            TableLayout.Controls.Add(lblAnaphylaxisLabel, 0, 13);
            TableLayout.Controls.Add(lblEczemaLabel, 0, 12);
            TableLayout.Controls.Add(lblOralAllergySyndromeLabel, 0, 11);
            TableLayout.Controls.Add(lblAngioedemaLabel, 0, 10);
            TableLayout.Controls.Add(lblUrticariaLabel, 0, 9);
            TableLayout.Controls.Add(lblConjunctivitisLabel, 0, 8);
            TableLayout.Controls.Add(drpRhinitis, 1, 7);
            TableLayout.Controls.Add(lblRhinitisLabel, 0, 7);
            TableLayout.Controls.Add(drpAsthma, 1, 6);
            TableLayout.Controls.Add(lblAsthmaLabel, 0, 6);
            TableLayout.Controls.Add(lblEnvironmentLabel, 0, 4);
            TableLayout.Controls.Add(lblGenderLabel, 0, 3);
            TableLayout.Controls.Add(lblAgeLabel, 0, 2);
            TableLayout.Controls.Add(lblIntro, 0, 0);
            TableLayout.Controls.Add(btnSave, 1, 16);
            TableLayout.Controls.Add(drpGender, 1, 3);
            TableLayout.Controls.Add(txtAge, 1, 2);
            TableLayout.Controls.Add(drpEnvironment, 1, 4);
            TableLayout.Dock = DockStyle.Fill;
            TableLayout.Location = new Point(10, 10);
            TableLayout.Margin = new Padding(0);
            TableLayout.Name = "TableLayout";
            TableLayout.RowCount = 17;
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.Size = new Size(534, 535);
            TableLayout.TabIndex = 1;

            // drpGastroentericSymptoms
            drpGastroentericSymptoms.Dock = DockStyle.Fill;
            drpGastroentericSymptoms.DropDownStyle = ComboBoxStyle.DropDownList;
            drpGastroentericSymptoms.FormattingEnabled = true;
            drpGastroentericSymptoms.Location = new Point(202, 421);
            drpGastroentericSymptoms.Margin = new Padding(2);
            drpGastroentericSymptoms.Name = "drpGastroentericSymptoms";
            drpGastroentericSymptoms.Size = new Size(333, 24);
            drpGastroentericSymptoms.TabIndex = 37;

            // drpAnaphylaxis
            drpAnaphylaxis.Dock = DockStyle.Fill;
            drpAnaphylaxis.DropDownStyle = ComboBoxStyle.DropDownList;
            drpAnaphylaxis.FormattingEnabled = true;
            drpAnaphylaxis.Location = new Point(202, 393);
            drpAnaphylaxis.Margin = new Padding(2);
            drpAnaphylaxis.Name = "drpAnaphylaxis";
            drpAnaphylaxis.Size = new Size(333, 24);
            drpAnaphylaxis.TabIndex = 36;

            // drpEczema
            drpEczema.Dock = DockStyle.Fill;
            drpEczema.DropDownStyle = ComboBoxStyle.DropDownList;
            drpEczema.FormattingEnabled = true;
            drpEczema.Location = new Point(202, 365);
            drpEczema.Margin = new Padding(2);
            drpEczema.Name = "drpEczema";
            drpEczema.Size = new Size(333, 24);
            drpEczema.TabIndex = 35;

            // drpOralAllergySyndrome
            drpOralAllergySyndrome.Dock = DockStyle.Fill;
            drpOralAllergySyndrome.DropDownStyle = ComboBoxStyle.DropDownList;
            drpOralAllergySyndrome.FormattingEnabled = true;
            drpOralAllergySyndrome.Location = new Point(202, 337);
            drpOralAllergySyndrome.Margin = new Padding(2);
            drpOralAllergySyndrome.Name = "drpOralAllergySyndrome";
            drpOralAllergySyndrome.Size = new Size(333, 24);
            drpOralAllergySyndrome.TabIndex = 34;

            // drpAngioedema
            drpAngioedema.Dock = DockStyle.Fill;
            drpAngioedema.DropDownStyle = ComboBoxStyle.DropDownList;
            drpAngioedema.FormattingEnabled = true;
            drpAngioedema.Location = new Point(202, 309);
            drpAngioedema.Margin = new Padding(2);
            drpAngioedema.Name = "drpAngioedema";
            drpAngioedema.Size = new Size(333, 24);
            drpAngioedema.TabIndex = 33;

            // drpUrticaria
            drpUrticaria.Dock = DockStyle.Fill;
            drpUrticaria.DropDownStyle = ComboBoxStyle.DropDownList;
            drpUrticaria.FormattingEnabled = true;
            drpUrticaria.Location = new Point(202, 281);
            drpUrticaria.Margin = new Padding(2);
            drpUrticaria.Name = "drpUrticaria";
            drpUrticaria.Size = new Size(333, 24);
            drpUrticaria.TabIndex = 32;

            // drpConjunctivitis
            drpConjunctivitis.Dock = DockStyle.Fill;
            drpConjunctivitis.DropDownStyle = ComboBoxStyle.DropDownList;
            drpConjunctivitis.FormattingEnabled = true;
            drpConjunctivitis.Location = new Point(202, 253);
            drpConjunctivitis.Margin = new Padding(2);
            drpConjunctivitis.Name = "drpConjunctivitis";
            drpConjunctivitis.Size = new Size(333, 24);
            drpConjunctivitis.TabIndex = 31;

            // lblGastroentericSymptomsLabel
            lblGastroentericSymptomsLabel.AutoSize = true;
            lblGastroentericSymptomsLabel.Dock = DockStyle.Fill;
            lblGastroentericSymptomsLabel.ImeMode = ImeMode.NoControl;
            lblGastroentericSymptomsLabel.Location = new Point(5, 424);
            lblGastroentericSymptomsLabel.Margin = new Padding(5);
            lblGastroentericSymptomsLabel.Name = "lblGastroentericSymptomsLabel";
            lblGastroentericSymptomsLabel.Size = new Size(190, 18);
            lblGastroentericSymptomsLabel.TabIndex = 30;
            lblGastroentericSymptomsLabel.Text = "Gastroenteric Symptoms:";
            lblGastroentericSymptomsLabel.TextAlign = ContentAlignment.TopRight;

            // lblAnaphylaxisLabel
            lblAnaphylaxisLabel.AutoSize = true;
            lblAnaphylaxisLabel.Dock = DockStyle.Fill;
            lblAnaphylaxisLabel.ImeMode = ImeMode.NoControl;
            lblAnaphylaxisLabel.Location = new Point(5, 396);
            lblAnaphylaxisLabel.Margin = new Padding(5);
            lblAnaphylaxisLabel.Name = "lblAnaphylaxisLabel";
            lblAnaphylaxisLabel.Size = new Size(190, 18);
            lblAnaphylaxisLabel.TabIndex = 29;
            lblAnaphylaxisLabel.Text = "Anaphylaxis:";
            lblAnaphylaxisLabel.TextAlign = ContentAlignment.TopRight;

            // lblEczemaLabel
            lblEczemaLabel.AutoSize = true;
            lblEczemaLabel.Dock = DockStyle.Fill;
            lblEczemaLabel.ImeMode = ImeMode.NoControl;
            lblEczemaLabel.Location = new Point(5, 368);
            lblEczemaLabel.Margin = new Padding(5);
            lblEczemaLabel.Name = "lblEczemaLabel";
            lblEczemaLabel.Size = new Size(190, 18);
            lblEczemaLabel.TabIndex = 28;
            lblEczemaLabel.Text = "Eczema:";
            lblEczemaLabel.TextAlign = ContentAlignment.TopRight;

            // lblOralAllergySyndromeLabel
            lblOralAllergySyndromeLabel.AutoSize = true;
            lblOralAllergySyndromeLabel.Dock = DockStyle.Fill;
            lblOralAllergySyndromeLabel.ImeMode = ImeMode.NoControl;
            lblOralAllergySyndromeLabel.Location = new Point(5, 340);
            lblOralAllergySyndromeLabel.Margin = new Padding(5);
            lblOralAllergySyndromeLabel.Name = "lblOralAllergySyndromeLabel";
            lblOralAllergySyndromeLabel.Size = new Size(190, 18);
            lblOralAllergySyndromeLabel.TabIndex = 27;
            lblOralAllergySyndromeLabel.Text = "Oral Allergy Syndrome:";
            lblOralAllergySyndromeLabel.TextAlign = ContentAlignment.TopRight;

            // lblAngioedemaLabel
            lblAngioedemaLabel.AutoSize = true;
            lblAngioedemaLabel.Dock = DockStyle.Fill;
            lblAngioedemaLabel.ImeMode = ImeMode.NoControl;
            lblAngioedemaLabel.Location = new Point(5, 312);
            lblAngioedemaLabel.Margin = new Padding(5);
            lblAngioedemaLabel.Name = "lblAngioedemaLabel";
            lblAngioedemaLabel.Size = new Size(190, 18);
            lblAngioedemaLabel.TabIndex = 26;
            lblAngioedemaLabel.Text = "Angioedema:";
            lblAngioedemaLabel.TextAlign = ContentAlignment.TopRight;

            // lblUrticariaLabel
            lblUrticariaLabel.AutoSize = true;
            lblUrticariaLabel.Dock = DockStyle.Fill;
            lblUrticariaLabel.ImeMode = ImeMode.NoControl;
            lblUrticariaLabel.Location = new Point(5, 284);
            lblUrticariaLabel.Margin = new Padding(5);
            lblUrticariaLabel.Name = "lblUrticariaLabel";
            lblUrticariaLabel.Size = new Size(190, 18);
            lblUrticariaLabel.TabIndex = 25;
            lblUrticariaLabel.Text = "Urticaria:";
            lblUrticariaLabel.TextAlign = ContentAlignment.TopRight;

            // lblConjunctivitisLabel
            lblConjunctivitisLabel.AutoSize = true;
            lblConjunctivitisLabel.Dock = DockStyle.Fill;
            lblConjunctivitisLabel.ImeMode = ImeMode.NoControl;
            lblConjunctivitisLabel.Location = new Point(5, 256);
            lblConjunctivitisLabel.Margin = new Padding(5);
            lblConjunctivitisLabel.Name = "lblConjunctivitisLabel";
            lblConjunctivitisLabel.Size = new Size(190, 18);
            lblConjunctivitisLabel.TabIndex = 24;
            lblConjunctivitisLabel.Text = "Conjunctivitis:";
            lblConjunctivitisLabel.TextAlign = ContentAlignment.TopRight;

            // drpRhinitis
            drpRhinitis.Dock = DockStyle.Fill;
            drpRhinitis.DropDownStyle = ComboBoxStyle.DropDownList;
            drpRhinitis.FormattingEnabled = true;
            drpRhinitis.Location = new Point(202, 225);
            drpRhinitis.Margin = new Padding(2);
            drpRhinitis.Name = "drpRhinitis";
            drpRhinitis.Size = new Size(333, 24);
            drpRhinitis.TabIndex = 23;

            // lblRhinitisLabel
            lblRhinitisLabel.AutoSize = true;
            lblRhinitisLabel.Dock = DockStyle.Fill;
            lblRhinitisLabel.ImeMode = ImeMode.NoControl;
            lblRhinitisLabel.Location = new Point(5, 228);
            lblRhinitisLabel.Margin = new Padding(5);
            lblRhinitisLabel.Name = "lblRhinitisLabel";
            lblRhinitisLabel.Size = new Size(190, 18);
            lblRhinitisLabel.TabIndex = 22;
            lblRhinitisLabel.Text = "Rhinitis:";
            lblRhinitisLabel.TextAlign = ContentAlignment.TopRight;

            // drpAsthma
            drpAsthma.Dock = DockStyle.Fill;
            drpAsthma.DropDownStyle = ComboBoxStyle.DropDownList;
            drpAsthma.FormattingEnabled = true;
            drpAsthma.Location = new Point(202, 197);
            drpAsthma.Margin = new Padding(2);
            drpAsthma.Name = "drpAsthma";
            drpAsthma.Size = new Size(333, 24);
            drpAsthma.TabIndex = 21;

            // lblAsthmaLabel
            lblAsthmaLabel.AutoSize = true;
            lblAsthmaLabel.Dock = DockStyle.Fill;
            lblAsthmaLabel.ImeMode = ImeMode.NoControl;
            lblAsthmaLabel.Location = new Point(5, 200);
            lblAsthmaLabel.Margin = new Padding(5);
            lblAsthmaLabel.Name = "lblAsthmaLabel";
            lblAsthmaLabel.Size = new Size(190, 18);
            lblAsthmaLabel.TabIndex = 20;
            lblAsthmaLabel.Text = "Asthma:";
            lblAsthmaLabel.TextAlign = ContentAlignment.TopRight;

            // lblEnvironmentLabel
            lblEnvironmentLabel.AutoSize = true;
            lblEnvironmentLabel.Dock = DockStyle.Fill;
            lblEnvironmentLabel.ImeMode = ImeMode.NoControl;
            lblEnvironmentLabel.Location = new Point(5, 146);
            lblEnvironmentLabel.Margin = new Padding(5);
            lblEnvironmentLabel.Name = "lblEnvironmentLabel";
            lblEnvironmentLabel.Size = new Size(190, 18);
            lblEnvironmentLabel.TabIndex = 16;
            lblEnvironmentLabel.Text = "Environment:";
            lblEnvironmentLabel.TextAlign = ContentAlignment.TopRight;

            // lblGenderLabel
            lblGenderLabel.AutoSize = true;
            lblGenderLabel.Dock = DockStyle.Fill;
            lblGenderLabel.ImeMode = ImeMode.NoControl;
            lblGenderLabel.Location = new Point(5, 118);
            lblGenderLabel.Margin = new Padding(5);
            lblGenderLabel.Name = "lblGenderLabel";
            lblGenderLabel.Size = new Size(190, 18);
            lblGenderLabel.TabIndex = 15;
            lblGenderLabel.Text = "Gender:";
            lblGenderLabel.TextAlign = ContentAlignment.TopRight;

            // lblAgeLabel
            lblAgeLabel.AutoSize = true;
            lblAgeLabel.Dock = DockStyle.Fill;
            lblAgeLabel.ImeMode = ImeMode.NoControl;
            lblAgeLabel.Location = new Point(5, 91);
            lblAgeLabel.Margin = new Padding(5);
            lblAgeLabel.Name = "lblAgeLabel";
            lblAgeLabel.Size = new Size(190, 17);
            lblAgeLabel.TabIndex = 13;
            lblAgeLabel.Text = "Age:";
            lblAgeLabel.TextAlign = ContentAlignment.TopRight;

            // lblIntro
            TableLayout.SetColumnSpan(lblIntro, 2);
            lblIntro.Dock = DockStyle.Fill;
            lblIntro.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblIntro.ImeMode = ImeMode.NoControl;
            lblIntro.Location = new Point(5, 5);
            lblIntro.Margin = new Padding(5);
            lblIntro.Name = "lblIntro";
            lblIntro.Size = new Size(527, 50);
            lblIntro.TabIndex = 4;
            lblIntro.Text = "Do you want to fetch an interpretation? This requires an internet connection.";
            lblIntro.TextAlign = ContentAlignment.MiddleCenter;

            // btnSave
            btnSave.Dock = DockStyle.Bottom;
            btnSave.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnSave.Location = new Point(202, 481);
            btnSave.Margin = new Padding(2);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(333, 52);
            btnSave.TabIndex = 12;
            btnSave.Text = "Request Interpretation";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;

            // drpGender
            drpGender.Dock = DockStyle.Fill;
            drpGender.DropDownStyle = ComboBoxStyle.DropDownList;
            drpGender.FormattingEnabled = true;
            drpGender.Location = new Point(202, 115);
            drpGender.Margin = new Padding(2);
            drpGender.Name = "drpGender";
            drpGender.Size = new Size(333, 24);
            drpGender.TabIndex = 17;

            // txtAge
            txtAge.Dock = DockStyle.Fill;
            txtAge.Location = new Point(202, 88);
            txtAge.Margin = new Padding(2);
            txtAge.Name = "txtAge";
            txtAge.Size = new Size(333, 22);
            txtAge.TabIndex = 18;

            // drpEnvironment
            drpEnvironment.Dock = DockStyle.Fill;
            drpEnvironment.DropDownStyle = ComboBoxStyle.DropDownList;
            drpEnvironment.FormattingEnabled = true;
            drpEnvironment.Location = new Point(202, 143);
            drpEnvironment.Margin = new Padding(2);
            drpEnvironment.Name = "drpEnvironment";
            drpEnvironment.Size = new Size(333, 24);
            drpEnvironment.TabIndex = 19;

            // AllergeniusForm
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new Size(554, 555);
            Controls.Add(TableLayout);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(2);
            Name = "AllergeniusForm";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Request Interpretation";
            Load += Form_Load;
            TableLayout.ResumeLayout(false);
            TableLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
