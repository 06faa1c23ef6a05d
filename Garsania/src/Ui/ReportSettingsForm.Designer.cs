namespace Garsania.Ui
{
    partial class ReportSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private System.Windows.Forms.TableLayoutPanel TableLayout;
        private System.Windows.Forms.Label lblTemplateLabel;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.Label lblLanguageLabel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ComboBox drpTemplate;
        private System.Windows.Forms.Label lblSettingsInfo;
        private System.Windows.Forms.Label lblIncludeSampleDate;
        private System.Windows.Forms.Label lblIncludeAssayDate;
        private System.Windows.Forms.Label lblIncludeTestDate;
        private System.Windows.Forms.Label lblIncludeApprovalDate;
        private System.Windows.Forms.Label lblIncludePrintDate;
        private System.Windows.Forms.CheckBox chkIncludeSampleDate;
        private System.Windows.Forms.CheckBox chkIncludeAssayDate;
        private System.Windows.Forms.CheckBox chkIncludeTestDate;
        private System.Windows.Forms.CheckBox chkIncludeApprovalDate;
        private System.Windows.Forms.CheckBox chkIncludePrintDate;
        private System.Windows.Forms.Label lblDefaultTemplateLabel;
        private System.Windows.Forms.Label lblDefaultTemplate;
        private System.Windows.Forms.Label lblIncludeTotalIge;
        private System.Windows.Forms.CheckBox chkIncludeTotalIge;
        private System.Windows.Forms.Label lblDetailsSortOrder;
        private System.Windows.Forms.ComboBox drpDetailsSortOrder;
        private System.Windows.Forms.Label lblIncludeCrossReactiveAdditionalInfo;
        private System.Windows.Forms.Label lblIncludedResults;
        private System.Windows.Forms.ComboBox drpIncludedResults;
        private System.Windows.Forms.Label lblIncludeAllergenius;
        private System.Windows.Forms.CheckBox chkIncludeAllergenius;
        private System.Windows.Forms.ComboBox drpCrossReactiveInformation;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportSettingsForm));
            this.TableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.drpCrossReactiveInformation = new System.Windows.Forms.ComboBox();
            this.chkIncludeAllergenius = new System.Windows.Forms.CheckBox();
            this.lblIncludeAllergenius = new System.Windows.Forms.Label();
            this.drpIncludedResults = new System.Windows.Forms.ComboBox();
            this.lblIncludedResults = new System.Windows.Forms.Label();
            this.lblIncludeCrossReactiveAdditionalInfo = new System.Windows.Forms.Label();
            this.lblDetailsSortOrder = new System.Windows.Forms.Label();
            this.chkIncludeTotalIge = new System.Windows.Forms.CheckBox();
            this.lblIncludeTotalIge = new System.Windows.Forms.Label();
            this.lblDefaultTemplate = new System.Windows.Forms.Label();
            this.lblDefaultTemplateLabel = new System.Windows.Forms.Label();
            this.chkIncludePrintDate = new System.Windows.Forms.CheckBox();
            this.chkIncludeApprovalDate = new System.Windows.Forms.CheckBox();
            this.chkIncludeTestDate = new System.Windows.Forms.CheckBox();
            this.chkIncludeAssayDate = new System.Windows.Forms.CheckBox();
            this.lblIncludePrintDate = new System.Windows.Forms.Label();
            this.lblIncludeApprovalDate = new System.Windows.Forms.Label();
            this.lblIncludeTestDate = new System.Windows.Forms.Label();
            this.lblIncludeAssayDate = new System.Windows.Forms.Label();
            this.lblIncludeSampleDate = new System.Windows.Forms.Label();
            this.lblSettingsInfo = new System.Windows.Forms.Label();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.lblLanguageLabel = new System.Windows.Forms.Label();
            this.lblTemplateLabel = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.drpTemplate = new System.Windows.Forms.ComboBox();
            this.chkIncludeSampleDate = new System.Windows.Forms.CheckBox();
            this.drpDetailsSortOrder = new System.Windows.Forms.ComboBox();
            this.TableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayout
            // 
            this.TableLayout.AutoSize = true;
            this.TableLayout.ColumnCount = 2;
            this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TableLayout.Controls.Add(this.drpCrossReactiveInformation, 1, 11);
            this.TableLayout.Controls.Add(this.chkIncludeAllergenius, 1, 10);
            this.TableLayout.Controls.Add(this.lblIncludeAllergenius, 0, 10);
            this.TableLayout.Controls.Add(this.drpIncludedResults, 1, 12);
            this.TableLayout.Controls.Add(this.lblIncludedResults, 0, 12);
            this.TableLayout.Controls.Add(this.lblIncludeCrossReactiveAdditionalInfo, 0, 11);
            this.TableLayout.Controls.Add(this.lblDetailsSortOrder, 0, 13);
            this.TableLayout.Controls.Add(this.chkIncludeTotalIge, 1, 9);
            this.TableLayout.Controls.Add(this.lblIncludeTotalIge, 0, 9);
            this.TableLayout.Controls.Add(this.lblDefaultTemplate, 1, 2);
            this.TableLayout.Controls.Add(this.lblDefaultTemplateLabel, 0, 2);
            this.TableLayout.Controls.Add(this.chkIncludePrintDate, 1, 8);
            this.TableLayout.Controls.Add(this.chkIncludeApprovalDate, 1, 7);
            this.TableLayout.Controls.Add(this.chkIncludeTestDate, 1, 6);
            this.TableLayout.Controls.Add(this.chkIncludeAssayDate, 1, 5);
            this.TableLayout.Controls.Add(this.lblIncludePrintDate, 0, 8);
            this.TableLayout.Controls.Add(this.lblIncludeApprovalDate, 0, 7);
            this.TableLayout.Controls.Add(this.lblIncludeTestDate, 0, 6);
            this.TableLayout.Controls.Add(this.lblIncludeAssayDate, 0, 5);
            this.TableLayout.Controls.Add(this.lblIncludeSampleDate, 0, 4);
            this.TableLayout.Controls.Add(this.lblSettingsInfo, 0, 14);
            this.TableLayout.Controls.Add(this.lblLanguage, 1, 1);
            this.TableLayout.Controls.Add(this.lblLanguageLabel, 0, 1);
            this.TableLayout.Controls.Add(this.lblTemplateLabel, 0, 0);
            this.TableLayout.Controls.Add(this.btnSave, 1, 15);
            this.TableLayout.Controls.Add(this.drpTemplate, 1, 0);
            this.TableLayout.Controls.Add(this.chkIncludeSampleDate, 1, 4);
            this.TableLayout.Controls.Add(this.drpDetailsSortOrder, 1, 13);
            this.TableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayout.Location = new System.Drawing.Point(11, 10);
            this.TableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.TableLayout.Name = "TableLayout";
            this.TableLayout.RowCount = 16;
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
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
            this.TableLayout.Size = new System.Drawing.Size(609, 434);
            this.TableLayout.TabIndex = 1;
            // 
            // drpCrossReactiveInformation
            // 
            this.drpCrossReactiveInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drpCrossReactiveInformation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpCrossReactiveInformation.FormattingEnabled = true;
            this.drpCrossReactiveInformation.Items.AddRange(new object[] {
            "Do not include",
            "Include information",
            "Include information and allergens"});
            this.drpCrossReactiveInformation.Location = new System.Drawing.Point(307, 293);
            this.drpCrossReactiveInformation.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.drpCrossReactiveInformation.Name = "drpCrossReactiveInformation";
            this.drpCrossReactiveInformation.Size = new System.Drawing.Size(299, 24);
            this.drpCrossReactiveInformation.TabIndex = 40;
            // 
            // chkIncludeAllergenius
            // 
            this.chkIncludeAllergenius.AutoSize = true;
            this.chkIncludeAllergenius.Location = new System.Drawing.Point(309, 269);
            this.chkIncludeAllergenius.Margin = new System.Windows.Forms.Padding(5);
            this.chkIncludeAllergenius.Name = "chkIncludeAllergenius";
            this.chkIncludeAllergenius.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeAllergenius.TabIndex = 39;
            this.chkIncludeAllergenius.UseVisualStyleBackColor = true;
            // 
            // lblIncludeAllergenius
            // 
            this.lblIncludeAllergenius.AutoSize = true;
            this.lblIncludeAllergenius.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludeAllergenius.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludeAllergenius.Location = new System.Drawing.Point(5, 269);
            this.lblIncludeAllergenius.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludeAllergenius.Name = "lblIncludeAllergenius";
            this.lblIncludeAllergenius.Size = new System.Drawing.Size(294, 17);
            this.lblIncludeAllergenius.TabIndex = 38;
            this.lblIncludeAllergenius.Text = "Include Interpretation (if any):";
            this.lblIncludeAllergenius.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // drpIncludedResults
            // 
            this.drpIncludedResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drpIncludedResults.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpIncludedResults.FormattingEnabled = true;
            this.drpIncludedResults.Items.AddRange(new object[] {
            "Display positive allergens only",
            "Display all allergens"});
            this.drpIncludedResults.Location = new System.Drawing.Point(307, 321);
            this.drpIncludedResults.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.drpIncludedResults.Name = "drpIncludedResults";
            this.drpIncludedResults.Size = new System.Drawing.Size(299, 24);
            this.drpIncludedResults.TabIndex = 37;
            // 
            // lblIncludedResults
            // 
            this.lblIncludedResults.AutoSize = true;
            this.lblIncludedResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludedResults.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludedResults.Location = new System.Drawing.Point(5, 324);
            this.lblIncludedResults.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludedResults.Name = "lblIncludedResults";
            this.lblIncludedResults.Size = new System.Drawing.Size(294, 18);
            this.lblIncludedResults.TabIndex = 36;
            this.lblIncludedResults.Text = "Included allergens:";
            this.lblIncludedResults.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIncludeCrossReactiveAdditionalInfo
            // 
            this.lblIncludeCrossReactiveAdditionalInfo.AutoSize = true;
            this.lblIncludeCrossReactiveAdditionalInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludeCrossReactiveAdditionalInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludeCrossReactiveAdditionalInfo.Location = new System.Drawing.Point(5, 296);
            this.lblIncludeCrossReactiveAdditionalInfo.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludeCrossReactiveAdditionalInfo.Name = "lblIncludeCrossReactiveAdditionalInfo";
            this.lblIncludeCrossReactiveAdditionalInfo.Size = new System.Drawing.Size(294, 18);
            this.lblIncludeCrossReactiveAdditionalInfo.TabIndex = 34;
            this.lblIncludeCrossReactiveAdditionalInfo.Text = "Include additional cross-reactive information:";
            this.lblIncludeCrossReactiveAdditionalInfo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDetailsSortOrder
            // 
            this.lblDetailsSortOrder.AutoSize = true;
            this.lblDetailsSortOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDetailsSortOrder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDetailsSortOrder.Location = new System.Drawing.Point(5, 352);
            this.lblDetailsSortOrder.Margin = new System.Windows.Forms.Padding(5);
            this.lblDetailsSortOrder.Name = "lblDetailsSortOrder";
            this.lblDetailsSortOrder.Size = new System.Drawing.Size(294, 18);
            this.lblDetailsSortOrder.TabIndex = 32;
            this.lblDetailsSortOrder.Text = "Allergen details sort order:";
            this.lblDetailsSortOrder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkIncludeTotalIge
            // 
            this.chkIncludeTotalIge.AutoSize = true;
            this.chkIncludeTotalIge.Location = new System.Drawing.Point(309, 242);
            this.chkIncludeTotalIge.Margin = new System.Windows.Forms.Padding(5);
            this.chkIncludeTotalIge.Name = "chkIncludeTotalIge";
            this.chkIncludeTotalIge.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeTotalIge.TabIndex = 31;
            this.chkIncludeTotalIge.UseVisualStyleBackColor = true;
            // 
            // lblIncludeTotalIge
            // 
            this.lblIncludeTotalIge.AutoSize = true;
            this.lblIncludeTotalIge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludeTotalIge.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludeTotalIge.Location = new System.Drawing.Point(5, 242);
            this.lblIncludeTotalIge.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludeTotalIge.Name = "lblIncludeTotalIge";
            this.lblIncludeTotalIge.Size = new System.Drawing.Size(294, 17);
            this.lblIncludeTotalIge.TabIndex = 30;
            this.lblIncludeTotalIge.Text = "Include Total IgE:";
            this.lblIncludeTotalIge.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDefaultTemplate
            // 
            this.lblDefaultTemplate.AutoSize = true;
            this.lblDefaultTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDefaultTemplate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDefaultTemplate.Location = new System.Drawing.Point(309, 60);
            this.lblDefaultTemplate.Margin = new System.Windows.Forms.Padding(5);
            this.lblDefaultTemplate.Name = "lblDefaultTemplate";
            this.lblDefaultTemplate.Size = new System.Drawing.Size(295, 17);
            this.lblDefaultTemplate.TabIndex = 29;
            this.lblDefaultTemplate.Text = "German";
            // 
            // lblDefaultTemplateLabel
            // 
            this.lblDefaultTemplateLabel.AutoSize = true;
            this.lblDefaultTemplateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDefaultTemplateLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDefaultTemplateLabel.Location = new System.Drawing.Point(5, 60);
            this.lblDefaultTemplateLabel.Margin = new System.Windows.Forms.Padding(5);
            this.lblDefaultTemplateLabel.Name = "lblDefaultTemplateLabel";
            this.lblDefaultTemplateLabel.Size = new System.Drawing.Size(294, 17);
            this.lblDefaultTemplateLabel.TabIndex = 28;
            this.lblDefaultTemplateLabel.Text = "Is default template:";
            this.lblDefaultTemplateLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkIncludePrintDate
            // 
            this.chkIncludePrintDate.AutoSize = true;
            this.chkIncludePrintDate.Location = new System.Drawing.Point(309, 215);
            this.chkIncludePrintDate.Margin = new System.Windows.Forms.Padding(5);
            this.chkIncludePrintDate.Name = "chkIncludePrintDate";
            this.chkIncludePrintDate.Size = new System.Drawing.Size(18, 17);
            this.chkIncludePrintDate.TabIndex = 27;
            this.chkIncludePrintDate.UseVisualStyleBackColor = true;
            // 
            // chkIncludeApprovalDate
            // 
            this.chkIncludeApprovalDate.AutoSize = true;
            this.chkIncludeApprovalDate.Location = new System.Drawing.Point(309, 188);
            this.chkIncludeApprovalDate.Margin = new System.Windows.Forms.Padding(5);
            this.chkIncludeApprovalDate.Name = "chkIncludeApprovalDate";
            this.chkIncludeApprovalDate.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeApprovalDate.TabIndex = 26;
            this.chkIncludeApprovalDate.UseVisualStyleBackColor = true;
            // 
            // chkIncludeTestDate
            // 
            this.chkIncludeTestDate.AutoSize = true;
            this.chkIncludeTestDate.Location = new System.Drawing.Point(309, 161);
            this.chkIncludeTestDate.Margin = new System.Windows.Forms.Padding(5);
            this.chkIncludeTestDate.Name = "chkIncludeTestDate";
            this.chkIncludeTestDate.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeTestDate.TabIndex = 25;
            this.chkIncludeTestDate.UseVisualStyleBackColor = true;
            // 
            // chkIncludeAssayDate
            // 
            this.chkIncludeAssayDate.AutoSize = true;
            this.chkIncludeAssayDate.Location = new System.Drawing.Point(309, 134);
            this.chkIncludeAssayDate.Margin = new System.Windows.Forms.Padding(5);
            this.chkIncludeAssayDate.Name = "chkIncludeAssayDate";
            this.chkIncludeAssayDate.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeAssayDate.TabIndex = 24;
            this.chkIncludeAssayDate.UseVisualStyleBackColor = true;
            // 
            // lblIncludePrintDate
            // 
            this.lblIncludePrintDate.AutoSize = true;
            this.lblIncludePrintDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludePrintDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludePrintDate.Location = new System.Drawing.Point(5, 215);
            this.lblIncludePrintDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludePrintDate.Name = "lblIncludePrintDate";
            this.lblIncludePrintDate.Size = new System.Drawing.Size(294, 17);
            this.lblIncludePrintDate.TabIndex = 22;
            this.lblIncludePrintDate.Text = "Include Print Date:";
            this.lblIncludePrintDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIncludeApprovalDate
            // 
            this.lblIncludeApprovalDate.AutoSize = true;
            this.lblIncludeApprovalDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludeApprovalDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludeApprovalDate.Location = new System.Drawing.Point(5, 188);
            this.lblIncludeApprovalDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludeApprovalDate.Name = "lblIncludeApprovalDate";
            this.lblIncludeApprovalDate.Size = new System.Drawing.Size(294, 17);
            this.lblIncludeApprovalDate.TabIndex = 21;
            this.lblIncludeApprovalDate.Text = "Include Approval Date:";
            this.lblIncludeApprovalDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIncludeTestDate
            // 
            this.lblIncludeTestDate.AutoSize = true;
            this.lblIncludeTestDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludeTestDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludeTestDate.Location = new System.Drawing.Point(5, 161);
            this.lblIncludeTestDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludeTestDate.Name = "lblIncludeTestDate";
            this.lblIncludeTestDate.Size = new System.Drawing.Size(294, 17);
            this.lblIncludeTestDate.TabIndex = 20;
            this.lblIncludeTestDate.Text = "Include Test Date:";
            this.lblIncludeTestDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIncludeAssayDate
            // 
            this.lblIncludeAssayDate.AutoSize = true;
            this.lblIncludeAssayDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludeAssayDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludeAssayDate.Location = new System.Drawing.Point(5, 134);
            this.lblIncludeAssayDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludeAssayDate.Name = "lblIncludeAssayDate";
            this.lblIncludeAssayDate.Size = new System.Drawing.Size(294, 17);
            this.lblIncludeAssayDate.TabIndex = 19;
            this.lblIncludeAssayDate.Text = "Include Assay Date:";
            this.lblIncludeAssayDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIncludeSampleDate
            // 
            this.lblIncludeSampleDate.AutoSize = true;
            this.lblIncludeSampleDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIncludeSampleDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIncludeSampleDate.Location = new System.Drawing.Point(5, 107);
            this.lblIncludeSampleDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncludeSampleDate.Name = "lblIncludeSampleDate";
            this.lblIncludeSampleDate.Size = new System.Drawing.Size(294, 17);
            this.lblIncludeSampleDate.TabIndex = 18;
            this.lblIncludeSampleDate.Text = "Include Sample Date:";
            this.lblIncludeSampleDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSettingsInfo
            // 
            this.lblSettingsInfo.AutoSize = true;
            this.TableLayout.SetColumnSpan(this.lblSettingsInfo, 2);
            this.lblSettingsInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSettingsInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSettingsInfo.Location = new System.Drawing.Point(5, 380);
            this.lblSettingsInfo.Margin = new System.Windows.Forms.Padding(5);
            this.lblSettingsInfo.Name = "lblSettingsInfo";
            this.lblSettingsInfo.Size = new System.Drawing.Size(599, 17);
            this.lblSettingsInfo.TabIndex = 17;
            this.lblSettingsInfo.Text = "Please note that these settings will only work correctly if supported by your tem" +
    "plate.";
            this.lblSettingsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLanguage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLanguage.Location = new System.Drawing.Point(309, 33);
            this.lblLanguage.Margin = new System.Windows.Forms.Padding(5);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(295, 17);
            this.lblLanguage.TabIndex = 14;
            this.lblLanguage.Text = "German";
            // 
            // lblLanguageLabel
            // 
            this.lblLanguageLabel.AutoSize = true;
            this.lblLanguageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLanguageLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLanguageLabel.Location = new System.Drawing.Point(5, 33);
            this.lblLanguageLabel.Margin = new System.Windows.Forms.Padding(5);
            this.lblLanguageLabel.Name = "lblLanguageLabel";
            this.lblLanguageLabel.Size = new System.Drawing.Size(294, 17);
            this.lblLanguageLabel.TabIndex = 13;
            this.lblLanguageLabel.Text = "Language:";
            this.lblLanguageLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTemplateLabel
            // 
            this.lblTemplateLabel.AutoSize = true;
            this.lblTemplateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTemplateLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTemplateLabel.Location = new System.Drawing.Point(5, 5);
            this.lblTemplateLabel.Margin = new System.Windows.Forms.Padding(5);
            this.lblTemplateLabel.Name = "lblTemplateLabel";
            this.lblTemplateLabel.Size = new System.Drawing.Size(294, 18);
            this.lblTemplateLabel.TabIndex = 4;
            this.lblTemplateLabel.Text = "Template:";
            this.lblTemplateLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(307, 404);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(299, 31);
            this.btnSave.TabIndex = 12;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // drpTemplate
            // 
            this.drpTemplate.DisplayMember = "Name";
            this.drpTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drpTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpTemplate.FormattingEnabled = true;
            this.drpTemplate.Location = new System.Drawing.Point(307, 2);
            this.drpTemplate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.drpTemplate.Name = "drpTemplate";
            this.drpTemplate.Size = new System.Drawing.Size(299, 24);
            this.drpTemplate.TabIndex = 15;
            this.drpTemplate.ValueMember = "Name";
            this.drpTemplate.SelectedIndexChanged += new System.EventHandler(this.drpTemplate_SelectedIndexChanged);
            // 
            // chkIncludeSampleDate
            // 
            this.chkIncludeSampleDate.AutoSize = true;
            this.chkIncludeSampleDate.Location = new System.Drawing.Point(309, 107);
            this.chkIncludeSampleDate.Margin = new System.Windows.Forms.Padding(5);
            this.chkIncludeSampleDate.Name = "chkIncludeSampleDate";
            this.chkIncludeSampleDate.Size = new System.Drawing.Size(18, 17);
            this.chkIncludeSampleDate.TabIndex = 23;
            this.chkIncludeSampleDate.UseVisualStyleBackColor = true;
            // 
            // drpDetailsSortOrder
            // 
            this.drpDetailsSortOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drpDetailsSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpDetailsSortOrder.FormattingEnabled = true;
            this.drpDetailsSortOrder.Items.AddRange(new object[] {
            "Alphabetically by allergen",
            "Descending by value",
            "Alphabetically by name"});
            this.drpDetailsSortOrder.Location = new System.Drawing.Point(307, 349);
            this.drpDetailsSortOrder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.drpDetailsSortOrder.Name = "drpDetailsSortOrder";
            this.drpDetailsSortOrder.Size = new System.Drawing.Size(299, 24);
            this.drpDetailsSortOrder.TabIndex = 33;
            // 
            // ReportSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(631, 454);
            this.Controls.Add(this.TableLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "ReportSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(11, 10, 11, 10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report Settings";
            this.Load += new System.EventHandler(this.Form_Load);
            this.TableLayout.ResumeLayout(false);
            this.TableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }

}
