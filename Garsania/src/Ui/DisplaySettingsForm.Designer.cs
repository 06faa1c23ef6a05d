namespace Garsania.Ui {
    partial class DisplaySettingsForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplaySettingsForm));
            this.TableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.chkAllResults = new System.Windows.Forms.CheckBox();
            this.lblDisplayAll = new System.Windows.Forms.Label();
            this.chkRawValue = new System.Windows.Forms.CheckBox();
            this.lblColumns = new System.Windows.Forms.Label();
            this.chkCode = new System.Windows.Forms.CheckBox();
            this.chkBiochemicalName = new System.Windows.Forms.CheckBox();
            this.chkTissue = new System.Windows.Forms.CheckBox();
            this.chkExposure = new System.Windows.Forms.CheckBox();
            this.chkSpecies = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.chkDisplayResearchSpots = new System.Windows.Forms.CheckBox();
            this.TableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayout
            // 
            this.TableLayout.AutoSize = true;
            this.TableLayout.ColumnCount = 2;
            this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.TableLayout.Controls.Add(this.chkDisplayResearchSpots, 1, 8);
            this.TableLayout.Controls.Add(this.chkAllResults, 1, 7);
            this.TableLayout.Controls.Add(this.lblDisplayAll, 0, 7);
            this.TableLayout.Controls.Add(this.chkRawValue, 1, 6);
            this.TableLayout.Controls.Add(this.lblColumns, 0, 1);
            this.TableLayout.Controls.Add(this.chkCode, 1, 1);
            this.TableLayout.Controls.Add(this.chkBiochemicalName, 1, 3);
            this.TableLayout.Controls.Add(this.chkTissue, 1, 4);
            this.TableLayout.Controls.Add(this.chkExposure, 1, 5);
            this.TableLayout.Controls.Add(this.chkSpecies, 1, 2);
            this.TableLayout.Controls.Add(this.btnSave, 1, 9);
            this.TableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayout.Location = new System.Drawing.Point(10, 10);
            this.TableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.TableLayout.Name = "TableLayout";
            this.TableLayout.RowCount = 10;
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
            this.TableLayout.Size = new System.Drawing.Size(425, 307);
            this.TableLayout.TabIndex = 1;
            // 
            // chkAllResults
            // 
            this.chkAllResults.AutoSize = true;
            this.chkAllResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkAllResults.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkAllResults.Location = new System.Drawing.Point(111, 191);
            this.chkAllResults.Margin = new System.Windows.Forms.Padding(5);
            this.chkAllResults.Name = "chkAllResults";
            this.chkAllResults.Size = new System.Drawing.Size(309, 21);
            this.chkAllResults.TabIndex = 15;
            this.chkAllResults.Text = "Show all results";
            this.chkAllResults.UseVisualStyleBackColor = true;
            // 
            // lblDisplayAll
            // 
            this.lblDisplayAll.AutoSize = true;
            this.lblDisplayAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplayAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDisplayAll.Location = new System.Drawing.Point(5, 191);
            this.lblDisplayAll.Margin = new System.Windows.Forms.Padding(5);
            this.lblDisplayAll.Name = "lblDisplayAll";
            this.lblDisplayAll.Size = new System.Drawing.Size(96, 21);
            this.lblDisplayAll.TabIndex = 14;
            this.lblDisplayAll.Text = "Filter:";
            this.lblDisplayAll.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkRawValue
            // 
            this.chkRawValue.AutoSize = true;
            this.chkRawValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkRawValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkRawValue.Location = new System.Drawing.Point(111, 160);
            this.chkRawValue.Margin = new System.Windows.Forms.Padding(5);
            this.chkRawValue.Name = "chkRawValue";
            this.chkRawValue.Size = new System.Drawing.Size(309, 21);
            this.chkRawValue.TabIndex = 13;
            this.chkRawValue.Text = "Raw Value";
            this.chkRawValue.UseVisualStyleBackColor = true;
            // 
            // lblColumns
            // 
            this.lblColumns.AutoSize = true;
            this.lblColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblColumns.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblColumns.Location = new System.Drawing.Point(5, 5);
            this.lblColumns.Margin = new System.Windows.Forms.Padding(5);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(96, 21);
            this.lblColumns.TabIndex = 4;
            this.lblColumns.Text = "Columns:";
            this.lblColumns.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkCode
            // 
            this.chkCode.AutoSize = true;
            this.chkCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkCode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkCode.Location = new System.Drawing.Point(111, 5);
            this.chkCode.Margin = new System.Windows.Forms.Padding(5);
            this.chkCode.Name = "chkCode";
            this.chkCode.Size = new System.Drawing.Size(309, 21);
            this.chkCode.TabIndex = 5;
            this.chkCode.Text = "Code";
            this.chkCode.UseVisualStyleBackColor = true;
            // 
            // chkBiochemicalName
            // 
            this.chkBiochemicalName.AutoSize = true;
            this.chkBiochemicalName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkBiochemicalName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkBiochemicalName.Location = new System.Drawing.Point(111, 67);
            this.chkBiochemicalName.Margin = new System.Windows.Forms.Padding(5);
            this.chkBiochemicalName.Name = "chkBiochemicalName";
            this.chkBiochemicalName.Size = new System.Drawing.Size(309, 21);
            this.chkBiochemicalName.TabIndex = 6;
            this.chkBiochemicalName.Text = "Biochemical Name";
            this.chkBiochemicalName.UseVisualStyleBackColor = true;
            // 
            // chkTissue
            // 
            this.chkTissue.AutoSize = true;
            this.chkTissue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkTissue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkTissue.Location = new System.Drawing.Point(111, 98);
            this.chkTissue.Margin = new System.Windows.Forms.Padding(5);
            this.chkTissue.Name = "chkTissue";
            this.chkTissue.Size = new System.Drawing.Size(309, 21);
            this.chkTissue.TabIndex = 7;
            this.chkTissue.Text = "Tissue";
            this.chkTissue.UseVisualStyleBackColor = true;
            // 
            // chkExposure
            // 
            this.chkExposure.AutoSize = true;
            this.chkExposure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExposure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExposure.Location = new System.Drawing.Point(111, 129);
            this.chkExposure.Margin = new System.Windows.Forms.Padding(5);
            this.chkExposure.Name = "chkExposure";
            this.chkExposure.Size = new System.Drawing.Size(309, 21);
            this.chkExposure.TabIndex = 8;
            this.chkExposure.Text = "Exposure";
            this.chkExposure.UseVisualStyleBackColor = true;
            // 
            // chkSpecies
            // 
            this.chkSpecies.AutoSize = true;
            this.chkSpecies.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkSpecies.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSpecies.Location = new System.Drawing.Point(111, 36);
            this.chkSpecies.Margin = new System.Windows.Forms.Padding(5);
            this.chkSpecies.Name = "chkSpecies";
            this.chkSpecies.Size = new System.Drawing.Size(309, 21);
            this.chkSpecies.TabIndex = 9;
            this.chkSpecies.Text = "Species";
            this.chkSpecies.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(108, 274);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(315, 31);
            this.btnSave.TabIndex = 12;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // chkDisplayResearchSpots
            // 
            this.chkDisplayResearchSpots.AutoSize = true;
            this.chkDisplayResearchSpots.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkDisplayResearchSpots.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkDisplayResearchSpots.Location = new System.Drawing.Point(111, 222);
            this.chkDisplayResearchSpots.Margin = new System.Windows.Forms.Padding(5);
            this.chkDisplayResearchSpots.Name = "chkDisplayResearchSpots";
            this.chkDisplayResearchSpots.Size = new System.Drawing.Size(309, 21);
            this.chkDisplayResearchSpots.TabIndex = 16;
            this.chkDisplayResearchSpots.Text = "Show \"research use only\" spots";
            this.chkDisplayResearchSpots.UseVisualStyleBackColor = true;
            // 
            // DisplaySettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(445, 327);
            this.Controls.Add(this.TableLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "DisplaySettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Display Settings";
            this.Load += new System.EventHandler(this.DisplaySettingsForm_Load);
            this.TableLayout.ResumeLayout(false);
            this.TableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel TableLayout;
        private System.Windows.Forms.Label lblColumns;
        private System.Windows.Forms.CheckBox chkCode;
        private System.Windows.Forms.CheckBox chkBiochemicalName;
        private System.Windows.Forms.CheckBox chkTissue;
        private System.Windows.Forms.CheckBox chkExposure;
        private System.Windows.Forms.CheckBox chkSpecies;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.CheckBox chkRawValue;
        private System.Windows.Forms.CheckBox chkAllResults;
        private System.Windows.Forms.Label lblDisplayAll;
        private System.Windows.Forms.CheckBox chkDisplayResearchSpots;
    }
}
