/*
 * Lets the user change a song's disc id, artist and title. Three captioned text boxes are
 * prefilled from the constructor's arguments, and the caller reads the values back through the
 * properties once the dialog returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// Edits a library song's disc id, artist and title.
    /// </summary>
    internal sealed class EditSongForm : FieldDialogForm
    {
        private readonly TextBox txtDiscId;
        private readonly TextBox txtArtist;
        private readonly TextBox txtSong;

        public EditSongForm(string discId, string artist, string song)
            : base("Edit Song", new Size(420, 160))
        {
            txtDiscId = AddRow("Disc ID", new TextBox { Text = discId }, 32F);
            txtArtist = AddRow("Artist", new TextBox { Text = artist }, 32F);
            txtSong = AddRow("Song", new TextBox { Text = song }, 32F);
            AcceptButton = AddButton("OK", DialogResult.OK);
            CancelButton = AddButton("Cancel", DialogResult.Cancel);
        }

        /// <summary>
        /// Each property trims its value when it is read, so spaces around what the user typed
        /// never reach the caller, and a cleared box gives an empty string.
        /// </summary>
        public string DiscId
        {
            get { return txtDiscId.Text.Trim(); }
        }

        public string Artist
        {
            get { return txtArtist.Text.Trim(); }
        }

        public string Song
        {
            get { return txtSong.Text.Trim(); }
        }
    }
}
