/*
 * Sets up and upgrades the SQLite song database and runs the form's library, singer, queue, export
 * and display features on top of it. CreateDatabaseSchema builds the tables and adds columns that
 * existing tables lack. It then folds together song rows whose locations differ only by case, and
 * only after that adds the unique location index and records user_version. The grid handlers read
 * ids and names back out of grid cells through GetRowIntValue, GetRowBoolValue and GetSelectedRow,
 * keep mSelectedSingerId and mSelectedSingerName in step with the singer grid, and reload the song
 * grid after each change. Playback preparation unpacks or finds CDG and MP3 files and tracks any
 * temporary folder in mTempDir for CleanUp, while display helpers place the preview window and
 * keep it in time with the main video.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Media;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections.Concurrent;

using Microsoft.Win32;
using System.Data.SQLite;

using CDGNet;

using System.Linq;
using MiniExcelLibs;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace DorraBex
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each CREATE TABLE uses IF NOT EXISTS, so the method runs against a new or an existing
        /// database file alike; the steps after the tables depend on running in exactly this order.
        /// </summary>
        private static void CreateDatabaseSchema(SQLiteConnection sqlConnection) {
            // One row per song file; location is the path used for lookups, searches and the
            // unique index below, and id is what singer_songs points at.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE TABLE IF NOT EXISTS karaoke(" +
                "id INTEGER PRIMARY KEY ASC, " +
                "discid VCHAR(1000), " +
                "artist VCHAR(1000), " +
                "song VCHAR(1000), " +
                "location VCHAR(1000));");

            // hidden is 0 for singers listed by default and nonzero for singers the list leaves
            // out unless show-all is checked.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE TABLE IF NOT EXISTS singers(" +
                "id INTEGER PRIMARY KEY AUTOINCREMENT, " +
                "name VCHAR(1000) NOT NULL, " +
                "hidden INTEGER NOT NULL DEFAULT 0);");

            // Links singers to songs. UNIQUE(singer_id, karaoke_id) allows each pair only once,
            // which the INSERT OR IGNORE statements below rely on; the cascade clauses drop links
            // when either side is deleted, provided SQLite foreign key enforcement is on for the
            // connection.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE TABLE IF NOT EXISTS singer_songs(" +
                "id INTEGER PRIMARY KEY AUTOINCREMENT, " +
                "singer_id INTEGER NOT NULL, " +
                "karaoke_id INTEGER NOT NULL, " +
                "created_at DATETIME DEFAULT CURRENT_TIMESTAMP, " +
                "UNIQUE(singer_id, karaoke_id), " +
                "FOREIGN KEY(singer_id) REFERENCES singers(id) ON DELETE CASCADE, " +
                "FOREIGN KEY(karaoke_id) REFERENCES karaoke(id) ON DELETE CASCADE);");

            // Key and value store for settings; setting_key is the primary key, so each key holds
            // one value.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE TABLE IF NOT EXISTS app_settings(" +
                "setting_key VCHAR(200) PRIMARY KEY, " +
                "setting_value VCHAR(2000));");

            // CHECK(id = 1) allows at most one license row.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE TABLE IF NOT EXISTS software_license(" +
                "id INTEGER PRIMARY KEY CHECK(id = 1), " +
                "activation_code VCHAR(200) NOT NULL, " +
                "registered_name VCHAR(1000), " +
                "license_key VCHAR(4000) NOT NULL, " +
                "activated_at DATETIME NOT NULL);");

            // queue_position is the primary key, so each slot of the saved queue holds one entry.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE TABLE IF NOT EXISTS current_song_queue(" +
                "queue_position INTEGER PRIMARY KEY ASC, " +
                "artist VCHAR(1000), " +
                "song VCHAR(1000), " +
                "location VCHAR(1000) NOT NULL, " +
                "singer VCHAR(1000));");

            // played_at holds the full timestamp used by the index below, while played_date and
            // played_time hold the same moment split into a 10-character date and an 8-character
            // time, matching what RecordPlaybackHistory writes.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE TABLE IF NOT EXISTS play_history(" +
                "id INTEGER PRIMARY KEY AUTOINCREMENT, " +
                "played_at DATETIME NOT NULL, " +
                "played_date VCHAR(10) NOT NULL, " +
                "played_time VCHAR(8) NOT NULL, " +
                "artist VCHAR(1000), " +
                "song VCHAR(1000), " +
                "singer VCHAR(1000), " +
                "location VCHAR(1000) NOT NULL);");

            // CREATE TABLE IF NOT EXISTS leaves an existing table untouched, so a column missing
            // from an existing singers or software_license table is added here instead.
            EnsureColumnExists(sqlConnection, "singers", "hidden", "INTEGER NOT NULL DEFAULT 0");
            EnsureColumnExists(sqlConnection, "software_license", "registered_name", "VCHAR(1000)");
            // Must run before the unique index on the next line: creating a UNIQUE index fails
            // while two karaoke rows share a location that differs only in case.
            MergeDuplicateKaraokeLocations(sqlConnection);
            // From here on, any insert or update that would give two karaoke rows the same
            // location, ignoring case, fails on this index.
            ExecuteNonQuery(sqlConnection, "CREATE UNIQUE INDEX IF NOT EXISTS idx_karaoke_location_unique ON karaoke(location COLLATE NOCASE);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singers_name ON singers(name COLLATE NOCASE);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singers_hidden ON singers(hidden);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singer_songs_singer ON singer_songs(singer_id);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singer_songs_singer_A ON singer_songs(singer_id, karaoke_id);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singer_songs_karaoke ON singer_songs(karaoke_id);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_play_history_played_at ON play_history(played_at);");
            // Written last, so the version is recorded only when every earlier statement
            // succeeded; a failing statement throws out of the method before this point.
            ExecuteNonQuery(sqlConnection, "PRAGMA user_version = " + DatabaseSchemaVersion.ToString());
        }
        

        /// <summary>
        /// Adds the column only when ColumnExists does not find it, so repeated calls change
        /// nothing. Table, column and definition are joined into the statement text as given, so
        /// they must be valid SQL names and a valid column definition.
        /// </summary>
        private static void EnsureColumnExists(SQLiteConnection sqlConnection, string tableName, string columnName, string columnDefinition) {
            if (!ColumnExists(sqlConnection, tableName, columnName)) {
                ExecuteNonQuery(sqlConnection, "ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + columnDefinition);
            }
        }

        private static bool ColumnExists(SQLiteConnection sqlConnection, string tableName, string columnName) {
            using (SQLiteCommand columnCommand = sqlConnection.CreateCommand()) {
                columnCommand.CommandText = "PRAGMA table_info(" + tableName + ")";
                using (SQLiteDataReader columnReader = columnCommand.ExecuteReader()) {
                    while (columnReader.Read()) {
                        if (string.Equals(columnReader["name"].ToString(), columnName, StringComparison.OrdinalIgnoreCase)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Folds karaoke rows whose locations differ only by case into the row with the lowest id,
        /// moving singer links first. Example: ids 3 and 7 hold 'Songs/A.zip' and 'songs/a.zip'; 3
        /// is kept, 7 is a duplicate, a singer linked to 7 becomes linked to 3 unless already
        /// linked, then the links to 7 and row 7 itself are deleted.
        /// </summary>
        private static void MergeDuplicateKaraokeLocations(SQLiteConnection sqlConnection) {
            // A temporary, non-unique, case-insensitive index that speeds the grouping and joins
            // below; it is dropped at the end.
            ExecuteNonQuery(
                sqlConnection,
                "CREATE INDEX IF NOT EXISTS idx_karaoke_location_upgrade ON karaoke(location COLLATE NOCASE);");

            // Work tables left over on this connection are dropped so both CREATE statements start
            // from empty tables.
            ExecuteNonQuery(
                sqlConnection,
                "DROP TABLE IF EXISTS duplicate_karaoke_locations;");

            ExecuteNonQuery(
                sqlConnection,
                "DROP TABLE IF EXISTS canonical_karaoke_locations;");

            ExecuteNonQuery(
                sqlConnection,
                "CREATE TEMP TABLE canonical_karaoke_locations(" +
                "location VCHAR(1000) COLLATE NOCASE PRIMARY KEY, " +
                "canonical_id INTEGER NOT NULL);");

            ExecuteNonQuery(
                sqlConnection,
                "CREATE TEMP TABLE IF NOT EXISTS duplicate_karaoke_locations(" +
                "duplicate_id INTEGER PRIMARY KEY, " +
                "canonical_id INTEGER NOT NULL);");

            // Only locations that occur more than once, compared without case, get a row here;
            // MIN(id) picks the oldest row of each group as the one kept, and NULL locations are
            // skipped.
            ExecuteNonQuery(
                sqlConnection,
                "INSERT INTO canonical_karaoke_locations(location, canonical_id) " +
                "SELECT location, MIN(id) FROM karaoke WHERE location IS NOT NULL GROUP BY location COLLATE NOCASE HAVING COUNT(*) > 1;");

            // Every row of a group other than its kept id is recorded as a duplicate mapped to
            // that keeper.
            ExecuteNonQuery(
                sqlConnection,
                "INSERT INTO duplicate_karaoke_locations(duplicate_id, canonical_id) " +
                "SELECT k.id, c.canonical_id FROM karaoke k INNER JOIN canonical_karaoke_locations c ON k.location = c.location COLLATE NOCASE WHERE k.id <> c.canonical_id;");

            // Copies each duplicate's singer links onto the keeper, keeping created_at. OR IGNORE
            // skips a pair that already exists, so a singer linked to both rows ends up with a
            // single link.
            ExecuteNonQuery(
                sqlConnection,
                "INSERT OR IGNORE INTO singer_songs(singer_id, karaoke_id, created_at) " +
                "SELECT ss.singer_id, d.canonical_id, ss.created_at FROM singer_songs ss INNER JOIN duplicate_karaoke_locations d ON d.duplicate_id = ss.karaoke_id;");

            // Links to duplicates are removed before the duplicate rows themselves, so no link is
            // left pointing at a deleted song even without foreign key enforcement.
            ExecuteNonQuery(
                sqlConnection,
                "DELETE FROM singer_songs WHERE karaoke_id IN (SELECT duplicate_id FROM duplicate_karaoke_locations);");

            // With no duplicates the work tables are empty and both deletes change nothing.
            ExecuteNonQuery(
                sqlConnection,
                "DELETE FROM karaoke WHERE id IN (SELECT duplicate_id FROM duplicate_karaoke_locations);");

            ExecuteNonQuery(
                sqlConnection,
                "DROP TABLE IF EXISTS duplicate_karaoke_locations;");

            ExecuteNonQuery(
                sqlConnection,
                "DROP TABLE IF EXISTS canonical_karaoke_locations;");

            // The permanent unique index created next covers the same column and collation, so
            // this temporary one is no longer needed.
            ExecuteNonQuery(sqlConnection, "DROP INDEX IF EXISTS idx_karaoke_location_upgrade;");
        }

        /// <summary>
        /// Runs one statement on an already open connection and discards any rows; SQLite errors
        /// are not caught and reach the caller.
        /// </summary>
        private static void ExecuteNonQuery(SQLiteConnection sqlConnection, string commandText) {
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                command.CommandText = commandText;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes one play_history row for the song now starting. Any failure, from the library
        /// lookups to the insert, is dropped, so playback goes on without a history row.
        /// </summary>
        private void RecordPlaybackHistory(string playbackLocation) {
            try {
                // The path in the text box is preferred over the resolved playback path, so
                // history keeps the path as entered; the resolved path is used only when the box
                // is blank.
                string storedLocation = string.IsNullOrWhiteSpace(tbFileName.Text) ? playbackLocation : tbFileName.Text;
                string artist = mCurrentPlaybackArtistName;
                string song = mCurrentPlaybackSongName;

                // Title falls back in order: the current playback name, then the library title for
                // either path, then the file name below.
                if (string.IsNullOrWhiteSpace(song)) {
                    song = GetSongTitleForHistory(storedLocation, playbackLocation);
                }

                // Reached when the library has no title for either path; a location ending in
                // 'Song.zip' gives 'Song.zip', extension kept.
                if (string.IsNullOrWhiteSpace(song)) {
                    song = Path.GetFileName(storedLocation);
                }

                // Artist falls back only to the library; when that also fails it is stored as an
                // empty string.
                if (string.IsNullOrWhiteSpace(artist)) {
                    artist = GetSongArtistForHistory(storedLocation, playbackLocation);
                }

                // One DateTime.Now value feeds all three time fields, so they always describe the
                // same moment.
                DateTime playedAt = DateTime.Now;
                using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                    sqlConnection.Open();
                    command.CommandText =
                        "INSERT INTO play_history(played_at, played_date, played_time, artist, song, singer, location) " +
                        "VALUES(@playedAt, @playedDate, @playedTime, @artist, @song, @singer, @location)";
                    // Stored as text in year, month, day, hour, minute, second order with a
                    // 24-hour clock, so text order matches time order for the played_at index.
                    command.Parameters.AddWithValue("@playedAt", playedAt.ToString("yyyy-MM-dd HH:mm:ss"));
                    command.Parameters.AddWithValue("@playedDate", playedAt.ToString("yyyy-MM-dd"));
                    command.Parameters.AddWithValue("@playedTime", playedAt.ToString("HH:mm:ss"));
                    // Nulls are stored as empty strings; location is empty only when both the box
                    // and the playback path are null.
                    command.Parameters.AddWithValue("@artist", artist ?? string.Empty);
                    command.Parameters.AddWithValue("@song", song ?? string.Empty);
                    command.Parameters.AddWithValue("@singer", mCurrentPlaybackSingerName ?? string.Empty);
                    command.Parameters.AddWithValue("@location", storedLocation ?? string.Empty);
                    command.ExecuteNonQuery();
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Returns the title of the karaoke row at either path, ignoring case; no row or a NULL
        /// title gives an empty string.
        /// </summary>
        private static string GetSongTitleForHistory(string storedLocation, string playbackLocation) {
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                // ORDER BY CASE ranks a stored-location match 0 and a playback-location match 1,
                // and LIMIT 1 keeps the first, so the stored path wins when both paths have rows.
                command.CommandText =
                    "SELECT song FROM karaoke " +
                    "WHERE location = @storedLocation COLLATE NOCASE OR location = @playbackLocation COLLATE NOCASE " +
                    "ORDER BY CASE WHEN location = @storedLocation COLLATE NOCASE THEN 0 ELSE 1 END LIMIT 1";
                command.Parameters.AddWithValue("@storedLocation", storedLocation ?? string.Empty);
                command.Parameters.AddWithValue("@playbackLocation", playbackLocation ?? string.Empty);

                object result = command.ExecuteScalar();
                return result == null || result == DBNull.Value ? string.Empty : result.ToString();
            }
        }

        /// <summary>
        /// Same lookup and ranking as GetSongTitleForHistory, returning the artist column instead
        /// of the title.
        /// </summary>
        private static string GetSongArtistForHistory(string storedLocation, string playbackLocation) {
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                command.CommandText =
                    "SELECT artist FROM karaoke " +
                    "WHERE location = @storedLocation COLLATE NOCASE OR location = @playbackLocation COLLATE NOCASE " +
                    "ORDER BY CASE WHEN location = @storedLocation COLLATE NOCASE THEN 0 ELSE 1 END LIMIT 1";
                command.Parameters.AddWithValue("@storedLocation", storedLocation ?? string.Empty);
                command.Parameters.AddWithValue("@playbackLocation", playbackLocation ?? string.Empty);

                object result = command.ExecuteScalar();
                return result == null || result == DBNull.Value ? string.Empty : result.ToString();
            }
        }

        private void BrowseCDGZip()
        {
            // Only an OK result changes the text box; cancelling leaves the old path in place.
            openFileDialog.Filter = "Karaoke Files (*.zip, *.cdg, *.mp4)|*.zip;*.cdg;*.mp4|All Files (*.*)|*.*";
            if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                tbFileName.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Works out the CDG and MP3 pair to play from the text box path. Both names are cleared
        /// first and set together only when a readable MP3 sits beside the CDG, so either one being
        /// empty afterwards means there is no pair to play; MP4 and other extensions return early
        /// with both empty.
        /// </summary>
        private void PreProcessFiles()
        {
            mCDGFileName = string.Empty;
            mMP3FileName = string.Empty;
            string cdgfilename = string.Empty;
            // The text box path goes through NetworkPathResolver first, and every later check and
            // file access uses the resolved path.
            string playbackPath = NetworkPathResolver.GetPlaybackPath(tbFileName.Text);
            bool createdTempDir = false;
            if (IsMP4File(playbackPath)) {
                return;
            }

            // A ZIP is unpacked into a fresh randomly named folder under the temp path, and the
            // name Unzip.UnzipMP3GFiles returns is used as the CDG path.
            if (System.Text.RegularExpressions.Regex.IsMatch(playbackPath, @"\.zip$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                EnsureFileReadable(playbackPath, "selected ZIP file");

                //Create a temporary directory
                string dirname = Path.GetTempPath() + Path.GetRandomFileName();
                Directory.CreateDirectory(dirname);
                // Recorded in mTempDir so CleanUp can delete the folder later; createdTempDir
                // notes that this call made it.
                mTempDir = dirname;
                createdTempDir = true;

                cdgfilename = Unzip.UnzipMP3GFiles(playbackPath, dirname);
            }
            else
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(playbackPath, @"\.cdg$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    cdgfilename = playbackPath;
                    EnsureFileReadable(cdgfilename, "selected CDG file");
                }
                else
                {
                    //if filename doesn't end with ".zip" or ".cdg" then exit
                    return;
                }
            }

            // Example: 'Song.CDG' becomes 'Song.mp3'; the match ignores case but the new extension
            // is always lower case, and a name without a .cdg ending is left unchanged.
            string mp3filename = System.Text.RegularExpressions.Regex.Replace(cdgfilename, @"\.cdg$", ".mp3", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (CanReadFile(mp3filename, "matching MP3 file"))
            {
                mMP3FileName = mp3filename;
                mCDGFileName = cdgfilename;
                
                // A loose CDG needs no folder of its own, so mTempDir is cleared and CleanUp will
                // not delete the folder the CDG lives in.
                if (!createdTempDir)
                {
                    mTempDir = string.Empty;
                }
            }
        }

        //delete any temp dir we created
        private void CleanUp()
        {
            // The folder is deleted with its contents and any error is ignored; mTempDir is
            // cleared either way, so a later call does not retry the same folder.
            if (mTempDir != string.Empty)
            {
                try
                {
                    Directory.Delete(mTempDir, true);
                }
                catch
                {
                }

            }
            mTempDir = string.Empty;
        }

        private void ShowCDGWindow() {
            // The sync timer only applies to video playback, so it is stopped before both windows
            // switch to CDG drawing.
            mPreviewSyncTimer.Stop();
            mVideoWindow.StartCdgMode();
            mPreviewVideoWindow.StartCdgMode();
            // After both windows switch to CDG mode, the preview is hidden again whenever the
            // preview option is off.
            if (!mPreviewVisible) {
                mPreviewVideoWindow.Hide();
            }
            PositionPreviewWindow();
        }

        private void HideCDGWindow() {
            ClearDisplayWindows();
        }

        /// <summary>
        /// Blanks both windows, then reapplies preview visibility and position, the same steps that
        /// end ShowCDGWindow and ShowDisplayWindows.
        /// </summary>
        private void ClearDisplayWindows() {
            mVideoWindow.ClearDisplay();
            mPreviewVideoWindow.ClearDisplay();
            if (!mPreviewVisible) {
                mPreviewVideoWindow.Hide();
            }
            PositionPreviewWindow();
        }

        private static bool IsMP4File(string filename) {
            // Compares only the final extension, ignoring case, so 'a.MP4' counts and 'a.mp4.zip'
            // does not.
            return string.Equals(Path.GetExtension(filename), ".mp4", StringComparison.OrdinalIgnoreCase);
        }

        private void ShowDisplayWindows() {
            // The idle overlay settings are passed before the main window is cleared and shown,
            // and the preview is muted so only the main window plays sound.
            ApplyIdleOverlaySettings();
            mVideoWindow.ClearDisplay();
            ApplyMainVideoDisplaySettings();
            mPreviewVideoWindow.ClearDisplay();
            mPreviewVideoWindow.SetMuted(true);
            if (!mPreviewVisible) {
                mPreviewVideoWindow.Hide();
            }
            PositionPreviewWindow();
        }

        private void ApplyIdleOverlaySettings() {
            mVideoWindow.SetIdleOverlaySettings(mIdleOverlayEnabled, mIdleOverlayText, mIdleOverlayImagePath);
        }

        private void ApplyMainVideoDisplaySettings() {
            // The stored monitor index is clamped first, so an index for a monitor no longer
            // present is not used. Windowed mode with saved bounds restores those bounds; full
            // screen, or windowed with nothing saved, uses the chosen monitor.
            mMainVideoMonitorIndex = ClampMainVideoMonitorIndex(mMainVideoMonitorIndex);
            if (!mMainVideoFullScreen && mHasMainVideoWindowBounds) {
                mVideoWindow.ShowNormalAt(mMainVideoWindowBounds);
                return;
            }

            mVideoWindow.ShowOnDisplay(mMainVideoMonitorIndex, mMainVideoFullScreen);
        }

        private void SaveMainVideoWindowPosition() {
            Rectangle bounds = mVideoWindow.BoundsForPersistence;
            // Bounds that IsReasonableMainVideoBounds rejects are not saved at all, leaving the
            // earlier values in place.
            if (!IsReasonableMainVideoBounds(bounds)) {
                return;
            }

            mMainVideoWindowBounds = bounds;
            mHasMainVideoWindowBounds = true;
            // The monitor index is taken from the screen holding the new bounds, and each edge is
            // then written as its own setting.
            mMainVideoMonitorIndex = ClampMainVideoMonitorIndex(GetScreenIndexForBounds(bounds));

            SaveApplicationSetting(MainVideoLeftSettingKey, bounds.Left.ToString());
            SaveApplicationSetting(MainVideoTopSettingKey, bounds.Top.ToString());
            SaveApplicationSetting(MainVideoWidthSettingKey, bounds.Width.ToString());
            SaveApplicationSetting(MainVideoHeightSettingKey, bounds.Height.ToString());
        }

        /// <summary>
        /// Places the preview only once, beside the main video window; later calls just pull it
        /// back on screen if needed, which keeps wherever the user moved it. Example: working area
        /// right edge 1920, main window right edge 1500, preview width 480: left starts at 1512,
        /// 1512 + 480 passes 1920, so left becomes 1440.
        /// </summary>
        private void PositionPreviewWindow() {
            if (!mPreviewVisible) {
                mPreviewVideoWindow.Hide();
                return;
            }

            if (mPreviewPositionInitialized) {
                mPreviewVideoWindow.EnsureOnScreen();
                return;
            }

            // Clamping uses the working area of the screen holding this form, not necessarily the
            // main video window's screen.
            Rectangle area = Screen.FromControl(this).WorkingArea;
            int left = mVideoWindow.Right + 12;
            int top = mVideoWindow.Top;

            // Right and bottom are clamped before left and top, so a preview larger than the area
            // ends up aligned to the area's left and top edges.
            if (left + mPreviewVideoWindow.Width > area.Right) {
                left = area.Right - mPreviewVideoWindow.Width;
            }

            if (left < area.Left) {
                left = area.Left;
            }

            if (top + mPreviewVideoWindow.Height > area.Bottom) {
                top = area.Bottom - mPreviewVideoWindow.Height;
            }

            if (top < area.Top) {
                top = area.Top;
            }

            mPreviewVideoWindow.Location = new System.Drawing.Point(left, top);
            mPreviewVideoWindow.EnsureOnScreen();
            // Set after placement so the next call takes the EnsureOnScreen branch.
            mPreviewPositionInitialized = true;
        }

        private void PreviewSyncTimer_Tick(object sender, EventArgs e) {
            // Runs only while the main window is in video mode and both windows are playing.
            if (!mVideoWindow.IsVideoMode || !mVideoWindow.IsPlaying || !mPreviewVideoWindow.IsPlaying) {
                return;
            }

            try {
                // Drift is taken as an absolute value. Example: main at 10.0 s and preview at 9.1
                // s differ by 900 ms, over the 750 ms limit, so the preview seeks to 10.0 s; drift
                // at or under the limit is left alone, and errors from reading or setting
                // positions are ignored.
                if ((mVideoWindow.Position - mPreviewVideoWindow.Position).Duration() > TimeSpan.FromMilliseconds(750)) {
                    mPreviewVideoWindow.Position = mVideoWindow.Position;
                }
            }
            catch {
            }
        }

        private void ReloadSongLibrary()
        {
            // Reruns the library query with the current search box text and the current singer.
            LoadSongLibrary(SearchBox.Text);
        }

        /// <summary>
        /// Rebuilds the singer grid with a fixed All Songs row first, then singers sorted by name,
        /// then restores the earlier selection. Row cells are id, name and a 0 or 1 hidden flag
        /// that SingerContextMenu_Opening reads back.
        /// </summary>
        private void LoadSingers() {
            int previousSingerId = mSelectedSingerId;
            // mLoadingSingers stays true while rows are cleared and added; the finally resets it
            // even when the query throws.
            mLoadingSingers = true;

            try {
                dgvSingers.Rows.Clear();
                dgvSingers.Rows.Add(AllSongsSingerId, "All Songs", 0);

                using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                    sqlConnection.Open();
                    // With show-all unchecked, hidden singers are left out; IFNULL treats a NULL
                    // hidden value as shown.
                    command.CommandText = chkShowAllSingers.Checked
                        ? "SELECT id, name, IFNULL(hidden, 0) AS hidden FROM singers ORDER BY name"
                        : "SELECT id, name, IFNULL(hidden, 0) AS hidden FROM singers WHERE IFNULL(hidden, 0) = 0 ORDER BY name";

                    using (SQLiteDataReader reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            bool hidden = Convert.ToInt32(reader["hidden"]) != 0;
                            int rowIndex = dgvSingers.Rows.Add(reader["id"], reader["name"], hidden ? 1 : 0);
                            if (hidden) {
                                // Hidden singers appear only with show-all on, and are drawn in
                                // the system gray text color.
                                dgvSingers.Rows[rowIndex].DefaultCellStyle.ForeColor = SystemColors.GrayText;
                            }
                        }
                    }
                }

                // If the earlier singer is no longer listed, for example because it was just
                // hidden, SelectSingerRow falls back to the All Songs row.
                SelectSingerRow(previousSingerId);
            }
            finally {
                mLoadingSingers = false;
            }

            // Runs after the flag is cleared and sets mSelectedSingerId and mSelectedSingerName
            // from whichever row is now current.
            UpdateSelectedSingerFromGrid();
        }

        /// <summary>
        /// A positive mSelectedSingerId limits the grid to that singer's linked songs with no row
        /// cap; otherwise the whole library is searched and at most 200 rows are shown. Rows are
        /// sorted by lower-cased title.
        /// </summary>
        private void LoadSongLibrary(string searchText) {
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                if (mSelectedSingerId > 0) {
                    command.CommandText =
                        "SELECT k.id, k.discid, k.artist, k.song, k.location " +
                        "FROM karaoke k INNER JOIN singer_songs ss ON ss.karaoke_id = k.id " +
                        "WHERE ss.singer_id = @singerId AND k.location LIKE @search " +
                        "ORDER BY LOWER(k.song)";
                    command.Parameters.AddWithValue("@singerId", mSelectedSingerId);
                }
                else {
                    command.CommandText = "SELECT id, discid, artist, song, location FROM karaoke WHERE location LIKE @search ORDER BY LOWER(song) LIMIT 200";
                }
                
                // The search matches anywhere in the location path only, not artist or title:
                // 'love' becomes '%love%'. Typed % and _ act as LIKE wildcards, and an empty
                // search matches every row with a non-null location.
                command.Parameters.AddWithValue("@search", "%" + (searchText ?? string.Empty) + "%");

                using (SQLiteDataReader reader = command.ExecuteReader()) {
                    // The grid is cleared only after ExecuteReader has run, so a failing query
                    // leaves the old rows in place.
                    dgvSongLibrary.Rows.Clear();
                    dgvSongLibrary.ClearSelection();
                    while (reader.Read()) {
                        // Cells go in grid order id, artist, song, disc id, location, which
                        // differs from the SELECT order.
                        dgvSongLibrary.Rows.Add(
                            reader["id"],
                            reader["artist"],
                            reader["song"],
                            reader["discid"],
                            reader["location"]);
                    }
                }
            }

            UpdateSongLibraryTitle();
        }

        /// <summary>
        /// Selects the row whose first cell equals singerId and makes its name cell current; when
        /// no row matches, row 0 is selected, and an empty grid is left alone.
        /// </summary>
        private void SelectSingerRow(int singerId) {
            if (dgvSingers.Rows.Count == 0) {
                return;
            }

            foreach (DataGridViewRow row in dgvSingers.Rows) {
                if (GetRowIntValue(row, 0) == singerId) {
                    dgvSingers.ClearSelection();
                    row.Selected = true;
                    dgvSingers.CurrentCell = row.Cells[1];
                    return;
                }
            }

            dgvSingers.ClearSelection();
            dgvSingers.Rows[0].Selected = true;
            dgvSingers.CurrentCell = dgvSingers.Rows[0].Cells[1];
        }

        private void UpdateSelectedSingerFromGrid() {
            DataGridViewRow selectedRow = GetSelectedSingerRow();
            if (selectedRow == null) {
                // With no row at all, the view falls back to AllSongsSingerId with no name.
                mSelectedSingerId = AllSongsSingerId;
                mSelectedSingerName = string.Empty;
            }
            else {
                mSelectedSingerId = GetRowIntValue(selectedRow, 0);
                // Only a positive id takes a name from cell 1; any other id, such as the All Songs
                // row's, gets an empty name.
                mSelectedSingerName = mSelectedSingerId > 0 && selectedRow.Cells[1].Value != null
                    ? selectedRow.Cells[1].Value.ToString()
                    : string.Empty;
            }

            UpdateSongLibraryTitle();
        }

        private DataGridViewRow GetSelectedSingerRow() {
            return GetSelectedRow(dgvSingers);
        }

        /// <summary>
        /// The current cell's row comes before the selection. Null means nothing is selected.
        /// </summary>
        private static DataGridViewRow GetSelectedRow(DataGridView grid) {
            if (grid.CurrentCell != null && grid.CurrentCell.RowIndex >= 0) {
                return grid.Rows[grid.CurrentCell.RowIndex];
            }

            if (grid.SelectedRows.Count > 0) {
                return grid.SelectedRows[0];
            }

            return null;
        }

        private void UpdateSongLibraryTitle() {
            // A null label is skipped, so this can run before the label is set.
            if (mSongLibraryLabel == null) {
                return;
            }

            // An ampersand is doubled so a label that reads & as a mnemonic prefix shows it
            // literally: 'Tom & Jerry' is set as 'Tom && Jerry' and displays one ampersand.
            mSongLibraryLabel.Text = mSelectedSingerId > 0
                ? "Song Library - " + mSelectedSingerName.Replace("&", "&&")
                : "Song Library";
        }

        private static int GetRowIntValue(DataGridViewRow row, int cellIndex) {
            // Returns 0 for a null row, an index out of range, an empty cell or text that is not
            // an integer; callers treat 0 or less as no item.
            if (row == null || cellIndex < 0 || cellIndex >= row.Cells.Count || row.Cells[cellIndex].Value == null) {
                return 0;
            }

            int value;
            return int.TryParse(row.Cells[cellIndex].Value.ToString(), out value) ? value : 0;
        }

        private static bool GetRowBoolValue(DataGridViewRow row, int cellIndex) {
            // Accepts bool text or an integer: 'True' gives true, '1' true, '0' false and 'yes'
            // false, so the singer grid's 0 or 1 hidden cell reads correctly.
            if (row == null || cellIndex < 0 || cellIndex >= row.Cells.Count || row.Cells[cellIndex].Value == null) {
                return false;
            }

            bool boolValue;
            if (bool.TryParse(row.Cells[cellIndex].Value.ToString(), out boolValue)) {
                return boolValue;
            }

            int intValue;
            return int.TryParse(row.Cells[cellIndex].Value.ToString(), out intValue) && intValue != 0;
        }

        private void TreeView1_NodeMouseDoubleClick_1(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The node's Tag holds the path to play; nodes with no Tag or an empty one are
            // ignored.
            if ((e.Node.Tag != null) && e.Node.Tag.ToString() != string.Empty) {
                RequestPlayback(e.Node.Tag.ToString());
            }
        }

        private void dgvSongLibrary_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // Header double-clicks arrive with row index -1 and are ignored, as are rows with no
            // title.
            if (e.RowIndex < 0 || e.RowIndex >= dgvSongLibrary.Rows.Count) {
                return;
            }

            DataGridViewRow row = dgvSongLibrary.Rows[e.RowIndex];
            if (row.Cells[2].Value == null) {
                return;
            }

            string artist = row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString();
            string song = row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString();
            string location = row.Cells[4].Value.ToString();
            // The selected singer's name is attached only when a singer is chosen; under All Songs
            // the song is queued with no singer.
            string singer = mSelectedSingerId > 0 ? mSelectedSingerName : string.Empty;

            // The clicked row is made current and the grid focused so later keyboard and menu
            // actions apply to it.
            dgvSongLibrary.CurrentCell = row.Cells[1];
            dgvSongLibrary.Focus();
            AddSongToQueue(artist, song, location, singer);
        }

        private void dgvSongLibrary_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            // A right click selects the row under the pointer first, so the context menu, which
            // reads the current cell's row through GetSelectedRow, acts on that row rather than
            // the earlier selection.
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.RowIndex >= dgvSongLibrary.Rows.Count) {
                return;
            }

            dgvSongLibrary.ClearSelection();
            dgvSongLibrary.Rows[e.RowIndex].Selected = true;
            dgvSongLibrary.CurrentCell = dgvSongLibrary.Rows[e.RowIndex].Cells[1];
        }

        private void dgvSongQueue_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            // Same as the library grid, except the queue row's first cell is made current.
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.RowIndex >= dgvSongQueue.Rows.Count) {
                return;
            }

            dgvSongQueue.ClearSelection();
            dgvSongQueue.Rows[e.RowIndex].Selected = true;
            dgvSongQueue.CurrentCell = dgvSongQueue.Rows[e.RowIndex].Cells[0];
        }

        /// <summary>
        /// Sorts every column as text, ignoring case, with null treated as empty; so '10' comes
        /// before '9'. Handled tells the grid to use this result instead of its own comparison.
        /// </summary>
        private void dgvSongLibrary_SortCompare(object sender, DataGridViewSortCompareEventArgs e) {
            string value1 = e.CellValue1 == null ? string.Empty : e.CellValue1.ToString();
            string value2 = e.CellValue2 == null ? string.Empty : e.CellValue2.ToString();

            e.SortResult = string.Compare(value1, value2, StringComparison.OrdinalIgnoreCase);
            e.Handled = true;
        }

        private void dgvSingers_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.RowIndex >= dgvSingers.Rows.Count) {
                return;
            }

            dgvSingers.ClearSelection();
            dgvSingers.Rows[e.RowIndex].Selected = true;
            dgvSingers.CurrentCell = dgvSingers.Rows[e.RowIndex].Cells[1];
        }

        private void SongLibraryContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            DataGridViewRow selectedRow = GetSelectedSongRow();
            // The menu opens only for a row with a positive song id; remove-from-singer is shown
            // only while a singer's list is in view.
            bool hasSong = selectedRow != null && GetRowIntValue(selectedRow, 0) > 0;

            mEditSongMenuItem.Enabled = hasSong;
            mAddSongToSingerMenuItem.Enabled = hasSong;
            mRemoveSongFromSingerMenuItem.Enabled = hasSong && mSelectedSingerId > 0;
            mRemoveSongFromSingerMenuItem.Visible = mSelectedSingerId > 0;
            e.Cancel = !hasSong;
        }

        private void SongQueueContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            // The menu opens only when GetSelectedQueueRowIndex gives zero or more.
            mEditQueueSingerMenuItem.Enabled = GetSelectedQueueRowIndex() >= 0;
            e.Cancel = !mEditQueueSingerMenuItem.Enabled;
        }

        private void SingerContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            DataGridViewRow selectedRow = GetSelectedSingerRow();
            // For a real singer exactly one of Hide and Show is visible, chosen by the row's
            // hidden cell; the All Songs row or no row cancels the menu.
            bool hasSinger = selectedRow != null && GetRowIntValue(selectedRow, 0) > 0;
            bool selectedHidden = hasSinger && GetRowBoolValue(selectedRow, 2);

            mHideSingerMenuItem.Enabled = hasSinger && !selectedHidden;
            mHideSingerMenuItem.Visible = hasSinger && !selectedHidden;
            mShowSingerMenuItem.Enabled = hasSinger && selectedHidden;
            mShowSingerMenuItem.Visible = hasSinger && selectedHidden;
            mExportSingersExcelMenuItem.Enabled = hasSinger;
            mExportSingersPdfMenuItem.Enabled = hasSinger;
            e.Cancel = !hasSinger;
        }

        private void HideSingerMenuItem_Click(object sender, EventArgs e) {
            // Uses the grid's current row, which a right click has already moved to the row under
            // the pointer.
            int selectedSingerId = GetRowIntValue(GetSelectedSingerRow(), 0);
            if (selectedSingerId <= 0) {
                return;
            }

            SetSingerHidden(selectedSingerId, true);
        }

        private void ShowSingerMenuItem_Click(object sender, EventArgs e) {
            int selectedSingerId = GetRowIntValue(GetSelectedSingerRow(), 0);
            if (selectedSingerId <= 0) {
                return;
            }

            SetSingerHidden(selectedSingerId, false);
        }

        /// <summary>
        /// Updates the flag, then rebuilds both grids in order, so the song grid reloads against
        /// the singer the rebuilt grid leaves selected.
        /// </summary>
        private void SetSingerHidden(int singerId, bool hidden) {
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                command.CommandText = "UPDATE singers SET hidden = @hidden WHERE id = @singerId";
                command.Parameters.AddWithValue("@hidden", hidden ? 1 : 0);
                command.Parameters.AddWithValue("@singerId", singerId);
                command.ExecuteNonQuery();
            }

            // Hiding the singer in view while hidden singers are not listed moves the view to All
            // Songs before the reload.
            if (hidden && mSelectedSingerId == singerId && !chkShowAllSingers.Checked) {
                mSelectedSingerId = AllSongsSingerId;
                mSelectedSingerName = string.Empty;
            }

            LoadSingers();
            ReloadSongLibrary();
        }

        /// <summary>
        /// Prompts for a singer name, finds or makes that singer and links the selected song to it.
        /// The singer grid always reloads, since a new singer may now exist; the song grid reloads
        /// only when it shows that singer's list.
        /// </summary>
        private void AddSongToSingerMenuItem_Click(object sender, EventArgs e) {
            DataGridViewRow selectedRow = GetSelectedSongRow();
            if (selectedRow == null) {
                return;
            }

            int karaokeId = GetRowIntValue(selectedRow, 0);
            if (karaokeId <= 0) {
                return;
            }

            string singerName = ShowSingerSelectionDialog();
            if (string.IsNullOrWhiteSpace(singerName)) {
                return;
            }

            int singerId = GetOrCreateSingerId(singerName);
            if (singerId <= 0) {
                return;
            }

            AddSongToSingerLibrary(singerId, karaokeId);
            LoadSingers();
            if (mSelectedSingerId == singerId) {
                ReloadSongLibrary();
            }
        }

        private DataGridViewRow GetSelectedSongRow() {
            return GetSelectedRow(dgvSongLibrary);
        }

        /// <summary>
        /// The box offers the existing singers and takes a new name. Cancel gives null.
        /// </summary>
        private string ShowSingerSelectionDialog() {
            // All singers, hidden ones included, are offered by name.
            List<string> singerNames = new List<string>();
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                command.CommandText = "SELECT name FROM singers ORDER BY name";
                using (SQLiteDataReader reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        singerNames.Add(Convert.ToString(reader["name"]));
                    }
                }
            }

            // The dialog starts with the currently selected singer's name, which is empty under
            // All Songs.
            using (QueueSingerEditorForm dialog = new QueueSingerEditorForm(mSelectedSingerName, singerNames.ToArray())) {
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.SingerName : null;
            }
        }

        /// <summary>
        /// An existing singer is found without regard to case; otherwise a new, visible one is made.
        /// </summary>
        private static int GetOrCreateSingerId(string singerName) {
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                command.CommandText = "SELECT id FROM singers WHERE name = @name COLLATE NOCASE ORDER BY id LIMIT 1";
                // Spaces around the name are trimmed before matching and inserting, so ' ann '
                // finds an existing 'Ann'; ORDER BY id returns the oldest of names that differ
                // only in case.
                command.Parameters.AddWithValue("@name", singerName.Trim());
                object existingId = command.ExecuteScalar();
                if (existingId != null && existingId != DBNull.Value) {
                    return Convert.ToInt32(existingId);
                }

                // Insert and last_insert_rowid run as one command on the same connection, so the
                // id returned belongs to the new row; @name keeps its trimmed value.
                command.CommandText = "INSERT INTO singers(name, hidden) VALUES(@name, 0); SELECT last_insert_rowid();";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// OR IGNORE leaves a song already in the singer's list as it is, so it is listed once.
        /// </summary>
        private static void AddSongToSingerLibrary(int singerId, int karaokeId) {
            ExecuteSingerSongCommand("INSERT OR IGNORE INTO singer_songs(singer_id, karaoke_id) VALUES(@singerId, @karaokeId)", singerId, karaokeId);
        }

        private void RemoveSongFromSingerMenuItem_Click(object sender, EventArgs e) {
            // Removes only the link between the song and the singer in view; the karaoke row
            // itself stays.
            int karaokeId = GetRowIntValue(GetSelectedSongRow(), 0);
            if (karaokeId <= 0 || mSelectedSingerId <= 0) {
                return;
            }

            ExecuteSingerSongCommand("DELETE FROM singer_songs WHERE singer_id = @singerId AND karaoke_id = @karaokeId", mSelectedSingerId, karaokeId);
            ReloadSongLibrary();
        }

        private static void ExecuteSingerSongCommand(string commandText, int singerId, int karaokeId) {
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                command.CommandText = commandText;
                command.Parameters.AddWithValue("@singerId", singerId);
                command.Parameters.AddWithValue("@karaokeId", karaokeId);
                command.ExecuteNonQuery();
            }
        }

        private void kamikazeFromSingerListMenuItem_Click(object sender, EventArgs e) {
            QueueRandomSongForSelectedSinger(true);
        }

        private void kamikazeFromFullLibraryMenuItem_Click(object sender, EventArgs e) {
            QueueRandomSongForSelectedSinger(false);
        }

        /// <summary>
        /// Kamikaze: a random song from the selected singer's list, or from the whole library, is
        /// queued for that singer. Nothing is queued when there is no song to choose.
        /// </summary>
        private void QueueRandomSongForSelectedSinger(bool fromSingerLibrary) {
            DataGridViewRow singerRow = GetSelectedSingerRow();
            // The singer comes from the grid's current row rather than from mSelectedSingerId.
            int singerId = GetRowIntValue(singerRow, 0);
            if (singerId <= 0) {
                return;
            }

            string artist;
            string song;
            string location;
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                // ORDER BY RANDOM() LIMIT 1 picks one row at random; the full-library query has no
                // @singerId in its text.
                command.CommandText = fromSingerLibrary
                    ? "SELECT k.artist, k.song, k.location FROM karaoke k INNER JOIN singer_songs ss ON ss.karaoke_id = k.id WHERE ss.singer_id = @singerId ORDER BY RANDOM() LIMIT 1"
                    : "SELECT artist, song, location FROM karaoke ORDER BY RANDOM() LIMIT 1";
                command.Parameters.AddWithValue("@singerId", singerId);
                using (SQLiteDataReader reader = command.ExecuteReader()) {
                    // An empty singer list or empty library returns here without queueing
                    // anything.
                    if (!reader.Read()) {
                        return;
                    }

                    artist = Convert.ToString(reader["artist"]);
                    song = Convert.ToString(reader["song"]);
                    location = Convert.ToString(reader["location"]);
                }
            }

            // Queued under the name shown in the singer's row.
            AddSongToQueue(artist, song, location, GetCellText(singerRow, 1));
        }

        private void SearchButton_Click(object sender, EventArgs e) {
            ReloadSongLibrary();
        }

        private void SearchBox_KeyDown(object sender, KeyEventArgs e) {
            // Only Enter runs a search; other keys edit the box as usual.
            if (e.KeyCode != Keys.Enter) {
                return;
            }

            // The key is consumed so the single-line box does not beep.
            e.SuppressKeyPress = true;
            ReloadSongLibrary();
        }

        private void EditSongMenuItem_Click(object sender, EventArgs e) {
            // Edits the disc id, artist and title of the selected song, then reloads the grid; the
            // location is not editable here, and cancelling leaves the database unchanged.
            DataGridViewRow selectedRow = GetSelectedSongRow();
            int karaokeId = GetRowIntValue(selectedRow, 0);
            if (karaokeId <= 0) {
                return;
            }

            // The library columns are 0 id, 1 artist, 2 song, 3 disc id and 4 location.
            using (EditSongForm editor = new EditSongForm(GetCellText(selectedRow, 3), GetCellText(selectedRow, 1), GetCellText(selectedRow, 2))) {
                if (editor.ShowDialog(this) != DialogResult.OK) {
                    return;
                }

                using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                    sqlConnection.Open();
                    command.CommandText = "UPDATE karaoke SET discid = @discid, artist = @artist, song = @song WHERE id = @id";
                    command.Parameters.AddWithValue("@discid", editor.DiscId);
                    command.Parameters.AddWithValue("@artist", editor.Artist);
                    command.Parameters.AddWithValue("@song", editor.Song);
                    command.Parameters.AddWithValue("@id", karaokeId);
                    command.ExecuteNonQuery();
                }
            }

            ReloadSongLibrary();
        }

        private void dgvSongQueue_DragEnter(object sender, DragEventArgs e) {
            // Only file drops are accepted, as a copy; any other data gets the no-drop effect.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Each dropped .cdg, .zip or .mp4 is queued with the library's artist and title, or with
        /// its file name when the library does not hold it. Other files are not taken.
        /// </summary>
        private void dgvSongQueue_DragDrop(object sender, DragEventArgs e) {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null) {
                return;
            }

            foreach (string file in files) {
                // IsSupportedStartupFile decides which dropped files are taken; the rest are
                // skipped without a message.
                if (!IsSupportedStartupFile(file)) {
                    continue;
                }

                string artistName;
                string songName;
                // On a failed lookup the title becomes the bare file name, so 'Track 01.zip' gives
                // 'Track 01'; dropped files are queued with no singer.
                if (!TryGetSongMetadataForDisplay(file, out artistName, out songName)) {
                    songName = Path.GetFileNameWithoutExtension(file);
                }

                AddSongToQueue(artistName, songName, file);
            }
        }

        private void ExportSingersExcelMenuItem_Click(object sender, EventArgs e) {
            ExportSelectedSingerSongs("Excel Workbook (*.xlsx)|*.xlsx", "xlsx", ExportSingerSongsToExcel);
        }

        private void ExportSingersPdfMenuItem_Click(object sender, EventArgs e) {
            ExportSelectedSingerSongs("PDF Document (*.pdf)|*.pdf", "pdf", ExportSingerSongsToPdf);
        }

        /// <summary>
        /// Shared by both export menu items: takes the singer from the grid, asks for a file named
        /// after the singer, such as 'Ann Songs.pdf', then passes the name, the song rows and the
        /// chosen path to the given writer.
        /// </summary>
        private void ExportSelectedSingerSongs(string filter, string extension, Action<string, List<string[]>, string> export) {
            DataGridViewRow singerRow = GetSelectedSingerRow();
            int singerId = GetRowIntValue(singerRow, 0);
            if (singerId <= 0) {
                return;
            }

            string singerName = GetCellText(singerRow, 1);
            using (SaveFileDialog saveDialog = new SaveFileDialog()) {
                saveDialog.Title = "Export Song Library";
                saveDialog.Filter = filter;
                saveDialog.DefaultExt = extension;
                saveDialog.AddExtension = true;
                saveDialog.OverwritePrompt = true;
                saveDialog.FileName = singerName + " Songs." + extension;
                if (saveDialog.ShowDialog(this) != DialogResult.OK) {
                    return;
                }

                // The song query runs inside the try, so a database error is reported in the same
                // warning box as a write error.
                try {
                    export(singerName, GetSingerSongsForExport(singerId), saveDialog.FileName);
                    MessageBox.Show(this, "Song library exported to " + saveDialog.FileName, "Export Song Library", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex) {
                    MessageBox.Show(this, "The song library could not be exported." + Environment.NewLine + Environment.NewLine + ex.Message, "Export Song Library", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Column titles shared by both writers; their order must match the artist, song, disc id
        /// order of the arrays GetSingerSongsForExport builds.
        /// </summary>
        private static readonly string[] SingerSongExportHeaders = { "Artist", "Song", "Disc ID" };

        /// <summary>
        /// Artist, song and disc id of each of the singer's songs, in the library's order.
        /// </summary>
        private static List<string[]> GetSingerSongsForExport(int singerId) {
            // Sorted by lower-cased title, the same order as the singer view in the song grid.
            List<string[]> songs = new List<string[]>();
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = sqlConnection.CreateCommand()) {
                sqlConnection.Open();
                command.CommandText =
                    "SELECT k.artist, k.song, k.discid FROM karaoke k INNER JOIN singer_songs ss ON ss.karaoke_id = k.id " +
                    "WHERE ss.singer_id = @singerId ORDER BY LOWER(k.song)";
                command.Parameters.AddWithValue("@singerId", singerId);
                using (SQLiteDataReader reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        songs.Add(new[] { Convert.ToString(reader["artist"]), Convert.ToString(reader["song"]), Convert.ToString(reader["discid"]) });
                    }
                }
            }

            return songs;
        }

        /// <summary>
        /// A header row, then a row a song. The sheet carries the singer's name, less the characters
        /// Excel refuses in a sheet name and cut to its 31-character limit.
        /// </summary>
        private static void ExportSingerSongsToExcel(string singerName, List<string[]> songs, string path) {
            // Example: 'A/B: Mix?' becomes 'AB Mix'; a name made only of removed characters falls
            // back to 'Songs', and longer names keep their first 31 characters.
            string sheetName = Regex.Replace(singerName, @"[\[\]:*?/\\]", string.Empty);
            sheetName = sheetName.Length == 0 ? "Songs" : sheetName.Substring(0, Math.Min(31, sheetName.Length));
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            // Each song becomes a dictionary keyed by header text, so MiniExcel writes the keys as
            // the header row and fills each column by key.
            foreach (string[] song in songs) {
                Dictionary<string, object> row = new Dictionary<string, object>();
                for (int column = 0; column < SingerSongExportHeaders.Length; column++) {
                    row[SingerSongExportHeaders[column]] = song[column];
                }

                rows.Add(row);
            }

            // The arguments turn on the header row, set the sheet name and XLSX format, keep the
            // default configuration and overwrite an existing file, which the save dialog has
            // already confirmed.
            MiniExcel.SaveAs(path, rows, true, sheetName, ExcelType.XLSX, null, true);
        }

        /// <summary>
        /// The singer's name as the title, then artist, song and disc id in three columns, on as many
        /// A4 pages as the list needs.
        /// </summary>
        private static void ExportSingerSongsToPdf(string singerName, List<string[]> songs, string path) {
            // Arial on Windows and DejaVu Sans elsewhere; the font must be installed on the
            // machine that exports.
            string fontName = Environment.OSVersion.Platform == PlatformID.Win32NT ? "Arial" : "DejaVu Sans";
            XFont titleFont = new XFont(fontName, 16, XFontStyle.Bold);
            XFont headerFont = new XFont(fontName, 10, XFontStyle.Bold);
            XFont rowFont = new XFont(fontName, 10, XFontStyle.Regular);
            // Left edges, in points, of the artist, song and disc id columns.
            double[] columns = { 40, 240, 470 };

            using (PdfDocument document = new PdfDocument()) {
                document.Info.Title = singerName;
                PdfPage page = null;
                XGraphics graphics = null;
                double top = 0;
                // Starting at -1 makes the first pass draw the header row and ensures a page
                // exists even for a singer with no songs. A new page starts once top passes the
                // page height less 50: on A4, about 842 points high, lines start at 80 and step
                // 16, so 45 lines fit a page, the line at 784 drawn and 800 breaking.
                for (int i = -1; i < songs.Count; i++) {
                    if (page == null || top > page.Height.Point - 50) {
                        // The previous page's graphics are released before the next page is
                        // opened.
                        if (graphics != null) {
                            graphics.Dispose();
                        }

                        page = document.AddPage();
                        page.Size = PdfSharpCore.PageSize.A4;
                        graphics = XGraphics.FromPdfPage(page);
                        // Every page repeats the title 50 points down; the header row is drawn
                        // only once, on the first page.
                        graphics.DrawString(singerName, titleFont, XBrushes.Black, columns[0], 50);
                        top = 80;
                    }

                    string[] cells = i < 0 ? SingerSongExportHeaders : songs[i];
                    for (int column = 0; column < columns.Length; column++) {
                        graphics.DrawString(cells[column], i < 0 ? headerFont : rowFont, XBrushes.Black, columns[column], top);
                    }

                    top += 16;
                }

                // graphics is never null here, since the header pass always opens a page.
                graphics.Dispose();
                document.Save(path);
            }
        }
    }
}
