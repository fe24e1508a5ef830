namespace DorraBex
{
    partial class Import
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Button ImportMusic;
        internal System.Windows.Forms.TextBox tbFileName;
        internal System.Windows.Forms.Button btBrowse;
        internal System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        internal System.Windows.Forms.Label lblFolder;
        internal System.Windows.Forms.Label lblImportStatus;
        internal System.Windows.Forms.ProgressBar progressImport;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblRequirements;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Import));
            this.ImportMusic = new System.Windows.Forms.Button();
            this.tbFileName = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.lblFolder = new System.Windows.Forms.Label();
            this.lblImportStatus = new System.Windows.Forms.Label();
            this.progressImport = new System.Windows.Forms.ProgressBar();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblRequirements = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // ImportMusic
            //
            this.ImportMusic.Location = new System.Drawing.Point(417, 165);
            this.ImportMusic.Name = "ImportMusic";
            this.ImportMusic.Size = new System.Drawing.Size(94, 30);
            this.ImportMusic.TabIndex = 0;
            this.ImportMusic.Text = "Import";
            this.ImportMusic.UseVisualStyleBackColor = true;
            //
            // tbFileName
            //
            this.tbFileName.Location = new System.Drawing.Point(31, 134);
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.ReadOnly = true;
            this.tbFileName.Size = new System.Drawing.Size(380, 20);
            this.tbFileName.TabIndex = 2;
            //
            // btBrowse
            //
            this.btBrowse.Location = new System.Drawing.Point(417, 129);
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new System.Drawing.Size(94, 30);
            this.btBrowse.TabIndex = 3;
            this.btBrowse.Text = "Browse...";
            this.btBrowse.UseVisualStyleBackColor = true;
            //
            // lblFolder
            //
            this.lblFolder.AutoSize = true;
            this.lblFolder.Location = new System.Drawing.Point(31, 115);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(36, 13);
            this.lblFolder.TabIndex = 4;
            this.lblFolder.Text = "Folder";
            //
            // lblImportStatus
            //
            this.lblImportStatus.Location = new System.Drawing.Point(31, 165);
            this.lblImportStatus.Name = "lblImportStatus";
            this.lblImportStatus.Size = new System.Drawing.Size(380, 30);
            this.lblImportStatus.TabIndex = 5;
            this.lblImportStatus.Text = "Choose a folder to import.";
            this.lblImportStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // progressImport
            //
            this.progressImport.Location = new System.Drawing.Point(31, 209);
            this.progressImport.Name = "progressImport";
            this.progressImport.Size = new System.Drawing.Size(380, 27);
            this.progressImport.TabIndex = 6;
            //
            // lblTitle
            //
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(30, 19);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(115, 24);
            this.lblTitle.TabIndex = 7;
            this.lblTitle.Text = "Import Data";
            //
            // lblRequirements
            //
            this.lblRequirements.AutoSize = true;
            this.lblRequirements.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRequirements.Location = new System.Drawing.Point(259, 19);
            this.lblRequirements.Name = "lblRequirements";
            this.lblRequirements.Size = new System.Drawing.Size(252, 96);
            this.lblRequirements.TabIndex = 8;
            this.lblRequirements.Text = "File Requirements:\r\n\r\nArtist - Song Title\r\nDisID - Artist - Song Title\r\n\r\nMust be in CDG/MP3 or MP4 video format";
            //
            // Import
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 285);
            this.Controls.Add(this.lblRequirements);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.progressImport);
            this.Controls.Add(this.lblImportStatus);
            this.Controls.Add(this.lblFolder);
            this.Controls.Add(this.tbFileName);
            this.Controls.Add(this.btBrowse);
            this.Controls.Add(this.ImportMusic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Import";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import Data";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
