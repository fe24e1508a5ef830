using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace DorraBex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shows the settings dialog modally. Account, license, backup and restore actions take
        /// effect at once through the event handlers below, whether or not the user later presses
        /// OK. The online user, host and login flag passed in are only shown; this method never
        /// writes them back.
        /// </summary>
        private void OpenSettingsDialog()
        {
            using (SettingsForm settingsForm = new SettingsForm(
                chkAutoPlay.Checked,
                mPreviewVisible,
                chkShowAllSingers.Checked,
                mMainVideoMonitorIndex,
                mMainVideoFullScreen,
                mFadeOutDurationMs,
                mIdleOverlayEnabled,
                mIdleOverlayText,
                mIdleOverlayImagePath,
                mQueueTickerEnabled,
                mQueueTickerSongCount,
                mRequestQrCodeEnabled,
                mOnlineApiBaseUrl,
                mOnlineUserName,
                mOnlineHostName,
                IsOnlineLoggedIn(),
                SoftwareLicense.GetActivationCode(),
                mSoftwareLicenseActivated,
                GetSoftwareLicenseRegisteredName()))
            {
                // Each handler passes the same settingsForm so the action can report progress on
                // it and parent its message boxes to it. The async lambdas let the dialog keep
                // pumping messages while network calls are awaited.
                settingsForm.OnlineLoginRequested += async (s, args) =>
                {
                    await LoginOnlineFromSettingsAsync(settingsForm);
                };
                settingsForm.OnlineLogoutRequested += async (s, args) =>
                {
                    await LogoutOnlineFromSettingsAsync(settingsForm);
                };
                settingsForm.OnlineRegisterRequested += (s, args) =>
                {
                    OpenOnlineRegistrationPage(settingsForm);
                };
                settingsForm.OnlineSyncRequested += async (s, args) =>
                {
                    await SyncOnlineSongsFromSettingsAsync(settingsForm);
                };
                settingsForm.LicenseActivationRequested += (s, args) =>
                {
                    ActivateSoftwareLicenseFromSettings(settingsForm);
                };
                settingsForm.DatabaseBackupRequested += (s, args) =>
                {
                    BackupDatabaseFromSettings(settingsForm);
                };
                settingsForm.DatabaseRestoreRequested += (s, args) =>
                {
                    RestoreDatabaseFromSettings(settingsForm);
                };

                // Cancel discards only the edited fields. Anything a handler already did, such as
                // a login, activation or restore, stays in place.
                if (settingsForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Kept to detect, after the copy below, whether the main video's monitor or
                // full-screen mode changed (checked further down).
                int previousMonitorIndex = mMainVideoMonitorIndex;
                bool previousFullScreen = mMainVideoFullScreen;

                // Assigning Checked on the checkboxes can raise their change events, and this flag
                // marks that the values come from here. The finally block resets it even if a
                // clamp or URL normalization throws.
                mLoadingSettings = true;
                try
                {
                    chkAutoPlay.Checked = settingsForm.AutoPlay;
                    mPreviewVisible = settingsForm.PreviewVisible;
                    chkShowAllSingers.Checked = settingsForm.ShowAllSingers;
                    // Monitor index, fade duration and ticker count go through their clamp
                    // helpers, so the stored and saved values are the clamped ones rather than
                    // what the dialog returned.
                    mMainVideoMonitorIndex = ClampMainVideoMonitorIndex(settingsForm.MainVideoMonitorIndex);
                    mMainVideoFullScreen = settingsForm.MainVideoFullScreen;
                    mFadeOutDurationMs = ClampFadeOutDurationMs(settingsForm.FadeOutDurationMs);
                    mIdleOverlayEnabled = settingsForm.IdleOverlayEnabled;
                    // Blank or whitespace-only text falls back to DefaultIdleOverlayText; anything
                    // else is trimmed, so "  Sing! " is stored as "Sing!".
                    mIdleOverlayText = string.IsNullOrWhiteSpace(settingsForm.IdleOverlayText) ? DefaultIdleOverlayText : settingsForm.IdleOverlayText.Trim();
                    mIdleOverlayImagePath = settingsForm.IdleOverlayImagePath ?? string.Empty;
                    mQueueTickerEnabled = settingsForm.QueueTickerEnabled;
                    mQueueTickerSongCount = ClampQueueTickerSongCount(settingsForm.QueueTickerSongCount);
                    mRequestQrCodeEnabled = settingsForm.RequestQrCodeEnabled;
                    // Only the base URL is taken from the dialog. Token, user name and host change
                    // only through the login and logout handlers.
                    mOnlineApiBaseUrl = OnlineApiClient.NormalizeBaseUrl(settingsForm.OnlineApiBaseUrl);
                }
                finally
                {
                    mLoadingSettings = false;
                }

                // Saving comes after the guarded block so the persisted values match the clamped
                // fields. Booleans are written as "1" or "0" and numbers in their ToString form.
                SaveApplicationSetting(AutoPlaySettingKey, chkAutoPlay.Checked ? "1" : "0");
                SaveApplicationSetting(PreviewVisibleSettingKey, mPreviewVisible ? "1" : "0");
                SaveApplicationSetting(ShowAllSingersSettingKey, chkShowAllSingers.Checked ? "1" : "0");
                SaveApplicationSetting(MainVideoMonitorSettingKey, mMainVideoMonitorIndex.ToString());
                SaveApplicationSetting(MainVideoFullScreenSettingKey, mMainVideoFullScreen ? "1" : "0");
                SaveApplicationSetting(FadeOutDurationSettingKey, mFadeOutDurationMs.ToString());
                SaveApplicationSetting(IdleOverlayEnabledSettingKey, mIdleOverlayEnabled ? "1" : "0");
                SaveApplicationSetting(IdleOverlayTextSettingKey, mIdleOverlayText);
                SaveApplicationSetting(IdleOverlayImagePathSettingKey, mIdleOverlayImagePath);
                SaveApplicationSetting(QueueTickerEnabledSettingKey, mQueueTickerEnabled ? "1" : "0");
                SaveApplicationSetting(QueueTickerSongCountSettingKey, mQueueTickerSongCount.ToString());
                SaveApplicationSetting(RequestQrCodeEnabledSettingKey, mRequestQrCodeEnabled ? "1" : "0");
                SaveOnlineApplicationSettings();

                // The remembered main video window bounds no longer fit once the monitor or
                // full-screen mode changes, so they are marked invalid. This happens before
                // ApplyMainVideoDisplaySettings runs below.
                if (previousMonitorIndex != mMainVideoMonitorIndex || previousFullScreen != mMainVideoFullScreen)
                {
                    mHasMainVideoWindowBounds = false;
                }

                // Refreshes every view that reads these fields. Singers and library are reloaded
                // because ShowAllSingers may have changed. TryAutoStartQueue comes last so a newly
                // enabled auto play can start the queue.
                ApplyIdleOverlaySettings();
                UpdateQueueTickerText();
                ApplyMainVideoDisplaySettings();
                mPreviewPositionInitialized = false;
                UpdatePreviewVisibility();
                UpdateSingerViewToggleText();
                LoadSingers();
                ReloadSongLibrary();
                UpdateOnlineRequestPolling();
                BeginRefreshOnlineRequestBadge();
                UpdateRequestQrCode();
                TryAutoStartQueue();
            }
        }

        /// <summary>
        /// Copies the live database to a user-chosen file. When no database file exists yet, it
        /// shows an informational message and returns before any dialog appears.
        /// </summary>
        private void BackupDatabaseFromSettings(SettingsForm settingsForm)
        {
            string databasePath = GetDatabasePath();
            if (!File.Exists(databasePath))
            {
                MessageBox.Show(settingsForm, "There is no karaoke database to back up yet.", "Database Backup", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                // The suggested path is split into the folder the save dialog opens in and the
                // file name it proposes.
                string defaultBackupPath = DatabaseLocation.GetDefaultBackupPath();
                saveDialog.Title = "Backup Karaoke Database";
                saveDialog.Filter = "Karaoke Database Backup (*.db)|*.db|All Files (*.*)|*.*";
                saveDialog.DefaultExt = "db";
                saveDialog.AddExtension = true;
                saveDialog.OverwritePrompt = true;
                saveDialog.InitialDirectory = Path.GetDirectoryName(defaultBackupPath);
                saveDialog.FileName = Path.GetFileName(defaultBackupPath);

                if (saveDialog.ShowDialog(settingsForm) != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    settingsForm.SetDatabaseStatus("Saving database backup...");
                    // Writes the queue to the database first, so the copy holds the current queue.
                    SaveCurrentQueue();
                    DatabaseLocation.BackupDatabaseToFile(saveDialog.FileName);
                    settingsForm.SetDatabaseStatus("Backup saved: " + saveDialog.FileName);
                    MessageBox.Show(settingsForm, "Database backup saved successfully.", "Database Backup", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    settingsForm.SetDatabaseStatus("Database backup failed.");
                    MessageBox.Show(settingsForm, "The database backup could not be created." + Environment.NewLine + Environment.NewLine + ex.Message, "Database Backup", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Replaces the live database with a chosen backup. It first saves a safety copy of the
        /// current database, then upgrades the restored file to the current schema and reloads
        /// everything that comes from the database.
        /// </summary>
        private void RestoreDatabaseFromSettings(SettingsForm settingsForm)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Title = "Restore Karaoke Database";
                openDialog.Filter = "Karaoke Database Backup (*.db)|*.db|All Files (*.*)|*.*";
                openDialog.CheckFileExists = true;
                openDialog.Multiselect = false;
                openDialog.InitialDirectory = DatabaseLocation.GetBackupDirectory();

                if (openDialog.ShowDialog(settingsForm) != DialogResult.OK)
                {
                    return;
                }

                // Restoring the active file onto itself is refused before any confirmation or file
                // work.
                if (DatabaseLocation.PathsEqual(openDialog.FileName, GetDatabasePath()))
                {
                    MessageBox.Show(settingsForm, "The selected file is already the active karaoke database.", "Database Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Button2 makes No the default, so pressing Enter does not start the restore.
                DialogResult confirmation = MessageBox.Show(
                    settingsForm,
                    "Restore this database backup now?" + Environment.NewLine + Environment.NewLine +
                    "The current database will be backed up first, then replaced with the selected backup.",
                    "Database Restore",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);

                if (confirmation != DialogResult.Yes)
                {
                    return;
                }

                // Stays empty when no live database file exists. In that case the success message
                // leaves out the previous-backup line.
                string preRestoreBackupPath = string.Empty;
                try
                {
                    // Playback is stopped and the queue saved before the file is replaced. The
                    // queue saved here ends up in the safety copy, not in the restored database.
                    StopPlayback();
                    SaveCurrentQueue();

                    if (File.Exists(GetDatabasePath()))
                    {
                        settingsForm.SetDatabaseStatus("Backing up current database before restore...");
                        preRestoreBackupPath = DatabaseLocation.GetPreRestoreBackupPath();
                        DatabaseLocation.BackupDatabaseToFile(preRestoreBackupPath);
                    }

                    settingsForm.SetDatabaseStatus("Restoring selected database...");
                    DatabaseLocation.RestoreDatabaseFromFile(openDialog.FileName);

                    // The restored file may come from an older schema version. UpdateDatabase
                    // makes its own versioned backup and runs the schema step, sending both its
                    // status and detail text to the dialog's status line.
                    UpdateDatabase(settingsForm.SetDatabaseStatus, settingsForm.SetDatabaseStatus);
                    // Reloads settings, singers, library and queue from the restored file.
                    ReloadDatabaseBackedStateAfterRestore();

                    string successMessage = "Database restored successfully.";
                    if (!string.IsNullOrWhiteSpace(preRestoreBackupPath))
                    {
                        successMessage += Environment.NewLine + Environment.NewLine + "Previous database backup:" + Environment.NewLine + preRestoreBackupPath;
                    }

                    settingsForm.SetDatabaseStatus(successMessage);
                    MessageBox.Show(settingsForm, successMessage, "Database Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Closing with Cancel makes OpenSettingsDialog return at its result check.
                    // This keeps the dialog's now stale fields from overwriting the settings just
                    // loaded from the restored database.
                    settingsForm.DialogResult = DialogResult.Cancel;
                    settingsForm.Close();
                }
                catch (Exception ex)
                {
                    // A failure at any step skips the remaining steps and leaves the settings
                    // dialog open.
                    settingsForm.SetDatabaseStatus("Database restore failed.");
                    MessageBox.Show(settingsForm, "The database could not be restored." + Environment.NewLine + Environment.NewLine + ex.Message, "Database Restore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Rebuilds in-memory state after the database file was swapped.
        /// </summary>
        private void ReloadDatabaseBackedStateAfterRestore()
        {
            // The selected singer is reset to the all-songs view before reloading, since the
            // previous singer id may not exist in the restored data.
            mSelectedSingerId = AllSongsSingerId;
            // Settings are loaded first because the apply and update calls that follow read the
            // fields it fills.
            LoadApplicationSettings();
            ApplyIdleOverlaySettings();
            UpdateQueueTickerText();
            ApplyMainVideoDisplaySettings();
            mPreviewPositionInitialized = false;
            UpdatePreviewVisibility();
            UpdateSingerViewToggleText();
            LoadSingers();
            ReloadSongLibrary();
            // The saved queue is loaded after the singers and library it refers to have been
            // reloaded.
            LoadSavedQueue();
            UpdateOnlineRequestPolling();
            BeginRefreshOnlineRequestBadge();
            UpdateRequestQrCode();
            ApplySoftwareLicenseState();
            UpdateQueueButtons();
        }

        /// <summary>
        /// Validates a license key against this computer's activation code and, if valid, saves it.
        /// The activation form opens prefilled with the stored key and activation flag.
        /// </summary>
        private void ActivateSoftwareLicenseFromSettings(SettingsForm settingsForm)
        {
            string computerId = SoftwareLicense.GetActivationCode();
            using (LicenseActivationForm licenseForm = new LicenseActivationForm(computerId, mSoftwareLicenseKey, mSoftwareLicenseActivated))
            {
                if (licenseForm.ShowDialog(settingsForm) != DialogResult.OK)
                {
                    return;
                }

                LicenseValidationResult result = SoftwareLicense.ValidateLicenseKey(licenseForm.LicenseKey, computerId);
                // An invalid key only shows the validator's message; nothing is saved and the
                // license state is unchanged.
                if (!result.IsValid)
                {
                    MessageBox.Show(settingsForm, result.Message, "Software License", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                try
                {
                    // Saves the normalized key and registered name. It then reloads the license
                    // state from storage, so the fields and the settings form reflect what was
                    // actually saved.
                    SaveSoftwareLicenseActivation(computerId, result.NormalizedLicenseKey, result.RegisteredName);
                    LoadSoftwareLicenseState();
                    ApplySoftwareLicenseState();
                    settingsForm.SetLicenseStatus(mSoftwareLicenseActivated, computerId, GetSoftwareLicenseRegisteredName());
                    MessageBox.Show(settingsForm, "Software license activated for this computer.", "Software License", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(settingsForm, "The license could not be saved." + Environment.NewLine + Environment.NewLine + ex.Message, "Software License", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private bool IsOnlineLoggedIn()
        {
            // Logged in means only that a non-blank token is held; the server is not contacted.
            return !string.IsNullOrWhiteSpace(mOnlineAuthToken);
        }

        private void OpenOnlineRegistrationPage(SettingsForm settingsForm)
        {
            string baseUrl = OnlineApiClient.NormalizeBaseUrl(settingsForm.OnlineApiBaseUrl);
            string registrationUrl = baseUrl + "/register.php";
            try
            {
                Process.Start(new ProcessStartInfo(registrationUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show(settingsForm, "Unable to open the registration page." + Environment.NewLine + Environment.NewLine + ex.Message, "Online Registration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Uses the saved mOnlineApiBaseUrl. The login and logout handlers build their own clients
        /// from the form's URL instead.
        /// </summary>
        private OnlineApiClient CreateOnlineApiClient()
        {
            return new OnlineApiClient(mOnlineApiBaseUrl);
        }

        /// <summary>
        /// Signs in with credentials from a separate login form against the URL typed in the
        /// settings form. The online fields and saved settings change only after the server reports
        /// success.
        /// </summary>
        private async Task LoginOnlineFromSettingsAsync(SettingsForm settingsForm)
        {
            string apiBaseUrl = OnlineApiClient.NormalizeBaseUrl(settingsForm.OnlineApiBaseUrl);
            using (OnlineLoginForm loginForm = new OnlineLoginForm(mOnlineUserName))
            {
                if (loginForm.ShowDialog(settingsForm) != DialogResult.OK)
                {
                    return;
                }

                // Blank user name or password is rejected locally without a network call.
                if (string.IsNullOrWhiteSpace(loginForm.UserName) || string.IsNullOrWhiteSpace(loginForm.Password))
                {
                    MessageBox.Show(settingsForm, "Username and password are required.", "Online Login", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                settingsForm.SetOnlineBusy(true, "Logging in...");
                try
                {
                    OnlineApiClient client = new OnlineApiClient(apiBaseUrl);
                    OnlineLoginResponse response = await client.LoginAsync(loginForm.UserName, loginForm.Password);
                    // On failure the existing login is left untouched and the form is redrawn from
                    // the unchanged fields.
                    if (!response.success)
                    {
                        settingsForm.SetOnlineLoginState(mOnlineUserName, mOnlineHostName, IsOnlineLoggedIn());
                        MessageBox.Show(settingsForm, response.message, "Online Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // The form's URL is adopted only here, together with the new token. A missing
                    // token, host or request URL in the response is stored as an empty string.
                    mOnlineApiBaseUrl = apiBaseUrl;
                    mOnlineAuthToken = response.token ?? string.Empty;
                    mOnlineUserName = loginForm.UserName;
                    mOnlineHostName = response.host_name ?? string.Empty;
                    mOnlineRequestUrl = response.request_url ?? string.Empty;
                    SaveOnlineApplicationSettings();
                    settingsForm.SetOnlineLoginState(mOnlineUserName, mOnlineHostName, true);
                    // Shows the host name when the server sent one, otherwise the user name.
                    settingsForm.SetOnlineBusy(false, "Logged in as " + (string.IsNullOrWhiteSpace(mOnlineHostName) ? mOnlineUserName : mOnlineHostName));
                    UpdateOnlineRequestPolling();
                    BeginRefreshOnlineRequestBadge();
                    UpdateRequestQrCode();
                    MessageBox.Show(settingsForm, "Online login successful.", "Online Login", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    // Runs on every exit, including the failure return and any exception from
                    // LoginAsync. It clears the busy state and redraws the form from whatever the
                    // fields now hold.
                    settingsForm.SetOnlineLoginState(mOnlineUserName, mOnlineHostName, IsOnlineLoggedIn());
                    settingsForm.SetOnlineBusy(false, IsOnlineLoggedIn() ? "Logged in as " + (string.IsNullOrWhiteSpace(mOnlineHostName) ? mOnlineUserName : mOnlineHostName) : "Not logged in");
                }
            }
        }

        /// <summary>
        /// Disconnects the online account. The server logout is attempted only when a token is
        /// held.
        /// </summary>
        private async Task LogoutOnlineFromSettingsAsync(SettingsForm settingsForm)
        {
            // The token is captured before ClearOnlineConnection empties the field.
            string token = mOnlineAuthToken;
            string baseUrl = OnlineApiClient.NormalizeBaseUrl(settingsForm.OnlineApiBaseUrl);
            string logoutWarning = string.Empty;
            settingsForm.SetOnlineBusy(true, "Logging out...");
            try
            {
                if (!string.IsNullOrWhiteSpace(token))
                {
                    OnlineApiClient client = new OnlineApiClient(baseUrl);
                    OnlineApiResponse response = await client.LogoutAsync(token);
                    if (!response.success)
                    {
                        logoutWarning = response.message;
                    }
                }
            }
            finally
            {
                // Local state is cleared even if the server refused the logout or LogoutAsync
                // threw. An exception still skips the message boxes below after this block runs.
                ClearOnlineConnection();
                settingsForm.SetOnlineLoginState(mOnlineUserName, mOnlineHostName, false);
                settingsForm.SetOnlineBusy(false, "Not logged in");
            }

            if (!string.IsNullOrWhiteSpace(logoutWarning))
            {
                MessageBox.Show(settingsForm, "The player disconnected locally, but the web backend did not confirm logout." + Environment.NewLine + Environment.NewLine + logoutWarning, "Online Logout", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(settingsForm, "Online account disconnected.", "Online Logout", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Drops every piece of online session state, persists the empty values, and closes the
        /// requests window if it is open. It then refreshes polling, the badge and the QR code so
        /// they stop using the old account.
        /// </summary>
        private void ClearOnlineConnection()
        {
            mOnlineAuthToken = string.Empty;
            mOnlineUserName = string.Empty;
            mOnlineHostName = string.Empty;
            mOnlineRequestUrl = string.Empty;
            mOnlineWaitingRequestCount = 0;
            SaveOnlineApplicationSettings();
            if (IsOnlineRequestsFormOpen())
            {
                mOnlineRequestsForm.Close();
            }

            UpdateOnlineRequestPolling();
            UpdateOnlineRequestBadgeVisibility();
            UpdateRequestQrCode();
        }

        /// <summary>
        /// Uploads the local song list to the online service in batches. The URL typed in the form
        /// is saved first so that CreateOnlineApiClient, which reads the field, targets it.
        /// </summary>
        private async Task SyncOnlineSongsFromSettingsAsync(SettingsForm settingsForm)
        {
            if (!IsOnlineLoggedIn())
            {
                MessageBox.Show(settingsForm, "Please log in before syncing songs.", "Online Sync", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            mOnlineApiBaseUrl = OnlineApiClient.NormalizeBaseUrl(settingsForm.OnlineApiBaseUrl);
            SaveOnlineApplicationSettings();
            settingsForm.SetOnlineBusy(true, "Preparing song list...");
            try
            {
                // The SQLite read runs on a thread-pool thread. The await then resumes on the UI
                // context for the network calls and dialog updates.
                List<OnlineSongSyncItem> songs = await Task.Run(() => GetSongsForOnlineSync());
                if (songs.Count == 0)
                {
                    MessageBox.Show(settingsForm, "No songs were found to sync.", "Online Sync", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                OnlineApiClient client = CreateOnlineApiClient();
                // With 1,234 songs the batches are 500, 500 and 234 songs. The progress line reads
                // 500, 1000 and then 1234 of 1234, each shown before that batch is sent.
                const int chunkSize = 500;
                int imported = 0;
                int updated = 0;
                int skipped = 0;
                int sent = 0;

                while (sent < songs.Count)
                {
                    int take = Math.Min(chunkSize, songs.Count - sent);
                    List<OnlineSongSyncItem> chunk = songs.GetRange(sent, take);
                    settingsForm.SetOnlineBusy(true, "Syncing " + (sent + take).ToString() + " of " + songs.Count.ToString() + " songs...");
                    OnlineImportResponse response = await client.ImportSongsAsync(mOnlineAuthToken, chunk);
                    // A failed batch stops the sync. Batches already sent were accepted by the
                    // server, but no totals are shown for them.
                    if (!response.success)
                    {
                        MessageBox.Show(settingsForm, response.message, "Online Sync", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // The server's per-batch counts are summed into the final summary.
                    imported += response.imported;
                    updated += response.updated;
                    skipped += response.skipped;
                    sent += take;
                }

                string message = "Song sync complete. Added " + imported.ToString() + ", updated " + updated.ToString() + ", skipped " + skipped.ToString() + ".";
                settingsForm.SetOnlineBusy(false, message);
                MessageBox.Show(settingsForm, message, "Online Sync", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Runs on every exit to clear the busy state and redraw the login line from the
                // current fields.
                settingsForm.SetOnlineLoginState(mOnlineUserName, mOnlineHostName, IsOnlineLoggedIn());
                settingsForm.SetOnlineBusy(false, IsOnlineLoggedIn() ? "Logged in as " + (string.IsNullOrWhiteSpace(mOnlineHostName) ? mOnlineUserName : mOnlineHostName) : "Not logged in");
            }
        }

        /// <summary>
        /// Reads, in id order, every karaoke row whose location is not null or blank. Null discid,
        /// artist or song values become empty strings. It opens its own connection, so it can run
        /// off the UI thread.
        /// </summary>
        private List<OnlineSongSyncItem> GetSongsForOnlineSync()
        {
            List<OnlineSongSyncItem> songs = new List<OnlineSongSyncItem>();
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand sqlCommand = sqlConnection.CreateCommand())
            {
                sqlConnection.Open();
                // Rows with no usable file location are filtered in SQL, not in the loop.
                sqlCommand.CommandText = "SELECT discid, artist, song, location FROM karaoke WHERE location IS NOT NULL AND TRIM(location) <> '' ORDER BY id";
                using (SQLiteDataReader reader = sqlCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        OnlineSongSyncItem song = new OnlineSongSyncItem
                        {
                            discid = reader["discid"] == DBNull.Value ? string.Empty : reader["discid"].ToString(),
                            artist = reader["artist"] == DBNull.Value ? string.Empty : reader["artist"].ToString(),
                            song = reader["song"] == DBNull.Value ? string.Empty : reader["song"].ToString(),
                            location = reader["location"] == DBNull.Value ? string.Empty : reader["location"].ToString()
                        };
                        songs.Add(song);
                    }
                }
            }

            return songs;
        }

        /// <summary>
        /// Persists the five online fields. Null values are written as empty strings, and the base
        /// URL is normalized again whatever path set it.
        /// </summary>
        private void SaveOnlineApplicationSettings()
        {
            SaveApplicationSetting(OnlineApiBaseUrlSettingKey, OnlineApiClient.NormalizeBaseUrl(mOnlineApiBaseUrl));
            SaveApplicationSetting(OnlineAuthTokenSettingKey, mOnlineAuthToken ?? string.Empty);
            SaveApplicationSetting(OnlineUserNameSettingKey, mOnlineUserName ?? string.Empty);
            SaveApplicationSetting(OnlineHostNameSettingKey, mOnlineHostName ?? string.Empty);
            SaveApplicationSetting(OnlineRequestUrlSettingKey, mOnlineRequestUrl ?? string.Empty);
        }

        /// <summary>
        /// Makes a new database file at the configured path and builds the full schema on it.
        /// Progress is reported through the two callbacks.
        /// </summary>
        private void CreateDB(Action<string> updateStatus, Action<string> updateDetail)
        {
            updateStatus("Creating database...");
            updateDetail("Building a fresh karaoke database.");
            SQLiteConnection.CreateFile(GetDatabasePath());
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            {
                sqlConnection.Open();
                CreateDatabaseSchema(sqlConnection);
            }

            updateStatus("Database created.");
            updateDetail("Database version " + DatabaseSchemaVersion + " is ready.");
        }

        /// <summary>
        /// Brings an existing database up to DatabaseSchemaVersion. A file at or above that version
        /// is left untouched. Otherwise, for example at version 3, a file named with v3 is copied
        /// to the backup folder and then CreateDatabaseSchema runs on a fresh connection.
        /// </summary>
        private void UpdateDatabase(Action<string> updateStatus, Action<string> updateDetail)
        {
            string databasePath = GetDatabasePath();
            int currentVersion;

            // This connection is disposed before the file copy, so the copy is made with no
            // connection open from this method.
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            {
                sqlConnection.Open();
                currentVersion = GetDatabaseVersion(sqlConnection);
            }

            if (currentVersion >= DatabaseSchemaVersion)
            {
                updateStatus("Database is current.");
                updateDetail("Database version " + currentVersion + " is ready.");
                return;
            }

            updateStatus("Backing up database...");
            updateDetail("Current version " + currentVersion + " will be updated to version " + DatabaseSchemaVersion + ".");
            string backupPath = BackupDatabase(databasePath, currentVersion);

            updateStatus("Updating database...");
            updateDetail("Backup created: " + Path.GetFileName(backupPath));
            using (SQLiteConnection sqlConnection = new SQLiteConnection(GetDatabaseConnectionString()))
            {
                sqlConnection.Open();
                CreateDatabaseSchema(sqlConnection);
            }

            updateStatus("Database update complete.");
            updateDetail("Database version " + DatabaseSchemaVersion + " is ready.");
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
        /// Reads SQLite's user_version header integer. A null or unparsable result counts as 0, the
        /// oldest version, which forces an upgrade.
        /// </summary>
        private static int GetDatabaseVersion(SQLiteConnection sqlConnection)
        {
            using (SQLiteCommand sqlCommand = sqlConnection.CreateCommand())
            {
                sqlCommand.CommandText = "PRAGMA user_version";
                object result = sqlCommand.ExecuteScalar();
                if (result == null || result == DBNull.Value)
                {
                    return 0;
                }

                int version;
                return int.TryParse(result.ToString(), out version) ? version : 0;
            }
        }

        /// <summary>
        /// Copies the database file and any -wal and -shm files next to it. Changes still held only
        /// in the write-ahead log therefore stay with the copy. overwrite is false, so an existing
        /// target makes File.Copy throw.
        /// </summary>
        private static string BackupDatabase(string databasePath, int currentVersion)
        {
            string backupPath = GetUniqueBackupPath(DatabaseLocation.GetBackupDirectory(), currentVersion);
            File.Copy(databasePath, backupPath, false);

            BackupDatabaseSidecarFile(databasePath + "-wal", backupPath + "-wal");
            BackupDatabaseSidecarFile(databasePath + "-shm", backupPath + "-shm");

            return backupPath;
        }

        private static string GetUniqueBackupPath(string backupDirectory, int currentVersion)
        {
            // Local time to the second, so two upgrades in the same second would give the same
            // name without the loop below.
            string timestamp = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            string backupPath = Path.Combine(backupDirectory, string.Format("karaoke-v{0}-backup-{1}.db", currentVersion, timestamp));
            int suffix = 2;

            // On a clash the name gains -2, then -3, and so on. Only the .db name is checked, not
            // the -wal or -shm names built from it.
            while (File.Exists(backupPath))
            {
                backupPath = Path.Combine(backupDirectory, string.Format("karaoke-v{0}-backup-{1}-{2}.db", currentVersion, timestamp, suffix));
                suffix++;
            }

            return backupPath;
        }

        private static void BackupDatabaseSidecarFile(string sourcePath, string backupPath)
        {
            // A missing sidecar file is skipped; a database not in WAL mode may have none.
            if (File.Exists(sourcePath))
            {
                File.Copy(sourcePath, backupPath, false);
            }
        }
    }
}
