namespace DorraBex
{
    partial class LoadingForm
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.ProgressBar progressLoading;
        internal System.Windows.Forms.Label lblStatus;
        internal System.Windows.Forms.Label lblDetail;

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
            this.progressLoading = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblDetail = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // progressLoading
            //
            this.progressLoading.Location = new System.Drawing.Point(40, 86);
            this.progressLoading.Name = "progressLoading";
            this.progressLoading.Size = new System.Drawing.Size(420, 18);
            this.progressLoading.TabIndex = 0;
            //
            // lblStatus
            //
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(28, 24);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(444, 36);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "Loading karaoke files...";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblDetail
            //
            this.lblDetail.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.lblDetail.Location = new System.Drawing.Point(28, 112);
            this.lblDetail.Name = "lblDetail";
            this.lblDetail.Size = new System.Drawing.Size(444, 22);
            this.lblDetail.TabIndex = 2;
            this.lblDetail.Text = "Please wait.";
            this.lblDetail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // LoadingForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 154);
            this.ControlBox = false;
            this.Controls.Add(this.lblDetail);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressLoading);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadingForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
