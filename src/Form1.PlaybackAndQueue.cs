/*
 * Plays karaoke tracks and manages the song queue shown in a DataGridView. A track is either an
 * MP4 video, played in the main and preview video windows, or a CDG graphics file paired with an
 * MP3 that BASS decodes. RequestPlayback starts Play at once when nothing is in progress. During
 * CDG playback it stores the request in the mPendingPlayback fields and sets mStop instead. The
 * background CDG render task then exits and posts CompletePlaybackAfterStop to the UI thread,
 * which starts the pending request or advances the queue. MP4 endings arrive through
 * VideoWindow_PlaybackEnded. Row 0 is the front of the queue, and every queue change saves the
 * queue and refreshes the buttons and ticker text.
 */
using System;
using System.IO;
using System.Data.SQLite;
using System.Data.Common;
using System.Windows.Forms;
using Un4seen.Bass;
using CDGNet;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using ICSharpCode.SharpZipLib.Zip;

namespace DorraBex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Toggles pause on whichever engine is in use. Video wins: if the main video window is
        /// playing, both windows are paused or resumed together and the method returns without
        /// touching mPaused. Otherwise mPaused flips, and the BASS channel is paused or resumed
        /// according to its actual active state.
        /// </summary>
        private void Pause() {
            if (mVideoWindow.IsPlaying) {
                mVideoWindow.PauseOrResume();
                mPreviewVideoWindow.PauseOrResume();
                // IsPaused is read after the toggle, so the label shows the state the user can
                // switch to next.
                tsbPause.Text = mVideoWindow.IsPaused ? "Resume" : "Pause";
                return;
            }

            // The CDG render task waits in its inner loop while this flag is set, so rendering
            // freezes along with the audio.
            mPaused = !mPaused;
            if (mMP3Stream != 0) {
                // Any state other than playing resumes the channel; BASS_ChannelPlay with restart
                // false continues from the current position rather than from the start.
                if (Bass.BASS_ChannelIsActive(mMP3Stream) != BASSActive.BASS_ACTIVE_PLAYING) {
                    Bass.BASS_ChannelPlay(mMP3Stream, false);
                    tsbPause.Text = "Pause";
                } else {
                    Bass.BASS_ChannelPause(mMP3Stream);
                    tsbPause.Text = "Resume";
                }
            }
        }

        /// <summary>
        /// Opens the MP3 as a decode-only BASS stream and wraps it in a BASS_FX tempo stream, which
        /// becomes mMP3Stream and is the only channel played. Any failure throws an exception
        /// carrying the BASS error code, and Play's catch shows it to the user.
        /// </summary>
        private void PlayMP3Bass(string mp3FileName) {
            mp3FileName = NetworkPathResolver.GetPlaybackPath(mp3FileName);
            EnsureFileReadable(mp3FileName, "MP3 audio file");
            EnsureBassInitialized();

            // Cleared before anything can throw, so a failed start leaves no old handle in
            // mMP3Stream for IsPlaybackActive or StopPlaybackBass to act on.
            mMP3Stream = 0;

            // BASS_STREAM_DECODE is required for a stream that feeds the tempo processor. PRESCAN
            // scans the whole file up front so that positions and seeks are exact.
            int fileStream = Bass.BASS_StreamCreateFile(
                mp3FileName,
                0,
                0,
                BASSFlag.BASS_SAMPLE_FLOAT | BASSFlag.BASS_STREAM_PRESCAN | BASSFlag.BASS_STREAM_DECODE
            );

            if (fileStream == 0) {
                throw new Exception(
                    string.Format(
                        "Unable to open the MP3 file:\r\n{0}\r\n\r\nBASS error: {1}",
                        mp3FileName,
                        Bass.BASS_ErrorGetCode()
                    )
                );
            }

            // BASS_FX_FREESOURCE ties the decode stream's lifetime to the tempo stream, so freeing
            // mMP3Stream later also frees fileStream.
            mMP3Stream = Un4seen.Bass.AddOn.Fx.BassFx.BASS_FX_TempoCreate(fileStream, BASSFlag.BASS_SAMPLE_FLOAT | BASSFlag.BASS_FX_FREESOURCE);

            if (mMP3Stream == 0) {
                // The tempo stream was not created, so nothing owns the decode stream yet and it
                // has to be freed here.
                Bass.BASS_StreamFree(fileStream);
                throw new Exception(
                    string.Format(
                        "Unable to prepare the MP3 stream:\r\n{0}\r\n\r\nBASS error: {1}",
                        mp3FileName,
                        Bass.BASS_ErrorGetCode()
                    )
                );
            }

            // Key and tempo are applied before the channel starts, so the first audible samples
            // already use the selected settings.
            AdjustPitch();
            AdjustTempo();
            // Sets full volume explicitly because the fade-out path slides this same attribute
            // down to 0.
            Bass.BASS_ChannelSetAttribute(mMP3Stream, BASSAttribute.BASS_ATTRIB_VOL, 1.0f);
            ShowCDGWindow();
            Bass.BASS_ChannelPlay(mMP3Stream, false);
        }

        /// <summary>
        /// Initializes BASS once on the default output device at 44100 Hz, using mBassInitialized
        /// as the guard. StopPlaybackBass frees BASS and clears the flag, so every new MP3 start
        /// runs BASS_Init again. A failed init throws InvalidOperationException.
        /// </summary>
        private void EnsureBassInitialized() {
            if (mBassInitialized) {
                return;
            }

            if (!Bass.BASS_Init(-1, 44100, BASSInit.BASS_DEVICE_DEFAULT, this.Handle)) {
                throw new InvalidOperationException(
                    string.Format("BASS_Init failed: {0}", Bass.BASS_ErrorGetCode())
                );
            }

            mBassInitialized = true;
        }

        /// <summary>
        /// Frees the tempo stream, and with it its source stream, then shuts BASS down completely.
        /// The finally block resets both fields even if a BASS call throws, so later code sees no
        /// stream and initializes again.
        /// </summary>
        private void StopPlaybackBass() {
            try {
                if (mMP3Stream != 0) {
                    Bass.BASS_StreamFree(mMP3Stream);
                }
                if (mBassInitialized) {
                    Bass.BASS_Stop();
                    Bass.BASS_Free();
                }
            }
            finally {
                mMP3Stream = 0;
                mBassInitialized = false;
            }
        }

        /// <summary>
        /// Stops both engines. Setting mStop ends the CDG render loop, the timers stop, any pending
        /// seek is discarded, the displays are cleared and BASS is freed. The CDG file is disposed
        /// and CleanUp runs only when no render task is still running. Otherwise the task's exit
        /// posts another StopPlayback to the UI thread after it has cleared mCdgPlaybackTask, and
        /// that second call does the disposal.
        /// </summary>
        public void StopPlayback() {
            mStop = true;
            mPreviewSyncTimer.Stop();
            mTrackPositionTimer.Stop();
            // -1 is the "no seek pending" marker that ConsumeCdgSeekPosition and the paused loop
            // test for.
            Interlocked.Exchange(ref mCdgSeekPositionMs, -1);
            ClearDisplayWindows();

            StopPlaybackBass();
            // The render task reads mCDGFile in RenderCdgFrame, so the file is not disposed while
            // that task may still be using it.
            if (!(mCdgPlaybackTask != null && !mCdgPlaybackTask.IsCompleted)) {
                try {
                    if (mCDGFile != null) {
                        mCDGFile.Dispose();
                    }
                }
                catch {
                }

                mCDGFile = null;
                CleanUp();
            }

            ResetTrackPosition();
            UpdateKeyTempoControlsForSelectedFile();
        }

        /// <summary>
        /// Awaits the fade before stopping, so the sound fades out instead of cutting off; the UI
        /// thread stays responsive during the wait.
        /// </summary>
        private async Task StopPlaybackWithFadeAsync() {
            await FadeOutCurrentPlaybackAsync();
            StopPlayback();
        }

        /// <summary>
        /// Fades out whatever is audibly playing, video audio and BASS audio, possibly both at
        /// once. It completes when every fade it started has finished. It returns at once when the
        /// clamped duration is zero or less, or when nothing qualifies. It never stops playback
        /// itself; callers do that afterwards.
        /// </summary>
        private async Task FadeOutCurrentPlaybackAsync() {
            int fadeOutDurationMs = ClampFadeOutDurationMs(mFadeOutDurationMs);
            if (fadeOutDurationMs <= 0) {
                return;
            }

            Task videoFade = null;
            Task bassFade = null;

            // Only an unpaused, playing video is faded.
            if (mVideoWindow.IsVideoMode && mVideoWindow.IsPlaying && !mVideoWindow.IsPaused) {
                videoFade = mVideoWindow.FadeOutAudioAsync(fadeOutDurationMs);
            }

            // A paused or stopped BASS channel is not faded.
            if (mMP3Stream != 0 && Bass.BASS_ChannelIsActive(mMP3Stream) == BASSActive.BASS_ACTIVE_PLAYING) {
                bassFade = FadeOutBassAsync(fadeOutDurationMs);
            }

            if (videoFade != null && bassFade != null) {
                await Task.WhenAll(videoFade, bassFade);
            }
            else if (videoFade != null) {
                await videoFade;
            }
            else if (bassFade != null) {
                await bassFade;
            }
        }

        /// <summary>
        /// Copies the handle so the fade keeps targeting the same channel even if mMP3Stream
        /// changes meanwhile. If the volume slide cannot be started, the volume drops to 0 at once.
        /// Either way the method then waits the full duration. For example, 2000 ms completes after
        /// about two seconds. If a BASS call throws, it returns without waiting.
        /// </summary>
        private async Task FadeOutBassAsync(int fadeOutDurationMs) {
            int tempoStream = mMP3Stream;
            if (tempoStream == 0) {
                return;
            }

            try {
                if (!Bass.BASS_ChannelSlideAttribute(tempoStream, BASSAttribute.BASS_ATTRIB_VOL, 0.0f, fadeOutDurationMs)) {
                    Bass.BASS_ChannelSetAttribute(tempoStream, BASSAttribute.BASS_ATTRIB_VOL, 0.0f);
                }
            }
            catch {
                return;
            }

            // BASS performs the slide in the background, so this delay is what makes awaiting the
            // method last as long as the fade.
            await Task.Delay(fadeOutDurationMs);
        }


        /// <summary>
        /// Pauses all BASS output at once, not one channel; mPaused and the video windows are left
        /// unchanged.
        /// </summary>
        private void PausePlayback()
        {
            Bass.BASS_Pause();
        }

        /// <summary>
        /// Restarts all BASS output paused by BASS_Pause; mPaused is not touched.
        /// </summary>
        private void ResumePlayback()
        {
            Bass.BASS_Start();
        }

        /// <summary>
        /// Convenience overloads that forward with empty metadata; this one also treats the file as
        /// not coming from the queue.
        /// </summary>
        private void RequestPlayback(string filename)
        {
            RequestPlayback(filename, false, string.Empty, string.Empty, string.Empty);
        }

        private void RequestPlayback(string filename, bool fromQueue)
        {
            RequestPlayback(filename, fromQueue, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Main entry point for playing a file. With no play in progress, it records the given
        /// names as current, fills blanks from the database and calls Play. If a video is playing,
        /// it stops the video synchronously and starts the new file at once. During CDG playback it
        /// stores the request as pending and sets mStop, and CompletePlaybackAfterStop starts the
        /// file once the render task ends. Each pending request overwrites the previous one, so
        /// only the latest survives.
        /// </summary>
        private void RequestPlayback(string filename, bool fromQueue, string artistName, string songName, string singerName)
        {
            if (string.IsNullOrWhiteSpace(filename)) {
                return;
            }

            // Play reads its path from this text box, so it must be set first; in the pending case
            // it also shows the requested file right away.
            tbFileName.Text = filename;

            if (mPlayInProgress) {
                if (mVideoWindow.IsPlaying) {
                    StopPlayback();
                    // StopPlayback leaves mPlayInProgress set, so it is cleared here to let Play
                    // get past its own in-progress check.
                    mPlayInProgress = false;
                } else {
                    mPendingPlaybackFile = filename;
                    mPendingPlaybackSongName = songName ?? string.Empty;
                    mPendingPlaybackArtistName = artistName ?? string.Empty;
                    mPendingPlaybackSingerName = singerName ?? string.Empty;
                    mPendingPlaybackFromQueue = fromQueue;
                    mStop = true;
                    UpdateQueueButtons();
                    return;
                }
            }

            mCurrentPlaybackFromQueue = fromQueue;
            mCurrentPlaybackSongName = songName ?? string.Empty;
            mCurrentPlaybackArtistName = artistName ?? string.Empty;
            mCurrentPlaybackSingerName = singerName ?? string.Empty;
            // Names passed in take precedence; PopulateCurrentPlaybackDetails only fills blanks
            // from the database or the file name.
            PopulateCurrentPlaybackDetails(filename);
            UpdateNowPlayingInfo();
            UpdateQueueButtons();
            Play();
        }

        /// <summary>
        /// Reissues the stored pending request. The fields are cleared before reissuing so the same
        /// request cannot start twice. RequestPlayback is posted with BeginInvoke rather than
        /// called directly, so it runs after the current stop sequence has returned. Returns false
        /// when nothing is pending or when the form is disposed or has no handle to post to.
        /// </summary>
        private bool StartPendingPlayback()
        {
            if (string.IsNullOrWhiteSpace(mPendingPlaybackFile) || IsDisposed || Disposing || !IsHandleCreated) {
                return false;
            }

            string pendingFile = mPendingPlaybackFile;
            bool pendingFromQueue = mPendingPlaybackFromQueue;
            string pendingSongName = mPendingPlaybackSongName;
            string pendingArtistName = mPendingPlaybackArtistName;
            string pendingSingerName = mPendingPlaybackSingerName;
            mPendingPlaybackFile = null;
            mPendingPlaybackSongName = string.Empty;
            mPendingPlaybackArtistName = string.Empty;
            mPendingPlaybackSingerName = string.Empty;

            mPendingPlaybackFromQueue = false;
            // The overload's parameter order is artist then song, so the locals are passed in that
            // order.
            BeginInvoke(new Action(() => {
                RequestPlayback(pendingFile, pendingFromQueue, pendingArtistName, pendingSongName, pendingSingerName);
            }));

            return true;
        }

        /// <summary>
        /// Plays the file named in tbFileName. A call while mPlayInProgress is set becomes a
        /// pending request without metadata and signals stop. MP4 files go to PlayMP4. For other
        /// files, PreProcessFiles must set mCDGFileName and mMP3FileName. Then the CDG is loaded
        /// and its duration sets the track length, the MP3 starts under BASS, and the render task
        /// launches. Any exception shows a message box and stops playback.
        /// </summary>
        private void Play()
        {
            if (mPlayInProgress) {
                mPendingPlaybackFile = tbFileName.Text;
                mPendingPlaybackSongName = string.Empty;
                mPendingPlaybackArtistName = string.Empty;
                mPendingPlaybackSingerName = string.Empty;
                mPendingPlaybackFromQueue = false;
                mStop = true;
                return;
            }

            bool playbackStarted = false;
            // Captured before any later step can change mCurrentPlaybackFromQueue, and handed to
            // the render task and to the completion path.
            bool wasQueuePlayback = mCurrentPlaybackFromQueue;

            mPlayInProgress = true;
            UpdateQueueButtons();
            // Forces an immediate repaint of the Start/Skip button, since the rest of this method
            // runs synchronously on the UI thread before the message loop can paint.
            btnQueueStartSkip.Refresh();

            try {
                string playbackPath = NetworkPathResolver.GetPlaybackPath(tbFileName.Text);

                UpdateKeyTempoControlsForSelectedFile();

                // StopPlayback does not reset mPlayInProgress, so the flag set above survives this
                // stop.
                if (mMP3Stream != 0 || mVideoWindow.IsPlaying) {
                    StopPlayback();
                }

                if (IsMP4File(playbackPath)) {
                    PlayMP4(playbackPath);
                    playbackStarted = true;
                    RecordPlaybackHistory(playbackPath);
                    UpdateQueueButtons();
                    return;
                }

                PreProcessFiles();

                // An empty name means no CDG/MP3 pair was found; the finally block then completes
                // this play as not natural.
                if (mCDGFileName == string.Empty || mMP3FileName == string.Empty) {
                    System.Windows.Forms.MessageBox.Show("Cannot find a CDG and MP3 file to play together.");
                    StopPlayback();
                    return;
                }

                // Reset before the render task starts, because mStop is still true from the
                // preceding StopPlayback and the loop would exit at once.
                mPaused = false;
                mStop = false;
                mFrameCount = 0;
                Interlocked.Exchange(ref mCdgSeekPositionMs, -1);
                mCDGFile = new CDGNet.CDGFile(mCDGFileName);

                // The render loop compares its millisecond positions against this value to detect
                // the end of the track.
                long cdgLength = mCDGFile.getTotalDuration();
                SetTrackDuration(cdgLength);
                SetKeyTempoControlsEnabled(true);

                // The MP3 starts before the render task, because the loop exits at once when no
                // channel is playing.
                PlayMP3Bass(mMP3FileName);
                ShowCDGWindow();
                RecordPlaybackHistory(playbackPath);
                StartCdgPlaybackTask(cdgLength, wasQueuePlayback);
                playbackStarted = true;
            }
            catch (Exception e) {
                System.Windows.Forms.MessageBox.Show("Playback failed.\r\n\r\n" + e.Message);
                StopPlayback();
            }
            finally {
                // playbackStarted is set on both the MP4 and the CDG path, so completion is
                // skipped here in both cases. The render task or VideoWindow_PlaybackEnded reports
                // completion later. Only early exits and failures are completed here, and they are
                // never treated as natural, so auto-play does not advance.
                if (!playbackStarted) {
                    CompletePlaybackAfterStop(false, wasQueuePlayback);
                }
            }
        }

        /// <summary>
        /// Runs the CDG render loop on a thread-pool thread. Each pass takes the BASS position, or
        /// a pending seek, renders that frame, updates the UI position and sleeps 15 ms. It ends
        /// when mStop is set, the channel is gone or stopped, or the position reaches cdgLength. On
        /// exit it clears mCdgPlaybackTask and posts StopPlayback and CompletePlaybackAfterStop to
        /// the UI thread, showing any exception first.
        /// </summary>
        private void StartCdgPlaybackTask(long cdgLength, bool wasQueuePlayback)
        {
            mCdgPlaybackTask = Task.Run(() => {
                bool completedNaturally = false;
                Exception playbackException = null;

                try {
                    while (!mStop) {
                        if (mMP3Stream == 0 || Bass.BASS_ChannelIsActive(mMP3Stream) == BASSActive.BASS_ACTIVE_STOPPED) {
                            break;
                        }

                        // A seek requested from the UI overrides the BASS position for this frame
                        // and is capped at cdgLength.
                        long currentMs = ConsumeCdgSeekPosition(GetBassTrackPositionMs(), cdgLength);
                        if (currentMs >= cdgLength) {
                            break;
                        }

                        // While paused, the loop polls every 15 ms. A seek made during the pause
                        // is rendered at once, so the display moves even though the audio is held.
                        while (mPaused && !mStop) {
                            long pausedSeekMs = Interlocked.Exchange(ref mCdgSeekPositionMs, -1);
                            if (pausedSeekMs >= 0) {
                                currentMs = Math.Min(pausedSeekMs, cdgLength);
                                RenderCdgFrame(currentMs);
                                SetTrackPositionOnUi(currentMs);
                            }

                            Thread.Sleep(15);
                        }

                        // Checked again after the pause wait, since a stop or the end of the
                        // channel may have happened meanwhile.
                        if (mStop || mMP3Stream == 0 || Bass.BASS_ChannelIsActive(mMP3Stream) == BASSActive.BASS_ACTIVE_STOPPED) {
                            break;
                        }

                        // The position is read again because time may have passed in the pause
                        // loop.
                        currentMs = ConsumeCdgSeekPosition(GetBassTrackPositionMs(), cdgLength);
                        if (currentMs >= cdgLength) {
                            break;
                        }

                        RenderCdgFrame(currentMs);
                        SetTrackPositionOnUi(currentMs);
                        Thread.Sleep(15);
                    }

                    // mStop is set by StopPlayback and by requests for another file, so those
                    // exits count as not natural. The channel ending or the position reaching
                    // cdgLength counts as natural.
                    completedNaturally = !mStop;
                }
                catch (Exception e) {
                    playbackException = e;
                }
                finally {
                    // Cleared before the UI callback runs, so the StopPlayback it calls sees no
                    // running task and disposes the CDG file.
                    mCdgPlaybackTask = null;

                    // BeginInvoke needs a live handle; if the form is closing, completion is
                    // skipped.
                    if (IsHandleCreated && !IsDisposed && !Disposing) {
                        BeginInvoke(new Action(() => {
                            if (playbackException != null) {
                                System.Windows.Forms.MessageBox.Show("Playback failed.\r\n\r\n" + playbackException.Message);
                            }

                            StopPlayback();
                            // An exception always makes the completion not natural, so auto-play
                            // does not advance after a failure.
                            CompletePlaybackAfterStop(completedNaturally && playbackException == null, wasQueuePlayback);
                        }));
                    }
                }
            });
        }

        /// <summary>
        /// Atomically takes the pending seek and resets the slot to -1, so each seek is applied
        /// once. For example, a pending 250000 with cdgLength 200000 returns 200000. With no seek
        /// pending, the fallback position is returned unchanged.
        /// </summary>
        private long ConsumeCdgSeekPosition(long fallbackPositionMs, long cdgLength)
        {
            long seekPositionMs = Interlocked.Exchange(ref mCdgSeekPositionMs, -1);
            if (seekPositionMs < 0) {
                return fallbackPositionMs;
            }

            return Math.Min(seekPositionMs, cdgLength);
        }

        /// <summary>
        /// Runs on the UI thread after playback has stopped. It first clears mPlayInProgress, then
        /// a pending request takes priority. Next, a natural end of a queue song with auto-play on
        /// posts a start of the next queued song. Otherwise the now-playing details are cleared.
        /// </summary>
        private void CompletePlaybackAfterStop(bool completedNaturally, bool wasQueuePlayback)
        {
            mPlayInProgress = false;

            if (StartPendingPlayback()) {
                return;
            }

            if (completedNaturally && wasQueuePlayback && chkAutoPlay.Checked) {
                // Cleared before the posted call runs; StartNextQueuedSong sets it again through
                // RequestPlayback with fromQueue true.
                mCurrentPlaybackFromQueue = false;
                BeginInvoke(new Action(() => {
                    StartNextQueuedSong();
                }));
                return;
            }

            ClearCurrentPlaybackDetails();
            UpdateQueueButtons();
        }

        /// <summary>
        /// Starts the same file in both video windows, with the main window audible and the preview
        /// muted. BASS is shut down and the key/tempo controls are disabled, since both windows
        /// play at rate 1.0. The two timers keep the preview in sync and update the track position.
        /// VideoWindow_PlaybackEnded finishes this play later.
        /// </summary>
        private void PlayMP4(string mp4FileName)
        {
            mp4FileName = NetworkPathResolver.GetPlaybackPath(mp4FileName);
            EnsureFileReadable(mp4FileName, "selected MP4 file");

            mPaused = false;
            mStop = false;
            tsbPause.Text = "Pause";
            ResetTrackPosition();

            StopPlaybackBass();
            SetKeyTempoControlsEnabled(false);

            mVideoWindow.PlaybackRate = 1.0;
            mPreviewVideoWindow.PlaybackRate = 1.0;
            mVideoWindow.SetMuted(false);
            mPreviewVideoWindow.SetMuted(true);
            mVideoWindow.PlayFile(mp4FileName);
            mPreviewVideoWindow.PlayFile(mp4FileName);

            // Mute states are set again after PlayFile, so they hold for the newly loaded file.
            mVideoWindow.SetMuted(false);
            mPreviewVideoWindow.SetMuted(true);

            if (!mPreviewVisible) {
                mPreviewVideoWindow.Hide();
            }

            PositionPreviewWindow();
            mPreviewSyncTimer.Start();
            mTrackPositionTimer.Start();
            UpdateQueueButtons();
        }

        /// <summary>
        /// Keeps the preview near the main window's position. Unless force is true, it corrects
        /// only drift over 750 ms. For example, preview at 10.9 s and main at 10.0 s gives 900 ms
        /// of drift, so the preview jumps to 10.0 s.
        /// </summary>
        private void SyncPreviewVideoToMain(bool force)
        {
            if (!mPreviewVideoWindow.IsPlaying) {
                return;
            }

            SyncVideoWindowToPosition(mPreviewVideoWindow, mVideoWindow.Position, force, 750);
        }

        /// <summary>
        /// Any exception from reading or setting Position is ignored, so sync attempts during
        /// loading or teardown simply do nothing.
        /// </summary>
        private static void SyncVideoWindowToPosition(VideoWindow videoWindow, TimeSpan targetPosition, bool force, int toleranceMs)
        {
            try {
                TimeSpan drift = videoWindow.Position - targetPosition;
                // Duration() takes the absolute value, so a preview running ahead and one falling
                // behind are both corrected.
                if (force || drift.Duration() > TimeSpan.FromMilliseconds(toleranceMs)) {
                    videoWindow.Position = targetPosition;
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Handles the end of an MP4. It may be raised off the UI thread, so it re-posts itself
        /// there. It stops the timers and the preview, resets the position and controls, then
        /// advances the queue when the song came from the queue and auto-play is on.
        /// </summary>
        private void VideoWindow_PlaybackEnded(object sender, EventArgs e)
        {
            if (InvokeRequired) {
                BeginInvoke(new Action<object, EventArgs>(VideoWindow_PlaybackEnded), sender, e);
                return;
            }

            mPreviewSyncTimer.Stop();
            mTrackPositionTimer.Stop();
            mPreviewVideoWindow.StopVideo();
            ResetTrackPosition();
            UpdateKeyTempoControlsForSelectedFile();

            // Captured before the flags below are cleared.
            bool triggerNextQueuedSong = mCurrentPlaybackFromQueue && chkAutoPlay.Checked;
            mPlayInProgress = false;
            mCurrentPlaybackFromQueue = false;

            if (triggerNextQueuedSong && IsHandleCreated && !IsDisposed && !Disposing) {
                BeginInvoke(new Action(() => {
                    StartNextQueuedSong();
                }));
                return;
            }

            ClearCurrentPlaybackDetails();
            UpdateQueueButtons();
        }

        /// <summary>
        /// Acts as Start when idle and as Skip when something is playing. An async void handler
        /// returns at its first await, so the button could be clicked again mid-fade;
        /// mFadeStopInProgress ignores such clicks. With auto-play on, Skip fades out and moves to
        /// the next queued song. With auto-play off, it fades out and stops.
        /// </summary>
        private async void btnQueueStartSkip_Click(object sender, EventArgs e)
        {
            if (mFadeStopInProgress) {
                return;
            }

            if (IsPlaybackActive()) {
                try {
                    mFadeStopInProgress = true;

                    if (chkAutoPlay.Checked) {
                        await SkipToNextQueuedSongAsync();
                    }
                    else {
                        await StopQueuePlaybackAndWaitAsync();
                    }
                }
                finally {
                    // The finally block releases the guard even if the awaited stop throws.
                    mFadeStopInProgress = false;
                }
                return;
            }

            StartNextQueuedSong();
        }

        private void btnQueueMoveUp_Click(object sender, EventArgs e)
        {
            // -1 moves the song one row toward row 0, the front of the queue.
            MoveSelectedQueueSong(-1);
        }

        private void btnQueueMoveDown_Click(object sender, EventArgs e)
        {
            MoveSelectedQueueSong(1);
        }

        private void btnQueueRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedQueueSong();
        }

        private void dgvSongQueue_SelectionChanged(object sender, EventArgs e)
        {
            UpdateQueueButtons();
        }

        private void dgvSingers_SelectionChanged(object sender, EventArgs e)
        {
            // Ignores selection changes raised while the singers grid is being filled.
            if (mLoadingSingers) {
                return;
            }

            UpdateSelectedSingerFromGrid();
            ReloadSongLibrary();
        }

        private void chkAutoPlay_CheckedChanged(object sender, EventArgs e)
        {
            UpdateQueueButtons();

            // Settings are not written back while they are being loaded.
            if (!mLoadingSettings) {
                SaveApplicationSetting(AutoPlaySettingKey, chkAutoPlay.Checked ? "1" : "0");
            }

            // Turning auto-play on while songs are waiting and nothing is playing starts the
            // queue.
            TryAutoStartQueue();
        }

        private void chkShowAllSingers_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSingerViewToggleText();

            // During settings load only the label is updated; saving and reloading are skipped.
            if (!mLoadingSettings) {
                SaveApplicationSetting(ShowAllSingersSettingKey, chkShowAllSingers.Checked ? "1" : "0");
                LoadSingers();
                ReloadSongLibrary();
            }
        }

        private void btnTogglePreview_Click(object sender, EventArgs e)
        {
            mPreviewVisible = !mPreviewVisible;
            UpdatePreviewVisibility();

            if (!mLoadingSettings) {
                SaveApplicationSetting(PreviewVisibleSettingKey, mPreviewVisible ? "1" : "0");
            }
        }

        private void AddSongToQueue(string artistName, string songName, string filename)
        {
            AddSongToQueue(artistName, songName, filename, string.Empty);
        }

        /// <summary>
        /// Appends a row in the column order artist, song, filename, singer; DequeueNextQueuedSong
        /// and the ticker read that order. A blank song name falls back to the file name with its
        /// extension. The new row is selected, the queue is saved, and the queue may start
        /// automatically.
        /// </summary>
        private void AddSongToQueue(string artistName, string songName, string filename, string singerName)
        {
            if (string.IsNullOrWhiteSpace(filename)) {
                return;
            }

            if (string.IsNullOrWhiteSpace(songName)) {
                songName = Path.GetFileName(filename);
            }

            int rowIndex = dgvSongQueue.Rows.Add(artistName, songName, filename, singerName ?? string.Empty);
            SelectQueueRow(rowIndex);
            UpdateQueueButtons();
            SaveCurrentQueue();
            TryAutoStartQueue();
        }

        /// <summary>
        /// Posts a deferred start of the next queued song when auto-play is on, nothing is active
        /// and the queue has rows. mQueueAutoStartPending keeps at most one posted start
        /// outstanding. The conditions are checked again when the posted action runs, since they
        /// may change in between.
        /// </summary>
        private void TryAutoStartQueue()
        {
            if (!chkAutoPlay.Checked || mQueueAutoStartPending || IsPlaybackActive() || dgvSongQueue.Rows.Count == 0) {
                return;
            }

            mQueueAutoStartPending = true;
            BeginInvoke(new Action(() => {
                mQueueAutoStartPending = false;

                if (chkAutoPlay.Checked && !IsPlaybackActive() && dgvSongQueue.Rows.Count > 0) {
                    StartNextQueuedSong();
                }
                else {
                    UpdateQueueButtons();
                }
            }));
        }

        /// <summary>
        /// Shows or hides the preview window to match mPreviewVisible and sets the toggle button
        /// label.
        /// </summary>
        private void UpdatePreviewVisibility()
        {
            btnTogglePreview.Text = mPreviewVisible ? "Hide Preview" : "Show Preview";

            if (mPreviewVisible) {
                PositionPreviewWindow();
                mPreviewVideoWindow.EnsureOnScreen();
            }
            else {
                mPreviewVideoWindow.Hide();
            }
        }

        /// <summary>
        /// The label and color show which singer view is in effect.
        /// </summary>
        private void UpdateSingerViewToggleText()
        {
            chkShowAllSingers.Text = chkShowAllSingers.Checked ? "Show All" : "Limited View";
            chkShowAllSingers.ForeColor = chkShowAllSingers.Checked ? Color.White : SystemColors.ControlText;
        }

        /// <summary>
        /// Removes the front row and plays it as queue playback. If the queue is empty or the front
        /// row has a blank filename, it returns false and clears the current details; that blank
        /// row has already been removed.
        /// </summary>
        private bool StartNextQueuedSong()
        {
            QueueSongItem song = DequeueNextQueuedSong();
            if (song == null || string.IsNullOrWhiteSpace(song.Filename)) {
                mCurrentPlaybackFromQueue = false;
                mCurrentPlaybackSongName = string.Empty;
                mCurrentPlaybackArtistName = string.Empty;
                mCurrentPlaybackSingerName = string.Empty;
                UpdateQueueButtons();
                return false;
            }

            RequestPlayback(song.Filename, true, song.Artist, song.Song, song.Singer);
            return true;
        }

        /// <summary>
        /// Dequeues the next song first. With none left, it clears pending and current state, fades
        /// and stops. During CDG playback it stores the song as pending, fades out, then sets
        /// mStop, and CompletePlaybackAfterStop starts the song. When a video is playing or nothing
        /// is in progress, it fades, stops and requests the song directly.
        /// </summary>
        private async Task SkipToNextQueuedSongAsync()
        {
            QueueSongItem song = DequeueNextQueuedSong();
            if (song == null || string.IsNullOrWhiteSpace(song.Filename)) {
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
                mPlayInProgress = false;
                UpdateNowPlayingInfo();
                UpdateQueueButtons();
                return;
            }

            if (mPlayInProgress) {
                if (mVideoWindow.IsPlaying) {
                    await StopPlaybackWithFadeAsync();
                    mPlayInProgress = false;
                    RequestPlayback(song.Filename, true, song.Artist, song.Song, song.Singer);
                }
                else {
                    // Shows the next file straight away; RequestPlayback sets the same text again
                    // when the pending request runs.
                    tbFileName.Text = song.Filename;
                    mPendingPlaybackFile = song.Filename;
                    mPendingPlaybackSongName = song.Song ?? string.Empty;
                    mPendingPlaybackArtistName = song.Artist ?? string.Empty;
                    mPendingPlaybackSingerName = song.Singer ?? string.Empty;
                    mPendingPlaybackFromQueue = true;
                    // mStop is set only after the fade, so the CDG graphics keep rendering while
                    // the audio fades.
                    await FadeOutCurrentPlaybackAsync();
                    mStop = true;
                    UpdateQueueButtons();
                }
                return;
            }

            await StopPlaybackWithFadeAsync();
            RequestPlayback(song.Filename, true, song.Artist, song.Song, song.Singer);
        }

        /// <summary>
        /// Clears pending and current queue state before fading, so finishing the stop finds
        /// nothing to start next. The CDG completion is not natural because StopPlayback sets
        /// mStop, so auto-play does not advance either.
        /// </summary>
        private async Task StopQueuePlaybackAndWaitAsync()
        {
            mPendingPlaybackFile = null;
            mPendingPlaybackSongName = string.Empty;
            mPendingPlaybackArtistName = string.Empty;
            mPendingPlaybackSingerName = string.Empty;
            mPendingPlaybackFromQueue = false;
            mCurrentPlaybackFromQueue = false;
            mCurrentPlaybackSongName = string.Empty;
            mCurrentPlaybackArtistName = string.Empty;
            mCurrentPlaybackSingerName = string.Empty;
            mQueueAutoStartPending = false;

            await StopPlaybackWithFadeAsync();

            mPlayInProgress = false;
            UpdateNowPlayingInfo();
            UpdateQueueButtons();
        }

        /// <summary>
        /// Takes row 0 as the front of the queue and copies its four cells into a QueueSongItem. It
        /// removes the row, selects the new front row if any, and saves the queue. Returns null
        /// when the queue is empty.
        /// </summary>
        private QueueSongItem DequeueNextQueuedSong()
        {
            if (dgvSongQueue.Rows.Count == 0) {
                return null;
            }

            DataGridViewRow row = dgvSongQueue.Rows[0];
            QueueSongItem song = new QueueSongItem();
            song.Artist = GetCellText(row, 0);
            song.Song = GetCellText(row, 1);
            song.Filename = GetCellText(row, 2);
            song.Singer = GetCellText(row, 3);
            dgvSongQueue.Rows.RemoveAt(0);

            if (dgvSongQueue.Rows.Count > 0) {
                SelectQueueRow(0);
            }

            UpdateQueueButtons();
            SaveCurrentQueue();
            return song;
        }

        /// <summary>
        /// Moves the selected row by removing it and re-inserting it at selected index plus
        /// direction. An out-of-range target returns without change, for example row 0 moved by -1
        /// gives -1. The singer is read only if the row has a fourth cell.
        /// </summary>
        private void MoveSelectedQueueSong(int direction)
        {
            int selectedRowIndex = GetSelectedQueueRowIndex();
            int targetRowIndex = selectedRowIndex + direction;

            if (selectedRowIndex < 0 || targetRowIndex < 0 || targetRowIndex >= dgvSongQueue.Rows.Count) {
                return;
            }

            object artist = dgvSongQueue.Rows[selectedRowIndex].Cells[0].Value;
            object song = dgvSongQueue.Rows[selectedRowIndex].Cells[1].Value;
            object filename = dgvSongQueue.Rows[selectedRowIndex].Cells[2].Value;
            object singer = dgvSongQueue.Rows[selectedRowIndex].Cells.Count > 3 ? dgvSongQueue.Rows[selectedRowIndex].Cells[3].Value : string.Empty;
            dgvSongQueue.Rows.RemoveAt(selectedRowIndex);
            dgvSongQueue.Rows.Insert(targetRowIndex, artist, song, filename, singer);
            SelectQueueRow(targetRowIndex);
            UpdateQueueButtons();
            SaveCurrentQueue();
        }

        /// <summary>
        /// After removal the selection stays at the same index, or at the new last row. For
        /// example, removing index 4 of 5 rows leaves 4 rows and selects index 3.
        /// </summary>
        private void RemoveSelectedQueueSong()
        {
            int selectedRowIndex = GetSelectedQueueRowIndex();
            if (selectedRowIndex < 0) {
                return;
            }

            dgvSongQueue.Rows.RemoveAt(selectedRowIndex);

            if (dgvSongQueue.Rows.Count > 0) {
                SelectQueueRow(Math.Min(selectedRowIndex, dgvSongQueue.Rows.Count - 1));
            }

            UpdateQueueButtons();
            SaveCurrentQueue();
        }

        /// <summary>
        /// Edits the selected row's singer in a modal dialog; anything other than OK leaves the row
        /// unchanged.
        /// </summary>
        private void EditQueueSingerMenuItem_Click(object sender, EventArgs e)
        {
            int selectedRowIndex = GetSelectedQueueRowIndex();
            if (selectedRowIndex < 0 || selectedRowIndex >= dgvSongQueue.Rows.Count) {
                return;
            }

            DataGridViewRow row = dgvSongQueue.Rows[selectedRowIndex];
            using (QueueSingerEditorForm editor = new QueueSingerEditorForm(GetCellText(row, 3))) {
                if (editor.ShowDialog(this) != DialogResult.OK) {
                    return;
                }

                row.Cells[3].Value = editor.SingerName;
                SelectQueueRow(selectedRowIndex);
                UpdateQueueButtons();
                UpdateQueueTickerText();
                SaveCurrentQueue();
            }
        }

        /// <summary>
        /// Prefers the current cell's row, falls back to the first selected row, and returns -1
        /// when neither exists.
        /// </summary>
        private int GetSelectedQueueRowIndex()
        {
            if (dgvSongQueue.CurrentCell != null && dgvSongQueue.CurrentCell.RowIndex >= 0) {
                return dgvSongQueue.CurrentCell.RowIndex;
            }

            if (dgvSongQueue.SelectedRows.Count > 0) {
                return dgvSongQueue.SelectedRows[0].Index;
            }

            return -1;
        }

        /// <summary>
        /// Out-of-range indexes are ignored. Setting both selection and CurrentCell makes
        /// GetSelectedQueueRowIndex return this row.
        /// </summary>
        private void SelectQueueRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= dgvSongQueue.Rows.Count) {
                return;
            }

            dgvSongQueue.ClearSelection();
            dgvSongQueue.Rows[rowIndex].Selected = true;
            dgvSongQueue.CurrentCell = dgvSongQueue.Rows[rowIndex].Cells[0];
        }

        /// <summary>
        /// mPlayInProgress covers the stretch while Play is starting, before a BASS stream or video
        /// exists.
        /// </summary>
        private bool IsPlaybackActive()
        {
            return mPlayInProgress || mVideoWindow.IsPlaying || mMP3Stream != 0;
        }

        /// <summary>
        /// Returns early if the button does not exist yet. Move up needs a row above and move down
        /// a row below. For example, with 3 rows and index 2 selected, up is enabled and down is
        /// disabled.
        /// </summary>
        private void UpdateQueueButtons()
        {
            if (btnQueueStartSkip == null) {
                return;
            }

            bool playbackActive = IsPlaybackActive();
            int selectedRowIndex = GetSelectedQueueRowIndex();

            btnQueueStartSkip.Text = playbackActive ? "Skip" : "Start";
            btnQueueStartSkip.Enabled = playbackActive || dgvSongQueue.Rows.Count > 0;
            btnQueueMoveUp.Enabled = selectedRowIndex > 0;
            btnQueueMoveDown.Enabled = selectedRowIndex >= 0 && selectedRowIndex < dgvSongQueue.Rows.Count - 1;
            btnQueueRemove.Enabled = selectedRowIndex >= 0;
            UpdateQueueTickerText();
        }

        /// <summary>
        /// Pushes the same ticker text and enabled flag to both video windows, so they always show
        /// the same text.
        /// </summary>
        private void UpdateQueueTickerText()
        {
            string tickerText = BuildQueueTickerText();
            mVideoWindow.SetQueueTickerSettings(mQueueTickerEnabled, tickerText);
            mPreviewVideoWindow.SetQueueTickerSettings(mQueueTickerEnabled, tickerText);
        }

        /// <summary>
        /// Builds the upcoming-songs text from up to the clamped ticker count of front rows. For
        /// example, 2 rows with a count of 5 gives "#1 - Singer (Song by Artist)" then three spaces
        /// then "#2 - ...". Blank cells show placeholder words.
        /// </summary>
        private string BuildQueueTickerText()
        {
            if (dgvSongQueue == null || dgvSongQueue.Rows.Count == 0) {
                return "No upcoming songs";
            }

            int displayCount = Math.Min(ClampQueueTickerSongCount(mQueueTickerSongCount), dgvSongQueue.Rows.Count);
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < displayCount; i++) {
                DataGridViewRow row = dgvSongQueue.Rows[i];
                string artist = GetTickerValue(GetCellText(row, 0), "Unknown Artist");
                string song = GetTickerValue(GetCellText(row, 1), "Unknown Song");
                string singer = GetTickerValue(GetCellText(row, 3), "No Singer");

                if (builder.Length > 0) {
                    builder.Append("   ");
                }

                builder.Append("#");
                builder.Append(i + 1);
                builder.Append(" - ");
                builder.Append(singer);
                builder.Append(" (");
                builder.Append(song);
                builder.Append(" by ");
                builder.Append(artist);
                builder.Append(")");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Blank values use the fallback; line breaks become spaces so the ticker stays on one
        /// line.
        /// </summary>
        private static string GetTickerValue(string value, string fallback)
        {
            if (string.IsNullOrWhiteSpace(value)) {
                return fallback;
            }

            return value.Replace("\r", " ").Replace("\n", " ").Trim();
        }

        private void ClearCurrentPlaybackDetails()
        {
            mCurrentPlaybackFromQueue = false;
            mCurrentPlaybackSongName = string.Empty;
            mCurrentPlaybackArtistName = string.Empty;
            mCurrentPlaybackSingerName = string.Empty;
            UpdateNowPlayingInfo();
        }

        /// <summary>
        /// Fills only a blank artist or song name from the database lookup. If the song name is
        /// still blank, it uses the file name without its extension; the artist may stay empty.
        /// </summary>
        private void PopulateCurrentPlaybackDetails(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename)) {
                return;
            }

            string artistName;
            string songName;
            if (TryGetSongMetadataForDisplay(filename, out artistName, out songName)) {
                if (string.IsNullOrWhiteSpace(mCurrentPlaybackArtistName)) {
                    mCurrentPlaybackArtistName = artistName;
                }
                if (string.IsNullOrWhiteSpace(mCurrentPlaybackSongName)) {
                    mCurrentPlaybackSongName = songName;
                }
            }

            if (string.IsNullOrWhiteSpace(mCurrentPlaybackSongName)) {
                mCurrentPlaybackSongName = Path.GetFileNameWithoutExtension(filename);
            }
        }

        /// <summary>
        /// Looks up artist and song in the karaoke table by location, taking the first match.
        /// Returns false when the database file is missing, no row matches, or any exception
        /// occurs. NULL columns become empty strings. Each call opens and disposes its own
        /// connection.
        /// </summary>
        private static bool TryGetSongMetadataForDisplay(string filename, out string artistName, out string songName)
        {
            artistName = string.Empty;
            songName = string.Empty;

            if (string.IsNullOrWhiteSpace(filename) || !File.Exists(GetDatabasePath())) {
                return false;
            }

            try {
                using (SQLiteConnection conn = new SQLiteConnection(GetDatabaseConnectionString())) {
                    using (SQLiteCommand cmd = conn.CreateCommand()) {
                        conn.Open();
                        // COLLATE NOCASE makes the path match ignore ASCII letter case; the path
                        // is passed as a parameter, not spliced into the SQL.
                        cmd.CommandText = "SELECT artist, song FROM karaoke WHERE location = @location COLLATE NOCASE LIMIT 1";
                        cmd.Parameters.AddWithValue("@location", filename);

                        using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                            if (!reader.Read()) {
                                return false;
                            }

                            artistName = reader["artist"] == DBNull.Value ? string.Empty : reader["artist"].ToString();
                            songName = reader["song"] == DBNull.Value ? string.Empty : reader["song"].ToString();
                            return true;
                        }
                    }
                }
            }
            catch {
                return false;
            }
        }
    }
}
