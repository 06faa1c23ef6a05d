/*
 * The dialog shows one measurement's sample and patient data, fills blank fields from a barcode
 * import match, and lists multiplex-on-demand panels from stored .mod definitions with the
 * measurement's current selection checked. On Save, or on Enter in a wired box, it parses the
 * three dates in the current culture and checks text lengths before writing anything back to the
 * measurement object. The measurement, settings and measuring flag from the constructor are read
 * by Load and Save, and Load fills the panel list before setting its check states.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Garsania.Data;
using Garsania.Import;
using Garsania.Settings;
using Garsania.Extensions;
using Garsania.Storage;
using NLog;

namespace Garsania.Ui
{
	/// <summary>
	/// Dialog that edits sample and patient fields of a measurement in place and closes with
	/// DialogResult.OK only after every input passes validation.
	/// </summary>
	public class SampleInfoForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The object that Load reads from and that Save overwrites field by field; nothing is
		/// copied into a separate buffer.
		/// </summary>
		private readonly MeasurementResult _measurement;
		private readonly AppSettings _appSettings;
		/// <summary>
		/// Read twice: Load disables the panel list, and Save skips writing the panel selection.
		/// </summary>
		private readonly bool _showWhileMeasuring;
		private readonly BarcodeInfoImportService _barcodeInfoImportService;

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel TableLayout;
        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.Label lblSampleId;
        private System.Windows.Forms.Label lblPatientName;
        private System.Windows.Forms.Label lblPatientId;
        private System.Windows.Forms.Label lblBirthdate;
        private System.Windows.Forms.Label lblSamplingDate;
        private System.Windows.Forms.Label lblReferringPhysician;
        private System.Windows.Forms.Label lblAdditionalInformation;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblMod;
        private System.Windows.Forms.TextBox txtBarcode;
        private System.Windows.Forms.TextBox txtAdditionalInformation;
        private System.Windows.Forms.TextBox txtReferringPhysician;
        private System.Windows.Forms.TextBox txtSamplingDate;
        private System.Windows.Forms.TextBox txtBirthdate;
        private System.Windows.Forms.TextBox txtPatientId;
        private System.Windows.Forms.TextBox txtPatientName;
        private System.Windows.Forms.TextBox txtSampleId;
        private System.Windows.Forms.CheckedListBox cblMod;
		private Label lblAssayDate;
		private TextBox txtAssayDate;

		/// <summary>
		/// Read again on every use, so the labels, the log text and the parsing in Save all follow
		/// the same current culture.
		/// </summary>
		private string DateFormat => CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
		/// <summary>
		/// Upper-cased only for display, e.g. "M/d/yyyy" shows as "M/D/YYYY".
		/// </summary>
		private string DateFormatForUser => DateFormat.ToUpperInvariant();
		private readonly NLog.ILogger _logger = NLog.LogManager.GetLogger("SampleInfoForm");

		/// <summary>
		/// When showWhileMeasuring is true, the panel selection is shown but locked.
		/// </summary>
		public SampleInfoForm(MeasurementResult measurement, AppSettings appSettings, bool showWhileMeasuring)
		{
			// Runs first because it creates the controls and wires the Load, Click and KeyDown
			// handlers that use the fields set below.
			InitializeComponent();

			_measurement = measurement;
			_appSettings = appSettings;
			_showWhileMeasuring = showWhileMeasuring;
			// One lookup service per dialog, built from the same settings and used only once, in
			// Load.
			_barcodeInfoImportService = new BarcodeInfoImportService(appSettings);
		}

		private void SampleInfoForm_Load(object sender, EventArgs e)
		{
			// Replaces the designer's fixed title with one that includes the measurement's UID.
			Text = $"Sample Information for measurement {_measurement.UID}";

			// assign measurement values to user interface
			txtBarcode.Text = _measurement.Barcode.Substring(0, Math.Min(8, _measurement.Barcode.Length));

			// try to get missing patient sample information from barcode file
			var barcodeInfo = _barcodeInfoImportService.FindMatchingBarcodeInfo(_measurement.Barcode);
			// A null result means no match, and every fallback below tests for it before reading
			// barcodeInfo.
			if (barcodeInfo != null)
			{
				_logger.Trace("Barcode information found. Filling empty fields with imported information ...");
			}

			// assign measurement values to user interface
			// use barcode values if measurement values are empty
			txtPatientName.Text = (barcodeInfo != null && string.IsNullOrWhiteSpace(_measurement.PatientName))
				? barcodeInfo.PatientName : _measurement.PatientName;
			// Same rule as the name: a null, empty or whitespace-only PatientCode is replaced by
			// the imported PatientId, even if that value is itself empty.
			txtPatientId.Text = (barcodeInfo != null && string.IsNullOrWhiteSpace(_measurement.PatientCode))
				? barcodeInfo.PatientId : _measurement.PatientCode;
			txtSampleId.Text = (barcodeInfo != null && string.IsNullOrWhiteSpace(_measurement.SampleCode))
				? barcodeInfo.SampleId : _measurement.SampleCode;
			// A birth date on or before 1901-01-01 counts as unset, and the imported date replaces
			// it only if the import has one.
			txtBirthdate.Text =
				barcodeInfo != null && _measurement.DateOfBirth <= new DateTime(1901, 1, 1) &&
				barcodeInfo.DateOfBirth != null
					? barcodeInfo.DateOfBirth.Value.ToShortDateString()
					: _measurement.DateOfBirth.ToShortDateString();

			// The labels show the expected format, e.g. "Date of birth (D.M.YYYY):" under a
			// culture whose pattern is "d.M.yyyy".
			lblBirthdate.Text = $"Date of birth ({DateFormatForUser}):";
			lblSamplingDate.Text = $"Sampling date ({DateFormatForUser}):";

			// The imported sampling date is used only when the measurement has none; otherwise an
			// unset date shows as an empty box.
			if (!_measurement.HasSamplingDate && barcodeInfo != null && barcodeInfo.SamplingDate != null)
			{
				// ToShortDateString uses the current culture, so this text parses back in Save
				// through DateTime.TryParse.
				txtSamplingDate.Text = barcodeInfo.SamplingDate.Value.ToShortDateString();
			}
			else
			{
				// An empty box here becomes DateTime.MinValue again when saved.
				txtSamplingDate.Text = _measurement.HasSamplingDate ? _measurement.SamplingDate.ToShortDateString() : "";
			}

			lblAssayDate.Text = $"Assay date ({DateFormatForUser}):";
			// The assay date has no import fallback and comes only from the measurement.
			txtAssayDate.Text = _measurement.HasAssayDate ? _measurement.AssayDate.ToShortDateString() : "";

			txtReferringPhysician.Text = (barcodeInfo != null && string.IsNullOrWhiteSpace(_measurement.DocInfo))
				? barcodeInfo.ReferringPhysician : _measurement.DocInfo;
			// Additional information is never filled from the import.
			txtAdditionalInformation.Text = _measurement.Info;

			// The chained assignment disables the label and the list together.
			lblMod.Enabled = cblMod.Enabled = !_showWhileMeasuring;

			// The list must be filled before UpdateModUi sets check states by index.
			LoadModPanels();
			UpdateModUi();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// All checks run before any field is written, so a rejected save leaves the
			// measurement unchanged. Parsing follows the current culture, the same one the labels
			// show.
			if (!DateTime.TryParse(txtBirthdate.Text, out var dateOfBirth))
			{
				// The log gets the raw culture pattern and the message box gets the upper-cased
				// one.
				_logger.Warn($"'{txtBirthdate.Text}' is not a valid birth date for date format '{DateFormat}'.");
				MessageBox.Show($"'{txtBirthdate.Text}' is not a valid birth date. Please make sure that you use the format '{DateFormatForUser}'.",
					string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning keeps the dialog open with DialogResult unchanged, so the user can
				// correct the box.
				return;
			}
			// An empty box saves as DateTime.MinValue.
			var samplingDate = DateTime.MinValue;
			// Whitespace-only text counts as empty and skips parsing; if parsing fails, the return
			// below discards the value that TryParse wrote.
			if (!string.IsNullOrWhiteSpace(txtSamplingDate.Text)
				&& !DateTime.TryParse(txtSamplingDate.Text, out samplingDate))
			{
				_logger.Warn($"'{txtSamplingDate.Text}' is not a valid sampling date for date format '{DateFormat}'.");
				MessageBox.Show($"'{txtSamplingDate.Text}' is not a valid sampling date. Please make sure that you use the format '{DateFormatForUser}'.",
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Same handling as the sampling date: empty means MinValue.
			var assayDate = DateTime.MinValue;
			if (!string.IsNullOrWhiteSpace(txtAssayDate.Text)
				&& !DateTime.TryParse(txtAssayDate.Text, out assayDate))
			{
				_logger.Warn($"'{txtAssayDate.Text}' is not a valid assay date for date format '{DateFormat}'.");
				MessageBox.Show($"'{txtAssayDate.Text}' is not a valid assy date. Please make sure that you use the format '{DateFormatForUser}'.",
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Both free-text fields are capped at 500 characters.
			if (txtReferringPhysician.Text.Length > 500)
			{
				_logger.Warn($"Text in 'Referring physician' is longer than 500 characters.");
				MessageBox.Show("Please make sure that the text in 'Referring physician' is not longer than 500 characters.",
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Length counts UTF-16 characters, including the two characters of each line break
			// typed into this multiline box.
			if (txtAdditionalInformation.Text.Length > 500)
			{
				_logger.Warn($"Text in 'Additional information' is longer than 500 characters.");
				MessageBox.Show("Please make sure that the text in 'RAdditional information' is not longer than 500 characters.",
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// update multiplex-on-demand definitions
			if (!_showWhileMeasuring)
			{
				// While a measurement runs, the panel selection is never changed, which matches
				// the list being disabled in Load.
				var selectedModPanels = new string[cblMod.CheckedItems.Count];
				// The array is sized to the checked count and filled in list order, e.g. checked
				// items A and C give ["A", "C"].
				var modIndex = 0;
				foreach (var item in cblMod.CheckedItems)
					selectedModPanels[modIndex++] = item.ToString();
				// Receives the displayed panel names, which are the keys of the stored .mod files.
				_measurement.DoModSelection(_appSettings, selectedModPanels);
			}

			// save assigned values
			_measurement.PatientName = txtPatientName.Text;
			_measurement.SampleCode = txtSampleId.Text;
			// Unlike the other two dates, the birth date is always a parsed value, never MinValue
			// from an empty box.
			_measurement.DateOfBirth = dateOfBirth;
			_measurement.Info = txtAdditionalInformation.Text;
			_measurement.PatientCode = txtPatientId.Text;
			_measurement.SamplingDate = samplingDate;
			_measurement.AssayDate = assayDate;
			_measurement.DocInfo = txtReferringPhysician.Text;

			// Setting OK tells the caller the measurement was updated.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Wired to the sample ID, patient name, patient ID, birth date and sampling date boxes;
		/// the assay date box has no KeyDown handler.
		/// </summary>
		void textbox_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter in the single-line boxes wired to this handler saves like the button. The
			// multiline boxes are not wired, so Enter there adds a line break.
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
				btnSave_Click(btnSave, EventArgs.Empty);
		}

		/// <summary>
		/// Load mod files (.mod) in readings folder and populate the list for user to choose from.
		/// </summary>
		private void LoadModPanels()
		{
			// This reads Program.AppSettings rather than the settings passed to the constructor.
			var definitionsStorageService = new DefinitionsStorageService(Program.AppSettings);
			var modFiles = definitionsStorageService.LoadModFiles();

			// Cleared first so a repeated load doesn't list panels twice.
			cblMod.Items.Clear();

			// Each entry's Key becomes one list item, in the order the collection enumerates them.
			foreach (var modfile in modFiles)
				cblMod.Items.Add(modfile.Key);
		}

		/// <summary>
		/// Update assays .mod types.
		/// Note: a group of test can be mod, for example: 14_15V.mod and groupname must be 14_15V
		/// </summary>
		private void UpdateModUi()
		{
			// An index loop is used because SetItemCheckState takes a position.
			for (var i = 0; i < cblMod.Items.Count; ++i)
			{
				// The dot is escaped so that ".mod" only matches a literal dot; a null item leaves
				// just the suffix.
				var item = cblMod.Items[i]?.ToString() + "\\.mod";
				// An item is checked when its name plus ".mod" sits at the start of the selection
				// string or right after a previous ".mod", so "14_15V.modX.mod" checks both 14_15V
				// and X. Names go into the pattern unescaped and match case-insensitively.
				var isItemMatch = Regex.IsMatch(_measurement.MODPanelsSelection ?? "", $"(^|(\\.mod))" + item, RegexOptions.IgnoreCase);

				// Items that don't match are unchecked explicitly, so earlier check states don't
				// linger.
				cblMod.SetItemCheckState(i, isItemMatch ? CheckState.Checked : CheckState.Unchecked);
			}
		}

		/// <summary>
		/// Disposes the designer's components container when disposing is true, then lets the base
		/// form release its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleInfoForm));
			this.TableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.txtAssayDate = new System.Windows.Forms.TextBox();
			this.lblAssayDate = new System.Windows.Forms.Label();
			this.txtAdditionalInformation = new System.Windows.Forms.TextBox();
			this.txtReferringPhysician = new System.Windows.Forms.TextBox();
			this.txtSamplingDate = new System.Windows.Forms.TextBox();
			this.txtBirthdate = new System.Windows.Forms.TextBox();
			this.txtPatientId = new System.Windows.Forms.TextBox();
			this.txtPatientName = new System.Windows.Forms.TextBox();
			this.txtSampleId = new System.Windows.Forms.TextBox();
			this.lblMod = new System.Windows.Forms.Label();
			this.lblAdditionalInformation = new System.Windows.Forms.Label();
			this.lblReferringPhysician = new System.Windows.Forms.Label();
			this.lblSamplingDate = new System.Windows.Forms.Label();
			this.lblBirthdate = new System.Windows.Forms.Label();
			this.lblPatientId = new System.Windows.Forms.Label();
			this.lblPatientName = new System.Windows.Forms.Label();
			this.lblSampleId = new System.Windows.Forms.Label();
			this.lblBarcode = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.cblMod = new System.Windows.Forms.CheckedListBox();
			this.txtBarcode = new System.Windows.Forms.TextBox();
			this.TableLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// TableLayout
			// 
			this.TableLayout.AutoSize = true;
			this.TableLayout.ColumnCount = 3;
			this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.TableLayout.Controls.Add(this.txtAssayDate, 1, 6);
			this.TableLayout.Controls.Add(this.lblAssayDate, 0, 6);
			this.TableLayout.Controls.Add(this.txtAdditionalInformation, 1, 8);
			this.TableLayout.Controls.Add(this.txtReferringPhysician, 1, 7);
			this.TableLayout.Controls.Add(this.txtSamplingDate, 1, 5);
			this.TableLayout.Controls.Add(this.txtBirthdate, 1, 4);
			this.TableLayout.Controls.Add(this.txtPatientId, 1, 3);
			this.TableLayout.Controls.Add(this.txtPatientName, 1, 2);
			this.TableLayout.Controls.Add(this.txtSampleId, 1, 1);
			this.TableLayout.Controls.Add(this.lblMod, 2, 0);
			this.TableLayout.Controls.Add(this.lblAdditionalInformation, 0, 8);
			this.TableLayout.Controls.Add(this.lblReferringPhysician, 0, 7);
			this.TableLayout.Controls.Add(this.lblSamplingDate, 0, 5);
			this.TableLayout.Controls.Add(this.lblBirthdate, 0, 4);
			this.TableLayout.Controls.Add(this.lblPatientId, 0, 3);
			this.TableLayout.Controls.Add(this.lblPatientName, 0, 2);
			this.TableLayout.Controls.Add(this.lblSampleId, 0, 1);
			this.TableLayout.Controls.Add(this.lblBarcode, 0, 0);
			this.TableLayout.Controls.Add(this.btnSave, 2, 10);
			this.TableLayout.Controls.Add(this.cblMod, 2, 1);
			this.TableLayout.Controls.Add(this.txtBarcode, 1, 0);
			this.TableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TableLayout.Location = new System.Drawing.Point(10, 10);
			this.TableLayout.Margin = new System.Windows.Forms.Padding(2);
			this.TableLayout.Name = "TableLayout";
			this.TableLayout.RowCount = 11;
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayout.Size = new System.Drawing.Size(590, 524);
			this.TableLayout.TabIndex = 0;
			// 
			// txtAssayDate
			// 
			this.txtAssayDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtAssayDate.Location = new System.Drawing.Point(201, 197);
			this.txtAssayDate.Margin = new System.Windows.Forms.Padding(5);
			this.txtAssayDate.Name = "txtAssayDate";
			this.txtAssayDate.Size = new System.Drawing.Size(188, 22);
			this.txtAssayDate.TabIndex = 5;
			// 
			// lblAssayDate
			// 
			this.lblAssayDate.AutoSize = true;
			this.lblAssayDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblAssayDate.Location = new System.Drawing.Point(5, 197);
			this.lblAssayDate.Margin = new System.Windows.Forms.Padding(5);
			this.lblAssayDate.Name = "lblAssayDate";
			this.lblAssayDate.Size = new System.Drawing.Size(186, 22);
			this.lblAssayDate.TabIndex = 13;
			this.lblAssayDate.Text = "Assay date:";
			this.lblAssayDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtAdditionalInformation
			// 
			this.txtAdditionalInformation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtAdditionalInformation.Location = new System.Drawing.Point(201, 318);
			this.txtAdditionalInformation.Margin = new System.Windows.Forms.Padding(5);
			this.txtAdditionalInformation.Multiline = true;
			this.txtAdditionalInformation.Name = "txtAdditionalInformation";
			this.txtAdditionalInformation.Size = new System.Drawing.Size(188, 121);
			this.txtAdditionalInformation.TabIndex = 7;
			// 
			// txtReferringPhysician
			// 
			this.txtReferringPhysician.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtReferringPhysician.Location = new System.Drawing.Point(201, 229);
			this.txtReferringPhysician.Margin = new System.Windows.Forms.Padding(5);
			this.txtReferringPhysician.Multiline = true;
			this.txtReferringPhysician.Name = "txtReferringPhysician";
			this.txtReferringPhysician.Size = new System.Drawing.Size(188, 79);
			this.txtReferringPhysician.TabIndex = 6;
			// 
			// txtSamplingDate
			// 
			this.txtSamplingDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSamplingDate.Location = new System.Drawing.Point(201, 165);
			this.txtSamplingDate.Margin = new System.Windows.Forms.Padding(5);
			this.txtSamplingDate.Name = "txtSamplingDate";
			this.txtSamplingDate.Size = new System.Drawing.Size(188, 22);
			this.txtSamplingDate.TabIndex = 4;
			this.txtSamplingDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// txtBirthdate
			// 
			this.txtBirthdate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtBirthdate.Location = new System.Drawing.Point(201, 133);
			this.txtBirthdate.Margin = new System.Windows.Forms.Padding(5);
			this.txtBirthdate.Name = "txtBirthdate";
			this.txtBirthdate.Size = new System.Drawing.Size(188, 22);
			this.txtBirthdate.TabIndex = 3;
			this.txtBirthdate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// txtPatientId
			// 
			this.txtPatientId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtPatientId.Location = new System.Drawing.Point(201, 101);
			this.txtPatientId.Margin = new System.Windows.Forms.Padding(5);
			this.txtPatientId.Name = "txtPatientId";
			this.txtPatientId.Size = new System.Drawing.Size(188, 22);
			this.txtPatientId.TabIndex = 2;
			this.txtPatientId.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// txtPatientName
			// 
			this.txtPatientName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtPatientName.Location = new System.Drawing.Point(201, 69);
			this.txtPatientName.Margin = new System.Windows.Forms.Padding(5);
			this.txtPatientName.Name = "txtPatientName";
			this.txtPatientName.Size = new System.Drawing.Size(188, 22);
			this.txtPatientName.TabIndex = 1;
			this.txtPatientName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// txtSampleId
			// 
			this.txtSampleId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSampleId.Location = new System.Drawing.Point(201, 37);
			this.txtSampleId.Margin = new System.Windows.Forms.Padding(5);
			this.txtSampleId.Name = "txtSampleId";
			this.txtSampleId.Size = new System.Drawing.Size(188, 22);
			this.txtSampleId.TabIndex = 0;
			this.txtSampleId.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// lblMod
			// 
			this.lblMod.AutoSize = true;
			this.lblMod.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMod.Location = new System.Drawing.Point(399, 5);
			this.lblMod.Margin = new System.Windows.Forms.Padding(5);
			this.lblMod.Name = "lblMod";
			this.lblMod.Size = new System.Drawing.Size(186, 22);
			this.lblMod.TabIndex = 9;
			this.lblMod.Text = "Multiplex-on-demand:";
			this.lblMod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblAdditionalInformation
			// 
			this.lblAdditionalInformation.AutoSize = true;
			this.lblAdditionalInformation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblAdditionalInformation.Location = new System.Drawing.Point(5, 318);
			this.lblAdditionalInformation.Margin = new System.Windows.Forms.Padding(5);
			this.lblAdditionalInformation.Name = "lblAdditionalInformation";
			this.lblAdditionalInformation.Size = new System.Drawing.Size(186, 121);
			this.lblAdditionalInformation.TabIndex = 7;
			this.lblAdditionalInformation.Text = "Additional Information:";
			this.lblAdditionalInformation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblReferringPhysician
			// 
			this.lblReferringPhysician.AutoSize = true;
			this.lblReferringPhysician.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblReferringPhysician.Location = new System.Drawing.Point(5, 229);
			this.lblReferringPhysician.Margin = new System.Windows.Forms.Padding(5);
			this.lblReferringPhysician.Name = "lblReferringPhysician";
			this.lblReferringPhysician.Size = new System.Drawing.Size(186, 79);
			this.lblReferringPhysician.TabIndex = 6;
			this.lblReferringPhysician.Text = "Referring physician:";
			this.lblReferringPhysician.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSamplingDate
			// 
			this.lblSamplingDate.AutoSize = true;
			this.lblSamplingDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSamplingDate.Location = new System.Drawing.Point(5, 165);
			this.lblSamplingDate.Margin = new System.Windows.Forms.Padding(5);
			this.lblSamplingDate.Name = "lblSamplingDate";
			this.lblSamplingDate.Size = new System.Drawing.Size(186, 22);
			this.lblSamplingDate.TabIndex = 5;
			this.lblSamplingDate.Text = "Sampling date:";
			this.lblSamplingDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblBirthdate
			// 
			this.lblBirthdate.AutoSize = true;
			this.lblBirthdate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblBirthdate.Location = new System.Drawing.Point(5, 133);
			this.lblBirthdate.Margin = new System.Windows.Forms.Padding(5);
			this.lblBirthdate.Name = "lblBirthdate";
			this.lblBirthdate.Size = new System.Drawing.Size(186, 22);
			this.lblBirthdate.TabIndex = 4;
			this.lblBirthdate.Text = "Date of birth:";
			this.lblBirthdate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPatientId
			// 
			this.lblPatientId.AutoSize = true;
			this.lblPatientId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblPatientId.Location = new System.Drawing.Point(5, 101);
			this.lblPatientId.Margin = new System.Windows.Forms.Padding(5);
			this.lblPatientId.Name = "lblPatientId";
			this.lblPatientId.Size = new System.Drawing.Size(186, 22);
			this.lblPatientId.TabIndex = 3;
			this.lblPatientId.Text = "Patient ID:";
			this.lblPatientId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPatientName
			// 
			this.lblPatientName.AutoSize = true;
			this.lblPatientName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblPatientName.Location = new System.Drawing.Point(5, 69);
			this.lblPatientName.Margin = new System.Windows.Forms.Padding(5);
			this.lblPatientName.Name = "lblPatientName";
			this.lblPatientName.Size = new System.Drawing.Size(186, 22);
			this.lblPatientName.TabIndex = 2;
			this.lblPatientName.Text = "Patient Name:";
			this.lblPatientName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSampleId
			// 
			this.lblSampleId.AutoSize = true;
			this.lblSampleId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSampleId.Location = new System.Drawing.Point(5, 37);
			this.lblSampleId.Margin = new System.Windows.Forms.Padding(5);
			this.lblSampleId.Name = "lblSampleId";
			this.lblSampleId.Size = new System.Drawing.Size(186, 22);
			this.lblSampleId.TabIndex = 1;
			this.lblSampleId.Text = "Sample ID:";
			this.lblSampleId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblBarcode
			// 
			this.lblBarcode.AutoSize = true;
			this.lblBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblBarcode.Location = new System.Drawing.Point(5, 5);
			this.lblBarcode.Margin = new System.Windows.Forms.Padding(5);
			this.lblBarcode.Name = "lblBarcode";
			this.lblBarcode.Size = new System.Drawing.Size(186, 22);
			this.lblBarcode.TabIndex = 0;
			this.lblBarcode.Text = "Barcode:";
			this.lblBarcode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSave
			// 
			this.btnSave.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSave.Location = new System.Drawing.Point(399, 488);
			this.btnSave.Margin = new System.Windows.Forms.Padding(5);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(186, 31);
			this.btnSave.TabIndex = 9;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// cblMod
			// 
			this.cblMod.CheckOnClick = true;
			this.cblMod.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cblMod.FormattingEnabled = true;
			this.cblMod.IntegralHeight = false;
			this.cblMod.Location = new System.Drawing.Point(399, 37);
			this.cblMod.Margin = new System.Windows.Forms.Padding(5);
			this.cblMod.Name = "cblMod";
			this.TableLayout.SetRowSpan(this.cblMod, 8);
			this.cblMod.Size = new System.Drawing.Size(186, 402);
			this.cblMod.TabIndex = 8;
			// 
			// txtBarcode
			// 
			this.txtBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtBarcode.Location = new System.Drawing.Point(201, 5);
			this.txtBarcode.Margin = new System.Windows.Forms.Padding(5);
			this.txtBarcode.Name = "txtBarcode";
			this.txtBarcode.ReadOnly = true;
			this.txtBarcode.Size = new System.Drawing.Size(188, 22);
			this.txtBarcode.TabIndex = 12;
			// 
			// SampleInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(610, 544);
			this.Controls.Add(this.TableLayout);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "SampleInfoForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Sample Information";
			this.Load += new System.EventHandler(this.SampleInfoForm_Load);
			this.TableLayout.ResumeLayout(false);
			this.TableLayout.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
