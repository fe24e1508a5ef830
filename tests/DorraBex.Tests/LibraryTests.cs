/*
 * Drives library and queue features through the main window against a seeded database. It covers
 * importing files from a folder, searching and editing songs, dropping files on the queue,
 * reordering the queue and assigning singers to it, and keeping the queue over a restart. It also
 * covers singer song lists, kamikaze picks and hidden singers. Each test seeds rows through the
 * shared helpers, acts through menu clicks, raised control events and scripted dialogs, and checks
 * the grids or the database.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorraBex.Tests
{
    public class LibraryTests : UiTest
    {
        [Fact]
        public void ImportAddsNamedSongsAndReportsACdgWithoutItsMp3()
        {
            // File names split on " - ": three parts give disc ID, artist and title, and two parts
            // give the artist first. This CD+G has its MP3 beside it and counts as one added song.
            WriteCdg(Path.Combine(Files, "SC1 - Artist One - Title One.cdg"), 10, 2);
            File.WriteAllBytes(Path.Combine(Files, "SC1 - Artist One - Title One.mp3"), new byte[16]);
            File.WriteAllBytes(Path.Combine(Files, "Artist Two - Title Two.mp4"), new byte[16]);
            // A CD+G with no MP3 of the same name is not added but is counted in the status as
            // missing its MP3, so the expected totals are two added and one missing.
            WriteCdg(Path.Combine(Files, "Lonely - Song.cdg"), 10, 2);
            string status = null;

            WithMainWindow(form =>
            {
                Drive(new DialogScript().On<Import>(import =>
                {
                    import.tbFileName.Text = Files;
                    import.ImportMusic.PerformClick();
                    // The label is read right after the click, so the import must finish within
                    // it.
                    status = import.lblImportStatus.Text;
                    import.Close();
                }), () => form.mFileImportMenuItem.PerformClick());

                Assert.Contains("Added 2", status);
                Assert.Contains("missing MP3 1", status);
                Assert.Equal(new[] { "Artist One", "Artist Two" }, LibraryColumn(form, 1).OrderBy(a => a));
                int row = Array.IndexOf(LibraryColumn(form, 1), "Artist One");
                Assert.Equal("Title One", form.dgvSongLibrary.Rows[row].Cells[2].Value);
                Assert.Equal("SC1", form.dgvSongLibrary.Rows[row].Cells[3].Value);
            });
        }

        [Fact]
        public void SearchEditAndDroppedFiles()
        {
            string first = Path.Combine(Files, "One.cdg");
            string second = Path.Combine(Files, "Two.zip");
            EnsureDatabase();
            AddLibrarySong("D1", "Alpha", "First Song", first);
            AddLibrarySong("D2", "Beta", "Second Song", Path.Combine(Files, "Other.mp4"));

            WithMainWindow(form =>
            {
                // The lower-case file name finds Alpha by its location, so search covers the path
                // and ignores case.
                form.SearchBox.Text = "one.cdg";
                Raise(form.SearchBox, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(new[] { "Alpha" }, LibraryColumn(form, 1));
                form.SearchBox.Text = string.Empty;
                form.SearchButton.PerformClick();
                Assert.Equal(2, form.dgvSongLibrary.Rows.Count);

                form.dgvSongLibrary.CurrentCell = form.dgvSongLibrary.Rows[0].Cells[1];
                Drive(new DialogScript().On<EditSongForm>(editor =>
                {
                    ((TextBox)Field(editor, "txtArtist")).Text = "Gamma";
                    ((TextBox)Field(editor, "txtDiscId")).Text = "D9";
                    editor.AcceptButton.PerformClick();
                }), () => form.mEditSongMenuItem.PerformClick());
                Assert.Equal("Gamma", form.dgvSongLibrary.Rows[0].Cells[1].Value);
                Assert.Equal("D9", Scalar("SELECT discid FROM karaoke WHERE artist = 'Gamma'"));

                // Only the library song's path and the unknown .zip make rows; the .txt adds none.
                // The known path takes its artist and title from the library, while the unknown
                // one gets no artist and its file name without extension as title.
                DropFiles(form, first, second, Path.Combine(Files, "notes.txt"));
                Assert.Equal(new[] { "Gamma", string.Empty }, QueueColumn(form, 0));
                Assert.Equal(new[] { "First Song", "Two" }, QueueColumn(form, 1));
                Assert.Equal(new[] { first, second }, QueueColumn(form, 2));
            });
        }

        [Fact]
        public void QueueOrderSingerAndStartAreKeptAcrossARestart()
        {
            string clip = Path.Combine(Files, "Clip.mp4");
            File.WriteAllBytes(clip, new byte[64]);
            EnsureDatabase();
            AddLibrarySong("", "A", "Song A", Path.Combine(Files, "A.mp4"));
            AddLibrarySong("", "B", "Song B", Path.Combine(Files, "B.mp4"));
            AddLibrarySong("", "C", "Song C", clip);

            Func<Form1, string, string[]> underHeading = (form, heading) =>
                QueueColumn(form, form.dgvSongQueue.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == heading).Index);
            WithMainWindow(form =>
            {
                // Double-clicking column 1 of each library row queues that song, giving A, B, C in
                // row order.
                for (int row = 0; row < 3; row++)
                {
                    Raise(form.dgvSongLibrary, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, row));
                }

                Assert.Equal(new[] { "Song A", "Song B", "Song C" }, underHeading(form, "Song"));
                Assert.Equal(new[] { "A", "B", "C" }, underHeading(form, "Artist"));
                // Moving C up from row 2 gives A, C, B, and moving A down from row 0 gives C, A,
                // B. The remove button then takes A, so the selection has followed the moved row.
                form.dgvSongQueue.CurrentCell = form.dgvSongQueue.Rows[2].Cells[0];
                form.btnQueueMoveUp.PerformClick();
                form.dgvSongQueue.CurrentCell = form.dgvSongQueue.Rows[0].Cells[0];
                form.btnQueueMoveDown.PerformClick();
                Assert.Equal(new[] { "Song C", "Song A", "Song B" }, QueueColumn(form, 1));
                form.btnQueueRemove.PerformClick();
                Assert.Equal(new[] { "Song C", "Song B" }, QueueColumn(form, 1));

                form.dgvSongQueue.CurrentCell = form.dgvSongQueue.Rows[1].Cells[0];
                Drive(new DialogScript().On<QueueSingerEditorForm>(editor =>
                {
                    ((ComboBox)Field(editor, "cboSinger")).Text = "Dana";
                    editor.AcceptButton.PerformClick();
                }), () => form.mEditQueueSingerMenuItem.PerformClick());
                Assert.Equal("Dana", form.dgvSongQueue.Rows[1].Cells[3].Value);
                // The ticker numbers queue places from 1, so Song B in row 1 shows as #2 with its
                // singer, title and artist.
                Assert.Contains("#2 - Dana (Song B by B)", (string)Call(form, "BuildQueueTickerText"));
            });

            // A new main window reads the same database, so the order, artists and singer set
            // above must have been saved.
            WithMainWindow(form =>
            {
                Assert.Equal(new[] { "Song C", "Song B" }, underHeading(form, "Song"));
                Assert.Equal(new[] { "C", "B" }, underHeading(form, "Artist"));
                Assert.Equal(new[] { string.Empty, "Dana" }, QueueColumn(form, 3));
                // Clip.mp4, Song C's file, is the only song in this test written to disk. Starting
                // plays the head of the queue, removes it and turns the button to Skip.
                form.btnQueueStartSkip.PerformClick();
                WaitUntil(() => ((VideoWindow)Field(form, "mVideoWindow")).IsPlaying);
                Assert.Equal(new[] { "Song B" }, QueueColumn(form, 1));
                Assert.Equal("Skip", form.btnQueueStartSkip.Text);
            });
        }

        [Fact]
        public void SingerLibrariesKamikazeAndHiddenSingers()
        {
            EnsureDatabase();
            AddLibrarySong("", "A", "Song A", Path.Combine(Files, "A.mp4"));
            AddLibrarySong("", "B", "Song B", Path.Combine(Files, "B.mp4"));

            WithMainWindow(form =>
            {
                // Erin's row is found by name rather than by position each time it is needed.
                Func<int> singerRow = () => form.dgvSingers.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[1].Value) == "Erin").Index;
                for (int i = 0; i < 2; i++)
                {
                    form.dgvSongLibrary.CurrentCell = form.dgvSongLibrary.Rows[0].Cells[1];
                    // The lambda reads the loop variable when the dialog opens, which happens
                    // inside Drive before the loop moves on, so the first pass types Erin and the
                    // second erin.
                    Drive(new DialogScript().On<QueueSingerEditorForm>(editor =>
                    {
                        ((ComboBox)Field(editor, "cboSinger")).Text = i == 0 ? "Erin" : "erin";
                        editor.AcceptButton.PerformClick();
                    }), () => form.mAddSongToSingerMenuItem.PerformClick());
                }

                form.dgvSingers.CurrentCell = form.dgvSingers.Rows[singerRow()].Cells[1];
                Assert.Equal(new[] { "Song A" }, LibraryColumn(form, 2));
                // Both spellings end up as one singer with Song A listed once, so names match
                // regardless of case and a repeated song is not linked twice.
                Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM singers")));

                ((ToolStripMenuItem)Field(form, "kamikazeFromSingerListToolStripMenuItem")).PerformClick();
                // Kamikaze from the singer's list queues a song from that list under the singer's
                // name.
                Assert.Equal(new[] { "Song A" }, QueueColumn(form, 1));
                Assert.Equal(new[] { "Erin" }, QueueColumn(form, 3));
                form.dgvSongLibrary.CurrentCell = form.dgvSongLibrary.Rows[0].Cells[1];
                form.mRemoveSongFromSingerMenuItem.PerformClick();
                Assert.Empty(LibraryColumn(form, 2));
                ((ToolStripMenuItem)Field(form, "kamikazeFromSingerListToolStripMenuItem")).PerformClick();
                // With the singer's list empty, the same kamikaze adds nothing. The full-library
                // one still queues a library song for her, so either title is accepted.
                Assert.Equal(1, form.dgvSongQueue.Rows.Count);
                ((ToolStripMenuItem)Field(form, "kamikazeFromFullLibraryToolStripMenuItem")).PerformClick();
                Assert.Equal("Erin", form.dgvSongQueue.Rows[1].Cells[3].Value);
                Assert.Contains(form.dgvSongQueue.Rows[1].Cells[1].Value, new object[] { "Song A", "Song B" });

                form.chkShowAllSingers.Checked = false;
                form.dgvSingers.CurrentCell = form.dgvSingers.Rows[singerRow()].Cells[1];
                form.mHideSingerMenuItem.PerformClick();
                // Erin is the only singer in the table, so the row left after hiding her is not a
                // singer record; showing all brings her back as the second row.
                Assert.Equal(1, form.dgvSingers.Rows.Count);
                form.chkShowAllSingers.Checked = true;
                Assert.Equal(2, form.dgvSingers.Rows.Count);
            });
        }
    }
}
