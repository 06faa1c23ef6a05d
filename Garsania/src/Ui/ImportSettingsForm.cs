/*
 * Shows the stored import folder when the form loads. On Save, it writes the typed text back to
 * the settings and copies the import template into that folder before closing. Closing by other
 * means leaves the setting unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garsania.Settings;

namespace Garsania.Ui
{
    /// <summary>
    /// Edits the folder whose CSV files the sample information is imported from.
    /// </summary>
    internal class ImportSettingsForm : Form
    {
        private readonly AppSettings _appSettings;

        private IContainer components;
        private TableLayoutPanel TableLayout;
        private Label lblImportDirectory;
        private TextBox txtImportDirectory;
        private Button btnSave;

        public ImportSettingsForm(AppSettings appSettings)
        {
            InitializeComponent();

            _appSettings = appSettings;
        }

        /// <summary>
        /// The text box is filled on Load, so it shows the setting as it stands when the form
        /// appears.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            txtImportDirectory.Text = _appSettings.ImportDirectoryPath;
        }

        /// <summary>
        /// The directory text is stored as typed. The import template is copied into the folder,
        /// as at start-up, so it is there to be filled in.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The setting is assigned before the copy, so if the copy throws, the new path stays
            // stored and the form stays open.
            _appSettings.ImportDirectoryPath = txtImportDirectory.Text;
            new CopyFilesToDirectoryService().CopyAndReplaceImportTemplate(_appSettings.ImportDirectoryPath);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            TableLayout = new TableLayoutPanel();
            lblImportDirectory = new Label();
            txtImportDirectory = new TextBox();
            btnSave = new Button();
            TableLayout.SuspendLayout();
            SuspendLayout();

            // TableLayout
            TableLayout.AutoSize = true;
            TableLayout.ColumnCount = 2;
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            TableLayout.Controls.Add(lblImportDirectory, 0, 0);
            TableLayout.Controls.Add(txtImportDirectory, 1, 0);
            TableLayout.Controls.Add(btnSave, 1, 1);
            TableLayout.Dock = DockStyle.Fill;
            TableLayout.Location = new Point(10, 10);
            TableLayout.Margin = new Padding(0);
            TableLayout.Name = "TableLayout";
            TableLayout.RowCount = 2;
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 52F));
            TableLayout.Size = new Size(425, 84);
            TableLayout.TabIndex = 1;

            // lblImportDirectory
            lblImportDirectory.AutoSize = true;
            lblImportDirectory.Dock = DockStyle.Fill;
            lblImportDirectory.ImeMode = ImeMode.NoControl;
            lblImportDirectory.Location = new Point(5, 5);
            lblImportDirectory.Margin = new Padding(5, 5, 5, 5);
            lblImportDirectory.Name = "lblImportDirectory";
            lblImportDirectory.Size = new Size(96, 22);
            lblImportDirectory.TabIndex = 0;
            lblImportDirectory.Text = "Directory:";
            lblImportDirectory.TextAlign = ContentAlignment.MiddleRight;

            // txtImportDirectory
            txtImportDirectory.Dock = DockStyle.Fill;
            txtImportDirectory.Location = new Point(111, 5);
            txtImportDirectory.Margin = new Padding(5, 5, 5, 5);
            txtImportDirectory.Name = "txtImportDirectory";
            txtImportDirectory.Size = new Size(309, 22);
            txtImportDirectory.TabIndex = 1;

            // btnSave
            btnSave.Dock = DockStyle.Bottom;
            btnSave.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnSave.Location = new Point(108, 51);
            btnSave.Margin = new Padding(2, 2, 2, 2);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(315, 31);
            btnSave.TabIndex = 2;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;

            // ImportSettingsForm
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new Size(445, 104);
            Controls.Add(TableLayout);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Margin = new Padding(2, 2, 2, 2);
            Name = "ImportSettingsForm";
            Padding = new Padding(10, 10, 10, 10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Import Settings";
            Load += Form_Load;
            TableLayout.ResumeLayout(false);
            TableLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
