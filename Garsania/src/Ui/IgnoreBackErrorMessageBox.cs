/*
 * Keeps the operator's choice in Result, which starts as Back and is set to Ignore only by the
 * Ignore button, so the caller reads Result once the window has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garsania.Ui
{
    /// <summary>
    /// Shows an error message and lets the operator go back or ignore the issue. Closing the window
    /// any other way counts as Back.
    /// </summary>
    public class IgnoreBackErrorMessageBox : Form
    {
        public enum ResultTypes
        {
            Back,
            Ignore
        }

        private IContainer components;
        private TableLayoutPanel TableLayout;
        private Label lblMessage;
        private Button btnBack;
        private Button btnIgnore;

        public ResultTypes Result { get; private set; } = ResultTypes.Back;

        public IgnoreBackErrorMessageBox(string message)
        {
            InitializeComponent();

            lblMessage.Text = message;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Result = ResultTypes.Back;
            Close();
        }

        private void btnIgnore_Click(object sender, EventArgs e)
        {
            Result = ResultTypes.Ignore;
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

        /// <summary>
        /// Enter and Escape both act as Back through AcceptButton and CancelButton. Ignore is
        /// therefore chosen only by clicking it, or by pressing it while it has the focus.
        /// </summary>
        private void InitializeComponent()
        {
            TableLayout = new TableLayoutPanel();
            lblMessage = new Label();
            btnBack = new Button();
            btnIgnore = new Button();
            TableLayout.SuspendLayout();
            SuspendLayout();

            // TableLayout
            TableLayout.AutoSize = true;
            TableLayout.ColumnCount = 2;
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            TableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            TableLayout.Controls.Add(lblMessage, 0, 0);
            TableLayout.Controls.Add(btnBack, 0, 1);
            TableLayout.Controls.Add(btnIgnore, 1, 1);
            TableLayout.Dock = DockStyle.Fill;
            TableLayout.Location = new Point(10, 10);
            TableLayout.Margin = new Padding(0);
            TableLayout.Name = "TableLayout";
            TableLayout.RowCount = 2;
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            TableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            TableLayout.Size = new Size(460, 160);
            TableLayout.TabIndex = 1;

            // lblMessage
            TableLayout.SetColumnSpan(lblMessage, 2);
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Location = new Point(5, 5);
            lblMessage.Margin = new Padding(5);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(450, 110);
            lblMessage.TabIndex = 0;
            lblMessage.TextAlign = ContentAlignment.MiddleLeft;

            // btnBack
            btnBack.Dock = DockStyle.Fill;
            btnBack.Font = new Font("Microsoft Sans Serif", 8.1F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnBack.Location = new Point(2, 122);
            btnBack.Margin = new Padding(2);
            btnBack.Name = "btnBack";
            btnBack.Size = new Size(226, 36);
            btnBack.TabIndex = 1;
            btnBack.Text = "Back";
            btnBack.UseVisualStyleBackColor = true;
            btnBack.Click += btnBack_Click;

            // btnIgnore
            btnIgnore.Dock = DockStyle.Fill;
            btnIgnore.Location = new Point(232, 122);
            btnIgnore.Margin = new Padding(2);
            btnIgnore.Name = "btnIgnore";
            btnIgnore.Size = new Size(226, 36);
            btnIgnore.TabIndex = 2;
            btnIgnore.Text = "Ignore";
            btnIgnore.UseVisualStyleBackColor = true;
            btnIgnore.Click += btnIgnore_Click;

            // IgnoreBackErrorMessageBox
            AcceptButton = btnBack;
            CancelButton = btnBack;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(480, 180);
            Controls.Add(TableLayout);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Margin = new Padding(2);
            Name = "IgnoreBackErrorMessageBox";
            Padding = new Padding(10);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Error";
            TableLayout.ResumeLayout(false);
            TableLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
