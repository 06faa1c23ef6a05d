namespace Garsania.Ui
{
    partial class CameraSettingsForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraSettingsForm));
            this.OuterTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.btnSave = new System.Windows.Forms.Button();
            this.InnerTableLayoutImage = new System.Windows.Forms.TableLayoutPanel();
            this.lblImage = new System.Windows.Forms.Label();
            this.txtImageHeight = new System.Windows.Forms.TextBox();
            this.txtImageWidth = new System.Windows.Forms.TextBox();
            this.lblImageWidth = new System.Windows.Forms.Label();
            this.lblImageHeight = new System.Windows.Forms.Label();
            this.txtImageY = new System.Windows.Forms.TextBox();
            this.lblImageY = new System.Windows.Forms.Label();
            this.lblCameraX = new System.Windows.Forms.Label();
            this.txtImageX = new System.Windows.Forms.TextBox();
            this.lblImageExposure = new System.Windows.Forms.Label();
            this.txtImageExposure = new System.Windows.Forms.TextBox();
            this.InnerTableLayoutBarcode = new System.Windows.Forms.TableLayoutPanel();
            this.lblBarcodeExposure = new System.Windows.Forms.Label();
            this.txtBarcodeExposure = new System.Windows.Forms.TextBox();
            this.lblBarcode = new System.Windows.Forms.Label();
            this.OuterTableLayout.SuspendLayout();
            this.InnerTableLayoutImage.SuspendLayout();
            this.InnerTableLayoutBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // OuterTableLayout
            // 
            this.OuterTableLayout.AutoSize = true;
            this.OuterTableLayout.ColumnCount = 2;
            this.OuterTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.OuterTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.OuterTableLayout.Controls.Add(this.btnSave, 0, 1);
            this.OuterTableLayout.Controls.Add(this.InnerTableLayoutImage, 1, 0);
            this.OuterTableLayout.Controls.Add(this.InnerTableLayoutBarcode, 0, 0);
            this.OuterTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OuterTableLayout.Location = new System.Drawing.Point(8, 8);
            this.OuterTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.OuterTableLayout.Name = "OuterTableLayout";
            this.OuterTableLayout.RowCount = 2;
            this.OuterTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.OuterTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.OuterTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.OuterTableLayout.Size = new System.Drawing.Size(406, 202);
            this.OuterTableLayout.TabIndex = 2;
            // 
            // btnSave
            // 
            this.OuterTableLayout.SetColumnSpan(this.btnSave, 2);
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnSave.Location = new System.Drawing.Point(0, 177);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(406, 25);
            this.btnSave.TabIndex = 18;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // InnerTableLayoutImage
            // 
            this.InnerTableLayoutImage.AutoSize = true;
            this.InnerTableLayoutImage.ColumnCount = 2;
            this.InnerTableLayoutImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.InnerTableLayoutImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.InnerTableLayoutImage.Controls.Add(this.lblImage, 0, 0);
            this.InnerTableLayoutImage.Controls.Add(this.txtImageHeight, 1, 5);
            this.InnerTableLayoutImage.Controls.Add(this.txtImageWidth, 1, 4);
            this.InnerTableLayoutImage.Controls.Add(this.lblImageWidth, 0, 4);
            this.InnerTableLayoutImage.Controls.Add(this.lblImageHeight, 0, 5);
            this.InnerTableLayoutImage.Controls.Add(this.txtImageY, 1, 3);
            this.InnerTableLayoutImage.Controls.Add(this.lblImageY, 0, 3);
            this.InnerTableLayoutImage.Controls.Add(this.lblCameraX, 0, 2);
            this.InnerTableLayoutImage.Controls.Add(this.txtImageX, 1, 2);
            this.InnerTableLayoutImage.Controls.Add(this.lblImageExposure, 0, 1);
            this.InnerTableLayoutImage.Controls.Add(this.txtImageExposure, 1, 1);
            this.InnerTableLayoutImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InnerTableLayoutImage.Location = new System.Drawing.Point(203, 0);
            this.InnerTableLayoutImage.Margin = new System.Windows.Forms.Padding(0);
            this.InnerTableLayoutImage.Name = "InnerTableLayoutImage";
            this.InnerTableLayoutImage.RowCount = 6;
            this.InnerTableLayoutImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerTableLayoutImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerTableLayoutImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerTableLayoutImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerTableLayoutImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerTableLayoutImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerTableLayoutImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.InnerTableLayoutImage.Size = new System.Drawing.Size(203, 161);
            this.InnerTableLayoutImage.TabIndex = 17;
            // 
            // lblImage
            // 
            this.lblImage.AutoSize = true;
            this.lblImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImage.Location = new System.Drawing.Point(4, 4);
            this.lblImage.Margin = new System.Windows.Forms.Padding(4);
            this.lblImage.Name = "lblImage";
            this.lblImage.Size = new System.Drawing.Size(93, 13);
            this.lblImage.TabIndex = 14;
            this.lblImage.Text = "Image Settings";
            this.lblImage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtImageHeight
            // 
            this.txtImageHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtImageHeight.Location = new System.Drawing.Point(105, 137);
            this.txtImageHeight.Margin = new System.Windows.Forms.Padding(4);
            this.txtImageHeight.MaxLength = 5;
            this.txtImageHeight.Name = "txtImageHeight";
            this.txtImageHeight.Size = new System.Drawing.Size(94, 20);
            this.txtImageHeight.TabIndex = 13;
            // 
            // txtImageWidth
            // 
            this.txtImageWidth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtImageWidth.Location = new System.Drawing.Point(105, 109);
            this.txtImageWidth.Margin = new System.Windows.Forms.Padding(4);
            this.txtImageWidth.MaxLength = 5;
            this.txtImageWidth.Name = "txtImageWidth";
            this.txtImageWidth.Size = new System.Drawing.Size(94, 20);
            this.txtImageWidth.TabIndex = 12;
            // 
            // lblImageWidth
            // 
            this.lblImageWidth.AutoSize = true;
            this.lblImageWidth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblImageWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblImageWidth.Location = new System.Drawing.Point(4, 109);
            this.lblImageWidth.Margin = new System.Windows.Forms.Padding(4);
            this.lblImageWidth.Name = "lblImageWidth";
            this.lblImageWidth.Size = new System.Drawing.Size(93, 20);
            this.lblImageWidth.TabIndex = 11;
            this.lblImageWidth.Text = "Width:";
            this.lblImageWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblImageHeight
            // 
            this.lblImageHeight.AutoSize = true;
            this.lblImageHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblImageHeight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblImageHeight.Location = new System.Drawing.Point(4, 137);
            this.lblImageHeight.Margin = new System.Windows.Forms.Padding(4);
            this.lblImageHeight.Name = "lblImageHeight";
            this.lblImageHeight.Size = new System.Drawing.Size(93, 20);
            this.lblImageHeight.TabIndex = 10;
            this.lblImageHeight.Text = "Height:";
            this.lblImageHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtImageY
            // 
            this.txtImageY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtImageY.Location = new System.Drawing.Point(105, 81);
            this.txtImageY.Margin = new System.Windows.Forms.Padding(4);
            this.txtImageY.MaxLength = 5;
            this.txtImageY.Name = "txtImageY";
            this.txtImageY.Size = new System.Drawing.Size(94, 20);
            this.txtImageY.TabIndex = 9;
            // 
            // lblImageY
            // 
            this.lblImageY.AutoSize = true;
            this.lblImageY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblImageY.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblImageY.Location = new System.Drawing.Point(4, 81);
            this.lblImageY.Margin = new System.Windows.Forms.Padding(4);
            this.lblImageY.Name = "lblImageY";
            this.lblImageY.Size = new System.Drawing.Size(93, 20);
            this.lblImageY.TabIndex = 8;
            this.lblImageY.Text = "Y:";
            this.lblImageY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCameraX
            // 
            this.lblCameraX.AutoSize = true;
            this.lblCameraX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCameraX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCameraX.Location = new System.Drawing.Point(4, 53);
            this.lblCameraX.Margin = new System.Windows.Forms.Padding(4);
            this.lblCameraX.Name = "lblCameraX";
            this.lblCameraX.Size = new System.Drawing.Size(93, 20);
            this.lblCameraX.TabIndex = 7;
            this.lblCameraX.Text = "X:";
            this.lblCameraX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtImageX
            // 
            this.txtImageX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtImageX.Location = new System.Drawing.Point(105, 53);
            this.txtImageX.Margin = new System.Windows.Forms.Padding(4);
            this.txtImageX.MaxLength = 5;
            this.txtImageX.Name = "txtImageX";
            this.txtImageX.Size = new System.Drawing.Size(94, 20);
            this.txtImageX.TabIndex = 6;
            // 
            // lblImageExposure
            // 
            this.lblImageExposure.AutoSize = true;
            this.lblImageExposure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblImageExposure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblImageExposure.Location = new System.Drawing.Point(4, 25);
            this.lblImageExposure.Margin = new System.Windows.Forms.Padding(4);
            this.lblImageExposure.Name = "lblImageExposure";
            this.lblImageExposure.Size = new System.Drawing.Size(93, 20);
            this.lblImageExposure.TabIndex = 4;
            this.lblImageExposure.Text = "Exposure:";
            this.lblImageExposure.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtImageExposure
            // 
            this.txtImageExposure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtImageExposure.Location = new System.Drawing.Point(105, 25);
            this.txtImageExposure.Margin = new System.Windows.Forms.Padding(4);
            this.txtImageExposure.MaxLength = 5;
            this.txtImageExposure.Name = "txtImageExposure";
            this.txtImageExposure.Size = new System.Drawing.Size(94, 20);
            this.txtImageExposure.TabIndex = 5;
            // 
            // InnerTableLayoutBarcode
            // 
            this.InnerTableLayoutBarcode.AutoSize = true;
            this.InnerTableLayoutBarcode.ColumnCount = 2;
            this.InnerTableLayoutBarcode.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.InnerTableLayoutBarcode.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.InnerTableLayoutBarcode.Controls.Add(this.lblBarcodeExposure, 0, 1);
            this.InnerTableLayoutBarcode.Controls.Add(this.txtBarcodeExposure, 1, 1);
            this.InnerTableLayoutBarcode.Controls.Add(this.lblBarcode, 0, 0);
            this.InnerTableLayoutBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InnerTableLayoutBarcode.Location = new System.Drawing.Point(0, 0);
            this.InnerTableLayoutBarcode.Margin = new System.Windows.Forms.Padding(0);
            this.InnerTableLayoutBarcode.Name = "InnerTableLayoutBarcode";
            this.InnerTableLayoutBarcode.RowCount = 2;
            this.InnerTableLayoutBarcode.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerTableLayoutBarcode.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 109F));
            this.InnerTableLayoutBarcode.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 109F));
            this.InnerTableLayoutBarcode.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 109F));
            this.InnerTableLayoutBarcode.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 109F));
            this.InnerTableLayoutBarcode.Size = new System.Drawing.Size(203, 161);
            this.InnerTableLayoutBarcode.TabIndex = 16;
            // 
            // lblBarcodeExposure
            // 
            this.lblBarcodeExposure.AutoSize = true;
            this.lblBarcodeExposure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBarcodeExposure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBarcodeExposure.Location = new System.Drawing.Point(4, 41);
            this.lblBarcodeExposure.Margin = new System.Windows.Forms.Padding(4, 7, 4, 4);
            this.lblBarcodeExposure.Name = "lblBarcodeExposure";
            this.lblBarcodeExposure.Size = new System.Drawing.Size(93, 116);
            this.lblBarcodeExposure.TabIndex = 4;
            this.lblBarcodeExposure.Text = "Exposure:";
            this.lblBarcodeExposure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtBarcodeExposure
            // 
            this.txtBarcodeExposure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBarcodeExposure.Location = new System.Drawing.Point(105, 38);
            this.txtBarcodeExposure.Margin = new System.Windows.Forms.Padding(4);
            this.txtBarcodeExposure.MaxLength = 5;
            this.txtBarcodeExposure.Name = "txtBarcodeExposure";
            this.txtBarcodeExposure.Size = new System.Drawing.Size(94, 20);
            this.txtBarcodeExposure.TabIndex = 5;
            // 
            // lblBarcode
            // 
            this.lblBarcode.AutoSize = true;
            this.lblBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBarcode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.1F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBarcode.Location = new System.Drawing.Point(4, 4);
            this.lblBarcode.Margin = new System.Windows.Forms.Padding(4);
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Size = new System.Drawing.Size(93, 26);
            this.lblBarcode.TabIndex = 6;
            this.lblBarcode.Text = "Barcode Settings";
            this.lblBarcode.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CameraSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(422, 218);
            this.Controls.Add(this.OuterTableLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "CameraSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ImageXplorer settings";
            this.Load += new System.EventHandler(this.Form_Load);
            this.OuterTableLayout.ResumeLayout(false);
            this.OuterTableLayout.PerformLayout();
            this.InnerTableLayoutImage.ResumeLayout(false);
            this.InnerTableLayoutImage.PerformLayout();
            this.InnerTableLayoutBarcode.ResumeLayout(false);
            this.InnerTableLayoutBarcode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel OuterTableLayout;
        private System.Windows.Forms.TableLayoutPanel InnerTableLayoutBarcode;
        private System.Windows.Forms.Label lblBarcodeExposure;
        private System.Windows.Forms.TextBox txtBarcodeExposure;
        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.TableLayoutPanel InnerTableLayoutImage;
        private System.Windows.Forms.TextBox txtImageHeight;
        private System.Windows.Forms.TextBox txtImageWidth;
        private System.Windows.Forms.Label lblImageWidth;
        private System.Windows.Forms.Label lblImageHeight;
        private System.Windows.Forms.TextBox txtImageY;
        private System.Windows.Forms.Label lblImageY;
        private System.Windows.Forms.Label lblCameraX;
        private System.Windows.Forms.TextBox txtImageX;
        private System.Windows.Forms.Label lblImageExposure;
        private System.Windows.Forms.TextBox txtImageExposure;
        private System.Windows.Forms.Label lblImage;
        private System.Windows.Forms.Button btnSave;
    }
}
