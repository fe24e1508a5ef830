namespace DorraBex
{
    partial class LoadingForm
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.ProgressBar ProgressBar1;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Label Label2;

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
            this.ProgressBar1 = new System.Windows.Forms.ProgressBar();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // ProgressBar1
            //
            this.ProgressBar1.Location = new System.Drawing.Point(40, 86);
            this.ProgressBar1.Name = "ProgressBar1";
            this.ProgressBar1.Size = new System.Drawing.Size(420, 18);
            this.ProgressBar1.TabIndex = 0;
            //
            // Label1
            //
            this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.Location = new System.Drawing.Point(28, 24);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(444, 36);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "Loading karaoke files...";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // Label2
            //
            this.Label2.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.Label2.Location = new System.Drawing.Point(28, 112);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(444, 22);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "Please wait.";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // LoadingForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 154);
            this.ControlBox = false;
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.ProgressBar1);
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
