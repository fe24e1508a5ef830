using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DorraBex
{
    internal sealed class AboutForm : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel layout;
        private Label lblTitle;
        private Label lblVersion;
        private Label lblCopyright;
        /// <summary>
        /// Keeps its designer-set description, because LoadAssemblyDetails never changes it.
        /// </summary>
        private Label lblFramework;
        private FlowLayoutPanel buttonPanel;
        /// <summary>
        /// Serves as both AcceptButton and CancelButton, so Enter and Esc both close the dialog
        /// with DialogResult.OK.
        /// </summary>
        private Button btnOK;

        public AboutForm()
        {
            InitializeComponent();
            // This call must come after InitializeComponent, because the labels are null until it
            // creates them.
            LoadAssemblyDetails();
        }

        private void LoadAssemblyDetails()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // Each field that is null, empty or whitespace is replaced by its own default string.
            string product = string.IsNullOrWhiteSpace(info.ProductName) ? "DorraBex" : info.ProductName;
            string version = string.IsNullOrWhiteSpace(info.FileVersion) ? "1.0.0.0" : info.FileVersion;
            string copyright = string.IsNullOrWhiteSpace(info.LegalCopyright) ? "Copyright 2026 Example Studio" : info.LegalCopyright;

            lblTitle.Text = product;
            lblVersion.Text = "Version " + version;
            lblCopyright.Text = copyright;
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
            layout = new TableLayoutPanel();
            lblTitle = new Label();
            lblVersion = new Label();
            lblCopyright = new Label();
            lblFramework = new Label();
            buttonPanel = new FlowLayoutPanel();
            btnOK = new Button();
            layout.SuspendLayout();
            buttonPanel.SuspendLayout();
            SuspendLayout();

            // layout
            layout.ColumnCount = 1;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.Controls.Add(lblTitle, 0, 0);
            layout.Controls.Add(lblVersion, 0, 1);
            layout.Controls.Add(lblCopyright, 0, 2);
            layout.Controls.Add(lblFramework, 0, 3);
            layout.Controls.Add(buttonPanel, 0, 4);
            layout.Dock = DockStyle.Fill;
            layout.Location = new Point(0, 0);
            layout.Name = "layout";
            layout.Padding = new Padding(18);
            layout.RowCount = 5;
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            layout.Size = new Size(390, 247);
            layout.TabIndex = 0;

            // lblTitle
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.Font = new Font("Segoe UI Semibold", 16F, FontStyle.Bold);
            lblTitle.Location = new Point(21, 18);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(348, 44);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "KaraokeDJ Pro";
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;

            // lblVersion
            lblVersion.AutoEllipsis = true;
            lblVersion.Dock = DockStyle.Fill;
            lblVersion.ForeColor = SystemColors.ControlText;
            lblVersion.Location = new Point(21, 62);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(348, 26);
            lblVersion.TabIndex = 1;
            lblVersion.Text = "Version";
            lblVersion.TextAlign = ContentAlignment.MiddleLeft;

            // lblCopyright
            lblCopyright.AutoEllipsis = true;
            lblCopyright.Dock = DockStyle.Fill;
            lblCopyright.ForeColor = SystemColors.ControlText;
            lblCopyright.Location = new Point(21, 88);
            lblCopyright.Name = "lblCopyright";
            lblCopyright.Size = new Size(348, 26);
            lblCopyright.TabIndex = 2;
            lblCopyright.Text = "Copyright";
            lblCopyright.TextAlign = ContentAlignment.MiddleLeft;

            // lblFramework
            lblFramework.AutoEllipsis = true;
            lblFramework.Dock = DockStyle.Fill;
            lblFramework.ForeColor = SystemColors.ControlText;
            lblFramework.Location = new Point(21, 114);
            lblFramework.Name = "lblFramework";
            lblFramework.Size = new Size(348, 77);
            lblFramework.TabIndex = 3;
            lblFramework.Text = "A Karaoke Player built for a DJ.";
            lblFramework.TextAlign = ContentAlignment.MiddleLeft;

            // buttonPanel
            buttonPanel.Controls.Add(btnOK);
            buttonPanel.Dock = DockStyle.Fill;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Location = new Point(18, 191);
            buttonPanel.Margin = new Padding(0);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new Size(354, 38);
            buttonPanel.TabIndex = 4;
            buttonPanel.WrapContents = false;

            // btnOK
            btnOK.DialogResult = DialogResult.OK;
            btnOK.FlatStyle = FlatStyle.System;
            btnOK.Location = new Point(272, 5);
            btnOK.Margin = new Padding(8, 5, 0, 0);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(82, 28);
            btnOK.TabIndex = 0;
            btnOK.Text = "OK";

            // AboutForm
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            CancelButton = btnOK;
            ClientSize = new Size(390, 247);
            Controls.Add(layout);
            Font = new Font("Segoe UI", 9F);
            ForeColor = SystemColors.ControlText;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About KaraokeDJ Pro";
            layout.ResumeLayout(false);
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
