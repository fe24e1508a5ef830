/*
 * Dialog that collects a user name, filled in with the value passed in, and a masked password, and
 * returns both through read-only properties.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// Asks for the online account's user name, filled with the last one used, and password.
    /// </summary>
    internal sealed class OnlineLoginForm : FieldDialogForm
    {
        private readonly TextBox txtUserName;
        private readonly TextBox txtPassword;

        public OnlineLoginForm(string userName)
            : base("Online Login", new Size(380, 130))
        {
            txtUserName = AddRow("User name", new TextBox { Text = userName }, 32F);
            txtPassword = AddRow("Password", new TextBox { UseSystemPasswordChar = true }, 32F);
            AcceptButton = AddButton("OK", DialogResult.OK);
            CancelButton = AddButton("Cancel", DialogResult.Cancel);
        }

        public string UserName
        {
            // Only the name is trimmed. The password is returned exactly as typed.
            get { return txtUserName.Text.Trim(); }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }
    }
}
