/*
 * A dialog for editing the export directory and export filename template held in
 * Program.AppSettings. On Load it copies the directory into the text box, decodes the stored
 * template into parts to tick the matching checkboxes, and shows a preview. Every checkbox change
 * rebuilds a template from the ticked boxes and fills it with the current measurement to refresh
 * the preview label. Save encodes the ticked parts back into a template, writes both settings and
 * closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garsania.Export;
using Garsania.Data;

namespace Garsania.Ui
{
    public class ExportSettingsForm : Form
    {
        /// <summary>
        /// Used only to render the filename preview; it is never written to the settings.
        /// </summary>
        private readonly MeasurementResult _currentMeasurement;


        public ExportSettingsForm(MeasurementResult currentMeasurement)
        {
            // Runs first so the controls exist; the field is set before Load can fire, which is
            // when the preview first reads it.
            InitializeComponent();

            _currentMeasurement = currentMeasurement;
        }

        private void ExportSettingsForm_Load(object sender, EventArgs e)
        {
            txtExportDirectory.Text = Program.AppSettings.ExportDirectoryPath;
            // Ticking a box raises CheckedChanged, which already refreshes the preview. The
            // explicit call after it covers a template with no parts, where no event fires.
            UpdateExportFilenameCheckboxesFromSetting();
            UpdateExportFilenamePreview();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var generatorService = new ExportFilenameGeneratorService();
            // The template is rebuilt from the checkboxes, not taken from the preview text, so it
            // uses the same part order the preview used.
            Program.AppSettings.ExportFilenameTemplate =
                generatorService.FromParts(GetExportFilenamePartsFromCheckboxes());

            Program.AppSettings.ExportDirectoryPath = txtExportDirectory.Text;

            // AppSettings changes only here; closing the window any other way leaves both settings
            // as they were.
            Close();
        }

        private void chkExportFilename_CheckedChanged(object sender, EventArgs e)
        {
            UpdateExportFilenamePreview();
        }

        private void UpdateExportFilenamePreview()
        {
            var generatorService = new ExportFilenameGeneratorService();
            var filenameTemplate = generatorService.FromParts(GetExportFilenamePartsFromCheckboxes());

            lblExportFilenamePreview.Text = generatorService.FillTemplate(filenameTemplate, _currentMeasurement);
        }

        private IEnumerable<ExportFilenameParts> GetExportFilenamePartsFromCheckboxes()
        {
            // Parts are added in this fixed order no matter the order the boxes were ticked in. If
            // none are ticked, the list is empty.
            var parts = new List<ExportFilenameParts>();

            if (chkExportFilenamePatientId.Checked)
                parts.Add(ExportFilenameParts.PatientId);

            if (chkExportFilenamePatientName.Checked)
                parts.Add(ExportFilenameParts.PatientName);

            if (chkExportFilenameSampleId.Checked)
                parts.Add(ExportFilenameParts.SampleId);

            if (chkExportFilenameMeasurementId.Checked)
                parts.Add(ExportFilenameParts.MeasurementId);

            if (chkExportFilenameDateTime.Checked)
                parts.Add(ExportFilenameParts.DateTime);

            return parts;
        }

        private void UpdateExportFilenameCheckboxesFromSetting()
        {
            var generatorService = new ExportFilenameGeneratorService();
            var setting = generatorService.ToParts(Program.AppSettings.ExportFilenameTemplate).ToList();

            // Boxes are only set to true here, never cleared, so this relies on them starting
            // unchecked as the designer leaves them.
            if (setting.Contains(ExportFilenameParts.PatientId))
                chkExportFilenamePatientId.Checked = true;

            if (setting.Contains(ExportFilenameParts.PatientName))
                chkExportFilenamePatientName.Checked = true;

            if (setting.Contains(ExportFilenameParts.SampleId))
                chkExportFilenameSampleId.Checked = true;

            if (setting.Contains(ExportFilenameParts.MeasurementId))
                chkExportFilenameMeasurementId.Checked = true;

            if (setting.Contains(ExportFilenameParts.DateTime))
                chkExportFilenameDateTime.Checked = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container, if one was created, before the base
            // form disposes its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSettingsForm));
            this.TableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblExportFilenamePreviewLabel = new System.Windows.Forms.Label();
            this.lblExportFilename = new System.Windows.Forms.Label();
            this.txtExportDirectory = new System.Windows.Forms.TextBox();
            this.lblExportDirectory = new System.Windows.Forms.Label();
            this.chkExportFilenamePatientId = new System.Windows.Forms.CheckBox();
            this.chkExportFilenameSampleId = new System.Windows.Forms.CheckBox();
            this.chkExportFilenameMeasurementId = new System.Windows.Forms.CheckBox();
            this.chkExportFilenameDateTime = new System.Windows.Forms.CheckBox();
            this.chkExportFilenamePatientName = new System.Windows.Forms.CheckBox();
            this.lblExportFilenamePreview = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.TableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayout
            // 
            this.TableLayout.AutoSize = true;
            this.TableLayout.ColumnCount = 2;
            this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.TableLayout.Controls.Add(this.lblExportFilenamePreviewLabel, 0, 6);
            this.TableLayout.Controls.Add(this.lblExportFilename, 0, 1);
            this.TableLayout.Controls.Add(this.txtExportDirectory, 1, 0);
            this.TableLayout.Controls.Add(this.lblExportDirectory, 0, 0);
            this.TableLayout.Controls.Add(this.chkExportFilenamePatientId, 1, 1);
            this.TableLayout.Controls.Add(this.chkExportFilenameSampleId, 1, 3);
            this.TableLayout.Controls.Add(this.chkExportFilenameMeasurementId, 1, 4);
            this.TableLayout.Controls.Add(this.chkExportFilenameDateTime, 1, 5);
            this.TableLayout.Controls.Add(this.chkExportFilenamePatientName, 1, 2);
            this.TableLayout.Controls.Add(this.lblExportFilenamePreview, 1, 6);
            this.TableLayout.Controls.Add(this.btnSave, 1, 7);
            this.TableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayout.Location = new System.Drawing.Point(10, 10);
            this.TableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.TableLayout.Name = "TableLayout";
            this.TableLayout.RowCount = 8;
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.TableLayout.Size = new System.Drawing.Size(425, 260);
            this.TableLayout.TabIndex = 1;
            // 
            // lblExportFilenamePreviewLabel
            // 
            this.lblExportFilenamePreviewLabel.AutoSize = true;
            this.lblExportFilenamePreviewLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblExportFilenamePreviewLabel.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblExportFilenamePreviewLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblExportFilenamePreviewLabel.Location = new System.Drawing.Point(5, 192);
            this.lblExportFilenamePreviewLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.lblExportFilenamePreviewLabel.Name = "lblExportFilenamePreviewLabel";
            this.lblExportFilenamePreviewLabel.Size = new System.Drawing.Size(96, 34);
            this.lblExportFilenamePreviewLabel.TabIndex = 11;
            this.lblExportFilenamePreviewLabel.Text = "File name preview:";
            this.lblExportFilenamePreviewLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblExportFilename
            // 
            this.lblExportFilename.AutoSize = true;
            this.lblExportFilename.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblExportFilename.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblExportFilename.Location = new System.Drawing.Point(5, 37);
            this.lblExportFilename.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.lblExportFilename.Name = "lblExportFilename";
            this.lblExportFilename.Size = new System.Drawing.Size(96, 21);
            this.lblExportFilename.TabIndex = 4;
            this.lblExportFilename.Text = "File name:";
            this.lblExportFilename.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtExportDirectory
            // 
            this.txtExportDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExportDirectory.Location = new System.Drawing.Point(111, 5);
            this.txtExportDirectory.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.txtExportDirectory.Name = "txtExportDirectory";
            this.txtExportDirectory.Size = new System.Drawing.Size(309, 22);
            this.txtExportDirectory.TabIndex = 3;
            // 
            // lblExportDirectory
            // 
            this.lblExportDirectory.AutoSize = true;
            this.lblExportDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblExportDirectory.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblExportDirectory.Location = new System.Drawing.Point(5, 5);
            this.lblExportDirectory.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.lblExportDirectory.Name = "lblExportDirectory";
            this.lblExportDirectory.Size = new System.Drawing.Size(96, 22);
            this.lblExportDirectory.TabIndex = 0;
            this.lblExportDirectory.Text = "Directory:";
            this.lblExportDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkExportFilenamePatientId
            // 
            this.chkExportFilenamePatientId.AutoSize = true;
            this.chkExportFilenamePatientId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExportFilenamePatientId.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExportFilenamePatientId.Location = new System.Drawing.Point(111, 37);
            this.chkExportFilenamePatientId.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.chkExportFilenamePatientId.Name = "chkExportFilenamePatientId";
            this.chkExportFilenamePatientId.Size = new System.Drawing.Size(309, 21);
            this.chkExportFilenamePatientId.TabIndex = 5;
            this.chkExportFilenamePatientId.Text = "Patient ID";
            this.chkExportFilenamePatientId.UseVisualStyleBackColor = true;
            this.chkExportFilenamePatientId.CheckedChanged += new System.EventHandler(this.chkExportFilename_CheckedChanged);
            // 
            // chkExportFilenameSampleId
            // 
            this.chkExportFilenameSampleId.AutoSize = true;
            this.chkExportFilenameSampleId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExportFilenameSampleId.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExportFilenameSampleId.Location = new System.Drawing.Point(111, 99);
            this.chkExportFilenameSampleId.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.chkExportFilenameSampleId.Name = "chkExportFilenameSampleId";
            this.chkExportFilenameSampleId.Size = new System.Drawing.Size(309, 21);
            this.chkExportFilenameSampleId.TabIndex = 6;
            this.chkExportFilenameSampleId.Text = "Sample ID";
            this.chkExportFilenameSampleId.UseVisualStyleBackColor = true;
            this.chkExportFilenameSampleId.CheckedChanged += new System.EventHandler(this.chkExportFilename_CheckedChanged);
            // 
            // chkExportFilenameMeasurementId
            // 
            this.chkExportFilenameMeasurementId.AutoSize = true;
            this.chkExportFilenameMeasurementId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExportFilenameMeasurementId.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExportFilenameMeasurementId.Location = new System.Drawing.Point(111, 130);
            this.chkExportFilenameMeasurementId.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.chkExportFilenameMeasurementId.Name = "chkExportFilenameMeasurementId";
            this.chkExportFilenameMeasurementId.Size = new System.Drawing.Size(309, 21);
            this.chkExportFilenameMeasurementId.TabIndex = 7;
            this.chkExportFilenameMeasurementId.Text = "Measurement ID";
            this.chkExportFilenameMeasurementId.UseVisualStyleBackColor = true;
            this.chkExportFilenameMeasurementId.CheckedChanged += new System.EventHandler(this.chkExportFilename_CheckedChanged);
            // 
            // chkExportFilenameDateTime
            // 
            this.chkExportFilenameDateTime.AutoSize = true;
            this.chkExportFilenameDateTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExportFilenameDateTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExportFilenameDateTime.Location = new System.Drawing.Point(111, 161);
            this.chkExportFilenameDateTime.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.chkExportFilenameDateTime.Name = "chkExportFilenameDateTime";
            this.chkExportFilenameDateTime.Size = new System.Drawing.Size(309, 21);
            this.chkExportFilenameDateTime.TabIndex = 8;
            this.chkExportFilenameDateTime.Text = "Date && Time";
            this.chkExportFilenameDateTime.UseVisualStyleBackColor = true;
            this.chkExportFilenameDateTime.CheckedChanged += new System.EventHandler(this.chkExportFilename_CheckedChanged);
            // 
            // chkExportFilenamePatientName
            // 
            this.chkExportFilenamePatientName.AutoSize = true;
            this.chkExportFilenamePatientName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExportFilenamePatientName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExportFilenamePatientName.Location = new System.Drawing.Point(111, 68);
            this.chkExportFilenamePatientName.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.chkExportFilenamePatientName.Name = "chkExportFilenamePatientName";
            this.chkExportFilenamePatientName.Size = new System.Drawing.Size(309, 21);
            this.chkExportFilenamePatientName.TabIndex = 9;
            this.chkExportFilenamePatientName.Text = "Patient Name";
            this.chkExportFilenamePatientName.UseVisualStyleBackColor = true;
            this.chkExportFilenamePatientName.CheckedChanged += new System.EventHandler(this.chkExportFilename_CheckedChanged);
            // 
            // lblExportFilenamePreview
            // 
            this.lblExportFilenamePreview.AutoSize = true;
            this.lblExportFilenamePreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblExportFilenamePreview.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblExportFilenamePreview.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblExportFilenamePreview.Location = new System.Drawing.Point(111, 192);
            this.lblExportFilenamePreview.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.lblExportFilenamePreview.Name = "lblExportFilenamePreview";
            this.lblExportFilenamePreview.Size = new System.Drawing.Size(309, 34);
            this.lblExportFilenamePreview.TabIndex = 10;
            this.lblExportFilenamePreview.Text = "000000001";
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(108, 250);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(315, 31);
            this.btnSave.TabIndex = 12;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // ExportSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(445, 280);
            this.Controls.Add(this.TableLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "ExportSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Settings";
            this.Load += new System.EventHandler(this.ExportSettingsForm_Load);
            this.TableLayout.ResumeLayout(false);
            this.TableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components;
        private TableLayoutPanel TableLayout;
        private Label lblExportFilenamePreviewLabel;
        private Label lblExportFilename;
        private TextBox txtExportDirectory;
        private Label lblExportDirectory;
        private CheckBox chkExportFilenamePatientId;
        private CheckBox chkExportFilenameSampleId;
        private CheckBox chkExportFilenameMeasurementId;
        private CheckBox chkExportFilenameDateTime;
        private CheckBox chkExportFilenamePatientName;
        /// <summary>
        /// The designer text is replaced by the generated preview as soon as the form loads.
        /// </summary>
        private Label lblExportFilenamePreview;
        private Button btnSave;
    }
}
