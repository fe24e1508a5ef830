/*
 * Shows the program's help in a dialog. A fixed array of help lines is joined with newlines into
 * one read-only, vertically scrolling text box that fills the FieldDialogForm layout above a
 * single Close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// Help > Documentation: the program's help as read-only text.
    /// </summary>
    internal sealed class DocumentationForm : FieldDialogForm
    {
        /// <summary>
        /// Each entry becomes one line of the text. The empty strings become blank lines between
        /// sections, and each upper-case entry is a heading over the paragraph that follows it. A
        /// new section therefore needs a heading, its paragraph and a blank separator, in that
        /// order.
        /// </summary>
        private static readonly string[] HelpLines =
        {
            "IMPORT A FOLDER",
            "File > Import, choose a folder and press Import. CD+G songs (.cdg with an .mp3 of the same name beside it) and .mp4 videos are added. Names of the form \"Disc - Artist - Title\" or \"Artist - Title\" fill in the disc id, artist and title.",
            "",
            "THE LIBRARY AND SEARCH",
            "Type part of a file path in the search box and press Enter or Search; an empty search shows the whole library. Right-click a song to edit its details or add it to a singer's library. Double-click a song to add it to the queue.",
            "",
            "SINGERS",
            "The singer list filters the library to that singer's songs; All Songs shows everything. Right-click a singer to hide or show them, export their songs to Excel or PDF, or pick a random song for them (Kamikaze). Limited View leaves hidden singers out; Show All lists them.",
            "",
            "THE QUEUE AND AUTO PLAY",
            "Start plays the top song and takes it off the queue; while a song plays the button reads Skip. Up, Down and Remove change the order. Right-click a row to change its singer. Karaoke files dropped on the queue are added. With Auto Play on, the next song starts when one ends. The queue is kept when the program closes.",
            "",
            "PLAYBACK",
            "Play, Stop and Pause work on the current song; Stop fades the sound out. Drag the slider to move in the song. Key changes the pitch and Tempo the speed of CD+G songs.",
            "",
            "THE VIDEO WINDOW",
            "Songs show on the main video window, with a small preview beside it (Hide/Show Preview). Double-click the video window or press F11 for full screen; Esc leaves it.",
            "",
            "SETTINGS",
            "File > Settings holds Auto Play, the preview, the monitor for the video window, the fade-out time, the idle screen, the queue ticker and the request QR code.",
            "",
            "ONLINE REQUESTS",
            "Log in under Settings > Online, then Sync Song List sends your library to the request service. Guests request songs through the QR code on the video window; Online Requests lists them to add to the queue or remove.",
            "",
            "BACKUP AND RESTORE",
            "Settings > Database makes a backup copy of the database, or restores one. The current database is backed up before a restore.",
            "",
            "THE LICENCE",
            "Until a licence is activated the program runs unregistered. Settings > License shows this computer's activation code; enter the licence key from the host dashboard to activate."
        };

        public DocumentationForm()
            : base("Documentation", new Size(620, 480))
        {
            // Re-enables the maximize box that the FieldDialogForm constructor turns off, so this
            // dialog can be enlarged.
            MaximizeBox = true;
            // A null caption makes the box span both columns, and a height of 0 gives its row all
            // the remaining height. The text box therefore fills the dialog down to the button
            // row.
            TextBox text = AddRow(null, new TextBox(), 0F);
            text.Multiline = true;
            text.ReadOnly = true;
            text.ScrollBars = ScrollBars.Vertical;
            text.Text = string.Join(Environment.NewLine, HelpLines);
            // The one button serves as both Accept and Cancel button, so Enter and Esc both click
            // it and close the dialog with DialogResult.OK.
            AcceptButton = CancelButton = AddButton("Close", DialogResult.OK);
        }
    }
}
