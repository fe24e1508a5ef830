/*
 * Exercises the online request feature end to end against a local RequestsServer: logging in
 * through the settings dialog, syncing the library, letting a guest submit requests over HTTP,
 * handling them from the requests window, then logging out. A second test checks that the API
 * client reports failures as unsuccessful responses with a message, both when nothing listens and
 * when the token is unknown. Database, window, dialog and reflection helpers come from UiTest.
 * QrShown reads the video window's QR overlay on the thread that owns that window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using RequestsService;
using Xunit;

namespace DorraBex.Tests
{
    public class OnlineTests : UiTest
    {
        [Fact]
        public void LoginSyncRequestsAndLogoutThroughTheRequestService()
        {
            // The port is chosen first so the failure test can use it while nothing is listening,
            // then start the server on it.
            int port = FreePort();

            // The single account is given as user, password and display name separated by colons;
            // the display name is later expected in the status label.
            using (RequestsServer server = new RequestsServer(port, new[] { "dj:secret:Demo Host" }))
            {
                // The database must exist before the songs and the base URL setting are written
                // into it; the setting points the program at this test server.
                EnsureDatabase();
                AddLibrarySong("D1", "Artist A", "Song A", Path.Combine(Files, "a.mp4"));
                AddLibrarySong("D2", "Artist B", "Song B", Path.Combine(Files, "b.mp4"));
                Scalar("INSERT OR REPLACE INTO app_settings(setting_key, setting_value) VALUES('OnlineApiBaseUrl', @p0)", server.BaseUrl);

                WithMainWindow(form =>
                {
                    string loggedInStatus = null;
                    // Each step answers the next dialog in order: the wrong password gives message
                    // 0, the right one message 1 and the status label text, and the two syncs give
                    // messages 2 and 3.
                    DialogScript script = Drive(new DialogScript()
                        .Click<SettingsForm>("btnOnlineLogin")
                        .On<OnlineLoginForm>(login => { ((TextBox)Field(login, "txtUserName")).Text = "dj"; ((TextBox)Field(login, "txtPassword")).Text = "wrong"; login.AcceptButton.PerformClick(); })
                        .Message()
                        .Click<SettingsForm>("btnOnlineLogin")
                        .On<OnlineLoginForm>(login => { ((TextBox)Field(login, "txtUserName")).Text = "dj"; ((TextBox)Field(login, "txtPassword")).Text = "secret"; login.AcceptButton.PerformClick(); })
                        .Message()
                        .On<SettingsForm>(settings => loggedInStatus = ((Label)Field(settings, "lblOnlineStatus")).Text)
                        .Click<SettingsForm>("btnOnlineSync").Message()
                        .Click<SettingsForm>("btnOnlineSync").Message()
                        .On<SettingsForm>(settings => settings.Close()), () => form.mFileSettingsMenuItem.PerformClick());

                    Assert.Equal("Invalid username or password.", script.Messages[0]);
                    Assert.Equal("Online login successful.", script.Messages[1]);
                    Assert.Equal("Logged in as Demo Host", loggedInStatus);
                    Assert.Equal("Song sync complete. Added 2, updated 0, skipped 0.", script.Messages[2]);
                    // The second sync finds both songs already on the server, so it skips them
                    // instead of adding them again.
                    Assert.Equal("Song sync complete. Added 0, updated 0, skipped 2.", script.Messages[3]);
                    // A successful login makes the video window show the request QR overlay.
                    Assert.True(QrShown(form));

                    string requestUrl = server.BaseUrl + "/request/demo-host";
                    using (WebClient guest = new WebClient())
                    {
                        // The guest page listing "Artist - Song" proves the sync reached the
                        // server.
                        Assert.Contains("Artist A - Song A", guest.DownloadString(requestUrl));
                        guest.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        // Each request names its song by file location, the same path the library
                        // holds, so the program can match it to a local song.
                        guest.UploadString(requestUrl, "singer_name=Gia&location=" + Uri.EscapeDataString(Path.Combine(Files, "b.mp4")));
                        guest.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        guest.UploadString(requestUrl, "singer_name=Hal&location=" + Uri.EscapeDataString(Path.Combine(Files, "a.mp4")));
                    }

                    // The badge refresh is started by reflection, and WaitUntil polls until the
                    // badge shows both pending requests.
                    Call(form, "BeginRefreshOnlineRequestBadge");
                    WaitUntil(() => form.lblOnlineRequestsBadge.Visible && form.lblOnlineRequestsBadge.Text == "2");

                    form.btnOnlineRequests.PerformClick();
                    OnlineRequestsForm requests = Application.OpenForms.OfType<OnlineRequestsForm>().Single();
                    WaitUntil(() => requests.grid.Rows.Count == 2);
                    // Opening the requests window hides the badge.
                    Assert.False(form.lblOnlineRequestsBadge.Visible);
                    // Row 0 is Gia's request for Song B. Adding it puts the song and singer into
                    // queue columns 1 and 3 and drops it from the grid.
                    requests.grid.CurrentCell = requests.grid.Rows[0].Cells[0];
                    requests.btnAddToQueue.PerformClick();
                    WaitUntil(() => requests.grid.Rows.Count == 1);
                    Assert.Equal(new[] { "Song B" }, QueueColumn(form, 1));
                    Assert.Equal(new[] { "Gia" }, QueueColumn(form, 3));
                    // The remaining request, Hal's, is removed without being queued, which empties
                    // the grid.
                    requests.grid.CurrentCell = requests.grid.Rows[0].Cells[0];
                    requests.btnRemove.PerformClick();
                    WaitUntil(() => requests.grid.Rows.Count == 0);
                    requests.Close();

                    // Pressing the login button again while logged in disconnects the account.
                    script = Drive(new DialogScript()
                        .Click<SettingsForm>("btnOnlineLogin").Message()
                        .On<SettingsForm>(settings => settings.Close()), () => form.mFileSettingsMenuItem.PerformClick());
                    Assert.Equal("Online account disconnected.", script.Messages[0]);
                    Assert.False(QrShown(form));
                });

                // After logout the stored token is an empty string rather than a missing row.
                Assert.Equal(string.Empty, Scalar("SELECT setting_value FROM app_settings WHERE setting_key = 'OnlineAuthToken'"));
            }
        }

        [Fact]
        public void OnlineCallsThatFailAnswerWithAMessageInsteadOfThrowing()
        {
            int port = FreePort();

            // Nothing is listening on the port yet, so login must return success false with a
            // non-blank message instead of throwing.
            OnlineLoginResponse down = new OnlineApiClient("http://127.0.0.1:" + port + "/").LoginAsync("dj", "secret").Result;
            Assert.False(down.success);
            Assert.False(string.IsNullOrWhiteSpace(down.message));

            using (RequestsServer server = new RequestsServer(port, new[] { "dj:secret:Demo Host" }))
            {
                // The server is up but does not know the token, which the client turns into the
                // session-expired message.
                OnlineRequestsResponse expired = new OnlineApiClient(server.BaseUrl).GetRequestsAsync("no-such-token").Result;
                Assert.False(expired.success);
                Assert.Equal("Your session has expired. Please log in again.", expired.message);
            }
        }

        private static bool QrShown(Form1 form)
        {
            // The video window form and its overlay are private, so they are reached by
            // reflection; Visible is read through Invoke on the window's own thread.
            Form window = (Form)Field(Field(form, "mVideoWindow"), "window");
            Control overlay = (Control)Field(window, "requestQrOverlay");
            return (bool)window.Invoke(new Func<bool>(() => overlay.Visible));
        }
    }
}
