/*
 * Lets the user view and change the report options held in an AppSettings instance. The
 * constructor keeps that instance and builds a ReportStorageService over it. Form_Load fills the
 * template list from the service and copies each setting into a check box or drop-down, closing
 * the form instead if there are no templates or no current template. Picking a template refreshes
 * the language and default-template labels. Save copies the controls back into the same
 * AppSettings object and closes the form.
 */
using Garsania.Reporting;
using Garsania.Settings;
using NLog;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Garsania.Ui
{
    internal partial class ReportSettingsForm : Form
    {
        private readonly ILogger _logger = LogManager.GetLogger("ReportSettingsForm");
        private readonly AppSettings _appSettings = null;
        private readonly ReportStorageService _reportStorage = null;

        public ReportSettingsForm(AppSettings appSettings)
        {
            InitializeComponent();
            this._appSettings = appSettings;
            this._reportStorage = new ReportStorageService(this._appSettings);
        }

        private void Form_Load(object sender, EventArgs e)
        {
            var templates = _reportStorage.GetAvailableTemplates().ToList();
            // With no templates there is nothing to bind, so the form logs and closes before any
            // control is filled.
            if (templates.Any() == false)
            {
                _logger.Error("No report templates available.");
                Close();
                return;
            }

            var currentSelectedTemplate = _reportStorage.GetCurrentTemplate();
            if (currentSelectedTemplate == null)
            {
                _logger.Error("No template available.");
                Close();
                return;
            }

            // The designer sets both DisplayMember and ValueMember to Name, so SelectedValue is
            // the template name and can be matched against the current template's Name.
            drpTemplate.DataSource = templates;
            try
            {
                drpTemplate.SelectedValue = _reportStorage.GetCurrentTemplate().Name;
            }
            catch (Exception ex)
            {
                // A failed selection only logs a warning, and the form stays open with whatever
                // item the binding left selected.
                _logger.Warn($"Unable to select report template {currentSelectedTemplate.Name}: {ex.Message}");
            }
            // Called directly so the language and default-template labels match the item now
            // selected.
            drpTemplate_SelectedIndexChanged(null, null);

            chkIncludeSampleDate.Checked = this._appSettings.ReportIncludeSampleDate;
            chkIncludeAssayDate.Checked = this._appSettings.ReportIncludeAssayDate;
            chkIncludeTestDate.Checked = this._appSettings.ReportIncludeTestDate;
            chkIncludeApprovalDate.Checked = this._appSettings.ReportIncludeApprovalDate;
            chkIncludePrintDate.Checked = this._appSettings.ReportIncludePrintDate;
            chkIncludeTotalIge.Checked = this._appSettings.ReportIncludeTotalIge;

            // Two booleans map to three drop-down entries: both true gives index 2, only the first
            // true gives 1, and anything else gives 0. For example, first false and second true
            // gives 0, and saving then writes both flags as false.
            if (this._appSettings.ReportIncludeCrossReactiveInformation 
                && this._appSettings.ReportIncludeCrossReactiveInformationAllergens)
            {
                drpCrossReactiveInformation.SelectedIndex = 2;
            }
            else if (this._appSettings.ReportIncludeCrossReactiveInformation)
            {
                drpCrossReactiveInformation.SelectedIndex = 1;
            }
            else
            {
                drpCrossReactiveInformation.SelectedIndex = 0;
            }

            chkIncludeAllergenius.Checked = this._appSettings.ReportIncludeAllergenius;
            // Index 0 is positive allergens only and index 1 is all allergens, following the
            // designer's item order.
            drpIncludedResults.SelectedIndex = this._appSettings.ReportIncludeAllResults ? 1 : 0;
            // The indexes follow the designer's item order. A value outside these three cases
            // leaves the drop-down with no selection.
            switch (this._appSettings.ReportDetailsSortOrder)
            {
                case ReportDetailsSortOrder.Allergen:
                    drpDetailsSortOrder.SelectedIndex = 0;
                    break;
                case ReportDetailsSortOrder.Value:
                    drpDetailsSortOrder.SelectedIndex = 1;
                    break;
                case ReportDetailsSortOrder.Name:
                    drpDetailsSortOrder.SelectedIndex = 2;
                    break;
            }
        }

        private void drpTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblLanguage.Text = "";
            if (drpTemplate.SelectedValue == null)
                return;

            // Looks the template up again by name, ignoring case, to read its language and default
            // flag.
            var selectedTemplate = _reportStorage
                .GetAvailableTemplates()
                .FirstOrDefault(x => x.Name.Equals(drpTemplate.SelectedValue.ToString(), StringComparison.InvariantCultureIgnoreCase));

            if (selectedTemplate != null)
            {
                lblLanguage.Text = $"{selectedTemplate.Language.DisplayName} ({selectedTemplate.Language})";

                lblDefaultTemplate.Text = (selectedTemplate.IsDefaultTemplate
                    ? "Yes"
                    : "No");
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            _appSettings.SelectedReportTemplate = drpTemplate.SelectedValue.ToString();
            _appSettings.ReportIncludeSampleDate = chkIncludeSampleDate.Checked;
            _appSettings.ReportIncludeAssayDate = chkIncludeAssayDate.Checked;
            _appSettings.ReportIncludeTestDate = chkIncludeTestDate.Checked;
            _appSettings.ReportIncludeApprovalDate = chkIncludeApprovalDate.Checked;
            _appSettings.ReportIncludePrintDate = chkIncludePrintDate.Checked;
            _appSettings.ReportIncludeTotalIge = chkIncludeTotalIge.Checked;
            // Reverses the Load mapping: index 2 sets both flags, 1 sets only this one, and 0
            // clears both.
            _appSettings.ReportIncludeCrossReactiveInformation =
                (drpCrossReactiveInformation.SelectedIndex == 1 || drpCrossReactiveInformation.SelectedIndex == 2);
            _appSettings.ReportIncludeCrossReactiveInformationAllergens =
                (drpCrossReactiveInformation.SelectedIndex == 2);
            _appSettings.ReportIncludeAllergenius = chkIncludeAllergenius.Checked;
            _appSettings.ReportIncludeAllResults = drpIncludedResults.SelectedIndex == 1;
            // With no item selected (index -1), no case matches and the existing sort order is
            // kept.
            switch (drpDetailsSortOrder.SelectedIndex)
            {
                case 0:
                    _appSettings.ReportDetailsSortOrder = ReportDetailsSortOrder.Allergen;
                    break;
                case 1:
                    _appSettings.ReportDetailsSortOrder = ReportDetailsSortOrder.Value;
                    break;
                case 2:
                    _appSettings.ReportDetailsSortOrder = ReportDetailsSortOrder.Name;
                    break;
            }

            Close();
        }
    }
}
