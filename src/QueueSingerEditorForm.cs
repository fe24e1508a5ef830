using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// Asks for a singer's name. The box offers the singers given and takes a new name as well.
    /// </summary>
    internal sealed class QueueSingerEditorForm : FieldDialogForm
    {
        private readonly ComboBox cboSinger;

        public QueueSingerEditorForm(string singerName, params string[] singerNames)
            : base("Singer", new Size(380, 100))
        {
            cboSinger = AddRow("Singer", new ComboBox(), 32F);
            cboSinger.Items.AddRange(singerNames);
            cboSinger.Text = singerName ?? string.Empty;
            AcceptButton = AddButton("OK", DialogResult.OK);
            CancelButton = AddButton("Cancel", DialogResult.Cancel);
        }

        public string SingerName
        {
            get { return cboSinger.Text.Trim(); }
        }
    }
}
