/*
 * Dialog shown when a chip barcode lacks required test values. It shows the detected barcode and
 * pre-fills an editable barcode built from default ExposureExpectedValues. Continue closes the
 * dialog with DialogResult.OK, and the caller then reads EnteredBarcode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garsania.Analysis.Calibration.Exposure;

namespace Garsania.Ui
{
    internal class CalibrationValuesMissingForm : Form
    {
        private readonly string _originalBarcode;

        private IContainer components;
        private TableLayoutPanel TableLayout;
        private Label lblBarcodeLabel;
        private Button btnContinue;
        private TextBox txtBarcode;
        private Label lblMessage;
        
        public CalibrationValuesMissingForm(string originalBarcode)
        {
            _originalBarcode = originalBarcode;
            InitializeComponent();
        }
        
        private void Form_Load(object sender, EventArgs e)
        {
            lblMessage.Text =
                $"It seems that certain information required for the tests is missing from your chip's barcode.\n" +
                $"Please contact support if you believe this is an error.\n" +
                $"\n" +
                $"You can enter these test configuration values manually below.\n" +
                $"Please note that this is to be used only by authorized personnel, because invalid values may result in an invalid test result.\n" +
                $"\n" +
                $"The detected barcode was '{_originalBarcode}'.";

            var defaultValues = new ExposureExpectedValues();

            // The template is the fixed prefix followed by thirteen pipe-terminated fields:
            // Column0–Column9, TopRow, BottomRow and Sum. The "0" format rounds each value to a
            // whole number, so a Sum of 12.6 would appear as 13.
            txtBarcode.Text = $"30AABBCCDDEEFFGGHH|{defaultValues.Column0:0}|{defaultValues.Column1:0}|{defaultValues.Column2:0}|{defaultValues.Column3:0}|{defaultValues.Column4:0}|{defaultValues.Column5:0}|{defaultValues.Column6:0}|{defaultValues.Column7:0}|{defaultValues.Column8:0}|{defaultValues.Column9:0}|{defaultValues.TopRow:0}|{defaultValues.BottomRow:0}|{defaultValues.Sum:0}|";
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            // OK is set only here. Closing the window any other way leaves a different result,
            // which lets the caller tell the two cases apart.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// This returns whatever the box holds, edited or not. No format check is done here.
        /// </summary>
        public string EnteredBarcode => txtBarcode.Text;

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
            var resources = new ComponentResourceManager(typeof(CalibrationValuesMissingForm));
            TableLayout = new TableLayoutPanel();
            lblMessage = new Label();
            lblBarcodeLabel = new Label();
            btnContinue = new Button();
            txtBarcode = new TextBox();
            TableLayout.SuspendLayout();
            SuspendLayout();

            // TableLayout
            TableLayout.AutoSize = true;
            TableLayout.ColumnCount = 2;
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            TableLayout.ColumnStyles.Add(new ColumnStyle());
            TableLayout.Controls.Add(lblMessage, 0, 0);
            TableLayout.Controls.Add(lblBarcodeLabel, 0, 1);
            TableLayout.Controls.Add(btnContinue, 1, 2);
            TableLayout.Controls.Add(txtBarcode, 1, 1);
            TableLayout.Dock = DockStyle.Fill;
            TableLayout.Location = new Point(10, 10);
            TableLayout.Margin = new Padding(0);
            TableLayout.Name = "TableLayout";
            TableLayout.RowCount = 3;
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 150F));
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            TableLayout.Size = new Size(874, 213);
            TableLayout.TabIndex = 1;

            // lblMessage
            lblMessage.AutoSize = true;
            TableLayout.SetColumnSpan(lblMessage, 2);
            lblMessage.Dock = DockStyle.Top;
            lblMessage.ImeMode = ImeMode.NoControl;
            lblMessage.Location = new Point(5, 5);
            lblMessage.Margin = new Padding(5);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(864, 17);
            lblMessage.TabIndex = 18;

            // lblBarcodeLabel
            lblBarcodeLabel.AutoSize = true;
            lblBarcodeLabel.Dock = DockStyle.Top;
            lblBarcodeLabel.ImeMode = ImeMode.NoControl;
            lblBarcodeLabel.Location = new Point(5, 155);
            lblBarcodeLabel.Margin = new Padding(5);
            lblBarcodeLabel.Name = "lblBarcodeLabel";
            lblBarcodeLabel.Size = new Size(90, 17);
            lblBarcodeLabel.TabIndex = 4;
            lblBarcodeLabel.Text = "Barcode:";
            lblBarcodeLabel.TextAlign = ContentAlignment.MiddleRight;

            // btnContinue
            btnContinue.Dock = DockStyle.Bottom;
            btnContinue.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnContinue.Location = new Point(102, 197);
            btnContinue.Margin = new Padding(2);
            btnContinue.Name = "btnContinue";
            btnContinue.Size = new Size(770, 31);
            btnContinue.TabIndex = 12;
            btnContinue.Text = "Continue";
            btnContinue.UseVisualStyleBackColor = true;
            btnContinue.Click += btnContinue_Click;

            // txtBarcode
            txtBarcode.Dock = DockStyle.Fill;
            txtBarcode.Location = new Point(105, 155);
            txtBarcode.Margin = new Padding(5);
            txtBarcode.Name = "txtBarcode";
            txtBarcode.Size = new Size(764, 22);
            txtBarcode.TabIndex = 17;

            // CalibrationValuesMissingForm
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new Size(894, 233);
            Controls.Add(TableLayout);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(2);
            Name = "CalibrationValuesMissingForm";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ImageXplorer Test: Values missing from barcode";
            Load += Form_Load;
            TableLayout.ResumeLayout(false);
            TableLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
