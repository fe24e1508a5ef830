using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// The songs started, newest first, as RecordPlaybackHistory wrote them. Read-only.
    /// </summary>
    internal sealed class HistoryForm : FieldDialogForm
    {
        internal readonly DataGridView grid;

        public HistoryForm(string connectionString)
            : base("Play History", new Size(720, 460))
        {
            MaximizeBox = true;
            grid = AddGrid("Date", "Time", "Singer", "Artist", "Song");
            CancelButton = AddButton("Close", DialogResult.Cancel);

            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                connection.Open();
                // played_at is a sortable local time; id orders songs started in the same second.
                command.CommandText = "SELECT played_date, played_time, singer, artist, song FROM play_history ORDER BY played_at DESC, id DESC";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        grid.Rows.Add(reader["played_date"], reader["played_time"], reader["singer"], reader["artist"], reader["song"]);
                    }
                }
            }
        }
    }
}
