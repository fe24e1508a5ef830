/*
 * Drives playback through the main window. The scenarios are a zipped CDG with an empty MP3 that
 * is played, paused, seeked and sped up; a CDG without an MP3 that is refused; auto play of two
 * queued songs recorded in history; and an MP4 played in video mode with pause and full-screen
 * keys. Progress is checked by sampling pixel (62, 65) of the main video and by polling with
 * WaitUntil and Pump.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DorraBex.Tests
{
    public class PlaybackTests : UiTest
    {
        /// <summary>
        /// These are the colours the generated CDG is expected to show at the sampled pixel: blue
        /// at the start and at 1 s, red at 3 s.
        /// </summary>
        private static readonly Color Blue = Color.FromArgb(0, 0, 255);
        private static readonly Color Red = Color.FromArgb(255, 0, 0);

        [Fact]
        public void ZippedCdgPlaysPausesSeeksAndRunsFasterAtHigherTempo()
        {
            string cdg = Path.Combine(Files, "Song.cdg");
            WriteCdg(cdg, 1500, 600);
            string zip = Path.Combine(Files, "Song.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(cdg, "Song.cdg");
                // An empty MP3 entry is enough, because the CDG only needs a partner MP3 beside
                // it, as the refusal test shows.
                archive.CreateEntry("Song.mp3").Open().Dispose();
            }

            WithMainWindow(form =>
            {
                DropFiles(form, zip);
                form.btnQueueStartSkip.PerformClick();
                WaitUntil(() => MainVideoPixel(form, 62, 65) == Blue);
                // Starting takes the song off the queue, so queue column 0 is empty.
                Assert.Empty(QueueColumn(form, 0));
                // Tempo stays enabled for CDG playback, unlike the MP4 case below.
                Assert.True(form.nudtempo.Enabled);

                form.tsbPause.PerformClick();
                Assert.Equal("Resume", form.tsbPause.Text);
                // The render loop takes a seek while paused once it waits in its pause loop.
                Pump(200);
                // The track bar counts seconds: 3 gives 00:03 of a 00:05 track. Setting Value does
                // not fire Scroll, so OnScroll is raised by reflection.
                form.trbTrackPosition.Value = 3;
                Raise(form.trbTrackPosition, "OnScroll", EventArgs.Empty);
                WaitUntil(() => MainVideoPixel(form, 62, 65) == Red && form.lblTrackTime.Text == "00:03 / 00:05");
                form.trbTrackPosition.Value = 1;
                Raise(form.trbTrackPosition, "OnScroll", EventArgs.Empty);
                WaitUntil(() => MainVideoPixel(form, 62, 65) == Blue);
                // Still paused, so after the seek settles the position is exactly 1000 ms.
                Pump(300);
                Assert.Equal(1000L, (long)Call(form, "GetBassTrackPositionMs"));

                form.tsbPause.PerformClick();
                form.nudtempo.Value = 20;
                // The 1000 ms of pumping must advance the track by more than 1000 ms, so the range
                // only passes if playback runs faster than normal.
                long start = (long)Call(form, "GetBassTrackPositionMs");
                Pump(1000);
                long elapsed = (long)Call(form, "GetBassTrackPositionMs") - start;
                Assert.InRange(elapsed, 1150, 1600);

                form.tsbStop.PerformClick();
                // The render loop's last frame can land after the first clear; the program's
                // second stop, posted by the render task, clears it.
                WaitUntil(() => form.btnQueueStartSkip.Text == "Start" && MainVideoPixel(form, 62, 65) == Color.Empty);
            });
        }

        [Fact]
        public void CdgWithoutItsMp3IsRefusedWithTheProgramsMessage()
        {
            string cdg = Path.Combine(Files, "Alone.cdg");
            // The path goes straight into the file name box and Play is pressed; the script
            // answers the one message box that follows.
            WriteCdg(cdg, 300, 10);
            WithMainWindow(form =>
            {
                form.tbFileName.Text = cdg;
                DialogScript script = Drive(new DialogScript().Message(), () => form.tsbPlay.PerformClick());
                Assert.Equal(new[] { "Cannot find a CDG and MP3 file to play together." }, script.Messages);
                // The refusal leaves the start button showing Start.
                Assert.Equal("Start", form.btnQueueStartSkip.Text);
            });
        }

        [Fact]
        public void AutoPlayStartsTheNextSongAtTheEndAndHistoryListsBoth()
        {
            foreach (string name in new[] { "First", "Second" })
            {
                WriteCdg(Path.Combine(Files, name + ".cdg"), 240, 10);
                // Each CDG gets an MP3 of 16 zero bytes beside it, the pairing that playback
                // needs.
                File.WriteAllBytes(Path.Combine(Files, name + ".mp3"), new byte[16]);
            }

            WithMainWindow(form =>
            {
                DropFiles(form, Path.Combine(Files, "First.cdg"), Path.Combine(Files, "Second.cdg"));
                // Singer names are typed into queue column 3 so that history records them.
                form.dgvSongQueue.Rows[0].Cells[3].Value = "Ann";
                form.dgvSongQueue.Rows[1].Cells[3].Value = "Ben";
                // Auto play starts the queue with no Start click; the wait ends once both songs
                // are in play_history and the button shows Start again.
                form.chkAutoPlay.Checked = true;
                WaitUntil(() => Convert.ToInt64(Scalar("SELECT COUNT(*) FROM play_history")) == 2 && form.btnQueueStartSkip.Text == "Start");

                string[][] rows = null;
                Drive(new DialogScript().On<HistoryForm>(history =>
                {
                    rows = history.grid.Rows.Cast<DataGridViewRow>().Select(r => new[] { Convert.ToString(r.Cells[2].Value), Convert.ToString(r.Cells[4].Value) }).ToArray();
                    history.Close();
                }), () => form.btnHistory.PerformClick());
                // History lists the newest play first, so Second by Ben comes before First by Ann.
                Assert.Equal(new[] { new[] { "Ben", "Second" }, new[] { "Ann", "First" } }, rows);
            });
        }

        [Fact]
        public void Mp4PlaysInVideoModeAndTheMainVideoWindowGoesFullScreen()
        {
            string clip = Path.Combine(Files, "Artist - Clip.mp4");
            // The clip is 64 zero bytes; the test only waits for the video position to pass 200
            // ms.
            File.WriteAllBytes(clip, new byte[64]);
            WithMainWindow(form =>
            {
                VideoWindow video = (VideoWindow)Field(form, "mVideoWindow");
                DropFiles(form, clip);
                form.btnQueueStartSkip.PerformClick();
                WaitUntil(() => video.IsVideoMode && video.Position > TimeSpan.FromMilliseconds(200));
                // Key and tempo controls are disabled in video mode.
                Assert.False(form.nudKey.Enabled);
                Assert.False(form.nudtempo.Enabled);

                form.tsbPause.PerformClick();
                Assert.True(video.IsPaused);
                TimeSpan held = video.Position;
                Pump(300);
                // While paused the position must not move during 300 ms of pumping.
                Assert.Equal(held, video.Position);
                form.tsbPause.PerformClick();
                Assert.False(video.IsPaused);

                Form window = (Form)Field(video, "window");
                // The normal bounds are taken before F11, because Escape must restore exactly
                // these. The key events are sent by reflection on the window's thread.
                Rectangle normal = video.BoundsForPersistence;
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                window.Invoke(new Action(() => Call(window, "OnKeyDown", new KeyEventArgs(Keys.F11))));
                Assert.Equal(screen, (Rectangle)window.Invoke(new Func<Rectangle>(() => window.Bounds)));
                window.Invoke(new Action(() => Call(window, "OnKeyDown", new KeyEventArgs(Keys.Escape))));
                Assert.Equal(normal, (Rectangle)window.Invoke(new Func<Rectangle>(() => window.Bounds)));

                form.tsbStop.PerformClick();
                WaitUntil(() => !video.IsPlaying && form.btnQueueStartSkip.Text == "Start");
                // Stopping also leaves video mode.
                Assert.False(video.IsVideoMode);
            });
        }
    }
}
