using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// Shows this computer's activation code, read-only so it can be copied, and takes the licence
    /// key from the host dashboard. The caller validates the key.
    /// </summary>
    internal sealed class LicenseActivationForm : FieldDialogForm
    {
        private readonly TextBox txtLicenseKey;

        public LicenseActivationForm(string activationCode, string currentLicenseKey, bool activated)
            : base(activated ? "View / Update License" : "Activate License", new Size(520, 220))
        {
            AddRow("Activation code", new TextBox { ReadOnly = true, Text = activationCode }, 32F);
            txtLicenseKey = AddRow("License key", new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Text = currentLicenseKey }, 0F);
            AcceptButton = AddButton("OK", DialogResult.OK);
            CancelButton = AddButton("Cancel", DialogResult.Cancel);
        }

        public string LicenseKey
        {
            get { return txtLicenseKey.Text; }
        }
    }
}
