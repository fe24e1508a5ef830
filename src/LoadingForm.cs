/*
 * Shows an always-on-top progress window with no control box, a marquee bar and two text lines
 * that a caller updates while doing long work on the UI thread. SetStatus and SetDetail each
 * repaint their label and pump messages, so new text appears without the caller yielding.
 */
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
            // Sets the marquee style on Load, when the window is first shown, rather than in the
            // constructor.
            Load += new EventHandler(LoadingForm_Load);
        }
        private void LoadingForm_Load(object sender, EventArgs e)
        {
            progressLoading.Style = ProgressBarStyle.Marquee; // Continuous, Blocks, or Marquee
        }
        /// <summary>
        /// Repaints the status and the bar, then processes pending messages so the marquee keeps
        /// moving. Like any form update, it must be called from the thread that owns the form.
        /// </summary>
        public void SetStatus(string statusText)
        {
            lblStatus.Text = statusText;
            lblStatus.Refresh();
            progressLoading.Refresh();
            Application.DoEvents();
        }
        public void SetDetail(string detailText)
        {
            lblDetail.Text = detailText;
            lblDetail.Refresh();
            Application.DoEvents();
        }
        /// <summary>
        /// Replaces the designer's large bold status font and yellow detail background with system
        /// colours and Segoe UI fonts.
        /// </summary>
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

            lblStatus.BackColor = appBackground;
            lblStatus.ForeColor = primaryText;
            lblStatus.Font = new Font("Segoe UI Semibold", 14F, FontStyle.Bold, GraphicsUnit.Point);
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;

            lblDetail.BackColor = appBackground;
            lblDetail.ForeColor = secondaryText;
            lblDetail.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            lblDetail.TextAlign = ContentAlignment.MiddleCenter;
        }
    }
}
