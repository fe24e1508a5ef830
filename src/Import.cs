/*
 * Lets the user pick a folder and adds its karaoke files to a SQLite table, after first bringing
 * the database schema up to version 12. Browse fills the read-only path box. Import then walks
 * every file under that folder. It keeps .mp4 files and .cdg files that have an .mp3 beside them,
 * splits each name on " - " into disc id, artist and song, and inserts a row unless the location
 * is already stored. The run happens on the UI thread, so labels are repainted by hand and
 * Application.DoEvents is pumped between files.
 */
using System;
using System.Drawing;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace DorraBex
{
    public partial class Import : Form
    {
        private const int DatabaseSchemaVersion = 12;

        /// <summary>
        /// Click handlers are attached here, after InitializeComponent has created the buttons. The
        /// design pass then replaces the designer's fonts, colours and window title.
        /// </summary>
        public Import()
        {
            InitializeComponent();
            ApplyImportFormDesign();
            ImportMusic.Click += new EventHandler(ImportMusic_Click);
            btBrowse.Click += new EventHandler(btBrowse_Click);
        }

        /// <summary>
        /// Imports every supported file under the chosen folder and counts it as imported, skipped
        /// duplicate, CDG without MP3, unsupported extension or error. A failure on one file is
        /// caught and counted, and the loop goes on. A failure while listing files, opening the
        /// database or upgrading the schema ends the run with 'Import failed'.
        /// </summary>
        private void ImportMusic_Click(object sender, EventArgs e)
        {
            string selectedPath = tbFileName.Text;

            // The path box is read-only and filled by Browse, but a folder deleted after it was
            // chosen is still caught here, before anything is disabled.
            if (string.IsNullOrWhiteSpace(selectedPath) || !Directory.Exists(selectedPath))
            {
                SetImportStatus("Choose a valid folder before importing.");
                return;
            }

            // Both buttons are disabled because DoEvents inside the loop lets clicks through; a
            // second click could otherwise start a nested import on the same form.
            Cursor = Cursors.WaitCursor;
            ImportMusic.Enabled = false;
            btBrowse.Enabled = false;
            progressImport.Value = 0;
            SetImportStatus("Scanning folder...");

            int imported = 0;
            int skippedExisting = 0;
            int unsupported = 0;
            int missingMp3 = 0;
            int errors = 0;

            try
            {
                DirectoryInfo di = new DirectoryInfo(selectedPath);
                // Lists all files in all subfolders up front. The total sizes the progress bar and
                // is the m in 'Imported n of m', so m includes files later skipped.
                FileInfo[] rgFiles = di.GetFiles("*.*", SearchOption.AllDirectories);
                // Kept at least 1 so an empty folder still gives a valid range; the loop then does
                // nothing and the summary reports all zeros.
                progressImport.Maximum = Math.Max(1, rgFiles.Length);

                using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand checkCommand = sqlConnection.CreateCommand())
                using (SQLiteCommand sqlCommand = sqlConnection.CreateCommand())
                {
                    sqlConnection.Open();
                    // Runs before the commands are prepared because the duplicate check and the
                    // insert rely on the karaoke table and on the unique NOCASE index on location
                    // that the upgrade creates.
                    EnsureImportDatabaseSchema(sqlConnection);
                    // Matches paths ignoring case, the same collation as the unique index, so
                    // 'C:\Songs\A.cdg' and 'c:\songs\a.cdg' count as one song.
                    checkCommand.CommandText = "SELECT COUNT(1) FROM karaoke WHERE location = @location COLLATE NOCASE";
                    SQLiteParameter checkLocationParam = checkCommand.Parameters.Add("@location", System.Data.DbType.String);

                    // Both commands are built once and their parameters are reused. Every file
                    // sets each insert parameter before executing, so no value carries over from
                    // an earlier file. OR IGNORE turns a unique-index collision into zero affected
                    // rows instead of an exception.
                    sqlCommand.CommandText = "INSERT OR IGNORE INTO karaoke(discid, artist, song, location) VALUES(@discid, @artist, @song, @location)";
                    SQLiteParameter sqlParamDiscid = sqlCommand.Parameters.Add("@discid", System.Data.DbType.String);
                    SQLiteParameter sqlParamArtist = sqlCommand.Parameters.Add("@artist", System.Data.DbType.String);
                    SQLiteParameter sqlParamSong = sqlCommand.Parameters.Add("@song", System.Data.DbType.String);
                    SQLiteParameter sqlParamLocation = sqlCommand.Parameters.Add("@location", System.Data.DbType.String);

                    for (int index = 0; index < rgFiles.Length; index++)
                    {
                        FileInfo rgFile = rgFiles[index];
                        // Advanced before any skip so the bar moves for every file, supported or
                        // not. Math.Min keeps Value within Maximum.
                        progressImport.Value = Math.Min(progressImport.Maximum, index + 1);

                        // Only .cdg and .mp4 files become entries, and .mp3 files are companions.
                        // A folder holding 'A - B.cdg' and 'A - B.mp3' therefore ends with
                        // imported 1 and unsupported 1.
                        if (!IsSupportedKaraokeFile(rgFile))
                        {
                            unsupported++;
                            continue;
                        }

                        // A CDG file is imported only when an .mp3 with the same path and base
                        // name exists beside it.
                        if (IsCdgFile(rgFile) && !HasMatchingMp3File(rgFile))
                        {
                            missingMp3++;
                            SetImportStatus(string.Format("Skipped CDG without MP3: {0}", rgFile.Name));
                            Application.DoEvents();
                            continue;
                        }

                        try
                        {
                            checkLocationParam.Value = rgFile.FullName;
                            // Converted with Convert.ToInt64 because ExecuteScalar returns an
                            // object. Any positive count means the path is already stored.
                            if (Convert.ToInt64(checkCommand.ExecuteScalar()) > 0)
                            {
                                skippedExisting++;
                                SetImportStatus(string.Format("Skipped duplicate: {0}", rgFile.Name));
                                Application.DoEvents();
                                continue;
                            }

                            // Counts " - " separators, not pieces. "SC1234 - Artist - Title.cdg"
                            // splits into three pieces, so titleParts is 2: disc id "SC1234",
                            // artist "Artist", song "Title". "Artist - Title.mp4" gives 1: artist
                            // "Artist", song "Title". "SC1234 - Artist - Title - Live.cdg" gives 3: the
                            // song keeps the last two pieces, "Title - Live". Only the last piece
                            // carries the extension, so the song is taken from the name without it.
                            int titleParts = rgFile.Name.Split(new string[] { " - " }, StringSplitOptions.None).Length - 1;
                            sqlParamSong.Value = rgFile.Name;

                            if (titleParts == 1)
                            {
                                sqlParamDiscid.Value = "";
                                sqlParamArtist.Value = rgFile.Name.Split(new string[] { " - " }, StringSplitOptions.None)[0];
                                sqlParamSong.Value = Path.GetFileNameWithoutExtension(rgFile.Name).Split(new string[] { " - " }, StringSplitOptions.None)[1];
                            }
                            else if (titleParts == 2)
                            {
                                sqlParamDiscid.Value = rgFile.Name.Split(new string[] { " - " }, StringSplitOptions.None)[0];
                                sqlParamArtist.Value = rgFile.Name.Split(new string[] { " - " }, StringSplitOptions.None)[1];
                                sqlParamSong.Value = Path.GetFileNameWithoutExtension(rgFile.Name).Split(new string[] { " - " }, StringSplitOptions.None)[2];
                            }
                            else if (titleParts == 3)
                            {
                                sqlParamDiscid.Value = rgFile.Name.Split(new string[] { " - " }, StringSplitOptions.None)[0];
                                sqlParamArtist.Value = rgFile.Name.Split(new string[] { " - " }, StringSplitOptions.None)[1];
                                sqlParamSong.Value = Path.GetFileNameWithoutExtension(rgFile.Name).Split(new string[] { " - " }, 3, StringSplitOptions.None)[2];
                            }
                            else
                            {
                                // Reached for names with no separator, or with four or more.
                                // 'Title.mp4' gives 0, so the disc id and artist are empty and the
                                // song is the full name with its extension.
                                sqlParamDiscid.Value = "";
                                sqlParamArtist.Value = "";
                                sqlParamSong.Value = rgFile.Name;
                            }

                            sqlParamLocation.Value = rgFile.FullName;
                            // Zero rows means OR IGNORE skipped a location collision that the
                            // COUNT check did not catch, and the file is counted as a duplicate.
                            int rowsAffected = sqlCommand.ExecuteNonQuery();
                            if (rowsAffected > 0)
                            {
                                imported++;
                                SetImportStatus(string.Format("Imported {0} of {1}: {2}", imported, rgFiles.Length, rgFile.Name));
                            }
                            else
                            {
                                skippedExisting++;
                                SetImportStatus(string.Format("Skipped duplicate: {0}", rgFile.Name));
                            }
                        }
                        catch
                        {
                            // Any failure for this file, whether in the check query, the insert or
                            // a name split, is counted and the loop moves on. The status shows
                            // only the file name, not the error.
                            errors++;
                            SetImportStatus(string.Format("Unable to import: {0}", rgFile.Name));
                        }

                        // Pumps pending messages so repaints, the progress bar and window moves
                        // stay live during a long scan.
                        Application.DoEvents();
                    }
                }

                // Reached only when the whole loop has finished. The using blocks have already
                // closed the connection by this point.
                SetImportStatus(string.Format(
                    "Import complete. Added {0}, skipped duplicates {1}, missing MP3 {2}, unsupported {3}, errors {4}.",
                    imported,
                    skippedExisting,
                    missingMp3,
                    unsupported,
                    errors));
            }
            catch (Exception ex)
            {
                SetImportStatus("Import failed: " + ex.Message);
            }
            finally
            {
                // Runs after both success and failure, so the form is not left with a wait cursor
                // and disabled buttons.
                Cursor = Cursors.Default;
                ImportMusic.Enabled = true;
                btBrowse.Enabled = true;
            }
        }
        /// <summary>
        /// Cancelling the dialog leaves the previous folder and status untouched. A new choice
        /// resets the bar for the next run.
        /// </summary>
        private void btBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            tbFileName.Text = folderBrowserDialog.SelectedPath;
            progressImport.Value = 0;
            SetImportStatus("Ready to import.");
        }

        /// <summary>
        /// Compares the extension ignoring case, so '.CDG' and '.Mp4' pass. A file with no
        /// extension gets an empty string and is rejected.
        /// </summary>
        private static bool IsSupportedKaraokeFile(FileInfo file)
        {
            string extension = file.Extension.ToLowerInvariant();
            return extension == ".cdg" || extension == ".mp4";
        }

        private static bool IsCdgFile(FileInfo file)
        {
            return string.Equals(file.Extension, ".cdg", StringComparison.OrdinalIgnoreCase);
        }

        private static bool HasMatchingMp3File(FileInfo cdgFile)
        {
            // Swaps only the last extension, so 'X - Y.cdg' looks for 'X - Y.mp3' in the same
            // folder.
            string mp3Path = Path.ChangeExtension(cdgFile.FullName, ".mp3");
            return File.Exists(mp3Path);
        }

        /// <summary>
        /// Refresh repaints the label at once. The import runs on the UI thread, so without it the
        /// text would change only when messages are next processed.
        /// </summary>
        private void SetImportStatus(string message)
        {
            lblImportStatus.Text = message;
            lblImportStatus.Refresh();
        }

        private static string GetDatabasePath()
        {
            return DatabaseLocation.GetDatabasePath();
        }
        private static string GetDatabaseConnectionString()
        {
            return DatabaseLocation.GetDatabaseConnectionString();
        }
        /// <summary>
        /// Upgrades the open database in place when its user_version is below the target. Each step
        /// uses IF NOT EXISTS or a column check, so a run that stops midway can be repeated. The
        /// version is written last, so an interrupted upgrade is retried on the next import.
        /// </summary>
        private void EnsureImportDatabaseSchema(SQLiteConnection sqlConnection)
        {
            int currentVersion = GetDatabaseVersion(sqlConnection);
            if (currentVersion >= DatabaseSchemaVersion)
            {
                return;
            }

            SetImportStatus("Backing up database before update...");
            string databasePath = GetDatabasePath();
            // A missing or zero-length file is a fresh database with nothing to keep. The
            // connection is closed during the copy and reopened afterwards for the upgrade.
            if (File.Exists(databasePath) && new System.IO.FileInfo(databasePath).Length > 0)
            {
                sqlConnection.Close();
                BackupDatabase(databasePath, currentVersion);
                sqlConnection.Open();
            }

            SetImportStatus("Updating database structure...");
            ExecuteNonQuery(sqlConnection, "CREATE TABLE IF NOT EXISTS karaoke(id INTEGER PRIMARY KEY ASC, discid VCHAR(1000), artist VCHAR(1000), song VCHAR(1000), location VCHAR(1000));");
            ExecuteNonQuery(sqlConnection, "CREATE TABLE IF NOT EXISTS singers(id INTEGER PRIMARY KEY AUTOINCREMENT, name VCHAR(1000) NOT NULL, hidden INTEGER NOT NULL DEFAULT 0);");
            ExecuteNonQuery(sqlConnection, "CREATE TABLE IF NOT EXISTS singer_songs(id INTEGER PRIMARY KEY AUTOINCREMENT, singer_id INTEGER NOT NULL, karaoke_id INTEGER NOT NULL, created_at DATETIME DEFAULT CURRENT_TIMESTAMP, UNIQUE(singer_id, karaoke_id), FOREIGN KEY(singer_id) REFERENCES singers(id) ON DELETE CASCADE, FOREIGN KEY(karaoke_id) REFERENCES karaoke(id) ON DELETE CASCADE);");
            ExecuteNonQuery(sqlConnection, "CREATE TABLE IF NOT EXISTS app_settings(setting_key VCHAR(200) PRIMARY KEY, setting_value VCHAR(2000));");
            ExecuteNonQuery(sqlConnection, "CREATE TABLE IF NOT EXISTS current_song_queue(queue_position INTEGER PRIMARY KEY ASC, artist VCHAR(1000), song VCHAR(1000), location VCHAR(1000) NOT NULL, singer VCHAR(1000));");
            ExecuteNonQuery(sqlConnection, "CREATE TABLE IF NOT EXISTS play_history(id INTEGER PRIMARY KEY AUTOINCREMENT, played_at DATETIME NOT NULL, played_date VCHAR(10) NOT NULL, played_time VCHAR(8) NOT NULL, artist VCHAR(1000), song VCHAR(1000), singer VCHAR(1000), location VCHAR(1000) NOT NULL);");
            // Covers a singers table created before the hidden column existed, because CREATE
            // TABLE IF NOT EXISTS above leaves an existing table as it was.
            EnsureColumnExists(sqlConnection, "singers", "hidden", "INTEGER NOT NULL DEFAULT 0");
            // Must run before the unique index below, since creating a unique index fails while
            // two rows still share a location under NOCASE.
            MergeDuplicateKaraokeLocations(sqlConnection);
            ExecuteNonQuery(sqlConnection, "CREATE UNIQUE INDEX IF NOT EXISTS idx_karaoke_location_unique ON karaoke(location COLLATE NOCASE);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singers_name ON singers(name COLLATE NOCASE);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singers_hidden ON singers(hidden);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singer_songs_singer ON singer_songs(singer_id);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singer_songs_singer_A ON singer_songs(singer_id, karaoke_id);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_singer_songs_karaoke ON singer_songs(karaoke_id);");
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_play_history_played_at ON play_history(played_at);");
            ExecuteNonQuery(sqlConnection, "PRAGMA user_version = " + DatabaseSchemaVersion);
            SetImportStatus("Database structure updated.");
        }
        /// <summary>
        /// A missing or non-numeric result reads as 0. That is below the target, so it triggers an
        /// upgrade, and a new empty database also reports 0.
        /// </summary>
        private static int GetDatabaseVersion(SQLiteConnection sqlConnection)
        {
            using (SQLiteCommand command = sqlConnection.CreateCommand())
            {
                command.CommandText = "PRAGMA user_version";
                object result = command.ExecuteScalar();
                if (result == null || result == DBNull.Value)
                {
                    return 0;
                }

                int version;
                return int.TryParse(result.ToString(), out version) ? version : 0;
            }
        }
        /// <summary>
        /// Copies the main file and, where they exist, the -wal and -shm files beside it under the
        /// same backup name. Overwrite is off because GetUniqueBackupPath returns a name not yet
        /// used.
        /// </summary>
        private static string BackupDatabase(string databasePath, int currentVersion)
        {
            string backupPath = GetUniqueBackupPath(DatabaseLocation.GetBackupDirectory(), currentVersion);
            File.Copy(databasePath, backupPath, false);
            BackupDatabaseSidecarFile(databasePath + "-wal", backupPath + "-wal");
            BackupDatabaseSidecarFile(databasePath + "-shm", backupPath + "-shm");
            return backupPath;
        }
        /// <summary>
        /// Names carry the old version and a timestamp to the second, as in
        /// 'karaoke-v11-backup-&lt;yyyyMMdd-HHmmss&gt;.db'. If that file exists, '-2', then '-3'
        /// and so on is added before '.db' until a free name is found.
        /// </summary>
        private static string GetUniqueBackupPath(string backupDirectory, int currentVersion)
        {
            string timestamp = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            string backupPath = Path.Combine(backupDirectory, string.Format("karaoke-v{0}-backup-{1}.db", currentVersion, timestamp));
            int attempt = 2;
            while (File.Exists(backupPath))
            {
                backupPath = Path.Combine(backupDirectory, string.Format("karaoke-v{0}-backup-{1}-{2}.db", currentVersion, timestamp, attempt));
                attempt++;
            }
            return backupPath;
        }
        private static void BackupDatabaseSidecarFile(string sourcePath, string backupPath)
        {
            if (File.Exists(sourcePath))
            {
                File.Copy(sourcePath, backupPath, false);
            }
        }
        /// <summary>
        /// Keeps the lowest id in each group of rows whose locations are equal ignoring case and
        /// folds the others into it. With ids 5 'C:\A.cdg' and 9 'c:\a.cdg', 5 is canonical and 9
        /// is a duplicate. A singer linked to 9 is relinked to 5, the link to 9 is removed, then
        /// row 9 is deleted.
        /// </summary>
        private static void MergeDuplicateKaraokeLocations(SQLiteConnection sqlConnection)
        {
            // A temporary plain index that speeds the grouping and the join. It is dropped at the
            // end, before the caller builds the unique index.
            ExecuteNonQuery(sqlConnection, "CREATE INDEX IF NOT EXISTS idx_karaoke_location_upgrade ON karaoke(location COLLATE NOCASE);");
            // Removes helper tables left by an interrupted earlier run so the inserts below start
            // empty.
            ExecuteNonQuery(sqlConnection, "DROP TABLE IF EXISTS duplicate_karaoke_locations;");
            ExecuteNonQuery(sqlConnection, "DROP TABLE IF EXISTS canonical_karaoke_locations;");
            ExecuteNonQuery(sqlConnection, "CREATE TEMP TABLE canonical_karaoke_locations(location VCHAR(1000) COLLATE NOCASE PRIMARY KEY, canonical_id INTEGER NOT NULL);");
            ExecuteNonQuery(sqlConnection, "CREATE TEMP TABLE IF NOT EXISTS duplicate_karaoke_locations(duplicate_id INTEGER PRIMARY KEY, canonical_id INTEGER NOT NULL);");
            ExecuteNonQuery(sqlConnection, "INSERT INTO canonical_karaoke_locations(location, canonical_id) SELECT location, MIN(id) FROM karaoke WHERE location IS NOT NULL GROUP BY location COLLATE NOCASE HAVING COUNT(*) > 1;");
            ExecuteNonQuery(sqlConnection, "INSERT INTO duplicate_karaoke_locations(duplicate_id, canonical_id) SELECT k.id, c.canonical_id FROM karaoke k INNER JOIN canonical_karaoke_locations c ON k.location = c.location COLLATE NOCASE WHERE k.id <> c.canonical_id;");
            // OR IGNORE skips a link when the singer is already linked to the canonical row, which
            // UNIQUE(singer_id, karaoke_id) would otherwise reject.
            ExecuteNonQuery(sqlConnection, "INSERT OR IGNORE INTO singer_songs(singer_id, karaoke_id, created_at) SELECT ss.singer_id, d.canonical_id, ss.created_at FROM singer_songs ss INNER JOIN duplicate_karaoke_locations d ON d.duplicate_id = ss.karaoke_id;");
            ExecuteNonQuery(sqlConnection, "DELETE FROM singer_songs WHERE karaoke_id IN (SELECT duplicate_id FROM duplicate_karaoke_locations);");
            // Links are deleted before their karaoke rows, so no singer_songs row is left pointing
            // at a deleted id.
            ExecuteNonQuery(sqlConnection, "DELETE FROM karaoke WHERE id IN (SELECT duplicate_id FROM duplicate_karaoke_locations);");
            ExecuteNonQuery(sqlConnection, "DROP TABLE IF EXISTS duplicate_karaoke_locations;");
            ExecuteNonQuery(sqlConnection, "DROP TABLE IF EXISTS canonical_karaoke_locations;");
            ExecuteNonQuery(sqlConnection, "DROP INDEX IF EXISTS idx_karaoke_location_upgrade;");
        }
        private static void EnsureColumnExists(SQLiteConnection sqlConnection, string tableName, string columnName, string columnDefinition)
        {
            if (!ColumnExists(sqlConnection, tableName, columnName))
            {
                ExecuteNonQuery(sqlConnection, "ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + columnDefinition);
            }
        }
        private static bool ColumnExists(SQLiteConnection sqlConnection, string tableName, string columnName)
        {
            using (SQLiteCommand command = sqlConnection.CreateCommand())
            {
                command.CommandText = "PRAGMA table_info(" + tableName + ")";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (string.Equals(reader["name"].ToString(), columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Runs one statement on its own short-lived command, so schema steps share the connection
        /// but not parameters.
        /// </summary>
        private static void ExecuteNonQuery(SQLiteConnection sqlConnection, string commandText)
        {
            using (SQLiteCommand command = sqlConnection.CreateCommand())
            {
                command.CommandText = commandText;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Restyles the designer layout with system colours and Segoe UI fonts and retitles the
        /// window 'Import Songs'. It also sets a minimum window size of 640 by 250.
        /// </summary>
        private void ApplyImportFormDesign()
        {
            Color appBackground = SystemColors.Control;
            Color panelBackground = SystemColors.Control;
            Color sidebarBackground = SystemColors.ControlLight;
            Color toolbarBackground = SystemColors.Window;
            Color inputBackground = SystemColors.Window;
            Color borderColor = SystemColors.ControlDark;
            Color primaryText = SystemColors.ControlText;
            Color secondaryText = SystemColors.GrayText;
            Color accentButton = SystemColors.Highlight;
            Color accentDark = SystemColors.ActiveCaption;
            Color dangerAccent = Color.FromArgb(192, 0, 0);
            Color selected = SystemColors.Highlight;
            Color selectedText = SystemColors.HighlightText;
            Color tableHeader = Color.FromArgb(31, 38, 51);

            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            BackColor = appBackground;
            ForeColor = primaryText;
            Text = "Import Songs";
            MinimumSize = new Size(640, 250);

            lblFolder.ForeColor = secondaryText;
            lblImportStatus.ForeColor = secondaryText;

            tbFileName.BackColor = inputBackground;
            tbFileName.BorderStyle = BorderStyle.FixedSingle;
            tbFileName.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular, GraphicsUnit.Point);
            tbFileName.ForeColor = primaryText;

            StyleButton(btBrowse, accentButton, Color.White, accentButton);
            StyleButton(ImportMusic, accentButton, Color.White, accentButton);
            progressImport.Style = ProgressBarStyle.Continuous;
        }

        /// <summary>
        /// FlatStyle.Flat makes the FlatAppearance settings take effect, and turning off
        /// UseVisualStyleBackColor lets BackColor show. The pressed colour is 12% darker and the
        /// hover colour 8% lighter than the base colour.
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
            button.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold, GraphicsUnit.Point);
            button.ForeColor = foreColor;
            button.UseVisualStyleBackColor = false;
        }
    }
}
