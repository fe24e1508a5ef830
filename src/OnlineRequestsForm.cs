/*
 * Keeps a grid of online song requests in step with the service, using the client and token given
 * at construction. Every successful load clears and refills the grid and stores each
 * OnlineSongRequest in its row's Tag, so the buttons act on the request itself rather than on cell
 * text. Add and Remove share one path that reloads the list when the call works. A busy flag drops
 * a load that starts while another is still awaiting. Each await is followed by an IsDisposed
 * check, because the window may close while a call is out.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// The waiting online requests. They load when the window is shown, on Refresh and every 30
    /// seconds. Add to Queue hands the selected request to the program and then completes it on
    /// the service; Remove removes it there. A failed call shows the service's message below the
    /// list.
    /// </summary>
    internal sealed class OnlineRequestsForm : FieldDialogForm
    {
        private readonly OnlineApiClient client;
        private readonly string token;
        /// <summary>
        /// Called with the chosen request before the service is told it is complete. The form
        /// itself never touches the queue.
        /// </summary>
        private readonly Action<OnlineSongRequest> addToQueue;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and can update the grid directly.
        /// </summary>
        private readonly Timer refreshTimer = new Timer();
        internal readonly DataGridView grid;
        internal readonly Label lblStatus;
        internal readonly Button btnAddToQueue;
        internal readonly Button btnRemove;
        internal readonly Button btnRefresh;
        /// <summary>
        /// Only LoadRequestsAsync reads this flag, so it never blocks the Add or Remove buttons.
        /// </summary>
        private bool busy;

        public OnlineRequestsForm(OnlineApiClient client, string token, Action<OnlineSongRequest> addToQueue)
            : base("Online Requests", new Size(640, 400))
        {
            this.client = client;
            this.token = token;
            this.addToQueue = addToQueue;
            MaximizeBox = true;
            MinimizeBox = true;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;

            grid = AddGrid("Singer", "Artist", "Song", "Requested At");
            // Label row with no caption. It shows the count of waiting requests, or the service's
            // message after a failure.
            lblStatus = AddRow(null, new Label(), 26F);

            // Every button uses DialogResult.None so a click does not end the dialog. Close is
            // wired up explicitly instead.
            Button btnClose = AddButton("Close", DialogResult.None);
            btnRemove = AddButton("Remove", DialogResult.None);
            btnAddToQueue = AddButton("Add to Queue", DialogResult.None);
            btnRefresh = AddButton("Refresh", DialogResult.None);
            btnClose.Click += (s, e) => Close();
            btnRemove.Click += async (s, e) => await RemoveSelectedAsync();
            btnAddToQueue.Click += async (s, e) => await AddSelectedToQueueAsync();
            btnRefresh.Click += async (s, e) => await LoadRequestsAsync();
            CancelButton = btnClose;

            refreshTimer.Interval = 30000;
            refreshTimer.Tick += async (s, e) => await LoadRequestsAsync();
            // The timer starts here rather than in the constructor, so no tick arrives before the
            // window is visible. The first tick comes 30 seconds after it is shown.
            Shown += async (s, e) =>
            {
                refreshTimer.Start();
                await LoadRequestsAsync();
            };
            // Disposing the timer stops further ticks once the form is gone.
            FormClosed += (s, e) => refreshTimer.Dispose();
        }

        internal async Task LoadRequestsAsync()
        {
            // A tick or Refresh click that arrives while a load is still awaiting returns at once
            // instead of stacking a second call.
            if (busy)
            {
                return;
            }

            busy = true;
            try
            {
                OnlineRequestsResponse response = await client.GetRequestsAsync(token);
                // The window may have closed during the call, and the grid must not be touched
                // after that.
                if (IsDisposed)
                {
                    return;
                }

                // On failure the existing rows stay as they were, and only the label changes.
                if (!response.success)
                {
                    lblStatus.Text = response.message;
                    return;
                }

                grid.Rows.Clear();
                // A null list from the service counts as no requests: the grid is emptied.
                foreach (OnlineSongRequest request in response.requests ?? new System.Collections.Generic.List<OnlineSongRequest>())
                {
                    int rowIndex = grid.Rows.Add(request.singer_name, request.artist, request.song, request.requested_at);
                    // The Tag keeps the whole request, including the id that Add and Remove send
                    // to the service.
                    grid.Rows[rowIndex].Tag = request;
                }

                // Example: one row gives "1 waiting request"; three rows give "3 waiting
                // requests".
                lblStatus.Text = grid.Rows.Count == 1 ? "1 waiting request" : grid.Rows.Count + " waiting requests";
            }
            finally
            {
                // Cleared in finally so that an early return or a thrown call still lets the next
                // load run.
                busy = false;
            }
        }

        internal async Task AddSelectedToQueueAsync()
        {
            OnlineSongRequest request = GetSelectedRequest();
            if (request == null)
            {
                return;
            }

            // The request is handed over before the service call, so it stays queued in the
            // program even if completing it on the service fails.
            addToQueue(request);
            await RunRequestActionAsync(client.CompleteRequestAsync(token, request.id));
        }

        internal async Task RemoveSelectedAsync()
        {
            OnlineSongRequest request = GetSelectedRequest();
            if (request == null)
            {
                return;
            }

            await RunRequestActionAsync(client.RemoveRequestAsync(token, request.id));
        }

        /// <summary>
        /// The list is loaded again after a call that worked; after a failed one the message stays.
        /// </summary>
        private async Task RunRequestActionAsync(Task<OnlineApiResponse> action)
        {
            // The service call was already started by the caller; this only awaits its outcome.
            OnlineApiResponse response = await action;
            if (IsDisposed)
            {
                return;
            }

            if (!response.success)
            {
                lblStatus.Text = response.message;
                return;
            }

            await LoadRequestsAsync();
        }

        private OnlineSongRequest GetSelectedRequest()
        {
            // CurrentRow is the row holding the current cell. When there is none, the first
            // selected row is used instead.
            DataGridViewRow row = grid.CurrentRow ?? (grid.SelectedRows.Count > 0 ? grid.SelectedRows[0] : null);
            // A row whose Tag is not an OnlineSongRequest gives null, which callers treat as
            // nothing selected.
            return row == null ? null : row.Tag as OnlineSongRequest;
        }
    }
}
