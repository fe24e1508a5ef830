/*
 * Checks that license activation from the settings dialog shows this computer's activation code
 * and turns down both an empty key and an invented one. The program must be left unregistered with
 * nothing stored. One DialogScript drives the chain in order: settings, activation dialog, its
 * message, the same again, then closing settings. The two recorded messages are checked
 * afterwards.
 */
using System.Data.SQLite;
using System.Windows.Forms;
using Xunit;

namespace DorraBex.Tests
{
    public class LicenseTests : UiTest
    {
        [Fact]
        public void ActivationShowsThisComputersCodeAndRefusesBlankAndMadeUpKeys()
        {
            WithMainWindow(form =>
            {
                string shownCode = null;
                DialogScript script = Drive(new DialogScript()
                    .Click<SettingsForm>("btnActivateLicense")
                    .On<LicenseActivationForm>(dialog =>
                    {
                        shownCode = FindControl<TextBox>(dialog, box => box.ReadOnly).Text;
                        dialog.AcceptButton.PerformClick();
                    })
                    .Message()
                    .Click<SettingsForm>("btnActivateLicense")
                    .On<LicenseActivationForm>(dialog =>
                    {
                        // This key is not issued for this computer, so either the format check or
                        // the computer check may reject it, and the later assertion accepts both
                        // messages.
                        FindControl<TextBox>(dialog, box => !box.ReadOnly).Text = "KDJ-LIC2-eyJhIjoxfQ.c2lnbmF0dXJl";
                        dialog.AcceptButton.PerformClick();
                    })
                    .Message()
                    .On<SettingsForm>(settings => settings.Close()), () => form.mFileSettingsMenuItem.PerformClick());

                Assert.Equal(SoftwareLicense.GetActivationCode(), shownCode);
                Assert.Equal("Enter the license key from the host dashboard.", script.Messages[0]);
                Assert.Contains(script.Messages[1], new[] { "The license key format is not valid.", "The license key is not valid for this computer." });
                Assert.Equal("Unregistered", form.mLicenseStatusLabel.Text);
                Assert.Equal(0L, System.Convert.ToInt64(Scalar("SELECT COUNT(*) FROM software_license")));
            });
        }
    }
}
