/*
 * Checks that a singer's song list exports to both a spreadsheet and a PDF. The test seeds one
 * singer linked to three library songs and selects that singer in the main window. It answers each
 * export's save dialog and closing message through a DialogScript, then reads both files back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniExcelLibs;
using Xunit;

namespace DorraBex.Tests
{
    public class ExportTests : UiTest
    {
        [Fact]
        public void ASingersSongsExportToExcelAndPdf()
        {
            EnsureDatabase();
            Scalar("INSERT INTO singers(id, name, hidden) VALUES(1, 'Iris', 0)");
            // Songs are linked in the order Cello, Aria, Ballad, so the alphabetical order
            // asserted later comes from the export and not from insertion.
            foreach (string song in new[] { "Cello", "Aria", "Ballad" })
            {
                AddLibrarySong("SC-" + song, "By " + song, song, Path.Combine(Files, song + ".mp4"));
                Scalar("INSERT INTO singer_songs(singer_id, karaoke_id) SELECT 1, id FROM karaoke WHERE song = @p0", song);
            }

            string xlsx = Path.Combine(Files, "iris.xlsx");
            string pdf = Path.Combine(Files, "iris.pdf");
            WithMainWindow(form =>
            {
                form.dgvSingers.CurrentCell = form.dgvSingers.Rows[1].Cells[1];
                Drive(new DialogScript().File(xlsx).Message(), () => form.mExportSingersExcelMenuItem.PerformClick());
                Drive(new DialogScript().File(pdf).Message(), () => form.mExportSingersPdfMenuItem.PerformClick());
            });

            // Reads the sheet named after the singer, with its first row as headers, so each row
            // is keyed by column title such as Song or Disc ID.
            List<IDictionary<string, object>> rows = MiniExcel.Query(xlsx, true, "Iris").Cast<IDictionary<string, object>>().ToList();
            Assert.Equal(new[] { "Aria", "Ballad", "Cello" }, rows.Select(r => Convert.ToString(r["Song"])));
            Assert.Equal(new[] { "By Aria", "SC-Aria" }, new[] { Convert.ToString(rows[0]["Artist"]), Convert.ToString(rows[0]["Disc ID"]) });

            // pdftotext, from Debian's poppler-utils, reads the text back out of the PDF.
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + pdf + "\" -");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            string pdfText;
            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(start))
            {
                // Output is read to its end before WaitForExit, so a full pipe cannot block the
                // child while the test waits for it.
                pdfText = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }

            Assert.All(new[] { "Iris", "Aria", "Ballad", "Cello" }, text => Assert.Contains(text, pdfText));
        }
    }
}
