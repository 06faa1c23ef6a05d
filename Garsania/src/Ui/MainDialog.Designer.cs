namespace Garsania.Ui
{
    public partial class MainDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCamName;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelOnlineStatus;
        private System.Windows.Forms.Timer timerCamera;
        private System.Windows.Forms.BindingSource definitionBindingSource;
        private System.Windows.Forms.SaveFileDialog saveFileDialogImage;
        private Garsania.Data.AnalysisDataSet analysisDataSet;
        private System.Windows.Forms.ToolStripProgressBar progressBarAnalysis;
        private System.Windows.Forms.TableLayoutPanel MainTableLayout;
        private System.Windows.Forms.TextBox textBoxErrors;
        private System.Windows.Forms.TabControl RightTabControl;
        private System.Windows.Forms.TabPage tabPageData;
        private System.Windows.Forms.SplitContainer SplitContainer;
        private System.Windows.Forms.DataGridView analyticDataDataGridView;
        private System.Windows.Forms.TabControl LeftTabContainer;
        private System.Windows.Forms.TabPage NewMeasurementsTab;
        private System.Windows.Forms.TabPage HistoricMeasurementsTab;
        private System.Windows.Forms.MenuStrip MainMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem btnExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem btnExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem chkExportPdf;
        private System.Windows.Forms.ToolStripMenuItem chkExportImage;
        private System.Windows.Forms.ToolStripMenuItem chkExportCsv;
        private System.Windows.Forms.ToolStripMenuItem btnRepairIndex;
        private System.Windows.Forms.ToolStripMenuItem btnCheckImageXplorer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem chkCalibrationFromSettings;
        private System.Windows.Forms.ToolStripMenuItem btnExportSettings;
        private System.Windows.Forms.ToolStripMenuItem btnDisplaySettings;
        private System.Windows.Forms.TableLayoutPanel NewMeasurementsTableLayout;
        private System.Windows.Forms.Button btnAnalyze;
        private System.Windows.Forms.Button btnApprove;
        private System.Windows.Forms.DataGridView grdNew;
        private System.Windows.Forms.TableLayoutPanel HistoringMeasurementsTableLayout;
        private System.Windows.Forms.Label lblSearchHint;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.DataGridView grdHistoric;
        private GarsaniaPictureBox pictureBox;
        private System.Windows.Forms.StatusStrip statusStripImageTab;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCoordinate;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelRawValue;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFeature;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelValue;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSNR;
        private RangeBar rangeBarPalette;
        private System.Windows.Forms.ToolStripMenuItem btnCameraSetttings;
        private System.Windows.Forms.Timer TimerImport;
        private System.Windows.Forms.TabPage tabPageReport;
        private System.Windows.Forms.TableLayoutPanel ReportViewerTableLayout;
        private BrowserControl ReportWebView;
        private System.Windows.Forms.Button btnOpenPdf;
        private System.Windows.Forms.ToolStripMenuItem btnReportSettings;
        private System.Windows.Forms.ToolStripMenuItem btnImportSettings;
        private System.Windows.Forms.Button btnAllergenius;
        private System.Windows.Forms.ToolStripMenuItem btnApiSettings;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsSelected;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQc;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBarcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSampleId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPatientName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDateOfBirth;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSampleDate;
        private System.Windows.Forms.ToolStripMenuItem chkExportAstm;
        private System.Windows.Forms.ToolStripMenuItem chkExportDiagnosisPack;
        private System.Windows.Forms.ToolStripMenuItem chkExportXlsx;
        private System.Windows.Forms.ComboBox drpReportTemplate;
        private System.Windows.Forms.ToolStripMenuItem chkExportTiff;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Highlited;
        private System.Windows.Forms.DataGridViewTextBoxColumn CommonName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CommonCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn LatinName;
        private System.Windows.Forms.DataGridViewTextBoxColumn BiochemicalName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tissue;
        private System.Windows.Forms.DataGridViewTextBoxColumn Exposure;
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn FeatureName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CalibratedValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsSelectedHistoric;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIdHistoric;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBarcodeHistoric;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPatientNamHistoric;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSampleIdHistoric;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSampleDateHistoric;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAllergeniusHistoric;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            GarsaniaPictureBoxEventArgs garsaniaPictureBoxEventArgs1 = new GarsaniaPictureBoxEventArgs();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelCamName = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelOnlineStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBarAnalysis = new System.Windows.Forms.ToolStripProgressBar();
            this.timerCamera = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
            this.MainTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxErrors = new System.Windows.Forms.TextBox();
            this.RightTabControl = new System.Windows.Forms.TabControl();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.SplitContainer = new System.Windows.Forms.SplitContainer();
            this.analyticDataDataGridView = new System.Windows.Forms.DataGridView();
            this.Highlited = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.CommonName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommonCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LatinName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BiochemicalName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tissue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Exposure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FeatureName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalibratedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pictureBox = new GarsaniaPictureBox();
            this.statusStripImageTab = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelCoordinate = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelRawValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelFeature = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelSNR = new System.Windows.Forms.ToolStripStatusLabel();
            this.rangeBarPalette = new RangeBar();
            this.tabPageReport = new System.Windows.Forms.TabPage();
            this.ReportViewerTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ReportWebView = new BrowserControl();
            this.btnOpenPdf = new System.Windows.Forms.Button();
            this.btnAllergenius = new System.Windows.Forms.Button();
            this.drpReportTemplate = new System.Windows.Forms.ComboBox();
            this.LeftTabContainer = new System.Windows.Forms.TabControl();
            this.NewMeasurementsTab = new System.Windows.Forms.TabPage();
            this.NewMeasurementsTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.grdNew = new System.Windows.Forms.DataGridView();
            this.colIsSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBarcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSampleId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPatientName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDateOfBirth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSampleDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAnalyze = new System.Windows.Forms.Button();
            this.btnApprove = new System.Windows.Forms.Button();
            this.HistoricMeasurementsTab = new System.Windows.Forms.TabPage();
            this.HistoringMeasurementsTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.grdHistoric = new System.Windows.Forms.DataGridView();
            this.colIsSelectedHistoric = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colIdHistoric = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBarcodeHistoric = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPatientNamHistoric = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSampleIdHistoric = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSampleDateHistoric = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAllergeniusHistoric = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblSearchHint = new System.Windows.Forms.Label();
            this.lblSearch = new System.Windows.Forms.Label();
            this.analysisDataSet = new Garsania.Data.AnalysisDataSet();
            this.MainMenu = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.chkExportPdf = new System.Windows.Forms.ToolStripMenuItem();
            this.chkExportTiff = new System.Windows.Forms.ToolStripMenuItem();
            this.chkExportImage = new System.Windows.Forms.ToolStripMenuItem();
            this.chkExportCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.chkExportXlsx = new System.Windows.Forms.ToolStripMenuItem();
            this.chkExportAstm = new System.Windows.Forms.ToolStripMenuItem();
            this.chkExportDiagnosisPack = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRepairIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCheckImageXplorer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.chkCalibrationFromSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCameraSetttings = new System.Windows.Forms.ToolStripMenuItem();
            this.btnImportSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExportSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDisplaySettings = new System.Windows.Forms.ToolStripMenuItem();
            this.btnReportSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.btnApiSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.definitionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.TimerImport = new System.Windows.Forms.Timer(this.components);
            this.statusStripMain.SuspendLayout();
            this.MainTableLayout.SuspendLayout();
            this.RightTabControl.SuspendLayout();
            this.tabPageData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).BeginInit();
            this.SplitContainer.Panel1.SuspendLayout();
            this.SplitContainer.Panel2.SuspendLayout();
            this.SplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.analyticDataDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.statusStripImageTab.SuspendLayout();
            this.tabPageReport.SuspendLayout();
            this.ReportViewerTableLayout.SuspendLayout();
            this.LeftTabContainer.SuspendLayout();
            this.NewMeasurementsTab.SuspendLayout();
            this.NewMeasurementsTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdNew)).BeginInit();
            this.HistoricMeasurementsTab.SuspendLayout();
            this.HistoringMeasurementsTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdHistoric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.analysisDataSet)).BeginInit();
            this.MainMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.definitionBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStripMain
            // 
            resources.ApplyResources(this.statusStripMain, "statusStripMain");
            this.statusStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelCamName,
            this.toolStripStatusLabelOnlineStatus,
            this.progressBarAnalysis});
            this.statusStripMain.Name = "statusStripMain";
            // 
            // toolStripStatusLabelCamName
            // 
            this.toolStripStatusLabelCamName.Name = "toolStripStatusLabelCamName";
            resources.ApplyResources(this.toolStripStatusLabelCamName, "toolStripStatusLabelCamName");
            // 
            // toolStripStatusLabelOnlineStatus
            // 
            this.toolStripStatusLabelOnlineStatus.BackColor = System.Drawing.Color.Red;
            this.toolStripStatusLabelOnlineStatus.ForeColor = System.Drawing.Color.White;
            this.toolStripStatusLabelOnlineStatus.Name = "toolStripStatusLabelOnlineStatus";
            this.toolStripStatusLabelOnlineStatus.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            resources.ApplyResources(this.toolStripStatusLabelOnlineStatus, "toolStripStatusLabelOnlineStatus");
            // 
            // progressBarAnalysis
            // 
            this.progressBarAnalysis.Name = "progressBarAnalysis";
            resources.ApplyResources(this.progressBarAnalysis, "progressBarAnalysis");
            // 
            // timerCamera
            // 
            this.timerCamera.Interval = 5000;
            this.timerCamera.Tick += new System.EventHandler(this.TimerCamera_Tick);
            // 
            // saveFileDialogImage
            // 
            resources.ApplyResources(this.saveFileDialogImage, "saveFileDialogImage");
            // 
            // MainTableLayout
            // 
            resources.ApplyResources(this.MainTableLayout, "MainTableLayout");
            this.MainTableLayout.Controls.Add(this.textBoxErrors, 0, 1);
            this.MainTableLayout.Controls.Add(this.RightTabControl, 1, 0);
            this.MainTableLayout.Controls.Add(this.LeftTabContainer, 0, 0);
            this.MainTableLayout.Name = "MainTableLayout";
            // 
            // textBoxErrors
            // 
            this.textBoxErrors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxErrors, "textBoxErrors");
            this.textBoxErrors.Name = "textBoxErrors";
            this.textBoxErrors.ReadOnly = true;
            // 
            // RightTabControl
            // 
            this.RightTabControl.Controls.Add(this.tabPageData);
            this.RightTabControl.Controls.Add(this.tabPageReport);
            resources.ApplyResources(this.RightTabControl, "RightTabControl");
            this.RightTabControl.Name = "RightTabControl";
            this.MainTableLayout.SetRowSpan(this.RightTabControl, 2);
            this.RightTabControl.SelectedIndex = 0;
            this.RightTabControl.SelectedIndexChanged += new System.EventHandler(this.tabControlReportData_SelectedIndexChanged);
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this.SplitContainer);
            resources.ApplyResources(this.tabPageData, "tabPageData");
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.UseVisualStyleBackColor = true;
            // 
            // SplitContainer
            // 
            resources.ApplyResources(this.SplitContainer, "SplitContainer");
            this.SplitContainer.Name = "SplitContainer";
            // 
            // SplitContainer.Panel1
            // 
            this.SplitContainer.Panel1.Controls.Add(this.analyticDataDataGridView);
            // 
            // SplitContainer.Panel2
            // 
            this.SplitContainer.Panel2.Controls.Add(this.pictureBox);
            this.SplitContainer.Panel2.Controls.Add(this.statusStripImageTab);
            this.SplitContainer.Panel2.Controls.Add(this.rangeBarPalette);
            // 
            // analyticDataDataGridView
            // 
            this.analyticDataDataGridView.AllowUserToAddRows = false;
            this.analyticDataDataGridView.AllowUserToDeleteRows = false;
            this.analyticDataDataGridView.AllowUserToOrderColumns = true;
            this.analyticDataDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.NullValue = null;
            this.analyticDataDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.analyticDataDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.analyticDataDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.analyticDataDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.analyticDataDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Highlited,
            this.CommonName,
            this.CommonCode,
            this.LatinName,
            this.BiochemicalName,
            this.Tissue,
            this.Exposure,
            this.Type,
            this.FeatureName,
            this.CalibratedValue,
            this.Value});
            resources.ApplyResources(this.analyticDataDataGridView, "analyticDataDataGridView");
            this.analyticDataDataGridView.Name = "analyticDataDataGridView";
            this.analyticDataDataGridView.ReadOnly = true;
            this.analyticDataDataGridView.RowHeadersVisible = false;
            this.analyticDataDataGridView.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.analyticDataDataGridView.RowTemplate.Height = 23;
            this.analyticDataDataGridView.RowTemplate.ReadOnly = true;
            this.analyticDataDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.analyticDataDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.analyticDataDataGridView_CellFormatting);
            this.analyticDataDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.analyticDataDataGridView_DataError);
            this.analyticDataDataGridView.SelectionChanged += new System.EventHandler(this.analyticDataDataGridView_SelectionChanged);
            // 
            // Highlited
            // 
            this.Highlited.DataPropertyName = "Highlited";
            resources.ApplyResources(this.Highlited, "Highlited");
            this.Highlited.Name = "Highlited";
            this.Highlited.ReadOnly = true;
            // 
            // CommonName
            // 
            this.CommonName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CommonName.DataPropertyName = "CommonName";
            resources.ApplyResources(this.CommonName, "CommonName");
            this.CommonName.Name = "CommonName";
            this.CommonName.ReadOnly = true;
            // 
            // CommonCode
            // 
            this.CommonCode.DataPropertyName = "CommonCode";
            resources.ApplyResources(this.CommonCode, "CommonCode");
            this.CommonCode.Name = "CommonCode";
            this.CommonCode.ReadOnly = true;
            // 
            // LatinName
            // 
            this.LatinName.DataPropertyName = "LatinName";
            resources.ApplyResources(this.LatinName, "LatinName");
            this.LatinName.Name = "LatinName";
            this.LatinName.ReadOnly = true;
            // 
            // BiochemicalName
            // 
            this.BiochemicalName.DataPropertyName = "BiochemicalName";
            resources.ApplyResources(this.BiochemicalName, "BiochemicalName");
            this.BiochemicalName.Name = "BiochemicalName";
            this.BiochemicalName.ReadOnly = true;
            // 
            // Tissue
            // 
            this.Tissue.DataPropertyName = "Tissue";
            resources.ApplyResources(this.Tissue, "Tissue");
            this.Tissue.Name = "Tissue";
            this.Tissue.ReadOnly = true;
            // 
            // Exposure
            // 
            this.Exposure.DataPropertyName = "Exposure";
            resources.ApplyResources(this.Exposure, "Exposure");
            this.Exposure.Name = "Exposure";
            this.Exposure.ReadOnly = true;
            // 
            // Type
            // 
            this.Type.DataPropertyName = "Type";
            resources.ApplyResources(this.Type, "Type");
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            // 
            // FeatureName
            // 
            this.FeatureName.DataPropertyName = "FeatureName";
            resources.ApplyResources(this.FeatureName, "FeatureName");
            this.FeatureName.Name = "FeatureName";
            this.FeatureName.ReadOnly = true;
            // 
            // CalibratedValue
            // 
            this.CalibratedValue.DataPropertyName = "CalibratedValue";
            this.CalibratedValue.FillWeight = 50F;
            resources.ApplyResources(this.CalibratedValue, "CalibratedValue");
            this.CalibratedValue.Name = "CalibratedValue";
            this.CalibratedValue.ReadOnly = true;
            // 
            // Value
            // 
            this.Value.DataPropertyName = "Value";
            resources.ApplyResources(this.Value, "Value");
            this.Value.Name = "Value";
            this.Value.ReadOnly = true;
            // 
            // pictureBox
            // 
            garsaniaPictureBoxEventArgs1.DispX = 0;
            garsaniaPictureBoxEventArgs1.DispY = 0;
            garsaniaPictureBoxEventArgs1.ImgX = 0;
            garsaniaPictureBoxEventArgs1.ImgY = 0;
            garsaniaPictureBoxEventArgs1.IsInsideImage = false;
            this.pictureBox.Args = garsaniaPictureBoxEventArgs1;
            this.pictureBox.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
            this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseMove);
            this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // statusStripImageTab
            // 
            this.statusStripImageTab.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.statusStripImageTab, "statusStripImageTab");
            this.statusStripImageTab.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripImageTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelCoordinate,
            this.toolStripStatusLabelRawValue,
            this.toolStripStatusLabelFeature,
            this.toolStripStatusLabelValue,
            this.toolStripStatusLabelSNR});
            this.statusStripImageTab.Name = "statusStripImageTab";
            // 
            // toolStripStatusLabelCoordinate
            // 
            this.toolStripStatusLabelCoordinate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabelCoordinate.Name = "toolStripStatusLabelCoordinate";
            resources.ApplyResources(this.toolStripStatusLabelCoordinate, "toolStripStatusLabelCoordinate");
            // 
            // toolStripStatusLabelRawValue
            // 
            this.toolStripStatusLabelRawValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabelRawValue.Name = "toolStripStatusLabelRawValue";
            resources.ApplyResources(this.toolStripStatusLabelRawValue, "toolStripStatusLabelRawValue");
            // 
            // toolStripStatusLabelFeature
            // 
            this.toolStripStatusLabelFeature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabelFeature.Name = "toolStripStatusLabelFeature";
            resources.ApplyResources(this.toolStripStatusLabelFeature, "toolStripStatusLabelFeature");
            // 
            // toolStripStatusLabelValue
            // 
            this.toolStripStatusLabelValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabelValue.Name = "toolStripStatusLabelValue";
            resources.ApplyResources(this.toolStripStatusLabelValue, "toolStripStatusLabelValue");
            // 
            // toolStripStatusLabelSNR
            // 
            this.toolStripStatusLabelSNR.Name = "toolStripStatusLabelSNR";
            resources.ApplyResources(this.toolStripStatusLabelSNR, "toolStripStatusLabelSNR");
            // 
            // rangeBarPalette
            // 
            this.rangeBarPalette.BackColor = System.Drawing.Color.Transparent;
            this.rangeBarPalette.DivisionNum = 8;
            resources.ApplyResources(this.rangeBarPalette, "rangeBarPalette");
            this.rangeBarPalette.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.rangeBarPalette.HeightOfBar = 10;
            this.rangeBarPalette.HeightOfMark = 20;
            this.rangeBarPalette.HeightOfTick = 3;
            this.rangeBarPalette.InnerColor = System.Drawing.Color.Crimson;
            this.rangeBarPalette.Name = "rangeBarPalette";
            this.rangeBarPalette.Orientation = RangeBar.RangeBarOrientation.Horizontal;
            this.rangeBarPalette.RangeMaximum = 10;
            this.rangeBarPalette.RangeMinimum = 0;
            this.rangeBarPalette.ScaleOrientation = RangeBar.TopBottomOrientation.Bottom;
            this.rangeBarPalette.TotalMaximum = 256;
            this.rangeBarPalette.TotalMinimum = 0;
            this.rangeBarPalette.RangeChanging += new RangeBar.RangeChangedEventHandler(this.rangeBarPalette_RangeChanging);
            // 
            // tabPageReport
            // 
            this.tabPageReport.Controls.Add(this.ReportViewerTableLayout);
            resources.ApplyResources(this.tabPageReport, "tabPageReport");
            this.tabPageReport.Name = "tabPageReport";
            this.tabPageReport.UseVisualStyleBackColor = true;
            // 
            // ReportViewerTableLayout
            // 
            resources.ApplyResources(this.ReportViewerTableLayout, "ReportViewerTableLayout");
            this.ReportViewerTableLayout.Controls.Add(this.ReportWebView, 0, 1);
            this.ReportViewerTableLayout.Controls.Add(this.btnOpenPdf, 0, 0);
            this.ReportViewerTableLayout.Controls.Add(this.btnAllergenius, 2, 0);
            this.ReportViewerTableLayout.Controls.Add(this.drpReportTemplate, 1, 0);
            this.ReportViewerTableLayout.Name = "ReportViewerTableLayout";
            // 
            // ReportWebView
            // 
            this.ReportWebView.AllowNavigation = false;
            this.ReportWebView.AllowWebBrowserDrop = false;
            this.ReportViewerTableLayout.SetColumnSpan(this.ReportWebView, 3);
            resources.ApplyResources(this.ReportWebView, "ReportWebView");
            this.ReportWebView.IsWebBrowserContextMenuEnabled = false;
            this.ReportWebView.Name = "ReportWebView";
            this.ReportWebView.ScriptErrorsSuppressed = true;
            this.ReportWebView.WebBrowserShortcutsEnabled = false;
            // 
            // btnOpenPdf
            // 
            resources.ApplyResources(this.btnOpenPdf, "btnOpenPdf");
            this.btnOpenPdf.Name = "btnOpenPdf";
            this.btnOpenPdf.UseVisualStyleBackColor = true;
            this.btnOpenPdf.Click += new System.EventHandler(this.btnOpenPdf_Click);
            // 
            // btnAllergenius
            // 
            resources.ApplyResources(this.btnAllergenius, "btnAllergenius");
            this.btnAllergenius.Name = "btnAllergenius";
            this.btnAllergenius.UseVisualStyleBackColor = true;
            this.btnAllergenius.Click += new System.EventHandler(this.btnAllergenius_Click);
            // 
            // drpReportTemplate
            // 
            this.drpReportTemplate.DisplayMember = "Name";
            resources.ApplyResources(this.drpReportTemplate, "drpReportTemplate");
            this.drpReportTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.drpReportTemplate.FormattingEnabled = true;
            this.drpReportTemplate.Name = "drpReportTemplate";
            this.drpReportTemplate.ValueMember = "Name";
            this.drpReportTemplate.SelectedIndexChanged += new System.EventHandler(this.drpReportTemplate_SelectedIndexChanged);
            // 
            // LeftTabContainer
            // 
            this.LeftTabContainer.Controls.Add(this.NewMeasurementsTab);
            this.LeftTabContainer.Controls.Add(this.HistoricMeasurementsTab);
            resources.ApplyResources(this.LeftTabContainer, "LeftTabContainer");
            this.LeftTabContainer.Name = "LeftTabContainer";
            this.LeftTabContainer.SelectedIndex = 0;
            this.LeftTabContainer.SelectedIndexChanged += new System.EventHandler(this.tabControlCurrent_SelectedIndexChanged);
            // 
            // NewMeasurementsTab
            // 
            this.NewMeasurementsTab.Controls.Add(this.NewMeasurementsTableLayout);
            resources.ApplyResources(this.NewMeasurementsTab, "NewMeasurementsTab");
            this.NewMeasurementsTab.Name = "NewMeasurementsTab";
            this.NewMeasurementsTab.UseVisualStyleBackColor = true;
            // 
            // NewMeasurementsTableLayout
            // 
            resources.ApplyResources(this.NewMeasurementsTableLayout, "NewMeasurementsTableLayout");
            this.NewMeasurementsTableLayout.Controls.Add(this.grdNew, 0, 1);
            this.NewMeasurementsTableLayout.Controls.Add(this.btnAnalyze, 0, 0);
            this.NewMeasurementsTableLayout.Controls.Add(this.btnApprove, 1, 0);
            this.NewMeasurementsTableLayout.Name = "NewMeasurementsTableLayout";
            // 
            // grdNew
            // 
            this.grdNew.AllowUserToAddRows = false;
            this.grdNew.AllowUserToDeleteRows = false;
            this.grdNew.AllowUserToOrderColumns = true;
            this.grdNew.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.grdNew.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.grdNew.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdNew.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.grdNew.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdNew.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIsSelected,
            this.colId,
            this.colQc,
            this.colBarcode,
            this.colSampleId,
            this.colPatientName,
            this.colDateOfBirth,
            this.colSampleDate});
            this.NewMeasurementsTableLayout.SetColumnSpan(this.grdNew, 2);
            resources.ApplyResources(this.grdNew, "grdNew");
            this.grdNew.MultiSelect = false;
            this.grdNew.Name = "grdNew";
            this.grdNew.RowHeadersVisible = false;
            this.grdNew.RowTemplate.Height = 30;
            this.grdNew.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdNew.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdNew_CellFormatting);
            this.grdNew.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdNew_CellMouseUp);
            this.grdNew.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.grdNew_DataError);
            this.grdNew.SelectionChanged += new System.EventHandler(this.grdNew_SelectionChanged);
            this.grdNew.DoubleClick += new System.EventHandler(this.grdNew_DoubleClick);
            // 
            // colIsSelected
            // 
            this.colIsSelected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colIsSelected.DataPropertyName = "IsSelected";
            resources.ApplyResources(this.colIsSelected, "colIsSelected");
            this.colIsSelected.Name = "colIsSelected";
            // 
            // colId
            // 
            this.colId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colId.DataPropertyName = "Id";
            resources.ApplyResources(this.colId, "colId");
            this.colId.Name = "colId";
            this.colId.ReadOnly = true;
            // 
            // colQc
            // 
            this.colQc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colQc.DataPropertyName = "Qc";
            resources.ApplyResources(this.colQc, "colQc");
            this.colQc.Name = "colQc";
            this.colQc.ReadOnly = true;
            // 
            // colBarcode
            // 
            this.colBarcode.DataPropertyName = "Barcode";
            resources.ApplyResources(this.colBarcode, "colBarcode");
            this.colBarcode.Name = "colBarcode";
            this.colBarcode.ReadOnly = true;
            // 
            // colSampleId
            // 
            this.colSampleId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSampleId.DataPropertyName = "SampleId";
            resources.ApplyResources(this.colSampleId, "colSampleId");
            this.colSampleId.Name = "colSampleId";
            this.colSampleId.ReadOnly = true;
            // 
            // colPatientName
            // 
            this.colPatientName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPatientName.DataPropertyName = "PatientName";
            resources.ApplyResources(this.colPatientName, "colPatientName");
            this.colPatientName.Name = "colPatientName";
            this.colPatientName.ReadOnly = true;
            // 
            // colDateOfBirth
            // 
            this.colDateOfBirth.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colDateOfBirth.DataPropertyName = "DateOfBirth";
            resources.ApplyResources(this.colDateOfBirth, "colDateOfBirth");
            this.colDateOfBirth.Name = "colDateOfBirth";
            this.colDateOfBirth.ReadOnly = true;
            // 
            // colSampleDate
            // 
            this.colSampleDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSampleDate.DataPropertyName = "TestingDate";
            resources.ApplyResources(this.colSampleDate, "colSampleDate");
            this.colSampleDate.Name = "colSampleDate";
            this.colSampleDate.ReadOnly = true;
            // 
            // btnAnalyze
            // 
            resources.ApplyResources(this.btnAnalyze, "btnAnalyze");
            this.btnAnalyze.Name = "btnAnalyze";
            this.btnAnalyze.UseVisualStyleBackColor = true;
            this.btnAnalyze.Click += new System.EventHandler(this.btnAnalyze_Click);
            // 
            // btnApprove
            // 
            resources.ApplyResources(this.btnApprove, "btnApprove");
            this.btnApprove.Name = "btnApprove";
            this.btnApprove.UseVisualStyleBackColor = true;
            this.btnApprove.Click += new System.EventHandler(this.btnApprove_Click);
            // 
            // HistoricMeasurementsTab
            // 
            this.HistoricMeasurementsTab.Controls.Add(this.HistoringMeasurementsTableLayout);
            resources.ApplyResources(this.HistoricMeasurementsTab, "HistoricMeasurementsTab");
            this.HistoricMeasurementsTab.Name = "HistoricMeasurementsTab";
            this.HistoricMeasurementsTab.UseVisualStyleBackColor = true;
            // 
            // HistoringMeasurementsTableLayout
            // 
            resources.ApplyResources(this.HistoringMeasurementsTableLayout, "HistoringMeasurementsTableLayout");
            this.HistoringMeasurementsTableLayout.Controls.Add(this.txtSearch, 1, 0);
            this.HistoringMeasurementsTableLayout.Controls.Add(this.grdHistoric, 0, 2);
            this.HistoringMeasurementsTableLayout.Controls.Add(this.lblSearchHint, 1, 1);
            this.HistoringMeasurementsTableLayout.Controls.Add(this.lblSearch, 0, 0);
            this.HistoringMeasurementsTableLayout.Name = "HistoringMeasurementsTableLayout";
            // 
            // txtSearch
            // 
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // grdHistoric
            // 
            this.grdHistoric.AllowUserToAddRows = false;
            this.grdHistoric.AllowUserToDeleteRows = false;
            this.grdHistoric.AllowUserToOrderColumns = true;
            this.grdHistoric.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Gainsboro;
            this.grdHistoric.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.grdHistoric.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdHistoric.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.grdHistoric.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdHistoric.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIsSelectedHistoric,
            this.colIdHistoric,
            this.colBarcodeHistoric,
            this.colPatientNamHistoric,
            this.colSampleIdHistoric,
            this.colSampleDateHistoric,
            this.colAllergeniusHistoric});
            this.HistoringMeasurementsTableLayout.SetColumnSpan(this.grdHistoric, 2);
            resources.ApplyResources(this.grdHistoric, "grdHistoric");
            this.grdHistoric.MultiSelect = false;
            this.grdHistoric.Name = "grdHistoric";
            this.grdHistoric.RowHeadersVisible = false;
            this.grdHistoric.RowTemplate.Height = 30;
            this.grdHistoric.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdHistoric.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdHistoric_CellFormatting);
            this.grdHistoric.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdHistoric_CellMouseUp);
            this.grdHistoric.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdHistoric_ColumnHeaderMouseClick);
            this.grdHistoric.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.grdHistoric_DataError);
            this.grdHistoric.SelectionChanged += new System.EventHandler(this.grdHistoric_SelectionChanged);
            // 
            // colIsSelectedHistoric
            // 
            this.colIsSelectedHistoric.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colIsSelectedHistoric.DataPropertyName = "IsSelected";
            resources.ApplyResources(this.colIsSelectedHistoric, "colIsSelectedHistoric");
            this.colIsSelectedHistoric.Name = "colIsSelectedHistoric";
            // 
            // colIdHistoric
            // 
            this.colIdHistoric.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colIdHistoric.DataPropertyName = "Id";
            resources.ApplyResources(this.colIdHistoric, "colIdHistoric");
            this.colIdHistoric.Name = "colIdHistoric";
            this.colIdHistoric.ReadOnly = true;
            // 
            // colBarcodeHistoric
            // 
            this.colBarcodeHistoric.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colBarcodeHistoric.DataPropertyName = "Barcode";
            resources.ApplyResources(this.colBarcodeHistoric, "colBarcodeHistoric");
            this.colBarcodeHistoric.Name = "colBarcodeHistoric";
            this.colBarcodeHistoric.ReadOnly = true;
            // 
            // colPatientNamHistoric
            // 
            this.colPatientNamHistoric.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPatientNamHistoric.DataPropertyName = "PatientName";
            resources.ApplyResources(this.colPatientNamHistoric, "colPatientNamHistoric");
            this.colPatientNamHistoric.Name = "colPatientNamHistoric";
            this.colPatientNamHistoric.ReadOnly = true;
            // 
            // colSampleIdHistoric
            // 
            this.colSampleIdHistoric.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSampleIdHistoric.DataPropertyName = "SampleId";
            resources.ApplyResources(this.colSampleIdHistoric, "colSampleIdHistoric");
            this.colSampleIdHistoric.Name = "colSampleIdHistoric";
            this.colSampleIdHistoric.ReadOnly = true;
            // 
            // colSampleDateHistoric
            // 
            this.colSampleDateHistoric.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSampleDateHistoric.DataPropertyName = "TestingDate";
            resources.ApplyResources(this.colSampleDateHistoric, "colSampleDateHistoric");
            this.colSampleDateHistoric.Name = "colSampleDateHistoric";
            this.colSampleDateHistoric.ReadOnly = true;
            // 
            // colAllergeniusHistoric
            // 
            this.colAllergeniusHistoric.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colAllergeniusHistoric.DataPropertyName = "HasAllergeniusData";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colAllergeniusHistoric.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colAllergeniusHistoric, "colAllergeniusHistoric");
            this.colAllergeniusHistoric.Name = "colAllergeniusHistoric";
            this.colAllergeniusHistoric.ReadOnly = true;
            this.colAllergeniusHistoric.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // lblSearchHint
            // 
            resources.ApplyResources(this.lblSearchHint, "lblSearchHint");
            this.lblSearchHint.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblSearchHint.Name = "lblSearchHint";
            // 
            // lblSearch
            // 
            resources.ApplyResources(this.lblSearch, "lblSearch");
            this.lblSearch.Name = "lblSearch";
            // 
            // analysisDataSet
            // 
            this.analysisDataSet.DataSetName = "AnalysisDataSet";
            this.analysisDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // MainMenu
            // 
            this.MainMenu.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3});
            resources.ApplyResources(this.MainMenu, "MainMenu");
            this.MainMenu.Name = "MainMenu";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExit});
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // btnExit
            // 
            this.btnExit.Name = "btnExit";
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExport,
            this.toolStripSeparator1,
            this.chkExportPdf,
            this.chkExportTiff,
            this.chkExportImage,
            this.chkExportCsv,
            this.chkExportXlsx,
            this.chkExportAstm,
            this.chkExportDiagnosisPack});
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // btnExport
            // 
            this.btnExport.Name = "btnExport";
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // chkExportPdf
            // 
            this.chkExportPdf.Checked = true;
            this.chkExportPdf.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkExportPdf, "chkExportPdf");
            this.chkExportPdf.Name = "chkExportPdf";
            this.chkExportPdf.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // chkExportTiff
            // 
            this.chkExportTiff.Checked = true;
            this.chkExportTiff.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkExportTiff, "chkExportTiff");
            this.chkExportTiff.Name = "chkExportTiff";
            this.chkExportTiff.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // chkExportImage
            // 
            this.chkExportImage.Checked = true;
            this.chkExportImage.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkExportImage, "chkExportImage");
            this.chkExportImage.Name = "chkExportImage";
            this.chkExportImage.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // chkExportCsv
            // 
            this.chkExportCsv.Checked = true;
            this.chkExportCsv.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkExportCsv, "chkExportCsv");
            this.chkExportCsv.Name = "chkExportCsv";
            this.chkExportCsv.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // chkExportXlsx
            // 
            this.chkExportXlsx.Checked = true;
            this.chkExportXlsx.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkExportXlsx, "chkExportXlsx");
            this.chkExportXlsx.Name = "chkExportXlsx";
            this.chkExportXlsx.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // chkExportAstm
            // 
            this.chkExportAstm.Checked = true;
            this.chkExportAstm.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkExportAstm, "chkExportAstm");
            this.chkExportAstm.Name = "chkExportAstm";
            this.chkExportAstm.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // chkExportDiagnosisPack
            // 
            this.chkExportDiagnosisPack.Checked = true;
            this.chkExportDiagnosisPack.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkExportDiagnosisPack, "chkExportDiagnosisPack");
            this.chkExportDiagnosisPack.Name = "chkExportDiagnosisPack";
            this.chkExportDiagnosisPack.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRepairIndex,
            this.btnCheckImageXplorer,
            this.toolStripSeparator2,
            this.chkCalibrationFromSettings,
            this.btnCameraSetttings,
            this.btnImportSettings,
            this.btnExportSettings,
            this.btnDisplaySettings,
            this.btnReportSettings,
            this.btnApiSettings});
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // btnRepairIndex
            // 
            this.btnRepairIndex.Name = "btnRepairIndex";
            resources.ApplyResources(this.btnRepairIndex, "btnRepairIndex");
            this.btnRepairIndex.Click += new System.EventHandler(this.btnRepairIndex_Click);
            // 
            // btnCheckImageXplorer
            // 
            this.btnCheckImageXplorer.Name = "btnCheckImageXplorer";
            resources.ApplyResources(this.btnCheckImageXplorer, "btnCheckImageXplorer");
            this.btnCheckImageXplorer.Click += new System.EventHandler(this.btnCheckImageXplorer_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // chkCalibrationFromSettings
            // 
            this.chkCalibrationFromSettings.Checked = true;
            this.chkCalibrationFromSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkCalibrationFromSettings, "chkCalibrationFromSettings");
            this.chkCalibrationFromSettings.Name = "chkCalibrationFromSettings";
            this.chkCalibrationFromSettings.Click += new System.EventHandler(this.MenuCheckbox_Clicked);
            // 
            // btnCameraSetttings
            // 
            this.btnCameraSetttings.Name = "btnCameraSetttings";
            resources.ApplyResources(this.btnCameraSetttings, "btnCameraSetttings");
            this.btnCameraSetttings.Click += new System.EventHandler(this.btnCameraSetttings_Click);
            // 
            // btnImportSettings
            // 
            this.btnImportSettings.Name = "btnImportSettings";
            resources.ApplyResources(this.btnImportSettings, "btnImportSettings");
            this.btnImportSettings.Click += new System.EventHandler(this.btnImportSettings_Click);
            // 
            // btnExportSettings
            // 
            this.btnExportSettings.Name = "btnExportSettings";
            resources.ApplyResources(this.btnExportSettings, "btnExportSettings");
            this.btnExportSettings.Click += new System.EventHandler(this.btnExportSettings_Click);
            // 
            // btnDisplaySettings
            // 
            this.btnDisplaySettings.Name = "btnDisplaySettings";
            resources.ApplyResources(this.btnDisplaySettings, "btnDisplaySettings");
            this.btnDisplaySettings.Click += new System.EventHandler(this.btnDisplaySettings_Click);
            // 
            // btnReportSettings
            // 
            this.btnReportSettings.Name = "btnReportSettings";
            resources.ApplyResources(this.btnReportSettings, "btnReportSettings");
            this.btnReportSettings.Click += new System.EventHandler(this.btnReportSettings_Click);
            // 
            // btnApiSettings
            // 
            this.btnApiSettings.Name = "btnApiSettings";
            resources.ApplyResources(this.btnApiSettings, "btnApiSettings");
            this.btnApiSettings.Click += new System.EventHandler(this.btnApiSettings_Click);
            // 
            // definitionBindingSource
            // 
            this.definitionBindingSource.DataMember = "Definition";
            // 
            // TimerImport
            // 
            this.TimerImport.Interval = 10000;
            this.TimerImport.Tick += new System.EventHandler(this.TimerImport_Tick);
            // 
            // MainDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainTableLayout);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.MainMenu);
            this.KeyPreview = true;
            this.MainMenuStrip = this.MainMenu;
            this.Name = "MainDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Main_KeyUp);
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.MainTableLayout.ResumeLayout(false);
            this.MainTableLayout.PerformLayout();
            this.RightTabControl.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.SplitContainer.Panel1.ResumeLayout(false);
            this.SplitContainer.Panel2.ResumeLayout(false);
            this.SplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).EndInit();
            this.SplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.analyticDataDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.statusStripImageTab.ResumeLayout(false);
            this.statusStripImageTab.PerformLayout();
            this.tabPageReport.ResumeLayout(false);
            this.ReportViewerTableLayout.ResumeLayout(false);
            this.LeftTabContainer.ResumeLayout(false);
            this.NewMeasurementsTab.ResumeLayout(false);
            this.NewMeasurementsTableLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdNew)).EndInit();
            this.HistoricMeasurementsTab.ResumeLayout(false);
            this.HistoringMeasurementsTableLayout.ResumeLayout(false);
            this.HistoringMeasurementsTableLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdHistoric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.analysisDataSet)).EndInit();
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.definitionBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
