/*
 * Shows the barcode and image camera settings from an AppSettings instance in text boxes, and
 * writes the edited values back when Save is clicked. Form_Load fills the boxes. btnSave_Click
 * checks every box through CheckInput before any value is written, so one bad entry leaves the
 * settings unchanged and the form open.
 */
using Garsania.Settings;
using System;
using System.Windows.Forms;

namespace Garsania.Ui
{
    internal partial class CameraSettingsForm : Form
    {
        private readonly NLog.ILogger _logger = NLog.LogManager.GetLogger("CameraSettingsForm");
        /// <summary>
        /// Shared with the caller: Save sets properties on this same instance rather than returning
        /// new settings.
        /// </summary>
        private readonly AppSettings _appSettings;

        public CameraSettingsForm(AppSettings appSettings)
        {
            InitializeComponent();
            _appSettings = appSettings;
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // The boxes start from the values stored in _appSettings when the form loads.
            UpdateFormFromSettings();
        }

        private void UpdateFormFromSettings()
        {
            txtBarcodeExposure.Text = _appSettings.BarcodeSettings.Exposure.ToString();
            txtImageExposure.Text = _appSettings.ImageSettings.Exposure.ToString();
            txtImageX.Text = _appSettings.ImageSettings.X.ToString();
            txtImageY.Text = _appSettings.ImageSettings.Y.ToString();
            txtImageWidth.Text = _appSettings.ImageSettings.Width.ToString();
            txtImageHeight.Text = _appSettings.ImageSettings.Height.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // && stops at the first failing box, so at most one error message appears per click.
            // The two exposure boxes skip the even-number rule, while X, Y, Width and Height must
            // be even.
            if (CheckInput(txtBarcodeExposure, false) && CheckInput(txtImageExposure, false) &&
                CheckInput(txtImageX) && CheckInput(txtImageY) && CheckInput(txtImageWidth) && CheckInput(txtImageHeight))
            {
                var barcodeCameraSettings = _appSettings.BarcodeSettings;
                // int.Parse cannot throw here, because each text already passed int.TryParse in
                // CheckInput.
                barcodeCameraSettings.Exposure = int.Parse(txtBarcodeExposure.Text);
                _appSettings.BarcodeSettings = barcodeCameraSettings;

                var imageCameraSettings = _appSettings.ImageSettings;
                imageCameraSettings.Exposure = int.Parse(txtImageExposure.Text);
                imageCameraSettings.X = int.Parse(txtImageX.Text);
                imageCameraSettings.Y = int.Parse(txtImageY.Text);
                imageCameraSettings.Width = int.Parse(txtImageWidth.Text);
                imageCameraSettings.Height = int.Parse(txtImageHeight.Text);
                _appSettings.ImageSettings = imageCameraSettings;

                Close();
            }
        }

        /// <summary>
        /// Returns true only when the text parses as an int and, if checkForEvenNumber is set, is
        /// even. For example, "6" passes, "7" and "-3" fail the even check, and "" or "12a" fail
        /// parsing. Each failure is logged and shown in an error dialog.
        /// </summary>
        private bool CheckInput(TextBox textbox, bool checkForEvenNumber = true)
        {
            if (int.TryParse(textbox.Text, out var val))
            {
                if (checkForEvenNumber && (val % 2 != 0))
                {
                    _logger.Info(textbox.Text + " is not an even number.");
                    MessageBox.Show("Only even numbers are valid, and " + textbox.Text + " is not an even number.",
                                    "",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return false;
                }

                return true;
            }
            else
            {
                _logger.Info(textbox.Text + " is not a valid number.");
                MessageBox.Show("Please double-check your inputs, because " + textbox.Text + " is not a valid number.",
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
