namespace DorraBex
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.mRootLayout = new System.Windows.Forms.TableLayoutPanel();
            this.mMainMenu = new System.Windows.Forms.MenuStrip();
            this.mFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFileOpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFileImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFileSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mFileExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mHelpDocumentationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mHelpAboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mLicenseStatusLabel = new System.Windows.Forms.ToolStripLabel();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.headerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.nowPlayingRow = new System.Windows.Forms.TableLayoutPanel();
            this.lblCurrentSinger = new System.Windows.Forms.Label();
            this.lblCurrentArtist = new System.Windows.Forms.Label();
            this.seekRow = new System.Windows.Forms.TableLayoutPanel();
            this.trbTrackPosition = new System.Windows.Forms.TrackBar();
            this.lblTrackTime = new System.Windows.Forms.Label();
            this.transportRow = new System.Windows.Forms.TableLayoutPanel();
            this.transportPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.transportToolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbPlay = new System.Windows.Forms.ToolStripButton();
            this.tsbStop = new System.Windows.Forms.ToolStripButton();
            this.tsbPause = new System.Windows.Forms.ToolStripButton();
            this.lblKey = new System.Windows.Forms.Label();
            this.nudKey = new System.Windows.Forms.NumericUpDown();
            this.lblTempo = new System.Windows.Forms.Label();
            this.nudtempo = new System.Windows.Forms.NumericUpDown();
            this.chkAutoPlay = new System.Windows.Forms.CheckBox();
            this.btnHistory = new System.Windows.Forms.Button();
            this.btnOnlineRequests = new System.Windows.Forms.Button();
            this.lblOnlineRequestsBadge = new System.Windows.Forms.Label();
            this.btnTogglePreview = new System.Windows.Forms.Button();
            this.tbFileName = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.dbImport = new System.Windows.Forms.Button();
            this.lblCurrentSong = new System.Windows.Forms.Label();
            this.songsPanel = new System.Windows.Forms.Panel();
            this.splitContainerSongs = new System.Windows.Forms.SplitContainer();
            this.splitContainerLibrary = new System.Windows.Forms.SplitContainer();
            this.dgvSingers = new System.Windows.Forms.DataGridView();
            this.singerId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.singerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.singerHidden = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mSingerContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mHideSingerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mShowSingerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSingerSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mExportSingersExcelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mExportSingersPdfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.kamikazeFromSingerListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kamikazeFromFullLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.singersHeader = new System.Windows.Forms.TableLayoutPanel();
            this.chkShowAllSingers = new System.Windows.Forms.CheckBox();
            this.dgvSongLibrary = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.artist = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.song = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.discid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.location = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mSongLibraryContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mEditSongMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSongLibrarySeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mAddSongToSingerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mRemoveSongFromSingerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSongLibraryLabel = new System.Windows.Forms.Label();
            this.librarySearchPanel = new System.Windows.Forms.TableLayoutPanel();
            this.SearchBox = new System.Windows.Forms.TextBox();
            this.SearchButton = new System.Windows.Forms.Button();
            this.dgvSongQueue = new System.Windows.Forms.DataGridView();
            this.queueSong = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.queueArtist = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.queueLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.queueSinger = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mSongQueueContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mEditQueueSingerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PanelQueueButtons = new System.Windows.Forms.Panel();
            this.queueButtonLayout = new System.Windows.Forms.TableLayoutPanel();
            this.btnQueueStartSkip = new System.Windows.Forms.Button();
            this.btnQueueMoveUp = new System.Windows.Forms.Button();
            this.btnQueueMoveDown = new System.Windows.Forms.Button();
            this.btnQueueRemove = new System.Windows.Forms.Button();
            this.lblSongQueue = new System.Windows.Forms.Label();
            this.mLocateSongMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSongLibrarySeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mRemoveSongFromDatabaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.Timer1 = new System.Windows.Forms.Timer(this.components);
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mRootLayout.SuspendLayout();
            this.mMainMenu.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.headerLayout.SuspendLayout();
            this.nowPlayingRow.SuspendLayout();
            this.seekRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbTrackPosition)).BeginInit();
            this.transportRow.SuspendLayout();
            this.transportPanel.SuspendLayout();
            this.transportToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudtempo)).BeginInit();
            this.songsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSongs)).BeginInit();
            this.splitContainerSongs.Panel1.SuspendLayout();
            this.splitContainerSongs.Panel2.SuspendLayout();
            this.splitContainerSongs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLibrary)).BeginInit();
            this.splitContainerLibrary.Panel1.SuspendLayout();
            this.splitContainerLibrary.Panel2.SuspendLayout();
            this.splitContainerLibrary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSingers)).BeginInit();
            this.mSingerContextMenu.SuspendLayout();
            this.singersHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSongLibrary)).BeginInit();
            this.mSongLibraryContextMenu.SuspendLayout();
            this.librarySearchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSongQueue)).BeginInit();
            this.mSongQueueContextMenu.SuspendLayout();
            this.PanelQueueButtons.SuspendLayout();
            this.queueButtonLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // mRootLayout
            // 
            this.mRootLayout.ColumnCount = 1;
            this.mRootLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRootLayout.Controls.Add(this.mMainMenu, 0, 0);
            this.mRootLayout.Controls.Add(this.headerPanel, 0, 1);
            this.mRootLayout.Controls.Add(this.songsPanel, 0, 2);
            this.mRootLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mRootLayout.Location = new System.Drawing.Point(0, 0);
            this.mRootLayout.Margin = new System.Windows.Forms.Padding(0);
            this.mRootLayout.Name = "mRootLayout";
            this.mRootLayout.RowCount = 3;
            this.mRootLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.mRootLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.mRootLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRootLayout.Size = new System.Drawing.Size(960, 541);
            this.mRootLayout.TabIndex = 0;
            // 
            // mMainMenu
            // 
            this.mMainMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFileMenuItem,
            this.mHelpMenuItem,
            this.mLicenseStatusLabel});
            this.mMainMenu.Location = new System.Drawing.Point(0, 0);
            this.mMainMenu.Name = "mMainMenu";
            this.mMainMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mMainMenu.Size = new System.Drawing.Size(960, 24);
            this.mMainMenu.TabIndex = 0;
            this.mMainMenu.Text = "mainMenu";
            // 
            // mFileMenuItem
            // 
            this.mFileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFileOpenMenuItem,
            this.mFileImportMenuItem,
            this.mFileSettingsMenuItem,
            this.mFileSeparator,
            this.mFileExitMenuItem});
            this.mFileMenuItem.Name = "mFileMenuItem";
            this.mFileMenuItem.Size = new System.Drawing.Size(37, 20);
            this.mFileMenuItem.Text = "File";
            // 
            // mFileOpenMenuItem
            // 
            this.mFileOpenMenuItem.Name = "mFileOpenMenuItem";
            this.mFileOpenMenuItem.Size = new System.Drawing.Size(116, 22);
            this.mFileOpenMenuItem.Text = "Open";
            // 
            // mFileImportMenuItem
            // 
            this.mFileImportMenuItem.Name = "mFileImportMenuItem";
            this.mFileImportMenuItem.Size = new System.Drawing.Size(116, 22);
            this.mFileImportMenuItem.Text = "Import";
            // 
            // mFileSettingsMenuItem
            // 
            this.mFileSettingsMenuItem.Name = "mFileSettingsMenuItem";
            this.mFileSettingsMenuItem.Size = new System.Drawing.Size(116, 22);
            this.mFileSettingsMenuItem.Text = "Settings";
            // 
            // mFileSeparator
            // 
            this.mFileSeparator.Name = "mFileSeparator";
            this.mFileSeparator.Size = new System.Drawing.Size(113, 6);
            // 
            // mFileExitMenuItem
            // 
            this.mFileExitMenuItem.Name = "mFileExitMenuItem";
            this.mFileExitMenuItem.Size = new System.Drawing.Size(116, 22);
            this.mFileExitMenuItem.Text = "Exit";
            // 
            // mHelpMenuItem
            // 
            this.mHelpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mHelpDocumentationMenuItem,
            this.checkForUpdatesToolStripMenuItem,
            this.mHelpAboutMenuItem});
            this.mHelpMenuItem.Name = "mHelpMenuItem";
            this.mHelpMenuItem.Size = new System.Drawing.Size(44, 20);
            this.mHelpMenuItem.Text = "Help";
            // 
            // mHelpDocumentationMenuItem
            // 
            this.mHelpDocumentationMenuItem.Name = "mHelpDocumentationMenuItem";
            this.mHelpDocumentationMenuItem.Size = new System.Drawing.Size(157, 22);
            this.mHelpDocumentationMenuItem.Text = "Documentation";
            // 
            // mHelpAboutMenuItem
            // 
            this.mHelpAboutMenuItem.Name = "mHelpAboutMenuItem";
            this.mHelpAboutMenuItem.Size = new System.Drawing.Size(157, 22);
            this.mHelpAboutMenuItem.Text = "About";
            // 
            // mLicenseStatusLabel
            // 
            this.mLicenseStatusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mLicenseStatusLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.mLicenseStatusLabel.ForeColor = System.Drawing.Color.Firebrick;
            this.mLicenseStatusLabel.Name = "mLicenseStatusLabel";
            this.mLicenseStatusLabel.Size = new System.Drawing.Size(81, 17);
            this.mLicenseStatusLabel.Text = "Unregistered";
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.headerLayout);
            this.headerPanel.Controls.Add(this.tbFileName);
            this.headerPanel.Controls.Add(this.btBrowse);
            this.headerPanel.Controls.Add(this.dbImport);
            this.headerPanel.Controls.Add(this.lblCurrentSong);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerPanel.Location = new System.Drawing.Point(0, 24);
            this.headerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Padding = new System.Windows.Forms.Padding(14, 12, 14, 12);
            this.headerPanel.Size = new System.Drawing.Size(960, 150);
            this.headerPanel.TabIndex = 1;
            // 
            // headerLayout
            // 
            this.headerLayout.ColumnCount = 1;
            this.headerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.headerLayout.Controls.Add(this.nowPlayingRow, 0, 0);
            this.headerLayout.Controls.Add(this.seekRow, 0, 1);
            this.headerLayout.Controls.Add(this.transportRow, 0, 2);
            this.headerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerLayout.Location = new System.Drawing.Point(14, 12);
            this.headerLayout.Margin = new System.Windows.Forms.Padding(0);
            this.headerLayout.Name = "headerLayout";
            this.headerLayout.RowCount = 3;
            this.headerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.headerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.headerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.headerLayout.Size = new System.Drawing.Size(932, 126);
            this.headerLayout.TabIndex = 0;
            // 
            // nowPlayingRow
            // 
            this.nowPlayingRow.ColumnCount = 1;
            this.nowPlayingRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.nowPlayingRow.Controls.Add(this.lblCurrentSinger, 0, 0);
            this.nowPlayingRow.Controls.Add(this.lblCurrentArtist, 0, 1);
            this.nowPlayingRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nowPlayingRow.Location = new System.Drawing.Point(0, 0);
            this.nowPlayingRow.Margin = new System.Windows.Forms.Padding(0);
            this.nowPlayingRow.Name = "nowPlayingRow";
            this.nowPlayingRow.RowCount = 2;
            this.nowPlayingRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.nowPlayingRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.nowPlayingRow.Size = new System.Drawing.Size(932, 48);
            this.nowPlayingRow.TabIndex = 0;
            // 
            // lblCurrentSinger
            // 
            this.lblCurrentSinger.AutoEllipsis = true;
            this.lblCurrentSinger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCurrentSinger.Location = new System.Drawing.Point(0, 0);
            this.lblCurrentSinger.Margin = new System.Windows.Forms.Padding(0);
            this.lblCurrentSinger.Name = "lblCurrentSinger";
            this.lblCurrentSinger.Size = new System.Drawing.Size(932, 18);
            this.lblCurrentSinger.TabIndex = 0;
            this.lblCurrentSinger.Text = "Currently Playing";
            this.lblCurrentSinger.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCurrentArtist
            // 
            this.lblCurrentArtist.AutoEllipsis = true;
            this.lblCurrentArtist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCurrentArtist.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
            this.lblCurrentArtist.Location = new System.Drawing.Point(0, 18);
            this.lblCurrentArtist.Margin = new System.Windows.Forms.Padding(0);
            this.lblCurrentArtist.Name = "lblCurrentArtist";
            this.lblCurrentArtist.Size = new System.Drawing.Size(932, 30);
            this.lblCurrentArtist.TabIndex = 1;
            this.lblCurrentArtist.Text = "No Singer - Unknown Artist - No Song Selected";
            this.lblCurrentArtist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // seekRow
            // 
            this.seekRow.ColumnCount = 3;
            this.seekRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 62F));
            this.seekRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 138F));
            this.seekRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
            this.seekRow.Controls.Add(this.trbTrackPosition, 0, 0);
            this.seekRow.Controls.Add(this.lblTrackTime, 1, 0);
            this.seekRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.seekRow.Location = new System.Drawing.Point(0, 48);
            this.seekRow.Margin = new System.Windows.Forms.Padding(0);
            this.seekRow.Name = "seekRow";
            this.seekRow.RowCount = 1;
            this.seekRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.seekRow.Size = new System.Drawing.Size(932, 32);
            this.seekRow.TabIndex = 1;
            // 
            // trbTrackPosition
            // 
            this.trbTrackPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trbTrackPosition.Enabled = false;
            this.trbTrackPosition.LargeChange = 10;
            this.trbTrackPosition.Location = new System.Drawing.Point(0, 6);
            this.trbTrackPosition.Margin = new System.Windows.Forms.Padding(0, 6, 10, 0);
            this.trbTrackPosition.Maximum = 1;
            this.trbTrackPosition.Name = "trbTrackPosition";
            this.trbTrackPosition.Size = new System.Drawing.Size(482, 26);
            this.trbTrackPosition.TabIndex = 0;
            this.trbTrackPosition.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // lblTrackTime
            // 
            this.lblTrackTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTrackTime.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblTrackTime.Location = new System.Drawing.Point(492, 0);
            this.lblTrackTime.Margin = new System.Windows.Forms.Padding(0);
            this.lblTrackTime.Name = "lblTrackTime";
            this.lblTrackTime.Size = new System.Drawing.Size(138, 32);
            this.lblTrackTime.TabIndex = 1;
            this.lblTrackTime.Text = "00:00 / 00:00";
            this.lblTrackTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // transportRow
            // 
            this.transportRow.ColumnCount = 1;
            this.transportRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.transportRow.Controls.Add(this.transportPanel, 0, 0);
            this.transportRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.transportRow.Location = new System.Drawing.Point(0, 80);
            this.transportRow.Margin = new System.Windows.Forms.Padding(0);
            this.transportRow.Name = "transportRow";
            this.transportRow.RowCount = 1;
            this.transportRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.transportRow.Size = new System.Drawing.Size(932, 46);
            this.transportRow.TabIndex = 2;
            // 
            // transportPanel
            // 
            this.transportPanel.Controls.Add(this.transportToolStrip);
            this.transportPanel.Controls.Add(this.lblKey);
            this.transportPanel.Controls.Add(this.nudKey);
            this.transportPanel.Controls.Add(this.lblTempo);
            this.transportPanel.Controls.Add(this.nudtempo);
            this.transportPanel.Controls.Add(this.chkAutoPlay);
            this.transportPanel.Controls.Add(this.btnHistory);
            this.transportPanel.Controls.Add(this.btnOnlineRequests);
            this.transportPanel.Controls.Add(this.lblOnlineRequestsBadge);
            this.transportPanel.Controls.Add(this.btnTogglePreview);
            this.transportPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.transportPanel.Location = new System.Drawing.Point(0, 0);
            this.transportPanel.Margin = new System.Windows.Forms.Padding(0);
            this.transportPanel.Name = "transportPanel";
            this.transportPanel.Size = new System.Drawing.Size(932, 46);
            this.transportPanel.TabIndex = 0;
            this.transportPanel.WrapContents = false;
            // 
            // transportToolStrip
            // 
            this.transportToolStrip.AutoSize = false;
            this.transportToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.transportToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.transportToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbPlay,
            this.tsbStop,
            this.tsbPause});
            this.transportToolStrip.Location = new System.Drawing.Point(0, 4);
            this.transportToolStrip.Margin = new System.Windows.Forms.Padding(0, 4, 14, 0);
            this.transportToolStrip.Name = "transportToolStrip";
            this.transportToolStrip.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.transportToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.transportToolStrip.Size = new System.Drawing.Size(185, 36);
            this.transportToolStrip.TabIndex = 0;
            this.transportToolStrip.Text = "Transport";
            // 
            // tsbPlay
            // 
            this.tsbPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPlay.Image = ((System.Drawing.Image)(resources.GetObject("tsbPlay.Image")));
            this.tsbPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPlay.Name = "tsbPlay";
            this.tsbPlay.Size = new System.Drawing.Size(23, 29);
            this.tsbPlay.Text = "Play";
            // 
            // tsbStop
            // 
            this.tsbStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbStop.Image = ((System.Drawing.Image)(resources.GetObject("tsbStop.Image")));
            this.tsbStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStop.Name = "tsbStop";
            this.tsbStop.Size = new System.Drawing.Size(23, 29);
            this.tsbStop.Text = "Stop";
            // 
            // tsbPause
            // 
            this.tsbPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPause.Image = ((System.Drawing.Image)(resources.GetObject("tsbPause.Image")));
            this.tsbPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPause.Name = "tsbPause";
            this.tsbPause.Size = new System.Drawing.Size(23, 29);
            this.tsbPause.Text = "Pause";
            // 
            // lblKey
            // 
            this.lblKey.Location = new System.Drawing.Point(199, 8);
            this.lblKey.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(30, 30);
            this.lblKey.TabIndex = 1;
            this.lblKey.Text = "Key";
            this.lblKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudKey
            // 
            this.nudKey.Location = new System.Drawing.Point(233, 9);
            this.nudKey.Margin = new System.Windows.Forms.Padding(4, 9, 0, 0);
            this.nudKey.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.nudKey.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            -2147483648});
            this.nudKey.Name = "nudKey";
            this.nudKey.Size = new System.Drawing.Size(56, 23);
            this.nudKey.TabIndex = 2;
            // 
            // lblTempo
            // 
            this.lblTempo.Location = new System.Drawing.Point(301, 8);
            this.lblTempo.Margin = new System.Windows.Forms.Padding(12, 8, 0, 0);
            this.lblTempo.Name = "lblTempo";
            this.lblTempo.Size = new System.Drawing.Size(50, 30);
            this.lblTempo.TabIndex = 3;
            this.lblTempo.Text = "Tempo";
            this.lblTempo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudtempo
            // 
            this.nudtempo.Location = new System.Drawing.Point(355, 9);
            this.nudtempo.Margin = new System.Windows.Forms.Padding(4, 9, 0, 0);
            this.nudtempo.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudtempo.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.nudtempo.Name = "nudtempo";
            this.nudtempo.Size = new System.Drawing.Size(56, 23);
            this.nudtempo.TabIndex = 4;
            // 
            // chkAutoPlay
            // 
            this.chkAutoPlay.Location = new System.Drawing.Point(429, 8);
            this.chkAutoPlay.Margin = new System.Windows.Forms.Padding(18, 8, 10, 0);
            this.chkAutoPlay.Name = "chkAutoPlay";
            this.chkAutoPlay.Size = new System.Drawing.Size(86, 28);
            this.chkAutoPlay.TabIndex = 5;
            this.chkAutoPlay.Text = "Auto Play";
            this.chkAutoPlay.UseVisualStyleBackColor = false;
            // 
            // btnHistory
            // 
            this.btnHistory.Location = new System.Drawing.Point(525, 6);
            this.btnHistory.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
            this.btnHistory.Name = "btnHistory";
            this.btnHistory.Size = new System.Drawing.Size(88, 28);
            this.btnHistory.TabIndex = 6;
            this.btnHistory.Text = "History";
            this.btnHistory.UseVisualStyleBackColor = true;
            // 
            // btnOnlineRequests
            // 
            this.btnOnlineRequests.Location = new System.Drawing.Point(621, 6);
            this.btnOnlineRequests.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
            this.btnOnlineRequests.Name = "btnOnlineRequests";
            this.btnOnlineRequests.Size = new System.Drawing.Size(128, 28);
            this.btnOnlineRequests.TabIndex = 7;
            this.btnOnlineRequests.Text = "Online Requests";
            this.btnOnlineRequests.UseVisualStyleBackColor = true;
            // 
            // lblOnlineRequestsBadge
            // 
            this.lblOnlineRequestsBadge.BackColor = System.Drawing.Color.Red;
            this.lblOnlineRequestsBadge.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            this.lblOnlineRequestsBadge.ForeColor = System.Drawing.Color.White;
            this.lblOnlineRequestsBadge.Location = new System.Drawing.Point(757, 8);
            this.lblOnlineRequestsBadge.Margin = new System.Windows.Forms.Padding(0, 8, 8, 0);
            this.lblOnlineRequestsBadge.Name = "lblOnlineRequestsBadge";
            this.lblOnlineRequestsBadge.Size = new System.Drawing.Size(24, 24);
            this.lblOnlineRequestsBadge.TabIndex = 8;
            this.lblOnlineRequestsBadge.Text = "0";
            this.lblOnlineRequestsBadge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOnlineRequestsBadge.Visible = false;
            // 
            // btnTogglePreview
            // 
            this.btnTogglePreview.Location = new System.Drawing.Point(789, 6);
            this.btnTogglePreview.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.btnTogglePreview.Name = "btnTogglePreview";
            this.btnTogglePreview.Size = new System.Drawing.Size(112, 28);
            this.btnTogglePreview.TabIndex = 9;
            this.btnTogglePreview.Text = "Hide Preview";
            this.btnTogglePreview.UseVisualStyleBackColor = true;
            // 
            // tbFileName
            // 
            this.tbFileName.Location = new System.Drawing.Point(17, 119);
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.ReadOnly = true;
            this.tbFileName.Size = new System.Drawing.Size(309, 23);
            this.tbFileName.TabIndex = 10;
            this.tbFileName.Visible = false;
            // 
            // btBrowse
            // 
            this.btBrowse.Location = new System.Drawing.Point(332, 119);
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new System.Drawing.Size(75, 23);
            this.btBrowse.TabIndex = 11;
            this.btBrowse.Text = "Browse...";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Visible = false;
            // 
            // dbImport
            // 
            this.dbImport.Location = new System.Drawing.Point(413, 119);
            this.dbImport.Name = "dbImport";
            this.dbImport.Size = new System.Drawing.Size(75, 23);
            this.dbImport.TabIndex = 12;
            this.dbImport.Text = "Import to DB";
            this.dbImport.UseVisualStyleBackColor = true;
            this.dbImport.Visible = false;
            // 
            // lblCurrentSong
            // 
            this.lblCurrentSong.Location = new System.Drawing.Point(494, 119);
            this.lblCurrentSong.Name = "lblCurrentSong";
            this.lblCurrentSong.Size = new System.Drawing.Size(100, 23);
            this.lblCurrentSong.TabIndex = 13;
            this.lblCurrentSong.Visible = false;
            // 
            // songsPanel
            // 
            this.songsPanel.Controls.Add(this.splitContainerSongs);
            this.songsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.songsPanel.Location = new System.Drawing.Point(0, 174);
            this.songsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.songsPanel.Name = "songsPanel";
            this.songsPanel.Padding = new System.Windows.Forms.Padding(14, 10, 14, 14);
            this.songsPanel.Size = new System.Drawing.Size(960, 367);
            this.songsPanel.TabIndex = 2;
            // 
            // splitContainerSongs
            // 
            this.splitContainerSongs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerSongs.Location = new System.Drawing.Point(14, 10);
            this.splitContainerSongs.Name = "splitContainerSongs";
            // 
            // splitContainerSongs.Panel1
            // 
            this.splitContainerSongs.Panel1.Controls.Add(this.splitContainerLibrary);
            // 
            // splitContainerSongs.Panel2
            // 
            this.splitContainerSongs.Panel2.Controls.Add(this.dgvSongQueue);
            this.splitContainerSongs.Panel2.Controls.Add(this.PanelQueueButtons);
            this.splitContainerSongs.Panel2.Controls.Add(this.lblSongQueue);
            this.splitContainerSongs.Size = new System.Drawing.Size(932, 343);
            this.splitContainerSongs.SplitterDistance = 578;
            this.splitContainerSongs.SplitterWidth = 6;
            this.splitContainerSongs.TabIndex = 0;
            // 
            // splitContainerLibrary
            // 
            this.splitContainerLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLibrary.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLibrary.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLibrary.Name = "splitContainerLibrary";
            // 
            // splitContainerLibrary.Panel1
            // 
            this.splitContainerLibrary.Panel1.Controls.Add(this.dgvSingers);
            this.splitContainerLibrary.Panel1.Controls.Add(this.singersHeader);
            // 
            // splitContainerLibrary.Panel2
            // 
            this.splitContainerLibrary.Panel2.Controls.Add(this.dgvSongLibrary);
            this.splitContainerLibrary.Panel2.Controls.Add(this.mSongLibraryLabel);
            this.splitContainerLibrary.Panel2.Controls.Add(this.librarySearchPanel);
            this.splitContainerLibrary.Size = new System.Drawing.Size(578, 343);
            this.splitContainerLibrary.SplitterDistance = 185;
            this.splitContainerLibrary.SplitterWidth = 6;
            this.splitContainerLibrary.TabIndex = 0;
            // 
            // dgvSingers
            // 
            this.dgvSingers.AllowUserToAddRows = false;
            this.dgvSingers.AllowUserToDeleteRows = false;
            this.dgvSingers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSingers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.singerId,
            this.singerName,
            this.singerHidden});
            this.dgvSingers.ContextMenuStrip = this.mSingerContextMenu;
            this.dgvSingers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSingers.Location = new System.Drawing.Point(0, 34);
            this.dgvSingers.MultiSelect = false;
            this.dgvSingers.Name = "dgvSingers";
            this.dgvSingers.ReadOnly = true;
            this.dgvSingers.RowHeadersVisible = false;
            this.dgvSingers.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSingers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSingers.ShowCellToolTips = false;
            this.dgvSingers.Size = new System.Drawing.Size(185, 309);
            this.dgvSingers.TabIndex = 1;
            // 
            // singerId
            // 
            this.singerId.HeaderText = "id";
            this.singerId.Name = "singerId";
            this.singerId.ReadOnly = true;
            this.singerId.Visible = false;
            // 
            // singerName
            // 
            this.singerName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.singerName.HeaderText = "Singers";
            this.singerName.Name = "singerName";
            this.singerName.ReadOnly = true;
            // 
            // singerHidden
            // 
            this.singerHidden.HeaderText = "hidden";
            this.singerHidden.Name = "singerHidden";
            this.singerHidden.ReadOnly = true;
            this.singerHidden.Visible = false;
            // 
            // mSingerContextMenu
            // 
            this.mSingerContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mHideSingerMenuItem,
            this.mShowSingerMenuItem,
            this.mSingerSeparator1,
            this.mExportSingersExcelMenuItem,
            this.mExportSingersPdfMenuItem,
            this.toolStripSeparator1,
            this.kamikazeFromSingerListToolStripMenuItem,
            this.kamikazeFromFullLibraryToolStripMenuItem});
            this.mSingerContextMenu.Name = "mSingerContextMenu";
            this.mSingerContextMenu.Size = new System.Drawing.Size(312, 148);
            // 
            // mHideSingerMenuItem
            // 
            this.mHideSingerMenuItem.Name = "mHideSingerMenuItem";
            this.mHideSingerMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mHideSingerMenuItem.Text = "Hide Singer";
            // 
            // mShowSingerMenuItem
            // 
            this.mShowSingerMenuItem.Name = "mShowSingerMenuItem";
            this.mShowSingerMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mShowSingerMenuItem.Text = "Show Singer";
            // 
            // mSingerSeparator1
            // 
            this.mSingerSeparator1.Name = "mSingerSeparator1";
            this.mSingerSeparator1.Size = new System.Drawing.Size(308, 6);
            // 
            // mExportSingersExcelMenuItem
            // 
            this.mExportSingersExcelMenuItem.Name = "mExportSingersExcelMenuItem";
            this.mExportSingersExcelMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mExportSingersExcelMenuItem.Text = "Export Song Library to Excel...";
            // 
            // mExportSingersPdfMenuItem
            // 
            this.mExportSingersPdfMenuItem.Name = "mExportSingersPdfMenuItem";
            this.mExportSingersPdfMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mExportSingersPdfMenuItem.Text = "Export Song Library to PDF...";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(308, 6);
            // 
            // kamikazeFromSingerListToolStripMenuItem
            // 
            this.kamikazeFromSingerListToolStripMenuItem.Name = "kamikazeFromSingerListToolStripMenuItem";
            this.kamikazeFromSingerListToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Control)));
            this.kamikazeFromSingerListToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.kamikazeFromSingerListToolStripMenuItem.Text = "Kamikaze (From Singer Library)";
            // 
            // kamikazeFromFullLibraryToolStripMenuItem
            // 
            this.kamikazeFromFullLibraryToolStripMenuItem.Name = "kamikazeFromFullLibraryToolStripMenuItem";
            this.kamikazeFromFullLibraryToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Control)));
            this.kamikazeFromFullLibraryToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.kamikazeFromFullLibraryToolStripMenuItem.Text = "Kamikaze (From Full Library)";
            // 
            // singersHeader
            // 
            this.singersHeader.ColumnCount = 3;
            this.singersHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.singersHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.singersHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.singersHeader.Controls.Add(this.chkShowAllSingers, 1, 0);
            this.singersHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.singersHeader.Location = new System.Drawing.Point(0, 0);
            this.singersHeader.Margin = new System.Windows.Forms.Padding(0);
            this.singersHeader.Name = "singersHeader";
            this.singersHeader.RowCount = 1;
            this.singersHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.singersHeader.Size = new System.Drawing.Size(185, 34);
            this.singersHeader.TabIndex = 0;
            // 
            // chkShowAllSingers
            // 
            this.chkShowAllSingers.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkShowAllSingers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkShowAllSingers.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkShowAllSingers.Font = new System.Drawing.Font("Segoe UI Semibold", 8.5F, System.Drawing.FontStyle.Bold);
            this.chkShowAllSingers.Location = new System.Drawing.Point(30, 5);
            this.chkShowAllSingers.Margin = new System.Windows.Forms.Padding(0, 5, 6, 5);
            this.chkShowAllSingers.Name = "chkShowAllSingers";
            this.chkShowAllSingers.Size = new System.Drawing.Size(100, 24);
            this.chkShowAllSingers.TabIndex = 1;
            this.chkShowAllSingers.Text = "Limited View";
            this.chkShowAllSingers.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkShowAllSingers.UseVisualStyleBackColor = true;
            // 
            // dgvSongLibrary
            // 
            this.dgvSongLibrary.AllowUserToAddRows = false;
            this.dgvSongLibrary.AllowUserToDeleteRows = false;
            this.dgvSongLibrary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSongLibrary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.artist,
            this.song,
            this.discid,
            this.location});
            this.dgvSongLibrary.ContextMenuStrip = this.mSongLibraryContextMenu;
            this.dgvSongLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSongLibrary.Location = new System.Drawing.Point(0, 76);
            this.dgvSongLibrary.MultiSelect = false;
            this.dgvSongLibrary.Name = "dgvSongLibrary";
            this.dgvSongLibrary.ReadOnly = true;
            this.dgvSongLibrary.RowHeadersVisible = false;
            this.dgvSongLibrary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSongLibrary.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSongLibrary.ShowCellToolTips = false;
            this.dgvSongLibrary.Size = new System.Drawing.Size(387, 267);
            this.dgvSongLibrary.TabIndex = 2;
            // 
            // id
            // 
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // artist
            // 
            this.artist.HeaderText = "Artist";
            this.artist.Name = "artist";
            this.artist.ReadOnly = true;
            // 
            // song
            // 
            this.song.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.song.HeaderText = "Song";
            this.song.Name = "song";
            this.song.ReadOnly = true;
            // 
            // discid
            // 
            this.discid.HeaderText = "DiscID";
            this.discid.Name = "discid";
            this.discid.ReadOnly = true;
            // 
            // location
            // 
            this.location.HeaderText = "location";
            this.location.Name = "location";
            this.location.ReadOnly = true;
            this.location.Visible = false;
            // 
            // mSongLibraryContextMenu
            // 
            this.mSongLibraryContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mEditSongMenuItem,
            this.mSongLibrarySeparator1,
            this.mAddSongToSingerMenuItem,
            this.mRemoveSongFromSingerMenuItem});
            this.mSongLibraryContextMenu.Name = "mSongLibraryContextMenu";
            this.mSongLibraryContextMenu.Size = new System.Drawing.Size(230, 76);
            // 
            // mEditSongMenuItem
            // 
            this.mEditSongMenuItem.Name = "mEditSongMenuItem";
            this.mEditSongMenuItem.Size = new System.Drawing.Size(229, 22);
            this.mEditSongMenuItem.Text = "Edit Song...";
            // 
            // mSongLibrarySeparator1
            // 
            this.mSongLibrarySeparator1.Name = "mSongLibrarySeparator1";
            this.mSongLibrarySeparator1.Size = new System.Drawing.Size(226, 6);
            // 
            // mAddSongToSingerMenuItem
            // 
            this.mAddSongToSingerMenuItem.Name = "mAddSongToSingerMenuItem";
            this.mAddSongToSingerMenuItem.Size = new System.Drawing.Size(229, 22);
            this.mAddSongToSingerMenuItem.Text = "Add to Singer Library...";
            // 
            // mRemoveSongFromSingerMenuItem
            // 
            this.mRemoveSongFromSingerMenuItem.Name = "mRemoveSongFromSingerMenuItem";
            this.mRemoveSongFromSingerMenuItem.Size = new System.Drawing.Size(229, 22);
            this.mRemoveSongFromSingerMenuItem.Text = "Remove from Singer\'s Library";
            // 
            // mSongLibraryLabel
            // 
            this.mSongLibraryLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mSongLibraryLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold);
            this.mSongLibraryLabel.Location = new System.Drawing.Point(0, 46);
            this.mSongLibraryLabel.Name = "mSongLibraryLabel";
            this.mSongLibraryLabel.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.mSongLibraryLabel.Size = new System.Drawing.Size(387, 30);
            this.mSongLibraryLabel.TabIndex = 1;
            this.mSongLibraryLabel.Text = "Song Library";
            this.mSongLibraryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // librarySearchPanel
            // 
            this.librarySearchPanel.ColumnCount = 2;
            this.librarySearchPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.librarySearchPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.librarySearchPanel.Controls.Add(this.SearchBox, 0, 0);
            this.librarySearchPanel.Controls.Add(this.SearchButton, 1, 0);
            this.librarySearchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.librarySearchPanel.Location = new System.Drawing.Point(0, 0);
            this.librarySearchPanel.Margin = new System.Windows.Forms.Padding(0);
            this.librarySearchPanel.Name = "librarySearchPanel";
            this.librarySearchPanel.RowCount = 1;
            this.librarySearchPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.librarySearchPanel.Size = new System.Drawing.Size(387, 46);
            this.librarySearchPanel.TabIndex = 0;
            // 
            // SearchBox
            // 
            this.SearchBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SearchBox.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.SearchBox.Location = new System.Drawing.Point(8, 9);
            this.SearchBox.Margin = new System.Windows.Forms.Padding(8, 9, 8, 9);
            this.SearchBox.Name = "SearchBox";
            this.SearchBox.Size = new System.Drawing.Size(275, 25);
            this.SearchBox.TabIndex = 0;
            // 
            // SearchButton
            // 
            this.SearchButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SearchButton.Location = new System.Drawing.Point(291, 8);
            this.SearchButton.Margin = new System.Windows.Forms.Padding(0, 8, 8, 8);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(88, 30);
            this.SearchButton.TabIndex = 1;
            this.SearchButton.Text = "Search";
            this.SearchButton.UseVisualStyleBackColor = true;
            // 
            // dgvSongQueue
            // 
            this.dgvSongQueue.AllowUserToAddRows = false;
            this.dgvSongQueue.AllowUserToDeleteRows = false;
            this.dgvSongQueue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSongQueue.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.queueArtist,
            this.queueSong,
            this.queueLocation,
            this.queueSinger});
            this.dgvSongQueue.ContextMenuStrip = this.mSongQueueContextMenu;
            this.dgvSongQueue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSongQueue.Location = new System.Drawing.Point(0, 30);
            this.dgvSongQueue.MultiSelect = false;
            this.dgvSongQueue.Name = "dgvSongQueue";
            this.dgvSongQueue.ReadOnly = true;
            this.dgvSongQueue.RowHeadersVisible = false;
            this.dgvSongQueue.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSongQueue.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSongQueue.ShowCellToolTips = false;
            this.dgvSongQueue.Size = new System.Drawing.Size(348, 267);
            this.dgvSongQueue.TabIndex = 1;
            // 
            // queueSong
            // 
            this.queueSong.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.queueSong.HeaderText = "Song";
            this.queueSong.Name = "queueSong";
            this.queueSong.ReadOnly = true;
            this.queueSong.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // queueArtist
            // 
            this.queueArtist.HeaderText = "Artist";
            this.queueArtist.Name = "queueArtist";
            this.queueArtist.ReadOnly = true;
            this.queueArtist.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // queueLocation
            // 
            this.queueLocation.HeaderText = "location";
            this.queueLocation.Name = "queueLocation";
            this.queueLocation.ReadOnly = true;
            this.queueLocation.Visible = false;
            // 
            // queueSinger
            // 
            this.queueSinger.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.queueSinger.HeaderText = "Singer";
            this.queueSinger.Name = "queueSinger";
            this.queueSinger.ReadOnly = true;
            this.queueSinger.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // mSongQueueContextMenu
            // 
            this.mSongQueueContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mEditQueueSingerMenuItem});
            this.mSongQueueContextMenu.Name = "mSongQueueContextMenu";
            this.mSongQueueContextMenu.Size = new System.Drawing.Size(175, 26);
            // 
            // mEditQueueSingerMenuItem
            // 
            this.mEditQueueSingerMenuItem.Name = "mEditQueueSingerMenuItem";
            this.mEditQueueSingerMenuItem.Size = new System.Drawing.Size(174, 22);
            this.mEditQueueSingerMenuItem.Text = "Edit Singer Name...";
            // 
            // PanelQueueButtons
            // 
            this.PanelQueueButtons.Controls.Add(this.queueButtonLayout);
            this.PanelQueueButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelQueueButtons.Location = new System.Drawing.Point(0, 297);
            this.PanelQueueButtons.Name = "PanelQueueButtons";
            this.PanelQueueButtons.Padding = new System.Windows.Forms.Padding(8, 7, 8, 8);
            this.PanelQueueButtons.Size = new System.Drawing.Size(348, 46);
            this.PanelQueueButtons.TabIndex = 2;
            // 
            // queueButtonLayout
            // 
            this.queueButtonLayout.ColumnCount = 4;
            this.queueButtonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.queueButtonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.queueButtonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.queueButtonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.queueButtonLayout.Controls.Add(this.btnQueueStartSkip, 0, 0);
            this.queueButtonLayout.Controls.Add(this.btnQueueMoveUp, 1, 0);
            this.queueButtonLayout.Controls.Add(this.btnQueueMoveDown, 2, 0);
            this.queueButtonLayout.Controls.Add(this.btnQueueRemove, 3, 0);
            this.queueButtonLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queueButtonLayout.Location = new System.Drawing.Point(8, 7);
            this.queueButtonLayout.Margin = new System.Windows.Forms.Padding(0);
            this.queueButtonLayout.Name = "queueButtonLayout";
            this.queueButtonLayout.RowCount = 1;
            this.queueButtonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.queueButtonLayout.Size = new System.Drawing.Size(332, 31);
            this.queueButtonLayout.TabIndex = 0;
            // 
            // btnQueueStartSkip
            // 
            this.btnQueueStartSkip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnQueueStartSkip.Location = new System.Drawing.Point(0, 0);
            this.btnQueueStartSkip.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.btnQueueStartSkip.Name = "btnQueueStartSkip";
            this.btnQueueStartSkip.Size = new System.Drawing.Size(86, 31);
            this.btnQueueStartSkip.TabIndex = 0;
            this.btnQueueStartSkip.Text = "Start";
            this.btnQueueStartSkip.UseVisualStyleBackColor = true;
            // 
            // btnQueueMoveUp
            // 
            this.btnQueueMoveUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnQueueMoveUp.Location = new System.Drawing.Point(92, 0);
            this.btnQueueMoveUp.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.btnQueueMoveUp.Name = "btnQueueMoveUp";
            this.btnQueueMoveUp.Size = new System.Drawing.Size(67, 31);
            this.btnQueueMoveUp.TabIndex = 1;
            this.btnQueueMoveUp.Text = "Up";
            this.btnQueueMoveUp.UseVisualStyleBackColor = true;
            // 
            // btnQueueMoveDown
            // 
            this.btnQueueMoveDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnQueueMoveDown.Location = new System.Drawing.Point(165, 0);
            this.btnQueueMoveDown.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.btnQueueMoveDown.Name = "btnQueueMoveDown";
            this.btnQueueMoveDown.Size = new System.Drawing.Size(67, 31);
            this.btnQueueMoveDown.TabIndex = 2;
            this.btnQueueMoveDown.Text = "Down";
            this.btnQueueMoveDown.UseVisualStyleBackColor = true;
            // 
            // btnQueueRemove
            // 
            this.btnQueueRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnQueueRemove.Location = new System.Drawing.Point(238, 0);
            this.btnQueueRemove.Margin = new System.Windows.Forms.Padding(0);
            this.btnQueueRemove.Name = "btnQueueRemove";
            this.btnQueueRemove.Size = new System.Drawing.Size(94, 31);
            this.btnQueueRemove.TabIndex = 3;
            this.btnQueueRemove.Text = "Remove";
            this.btnQueueRemove.UseVisualStyleBackColor = true;
            // 
            // lblSongQueue
            // 
            this.lblSongQueue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSongQueue.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold);
            this.lblSongQueue.Location = new System.Drawing.Point(0, 0);
            this.lblSongQueue.Name = "lblSongQueue";
            this.lblSongQueue.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.lblSongQueue.Size = new System.Drawing.Size(348, 30);
            this.lblSongQueue.TabIndex = 0;
            this.lblSongQueue.Text = "Song Queue";
            this.lblSongQueue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mLocateSongMenuItem
            // 
            this.mLocateSongMenuItem.Name = "mLocateSongMenuItem";
            this.mLocateSongMenuItem.Size = new System.Drawing.Size(236, 22);
            this.mLocateSongMenuItem.Text = "Locate Song...";
            // 
            // mSongLibrarySeparator2
            // 
            this.mSongLibrarySeparator2.Name = "mSongLibrarySeparator2";
            this.mSongLibrarySeparator2.Size = new System.Drawing.Size(233, 6);
            // 
            // mRemoveSongFromDatabaseMenuItem
            // 
            this.mRemoveSongFromDatabaseMenuItem.Name = "mRemoveSongFromDatabaseMenuItem";
            this.mRemoveSongFromDatabaseMenuItem.Size = new System.Drawing.Size(236, 22);
            this.mRemoveSongFromDatabaseMenuItem.Text = "Remove Song from Database...";
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "OpenFileDialog1";
            // 
            // Timer1
            // 
            this.Timer1.Interval = 50;
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check for Updates";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(960, 541);
            this.Controls.Add(this.mRootLayout);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mMainMenu;
            this.MinimumSize = new System.Drawing.Size(960, 580);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = DefaultIdleOverlayText;
            this.mRootLayout.ResumeLayout(false);
            this.mRootLayout.PerformLayout();
            this.mMainMenu.ResumeLayout(false);
            this.mMainMenu.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.headerLayout.ResumeLayout(false);
            this.nowPlayingRow.ResumeLayout(false);
            this.seekRow.ResumeLayout(false);
            this.seekRow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbTrackPosition)).EndInit();
            this.transportRow.ResumeLayout(false);
            this.transportPanel.ResumeLayout(false);
            this.transportToolStrip.ResumeLayout(false);
            this.transportToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudtempo)).EndInit();
            this.songsPanel.ResumeLayout(false);
            this.splitContainerSongs.Panel1.ResumeLayout(false);
            this.splitContainerSongs.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSongs)).EndInit();
            this.splitContainerSongs.ResumeLayout(false);
            this.splitContainerLibrary.Panel1.ResumeLayout(false);
            this.splitContainerLibrary.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLibrary)).EndInit();
            this.splitContainerLibrary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSingers)).EndInit();
            this.mSingerContextMenu.ResumeLayout(false);
            this.singersHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSongLibrary)).EndInit();
            this.mSongLibraryContextMenu.ResumeLayout(false);
            this.librarySearchPanel.ResumeLayout(false);
            this.librarySearchPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSongQueue)).EndInit();
            this.mSongQueueContextMenu.ResumeLayout(false);
            this.PanelQueueButtons.ResumeLayout(false);
            this.queueButtonLayout.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
