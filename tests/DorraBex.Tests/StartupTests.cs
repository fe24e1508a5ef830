/*
 * Checks a first start and the help window. The first test expects a new database file at schema
 * version 14, an "All Songs" first singer row, an Unregistered licence label and no playback. The
 * second reads the help window's read-only text box and closes it with the accept button.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorraBex.Tests
{
    public class StartupTests : UiTest
    {
        [Fact]
        public void FirstStartMakesTheDatabaseAndShowsAnUnregisteredMainWindow()
        {
            WithMainWindow(form =>
            {
                Assert.True(File.Exists(DatabasePath));
                Assert.Equal(14L, Convert.ToInt64(Scalar("PRAGMA user_version")));
                Assert.Equal("All Songs", form.dgvSingers.Rows[0].Cells[1].Value);
                Assert.Equal("Unregistered", form.mLicenseStatusLabel.Text);
                Assert.True(((VideoWindow)Field(form, "mVideoWindow")).IsPlaying == false);
            }, true);
        }

        [Fact]
        public void HelpDocumentationOpensAndCloses()
        {
            WithMainWindow(form =>
            {
                string help = null;
                Drive(new DialogScript().On<DocumentationForm>(documentation =>
                {
                    // The help text is found as the form's read-only text box.
                    help = FindControl<TextBox>(documentation, box => box.ReadOnly).Text;
                    documentation.AcceptButton.PerformClick();
                }), () => form.mHelpDocumentationMenuItem.PerformClick());
                Assert.Contains("BACKUP AND RESTORE", help);
            });
        }
    }
}
