/*
 * Shows a fixed-size settings dialog and hands the chosen values back to whoever opened it. The
 * constructor builds the controls and fills them from the values passed in, clamping any that fall
 * outside a control's range. The read-only properties read the controls live and keep no copy, so
 * reading them after Cancel still returns whatever the user edited. The Online, License and
 * Database buttons do no work themselves: they raise events, and the host reports back through
 * SetOnlineLoginState, SetOnlineBusy, SetLicenseStatus and SetDatabaseStatus. The license
 * dashboard link is the one action the form carries out itself.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    sealed class SettingsForm : Form
    {
        /// <summary>
        /// The host subscribes to these events while the dialog is open; any event with no
        /// subscriber is silently skipped by its click handler.
        /// </summary>
        public event EventHandler OnlineLoginRequested;
        public event EventHandler OnlineLogoutRequested;
        public event EventHandler OnlineRegisterRequested;
        public event EventHandler OnlineSyncRequested;
        public event EventHandler LicenseActivationRequested;
        public event EventHandler DatabaseBackupRequested;
        public event EventHandler DatabaseRestoreRequested;

        private const string LicenseDashboardUrl = "https://www.vendor-portal.example/dashboard.php";

        private System.ComponentModel.IContainer components;

        private TableLayoutPanel rootLayout;
        private TabControl tabSettings;
        private TabPage tabGeneral;
        private TabPage tabVideo;
        private TabPage tabDisplay;
        private TabPage tabOnline;
        private TabPage tabLicense;

        private TableLayoutPanel generalLayout;
        private CheckBox chkAutoPlay;
        private CheckBox chkPreviewVisible;
        private CheckBox chkShowAllSingers;
        private TableLayoutPanel fadeLayout;
        private Label lblFadeOutSeconds;
        private NumericUpDown nudFadeOutSeconds;

        private TableLayoutPanel videoLayout;
        private TableLayoutPanel monitorLayout;
        private Label lblMainVideoMonitor;
        private ComboBox cboMainVideoMonitor;
        private CheckBox chkMainVideoFullScreen;

        private TableLayoutPanel displayLayout;
        private CheckBox chkIdleOverlayEnabled;
        private TableLayoutPanel idleTextLayout;
        private Label lblIdleOverlayText;
        private TextBox txtIdleOverlayText;
        private TableLayoutPanel idleImageLayout;
        private Label lblIdleOverlayImage;
        private TextBox txtIdleOverlayImagePath;
        private Button btnBrowseIdleOverlayImage;
        private Button btnClearIdleOverlayImage;
        private CheckBox chkQueueTickerEnabled;
        private TableLayoutPanel queueTickerLayout;
        private Label lblQueueTickerSongCount;
        private NumericUpDown nudQueueTickerSongCount;
        private CheckBox chkRequestQrCodeEnabled;

        private TableLayoutPanel onlineLayout;
        private FlowLayoutPanel onlineButtonPanel;
        private Button btnOnlineLogin;
        private Button btnOnlineRegister;
        private Button btnOnlineSync;
        private Label lblOnlineStatus;
        private ProgressBar onlineProgress;
        /// <summary>
        /// Replaced in the constructor by the caller's trimmed value, or by this default when the
        /// caller passes a blank one; it is exposed unchanged through OnlineApiBaseUrl.
        /// </summary>
        private string onlineApiBaseUrl = "https://www.vendor-portal.example";
        /// <summary>
        /// Set only by SetOnlineLoginState. It decides whether the login button raises the logout
        /// or the login event, and which buttons SetOnlineBusy re-enables.
        /// </summary>
        private bool onlineLoggedIn;

        private TabPage tabDatabase;
        private TableLayoutPanel databaseLayout;
        private Label lblDatabaseLocation;
        private TextBox txtDatabasePath;
        private FlowLayoutPanel databaseButtonPanel;
        private Button btnBackupDatabase;
        private Button btnRestoreDatabase;
        private Label lblDatabaseStatus;

        private TableLayoutPanel licenseLayout;
        private Label lblLicenseTitle;
        private Label lblLicenseStatus;
        private Button btnActivateLicense;
        private LinkLabel lnkLicenseDashboard;

        private FlowLayoutPanel buttonPanel;
        private Button btnOK;
        private Button btnCancel;

        public bool AutoPlay
        {
            get { return chkAutoPlay.Checked; }
        }

        public bool PreviewVisible
        {
            get { return chkPreviewVisible.Checked; }
        }

        public bool ShowAllSingers
        {
            get { return chkShowAllSingers.Checked; }
        }

        public int MainVideoMonitorIndex
        {
            // Falls back to 0 when nothing is selected, so callers never receive -1.
            get { return cboMainVideoMonitor.SelectedIndex >= 0 ? cboMainVideoMonitor.SelectedIndex : 0; }
        }

        public bool MainVideoFullScreen
        {
            get { return chkMainVideoFullScreen.Checked; }
        }

        public int FadeOutDurationMs
        {
            // Converts the spinner's seconds back to milliseconds, for example 1.5 becomes 1500.
            // Together with SetFadeOutDuration, a stored duration comes back only to the nearest
            // tenth of a second.
            get { return (int)Math.Round(nudFadeOutSeconds.Value * 1000M); }
        }

        public bool IdleOverlayEnabled
        {
            get { return chkIdleOverlayEnabled.Checked; }
        }

        public string IdleOverlayText
        {
            get { return txtIdleOverlayText.Text; }
        }

        public string IdleOverlayImagePath
        {
            get { return txtIdleOverlayImagePath.Text; }
        }

        public bool QueueTickerEnabled
        {
            get { return chkQueueTickerEnabled.Checked; }
        }

        public int QueueTickerSongCount
        {
            // The cast is exact because the spinner has no decimal places and is kept between its
            // Minimum and Maximum.
            get { return (int)nudQueueTickerSongCount.Value; }
        }

        public bool RequestQrCodeEnabled
        {
            get { return chkRequestQrCodeEnabled.Checked; }
        }

        public string OnlineApiBaseUrl
        {
            get { return onlineApiBaseUrl; }
        }

        public SettingsForm(
            bool autoPlay,
            bool previewVisible,
            bool showAllSingers,
            int mainVideoMonitorIndex,
            bool mainVideoFullScreen,
            int fadeOutDurationMs,
            bool idleOverlayEnabled,
            string idleOverlayText,
            string idleOverlayImagePath,
            bool queueTickerEnabled,
            int queueTickerSongCount,
            bool requestQrCodeEnabled,
            string onlineApiBaseUrl,
            string onlineUserName,
            string onlineHostName,
            bool onlineLoggedIn,
            string licenseActivationCode,
            bool licenseActivated,
            string licenseRegisteredName)
        {
            // Must run first, because every line below touches controls that InitializeComponent
            // creates.
            InitializeComponent();

            chkAutoPlay.Checked = autoPlay;
            chkPreviewVisible.Checked = previewVisible;
            chkShowAllSingers.Checked = showAllSingers;
            PopulateMonitorList(mainVideoMonitorIndex);
            chkMainVideoFullScreen.Checked = mainVideoFullScreen;
            SetFadeOutDuration(fadeOutDurationMs);
            chkIdleOverlayEnabled.Checked = idleOverlayEnabled;
            // A blank or whitespace-only saved text is replaced by a default caption, so the box
            // never opens empty.
            txtIdleOverlayText.Text = String.IsNullOrWhiteSpace(idleOverlayText) ? "KaraokeDJ Pro" : idleOverlayText;
            txtIdleOverlayImagePath.Text = idleOverlayImagePath ?? String.Empty;
            // Checked is set above, before this handler is attached, so the change does not fire
            // it. That is why UpdateIdleOverlayControlState is called explicitly afterwards to
            // match the enabled state to the checkbox.
            chkIdleOverlayEnabled.CheckedChanged += new EventHandler(chkIdleOverlayEnabled_CheckedChanged);
            btnBrowseIdleOverlayImage.Click += new EventHandler(btnBrowseIdleOverlayImage_Click);
            btnClearIdleOverlayImage.Click += new EventHandler(btnClearIdleOverlayImage_Click);
            UpdateIdleOverlayControlState();
            chkQueueTickerEnabled.Checked = queueTickerEnabled;
            SetQueueTickerSongCount(queueTickerSongCount);
            // Follows the same pattern as the idle overlay: set the value, attach the handler,
            // then sync the enabled state by hand.
            chkQueueTickerEnabled.CheckedChanged += new EventHandler(chkQueueTickerEnabled_CheckedChanged);
            UpdateQueueTickerControlState();
            chkRequestQrCodeEnabled.Checked = requestQrCodeEnabled;
            this.onlineApiBaseUrl = String.IsNullOrWhiteSpace(onlineApiBaseUrl) ? "https://www.vendor-portal.example" : onlineApiBaseUrl.Trim();
            btnOnlineLogin.Click += new EventHandler(btnOnlineLogin_Click);
            btnOnlineRegister.Click += new EventHandler(btnOnlineRegister_Click);
            btnOnlineSync.Click += new EventHandler(btnOnlineSync_Click);
            // Must run after the click handlers are attached. It sets onlineLoggedIn, which
            // btnOnlineLogin_Click reads to choose between login and logout.
            SetOnlineLoginState(onlineUserName, onlineHostName, onlineLoggedIn);
            btnActivateLicense.Click += new EventHandler(btnActivateLicense_Click);
            lnkLicenseDashboard.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkLicenseDashboard_LinkClicked);
            SetLicenseStatus(licenseActivated, licenseActivationCode, licenseRegisteredName);
            // The path is only displayed; the text box is read-only and the form never writes it
            // back.
            txtDatabasePath.Text = DatabaseLocation.GetDatabasePath();
            btnBackupDatabase.Click += new EventHandler(btnBackupDatabase_Click);
            btnRestoreDatabase.Click += new EventHandler(btnRestoreDatabase_Click);
        }

        /// <summary>
        /// The host calls this after a login or logout attempt finishes. When logged in, the status
        /// shows the host name, or the user name if the host name is blank. Register is enabled
        /// only while logged out and Sync only while logged in.
        /// </summary>
        public void SetOnlineLoginState(string userName, string hostName, bool loggedIn)
        {
            onlineLoggedIn = loggedIn;

            lblOnlineStatus.Text = loggedIn
                ? "Logged in as " + (String.IsNullOrWhiteSpace(hostName) ? userName : hostName)
                : "Not logged in";

            btnOnlineLogin.Text = loggedIn ? "Log out" : "Login";
            btnOnlineRegister.Enabled = !loggedIn;
            btnOnlineSync.Enabled = loggedIn;
        }

        /// <summary>
        /// Recomputes the enabled state from onlineLoggedIn rather than remembering what it was
        /// before. Calling it with busy set to false therefore restores the same button states
        /// SetOnlineLoginState would produce. A blank statusText leaves the current status text
        /// unchanged.
        /// </summary>
        public void SetOnlineBusy(bool busy, string statusText)
        {
            btnOnlineLogin.Enabled = !busy;
            btnOnlineRegister.Enabled = !busy && !onlineLoggedIn;
            btnOnlineSync.Enabled = !busy && onlineLoggedIn;
            onlineProgress.Visible = busy;

            if (!String.IsNullOrWhiteSpace(statusText))
            {
                lblOnlineStatus.Text = statusText;
            }
        }

        /// <summary>
        /// A null activation code shows as an empty string after the colon. A blank registered name
        /// falls back to a generic label, and a non-blank one is trimmed.
        /// </summary>
        public void SetLicenseStatus(bool activated, string activationCode, string registeredName)
        {
            lblLicenseStatus.Text = activated
                ? "Registered to: " + (String.IsNullOrWhiteSpace(registeredName) ? "Licensed User" : registeredName.Trim())
                : "Not activated. Computer code: " + (activationCode ?? String.Empty);
            btnActivateLicense.Text = activated ? "View / Update" : "Activate";
        }

        public void SetDatabaseStatus(string statusText)
        {
            lblDatabaseStatus.Text = String.IsNullOrWhiteSpace(statusText) ? String.Empty : statusText;
            // Refresh repaints the label at once instead of waiting for the message loop. This
            // lets the text appear even while the host keeps the UI thread busy with a backup or
            // restore.
            lblDatabaseStatus.Refresh();
        }

        /// <summary>
        /// Builds one entry per screen in Screen.AllScreens order, so entry positions match the
        /// indexes the host uses. If no screens are reported, a single placeholder entry is added.
        /// An out-of-range saved index selects the first entry: for example, index 2 with two
        /// monitors selects Monitor 1.
        /// </summary>
        private void PopulateMonitorList(int selectedMonitorIndex)
        {
            // Forces list-only selection so the text can never differ from an entry, which keeps
            // SelectedIndex meaningful.
            cboMainVideoMonitor.DropDownStyle = ComboBoxStyle.DropDownList;
            cboMainVideoMonitor.Items.Clear();

            Screen[] screens = Screen.AllScreens;

            for (int index = 0; index < screens.Length; index++)
            {
                cboMainVideoMonitor.Items.Add(
                    "Monitor " + (index + 1).ToString() + (screens[index].Primary ? " (Primary)" : String.Empty));
            }

            if (cboMainVideoMonitor.Items.Count == 0)
            {
                cboMainVideoMonitor.Items.Add("Monitor 1 (Primary)");
            }

            if (selectedMonitorIndex < 0 || selectedMonitorIndex >= cboMainVideoMonitor.Items.Count)
            {
                selectedMonitorIndex = 0;
            }

            cboMainVideoMonitor.SelectedIndex = selectedMonitorIndex;
        }

        /// <summary>
        /// Rounds milliseconds to tenths of a second and then clamps to the spinner's Minimum and
        /// Maximum. Assigning an out-of-range Value to a NumericUpDown throws, which the clamp
        /// prevents. Math.Round on a decimal rounds halves to even, so 1550 ms becomes 1.6 and 1540
        /// ms becomes 1.5.
        /// </summary>
        private void SetFadeOutDuration(int fadeOutDurationMs)
        {
            decimal seconds = Math.Round(fadeOutDurationMs / 1000M, 1);

            if (seconds < nudFadeOutSeconds.Minimum)
            {
                seconds = nudFadeOutSeconds.Minimum;
            }
            else if (seconds > nudFadeOutSeconds.Maximum)
            {
                seconds = nudFadeOutSeconds.Maximum;
            }

            nudFadeOutSeconds.Value = seconds;
        }

        /// <summary>
        /// Clamps to the spinner's range before assigning, again because NumericUpDown throws on
        /// out-of-range values. For example, 0 becomes 1 and 50 becomes 20, using the bounds set in
        /// InitializeComponent.
        /// </summary>
        private void SetQueueTickerSongCount(int songCount)
        {
            if (songCount < nudQueueTickerSongCount.Minimum)
            {
                songCount = (int)nudQueueTickerSongCount.Minimum;
            }
            else if (songCount > nudQueueTickerSongCount.Maximum)
            {
                songCount = (int)nudQueueTickerSongCount.Maximum;
            }

            nudQueueTickerSongCount.Value = songCount;
        }

        private void chkIdleOverlayEnabled_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIdleOverlayControlState();
        }

        private void btnBrowseIdleOverlayImage_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Select Idle Overlay Image";
                dialog.Filter = "Image Files (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All Files (*.*)|*.*";
                dialog.CheckFileExists = true;
                dialog.Multiselect = false;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The path box is read-only, so this dialog and the Clear button are the only
                    // ways the user can change the image path.
                    txtIdleOverlayImagePath.Text = dialog.FileName;
                }
            }
        }

        private void btnClearIdleOverlayImage_Click(object sender, EventArgs e)
        {
            txtIdleOverlayImagePath.Clear();
        }

        /// <summary>
        /// The text box, path box and both buttons are enabled only while the overlay checkbox is
        /// ticked. Their values are still returned by the properties when it is unticked.
        /// </summary>
        private void UpdateIdleOverlayControlState()
        {
            bool enabled = chkIdleOverlayEnabled.Checked;
            txtIdleOverlayText.Enabled = enabled;
            txtIdleOverlayImagePath.Enabled = enabled;
            btnBrowseIdleOverlayImage.Enabled = enabled;
            btnClearIdleOverlayImage.Enabled = enabled;
        }

        private void chkQueueTickerEnabled_CheckedChanged(object sender, EventArgs e)
        {
            UpdateQueueTickerControlState();
        }

        private void UpdateQueueTickerControlState()
        {
            nudQueueTickerSongCount.Enabled = chkQueueTickerEnabled.Checked;
        }

        private void btnOnlineLogin_Click(object sender, EventArgs e)
        {
            // The event is chosen from the stored login flag, not from the button's caption, so
            // SetOnlineLoginState must be kept current for this to raise the right event.
            EventHandler handler = onlineLoggedIn ? OnlineLogoutRequested : OnlineLoginRequested;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void btnOnlineRegister_Click(object sender, EventArgs e)
        {
            EventHandler handler = OnlineRegisterRequested;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void btnOnlineSync_Click(object sender, EventArgs e)
        {
            EventHandler handler = OnlineSyncRequested;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void btnActivateLicense_Click(object sender, EventArgs e)
        {
            EventHandler handler = LicenseActivationRequested;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The URL is handed to the shell so the system's default browser opens it. Any failure is
        /// caught and shown as a warning owned by this dialog instead of being propagated.
        /// </summary>
        private void lnkLicenseDashboard_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(LicenseDashboardUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this,
                    "Unable to open the license dashboard." + Environment.NewLine + Environment.NewLine + ex.Message,
                    "Software License",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        private void btnBackupDatabase_Click(object sender, EventArgs e)
        {
            EventHandler handler = DatabaseBackupRequested;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void btnRestoreDatabase_Click(object sender, EventArgs e)
        {
            EventHandler handler = DatabaseRestoreRequested;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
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
        /// Builds six tabs inside a two-row root layout: the tabs fill the first row and the
        /// OK/Cancel strip sits in a fixed-height second row. Layout is suspended on every
        /// container while controls are added and resumed at the end. The OK and Cancel buttons set
        /// DialogResult and are the form's AcceptButton and CancelButton, so Enter and Esc close
        /// the dialog without extra code. The button strip flows right to left, which places
        /// Cancel, added first, at the far right.
        /// </summary>
        private void InitializeComponent()
        {
            this.rootLayout = new TableLayoutPanel();
            this.tabSettings = new TabControl();
            this.tabGeneral = new TabPage();
            this.generalLayout = new TableLayoutPanel();
            this.chkAutoPlay = new CheckBox();
            this.chkPreviewVisible = new CheckBox();
            this.chkShowAllSingers = new CheckBox();
            this.fadeLayout = new TableLayoutPanel();
            this.lblFadeOutSeconds = new Label();
            this.nudFadeOutSeconds = new NumericUpDown();
            this.tabVideo = new TabPage();
            this.videoLayout = new TableLayoutPanel();
            this.monitorLayout = new TableLayoutPanel();
            this.lblMainVideoMonitor = new Label();
            this.cboMainVideoMonitor = new ComboBox();
            this.chkMainVideoFullScreen = new CheckBox();
            this.tabDisplay = new TabPage();
            this.displayLayout = new TableLayoutPanel();
            this.chkIdleOverlayEnabled = new CheckBox();
            this.idleTextLayout = new TableLayoutPanel();
            this.lblIdleOverlayText = new Label();
            this.txtIdleOverlayText = new TextBox();
            this.idleImageLayout = new TableLayoutPanel();
            this.lblIdleOverlayImage = new Label();
            this.txtIdleOverlayImagePath = new TextBox();
            this.btnBrowseIdleOverlayImage = new Button();
            this.btnClearIdleOverlayImage = new Button();
            this.chkQueueTickerEnabled = new CheckBox();
            this.queueTickerLayout = new TableLayoutPanel();
            this.lblQueueTickerSongCount = new Label();
            this.nudQueueTickerSongCount = new NumericUpDown();
            this.chkRequestQrCodeEnabled = new CheckBox();
            this.tabOnline = new TabPage();
            this.onlineLayout = new TableLayoutPanel();
            this.onlineButtonPanel = new FlowLayoutPanel();
            this.btnOnlineLogin = new Button();
            this.btnOnlineRegister = new Button();
            this.btnOnlineSync = new Button();
            this.lblOnlineStatus = new Label();
            this.onlineProgress = new ProgressBar();
            this.tabDatabase = new TabPage();
            this.databaseLayout = new TableLayoutPanel();
            this.lblDatabaseLocation = new Label();
            this.txtDatabasePath = new TextBox();
            this.databaseButtonPanel = new FlowLayoutPanel();
            this.btnBackupDatabase = new Button();
            this.btnRestoreDatabase = new Button();
            this.lblDatabaseStatus = new Label();
            this.tabLicense = new TabPage();
            this.licenseLayout = new TableLayoutPanel();
            this.lblLicenseTitle = new Label();
            this.lblLicenseStatus = new Label();
            this.btnActivateLicense = new Button();
            this.lnkLicenseDashboard = new LinkLabel();
            this.buttonPanel = new FlowLayoutPanel();
            this.btnCancel = new Button();
            this.btnOK = new Button();

            this.rootLayout.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.generalLayout.SuspendLayout();
            this.fadeLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFadeOutSeconds)).BeginInit();
            this.tabVideo.SuspendLayout();
            this.videoLayout.SuspendLayout();
            this.monitorLayout.SuspendLayout();
            this.tabDisplay.SuspendLayout();
            this.displayLayout.SuspendLayout();
            this.idleTextLayout.SuspendLayout();
            this.idleImageLayout.SuspendLayout();
            this.queueTickerLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudQueueTickerSongCount)).BeginInit();
            this.tabOnline.SuspendLayout();
            this.onlineLayout.SuspendLayout();
            this.onlineButtonPanel.SuspendLayout();
            this.tabDatabase.SuspendLayout();
            this.databaseLayout.SuspendLayout();
            this.databaseButtonPanel.SuspendLayout();
            this.tabLicense.SuspendLayout();
            this.licenseLayout.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();

            this.rootLayout.ColumnCount = 1;
            this.rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.rootLayout.Controls.Add(this.tabSettings, 0, 0);
            this.rootLayout.Controls.Add(this.buttonPanel, 0, 1);
            this.rootLayout.Dock = DockStyle.Fill;
            this.rootLayout.Location = new Point(0, 0);
            this.rootLayout.Margin = new Padding(0);
            this.rootLayout.Name = "rootLayout";
            this.rootLayout.Padding = new Padding(12);
            this.rootLayout.RowCount = 2;
            this.rootLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.rootLayout.Size = new Size(560, 440);
            this.rootLayout.TabIndex = 0;

            this.tabSettings.Controls.Add(this.tabGeneral);
            this.tabSettings.Controls.Add(this.tabVideo);
            this.tabSettings.Controls.Add(this.tabDisplay);
            this.tabSettings.Controls.Add(this.tabOnline);
            this.tabSettings.Controls.Add(this.tabDatabase);
            this.tabSettings.Controls.Add(this.tabLicense);
            this.tabSettings.Dock = DockStyle.Fill;
            this.tabSettings.Location = new Point(15, 15);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new Size(530, 368);
            this.tabSettings.TabIndex = 0;

            this.tabGeneral.Controls.Add(this.generalLayout);
            this.tabGeneral.Location = new Point(4, 24);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new Padding(12);
            this.tabGeneral.Size = new Size(522, 340);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;

            this.generalLayout.ColumnCount = 1;
            this.generalLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.generalLayout.Controls.Add(this.chkAutoPlay, 0, 0);
            this.generalLayout.Controls.Add(this.chkPreviewVisible, 0, 1);
            this.generalLayout.Controls.Add(this.chkShowAllSingers, 0, 2);
            this.generalLayout.Controls.Add(this.fadeLayout, 0, 3);
            this.generalLayout.Dock = DockStyle.Fill;
            this.generalLayout.Location = new Point(12, 12);
            this.generalLayout.Name = "generalLayout";
            this.generalLayout.RowCount = 5;
            this.generalLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.generalLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.generalLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.generalLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.generalLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.generalLayout.Size = new Size(498, 316);
            this.generalLayout.TabIndex = 0;

            this.chkAutoPlay.Dock = DockStyle.Fill;
            this.chkAutoPlay.Location = new Point(3, 3);
            this.chkAutoPlay.Name = "chkAutoPlay";
            this.chkAutoPlay.Size = new Size(492, 30);
            this.chkAutoPlay.TabIndex = 0;
            this.chkAutoPlay.Text = "Auto Play queue";
            this.chkAutoPlay.UseVisualStyleBackColor = true;

            this.chkPreviewVisible.Dock = DockStyle.Fill;
            this.chkPreviewVisible.Location = new Point(3, 39);
            this.chkPreviewVisible.Name = "chkPreviewVisible";
            this.chkPreviewVisible.Size = new Size(492, 30);
            this.chkPreviewVisible.TabIndex = 1;
            this.chkPreviewVisible.Text = "Show Preview window";
            this.chkPreviewVisible.UseVisualStyleBackColor = true;

            this.chkShowAllSingers.Dock = DockStyle.Fill;
            this.chkShowAllSingers.Location = new Point(3, 75);
            this.chkShowAllSingers.Name = "chkShowAllSingers";
            this.chkShowAllSingers.Size = new Size(492, 30);
            this.chkShowAllSingers.TabIndex = 2;
            this.chkShowAllSingers.Text = "Show all singers";
            this.chkShowAllSingers.UseVisualStyleBackColor = true;

            this.fadeLayout.ColumnCount = 2;
            this.fadeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.fadeLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 338F));
            this.fadeLayout.Controls.Add(this.lblFadeOutSeconds, 0, 0);
            this.fadeLayout.Controls.Add(this.nudFadeOutSeconds, 1, 0);
            this.fadeLayout.Dock = DockStyle.Fill;
            this.fadeLayout.Location = new Point(0, 108);
            this.fadeLayout.Margin = new Padding(0);
            this.fadeLayout.Name = "fadeLayout";
            this.fadeLayout.RowCount = 1;
            this.fadeLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.fadeLayout.Size = new Size(498, 42);
            this.fadeLayout.TabIndex = 3;

            this.lblFadeOutSeconds.Dock = DockStyle.Fill;
            this.lblFadeOutSeconds.Location = new Point(3, 0);
            this.lblFadeOutSeconds.Name = "lblFadeOutSeconds";
            this.lblFadeOutSeconds.Size = new Size(154, 42);
            this.lblFadeOutSeconds.TabIndex = 0;
            this.lblFadeOutSeconds.Text = "Fade out seconds";
            this.lblFadeOutSeconds.TextAlign = ContentAlignment.MiddleLeft;

            this.nudFadeOutSeconds.DecimalPlaces = 1;
            this.nudFadeOutSeconds.Dock = DockStyle.Fill;
            this.nudFadeOutSeconds.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudFadeOutSeconds.Location = new Point(163, 9);
            this.nudFadeOutSeconds.Margin = new Padding(3, 9, 3, 3);
            this.nudFadeOutSeconds.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudFadeOutSeconds.Name = "nudFadeOutSeconds";
            this.nudFadeOutSeconds.Size = new Size(332, 23);
            this.nudFadeOutSeconds.TabIndex = 1;
            this.nudFadeOutSeconds.Value = new decimal(new int[] { 15, 0, 0, 65536 });

            this.tabVideo.Controls.Add(this.videoLayout);
            this.tabVideo.Location = new Point(4, 24);
            this.tabVideo.Name = "tabVideo";
            this.tabVideo.Padding = new Padding(12);
            this.tabVideo.Size = new Size(522, 340);
            this.tabVideo.TabIndex = 1;
            this.tabVideo.Text = "Video";
            this.tabVideo.UseVisualStyleBackColor = true;

            this.videoLayout.ColumnCount = 1;
            this.videoLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.videoLayout.Controls.Add(this.monitorLayout, 0, 0);
            this.videoLayout.Controls.Add(this.chkMainVideoFullScreen, 0, 1);
            this.videoLayout.Dock = DockStyle.Fill;
            this.videoLayout.Location = new Point(12, 12);
            this.videoLayout.Name = "videoLayout";
            this.videoLayout.RowCount = 3;
            this.videoLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.videoLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.videoLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.videoLayout.Size = new Size(498, 316);
            this.videoLayout.TabIndex = 0;

            this.monitorLayout.ColumnCount = 2;
            this.monitorLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.monitorLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.monitorLayout.Controls.Add(this.lblMainVideoMonitor, 0, 0);
            this.monitorLayout.Controls.Add(this.cboMainVideoMonitor, 1, 0);
            this.monitorLayout.Dock = DockStyle.Fill;
            this.monitorLayout.Location = new Point(0, 0);
            this.monitorLayout.Margin = new Padding(0);
            this.monitorLayout.Name = "monitorLayout";
            this.monitorLayout.RowCount = 1;
            this.monitorLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.monitorLayout.Size = new Size(498, 42);
            this.monitorLayout.TabIndex = 0;

            this.lblMainVideoMonitor.Dock = DockStyle.Fill;
            this.lblMainVideoMonitor.Location = new Point(3, 0);
            this.lblMainVideoMonitor.Name = "lblMainVideoMonitor";
            this.lblMainVideoMonitor.Size = new Size(154, 42);
            this.lblMainVideoMonitor.TabIndex = 0;
            this.lblMainVideoMonitor.Text = "Main video monitor";
            this.lblMainVideoMonitor.TextAlign = ContentAlignment.MiddleLeft;

            this.cboMainVideoMonitor.Dock = DockStyle.Fill;
            this.cboMainVideoMonitor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMainVideoMonitor.FlatStyle = FlatStyle.System;
            this.cboMainVideoMonitor.FormattingEnabled = true;
            this.cboMainVideoMonitor.Location = new Point(163, 9);
            this.cboMainVideoMonitor.Margin = new Padding(3, 9, 3, 3);
            this.cboMainVideoMonitor.Name = "cboMainVideoMonitor";
            this.cboMainVideoMonitor.Size = new Size(332, 23);
            this.cboMainVideoMonitor.TabIndex = 1;

            this.chkMainVideoFullScreen.Dock = DockStyle.Fill;
            this.chkMainVideoFullScreen.Location = new Point(3, 45);
            this.chkMainVideoFullScreen.Name = "chkMainVideoFullScreen";
            this.chkMainVideoFullScreen.Size = new Size(492, 30);
            this.chkMainVideoFullScreen.TabIndex = 1;
            this.chkMainVideoFullScreen.Text = "Start main video full screen";
            this.chkMainVideoFullScreen.UseVisualStyleBackColor = true;

            this.tabDisplay.Controls.Add(this.displayLayout);
            this.tabDisplay.Location = new Point(4, 24);
            this.tabDisplay.Name = "tabDisplay";
            this.tabDisplay.Padding = new Padding(12);
            this.tabDisplay.Size = new Size(522, 340);
            this.tabDisplay.TabIndex = 2;
            this.tabDisplay.Text = "Display";
            this.tabDisplay.UseVisualStyleBackColor = true;

            this.displayLayout.ColumnCount = 1;
            this.displayLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.displayLayout.Controls.Add(this.chkIdleOverlayEnabled, 0, 0);
            this.displayLayout.Controls.Add(this.idleTextLayout, 0, 1);
            this.displayLayout.Controls.Add(this.idleImageLayout, 0, 2);
            this.displayLayout.Controls.Add(this.chkQueueTickerEnabled, 0, 3);
            this.displayLayout.Controls.Add(this.queueTickerLayout, 0, 4);
            this.displayLayout.Controls.Add(this.chkRequestQrCodeEnabled, 0, 5);
            this.displayLayout.Dock = DockStyle.Fill;
            this.displayLayout.Location = new Point(12, 12);
            this.displayLayout.Name = "displayLayout";
            this.displayLayout.RowCount = 7;
            this.displayLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.displayLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.displayLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.displayLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.displayLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.displayLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.displayLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.displayLayout.Size = new Size(498, 316);
            this.displayLayout.TabIndex = 0;

            this.chkIdleOverlayEnabled.Dock = DockStyle.Fill;
            this.chkIdleOverlayEnabled.Location = new Point(3, 3);
            this.chkIdleOverlayEnabled.Name = "chkIdleOverlayEnabled";
            this.chkIdleOverlayEnabled.Size = new Size(492, 30);
            this.chkIdleOverlayEnabled.TabIndex = 0;
            this.chkIdleOverlayEnabled.Text = "Show idle animation overlay on main video";
            this.chkIdleOverlayEnabled.UseVisualStyleBackColor = true;

            this.idleTextLayout.ColumnCount = 2;
            this.idleTextLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.idleTextLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.idleTextLayout.Controls.Add(this.lblIdleOverlayText, 0, 0);
            this.idleTextLayout.Controls.Add(this.txtIdleOverlayText, 1, 0);
            this.idleTextLayout.Dock = DockStyle.Fill;
            this.idleTextLayout.Location = new Point(0, 36);
            this.idleTextLayout.Margin = new Padding(0);
            this.idleTextLayout.Name = "idleTextLayout";
            this.idleTextLayout.RowCount = 1;
            this.idleTextLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.idleTextLayout.Size = new Size(498, 42);
            this.idleTextLayout.TabIndex = 1;

            this.lblIdleOverlayText.Dock = DockStyle.Fill;
            this.lblIdleOverlayText.Location = new Point(3, 0);
            this.lblIdleOverlayText.Name = "lblIdleOverlayText";
            this.lblIdleOverlayText.Size = new Size(154, 42);
            this.lblIdleOverlayText.TabIndex = 0;
            this.lblIdleOverlayText.Text = "Idle overlay text";
            this.lblIdleOverlayText.TextAlign = ContentAlignment.MiddleLeft;

            this.txtIdleOverlayText.Dock = DockStyle.Fill;
            this.txtIdleOverlayText.Location = new Point(163, 9);
            this.txtIdleOverlayText.Margin = new Padding(3, 9, 3, 3);
            this.txtIdleOverlayText.Name = "txtIdleOverlayText";
            this.txtIdleOverlayText.Size = new Size(332, 23);
            this.txtIdleOverlayText.TabIndex = 1;

            this.idleImageLayout.ColumnCount = 4;
            this.idleImageLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.idleImageLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.idleImageLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 84F));
            this.idleImageLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 64F));
            this.idleImageLayout.Controls.Add(this.lblIdleOverlayImage, 0, 0);
            this.idleImageLayout.Controls.Add(this.txtIdleOverlayImagePath, 1, 0);
            this.idleImageLayout.Controls.Add(this.btnBrowseIdleOverlayImage, 2, 0);
            this.idleImageLayout.Controls.Add(this.btnClearIdleOverlayImage, 3, 0);
            this.idleImageLayout.Dock = DockStyle.Fill;
            this.idleImageLayout.Location = new Point(0, 78);
            this.idleImageLayout.Margin = new Padding(0);
            this.idleImageLayout.Name = "idleImageLayout";
            this.idleImageLayout.RowCount = 1;
            this.idleImageLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.idleImageLayout.Size = new Size(498, 42);
            this.idleImageLayout.TabIndex = 2;

            this.lblIdleOverlayImage.Dock = DockStyle.Fill;
            this.lblIdleOverlayImage.Location = new Point(3, 0);
            this.lblIdleOverlayImage.Name = "lblIdleOverlayImage";
            this.lblIdleOverlayImage.Size = new Size(154, 42);
            this.lblIdleOverlayImage.TabIndex = 0;
            this.lblIdleOverlayImage.Text = "Image or logo";
            this.lblIdleOverlayImage.TextAlign = ContentAlignment.MiddleLeft;

            this.txtIdleOverlayImagePath.Dock = DockStyle.Fill;
            this.txtIdleOverlayImagePath.Location = new Point(163, 9);
            this.txtIdleOverlayImagePath.Margin = new Padding(3, 9, 3, 3);
            this.txtIdleOverlayImagePath.Name = "txtIdleOverlayImagePath";
            this.txtIdleOverlayImagePath.ReadOnly = true;
            this.txtIdleOverlayImagePath.Size = new Size(184, 23);
            this.txtIdleOverlayImagePath.TabIndex = 1;

            this.btnBrowseIdleOverlayImage.Dock = DockStyle.Fill;
            this.btnBrowseIdleOverlayImage.FlatStyle = FlatStyle.System;
            this.btnBrowseIdleOverlayImage.Location = new Point(353, 7);
            this.btnBrowseIdleOverlayImage.Margin = new Padding(3, 7, 3, 5);
            this.btnBrowseIdleOverlayImage.Name = "btnBrowseIdleOverlayImage";
            this.btnBrowseIdleOverlayImage.Size = new Size(78, 30);
            this.btnBrowseIdleOverlayImage.TabIndex = 2;
            this.btnBrowseIdleOverlayImage.Text = "Browse";

            this.btnClearIdleOverlayImage.Dock = DockStyle.Fill;
            this.btnClearIdleOverlayImage.FlatStyle = FlatStyle.System;
            this.btnClearIdleOverlayImage.Location = new Point(437, 7);
            this.btnClearIdleOverlayImage.Margin = new Padding(3, 7, 0, 5);
            this.btnClearIdleOverlayImage.Name = "btnClearIdleOverlayImage";
            this.btnClearIdleOverlayImage.Size = new Size(61, 30);
            this.btnClearIdleOverlayImage.TabIndex = 3;
            this.btnClearIdleOverlayImage.Text = "Clear";

            this.chkQueueTickerEnabled.Dock = DockStyle.Fill;
            this.chkQueueTickerEnabled.Location = new Point(3, 123);
            this.chkQueueTickerEnabled.Name = "chkQueueTickerEnabled";
            this.chkQueueTickerEnabled.Size = new Size(492, 30);
            this.chkQueueTickerEnabled.TabIndex = 3;
            this.chkQueueTickerEnabled.Text = "Show queue ticker on video windows";
            this.chkQueueTickerEnabled.UseVisualStyleBackColor = true;

            this.queueTickerLayout.ColumnCount = 2;
            this.queueTickerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.queueTickerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 338F));
            this.queueTickerLayout.Controls.Add(this.lblQueueTickerSongCount, 0, 0);
            this.queueTickerLayout.Controls.Add(this.nudQueueTickerSongCount, 1, 0);
            this.queueTickerLayout.Dock = DockStyle.Fill;
            this.queueTickerLayout.Location = new Point(0, 156);
            this.queueTickerLayout.Margin = new Padding(0);
            this.queueTickerLayout.Name = "queueTickerLayout";
            this.queueTickerLayout.RowCount = 1;
            this.queueTickerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.queueTickerLayout.Size = new Size(498, 42);
            this.queueTickerLayout.TabIndex = 4;

            this.lblQueueTickerSongCount.Dock = DockStyle.Fill;
            this.lblQueueTickerSongCount.Location = new Point(3, 0);
            this.lblQueueTickerSongCount.Name = "lblQueueTickerSongCount";
            this.lblQueueTickerSongCount.Size = new Size(154, 42);
            this.lblQueueTickerSongCount.TabIndex = 0;
            this.lblQueueTickerSongCount.Text = "Queued songs shown";
            this.lblQueueTickerSongCount.TextAlign = ContentAlignment.MiddleLeft;

            this.nudQueueTickerSongCount.Dock = DockStyle.Fill;
            this.nudQueueTickerSongCount.Location = new Point(163, 9);
            this.nudQueueTickerSongCount.Margin = new Padding(3, 9, 3, 3);
            this.nudQueueTickerSongCount.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudQueueTickerSongCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudQueueTickerSongCount.Name = "nudQueueTickerSongCount";
            this.nudQueueTickerSongCount.Size = new Size(332, 23);
            this.nudQueueTickerSongCount.TabIndex = 1;
            this.nudQueueTickerSongCount.Value = new decimal(new int[] { 5, 0, 0, 0 });

            this.chkRequestQrCodeEnabled.Dock = DockStyle.Fill;
            this.chkRequestQrCodeEnabled.Location = new Point(3, 201);
            this.chkRequestQrCodeEnabled.Name = "chkRequestQrCodeEnabled";
            this.chkRequestQrCodeEnabled.Size = new Size(492, 30);
            this.chkRequestQrCodeEnabled.TabIndex = 5;
            this.chkRequestQrCodeEnabled.Text = "Show online request QR code on main video";
            this.chkRequestQrCodeEnabled.UseVisualStyleBackColor = true;

            this.tabOnline.Controls.Add(this.onlineLayout);
            this.tabOnline.Location = new Point(4, 24);
            this.tabOnline.Name = "tabOnline";
            this.tabOnline.Padding = new Padding(12);
            this.tabOnline.Size = new Size(522, 340);
            this.tabOnline.TabIndex = 3;
            this.tabOnline.Text = "Online";
            this.tabOnline.UseVisualStyleBackColor = true;

            this.onlineLayout.ColumnCount = 1;
            this.onlineLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.onlineLayout.Controls.Add(this.onlineButtonPanel, 0, 0);
            this.onlineLayout.Controls.Add(this.lblOnlineStatus, 0, 1);
            this.onlineLayout.Controls.Add(this.onlineProgress, 0, 2);
            this.onlineLayout.Dock = DockStyle.Fill;
            this.onlineLayout.Location = new Point(12, 12);
            this.onlineLayout.Name = "onlineLayout";
            this.onlineLayout.RowCount = 4;
            this.onlineLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            this.onlineLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            this.onlineLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.onlineLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.onlineLayout.Size = new Size(498, 316);
            this.onlineLayout.TabIndex = 0;

            this.onlineButtonPanel.Controls.Add(this.btnOnlineLogin);
            this.onlineButtonPanel.Controls.Add(this.btnOnlineRegister);
            this.onlineButtonPanel.Controls.Add(this.btnOnlineSync);
            this.onlineButtonPanel.Dock = DockStyle.Fill;
            this.onlineButtonPanel.Location = new Point(0, 0);
            this.onlineButtonPanel.Margin = new Padding(0);
            this.onlineButtonPanel.Name = "onlineButtonPanel";
            this.onlineButtonPanel.Padding = new Padding(0, 6, 0, 0);
            this.onlineButtonPanel.Size = new Size(498, 44);
            this.onlineButtonPanel.TabIndex = 0;
            this.onlineButtonPanel.WrapContents = false;

            this.btnOnlineLogin.FlatStyle = FlatStyle.System;
            this.btnOnlineLogin.Location = new Point(3, 9);
            this.btnOnlineLogin.Name = "btnOnlineLogin";
            this.btnOnlineLogin.Size = new Size(92, 28);
            this.btnOnlineLogin.TabIndex = 0;
            this.btnOnlineLogin.Text = "Login";

            this.btnOnlineRegister.FlatStyle = FlatStyle.System;
            this.btnOnlineRegister.Location = new Point(101, 9);
            this.btnOnlineRegister.Name = "btnOnlineRegister";
            this.btnOnlineRegister.Size = new Size(92, 28);
            this.btnOnlineRegister.TabIndex = 1;
            this.btnOnlineRegister.Text = "Register";

            this.btnOnlineSync.FlatStyle = FlatStyle.System;
            this.btnOnlineSync.Location = new Point(199, 9);
            this.btnOnlineSync.Name = "btnOnlineSync";
            this.btnOnlineSync.Size = new Size(124, 28);
            this.btnOnlineSync.TabIndex = 2;
            this.btnOnlineSync.Text = "Sync Song List";

            this.lblOnlineStatus.Dock = DockStyle.Fill;
            this.lblOnlineStatus.Location = new Point(3, 44);
            this.lblOnlineStatus.Name = "lblOnlineStatus";
            this.lblOnlineStatus.Size = new Size(492, 34);
            this.lblOnlineStatus.TabIndex = 1;
            this.lblOnlineStatus.Text = "Not logged in";
            this.lblOnlineStatus.TextAlign = ContentAlignment.MiddleLeft;

            this.onlineProgress.Dock = DockStyle.Fill;
            this.onlineProgress.Location = new Point(3, 81);
            this.onlineProgress.MarqueeAnimationSpeed = 25;
            this.onlineProgress.Name = "onlineProgress";
            this.onlineProgress.Size = new Size(492, 14);
            this.onlineProgress.Style = ProgressBarStyle.Marquee;
            this.onlineProgress.TabIndex = 2;
            this.onlineProgress.Visible = false;

            this.tabDatabase.Controls.Add(this.databaseLayout);
            this.tabDatabase.Location = new Point(4, 24);
            this.tabDatabase.Name = "tabDatabase";
            this.tabDatabase.Padding = new Padding(12);
            this.tabDatabase.Size = new Size(522, 340);
            this.tabDatabase.TabIndex = 4;
            this.tabDatabase.Text = "Database";
            this.tabDatabase.UseVisualStyleBackColor = true;

            this.databaseLayout.ColumnCount = 1;
            this.databaseLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.databaseLayout.Controls.Add(this.lblDatabaseLocation, 0, 0);
            this.databaseLayout.Controls.Add(this.txtDatabasePath, 0, 1);
            this.databaseLayout.Controls.Add(this.databaseButtonPanel, 0, 2);
            this.databaseLayout.Controls.Add(this.lblDatabaseStatus, 0, 3);
            this.databaseLayout.Dock = DockStyle.Fill;
            this.databaseLayout.Location = new Point(12, 12);
            this.databaseLayout.Name = "databaseLayout";
            this.databaseLayout.RowCount = 5;
            this.databaseLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.databaseLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.databaseLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 46F));
            this.databaseLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.databaseLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.databaseLayout.Size = new Size(498, 316);
            this.databaseLayout.TabIndex = 0;

            this.lblDatabaseLocation.Dock = DockStyle.Fill;
            this.lblDatabaseLocation.Location = new Point(3, 0);
            this.lblDatabaseLocation.Name = "lblDatabaseLocation";
            this.lblDatabaseLocation.Size = new Size(492, 28);
            this.lblDatabaseLocation.TabIndex = 0;
            this.lblDatabaseLocation.Text = "Current database";
            this.lblDatabaseLocation.TextAlign = ContentAlignment.MiddleLeft;

            this.txtDatabasePath.Dock = DockStyle.Fill;
            this.txtDatabasePath.Location = new Point(3, 34);
            this.txtDatabasePath.Margin = new Padding(3, 6, 3, 3);
            this.txtDatabasePath.Name = "txtDatabasePath";
            this.txtDatabasePath.ReadOnly = true;
            this.txtDatabasePath.Size = new Size(492, 23);
            this.txtDatabasePath.TabIndex = 1;

            this.databaseButtonPanel.Controls.Add(this.btnBackupDatabase);
            this.databaseButtonPanel.Controls.Add(this.btnRestoreDatabase);
            this.databaseButtonPanel.Dock = DockStyle.Fill;
            this.databaseButtonPanel.Location = new Point(0, 66);
            this.databaseButtonPanel.Margin = new Padding(0);
            this.databaseButtonPanel.Name = "databaseButtonPanel";
            this.databaseButtonPanel.Padding = new Padding(0, 7, 0, 0);
            this.databaseButtonPanel.Size = new Size(498, 46);
            this.databaseButtonPanel.TabIndex = 2;
            this.databaseButtonPanel.WrapContents = false;

            this.btnBackupDatabase.FlatStyle = FlatStyle.System;
            this.btnBackupDatabase.Location = new Point(3, 10);
            this.btnBackupDatabase.Name = "btnBackupDatabase";
            this.btnBackupDatabase.Size = new Size(120, 28);
            this.btnBackupDatabase.TabIndex = 0;
            this.btnBackupDatabase.Text = "Backup Database";

            this.btnRestoreDatabase.FlatStyle = FlatStyle.System;
            this.btnRestoreDatabase.Location = new Point(129, 10);
            this.btnRestoreDatabase.Name = "btnRestoreDatabase";
            this.btnRestoreDatabase.Size = new Size(120, 28);
            this.btnRestoreDatabase.TabIndex = 1;
            this.btnRestoreDatabase.Text = "Restore Database";

            this.lblDatabaseStatus.AutoEllipsis = true;
            this.lblDatabaseStatus.Dock = DockStyle.Fill;
            this.lblDatabaseStatus.Location = new Point(3, 112);
            this.lblDatabaseStatus.Name = "lblDatabaseStatus";
            this.lblDatabaseStatus.Size = new Size(492, 50);
            this.lblDatabaseStatus.TabIndex = 3;
            this.lblDatabaseStatus.Text = "Database backups include songs, singers, queue, history, settings, and license data.";
            this.lblDatabaseStatus.TextAlign = ContentAlignment.MiddleLeft;

            this.tabLicense.Controls.Add(this.licenseLayout);
            this.tabLicense.Location = new Point(4, 24);
            this.tabLicense.Name = "tabLicense";
            this.tabLicense.Padding = new Padding(12);
            this.tabLicense.Size = new Size(522, 340);
            this.tabLicense.TabIndex = 5;
            this.tabLicense.Text = "License";
            this.tabLicense.UseVisualStyleBackColor = true;

            this.licenseLayout.ColumnCount = 3;
            this.licenseLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            this.licenseLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.licenseLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 118F));
            this.licenseLayout.Controls.Add(this.lblLicenseTitle, 0, 0);
            this.licenseLayout.Controls.Add(this.lblLicenseStatus, 1, 0);
            this.licenseLayout.Controls.Add(this.btnActivateLicense, 2, 0);
            this.licenseLayout.Controls.Add(this.lnkLicenseDashboard, 1, 1);
            this.licenseLayout.Dock = DockStyle.Top;
            this.licenseLayout.Location = new Point(12, 12);
            this.licenseLayout.Name = "licenseLayout";
            this.licenseLayout.RowCount = 2;
            this.licenseLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 54F));
            this.licenseLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.licenseLayout.Size = new Size(498, 96);
            this.licenseLayout.TabIndex = 0;

            this.lblLicenseTitle.Dock = DockStyle.Fill;
            this.lblLicenseTitle.Location = new Point(3, 0);
            this.lblLicenseTitle.Name = "lblLicenseTitle";
            this.lblLicenseTitle.Size = new Size(124, 54);
            this.lblLicenseTitle.TabIndex = 0;
            this.lblLicenseTitle.Text = "Software license";
            this.lblLicenseTitle.TextAlign = ContentAlignment.MiddleLeft;

            this.lblLicenseStatus.AutoEllipsis = true;
            this.lblLicenseStatus.Dock = DockStyle.Fill;
            this.lblLicenseStatus.Location = new Point(133, 0);
            this.lblLicenseStatus.Name = "lblLicenseStatus";
            this.lblLicenseStatus.Size = new Size(244, 54);
            this.lblLicenseStatus.TabIndex = 1;
            this.lblLicenseStatus.Text = "Not activated.";
            this.lblLicenseStatus.TextAlign = ContentAlignment.MiddleLeft;

            this.btnActivateLicense.Dock = DockStyle.Fill;
            this.btnActivateLicense.FlatStyle = FlatStyle.System;
            this.btnActivateLicense.Location = new Point(383, 12);
            this.btnActivateLicense.Margin = new Padding(3, 12, 0, 12);
            this.btnActivateLicense.Name = "btnActivateLicense";
            this.btnActivateLicense.Size = new Size(115, 30);
            this.btnActivateLicense.TabIndex = 2;
            this.btnActivateLicense.Text = "Activate";

            this.lnkLicenseDashboard.AutoEllipsis = true;
            this.licenseLayout.SetColumnSpan(this.lnkLicenseDashboard, 2);
            this.lnkLicenseDashboard.Dock = DockStyle.Fill;
            this.lnkLicenseDashboard.LinkArea = new LinkArea(0, 31);
            this.lnkLicenseDashboard.Location = new Point(133, 54);
            this.lnkLicenseDashboard.Name = "lnkLicenseDashboard";
            this.lnkLicenseDashboard.Size = new Size(362, 42);
            this.lnkLicenseDashboard.TabIndex = 3;
            this.lnkLicenseDashboard.TabStop = true;
            this.lnkLicenseDashboard.Text = "Register && Buy License";
            this.lnkLicenseDashboard.TextAlign = ContentAlignment.MiddleLeft;
            this.lnkLicenseDashboard.UseCompatibleTextRendering = true;

            this.buttonPanel.Controls.Add(this.btnCancel);
            this.buttonPanel.Controls.Add(this.btnOK);
            this.buttonPanel.Dock = DockStyle.Fill;
            this.buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            this.buttonPanel.Location = new Point(12, 386);
            this.buttonPanel.Margin = new Padding(0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(536, 42);
            this.buttonPanel.TabIndex = 1;
            this.buttonPanel.WrapContents = false;

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.System;
            this.btnCancel.Location = new Point(454, 7);
            this.btnCancel.Margin = new Padding(8, 7, 0, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(82, 28);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";

            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.FlatStyle = FlatStyle.System;
            this.btnOK.Location = new Point(364, 7);
            this.btnOK.Margin = new Padding(8, 7, 0, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(82, 28);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";

            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(560, 440);
            this.Controls.Add(this.rootLayout);
            this.Font = new Font("Segoe UI", 9F);
            this.ForeColor = SystemColors.ControlText;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.rootLayout.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.generalLayout.ResumeLayout(false);
            this.fadeLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFadeOutSeconds)).EndInit();
            this.tabVideo.ResumeLayout(false);
            this.videoLayout.ResumeLayout(false);
            this.monitorLayout.ResumeLayout(false);
            this.tabDisplay.ResumeLayout(false);
            this.displayLayout.ResumeLayout(false);
            this.idleTextLayout.ResumeLayout(false);
            this.idleTextLayout.PerformLayout();
            this.idleImageLayout.ResumeLayout(false);
            this.idleImageLayout.PerformLayout();
            this.queueTickerLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudQueueTickerSongCount)).EndInit();
            this.tabOnline.ResumeLayout(false);
            this.onlineLayout.ResumeLayout(false);
            this.onlineButtonPanel.ResumeLayout(false);
            this.tabDatabase.ResumeLayout(false);
            this.databaseLayout.ResumeLayout(false);
            this.databaseLayout.PerformLayout();
            this.databaseButtonPanel.ResumeLayout(false);
            this.tabLicense.ResumeLayout(false);
            this.licenseLayout.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
