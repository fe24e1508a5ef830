/*
 * Extracts a zip archive into a folder with SharpZipLib's FastZip, then searches that folder and
 * its subfolders for .cdg files, returning the first match's full path or an empty string when
 * none is found.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Runtime.CompilerServices;

namespace DorraBex
{
    public class Unzip
    {
        public static string UnzipMP3GFiles(string zipFilename, string outputPath)
        {
            string cdgFile = string.Empty;

            FastZip fastZip = new FastZip();
            fastZip.ExtractZip(zipFilename, outputPath, string.Empty);

            DirectoryInfo di = new DirectoryInfo(outputPath);
            FileInfo[] cdgs = di.GetFiles("*.cdg", SearchOption.AllDirectories);
            if (cdgs.Length > 0)
                cdgFile = cdgs[0].FullName;

            return cdgFile;
        }
    }
}
