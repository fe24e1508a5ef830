/*
 * Wraps a VideoWindowForm so callers on other threads can drive it: properties and methods forward
 * through InvokeSync, which waits and falls back to a default when the form is unusable, or
 * through InvokeAsync, which posts without waiting. The constructor does not return until
 * CreateWindow has stored the form and forced its handle, signalled by windowReady. Form events
 * are re-raised with this wrapper as sender. Close lifts the close guard, closes the form and
 * waits briefly for the window thread to finish.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// On Windows, runs the form on its own STA thread with its own message loop. Every member
    /// marshals to that thread through InvokeSync or InvokeAsync. Under Mono the form is built and
    /// shown on the creating thread and served by its message loop instead: Mono's Windows Forms
    /// (one X connection, expose lists shared between threads) and libgdiplus are not safe for
    /// windows on several UI threads, and crash.
    /// </summary>
    public sealed class VideoWindow
    {
        /// <summary>
        /// Stays null under Mono, where no thread is started; Close checks for that before joining.
        /// </summary>
        private readonly Thread windowThread;
        private readonly string title;
        private readonly Size clientSize;
        private readonly bool allowFullScreen;

        private VideoWindowForm window;
        /// <summary>
        /// Set by CreateWindow once the handle exists, or by RunWindowThread's finally if creation
        /// throws, so the constructor and GetWindow never wait forever.
        /// </summary>
        private readonly ManualResetEventSlim windowReady = new ManualResetEventSlim(false);
        /// <summary>
        /// The getter returns this cached value without a call to the form thread; CreateWindow
        /// copies it onto a new form.
        /// </summary>
        private bool allowClose;

        public event EventHandler MediaOpened;
        public event EventHandler PlaybackEnded;

        public VideoWindow()
            : this("Video", new Size(803, 494), true)
        {
        }

        public VideoWindow(string title, Size clientSize, bool allowFullScreen)
        {
            this.title = title;
            this.clientSize = clientSize;
            this.allowFullScreen = allowFullScreen;

            // The Mono.Runtime type exists only under Mono; there the form is shown on the calling
            // thread, which must run a message loop.
            if (Type.GetType("Mono.Runtime") != null)
            {
                CreateWindow().Show();
                return;
            }

            windowThread = new Thread(RunWindowThread);
            windowThread.IsBackground = true;
            windowThread.Name = title + " Thread";
            windowThread.SetApartmentState(ApartmentState.STA);
            windowThread.Start();

            // If form creation threw, the event was still set but the form is missing or has no
            // handle, so GetWindow returns null and every member falls back to its default.
            windowReady.Wait();
        }

        /// <summary>
        /// These getters return the given fallback (false, zero, empty, or a rate of 1.0) when the
        /// form is gone, has no handle, or Invoke throws InvalidOperationException; setters are
        /// dropped in those cases.
        /// </summary>
        public bool IsPlaying
        {
            get { return InvokeSync(w => w.IsPlaying, false); }
        }

        public bool IsPaused
        {
            get { return InvokeSync(w => w.IsPaused, false); }
        }

        public bool IsVideoMode
        {
            get { return InvokeSync(w => w.IsVideoMode, false); }
        }

        public TimeSpan Position
        {
            get { return InvokeSync(w => w.Position, TimeSpan.Zero); }
            set { InvokeSync(w => { w.Position = value; return true; }, false); }
        }

        public TimeSpan Duration
        {
            get { return InvokeSync(w => w.Duration, TimeSpan.Zero); }
        }

        public double PlaybackRate
        {
            get { return InvokeSync(w => w.PlaybackRate, 1.0); }
            set { InvokeSync(w => { w.PlaybackRate = value; return true; }, false); }
        }

        public bool AllowClose
        {
            get { return allowClose; }
            set
            {
                // The field is updated before the form call, so the wrapper keeps the value even
                // when the form cannot be reached.
                allowClose = value;
                InvokeSync(w => { w.AllowClose = value; return true; }, false);
            }
        }

        public int Right
        {
            get { return InvokeSync(w => w.Right, 0); }
        }

        public int Top
        {
            get { return InvokeSync(w => w.Top, 0); }
        }

        public int Width
        {
            get { return InvokeSync(w => w.Width, 0); }
        }

        public int Height
        {
            get { return InvokeSync(w => w.Height, 0); }
        }

        public Point Location
        {
            get { return InvokeSync(w => w.Location, Point.Empty); }
            set { InvokeSync(w => { w.Location = value; return true; }, false); }
        }

        public Rectangle BoundsForPersistence
        {
            get { return InvokeSync(w => w.BoundsForPersistence, Rectangle.Empty); }
        }

        public void AllowMainFormAccess()
        {
            // Posted without waiting, so the caller never blocks on the window thread here.
            InvokeAsync(w => w.AllowMainFormAccess());
        }

        public void EnsureOnScreen()
        {
            InvokeSync(w => { w.EnsureOnScreen(); return true; }, false);
        }

        public void ShowFullScreenOnSecondaryDisplay()
        {
            InvokeSync(w => { w.ShowFullScreenOnSecondaryDisplay(); return true; }, false);
        }

        public void ShowOnDisplay(int monitorIndex, bool fullScreen)
        {
            InvokeSync(w => { w.ShowOnDisplay(monitorIndex, fullScreen); return true; }, false);
        }

        public void ShowNormalAt(Rectangle bounds)
        {
            InvokeSync(w => { w.ShowNormalAt(bounds); return true; }, false);
        }

        public void SetIdleOverlaySettings(bool enabled, string overlayText, string imagePath)
        {
            InvokeSync(w => { w.SetIdleOverlaySettings(enabled, overlayText, imagePath); return true; }, false);
        }

        public void SetQueueTickerSettings(bool enabled, string tickerText)
        {
            InvokeSync(w => { w.SetQueueTickerSettings(enabled, tickerText); return true; }, false);
        }

        public void SetRequestQrCodeSettings(bool enabled, string requestUrl, string hostName)
        {
            InvokeSync(w => { w.SetRequestQrCodeSettings(enabled, requestUrl, hostName); return true; }, false);
        }

        public void SetRegistrationOverlaySettings(bool activated, string registeredName)
        {
            InvokeSync(w => { w.SetRegistrationOverlaySettings(activated, registeredName); return true; }, false);
        }

        public void ShowCdgFrame(Image frame)
        {
            InvokeSync(w => { w.ShowCdgFrame(frame); return true; }, false);
        }

        public void StartCdgMode()
        {
            InvokeSync(w => { w.StartCdgMode(); return true; }, false);
        }

        public void ClearDisplay()
        {
            InvokeSync(w => { w.ClearDisplay(); return true; }, false);
        }

        public void PlayFile(string filename)
        {
            InvokeSync(w => { w.PlayFile(filename); return true; }, false);
        }

        public void StopVideo()
        {
            InvokeSync(w => { w.StopVideo(); return true; }, false);
        }

        public void PauseOrResume()
        {
            InvokeSync(w => { w.PauseOrResume(); return true; }, false);
        }

        public void SetMuted(bool muted)
        {
            InvokeSync(w => { w.SetMuted(muted); return true; }, false);
        }

        /// <summary>
        /// Lowers volume linearly from its current level to zero, then leaves it there; it returns
        /// at once when the duration is not positive or nothing is playing or it is paused, and
        /// stops early if playback ends.
        /// </summary>
        public async System.Threading.Tasks.Task FadeOutAudioAsync(int durationMs)
        {
            if (durationMs <= 0 || !IsPlaying || IsPaused)
            {
                return;
            }

            var startingVolume = InvokeSync(w => w.Volume, 1.0);
            // About one step per 50 ms, from one to 80 steps: 1000 ms gives 20 steps of 50 ms,
            // 10000 ms gives 80 steps of 125 ms, 20 ms gives one step of 20 ms.
            var steps = Math.Max(1, Math.Min(80, durationMs / 50));
            var delayMs = Math.Max(15, durationMs / steps);

            for (var step = 1; step <= steps; step++)
            {
                if (!IsPlaying)
                {
                    return;
                }

                // On the last step this is exactly zero, since step equals steps.
                var nextVolume = startingVolume * (1.0 - ((double)step / steps));
                InvokeSync(w => { w.Volume = nextVolume; return true; }, false);
                await System.Threading.Tasks.Task.Delay(delayMs);
            }
        }

        public void Hide()
        {
            InvokeSync(w => { w.Hide(); return true; }, false);
        }

        public void Close()
        {
            // Setting AllowClose first lets the form's close guard accept the Close below.
            AllowClose = true;
            InvokeSync(w => { w.Close(); return true; }, false);

            // Waits up to 1.5 seconds for Application.Run to return; under Mono there is no thread
            // and no wait.
            if (windowThread != null && !windowThread.Join(1500))
            {
                // If the thread is still alive, another Close is queued on the form's message loop
                // without blocking the caller.
                InvokeAsync(w => w.BeginInvoke(new Action(w.Close)));
            }
        }

        /// <summary>
        /// Application.Run returns when the form closes, which ends this background thread.
        /// </summary>
        private void RunWindowThread()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.Run(CreateWindow());
            }
            finally
            {
                windowReady.Set();
            }
        }

        private VideoWindowForm CreateWindow()
        {
            var form = new VideoWindowForm(title, clientSize, allowFullScreen);
            form.AllowClose = allowClose;
            // Handlers run on whatever thread the form raises these events on and must marshal to
            // their own threads.
            form.MediaOpened += (s, e) => MediaOpened?.Invoke(this, EventArgs.Empty);
            form.PlaybackEnded += (s, e) => PlaybackEnded?.Invoke(this, EventArgs.Empty);

            window = form;
            // Reading Handle forces handle creation before Application.Run or Show. Without it,
            // GetWindow would return null and Invoke would fail until the form was shown.
            var handle = form.Handle;
            // Under Mono this is set before the constructor returns, so later GetWindow calls do
            // not block.
            windowReady.Set();
            return form;
        }

        /// <summary>
        /// Runs the action inline when already on the form's thread, otherwise posts it with
        /// BeginInvoke; an InvalidOperationException, as when the handle is being destroyed, is
        /// ignored.
        /// </summary>
        private void InvokeAsync(Action<VideoWindowForm> action)
        {
            var target = GetWindow();
            if (target == null)
            {
                return;
            }

            try
            {
                if (target.InvokeRequired)
                {
                    target.BeginInvoke(new Action(() => action(target)));
                }
                else
                {
                    action(target);
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Control.Invoke blocks until the action has run on the form's thread and passes target as
        /// its argument; InvalidOperationException gives defaultValue, while other exceptions from
        /// the action reach the caller.
        /// </summary>
        private T InvokeSync<T>(Func<VideoWindowForm, T> action, T defaultValue)
        {
            var target = GetWindow();
            if (target == null)
            {
                return defaultValue;
            }

            try
            {
                if (target.InvokeRequired)
                {
                    return (T)target.Invoke(action, target);
                }

                return action(target);
            }
            catch (InvalidOperationException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Blocks until the form has been created, then returns null when it is missing, disposed
        /// or has no handle, which every caller treats as "do nothing".
        /// </summary>
        private VideoWindowForm GetWindow()
        {
            windowReady.Wait();
            var current = window;
            if (current == null || current.IsDisposed || !current.IsHandleCreated)
            {
                return null;
            }

            return current;
        }
    }
}
