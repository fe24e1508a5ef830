using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorraBex.Tests
{
    public class DatabaseTests : UiTest
    {
        [Fact]
        public void AnOlderDatabaseIsBackedUpThenUpgraded()
        {
            // Builds a version 13 database by hand, with no hidden column on singers, so opening
            // the main window has to upgrade it.
            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            SQLiteConnection.CreateFile(DatabasePath);
            Scalar("CREATE TABLE karaoke(id INTEGER PRIMARY KEY ASC, discid VCHAR(1000), artist VCHAR(1000), song VCHAR(1000), location VCHAR(1000))");
            Scalar("CREATE TABLE singers(id INTEGER PRIMARY KEY AUTOINCREMENT, name VCHAR(1000) NOT NULL)");
            AddLibrarySong("D1", "Old", "Kept", Path.Combine(Files, "a.mp4"));
            // This path differs from the row above only in case. After the upgrade only "Kept" is
            // listed, while the backup below still holds both rows.
            AddLibrarySong("D2", "Old", "Merged", Path.Combine(Files, "A.MP4"));
            Scalar("PRAGMA user_version = 13");

            WithMainWindow(form =>
            {
                Assert.Equal(new[] { "Kept" }, LibraryColumn(form, 2));
            });

            // The upgrade raised user_version from 13 to 14 and added singers.hidden, which the
            // next query needs.
            Assert.Equal(14L, Convert.ToInt64(Scalar("PRAGMA user_version")));
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM singers WHERE hidden <> 0")));
            // Single() fails if no versioned backup was written, or if more than one was.
            string backup = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(DatabasePath), "Backups"), "karaoke-v13-backup-*.db").Single();
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + backup + ";Version=3;"))
            using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM karaoke", connection))
            {
                connection.Open();
                Assert.Equal(2L, Convert.ToInt64(command.ExecuteScalar()));
            }
        }

        [Fact]
        public void SettingsBackupIsBroughtBackByRestoreAndTheLiveFileIsRefused()
        {
            string backup = Path.Combine(Files, "copy.db");
            EnsureDatabase();
            Scalar("INSERT INTO singers(name, hidden) VALUES('Before', 0)");

            WithMainWindow(form =>
            {
                DropFiles(form, Path.Combine(Files, "Queued.mp4"));
                // The steps answer the dialogs in order: the backup button, its save dialog, then
                // the confirmation message.
                DialogScript script = Drive(new DialogScript()
                    .Click<SettingsForm>("btnBackupDatabase").File(backup).Message()
                    .On<SettingsForm>(settings => settings.Close()), () => form.mFileSettingsMenuItem.PerformClick());
                Assert.Equal(new[] { "Database backup saved successfully." }, script.Messages);

                form.btnQueueRemove.PerformClick();
                // This change comes after the backup, so the restore has to bring back "Before".
                Scalar("UPDATE singers SET name = 'After'");
                script = Drive(new DialogScript()
                    .Click<SettingsForm>("btnRestoreDatabase").File(DatabasePath).Message()
                    .Click<SettingsForm>("btnRestoreDatabase").File(backup).Message("Yes").Message(), () => form.mFileSettingsMenuItem.PerformClick());

                Assert.Equal("The selected file is already the active karaoke database.", script.Messages[0]);
                Assert.StartsWith("Database restored successfully.", script.Messages[2]);
                // The queue row removed after the backup comes back, so the restore covers the
                // queue as well as singers.
                Assert.Equal(new[] { "Queued" }, QueueColumn(form, 1));
                Assert.Equal(new[] { "All Songs", "Before" }, form.dgvSingers.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[1].Value)));
                Assert.Single(Directory.GetFiles(Path.Combine(Path.GetDirectoryName(DatabasePath), "Backups"), "karaoke-pre-restore-*.db"));
            });
        }
    }
}
