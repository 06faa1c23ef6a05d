/*
 * Settings dialog for the API license key. It shows the stored key, asks the licensing client for
 * that key's details when the form loads and when the link is clicked, and writes the edited key
 * back into the shared AppSettings object on Save. Both fetch paths go through
 * UpdateLicenseDetails, which always ends with text in the details label, whether the fetch
 * succeeds or fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using NLog;
using Garsania.Allergenius;
using Garsania.Settings;

namespace Garsania.Ui
{
    internal class ApiSettingsForm : Form
    {
        private readonly AppSettings _appSettings;
        private readonly AllergeniusClient _apiClient;

        private IContainer components;
        private TableLayoutPanel TableLayout;
        private Label lblLicenseKeyLabel;
        private Label lblLicenseDetails;
        private Label lblLicenseDetailsLabel;
        private Button btnSave;
        private LinkLabel btnUpdateLicenseDetails;
        private TextBox txtLicenseKey;

        private readonly ILogger _logger = LogManager.GetLogger("ApiSettingsForm");

        public ApiSettingsForm(AppSettings appSettings)
        {
            InitializeComponent();

            _appSettings = appSettings;

            var apiSettings = new AllergeniusSettings
            {
                LicenseKey = appSettings.ApiLicenseKey,
                Url = appSettings.ApiUrl,
            };

            // The client keeps the key and URL it was built with. UpdateLicenseDetails passes the
            // key explicitly on each call, so a key edited in the text box can be validated
            // without rebuilding the client.
            _apiClient = new AllergeniusClient(apiSettings);
        }

        /// <summary>
        /// This is async void because it is an event handler. UpdateLicenseDetails catches its own
        /// exceptions, so none reach the UI thread from here.
        /// </summary>
        private async void Form_Load(object sender, EventArgs e)
        {
            txtLicenseKey.Text = _appSettings.ApiLicenseKey;
            await UpdateLicenseDetails(txtLicenseKey.Text);
        }

        private async Task UpdateLicenseDetails(string licenseKey)
        {
            // The placeholder is set before the await, so it stays visible while the request is in
            // flight.
            lblLicenseDetails.Text = "Contacting server ... this might take a few seconds.";
            try
            {
                var license = await _apiClient.FetchLicense(licenseKey);

                // Each optional field adds its own line only when present. For example, a
                // RemainingCounter of 12345 adds "Remaining calls: 12,345", because N0 uses the
                // culture's group separator.
                var details = $"Holder: {license.Holder}";
                if (!string.IsNullOrWhiteSpace(license.Notes))
                {
                    details += $"{Environment.NewLine}Notes: {license.Notes}";
                }

                if (license.ValidUntil.HasValue)
                {
                    details += $"{Environment.NewLine}Valid until: {license.ValidUntil.Value:yyyy-MM-dd}";
                }

                if (license.RemainingCounter.HasValue)
                {
                    details += $"{Environment.NewLine}Remaining calls: {license.RemainingCounter.Value:N0}";
                }

                lblLicenseDetails.Text = details;
            }
            catch (Exception ex)
            {
                // The HTTP status is recognised only by searching the exception message for "401"
                // or "403". Any other failure shows the generic text.
                if (ex.Message.Contains("401"))
                {
                    lblLicenseDetails.Text = "Missing license key";
                }
                else if (ex.Message.Contains("403"))
                {
                    lblLicenseDetails.Text = "License rejected.";
                }
                else
                {
                    lblLicenseDetails.Text = "License authorization failed.";
                }
                
                _logger.Trace($"Unable to fetch license details: {ex}");
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Saving copies the typed key into the shared settings object without validating it.
            // The client built in the constructor keeps its original key.
            _appSettings.ApiLicenseKey = txtLicenseKey.Text;
            this.Close();
        }

        private async void btnUpdateLicenseDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            await UpdateLicenseDetails(txtLicenseKey.Text);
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
            var resources = new ComponentResourceManager(typeof(ApiSettingsForm));
            TableLayout = new TableLayoutPanel();
            lblLicenseDetails = new Label();
            lblLicenseDetailsLabel = new Label();
            lblLicenseKeyLabel = new Label();
            btnSave = new Button();
            btnUpdateLicenseDetails = new LinkLabel();
            txtLicenseKey = new TextBox();
            TableLayout.SuspendLayout();
            SuspendLayout();

            // TableLayout
            TableLayout.AutoSize = true;
            TableLayout.ColumnCount = 2;
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            TableLayout.Controls.Add(lblLicenseDetails, 1, 2);
            TableLayout.Controls.Add(lblLicenseDetailsLabel, 0, 2);
            TableLayout.Controls.Add(lblLicenseKeyLabel, 0, 0);
            TableLayout.Controls.Add(btnSave, 1, 3);
            TableLayout.Controls.Add(btnUpdateLicenseDetails, 1, 1);
            TableLayout.Controls.Add(txtLicenseKey, 1, 0);
            TableLayout.Dock = DockStyle.Fill;
            TableLayout.Location = new Point(10, 10);
            TableLayout.Margin = new Padding(0);
            TableLayout.Name = "TableLayout";
            TableLayout.RowCount = 4;
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.RowStyles.Add(new RowStyle());
            TableLayout.Size = new Size(425, 142);
            TableLayout.TabIndex = 1;

            // lblLicenseDetails
            lblLicenseDetails.AutoSize = true;
            lblLicenseDetails.Dock = DockStyle.Fill;
            lblLicenseDetails.ImeMode = ImeMode.NoControl;
            lblLicenseDetails.Location = new Point(111, 54);
            lblLicenseDetails.Margin = new Padding(5, 5, 5, 5);
            lblLicenseDetails.Name = "lblLicenseDetails";
            lblLicenseDetails.Size = new Size(309, 17);
            lblLicenseDetails.TabIndex = 14;

            // lblLicenseDetailsLabel
            lblLicenseDetailsLabel.AutoSize = true;
            lblLicenseDetailsLabel.Dock = DockStyle.Fill;
            lblLicenseDetailsLabel.ImeMode = ImeMode.NoControl;
            lblLicenseDetailsLabel.Location = new Point(5, 54);
            lblLicenseDetailsLabel.Margin = new Padding(5, 5, 5, 5);
            lblLicenseDetailsLabel.Name = "lblLicenseDetailsLabel";
            lblLicenseDetailsLabel.Size = new Size(96, 17);
            lblLicenseDetailsLabel.TabIndex = 13;
            lblLicenseDetailsLabel.Text = "Details:";
            lblLicenseDetailsLabel.TextAlign = ContentAlignment.TopRight;

            // lblLicenseKeyLabel
            lblLicenseKeyLabel.AutoSize = true;
            lblLicenseKeyLabel.Dock = DockStyle.Fill;
            lblLicenseKeyLabel.ImeMode = ImeMode.NoControl;
            lblLicenseKeyLabel.Location = new Point(5, 5);
            lblLicenseKeyLabel.Margin = new Padding(5, 5, 5, 5);
            lblLicenseKeyLabel.Name = "lblLicenseKeyLabel";
            lblLicenseKeyLabel.Size = new Size(96, 22);
            lblLicenseKeyLabel.TabIndex = 4;
            lblLicenseKeyLabel.Text = "License Key:";
            lblLicenseKeyLabel.TextAlign = ContentAlignment.MiddleRight;

            // btnSave
            btnSave.Dock = DockStyle.Bottom;
            btnSave.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnSave.Location = new Point(108, 109);
            btnSave.Margin = new Padding(2, 2, 2, 2);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(315, 31);
            btnSave.TabIndex = 12;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;

            // btnUpdateLicenseDetails
            btnUpdateLicenseDetails.AutoSize = true;
            btnUpdateLicenseDetails.Dock = DockStyle.Right;
            btnUpdateLicenseDetails.Location = new Point(263, 32);
            btnUpdateLicenseDetails.Name = "btnUpdateLicenseDetails";
            btnUpdateLicenseDetails.Size = new Size(159, 17);
            btnUpdateLicenseDetails.TabIndex = 16;
            btnUpdateLicenseDetails.TabStop = true;
            btnUpdateLicenseDetails.Text = "Validate this license key";
            btnUpdateLicenseDetails.LinkClicked += btnUpdateLicenseDetails_LinkClicked;

            // txtLicenseKey
            txtLicenseKey.Dock = DockStyle.Fill;
            txtLicenseKey.Location = new Point(111, 5);
            txtLicenseKey.Margin = new Padding(5, 5, 5, 5);
            txtLicenseKey.Name = "txtLicenseKey";
            txtLicenseKey.Size = new Size(309, 22);
            txtLicenseKey.TabIndex = 17;

            // ApiSettingsForm
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new Size(445, 162);
            Controls.Add(TableLayout);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(2, 2, 2, 2);
            Name = "ApiSettingsForm";
            Padding = new Padding(10, 10, 10, 10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Interpretation Settings";
            Load += Form_Load;
            TableLayout.ResumeLayout(false);
            TableLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
