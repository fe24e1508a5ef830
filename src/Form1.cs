/*
 * The main window of a karaoke player: it holds playback, queue, settings and online-request
 * state, connects designer-built controls to their handlers, and restyles the header, grids and
 * queue buttons in code. The constructor first lets the designer create the controls, then styles
 * them, then subscribes every handler and sets timer intervals, and only then updates queue
 * buttons and key/tempo controls. Playback state lives in plain fields shared by the handlers. The
 * pause and stop flags are volatile so they can be read from outside the UI thread. Styling runs
 * inside a suspended layout, and a finally block resumes it even if a styling helper throws.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using CDGNet;
using Un4seen.Bass;
using System.Web.Script.Serialization;
using ICSharpCode.SharpZipLib.Zip;
namespace DorraBex
{
	public partial class Form1 : Form
	{
		private CDGNet.CDGFile mCDGFile;
		/// <summary>
		/// Volatile, as is mStop: each read sees the latest write from any thread without a lock.
		/// This gives visibility only, not atomic read-modify-write.
		/// </summary>
		private volatile bool mPaused;
		private long mFrameCount;
		private volatile bool mStop;
		private string mCDGFileName;
		private string mMP3FileName;
		private string mTempDir;
		/// <summary>
		/// An int handle, the form in which the Bass library hands out streams, rather than an
		/// object reference.
		/// </summary>
		private int mMP3Stream;
		private bool mUserSeeking;
		private long mCurrentTrackDurationMs;
		private Task mCdgPlaybackTask;
		private bool mPlayInProgress;
		private string mPendingPlaybackFile;
		private string mPendingPlaybackSongName;
		private string mPendingPlaybackArtistName;
		private string mPendingPlaybackSingerName;
		private bool mPendingPlaybackFromQueue;
		private bool mCurrentPlaybackFromQueue;
		private string mCurrentPlaybackSongName;
		private string mCurrentPlaybackArtistName;
		private string mCurrentPlaybackSingerName;
		private bool mQueueAutoStartPending;
		/// <summary>
		/// Starts at -1 rather than 0, so the initial state cannot be mistaken for a real seek to
		/// the very start of the track.
		/// </summary>
		private long mCdgSeekPositionMs = -1;
		private bool mPreviewPositionInitialized;
		private bool mPreviewVisible = true;
		private const int AllSongsSingerId = 0;
		private const int DatabaseSchemaVersion = 14;
		/// <summary>
		/// Setting keys follow. Each is a distinct string, and renaming one changes the name under
		/// which that value is looked up.
		/// </summary>
		private const string AutoPlaySettingKey = "AutoPlay";
		private const string PreviewVisibleSettingKey = "PreviewVisible";
		private const string ShowAllSingersSettingKey = "ShowAllSingers";
		private const string MainVideoMonitorSettingKey = "MainVideoMonitor";
		private const string MainVideoFullScreenSettingKey = "MainVideoFullScreen";
		private const string MainVideoLeftSettingKey = "MainVideoLeft";
		private const string MainVideoTopSettingKey = "MainVideoTop";
		private const string MainVideoWidthSettingKey = "MainVideoWidth";
		private const string MainVideoHeightSettingKey = "MainVideoHeight";
		private const string FadeOutDurationSettingKey = "FadeOutDurationMs";
		private const string IdleOverlayEnabledSettingKey = "IdleOverlayEnabled";
		private const string IdleOverlayTextSettingKey = "IdleOverlayText";
		private const string IdleOverlayImagePathSettingKey = "IdleOverlayImagePath";
		private const string QueueTickerEnabledSettingKey = "QueueTickerEnabled";
		private const string QueueTickerSongCountSettingKey = "QueueTickerSongCount";
		private const string RequestQrCodeEnabledSettingKey = "RequestQrCodeEnabled";
		private const string OnlineApiBaseUrlSettingKey = "OnlineApiBaseUrl";
		private const string OnlineAuthTokenSettingKey = "OnlineAuthToken";
		private const string OnlineUserNameSettingKey = "OnlineUserName";
		private const string OnlineHostNameSettingKey = "OnlineHostName";
		private const string OnlineRequestUrlSettingKey = "OnlineRequestUrl";
		private const string OnlineRequestsLeftSettingKey = "OnlineRequestsLeft";
		private const string OnlineRequestsTopSettingKey = "OnlineRequestsTop";
		private const string OnlineRequestsWidthSettingKey = "OnlineRequestsWidth";
		private const string OnlineRequestsHeightSettingKey = "OnlineRequestsHeight";
		/// <summary>
		/// The default of 1500 ms is a 1.5-second fade, well under the 10000 ms ceiling. Queue
		/// ticker counts likewise default to 5 within a maximum of 20.
		/// </summary>
		private const int DefaultFadeOutDurationMs = 1500;
		private const int MaximumFadeOutDurationMs = 10000;
		private const int DefaultQueueTickerSongCount = 5;
		private const int MaximumQueueTickerSongCount = 20;
		/// <summary>
		/// 30000 ms, so the badge timer ticks at most once every 30 seconds once started.
		/// </summary>
		private const int OnlineRequestRefreshIntervalMs = 30000;
		private const string DefaultIdleOverlayText = "KaraokeDJ Pro";
		private const string DefaultOnlineApiBaseUrl = "https://www.requests-service.example";

		private int mMainVideoMonitorIndex;
		private bool mMainVideoFullScreen;
		/// <summary>
		/// Rectangle is a struct and cannot be null, so mHasMainVideoWindowBounds records whether
		/// this value holds real saved bounds or just the default empty rectangle.
		/// </summary>
		private Rectangle mMainVideoWindowBounds;
		private bool mHasMainVideoWindowBounds;
		private bool mFadeStopInProgress;
		private OnlineRequestsForm mOnlineRequestsForm;
		private bool mOnlineRequestBadgeRefreshInProgress;
		private int mOnlineWaitingRequestCount;
		/// <summary>
		/// These start from the constants above, so the form has usable values before any saved
		/// settings are applied.
		/// </summary>
		private int mFadeOutDurationMs = DefaultFadeOutDurationMs;
		private bool mIdleOverlayEnabled = true;
		private string mIdleOverlayText = DefaultIdleOverlayText;
		private string mIdleOverlayImagePath = string.Empty;
		private bool mQueueTickerEnabled = true;
		private int mQueueTickerSongCount = DefaultQueueTickerSongCount;
		private bool mRequestQrCodeEnabled = true;
		private string mOnlineApiBaseUrl = DefaultOnlineApiBaseUrl;
		private string mOnlineAuthToken = string.Empty;
		private string mOnlineUserName = string.Empty;
		private string mOnlineHostName = string.Empty;
		private string mOnlineRequestUrl = string.Empty;
		private string mSoftwareLicenseKey = string.Empty;
		private string mSoftwareLicenseRegisteredName = string.Empty;
		private string mSelectedSingerName = string.Empty;
		private bool mSoftwareLicenseActivated;
		private bool mUnregisteredReminderOpen;

		/// <summary>
		/// Created once with the form and never replaced (readonly). The main window starts at
		/// 803×494 and the preview at 320×180.
		/// </summary>
		private readonly VideoWindow mVideoWindow = new VideoWindow("Main Video", new Size(803, 494), true);
		private readonly VideoWindow mPreviewVideoWindow = new VideoWindow("Preview", new Size(320, 180), false);
		/// <summary>
		/// WinForms timers raise Tick on the UI thread, so their handlers can touch controls
		/// directly. Intervals are set in the constructor.
		/// </summary>
		private readonly System.Windows.Forms.Timer mPreviewSyncTimer = new System.Windows.Forms.Timer();
		private readonly System.Windows.Forms.Timer mTrackPositionTimer = new System.Windows.Forms.Timer();
		private readonly System.Windows.Forms.Timer mOnlineRequestBadgeTimer = new System.Windows.Forms.Timer();
		private readonly System.Windows.Forms.Timer mUnregisteredReminderTimer = new System.Windows.Forms.Timer();
		private bool mBassInitialized;
		/// <summary>
		/// Never null once the constructor has run, because a null argument is replaced by an empty
		/// array.
		/// </summary>
		private readonly string[] mCommandLineArgs;
		private int mSelectedSingerId;
		private bool mLoadingSingers;
		private bool mLoadingSettings;
		private bool mLoadingQueue;
		private bool mStartupInitialized;

		/// <summary>
		/// Container the designer uses for components that need disposing along with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		internal TableLayoutPanel mRootLayout;
		internal MenuStrip mMainMenu;
		internal ToolStripMenuItem mFileMenuItem;
		internal ToolStripMenuItem mFileOpenMenuItem;
		internal ToolStripMenuItem mFileImportMenuItem;
		internal ToolStripMenuItem mFileSettingsMenuItem;
		private ToolStripSeparator mFileSeparator;
		internal ToolStripMenuItem mFileExitMenuItem;
		internal ToolStripMenuItem mHelpMenuItem;
		internal ToolStripMenuItem mHelpDocumentationMenuItem;
		internal ToolStripMenuItem mHelpAboutMenuItem;
		internal ToolStripLabel mLicenseStatusLabel;
		internal Panel headerPanel;
		internal TableLayoutPanel headerLayout;
		internal TableLayoutPanel nowPlayingRow;
		internal Label lblCurrentSinger;
		internal Label lblCurrentArtist;
		internal TableLayoutPanel seekRow;
		internal TrackBar trbTrackPosition;
		internal Label lblTrackTime;
		internal TableLayoutPanel transportRow;
		internal FlowLayoutPanel transportPanel;
		internal ToolStrip transportToolStrip;
		internal ToolStripButton tsbPlay;
		internal ToolStripButton tsbStop;
		internal ToolStripButton tsbPause;
		internal Label lblKey;
		internal NumericUpDown nudKey;
		internal Label lblTempo;
		internal NumericUpDown nudtempo;
		internal CheckBox chkAutoPlay;
		internal Button btnHistory;
		internal Button btnOnlineRequests;
		internal Label lblOnlineRequestsBadge;
		internal Button btnTogglePreview;
		internal TextBox tbFileName;
		internal Button btBrowse;
		internal Button dbImport;
		internal Label lblCurrentSong;
		internal Panel songsPanel;
		internal SplitContainer splitContainerSongs;
		internal SplitContainer splitContainerLibrary;
		internal DataGridView dgvSingers;
		internal DataGridViewTextBoxColumn singerIdColumn;
		internal DataGridViewTextBoxColumn singerNameColumn;
		internal DataGridViewTextBoxColumn singerHiddenColumn;
		internal TableLayoutPanel singersHeader;
		internal CheckBox chkShowAllSingers;
		internal DataGridView dgvSongLibrary;
		internal DataGridViewTextBoxColumn id;
		internal DataGridViewTextBoxColumn artist;
		internal DataGridViewTextBoxColumn song;
		internal DataGridViewTextBoxColumn discid;
		internal DataGridViewTextBoxColumn location;
		internal Label mSongLibraryLabel;
		internal TableLayoutPanel librarySearchPanel;
		internal TextBox SearchBox;
		internal Button SearchButton;
		internal DataGridView dgvSongQueue;
		internal DataGridViewTextBoxColumn queueSong;
		internal DataGridViewTextBoxColumn queueArtist;
		internal DataGridViewTextBoxColumn queueLocation;
		internal DataGridViewTextBoxColumn queueSingerColumn;
		internal Panel PanelQueueButtons;
		internal TableLayoutPanel queueButtonLayout;
		internal Button btnQueueStartSkip;
		internal Button btnQueueMoveUp;
		internal Button btnQueueMoveDown;
		internal Button btnQueueRemove;
		internal Label lblSongQueue;
		internal OpenFileDialog openFileDialog;
		internal System.Windows.Forms.Timer Timer1;
		internal ContextMenuStrip mSongLibraryContextMenu;
		internal ToolStripMenuItem mEditSongMenuItem;
		internal ToolStripMenuItem mAddSongToSingerMenuItem;
		internal ToolStripMenuItem mRemoveSongFromSingerMenuItem;
		private ToolStripSeparator mSongLibrarySeparator1;
		internal ToolStripMenuItem mLocateSongMenuItem;
		private ToolStripSeparator mSongLibrarySeparator2;
		internal ToolStripMenuItem mRemoveSongFromDatabaseMenuItem;
		internal ContextMenuStrip mSingerContextMenu;
		internal ToolStripMenuItem mHideSingerMenuItem;
		internal ToolStripMenuItem mShowSingerMenuItem;
		private ToolStripSeparator mSingerSeparator1;
		internal ToolStripMenuItem mExportSingersExcelMenuItem;
		internal ToolStripMenuItem mExportSingersPdfMenuItem;
		internal DataGridViewTextBoxColumn queueSinger;
		private DataGridViewTextBoxColumn singerId;
		private DataGridViewTextBoxColumn singerName;
		private DataGridViewTextBoxColumn singerHidden;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem kamikazeFromSingerListToolStripMenuItem;
		private ToolStripMenuItem kamikazeFromFullLibraryToolStripMenuItem;
		internal ContextMenuStrip mSongQueueContextMenu;
		internal ToolStripMenuItem mEditQueueSingerMenuItem;
		private ToolStripMenuItem checkForUpdatesToolStripMenuItem;

		/// <summary>
		/// Chains to the main constructor with Environment.GetCommandLineArgs(), whose first
		/// element is the program path, not a user argument.
		/// </summary>
		public Form1() : this(Environment.GetCommandLineArgs())
		{
		}

		public Form1(string[] commandLineArgs)
		{
			// Null becomes an empty array, so later code can read the arguments without a null
			// check.
			mCommandLineArgs = commandLineArgs ?? new string[0];
			// Must come first: it creates every control that the following lines dereference.
			// Moving any later line above it would throw NullReferenceException.
			InitializeComponent();
			// InitializeMainMenu also runs inside ApplyMainFormDesign. It only assigns properties,
			// so the second run leaves the same state.
			InitializeMainMenu();
			ApplyMainFormDesign();

			// Handlers are attached only after ApplyMainFormDesign, so property changes made while
			// styling raise no handler code. In WinForms, Load fires before the first display,
			// Shown after it, and FormClosing (which can cancel) before FormClosed.
			Load += Form1_Load;
			Shown += Form1_Shown;
			FormClosing += Form1_FormClosing;
			FormClosed += Form1_FormClosed;

			mFileOpenMenuItem.Click += FileOpenMenuItem_Click;
			mFileImportMenuItem.Click += FileImportMenuItem_Click;
			mFileSettingsMenuItem.Click += FileSettingsMenuItem_Click;
			mFileExitMenuItem.Click += FileExitMenuItem_Click;
			mHelpDocumentationMenuItem.Click += HelpDocumentationMenuItem_Click;
			checkForUpdatesToolStripMenuItem.Click += checkForUpdatesToolStripMenuItem_Click;
			mHelpAboutMenuItem.Click += HelpAboutMenuItem_Click;

			// Button captions are set here in code, replacing whatever text the designer assigned.
			btnHistory.Text = "History";
			btnHistory.Click += btnHistory_Click;
			btnOnlineRequests.Text = "Online Requests";
			btnOnlineRequests.Click += btnOnlineRequests_Click;
			// Subscribed after StyleOnlineRequestBadge has already sized the badge during
			// ApplyMainFormDesign, so that first sizing does not reach this handler.
			lblOnlineRequestsBadge.Resize += lblOnlineRequestsBadge_Resize;

			tsbPlay.Click += tsbPlay_Click;
			tsbStop.Click += tsbStop_Click;
			tsbPause.Click += tsbPause_Click;
			// Scroll reports thumb moves, while MouseDown and MouseUp bracket a drag. Together
			// they let handlers tell user dragging apart from position updates.
			trbTrackPosition.Scroll += trbTrackPosition_Scroll;
			trbTrackPosition.MouseDown += trbTrackPosition_MouseDown;
			trbTrackPosition.MouseUp += trbTrackPosition_MouseUp;
			nudKey.ValueChanged += nudKey_ValueChanged;
			nudtempo.ValueChanged += nudtempo_ValueChanged;
			tbFileName.TextChanged += tbFileName_TextChanged;

			// DataGridView raises SortCompare only when the grid has no DataSource and is not in
			// virtual mode.
			dgvSongLibrary.CellDoubleClick += dgvSongLibrary_CellDoubleClick;
			dgvSongLibrary.CellMouseDown += dgvSongLibrary_CellMouseDown;
			dgvSongLibrary.SortCompare += dgvSongLibrary_SortCompare;
			SearchButton.Click += SearchButton_Click;
			SearchBox.KeyDown += SearchBox_KeyDown;
			chkAutoPlay.CheckedChanged += chkAutoPlay_CheckedChanged;
			chkShowAllSingers.CheckedChanged += chkShowAllSingers_CheckedChanged;
			btnTogglePreview.Click += btnTogglePreview_Click;

			btnQueueStartSkip.Click += btnQueueStartSkip_Click;
			btnQueueMoveUp.Click += btnQueueMoveUp_Click;
			btnQueueMoveDown.Click += btnQueueMoveDown_Click;
			btnQueueRemove.Click += btnQueueRemove_Click;
			dgvSongQueue.SelectionChanged += dgvSongQueue_SelectionChanged;
			dgvSongQueue.CellMouseDown += dgvSongQueue_CellMouseDown;
			// Drag events reach these handlers only while the grid's AllowDrop is true.
			dgvSongQueue.DragEnter += dgvSongQueue_DragEnter;
			dgvSongQueue.DragDrop += dgvSongQueue_DragDrop;
			dgvSingers.SelectionChanged += dgvSingers_SelectionChanged;
			dgvSingers.CellMouseDown += dgvSingers_CellMouseDown;

			mSongLibraryContextMenu.Opening += SongLibraryContextMenu_Opening;
			mEditSongMenuItem.Click += EditSongMenuItem_Click;
			mAddSongToSingerMenuItem.Click += AddSongToSingerMenuItem_Click;
			mRemoveSongFromSingerMenuItem.Click += RemoveSongFromSingerMenuItem_Click;
			// Assigning ContextMenuStrip makes right-click open the menu. Its Opening event fires
			// before display and can cancel it.
			dgvSongLibrary.ContextMenuStrip = mSongLibraryContextMenu;

			mSongQueueContextMenu.Opening += SongQueueContextMenu_Opening;
			mEditQueueSingerMenuItem.Click += EditQueueSingerMenuItem_Click;
			dgvSongQueue.ContextMenuStrip = mSongQueueContextMenu;

			mSingerContextMenu.Opening += SingerContextMenu_Opening;
			mHideSingerMenuItem.Click += HideSingerMenuItem_Click;
			mShowSingerMenuItem.Click += ShowSingerMenuItem_Click;
			mExportSingersExcelMenuItem.Click += ExportSingersExcelMenuItem_Click;
			mExportSingersPdfMenuItem.Click += ExportSingersPdfMenuItem_Click;
			kamikazeFromSingerListToolStripMenuItem.Click += kamikazeFromSingerListMenuItem_Click;
			kamikazeFromFullLibraryToolStripMenuItem.Click += kamikazeFromFullLibraryMenuItem_Click;
			dgvSingers.ContextMenuStrip = mSingerContextMenu;

			// Setting Interval does not start a System.Windows.Forms.Timer. Each timer here stays
			// stopped until Start is called or Enabled is set. The values are 1 s, 100 ms, 30 s
			// and 60 s.
			mPreviewSyncTimer.Interval = 1000;
			mPreviewSyncTimer.Tick += PreviewSyncTimer_Tick;
			mTrackPositionTimer.Interval = 100;
			mTrackPositionTimer.Tick += TrackPositionTimer_Tick;
			mOnlineRequestBadgeTimer.Interval = OnlineRequestRefreshIntervalMs;
			mOnlineRequestBadgeTimer.Tick += OnlineRequestBadgeTimer_Tick;
			mUnregisteredReminderTimer.Interval = 60000;
			mUnregisteredReminderTimer.Tick += UnregisteredReminderTimer_Tick;

			// Only the main video window's MediaOpened and PlaybackEnded events are hooked. The
			// preview window gets no handlers here.
			mVideoWindow.MediaOpened += VideoWindow_MediaOpened;
			mVideoWindow.PlaybackEnded += VideoWindow_PlaybackEnded;

			// Runs last, after all fields hold defaults and handlers are attached, so buttons and
			// key/tempo controls start in a state consistent with no file loaded.
			UpdateQueueButtons();
			UpdateKeyTempoControlsForSelectedFile();
		}

		/// <summary>
		/// Docks the menu strip to fill its cell and registers it as the form's MainMenuStrip. That
		/// registration lets WinForms activate it with the Alt key and merge it in MDI scenarios.
		/// </summary>
		private void InitializeMainMenu()
		{
			mMainMenu.Dock = DockStyle.Fill;
			mMainMenu.GripStyle = ToolStripGripStyle.Hidden;
			mMainMenu.RenderMode = ToolStripRenderMode.System;
			MainMenuStrip = mMainMenu;
		}

		/// <summary>
		/// Colours come from SystemColors, so they follow the Windows theme. Only the warning
		/// colour is fixed, at RGB 192,0,0.
		/// </summary>
		private void ApplyMainFormDesign()
		{
			Color formBack = SystemColors.Control;
			Color panelBack = SystemColors.Control;
			Color panelBackAlt = SystemColors.ControlLight;
			Color fieldBack = SystemColors.Window;
			Color gridBack = SystemColors.Window;
			Color borderColor = SystemColors.ControlDark;
			Color textColor = SystemColors.ControlText;
			Color mutedText = SystemColors.GrayText;
			Color accent = SystemColors.Highlight;
			Color accentAlt = SystemColors.ActiveCaption;
			Color warning = Color.FromArgb(192, 0, 0);
			// Suspending the form and four containers stops each property change from triggering
			// its own relayout. The finally block resumes them in reverse order even if a helper
			// throws. ResumeLayout(false) does not force an immediate layout pass.
			SuspendLayout();
			headerPanel.SuspendLayout();
			songsPanel.SuspendLayout();
			PanelQueueButtons.SuspendLayout();
			splitContainerSongs.SuspendLayout();
			try
			{
				Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
				// Each dimension grows on its own. An 800×600 form becomes 960×600, while a
				// 1024×768 form is left unchanged.
				MinimumSize = new Size(960, 580);
				if (Width < MinimumSize.Width || Height < MinimumSize.Height)
				{
					Size = new Size(Math.Max(Width, MinimumSize.Width), Math.Max(Height, MinimumSize.Height));
				}

				BackColor = formBack;
				ForeColor = textColor;
				InitializeMainMenu();
				mRootLayout.BackColor = formBack;
				mMainMenu.BackColor = panelBack;
				mMainMenu.ForeColor = textColor;
				headerPanel.BackColor = panelBack;
				songsPanel.BackColor = formBack;

				ApplyHeaderLayout(panelBack, panelBackAlt, fieldBack, borderColor, textColor, mutedText, accent, accentAlt, warning);
				ApplyGridLayout(gridBack, panelBack, panelBackAlt, fieldBack, borderColor, textColor, mutedText, accent);
				ApplyQueueButtonLayout(panelBack, accent, accentAlt, warning, textColor);
			}
			finally
			{
				splitContainerSongs.ResumeLayout(false);
				PanelQueueButtons.ResumeLayout(false);
				songsPanel.ResumeLayout(false);
				headerPanel.ResumeLayout(false);
				ResumeLayout(false);
			}
		}

		/// <summary>
		/// Rebuilds the header: the file box, browse and import controls are hidden, and
		/// lblCurrentSinger becomes a fixed "Currently Playing" caption above the artist label.
		/// Fonts, margins and sizes are then set for the seek, transport, key/tempo and button
		/// rows. UpdateNowPlayingInfo runs last so its text appears in the final styling.
		/// </summary>
		private void ApplyHeaderLayout(Color panelBack, Color panelBackAlt, Color fieldBack, Color borderColor, Color textColor, Color mutedText, Color accent, Color accentAlt, Color warning)
		{
			// Hidden, not removed: tbFileName still raises TextChanged when code sets its Text,
			// because the constructor subscribes to it.
			tbFileName.Visible = false;
			btBrowse.Visible = false;
			dbImport.Visible = false;

			headerLayout.BackColor = panelBack;
			nowPlayingRow.BackColor = panelBack;
			seekRow.BackColor = panelBack;
			transportRow.BackColor = panelBack;
			transportPanel.BackColor = panelBack;
			StyleNowPlayingCaption(lblCurrentSinger, mutedText);
			StyleNowPlayingLabel(lblCurrentArtist, textColor);
			lblCurrentSinger.Text = "Currently Playing";
			// The song label is hidden, leaving the caption and the artist label as the
			// now-playing display.
			lblCurrentSong.Visible = false;

			// Fill docking lets the seek bar take all the width its row leaves beside the time
			// label. The 10-pixel right margin separates the two.
			trbTrackPosition.Dock = DockStyle.Fill;
			trbTrackPosition.Margin = new Padding(0, 6, 10, 0);
			lblTrackTime.Dock = DockStyle.Fill;
			lblTrackTime.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold, GraphicsUnit.Point);
			lblTrackTime.ForeColor = mutedText;
			lblTrackTime.Margin = Padding.Empty;
			lblTrackTime.TextAlign = ContentAlignment.MiddleRight;

			StyleTransportToolStrip(panelBack, textColor, accent);
			// AutoSize is off and Dock is None, so the fixed 205×36 size holds instead of the
			// strip sizing to its buttons or stretching with its parent.
			transportToolStrip.AutoSize = false;
			transportToolStrip.BackColor = panelBack;
			transportToolStrip.Dock = DockStyle.None;
			transportToolStrip.ForeColor = textColor;
			transportToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			transportToolStrip.Margin = new Padding(0, 4, 14, 0);
			transportToolStrip.Padding = new Padding(4, 2, 4, 2);
			transportToolStrip.RenderMode = ToolStripRenderMode.Professional;
			transportToolStrip.Size = new Size(205, 36);

			StyleLabel(lblKey, mutedText);
			StyleLabel(lblTempo, mutedText);
			lblKey.TextAlign = ContentAlignment.MiddleLeft;
			lblTempo.TextAlign = ContentAlignment.MiddleLeft;
			// Fixed caption widths: 30 pixels for "key" and 50 for "tempo", both 30 pixels tall to
			// match the row.
			lblKey.Size = new Size(30, 30);
			lblTempo.Size = new Size(50, 30);
			lblKey.Margin = new Padding(0, 8, 0, 0);
			// lblTempo gets a 12-pixel left margin so the tempo caption sits apart from the key
			// field before it.
			lblTempo.Margin = new Padding(12, 8, 0, 0);

			StyleNumericUpDown(nudKey, fieldBack, textColor);
			StyleNumericUpDown(nudtempo, fieldBack, textColor);
			// Both spinners get the same 56×23 size and a 9-pixel top margin, one pixel lower than
			// their captions' 8, so the fields line up with the caption text.
			nudKey.Size = new Size(56, 23);
			nudtempo.Size = new Size(56, 23);
			nudKey.Margin = new Padding(4, 9, 0, 0);
			nudtempo.Margin = new Padding(4, 9, 0, 0);

			// AutoSize is off so the 86×28 size applies. UseVisualStyleBackColor is false so the
			// assigned BackColor is drawn instead of the visual-style background.
			chkAutoPlay.AutoSize = false;
			chkAutoPlay.BackColor = panelBack;
			chkAutoPlay.ForeColor = textColor;
			chkAutoPlay.Margin = new Padding(18, 8, 10, 0);
			chkAutoPlay.Size = new Size(86, 28);
			chkAutoPlay.TextAlign = ContentAlignment.MiddleLeft;
			chkAutoPlay.UseVisualStyleBackColor = false;

			StyleButton(btnHistory, panelBackAlt, textColor, borderColor);
			StyleButton(btnOnlineRequests, panelBackAlt, textColor, borderColor);
			// The preview toggle uses accentAlt for both fill and border with white text, so it
			// stands out from the neutral History and Online Requests buttons.
			StyleButton(btnTogglePreview, accentAlt, Color.White, accentAlt);
			StyleOnlineRequestBadge(warning);

			btnHistory.Margin = new Padding(0, 6, 8, 0);
			btnHistory.Size = new Size(88, 28);
			btnOnlineRequests.Margin = new Padding(0, 6, 8, 0);
			btnOnlineRequests.Size = new Size(128, 28);
			btnTogglePreview.Margin = new Padding(0, 6, 0, 0);
			btnTogglePreview.Size = new Size(112, 28);

			UpdateNowPlayingInfo();
		}

		/// <summary>
		/// Makes the badge a 24×24 bold white-on-warning label. The size is set before
		/// ApplyOnlineRequestBadgeShape runs. The Resize handler is attached only later in the
		/// constructor, so this direct call is what shapes the badge the first time.
		/// </summary>
		private void StyleOnlineRequestBadge(Color warning)
		{
			lblOnlineRequestsBadge.BackColor = warning;
			lblOnlineRequestsBadge.ForeColor = Color.White;
			lblOnlineRequestsBadge.Font = new Font("Segoe UI", 8F, FontStyle.Bold, GraphicsUnit.Point);
			lblOnlineRequestsBadge.Margin = new Padding(0, 8, 8, 0);
			lblOnlineRequestsBadge.Size = new Size(24, 24);
			lblOnlineRequestsBadge.TextAlign = ContentAlignment.MiddleCenter;
			ApplyOnlineRequestBadgeShape();
		}
	}
}
