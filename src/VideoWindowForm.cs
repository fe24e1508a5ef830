/*
 * Runs a display window that shows either still frames in a PictureBox (cdg mode) or video through
 * a WPF MediaElement inside an ElementHost. Four overlay controls sit on top: idle, queue ticker,
 * request QR and registration. Public calls such as PlayFile, ShowCdgFrame, StartCdgMode and
 * ClearDisplay switch the mode, hide or show the idle overlay, then call EnsureOnScreen. After
 * every change the overlays are restacked and laid out again. The form keeps its windowed bounds
 * and border style while full screen and restores them on exit. Closing is cancelled unless
 * AllowClose is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Forms;

namespace DorraBex
{
    internal sealed class VideoWindowForm : Form
    {
        /// <summary>
        /// Extended window styles used in CreateParams: the tool-window bit is added and the
        /// app-window bit removed, so the window stays off the taskbar and out of the Alt+Tab list.
        /// </summary>
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_APPWINDOW = 0x00040000;
        private readonly MediaElement mediaElement;
        private readonly bool allowFullScreen;
        /// <summary>
        /// Client size given to the constructor; ShowNormalOnScreen and ShowNormalBounds reset the
        /// window to it each time they run.
        /// </summary>
        private readonly Size normalClientSize;
        private readonly IdleOverlayControl idleOverlay;
        private readonly QueueTickerOverlayControl queueTickerOverlay;
        private readonly RequestQrOverlayControl requestQrOverlay;
        private readonly RegistrationOverlayControl registrationOverlay;
        /// <summary>
        /// Only PlayFile, StopVideo and PauseOrResume change isPlaying and isPaused; isPlaying
        /// becomes true as soon as Play is called, before MediaOpened fires.
        /// </summary>
        private bool isPlaying;
        private bool isPaused;
        private bool isVideoMode;
        private bool allowClose;
        private bool isFullScreen;
        /// <summary>
        /// Starts true so the idle overlay shows at construction if its settings enable it.
        /// </summary>
        private bool isIdle = true;
        /// <summary>
        /// Kept across files: PlayFile and StopVideo both apply it again to the MediaElement, so a
        /// new file plays at the last chosen rate.
        /// </summary>
        private double playbackRate = 1.0;
        /// <summary>
        /// Windowed bounds and border style saved before going full screen; ExitFullScreen restores
        /// them.
        /// </summary>
        private Rectangle normalBounds;
        private FormBorderStyle normalBorderStyle;

        public bool IsPlaying { get { return isPlaying; } }
        public bool IsPaused { get { return isPaused; } }
        public bool IsVideoMode { get { return isVideoMode; } }
        public TimeSpan Position { get { return mediaElement.Position; } set { mediaElement.Position = value; } }
        public TimeSpan Duration
        {
            get
            {
                // Zero until the media is opened and reports a finite length.
                return mediaElement.NaturalDuration.HasTimeSpan ? mediaElement.NaturalDuration.TimeSpan : TimeSpan.Zero;
            }
        }
        public double PlaybackRate
        {
            get { return playbackRate; }
            set
            {
                // Clamped to 0.25–4.0, so a value of 5.0 becomes 4.0 and 0.1 becomes 0.25.
                double normalizedRate = Math.Max(0.25, Math.Min(4.0, value));
                // Changes smaller than 0.0001 are ignored, so setting an equal rate does not touch
                // the MediaElement.
                if (Math.Abs(playbackRate - normalizedRate) < 0.0001) return;
                playbackRate = normalizedRate;
                mediaElement.SpeedRatio = playbackRate;
            }
        }
        public bool AllowClose { get { return allowClose; } set { allowClose = value; } }
        /// <summary>
        /// Clamped to 0–1; PlayFile and StopVideo reset volume to 1.0, so a value set here lasts
        /// only until the next play or stop.
        /// </summary>
        public double Volume { get { return mediaElement.Volume; } set { mediaElement.Volume = Math.Max(0.0, Math.Min(1.0, value)); } }
        /// <summary>
        /// In full screen this returns the saved windowed bounds, so the stored position is never
        /// the whole monitor.
        /// </summary>
        public Rectangle BoundsForPersistence { get { return isFullScreen && !normalBounds.IsEmpty ? normalBounds : this.Bounds; } }
        public event EventHandler MediaOpened;
        public event EventHandler PlaybackEnded;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle &= ~WS_EX_APPWINDOW;
                createParams.ExStyle |= WS_EX_TOOLWINDOW;
                return createParams;
            }
        }

        /// <summary>
        /// Show does not take focus from the window that is active.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public VideoWindowForm(string title, Size clientSize, bool allowFullScreen)
        {
            this.allowFullScreen = allowFullScreen;
            normalClientSize = clientSize;
            // Must run first because it creates host and cdgPictureBox, which the steps below use.
            InitializeComponent();
            this.Text = title;
            ClientSize = clientSize;

            if (!allowFullScreen)
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
            }

            mediaElement = new MediaElement();
            // Manual states mean the media plays only when Play, Pause and Stop are called here,
            // not on load or unload.
            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.UnloadedBehavior = MediaState.Manual;
            // Fill stretches the video to the host's size without keeping the aspect ratio.
            mediaElement.Stretch = System.Windows.Media.Stretch.Fill;
            mediaElement.MediaOpened += MediaElement_MediaOpened;
            mediaElement.MediaEnded += MediaElement_MediaEnded;
            mediaElement.MediaFailed += MediaElement_MediaFailed;
            // Clicks inside the WPF element are read here through ClickCount instead of the
            // WinForms DoubleClick events.
            mediaElement.MouseLeftButtonDown += MediaElement_MouseLeftButtonDown;
            host.Child = mediaElement;
            host.Visible = false;

            idleOverlay = new IdleOverlayControl();
            idleOverlay.Dock = DockStyle.Fill;
            this.Controls.Add(idleOverlay);
            idleOverlay.BringToFront();
            // Runs before the other overlays exist; the null checks in BringOverlayControlsToFront
            // cover that.
            UpdateIdleOverlayVisibility();

            queueTickerOverlay = new QueueTickerOverlayControl();
            queueTickerOverlay.Dock = DockStyle.Bottom;
            // The ticker height scales with the window: a height of 1080 gives 77, and any height
            // below 476 gives the 34 minimum.
            queueTickerOverlay.PreferredTickerHeight = Math.Max(34, clientSize.Height / 14);
            queueTickerOverlay.Height = queueTickerOverlay.PreferredTickerHeight;
            this.Controls.Add(queueTickerOverlay);
            queueTickerOverlay.BringToFront();

            requestQrOverlay = new RequestQrOverlayControl();
            requestQrOverlay.Visible = false;
            this.Controls.Add(requestQrOverlay);
            requestQrOverlay.BringToFront();
            LayoutRequestQrOverlay();

            registrationOverlay = new RegistrationOverlayControl();
            registrationOverlay.Visible = false;
            this.Controls.Add(registrationOverlay);
            registrationOverlay.BringToFront();
            LayoutRegistrationOverlay();

            // The handler is wired to every child control so a double click anywhere toggles full
            // screen.
            if (allowFullScreen)
            {
                this.DoubleClick += VideoWindow_DoubleClick;
                cdgPictureBox.DoubleClick += VideoWindow_DoubleClick;
                host.DoubleClick += VideoWindow_DoubleClick;
                idleOverlay.DoubleClick += VideoWindow_DoubleClick;
                queueTickerOverlay.DoubleClick += VideoWindow_DoubleClick;
                requestQrOverlay.DoubleClick += VideoWindow_DoubleClick;
                registrationOverlay.DoubleClick += VideoWindow_DoubleClick;
            }
            this.SizeChanged += VideoWindow_SizeChanged;
            this.FormClosing += VideoWindow_FormClosing;
            this.Activated += VideoWindow_Activated;
            this.KeyDown += VideoWindow_KeyDown;
            // The window starts above all others; AllowMainFormAccess clears TopMost so other
            // windows can come in front.
            TopMost = true;
        }

        public void AllowMainFormAccess()
        {
            TopMost = false;
        }

        /// <summary>
        /// Shows the window if it is hidden. If its bounds touch no monitor's working area, it
        /// moves to the top-left of the primary screen's working area; its size is kept.
        /// </summary>
        public void EnsureOnScreen()
        {
            if (!Visible) Show();
            bool onScreen = false;
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(this.Bounds))
                {
                    onScreen = true;
                    break;
                }
            }
            if (!onScreen)
            {
                Location = Screen.PrimaryScreen.WorkingArea.Location;
            }
        }

        public void ShowFullScreenOnSecondaryDisplay()
        {
            // With a single monitor the window stays where it is; otherwise it goes full screen on
            // the screen at index 1.
            if (Screen.AllScreens.Length < 2)
            {
                EnsureOnScreen();
                return;
            }

            ShowOnDisplay(1, true);
        }

        /// <summary>
        /// The index is clamped by GetScreenByIndex. A full-screen request is shown windowed when
        /// allowFullScreen is false.
        /// </summary>
        public void ShowOnDisplay(int monitorIndex, bool fullScreen)
        {
            Screen targetScreen = GetScreenByIndex(monitorIndex);
            if (!Visible) Show();

            if (fullScreen && allowFullScreen)
            {
                ShowFullScreenOnScreen(targetScreen);
            }
            else
            {
                ShowNormalOnScreen(targetScreen);
            }
            EnsureOnScreen();
        }

        public void ShowNormalAt(Rectangle bounds)
        {
            if (!Visible) Show();
            ShowNormalBounds(bounds);
            EnsureOnScreen();
        }

        private void ShowFullScreenOnScreen(Screen targetScreen)
        {
            if (!allowFullScreen) return;

            // Saved only on the first entry, so calling this again while full screen does not
            // overwrite the windowed bounds with monitor bounds.
            if (!isFullScreen)
            {
                normalBounds = this.Bounds;
                normalBorderStyle = FormBorderStyle;
            }

            isFullScreen = true;
            // Set to Normal before Bounds so a maximized state cannot override the monitor-sized
            // bounds.
            WindowState = FormWindowState.Normal;
            FormBorderStyle = FormBorderStyle.None;
            this.Bounds = targetScreen.Bounds;
            TopMost = true;
            this.Refresh();
        }

        private void ShowNormalOnScreen(Screen targetScreen)
        {
            WindowState = FormWindowState.Normal;
            isFullScreen = false;
            FormBorderStyle = allowFullScreen ? FormBorderStyle.Sizable : FormBorderStyle.FixedToolWindow;
            TopMost = false;
            // Example: a 1920-wide work area and an 800-wide window give x = left + 560; a window
            // wider than the work area is pinned to the left edge by Math.Max.
            ClientSize = normalClientSize;

            Rectangle workArea = targetScreen.WorkingArea;
            int x = workArea.Left + Math.Max(0, (workArea.Width - this.Width) / 2);
            int y = workArea.Top + Math.Max(0, (workArea.Height - this.Height) / 2);
            Location = new Point(x, y);
            // Stored so a later full-screen toggle returns to this centered spot.
            normalBounds = this.Bounds;
            normalBorderStyle = FormBorderStyle;
            this.Refresh();
        }

        private void ShowNormalBounds(Rectangle bounds)
        {
            WindowState = FormWindowState.Normal;
            isFullScreen = false;
            FormBorderStyle = allowFullScreen ? FormBorderStyle.Sizable : FormBorderStyle.FixedToolWindow;
            TopMost = false;
            ClientSize = normalClientSize;
            this.Bounds = GetSafeNormalBounds(bounds);
            normalBounds = this.Bounds;
            normalBorderStyle = FormBorderStyle;
            this.Refresh();
        }

        /// <summary>
        /// Accepts bounds only when they are at least 240×160 and touch some monitor's working
        /// area. Otherwise it centers the current size on the screen that holds Location; a 200×300
        /// rectangle, for example, is rejected.
        /// </summary>
        private Rectangle GetSafeNormalBounds(Rectangle bounds)
        {
            if (bounds.Width >= 240 && bounds.Height >= 160)
            {
                foreach (Screen screen in Screen.AllScreens)
                {
                    if (screen.WorkingArea.IntersectsWith(bounds)) return bounds;
                }
            }

            Rectangle workArea = Screen.FromPoint(Location).WorkingArea;
            return new Rectangle(
                workArea.Left + Math.Max(0, (workArea.Width - this.Width) / 2),
                workArea.Top + Math.Max(0, (workArea.Height - this.Height) / 2),
                this.Width,
                this.Height);
        }

        /// <summary>
        /// Out-of-range indexes are clamped: -1 gives screen 0, and 5 with two monitors gives
        /// screen 1.
        /// </summary>
        private static Screen GetScreenByIndex(int monitorIndex)
        {
            Screen[] screens = Screen.AllScreens;
            if (screens.Length == 0) return Screen.PrimaryScreen;
            if (monitorIndex < 0) monitorIndex = 0;
            if (monitorIndex >= screens.Length) monitorIndex = screens.Length - 1;
            return screens[monitorIndex];
        }

        /// <summary>
        /// The frame becomes owned by the picture box. The previous image is disposed unless it is
        /// the same instance, so a caller must not reuse a frame after passing a different one.
        /// </summary>
        public void ShowCdgFrame(System.Drawing.Image frame)
        {
            HideIdleOverlay();
            SwitchToCdgMode();
            System.Drawing.Image oldImage = cdgPictureBox.Image;
            cdgPictureBox.Image = frame;
            Bitmap bitmap = frame as Bitmap;
            // The backdrop takes its color from pixel (1,1), so areas outside the zoomed image
            // match the frame. Both sides must exceed 1 for that pixel to exist.
            if (bitmap != null && bitmap.Width > 1 && bitmap.Height > 1)
            {
                cdgPictureBox.BackColor = bitmap.GetPixel(1, 1);
            }
            if (oldImage != null && !object.ReferenceEquals(oldImage, frame))
            {
                oldImage.Dispose();
            }
            EnsureOnScreen();
        }

        public void StartCdgMode()
        {
            StopVideo();
            HideIdleOverlay();
            SwitchToCdgMode();
            EnsureOnScreen();
        }

        /// <summary>
        /// Stops video, disposes and clears the current frame, and returns to a black cdg view with
        /// the idle overlay shown.
        /// </summary>
        public void ClearDisplay()
        {
            StopVideo();
            System.Drawing.Image oldImage = cdgPictureBox.Image;
            cdgPictureBox.Image = null;
            cdgPictureBox.BackColor = Color.Black;
            if (oldImage != null) oldImage.Dispose();
            SwitchToCdgMode();
            ShowIdleOverlay();
            EnsureOnScreen();
        }

        public void PlayFile(string filename)
        {
            filename = NetworkPathResolver.GetPlaybackPath(filename);
            HideIdleOverlay();
            SwitchToVideoMode();
            // Stopped before the new Source is set, so the previous file does not keep playing.
            // new Uri throws for a string that is not an absolute URI or path.
            mediaElement.Stop();
            mediaElement.Source = new Uri(filename);
            mediaElement.Volume = 1.0;
            mediaElement.SpeedRatio = playbackRate;
            mediaElement.Play();
            isPlaying = true;
            isPaused = false;
            EnsureOnScreen();
        }

        public void StopVideo()
        {
            mediaElement.Stop();
            // Clearing Source drops the loaded media. The rate is applied again rather than reset.
            mediaElement.Source = null;
            mediaElement.Volume = 1.0;
            mediaElement.SpeedRatio = playbackRate;
            isPlaying = false;
            isPaused = false;
        }

        public void SetIdleOverlaySettings(bool enabled, string overlayText, string imagePath)
        {
            idleOverlay.SetSettings(enabled, overlayText, imagePath);
            UpdateIdleOverlayVisibility();
        }

        public void SetQueueTickerSettings(bool enabled, string tickerText)
        {
            queueTickerOverlay.SetSettings(enabled, tickerText);
            // The QR overlay sits above the ticker, so it is laid out again when the ticker's
            // settings change.
            LayoutRequestQrOverlay();
            BringOverlayControlsToFront();
        }

        public void SetRequestQrCodeSettings(bool enabled, string requestUrl, string hostName)
        {
            requestQrOverlay.SetSettings(enabled, requestUrl, hostName);
            LayoutRequestQrOverlay();
            BringOverlayControlsToFront();
        }

        public void SetRegistrationOverlaySettings(bool activated, string registeredName)
        {
            // The overlay's enabled flag is the inverse of activated, so the overlay shows only
            // while not activated.
            registrationOverlay.SetSettings(!activated, registeredName);
            LayoutRegistrationOverlay();
            BringOverlayControlsToFront();
        }

        public void PauseOrResume()
        {
            // Does nothing when nothing is playing, so a pause request after StopVideo or before
            // PlayFile has no effect.
            if (!isPlaying) return;
            if (isPaused)
            {
                mediaElement.Play();
                isPaused = false;
            }
            else
            {
                mediaElement.Pause();
                isPaused = true;
            }
        }

        public void SetMuted(bool muted)
        {
            mediaElement.IsMuted = muted;
        }

        private void MediaElement_MediaOpened(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MediaOpened != null) MediaOpened(this, EventArgs.Empty);
        }

        private void MediaElement_MediaEnded(object sender, EventArgs e)
        {
            // The window returns to cdg mode with the idle overlay before PlaybackEnded is raised,
            // so handlers see a stopped state.
            StopVideo();
            SwitchToCdgMode();
            ShowIdleOverlay();
            if (PlaybackEnded != null) PlaybackEnded(this, EventArgs.Empty);
        }

        private void MediaElement_MediaFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
            // Same reset as on end, but PlaybackEnded is not raised; the user sees a message box
            // instead.
            StopVideo();
            SwitchToCdgMode();
            ShowIdleOverlay();
            MessageBox.Show("Unable to play the selected MP4 file.\r\n\r\n" + e.ErrorException.Message);
        }

        private void VideoWindow_DoubleClick(object sender, EventArgs e)
        {
            AutoSizeWindow();
        }

        private void MediaElement_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (allowFullScreen && e.ClickCount >= 2)
            {
                AutoSizeWindow();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Relies on KeyPreview being set by InitializeComponent, so the form sees keys before its
        /// child controls do. Escape acts only while full screen.
        /// </summary>
        private void VideoWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (!allowFullScreen) return;

            if (e.KeyCode == Keys.F11)
            {
                ToggleFullScreen();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape && isFullScreen)
            {
                ExitFullScreen();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Overlays are laid out again on every resize. A window that cannot go full screen is kept
        /// fixed and not topmost. A resizable one gets a sizable border and drops TopMost unless it
        /// is full screen.
        /// </summary>
        private void VideoWindow_SizeChanged(object sender, EventArgs e)
        {
            LayoutRequestQrOverlay();
            LayoutRegistrationOverlay();
            if (!allowFullScreen)
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                TopMost = false;
                return;
            }

            if (!isFullScreen)
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                TopMost = false;
            }
        }

        private void VideoWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled and the window is brought back on screen instead, until
            // AllowClose is set.
            if (!allowClose)
            {
                e.Cancel = true;
                EnsureOnScreen();
                return;
            }

            StopVideo();
        }

        private void VideoWindow_Activated(object sender, EventArgs e)
        {
            // TopMost is set again on activation so a full-screen window stays above others.
            if (isFullScreen) TopMost = true;
        }

        private void AutoSizeWindow()
        {
            ToggleFullScreen();
        }

        private void ToggleFullScreen()
        {
            if (!allowFullScreen) return;

            if (isFullScreen)
            {
                ExitFullScreen();
                return;
            }

            EnterFullScreen();
        }

        private void EnterFullScreen()
        {
            if (!allowFullScreen) return;
            ShowFullScreenOnScreen(Screen.FromControl(this));
        }

        private void ExitFullScreen()
        {
            if (!isFullScreen) return;

            WindowState = FormWindowState.Normal;
            // A saved border style of None is replaced with Sizable, so leaving full screen never
            // leaves a borderless window.
            FormBorderStyle = normalBorderStyle == FormBorderStyle.None ? FormBorderStyle.Sizable : normalBorderStyle;
            this.Bounds = normalBounds;
            TopMost = false;
            isFullScreen = false;
            this.Refresh();
        }

        /// <summary>
        /// Shows the picture box and hides the video host. Overlays are then restacked above
        /// whichever surface is visible.
        /// </summary>
        private void SwitchToCdgMode()
        {
            isVideoMode = false;
            host.Visible = false;
            cdgPictureBox.Visible = true;
            cdgPictureBox.BringToFront();
            BringOverlayControlsToFront();
        }

        private void SwitchToVideoMode()
        {
            HideIdleOverlay();
            isVideoMode = true;
            cdgPictureBox.Visible = false;
            host.Visible = true;
            host.BringToFront();
            BringOverlayControlsToFront();
        }

        private void ShowIdleOverlay()
        {
            isIdle = true;
            UpdateIdleOverlayVisibility();
        }

        /// <summary>
        /// Stops the idle animation as well as hiding the overlay. The next
        /// UpdateIdleOverlayVisibility after isIdle is set again restarts it.
        /// </summary>
        private void HideIdleOverlay()
        {
            isIdle = false;
            if (idleOverlay != null)
            {
                idleOverlay.StopAnimation();
                idleOverlay.Visible = false;
            }
            BringOverlayControlsToFront();
        }

        private void UpdateIdleOverlayVisibility()
        {
            if (idleOverlay == null) return;

            // Both idle state and the overlay's own enabled flag are required; disabling it in
            // settings hides it even while idle.
            bool shouldShow = isIdle && idleOverlay.OverlayEnabled;
            idleOverlay.Visible = shouldShow;
            if (shouldShow)
            {
                idleOverlay.BringToFront();
                idleOverlay.StartAnimation();
            }
            else
            {
                idleOverlay.StopAnimation();
            }
            BringOverlayControlsToFront();
        }

        /// <summary>
        /// Each BringToFront puts that control on top, so the visible overlays end up stacked, from
        /// the top: registration, ticker, QR, idle. Hidden overlays are skipped.
        /// </summary>
        private void BringOverlayControlsToFront()
        {
            if (idleOverlay != null && idleOverlay.Visible) idleOverlay.BringToFront();
            if (requestQrOverlay != null && requestQrOverlay.Visible) requestQrOverlay.BringToFront();
            if (queueTickerOverlay != null && queueTickerOverlay.Visible) queueTickerOverlay.BringToFront();
            if (registrationOverlay != null && registrationOverlay.Visible) registrationOverlay.BringToFront();
        }

        private void LayoutRequestQrOverlay()
        {
            if (requestQrOverlay == null) return;

            // Example at 1280×720 with a 51-pixel visible ticker: margin 9, qrSize 91 and width
            // 115, so top = 720 − 51 − 115 − 9 = 545. The control gets bounds (9, 545, 91, 115):
            // qrSize wide and width tall.
            int margin = Math.Max(6, Math.Min(ClientSize.Width, ClientSize.Height) / 80);
            int qrSize = Math.Max(64, Math.Min(105, ClientSize.Width / 14));
            int width = qrSize + Math.Max(24, qrSize / 3);
            int height = width;
            int tickerHeight = queueTickerOverlay != null && queueTickerOverlay.Visible ? queueTickerOverlay.Height : 0;
            int top = ClientSize.Height - tickerHeight - height - margin;
            // Math.Max keeps the overlay at least one margin below the top when the window is too
            // short.
            requestQrOverlay.Bounds = new Rectangle(margin, Math.Max(margin, top), qrSize, height);
        }

        private void LayoutRegistrationOverlay()
        {
            if (registrationOverlay == null) return;

            // Example at 1280×720: margin 15, width 360, height 70 and left 905, placing the
            // overlay in the top-right corner.
            int margin = Math.Max(8, Math.Min(ClientSize.Width, ClientSize.Height) / 48);
            int width = Math.Max(180, Math.Min(360, ClientSize.Width / 3));
            int height = Math.Max(42, Math.Min(70, ClientSize.Height / 10));
            int left = ClientSize.Width - width - margin;
            registrationOverlay.Bounds = new Rectangle(Math.Max(margin, left), margin, width, height);
        }

        /// <summary>
        /// Disposes the designer container. Child controls in Controls are disposed by the base
        /// Form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private PictureBox cdgPictureBox;
        private System.Windows.Forms.Integration.ElementHost host;

        /// <summary>
        /// Both surfaces are docked to fill; Zoom keeps frames at their aspect ratio. StartPosition
        /// Manual lets code-set locations stand, and ShowInTaskbar false keeps the window off the
        /// taskbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.cdgPictureBox = new System.Windows.Forms.PictureBox();
            this.host = new System.Windows.Forms.Integration.ElementHost();
            ((System.ComponentModel.ISupportInitialize)(this.cdgPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // cdgPictureBox
            // 
            this.cdgPictureBox.BackColor = System.Drawing.Color.Black;
            this.cdgPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.cdgPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cdgPictureBox.Location = new System.Drawing.Point(0, 0);
            this.cdgPictureBox.Name = "cdgPictureBox";
            this.cdgPictureBox.Size = new System.Drawing.Size(803, 494);
            this.cdgPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.cdgPictureBox.TabIndex = 0;
            this.cdgPictureBox.TabStop = false;
            // 
            // host
            // 
            this.host.Dock = System.Windows.Forms.DockStyle.Fill;
            this.host.Location = new System.Drawing.Point(0, 0);
            this.host.Name = "host";
            this.host.Size = new System.Drawing.Size(803, 494);
            this.host.TabIndex = 1;
            this.host.Text = "host";
            this.host.Visible = false;
            // 
            // VideoWindowForm
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(803, 494);
            this.ControlBox = false;
            this.Controls.Add(this.cdgPictureBox);
            this.Controls.Add(this.host);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VideoWindowForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Video";
            ((System.ComponentModel.ISupportInitialize)(this.cdgPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
