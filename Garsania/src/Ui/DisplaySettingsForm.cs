/*
 * Shows and edits eight display flags kept in the AppSettings object passed in by the caller. On
 * load, each check box takes the value of its matching flag. The Save button copies every check
 * box back into that same object and closes the form. Only Save writes values back, so closing the
 * form any other way leaves the settings unchanged.
 */
using Garsania.Settings;
using System;
using System.Windows.Forms;

namespace Garsania.Ui {
    internal partial class DisplaySettingsForm : Form {
        private readonly AppSettings _appSettings;

        public DisplaySettingsForm(AppSettings appSettings) {
            InitializeComponent();
            _appSettings = appSettings;
        }

        /// <summary>
        /// Runs on the Load event, after the constructor has stored the settings, so the form shows
        /// the current values each time it opens.
        /// </summary>
        private void DisplaySettingsForm_Load(object sender, EventArgs e) {
            chkAllResults.Checked = _appSettings.DisplayAllResults;
            chkDisplayResearchSpots.Checked = _appSettings.DisplayResearchSpots;
            chkBiochemicalName.Checked = _appSettings.DisplayBiochemicalNameColumn;
            chkCode.Checked = _appSettings.DisplayCodeColumn;
            chkExposure.Checked = _appSettings.DisplayExposureColumn;
            chkRawValue.Checked = _appSettings.DisplayRawValueColumn;
            chkSpecies.Checked = _appSettings.DisplaySpeciesColumn;
            chkTissue.Checked = _appSettings.DisplayTissueColumn;
        }

        /// <summary>
        /// Copies the same eight flags that Load read, in reverse, before closing.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {
            _appSettings.DisplayAllResults = chkAllResults.Checked;
            _appSettings.DisplayResearchSpots = chkDisplayResearchSpots.Checked;
            _appSettings.DisplayBiochemicalNameColumn = chkBiochemicalName.Checked;
            _appSettings.DisplayCodeColumn = chkCode.Checked;
            _appSettings.DisplayExposureColumn = chkExposure.Checked;
            _appSettings.DisplayRawValueColumn = chkRawValue.Checked;
            _appSettings.DisplaySpeciesColumn = chkSpecies.Checked;
            _appSettings.DisplayTissueColumn = chkTissue.Checked;
            Close();
        }
    }
}
