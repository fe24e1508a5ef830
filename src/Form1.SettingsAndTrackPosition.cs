/*
 * Stores application settings, the software license record and the song queue in SQLite tables,
 * and drives the track-position slider and time label for both video playback and BASS MP3+CDG
 * playback. Each setting is read with its own connection through GetApplicationSetting, which
 * returns an empty string for a missing row, a NULL value or any error, so the typed getters fall
 * back to their defaults. LoadApplicationSettings reads every value while mLoadingSettings is set,
 * then applies the results to the UI once the flag is cleared. For playback, timer ticks,
 * media-open events and seeks all go through SetTrackDuration and SetTrackPosition, which map
 * milliseconds onto a slider counted in whole seconds. mUserSeeking keeps the timer from moving
 * the slider while the user drags it.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using CDGNet;
using ICSharpCode.SharpZipLib.Zip;
using Un4seen.Bass;

namespace DorraBex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Returns early if any of the three labels is null. Singer, artist and song all go into
        /// lblCurrentArtist, and lblCurrentSong is cleared; with an empty singer, artist "A" and
        /// song "S" the label reads "No Singer - A - S".
        /// </summary>
        private void UpdateNowPlayingInfo()
        {
            if (lblCurrentSinger == null || lblCurrentArtist == null || lblCurrentSong == null)
            {
                return;
            }

            lblCurrentSinger.Text = "Currently Playing";
            lblCurrentArtist.Text = string.Format(
                "{0} - {1} - {2}",
                string.IsNullOrWhiteSpace(mCurrentPlaybackSingerName) ? "No Singer" : mCurrentPlaybackSingerName,
                string.IsNullOrWhiteSpace(mCurrentPlaybackArtistName) ? "Unknown Artist" : mCurrentPlaybackArtistName,
                string.IsNullOrWhiteSpace(mCurrentPlaybackSongName) ? "No Song Selected" : mCurrentPlaybackSongName
            );
            lblCurrentSong.Text = string.Empty;
        }

        private void LoadApplicationSettings()
        {
            // The flag is set only while values are read and assigned, and the finally clears it
            // even if a step throws, so it never stays set after this method.
            mLoadingSettings = true;
            try
            {
                // The current checkbox or field value is the default, so a missing key leaves it
                // unchanged; a stored value that is neither a bool literal nor "1" reads as false.
                chkAutoPlay.Checked = GetBooleanApplicationSetting(AutoPlaySettingKey, chkAutoPlay.Checked);
                mPreviewVisible = GetBooleanApplicationSetting(PreviewVisibleSettingKey, mPreviewVisible);
                chkShowAllSingers.Checked = GetBooleanApplicationSetting(ShowAllSingersSettingKey, chkShowAllSingers.Checked);
                // With two or more screens the default is index 1, otherwise 0; the result is then
                // clamped to an existing screen, so a saved 3 with two screens becomes 1.
                mMainVideoMonitorIndex = ClampMainVideoMonitorIndex(GetIntegerApplicationSetting(
                    MainVideoMonitorSettingKey,
                    GetDefaultMainVideoMonitorIndex()));
                mMainVideoFullScreen = GetBooleanApplicationSetting(
                    MainVideoFullScreenSettingKey,
                    GetDefaultMainVideoFullScreen());
                // A saved value outside the range 0 to MaximumFadeOutDurationMs is pulled to the
                // nearer end, so -500 becomes 0.
                mFadeOutDurationMs = ClampFadeOutDurationMs(GetIntegerApplicationSetting(
                    FadeOutDurationSettingKey,
                    DefaultFadeOutDurationMs));
                mIdleOverlayEnabled = GetBooleanApplicationSetting(IdleOverlayEnabledSettingKey, mIdleOverlayEnabled);
                // An empty or whitespace-only stored text is replaced by DefaultIdleOverlayText,
                // so the overlay text is never blank after loading.
                mIdleOverlayText = GetApplicationSetting(IdleOverlayTextSettingKey);
                if (string.IsNullOrWhiteSpace(mIdleOverlayText))
                {
                    mIdleOverlayText = DefaultIdleOverlayText;
                }
                mIdleOverlayImagePath = GetApplicationSetting(IdleOverlayImagePathSettingKey) ?? string.Empty;
                mQueueTickerEnabled = GetBooleanApplicationSetting(QueueTickerEnabledSettingKey, mQueueTickerEnabled);
                // This defaults to DefaultQueueTickerSongCount and is then clamped to the range 1
                // to MaximumQueueTickerSongCount.
                mQueueTickerSongCount = ClampQueueTickerSongCount(GetIntegerApplicationSetting(QueueTickerSongCountSettingKey, DefaultQueueTickerSongCount));
                mRequestQrCodeEnabled = GetBooleanApplicationSetting(RequestQrCodeEnabledSettingKey, mRequestQrCodeEnabled);
                mOnlineApiBaseUrl = OnlineApiClient.NormalizeBaseUrl(GetApplicationSetting(OnlineApiBaseUrlSettingKey));
                mOnlineAuthToken = GetApplicationSetting(OnlineAuthTokenSettingKey) ?? string.Empty;
                mOnlineUserName = GetApplicationSetting(OnlineUserNameSettingKey) ?? string.Empty;
                mOnlineHostName = GetApplicationSetting(OnlineHostNameSettingKey) ?? string.Empty;
                mOnlineRequestUrl = GetApplicationSetting(OnlineRequestUrlSettingKey) ?? string.Empty;
                LoadSoftwareLicenseState();
                // Bounds are kept only when all four keys parse and the size is at least 240 by
                // 160; otherwise mHasMainVideoWindowBounds is false and mMainVideoWindowBounds is
                // Rectangle.Empty.
                mHasMainVideoWindowBounds = TryGetMainVideoWindowBounds(out mMainVideoWindowBounds);
            }
            finally
            {
                mLoadingSettings = false;
            }

            // These steps run after mLoadingSettings is cleared and use the values just loaded.
            ApplyIdleOverlaySettings();
            ApplySoftwareLicenseState();
            UpdateSingerViewToggleText();
            UpdateQueueButtons();
            UpdateRequestQrCode();
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any letter case; any other non-empty text is
        /// true only when it is exactly "1", so "0" and "yes" both give false rather than the
        /// default.
        /// </summary>
        private bool GetBooleanApplicationSetting(string settingKey, bool defaultValue)
        {
            string value = GetApplicationSetting(settingKey);
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }

            bool parsedValue;
            if (bool.TryParse(value, out parsedValue))
            {
                return parsedValue;
            }

            return value == "1";
        }

        /// <summary>
        /// An empty value or one int.TryParse rejects, such as "12.5" or a number beyond the int
        /// range, returns defaultValue.
        /// </summary>
        private int GetIntegerApplicationSetting(string settingKey, int defaultValue)
        {
            string value = GetApplicationSetting(settingKey);
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }

            int parsedValue;
            return int.TryParse(value, out parsedValue) ? parsedValue : defaultValue;
        }

        /// <summary>
        /// Returns false with value 0 when the key is missing, blank or not an integer, letting
        /// callers tell an absent setting from a stored 0.
        /// </summary>
        private bool TryGetIntegerApplicationSetting(string settingKey, out int value)
        {
            value = 0;
            string settingValue = GetApplicationSetting(settingKey);
            return !string.IsNullOrWhiteSpace(settingValue) && int.TryParse(settingValue, out value);
        }

        /// <summary>
        /// All four keys must be present and parse, and the size must pass
        /// IsReasonableMainVideoBounds; unlike the online requests bounds, the position is not
        /// checked against the screens.
        /// </summary>
        private bool TryGetMainVideoWindowBounds(out Rectangle bounds)
        {
            bounds = Rectangle.Empty;
            int left;
            int top;
            int width;
            int height;
            if (!TryGetIntegerApplicationSetting(MainVideoLeftSettingKey, out left)
                || !TryGetIntegerApplicationSetting(MainVideoTopSettingKey, out top)
                || !TryGetIntegerApplicationSetting(MainVideoWidthSettingKey, out width)
                || !TryGetIntegerApplicationSetting(MainVideoHeightSettingKey, out height))
            {
                return false;
            }

            var savedBounds = new Rectangle(left, top, width, height);
            if (!IsReasonableMainVideoBounds(savedBounds))
            {
                return false;
            }

            bounds = savedBounds;
            return true;
        }

        /// <summary>
        /// StartPosition is set to Manual so the form keeps the saved Bounds when shown instead of
        /// Windows placing it; with no usable saved bounds the form is left as it is.
        /// </summary>
        private void ApplyOnlineRequestsFormBounds(Form onlineRequestsForm)
        {
            if (onlineRequestsForm == null)
            {
                return;
            }

            Rectangle savedBounds;
            if (!TryGetOnlineRequestsFormBounds(out savedBounds))
            {
                return;
            }

            onlineRequestsForm.StartPosition = FormStartPosition.Manual;
            onlineRequestsForm.Bounds = savedBounds;
        }

        /// <summary>
        /// Saved bounds are used only when all four keys parse, the size is at least 420 by 260,
        /// and the rectangle overlaps the working area of at least one current screen, so a window
        /// saved on a detached monitor is not restored off-screen.
        /// </summary>
        private bool TryGetOnlineRequestsFormBounds(out Rectangle bounds)
        {
            bounds = Rectangle.Empty;
            int left;
            int top;
            int width;
            int height;
            if (!TryGetIntegerApplicationSetting(OnlineRequestsLeftSettingKey, out left)
                || !TryGetIntegerApplicationSetting(OnlineRequestsTopSettingKey, out top)
                || !TryGetIntegerApplicationSetting(OnlineRequestsWidthSettingKey, out width)
                || !TryGetIntegerApplicationSetting(OnlineRequestsHeightSettingKey, out height))
            {
                return false;
            }

            var savedBounds = new Rectangle(left, top, width, height);
            if (!IsReasonableOnlineRequestsBounds(savedBounds) || !IsBoundsVisibleOnAnyScreen(savedBounds))
            {
                return false;
            }

            bounds = savedBounds;
            return true;
        }

        /// <summary>
        /// Nothing is saved when the form is null or the database file does not exist. The four
        /// values are written by separate calls, each opening its own connection.
        /// </summary>
        private void SaveOnlineRequestsFormPosition(Form onlineRequestsForm)
        {
            if (onlineRequestsForm == null || !File.Exists(GetDatabasePath()))
            {
                return;
            }

            // When the form is minimized or maximized, RestoreBounds gives its normal-state
            // rectangle, so the normal size and place are stored rather than the maximized or
            // minimized ones.
            Rectangle boundsToSave = onlineRequestsForm.WindowState == FormWindowState.Normal
                ? onlineRequestsForm.Bounds
                : onlineRequestsForm.RestoreBounds;

            if (!IsReasonableOnlineRequestsBounds(boundsToSave))
            {
                return;
            }

            SaveApplicationSetting(OnlineRequestsLeftSettingKey, boundsToSave.Left.ToString());
            SaveApplicationSetting(OnlineRequestsTopSettingKey, boundsToSave.Top.ToString());
            SaveApplicationSetting(OnlineRequestsWidthSettingKey, boundsToSave.Width.ToString());
            SaveApplicationSetting(OnlineRequestsHeightSettingKey, boundsToSave.Height.ToString());
        }

        /// <summary>
        /// The same minimum size governs saving and restoring, so a window smaller than 420 by 260
        /// is neither stored nor applied.
        /// </summary>
        private static bool IsReasonableOnlineRequestsBounds(Rectangle bounds)
        {
            return bounds.Width >= 420 && bounds.Height >= 260;
        }

        /// <summary>
        /// Any overlap with a working area, even one pixel, counts as visible; with no screens the
        /// result is false.
        /// </summary>
        private static bool IsBoundsVisibleOnAnyScreen(Rectangle bounds)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(bounds))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 240 by 160 is the smallest main video size accepted from saved settings.
        /// </summary>
        private static bool IsReasonableMainVideoBounds(Rectangle bounds)
        {
            return bounds.Width >= 240 && bounds.Height >= 160;
        }

        private static int ClampFadeOutDurationMs(int fadeOutDurationMs)
        {
            return Math.Max(0, Math.Min(fadeOutDurationMs, MaximumFadeOutDurationMs));
        }

        /// <summary>
        /// Keeps the count between 1 and MaximumQueueTickerSongCount, so a saved 0 or a negative
        /// value becomes 1.
        /// </summary>
        private static int ClampQueueTickerSongCount(int songCount)
        {
            return Math.Max(1, Math.Min(songCount, MaximumQueueTickerSongCount));
        }

        private static int GetDefaultMainVideoMonitorIndex()
        {
            Screen[] screens = Screen.AllScreens;
            return screens.Length > 1 ? 1 : 0;
        }

        /// <summary>
        /// Full screen defaults to on only when more than one screen is attached, matching the
        /// second-screen default of GetDefaultMainVideoMonitorIndex.
        /// </summary>
        private static bool GetDefaultMainVideoFullScreen()
        {
            return Screen.AllScreens.Length > 1;
        }

        /// <summary>
        /// A negative index or an empty screen list gives 0; an index past the last screen gives
        /// the last one.
        /// </summary>
        private static int ClampMainVideoMonitorIndex(int monitorIndex)
        {
            Screen[] screens = Screen.AllScreens;
            if (screens.Length == 0)
            {
                return 0;
            }

            if (monitorIndex < 0)
            {
                return 0;
            }

            return Math.Min(monitorIndex, screens.Length - 1);
        }

        /// <summary>
        /// Screen.FromRectangle picks the screen holding the largest part of the rectangle, and its
        /// index in Screen.AllScreens is found by device name, ignoring case; 0 is returned if no
        /// name matches.
        /// </summary>
        private static int GetScreenIndexForBounds(Rectangle bounds)
        {
            Screen screen = Screen.FromRectangle(bounds);
            Screen[] screens = Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
            {
                if (string.Equals(screens[i].DeviceName, screen.DeviceName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// A missing database, missing table, missing row, NULL value or any exception all give an
        /// empty string, so callers cannot tell an absent key from a stored empty value.
        /// </summary>
        private string GetApplicationSetting(string settingKey)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    conn.Open();
                    cmd.CommandText = "SELECT setting_value FROM app_settings WHERE setting_key = @settingKey";
                    cmd.Parameters.AddWithValue("@settingKey", settingKey);
                    object result = cmd.ExecuteScalar();
                    return result == null || result == DBNull.Value ? string.Empty : result.ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns without writing when the key is blank or the database file does not exist. A
        /// null value is stored as an empty string, and any database error is caught and the write
        /// is silently dropped.
        /// </summary>
        private void SaveApplicationSetting(string settingKey, string settingValue)
        {
            if (string.IsNullOrWhiteSpace(settingKey) || !File.Exists(GetDatabasePath()))
            {
                return;
            }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    conn.Open();
                    // INSERT OR REPLACE overwrites the earlier row when the new one conflicts on a
                    // unique column, so saving an existing key replaces its value instead of
                    // adding a row.
                    cmd.CommandText = "INSERT OR REPLACE INTO app_settings(setting_key, setting_value) VALUES(@settingKey, @settingValue)";
                    cmd.Parameters.AddWithValue("@settingKey", settingKey);
                    cmd.Parameters.AddWithValue("@settingValue", settingValue ?? string.Empty);
                    cmd.ExecuteNonQuery();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// All three license fields are reset first, so every early return and every exception
        /// leaves the state unactivated. Only the row with id 1 whose activation_code matches the
        /// current activation code is read, and its stored key is validated again before it counts.
        /// </summary>
        private void LoadSoftwareLicenseState()
        {
            mSoftwareLicenseActivated = false;
            mSoftwareLicenseKey = string.Empty;
            mSoftwareLicenseRegisteredName = string.Empty;
            if (!File.Exists(GetDatabasePath()))
            {
                return;
            }

            try
            {
                string activationCode = SoftwareLicense.GetActivationCode();
                using (SQLiteConnection conn = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    conn.Open();
                    cmd.CommandText = "SELECT license_key, registered_name FROM software_license WHERE id = 1 AND activation_code = @activationCode LIMIT 1";
                    cmd.Parameters.AddWithValue("@activationCode", activationCode);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return;
                        }

                        string storedKey = reader["license_key"] == DBNull.Value ? string.Empty : reader["license_key"].ToString();
                        string storedName = reader["registered_name"] == DBNull.Value ? string.Empty : reader["registered_name"].ToString();
                        LicenseValidationResult result = SoftwareLicense.ValidateLicenseKey(storedKey, activationCode);
                        if (!result.IsValid)
                        {
                            return;
                        }

                        mSoftwareLicenseActivated = true;
                        mSoftwareLicenseKey = result.NormalizedLicenseKey;
                        // The registered name from the validation result wins, and the stored name
                        // is used only when the result has none.
                        mSoftwareLicenseRegisteredName = string.IsNullOrWhiteSpace(result.RegisteredName)
                            ? storedName
                            : result.RegisteredName;
                    }
                }
            }
            catch
            {
                mSoftwareLicenseActivated = false;
                mSoftwareLicenseKey = string.Empty;
                mSoftwareLicenseRegisteredName = string.Empty;
            }
        }

        /// <summary>
        /// Blank activation codes or license keys, or a missing database file, skip the write.
        /// There is no catch here, so a database error reaches the caller. The single row with id 1
        /// is replaced, with the activation time in local time.
        /// </summary>
        private void SaveSoftwareLicenseActivation(string activationCode, string licenseKey, string registeredName)
        {
            if (string.IsNullOrWhiteSpace(activationCode) ||
                string.IsNullOrWhiteSpace(licenseKey) ||
                !File.Exists(GetDatabasePath()))
            {
                return;
            }

            using (SQLiteConnection conn = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "INSERT OR REPLACE INTO software_license(id, activation_code, registered_name, license_key, activated_at) VALUES(1, @activationCode, @registeredName, @licenseKey, @activatedAt)";
                cmd.Parameters.AddWithValue("@activationCode", activationCode);
                cmd.Parameters.AddWithValue("@registeredName", registeredName ?? string.Empty);
                cmd.Parameters.AddWithValue("@licenseKey", licenseKey);
                cmd.Parameters.AddWithValue("@activatedAt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.ExecuteNonQuery();
            }
        }

        private void LoadSavedQueue()
        {
            // SaveCurrentQueue returns while this flag is set, so a half-loaded grid is never
            // written back over the stored queue. It is cleared only once the whole queue was read.
            // If the read fails, the grid keeps whatever rows were added and the flag stays set,
            // so the stored queue is kept until a later load succeeds.
            mLoadingQueue = true;
            try
            {
                // The grid is emptied before reading, so a successful load shows exactly the
                // stored rows.
                dgvSongQueue.Rows.Clear();

                using (SQLiteConnection conn = new SQLiteConnection(GetDatabaseConnectionString()))
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    conn.Open();
                    // ORDER BY queue_position restores the order written by SaveCurrentQueue,
                    // where the position is the grid row index.
                    cmd.CommandText = "SELECT artist, song, location, singer FROM current_song_queue ORDER BY queue_position";
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Values are added in the grid's column order of artist, song,
                            // location and singer, the same order GetCellText reads back as cells
                            // 0 to 3.
                            dgvSongQueue.Rows.Add(reader["artist"], reader["song"], reader["location"], reader["singer"]);
                        }
                    }
                }

                mLoadingQueue = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("The saved song queue could not be loaded. Changes to the queue will not be saved until it is.\r\n\r\n" + exception.Message);
            }

            // Runs after a failed load too, so any rows added before the error are still shown and
            // the first is selected.
            if (dgvSongQueue.Rows.Count > 0)
            {
                SelectQueueRow(0);
            }

            UpdateQueueButtons();
        }

        /// <summary>
        /// Skipped while mLoadingQueue is set or when the database file does not exist. The stored
        /// queue is replaced as a whole inside one transaction; if any insert throws, the
        /// transaction is disposed without Commit, so the earlier queue stays in place, and the
        /// exception is swallowed.
        /// </summary>
        private void SaveCurrentQueue()
        {
            if (mLoadingQueue || !File.Exists(GetDatabasePath()))
            {
                return;
            }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(GetDatabaseConnectionString()))
                {
                    conn.Open();
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    using (SQLiteCommand deleteCommand = conn.CreateCommand())
                    using (SQLiteCommand insertCommand = conn.CreateCommand())
                    {
                        deleteCommand.Transaction = transaction;
                        deleteCommand.CommandText = "DELETE FROM current_song_queue";
                        deleteCommand.ExecuteNonQuery();

                        insertCommand.Transaction = transaction;
                        insertCommand.CommandText = "INSERT INTO current_song_queue(queue_position, artist, song, location, singer) VALUES(@queuePosition, @artist, @song, @location, @singer)";
                        // Parameters are created once and only their values change for each row,
                        // so the insert command is reused across the loop.
                        SQLiteParameter positionParameter = insertCommand.Parameters.Add("@queuePosition", DbType.Int32);
                        SQLiteParameter artistParameter = insertCommand.Parameters.Add("@artist", DbType.String);
                        SQLiteParameter songParameter = insertCommand.Parameters.Add("@song", DbType.String);
                        SQLiteParameter locationParameter = insertCommand.Parameters.Add("@location", DbType.String);
                        SQLiteParameter singerParameter = insertCommand.Parameters.Add("@singer", DbType.String);

                        for (int i = 0; i < dgvSongQueue.Rows.Count; i++)
                        {
                            DataGridViewRow row = dgvSongQueue.Rows[i];
                            // The position is the grid index, so the stored order is 0, 1, 2 and
                            // so on, with no gaps.
                            positionParameter.Value = i;
                            artistParameter.Value = GetCellText(row, 0);
                            songParameter.Value = GetCellText(row, 1);
                            locationParameter.Value = GetCellText(row, 2);
                            singerParameter.Value = GetCellText(row, 3);
                            insertCommand.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns an empty string for a null row, an index outside the row's cells or a null cell
        /// value, so no NULL is written for an empty cell.
        /// </summary>
        private static string GetCellText(DataGridViewRow row, int cellIndex)
        {
            if (row == null || cellIndex < 0 || cellIndex >= row.Cells.Count || row.Cells[cellIndex].Value == null)
            {
                return string.Empty;
            }

            return row.Cells[cellIndex].Value.ToString();
        }

        /// <summary>
        /// Opens the file for reading and closes it at once, sharing read, write and delete, so the
        /// check works even if another process has the file open. Access-denied and other I/O
        /// errors are thrown again with a message naming the description and path, and the original
        /// exception is kept as the inner one.
        /// </summary>
        private static void EnsureFileReadable(string filename, string description)
        {
            try
            {
                using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new UnauthorizedAccessException(
                    string.Format(
                        "Access denied reading the {0}:\r\n{1}\r\n\r\nCheck the mapped drive/share permissions or try the UNC path for the same file.",
                        description,
                        filename),
                    ex);
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (DirectoryNotFoundException)
            {
                throw;
            }
            catch (IOException ex)
            {
                throw new IOException(
                    string.Format(
                        "Unable to read the {0}:\r\n{1}\r\n\r\nThe file may be locked, offline, or unavailable on the network share.",
                        description,
                        filename),
                    ex);
            }
        }

        /// <summary>
        /// Returns false only for a missing file or folder; access-denied and other I/O errors
        /// still throw from EnsureFileReadable, as does any other exception.
        /// </summary>
        private static bool CanReadFile(string filename, string description)
        {
            try
            {
                EnsureFileReadable(filename, description);
                return true;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
        }


        /// <summary>
        /// Does nothing without a loaded CDG file; otherwise it renders the graphics at positionMs
        /// and counts the frame in mFrameCount before handing it on.
        /// </summary>
        private void RenderCdgFrame(long positionMs)
        {
            if (mCDGFile == null)
            {
                return;
            }

            mCDGFile.renderAtPosition(positionMs);
            mFrameCount++;

            Image frame = mCDGFile.RGBImage;
            // The preview gets its own clone rather than sharing the Image given to the main
            // window. It is taken first: once the main window has the frame, its thread may be
            // drawing it.
            Image previewFrame = mPreviewVisible ? (Image)frame.Clone() : null;
            mVideoWindow.ShowCdgFrame(frame);
            if (previewFrame != null)
            {
                mPreviewVideoWindow.ShowCdgFrame(previewFrame);
            }
        }

        /// <summary>
        /// When raised off the UI thread, the handler queues itself on the UI thread with
        /// BeginInvoke and returns. The duration is set before the position because
        /// SetTrackDuration resets the slider and SetTrackPosition clamps to the duration.
        /// </summary>
        private void VideoWindow_MediaOpened(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, EventArgs>(VideoWindow_MediaOpened), sender, e);
                return;
            }

            if (!mVideoWindow.IsVideoMode)
            {
                return;
            }

            long durationMs = (long)mVideoWindow.Duration.TotalMilliseconds;
            SetTrackDuration(durationMs);
            SetTrackPosition((long)mVideoWindow.Position.TotalMilliseconds);
            mTrackPositionTimer.Start();
        }

        /// <summary>
        /// Does nothing while the user is dragging. In video mode the duration may still be unknown
        /// when the media opens, so the first tick that sees a positive duration sets it; for a
        /// BASS stream the position is read only once a duration is known.
        /// </summary>
        private void TrackPositionTimer_Tick(object sender, EventArgs e)
        {
            if (mUserSeeking)
            {
                return;
            }

            if (mVideoWindow.IsVideoMode && mVideoWindow.IsPlaying)
            {
                if (mCurrentTrackDurationMs <= 0 && mVideoWindow.Duration > TimeSpan.Zero)
                {
                    SetTrackDuration((long)mVideoWindow.Duration.TotalMilliseconds);
                }

                SetTrackPosition((long)mVideoWindow.Position.TotalMilliseconds);
            }
            else if (mMP3Stream != 0 && mCurrentTrackDurationMs > 0)
            {
                SetTrackPosition(GetBassTrackPositionMs());
            }
        }

        /// <summary>
        /// Dragging sets mUserSeeking, so timer ticks stop moving the slider under the mouse.
        /// </summary>
        private void trbTrackPosition_MouseDown(object sender, MouseEventArgs e)
        {
            if (!trbTrackPosition.Enabled)
            {
                return;
            }

            mUserSeeking = true;
        }

        /// <summary>
        /// The seek is made once, on release, using the slider value where the drag ended.
        /// </summary>
        private void trbTrackPosition_MouseUp(object sender, MouseEventArgs e)
        {
            if (!trbTrackPosition.Enabled)
            {
                return;
            }

            mUserSeeking = false;
            SeekToTrackBar();
        }

        /// <summary>
        /// The time label follows the slider during a drag. When no mouse drag is in progress, as
        /// with keyboard or wheel scrolling, the seek happens at once.
        /// </summary>
        private void trbTrackPosition_Scroll(object sender, EventArgs e)
        {
            if (!trbTrackPosition.Enabled)
            {
                return;
            }

            long previewPositionMs = TrackBarValueToMilliseconds();
            UpdateTrackTimeLabel(previewPositionMs);

            if (!mUserSeeking)
            {
                SeekToTrackBar();
            }
        }

        /// <summary>
        /// Nothing happens until a duration is known. In video mode the main window, and the
        /// preview when it is playing, move to the slider position; with an MP3 stream and a CDG
        /// file, BASS is moved and the target is published atomically in mCdgSeekPositionMs.
        /// </summary>
        private void SeekToTrackBar()
        {
            if (mCurrentTrackDurationMs <= 0)
            {
                return;
            }

            long positionMs = TrackBarValueToMilliseconds();
            if (mVideoWindow.IsVideoMode && mVideoWindow.IsPlaying)
            {
                TimeSpan position = TimeSpan.FromMilliseconds(positionMs);
                mVideoWindow.Position = position;
                if (mPreviewVideoWindow.IsPlaying)
                {
                    mPreviewVideoWindow.Position = position;
                }
                SetTrackPosition(positionMs);
            }
            else if (mMP3Stream != 0 && mCDGFile != null)
            {
                SetBassTrackPositionMs(positionMs);
                Interlocked.Exchange(ref mCdgSeekPositionMs, positionMs);
                SetTrackPosition(positionMs);
            }
        }

        /// <summary>
        /// Converts the byte position to seconds and then to milliseconds, truncating, so 12.3456 s
        /// gives 12345 ms; a NaN, infinite or negative result gives 0.
        /// </summary>
        private long GetBassTrackPositionMs()
        {
            if (mMP3Stream == 0)
            {
                return 0;
            }

            long playbackPosition = Bass.BASS_ChannelGetPosition(mMP3Stream);
            double playbackSeconds = Bass.BASS_ChannelBytes2Seconds(mMP3Stream, playbackPosition);
            if (double.IsNaN(playbackSeconds) || double.IsInfinity(playbackSeconds) || playbackSeconds < 0)
            {
                return 0;
            }

            return (long)(playbackSeconds * 1000.0);
        }

        /// <summary>
        /// Same conversion as the position, applied to the channel length; a zero stream handle or
        /// an invalid result gives 0.
        /// </summary>
        private long GetBassTrackDurationMs()
        {
            if (mMP3Stream == 0)
            {
                return 0;
            }

            long durationBytes = Bass.BASS_ChannelGetLength(mMP3Stream);
            double durationSeconds = Bass.BASS_ChannelBytes2Seconds(mMP3Stream, durationBytes);
            if (double.IsNaN(durationSeconds) || double.IsInfinity(durationSeconds) || durationSeconds < 0)
            {
                return 0;
            }

            return (long)(durationSeconds * 1000.0);
        }

        /// <summary>
        /// Negative positions are treated as 0. Returns false when there is no stream, the byte
        /// conversion is negative, or BASS rejects the new position.
        /// </summary>
        private bool SetBassTrackPositionMs(long positionMs)
        {
            if (mMP3Stream == 0)
            {
                return false;
            }

            long targetBytes = Bass.BASS_ChannelSeconds2Bytes(mMP3Stream, Math.Max(0, positionMs) / 1000.0);
            return targetBytes >= 0 && Bass.BASS_ChannelSetPosition(mMP3Stream, targetBytes);
        }

        /// <summary>
        /// The slider counts whole seconds rounded up, with a minimum of 1: 185,200 ms gives a
        /// maximum of 186. A duration of 0 leaves the maximum at 1 and disables the slider.
        /// </summary>
        private void SetTrackDuration(long durationMs)
        {
            mCurrentTrackDurationMs = Math.Max(0, durationMs);
            trbTrackPosition.Minimum = 0;
            trbTrackPosition.Maximum = Math.Max(1, (int)Math.Min(int.MaxValue, Math.Ceiling(mCurrentTrackDurationMs / 1000.0)));
            trbTrackPosition.Value = 0;
            trbTrackPosition.Enabled = mCurrentTrackDurationMs > 0;
            UpdateTrackTimeLabel(0);
        }

        /// <summary>
        /// The position is clamped to the range 0 to the duration, and the slider gets whole
        /// seconds rounded down: 61,999 ms gives value 61 and a label of 01:01. During a drag only
        /// the label changes.
        /// </summary>
        private void SetTrackPosition(long positionMs)
        {
            long clampedPositionMs = Math.Max(0, Math.Min(positionMs, mCurrentTrackDurationMs));
            if (!mUserSeeking)
            {
                int value = (int)Math.Max(0, Math.Min(trbTrackPosition.Maximum, clampedPositionMs / 1000));
                trbTrackPosition.Value = value;
            }

            UpdateTrackTimeLabel(clampedPositionMs);
        }

        /// <summary>
        /// For callers off the UI thread; it returns when the form is disposed or has no handle,
        /// since BeginInvoke needs a handle.
        /// </summary>
        private void SetTrackPositionOnUi(long positionMs)
        {
            if (IsDisposed || Disposing || !IsHandleCreated)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action<long>(SetTrackPositionOnUi), positionMs);
                return;
            }

            SetTrackPosition(positionMs);
        }

        /// <summary>
        /// Slider seconds are capped at the real duration: value 186 with a 185,200 ms track gives
        /// 185,200, not 186,000.
        /// </summary>
        private long TrackBarValueToMilliseconds()
        {
            return Math.Min(mCurrentTrackDurationMs, trbTrackPosition.Value * 1000L);
        }

        private void UpdateTrackTimeLabel(long positionMs)
        {
            lblTrackTime.Text = string.Format("{0} / {1}", FormatTrackTime(positionMs), FormatTrackTime(mCurrentTrackDurationMs));
        }

        /// <summary>
        /// mCdgSeekPositionMs is set to -1, a value no seek stores, since SeekToTrackBar positions
        /// are never negative.
        /// </summary>
        private void ResetTrackPosition()
        {
            mUserSeeking = false;
            mCurrentTrackDurationMs = 0;
            Interlocked.Exchange(ref mCdgSeekPositionMs, -1);
            trbTrackPosition.Enabled = false;
            trbTrackPosition.Minimum = 0;
            trbTrackPosition.Maximum = 1;
            trbTrackPosition.Value = 0;
            UpdateTrackTimeLabel(0);
        }

        /// <summary>
        /// Negative input shows as 00:00. Under an hour the format is minutes and seconds, so
        /// 65,000 ms gives "01:05"; from one hour up hours are added, so 3,725,000 ms gives
        /// "1:02:05".
        /// </summary>
        private static string FormatTrackTime(long milliseconds)
        {
            TimeSpan t = TimeSpan.FromMilliseconds(Math.Max(0, milliseconds));
            return t.TotalHours >= 1
                ? string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds)
                : string.Format("{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds);
        }

        /// <summary>
        /// nudKey is applied as the BASS tempo pitch attribute, measured in semitones, and only
        /// when a stream is open.
        /// </summary>
        private void AdjustPitch()
        {
            if (mMP3Stream != 0)
            {
                Bass.BASS_ChannelSetAttribute(mMP3Stream, BASSAttribute.BASS_ATTRIB_TEMPO_PITCH, (float)nudKey.Value);
            }
        }

        private void RemovalVocals()
        {
        }

        /// <summary>
        /// Tempo is not changed when either the main or the preview window is in video mode;
        /// otherwise the BASS tempo is set.
        /// </summary>
        private void AdjustTempo()
        {
            if (mVideoWindow.IsVideoMode || mPreviewVideoWindow.IsVideoMode)
            {
                return;
            }

            ApplyBassTempo();
        }

        private void ApplyBassTempo()
        {
            if (mMP3Stream != 0)
            {
                // BASS_ATTRIB_TEMPO is a percentage change from normal speed, taken from nudtempo.
                Bass.BASS_ChannelSetAttribute(mMP3Stream, BASSAttribute.BASS_ATTRIB_TEMPO, (float)nudtempo.Value);
            }
        }

        private void dbImport_Click(object sender, EventArgs e)
        {
            OpenImportDialog();
        }

        /// <summary>
        /// The import dialog is shown modally and disposed, and singers and the song library are
        /// then reloaded whatever the dialog's result.
        /// </summary>
        private void OpenImportDialog()
        {
            using (Import im = new Import())
            {
                im.ShowDialog(this);
            }

            LoadSingers();
            ReloadSongLibrary();
        }
    }
}
