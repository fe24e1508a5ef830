/*
 * Styles and wires up the main window. The library, singer and queue grids, buttons and labels are
 * styled from a palette the caller passes in, and the menu, toolbar, timer and form lifecycle
 * events are handled here. Startup runs in two stages: Load initializes BASS audio and centers the
 * window, then Shown defers the database check, settings, display windows and library load until
 * the form has appeared, behind a loading window. Online requests share state between a polling
 * timer, an asynchronous badge refresh and a single requests window, and polling and the badge are
 * suppressed while that window is open. Closing saves settings, window positions and the queue
 * before the display windows are closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Applies the palette to the library and singer split views, gives the three grids the
        /// shared StyleGrid look, and sets the splitter positions from the current widths. The
        /// colors are parameters rather than stored fields, so calling this again with another
        /// palette restyles the same controls.
        /// </summary>
        private void ApplyGridLayout(
            Color gridBack,
            Color panelBack,
            Color panelBackAlt,
            Color fieldBack,
            Color borderColor,
            Color textColor,
            Color mutedText,
            Color accent)
        {
            // The container's own back color is what shows in the 6-pixel splitter gap, so
            // borderColor draws the divider while each panel keeps panelBack.
            splitContainerSongs.BackColor = borderColor;
            splitContainerSongs.Panel1.BackColor = panelBack;
            splitContainerSongs.Panel2.BackColor = panelBack;
            splitContainerSongs.SplitterWidth = 6;
            splitContainerLibrary.BackColor = borderColor;
            splitContainerLibrary.Panel1.BackColor = panelBack;
            splitContainerLibrary.Panel2.BackColor = panelBack;
            splitContainerLibrary.SplitterWidth = 6;

            librarySearchPanel.BackColor = panelBack;
            singersHeader.BackColor = panelBack;
            StyleTextBox(SearchBox, fieldBack, borderColor, textColor);
            SearchBox.Dock = DockStyle.Fill;
            SearchBox.Font = new Font("Segoe UI", 10F);
            SearchBox.Margin = new Padding(8, 9, 8, 9);
            StyleButton(SearchButton, accent, Color.White, accent);
            SearchButton.Dock = DockStyle.Fill;
            SearchButton.Margin = new Padding(0, 8, 8, 8);
            // Appearance.Button draws the check box as a toggle button, and with FlatStyle.Flat
            // its checked state is painted in the accent color.
            chkShowAllSingers.Appearance = Appearance.Button;
            chkShowAllSingers.AutoSize = false;
            chkShowAllSingers.Dock = DockStyle.Fill;
            chkShowAllSingers.FlatAppearance.BorderColor = borderColor;
            chkShowAllSingers.FlatAppearance.CheckedBackColor = accent;
            chkShowAllSingers.FlatAppearance.MouseDownBackColor = ControlPaint.Dark(accent, 0.12F);
            chkShowAllSingers.FlatAppearance.MouseOverBackColor = ControlPaint.Light(accent, 0.12F);
            chkShowAllSingers.FlatStyle = FlatStyle.Flat;
            chkShowAllSingers.Font = new Font("Segoe UI Semibold", 8.5F, FontStyle.Bold);
            // The text color comes from the toggle's state at the time of styling: white on the
            // accent when checked, textColor otherwise.
            chkShowAllSingers.ForeColor = chkShowAllSingers.Checked ? Color.White : textColor;
            chkShowAllSingers.Margin = new Padding(0, 5, 6, 5);
            chkShowAllSingers.TextAlign = ContentAlignment.MiddleCenter;
            UpdateSingerViewToggleText();

            // The singer list is read-only, allows a single whole-row selection and scrolls
            // vertically only.
            dgvSingers.AllowUserToAddRows = false;
            dgvSingers.AllowUserToDeleteRows = false;
            dgvSingers.MultiSelect = false;
            dgvSingers.Name = "dgvSingers";
            dgvSingers.ReadOnly = true;
            dgvSingers.RowHeadersVisible = false;
            dgvSingers.ScrollBars = ScrollBars.Vertical;
            dgvSingers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvSingers.ShowCellToolTips = false;

            mSongLibraryLabel.BackColor = panelBack;
            mSongLibraryLabel.Dock = DockStyle.Top;
            mSongLibraryLabel.Font = new Font("Segoe UI Semibold", 9.5F, FontStyle.Bold);
            mSongLibraryLabel.ForeColor = textColor;
            mSongLibraryLabel.Height = 30;
            mSongLibraryLabel.Padding = new Padding(8, 0, 0, 0);
            mSongLibraryLabel.TextAlign = ContentAlignment.MiddleLeft;
            UpdateSongLibraryTitle();
            lblSongQueue.BackColor = panelBack;
            lblSongQueue.Font = new Font("Segoe UI Semibold", 9.5F, FontStyle.Bold);
            lblSongQueue.ForeColor = textColor;
            lblSongQueue.Height = 30;
            lblSongQueue.Padding = new Padding(8, 0, 0, 0);
            lblSongQueue.TextAlign = ContentAlignment.MiddleLeft;

            // The same styling is applied to all three grids; the per-column settings below then
            // adjust the library and queue columns.
            StyleGrid(dgvSongLibrary, gridBack, panelBackAlt, borderColor, textColor, mutedText, accent);
            StyleGrid(dgvSongQueue, gridBack, panelBackAlt, borderColor, textColor, mutedText, accent);
            StyleGrid(dgvSingers, gridBack, panelBackAlt, borderColor, textColor, mutedText, accent);

            // Hidden columns keep their cell values. In the library grid only Song is given a fill
            // weight here.
            id.Visible = false;
            location.Visible = false;
            song.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            song.HeaderText = "Song";
            song.FillWeight = 100F;
            queueLocation.Visible = false;
            queueSinger.HeaderText = "Singer";
            queueSinger.Name = "queueSinger";
            queueSinger.ReadOnly = true;
            // Song and Singer share the queue grid's width by fill weight, 70 to 30. In a
            // 500-pixel grid, Song gets about 350 pixels and Singer about 150.
            queueSong.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            queueSong.HeaderText = "Song";
            queueSong.FillWeight = 70F;
            queueSinger.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            queueSinger.FillWeight = 30F;

            // This is skipped while the container has no width. Otherwise the library side gets
            // 62% of the width but never less than 420 pixels: a 1000-pixel container gives 620,
            // and a 600-pixel one gives 420 instead of 372.
            if (splitContainerSongs.Width > 0)
            {
                splitContainerSongs.SplitterDistance = Math.Max(420, (int)(splitContainerSongs.Width * 0.62));
            }

            if (splitContainerLibrary.Width > 0)
            {
                // The singer side gets 28% of the width, held between 160 and 220 pixels. A
                // 500-pixel container gives 160 (raised from 140), 700 gives 196, and 1000 gives
                // 220 (capped from 280).
                splitContainerLibrary.SplitterDistance = Math.Min(220, Math.Max(160, (int)(splitContainerLibrary.Width * 0.28)));
            }
        }

        /// <summary>
        /// Styles the four queue buttons, which fill their cells in queueButtonLayout. Start/Skip
        /// uses the main accent, the move buttons use accentAlt, and Remove uses the warning color.
        /// Every button except Remove has a 6-pixel right margin, which spaces them without leaving
        /// a gap after the last one.
        /// </summary>
        private void ApplyQueueButtonLayout(Color panelBack, Color accent, Color accentAlt, Color warning, Color textColor)
        {
            PanelQueueButtons.BackColor = panelBack;
            PanelQueueButtons.Height = 46;
            PanelQueueButtons.Padding = new Padding(8, 7, 8, 8);
            queueButtonLayout.BackColor = panelBack;

            StyleButton(btnQueueStartSkip, accent, Color.White, accent);
            StyleButton(btnQueueMoveUp, accentAlt, Color.White, accentAlt);
            StyleButton(btnQueueMoveDown, accentAlt, Color.White, accentAlt);
            StyleButton(btnQueueRemove, warning, Color.White, warning);

            btnQueueStartSkip.Dock = DockStyle.Fill;
            btnQueueMoveUp.Dock = DockStyle.Fill;
            btnQueueMoveDown.Dock = DockStyle.Fill;
            btnQueueRemove.Dock = DockStyle.Fill;
            btnQueueStartSkip.Margin = new Padding(0, 0, 6, 0);
            btnQueueMoveUp.Margin = new Padding(0, 0, 6, 0);
            btnQueueMoveDown.Margin = new Padding(0, 0, 6, 0);
            btnQueueRemove.Margin = Padding.Empty;

        }

        /// <summary>
        /// Makes the button flat with a 1-pixel border and derives its hover and pressed colors
        /// from the back color through ControlPaint, lighter by 0.08 and darker by 0.12.
        /// UseVisualStyleBackColor is turned off so the chosen BackColor is painted instead of the
        /// visual style.
        /// </summary>
        private static void StyleButton(Button button, Color backColor, Color foreColor, Color borderColor)
        {
            button.BackColor = backColor;
            button.Cursor = Cursors.Hand;
            button.FlatAppearance.BorderColor = borderColor;
            button.FlatAppearance.BorderSize = 1;
            button.FlatAppearance.MouseDownBackColor = ControlPaint.Dark(backColor, 0.12F);
            button.FlatAppearance.MouseOverBackColor = ControlPaint.Light(backColor, 0.08F);
            button.FlatStyle = FlatStyle.Flat;
            button.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
            button.ForeColor = foreColor;
            button.UseVisualStyleBackColor = false;
        }

        private static void StyleTextBox(TextBox textBox, Color backColor, Color borderColor, Color foreColor)
        {
            textBox.BackColor = backColor;
            textBox.BorderStyle = BorderStyle.FixedSingle;
            textBox.Font = new Font("Segoe UI", 9.5F);
            textBox.ForeColor = foreColor;
        }

        private static void StyleNumericUpDown(NumericUpDown numericUpDown, Color backColor, Color foreColor)
        {
            numericUpDown.BackColor = backColor;
            numericUpDown.BorderStyle = BorderStyle.FixedSingle;
            numericUpDown.Font = new Font("Segoe UI", 9F);
            numericUpDown.ForeColor = foreColor;
        }

        /// <summary>
        /// Now-playing value labels are bold and one point larger than the captions styled below.
        /// Both kinds cut overflowing text with an ellipsis and keep a 12-pixel gap on the right.
        /// </summary>
        private static void StyleNowPlayingLabel(Label label, Color foreColor)
        {
            label.AutoEllipsis = true;
            label.BackColor = Color.Transparent;
            label.Dock = DockStyle.Fill;
            label.Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold);
            label.ForeColor = foreColor;
            label.Margin = new Padding(0, 0, 12, 0);
            label.TextAlign = ContentAlignment.MiddleLeft;
        }

        private static void StyleNowPlayingCaption(Label label, Color foreColor)
        {
            label.AutoEllipsis = true;
            label.BackColor = Color.Transparent;
            label.Dock = DockStyle.Fill;
            label.Font = new Font("Segoe UI", 8.5F);
            label.ForeColor = foreColor;
            label.Margin = new Padding(0, 0, 12, 0);
            label.TextAlign = ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Gives Play, Stop and Pause the same fixed 60 by 30 size, with the image before the text
        /// at an 18-pixel image scale.
        /// </summary>
        private void StyleTransportToolStrip(Color backColor, Color foreColor, Color accent)
        {
            transportToolStrip.ImageScalingSize = new Size(18, 18);
            StyleTransportButton(tsbPlay, "Play", foreColor, accent);
            StyleTransportButton(tsbStop, "Stop", foreColor, accent);
            StyleTransportButton(tsbPause, "Pause", foreColor, accent);
        }

        private static void StyleTransportButton(ToolStripButton button, string text, Color foreColor, Color accent)
        {
            // AutoSize is turned off so the fixed Size below takes effect. The tooltip repeats the
            // button's text.
            button.AutoSize = false;
            button.BackColor = Color.Transparent;
            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            button.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
            button.ForeColor = foreColor;
            button.Margin = new Padding(2, 1, 2, 1);
            button.Size = new Size(60, 30);
            button.Text = text;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;
            button.ToolTipText = text;
        }

        private static void StyleLabel(Label label, Color foreColor)
        {
            label.AutoSize = false;
            label.BackColor = Color.Transparent;
            label.Font = new Font("Segoe UI", 9F);
            label.ForeColor = foreColor;
        }

        /// <summary>
        /// Shared grid look. EnableHeadersVisualStyles is turned off so the header colors are drawn
        /// at all, and the header selection back color equals the normal header color, so a
        /// selected header is not highlighted.
        /// </summary>
        private static void StyleGrid(DataGridView grid, Color gridBack, Color headerBack, Color borderColor, Color textColor, Color mutedText, Color accent)
        {
            grid.AllowUserToResizeRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.BackgroundColor = gridBack;
            grid.BorderStyle = BorderStyle.None;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            grid.ColumnHeadersDefaultCellStyle.BackColor = headerBack;
            grid.ColumnHeadersDefaultCellStyle.ForeColor = mutedText;
            grid.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
            grid.ColumnHeadersDefaultCellStyle.SelectionBackColor = headerBack;
            grid.ColumnHeadersDefaultCellStyle.SelectionForeColor = textColor;
            grid.ColumnHeadersHeight = 32;
            grid.DefaultCellStyle.BackColor = gridBack;
            grid.DefaultCellStyle.ForeColor = textColor;
            grid.DefaultCellStyle.SelectionBackColor = accent;
            grid.DefaultCellStyle.SelectionForeColor = Color.White;
            grid.Dock = DockStyle.Fill;
            grid.EnableHeadersVisualStyles = false;
            grid.GridColor = borderColor;
            grid.RowTemplate.Height = 28;
            grid.RowsDefaultCellStyle.BackColor = gridBack;
            // Alternate rows are lightened by 8 per channel, capped at 255 so the value stays a
            // valid byte. A gridBack of (30, 30, 30) gives (38, 38, 38), and (250, 250, 250) gives
            // (255, 255, 255).
            grid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(Math.Min(gridBack.R + 8, 255), Math.Min(gridBack.G + 8, 255), Math.Min(gridBack.B + 8, 255));
        }

        void Form1_Load(object sender, EventArgs e)
        {
            Un4seen.Bass.BassNet.Registration("registered-user@mail.example", "BASS_REGISTRATION_KEY");
            try
            {
                // Opens the default output device at 44100 Hz, tied to this window's handle. On
                // failure mBassInitialized stays false, a message is shown, and loading continues.
                if (!Un4seen.Bass.Bass.BASS_Init(-1, 44100, Un4seen.Bass.BASSInit.BASS_DEVICE_DEFAULT, Handle))
                {
                    // BASS reports failure through its return value, so the error code is fetched
                    // and thrown as an exception to reach the shared message below.
                    var error = Un4seen.Bass.Bass.BASS_ErrorGetCode();
                    throw new InvalidOperationException($"BASS_Init failed: {error}");
                }

                mBassInitialized = true;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Unable to initialize the audio playback system.\r\n\r\n" + exception.Message);
            }
            // Centers the window in the primary screen's working area, which leaves out the
            // taskbar. A 1920 by 1040 area and a 1200 by 800 form give a location of (360, 120).
            Rectangle screenBounds = Screen.PrimaryScreen.WorkingArea;
            int screenx = screenBounds.Left + (screenBounds.Width - this.Width) / 2;
            int screeny = screenBounds.Top + (screenBounds.Height - this.Height) / 2;
            this.Location = new Point(screenx, screeny);
            dgvSongQueue.AllowDrop = true;
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // BeginInvoke lets the Shown event return first, so the main window finishes appearing
            // before the long startup work runs later on the UI thread.
            BeginInvoke(new Action(InitializeStartupAfterMainFormShown));
        }

        private void InitializeStartupAfterMainFormShown()
        {
            // Guards against a second run, so database setup and library loading happen once per
            // window.
            if (mStartupInitialized)
            {
                return;
            }

            mStartupInitialized = true;

            LoadingForm loadingForm = new LoadingForm();
            try
            {
                loadingForm.StartPosition = FormStartPosition.CenterScreen;
                loadingForm.Show();
                loadingForm.SetStatus("Checking database...");
                loadingForm.SetDetail("Preparing karaoke database.");

                // EnsureDatabaseInWritableLocation creates the folder and may copy in a database
                // shipped with the program. A file present afterwards is upgraded; otherwise a new
                // database is created. The loading form's SetStatus and SetDetail are passed along
                // so these steps can report their progress.
                if (!System.IO.File.Exists(DatabaseLocation.EnsureDatabaseInWritableLocation()))
                {
                    CreateDB(loadingForm.SetStatus, loadingForm.SetDetail);
                }
                else
                {
                    UpdateDatabase(loadingForm.SetStatus, loadingForm.SetDetail);
                }

                // Settings are loaded before the online, QR code and display window steps that
                // follow. The singers, library and saved queue are loaded last, under their own
                // loading message.
                LoadApplicationSettings();
                UpdateOnlineRequestPolling();
                BeginRefreshOnlineRequestBadge();
                UpdateRequestQrCode();
                ShowDisplayWindows();
                UpdatePreviewVisibility();
                loadingForm.SetStatus("Loading karaoke files...");
                loadingForm.SetDetail("The more karaoke files you have, the longer this can take.");
                LoadSingers();
                ReloadSongLibrary();
                LoadSavedQueue();
            }
            catch (Exception exception)
            {
                // A failure in any step shows its message and closes the main window. The return
                // skips bringing the window forward and playing a command-line file, while finally
                // still closes the loading form.
                MessageBox.Show("Startup failed.\r\n\r\n" + exception.Message);
                Close();
                return;
            }
            finally
            {
                if (!loadingForm.IsDisposed)
                {
                    loadingForm.Close();
                }
            }
            this.TopMost = true;
            this.TopMost = false; //puts this window infront everyone else and then disables it

            PlayStartupFileArgument();
        }

        private void FileOpenMenuItem_Click(object sender, EventArgs e)
        {
            BrowseCDGZip();
        }

        private void FileImportMenuItem_Click(object sender, EventArgs e)
        {
            OpenImportDialog();
        }

        private void FileSettingsMenuItem_Click(object sender, EventArgs e)
        {
            OpenSettingsDialog();
        }

        private void FileExitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void HelpDocumentationMenuItem_Click(object sender, EventArgs e)
        {
            using (DocumentationForm documentationForm = new DocumentationForm())
            {
                documentationForm.ShowDialog(this);
            }
        }

        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the update page in the default browser, passing the running product version as
            // a query value.
            System.Diagnostics.Process.Start("https://updates.example/version.php?version=" + System.Windows.Forms.Application.ProductVersion);
        }

        private void HelpAboutMenuItem_Click(object sender, EventArgs e)
        {
            using (AboutForm aboutForm = new AboutForm())
            {
                aboutForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Checks the command-line arguments in order. Only the first argument that has a .cdg,
        /// .zip or .mp4 extension and names an existing file, after surrounding quotes are trimmed,
        /// is played. Blank and unmatched arguments are skipped, and if none match, nothing plays.
        /// </summary>
        private void PlayStartupFileArgument()
        {
            foreach (string argument in mCommandLineArgs)
            {
                if (string.IsNullOrWhiteSpace(argument))
                {
                    continue;
                }

                string filename = argument.Trim('"');
                if (IsSupportedStartupFile(filename) && System.IO.File.Exists(filename))
                {
                    RequestPlayback(filename);
                    return;
                }
            }
        }

        private static bool IsSupportedStartupFile(string filename)
        {
            // The comparison ignores case, so SONG.CDG and song.cdg both qualify. A name without
            // an extension gives an empty string and is rejected.
            string extension = System.IO.Path.GetExtension(filename);
            return string.Equals(extension, ".cdg", StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, ".zip", StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, ".mp4", StringComparison.OrdinalIgnoreCase);
        }

        private void btnHistory_Click(object sender, EventArgs e)
        {
            using (HistoryForm historyForm = new HistoryForm(GetDatabaseConnectionString()))
            {
                historyForm.ShowDialog(this);
            }
        }

        private void btnOnlineRequests_Click(object sender, EventArgs e)
        {
            // An online login is required. A second click brings the open window forward instead
            // of creating another.
            if (!IsOnlineLoggedIn())
            {
                MessageBox.Show(this, "Log in under File > Settings before opening online requests.", "Online Requests", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (IsOnlineRequestsFormOpen())
            {
                mOnlineRequestsForm.Activate();
                return;
            }

            // The form is stored before polling is updated, so IsOnlineRequestsFormOpen is already
            // true. With the waiting count reset to 0, UpdateOnlineRequestPolling stops the badge
            // timer and hides the badge.
            mOnlineRequestsForm = new OnlineRequestsForm(CreateOnlineApiClient(), mOnlineAuthToken, AddOnlineRequestToQueue);
            ApplyOnlineRequestsFormBounds(mOnlineRequestsForm);
            mOnlineRequestsForm.FormClosed += OnlineRequestsForm_FormClosed;
            mOnlineWaitingRequestCount = 0;
            UpdateOnlineRequestPolling();
            UpdateOnlineRequestBadgeVisibility();
            mOnlineRequestsForm.Show(this);
        }

        /// <summary>
        /// Callback handed to the requests window. A null request is ignored; otherwise the
        /// request's artist, song, location and singer name are queued.
        /// </summary>
        private void AddOnlineRequestToQueue(OnlineSongRequest request)
        {
            if (request == null)
            {
                return;
            }

            AddSongToQueue(request.artist, request.song, request.location, request.singer_name);
        }

        private void UpdateRequestQrCode()
        {
            // The QR code is shown only when it is enabled in settings and an online login exists.
            mVideoWindow.SetRequestQrCodeSettings(mRequestQrCodeEnabled && IsOnlineLoggedIn(), mOnlineRequestUrl, mOnlineHostName);
        }

        private void OnlineRequestsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The position is saved for any form that closes. The field is cleared and the handler
            // detached only when the sender is the current requests window. Polling and a badge
            // refresh are then restarted.
            Form closedForm = sender as Form;
            if (closedForm != null)
            {
                SaveOnlineRequestsFormPosition(closedForm);
            }

            if (sender == mOnlineRequestsForm)
            {
                mOnlineRequestsForm.FormClosed -= OnlineRequestsForm_FormClosed;
                mOnlineRequestsForm = null;
            }

            UpdateOnlineRequestPolling();
            BeginRefreshOnlineRequestBadge();
        }

        private bool IsOnlineRequestsFormOpen()
        {
            return mOnlineRequestsForm != null && !mOnlineRequestsForm.IsDisposed;
        }

        private void OnlineRequestBadgeTimer_Tick(object sender, EventArgs e)
        {
            BeginRefreshOnlineRequestBadge();
        }

        private void UnregisteredReminderTimer_Tick(object sender, EventArgs e)
        {
            // Nothing is shown once the licence is active, while a reminder is already open, or
            // after the window is disposed. The flag set around the modal box stops timer ticks
            // that arrive while it is open from stacking more boxes.
            if (mSoftwareLicenseActivated || mUnregisteredReminderOpen || this.IsDisposed)
            {
                return;
            }

            try
            {
                mUnregisteredReminderOpen = true;
                MessageBox.Show(this, "KaraokeDJ Pro is running in unregistered mode.", "Unregistered Software", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                mUnregisteredReminderOpen = false;
            }
        }

        /// <summary>
        /// Pushes the licence state to the status label and both video windows. When activated, the
        /// reminder timer is stopped; otherwise it is started if it is not already running.
        /// </summary>
        private void ApplySoftwareLicenseState()
        {
            string registeredName = GetSoftwareLicenseRegisteredName();

            if (mLicenseStatusLabel != null)
            {
                mLicenseStatusLabel.Text = mSoftwareLicenseActivated
                    ? "Registered to: " + registeredName
                    : "Unregistered";
                mLicenseStatusLabel.ForeColor = mSoftwareLicenseActivated ? Color.ForestGreen : Color.Firebrick;
            }

            mVideoWindow.SetRegistrationOverlaySettings(mSoftwareLicenseActivated, registeredName);
            mPreviewVideoWindow.SetRegistrationOverlaySettings(mSoftwareLicenseActivated, registeredName);

            if (mSoftwareLicenseActivated)
            {
                mUnregisteredReminderTimer.Stop();
                return;
            }

            if (!mUnregisteredReminderTimer.Enabled)
            {
                mUnregisteredReminderTimer.Start();
            }
        }

        /// <summary>
        /// A blank stored name falls back to a generic display name; a name that is set is trimmed.
        /// </summary>
        private string GetSoftwareLicenseRegisteredName()
        {
            if (!string.IsNullOrWhiteSpace(mSoftwareLicenseRegisteredName))
            {
                return mSoftwareLicenseRegisteredName.Trim();
            }

            return "Licensed User";
        }

        private void BeginRefreshOnlineRequestBadge()
        {
            // When logged out, or while the requests window is open, only the badge visibility is
            // refreshed. BeginInvoke needs a window handle, so the refresh is skipped before the
            // handle exists or after disposal.
            if (!IsOnlineLoggedIn() || IsOnlineRequestsFormOpen())
            {
                UpdateOnlineRequestBadgeVisibility();
                return;
            }

            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            BeginInvoke(new Action(async () => await RefreshOnlineRequestBadgeAsync()));
        }

        private async System.Threading.Tasks.Task RefreshOnlineRequestBadgeAsync()
        {
            // mOnlineRequestBadgeRefreshInProgress allows one request at a time; a call that
            // arrives while one is in flight only refreshes the visibility.
            if (mOnlineRequestBadgeRefreshInProgress || !IsOnlineLoggedIn() || IsOnlineRequestsFormOpen())
            {
                UpdateOnlineRequestBadgeVisibility();
                return;
            }

            mOnlineRequestBadgeRefreshInProgress = true;
            try
            {
                OnlineRequestsResponse response = await CreateOnlineApiClient().GetRequestsAsync(mOnlineAuthToken);
                if (response.success)
                {
                    // A successful response with a null list counts as zero waiting requests, and
                    // an unsuccessful response also resets the count to zero.
                    mOnlineWaitingRequestCount = response.requests == null ? 0 : response.requests.Count;
                }
                else
                {
                    mOnlineWaitingRequestCount = 0;
                }
            }
            finally
            {
                // The flag is cleared even if the request throws, so later ticks can refresh
                // again. The badge is updated only if the form still exists.
                mOnlineRequestBadgeRefreshInProgress = false;
                if (!IsDisposed)
                {
                    UpdateOnlineRequestBadgeVisibility();
                }
            }
        }

        private void UpdateOnlineRequestPolling()
        {
            // The badge timer runs only while logged in with the requests window closed. Start is
            // skipped when the timer is already enabled.
            if (IsOnlineLoggedIn() && !IsOnlineRequestsFormOpen())
            {
                if (!mOnlineRequestBadgeTimer.Enabled)
                {
                    mOnlineRequestBadgeTimer.Start();
                }
            }
            else
            {
                mOnlineRequestBadgeTimer.Stop();
            }

            UpdateOnlineRequestBadgeVisibility();
        }

        private void UpdateOnlineRequestBadgeVisibility()
        {
            if (lblOnlineRequestsBadge == null)
            {
                return;
            }

            // The badge shows only when logged in, with the window closed and at least one request
            // waiting. Counts above 99 read 99+, so 150 shows as 99+.
            bool shouldShow = IsOnlineLoggedIn() && !IsOnlineRequestsFormOpen() && mOnlineWaitingRequestCount > 0;
            lblOnlineRequestsBadge.Text = mOnlineWaitingRequestCount > 99 ? "99+" : mOnlineWaitingRequestCount.ToString();
            lblOnlineRequestsBadge.Visible = shouldShow;
            ApplyOnlineRequestBadgeShape();
        }

        private void lblOnlineRequestsBadge_Resize(object sender, EventArgs e)
        {
            ApplyOnlineRequestBadgeShape();
        }

        private void ApplyOnlineRequestBadgeShape()
        {
            // Zero-sized labels are skipped, since they would give an empty ellipse.
            if (lblOnlineRequestsBadge == null || lblOnlineRequestsBadge.Width <= 0 || lblOnlineRequestsBadge.Height <= 0)
            {
                return;
            }

            using (System.Drawing.Drawing2D.GraphicsPath badgePath = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // Subtracting 1 keeps the ellipse inside the label's last pixel row and column. A
                // square label becomes a circle. The method reruns on each resize, so the shape
                // follows the size.
                badgePath.AddEllipse(0, 0, lblOnlineRequestsBadge.Width - 1, lblOnlineRequestsBadge.Height - 1);
                // The old Region is disposed only after the new one is assigned, so the label
                // always has a valid region.
                Region oldRegion = lblOnlineRequestsBadge.Region;
                lblOnlineRequestsBadge.Region = new Region(badgePath);
                if (oldRegion != null)
                {
                    oldRegion.Dispose();
                }
            }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after FormClosing has saved state. The requests window's handler is detached
            // before it is closed, so OnlineRequestsForm_FormClosed does not restart polling
            // during shutdown. Both video windows are marked AllowClose and then closed.
            StopPlayback();
            if (IsOnlineRequestsFormOpen())
            {
                SaveOnlineRequestsFormPosition(mOnlineRequestsForm);
                mOnlineRequestsForm.FormClosed -= OnlineRequestsForm_FormClosed;
                mOnlineRequestsForm.Close();
                mOnlineRequestsForm = null;
            }
            mVideoWindow.AllowClose = true;
            mPreviewVideoWindow.AllowClose = true;
            mVideoWindow.Close();
            mPreviewVideoWindow.Close();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Window positions are saved first. Settings follow, with flags stored as 1 or 0 and
            // the fade-out time and ticker count clamped before saving. The queue is then saved,
            // mStop is set and all four timers are stopped.
            SaveMainVideoWindowPosition();
            if (IsOnlineRequestsFormOpen())
            {
                SaveOnlineRequestsFormPosition(mOnlineRequestsForm);
            }
            SaveApplicationSetting(AutoPlaySettingKey, chkAutoPlay.Checked ? "1" : "0");
            SaveApplicationSetting(PreviewVisibleSettingKey, mPreviewVisible ? "1" : "0");
            SaveApplicationSetting(ShowAllSingersSettingKey, chkShowAllSingers.Checked ? "1" : "0");
            SaveApplicationSetting(MainVideoMonitorSettingKey, mMainVideoMonitorIndex.ToString());
            SaveApplicationSetting(MainVideoFullScreenSettingKey, mMainVideoFullScreen ? "1" : "0");
            SaveApplicationSetting(FadeOutDurationSettingKey, ClampFadeOutDurationMs(mFadeOutDurationMs).ToString());
            SaveApplicationSetting(IdleOverlayEnabledSettingKey, mIdleOverlayEnabled ? "1" : "0");
            SaveApplicationSetting(IdleOverlayTextSettingKey, mIdleOverlayText ?? string.Empty);
            SaveApplicationSetting(IdleOverlayImagePathSettingKey, mIdleOverlayImagePath ?? string.Empty);
            SaveApplicationSetting(QueueTickerEnabledSettingKey, mQueueTickerEnabled ? "1" : "0");
            SaveApplicationSetting(QueueTickerSongCountSettingKey, ClampQueueTickerSongCount(mQueueTickerSongCount).ToString());
            SaveApplicationSetting(RequestQrCodeEnabledSettingKey, mRequestQrCodeEnabled ? "1" : "0");
            SaveOnlineApplicationSettings();
            SaveCurrentQueue();
            mStop = true;
            mPreviewSyncTimer.Stop();
            mTrackPositionTimer.Stop();
            mOnlineRequestBadgeTimer.Stop();
            mUnregisteredReminderTimer.Stop();
        }

        private void tsbPlay_Click(object sender, EventArgs e)
        {
            RequestPlayback(tbFileName.Text);
        }

        private async void tsbStop_Click(object sender, EventArgs e)
        {
            // Repeat clicks are ignored while a fade is running.
            if (mFadeStopInProgress)
            {
                return;
            }

            try
            {
                mFadeStopInProgress = true;
                // Pending and current playback details are cleared before the fade is awaited.
                mPendingPlaybackFile = null;
                mPendingPlaybackSongName = string.Empty;
                mPendingPlaybackArtistName = string.Empty;
                mPendingPlaybackSingerName = string.Empty;
                mPendingPlaybackFromQueue = false;
                mCurrentPlaybackFromQueue = false;
                mCurrentPlaybackSongName = string.Empty;
                mCurrentPlaybackArtistName = string.Empty;
                mCurrentPlaybackSingerName = string.Empty;
                await StopPlaybackWithFadeAsync();
            }
            catch (Exception exception)
            {
                MessageBox.Show("Stop failed.\r\n\r\n" + exception.Message);
            }
            finally
            {
                // Whatever the outcome, the play flag is cleared and the now-playing text and
                // queue buttons are refreshed before another stop is allowed.
                mPlayInProgress = false;
                UpdateNowPlayingInfo();
                UpdateQueueButtons();
                mFadeStopInProgress = false;
            }
        }

        private void tsbPause_Click(object sender, EventArgs e)
        {
            Pause();
        }

        private void nudKey_ValueChanged(object sender, EventArgs e)
        {
            AdjustPitch();
        }

        private void nudtempo_ValueChanged(object sender, EventArgs e)
        {
            AdjustTempo();
        }

        private void tbFileName_TextChanged(object sender, EventArgs e)
        {
            UpdateKeyTempoControlsForSelectedFile();
        }

        private void UpdateKeyTempoControlsForSelectedFile()
        {
            // Key and tempo are enabled only for a file that is not MP4 while the video window is
            // not in video mode. The check reruns whenever the file name text changes.
            bool isMp4 = IsMP4File(tbFileName.Text);
            SetKeyTempoControlsEnabled(!isMp4 && !mVideoWindow.IsVideoMode);
        }

        private void SetKeyTempoControlsEnabled(bool enabled)
        {
            nudKey.Enabled = enabled;
            nudtempo.Enabled = enabled;
        }

    }
}
