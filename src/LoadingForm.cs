using System;
using System.Windows.Forms;
using System.Drawing;

namespace DorraBex
{
    public partial class LoadingForm : Form
    {
        public LoadingForm()
        {
            InitializeComponent();
            ApplyLoadingFormDesign();
            Load += new EventHandler(LoadingForm_Load);
        }
        /// <summary>
        /// Marquee animates without a known total. Callers report progress only through the status
        /// and detail text.
        /// </summary>
        private void LoadingForm_Load(object sender, EventArgs e)
        {
            ProgressBar1.Style = ProgressBarStyle.Marquee; // Continuous, Blocks, or Marquee
        }
        /// <summary>
        /// Refresh and DoEvents repaint the new text and keep the marquee moving when the caller is
        /// busy on the UI thread between calls.
        /// </summary>
        public void SetStatus(string statusText)
        {
            Label1.Text = statusText;
            Label1.Refresh();
            ProgressBar1.Refresh();
            Application.DoEvents();
        }
        /// <summary>
        /// Uses the same immediate repaint as SetStatus, for the smaller secondary line.
        /// </summary>
        public void SetDetail(string detailText)
        {
            Label2.Text = detailText;
            Label2.Refresh();
            Application.DoEvents();
        }
        private void ApplyLoadingFormDesign()
        {
            Color appBackground = SystemColors.Control;
            Color panelBackground = SystemColors.Control;
            Color sidebarBackground = SystemColors.ControlLight;
            Color toolbarBackground = SystemColors.Window;
            Color inputBackground = SystemColors.Window;
            Color borderColor = SystemColors.ControlDark;
            Color primaryText = SystemColors.ControlText;
            Color secondaryText = SystemColors.GrayText;
            Color accentButton = SystemColors.Highlight;
            Color accentDark = SystemColors.ActiveCaption;
            Color dangerAccent = Color.FromArgb(192, 0, 0);
            Color selected = SystemColors.Highlight;
            Color selectedText = SystemColors.HighlightText;

            BackColor = appBackground;
            ForeColor = primaryText;

            Label1.BackColor = appBackground;
            Label1.ForeColor = primaryText;
            Label1.Font = new Font("Segoe UI Semibold", 14F, FontStyle.Bold, GraphicsUnit.Point);
            Label1.TextAlign = ContentAlignment.MiddleCenter;

            Label2.BackColor = appBackground;
            Label2.ForeColor = secondaryText;
            Label2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            Label2.TextAlign = ContentAlignment.MiddleCenter;
        }
    }
}
