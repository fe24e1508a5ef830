/*
 * Turns a local file path into the form used for playback. The path is first made absolute. UNC
 * paths and paths without a drive letter are returned as they are. Drive-letter paths are passed
 * to the Windows networking API in mpr.dll, which maps a network drive to its UNC name. If that
 * lookup fails, the absolute path is kept, and if normalizing throws, the caller's own string is
 * returned.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraBex
{
    internal static class NetworkPathResolver
    {
        private const int UniversalNameInfoLevel = 1;
        /// <summary>
        /// Win32 code that the first, zero-size call must return; it means bufferSize now holds the
        /// byte count needed.
        /// </summary>
        private const int ErrorMoreData = 234;

        [DllImport("mpr.dll", CharSet = CharSet.Auto)]
        private static extern int WNetGetUniversalName(
            string lpLocalPath,
            int dwInfoLevel,
            IntPtr lpBuffer,
            ref int lpBufferSize);

        /// <summary>
        /// Null or whitespace input comes back unchanged. Exceptions from GetFullPath, such as
        /// illegal characters, are caught and also return the input unchanged.
        /// </summary>
        public static string GetPlaybackPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return path;
            }

            try
            {
                string fullPath = System.IO.Path.GetFullPath(path);
                // A path like \\server\share\a.mp3 is already universal and skips the native
                // lookup.
                if (fullPath.StartsWith("\\\\", StringComparison.Ordinal) || !IsDriveLetterPath(fullPath))
                {
                    return fullPath;
                }

                string universalPath = TryGetUniversalName(fullPath);
                return string.IsNullOrEmpty(universalPath) ? fullPath : universalPath;
            }
            catch
            {
                return path;
            }
        }

        private static bool IsDriveLetterPath(string path)
        {
            // The colon must be followed by a separator, so a bare "D:" does not qualify.
            return path.Length > 2 && char.IsLetter(path[0]) && path[1] == ':' && (path[2] == '\\' || path[2] == '/');
        }

        /// <summary>
        /// Uses the two-call buffer pattern and returns null on any non-success, so the caller
        /// keeps the absolute path.
        /// </summary>
        private static string TryGetUniversalName(string path)
        {
            int bufferSize = 0;
            int result = WNetGetUniversalName(path, UniversalNameInfoLevel, IntPtr.Zero, ref bufferSize);
            if (result != ErrorMoreData || bufferSize <= 0)
            {
                return null;
            }

            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
            try
            {
                result = WNetGetUniversalName(path, UniversalNameInfoLevel, buffer, ref bufferSize);
                if (result != 0)
                {
                    return null;
                }

                // The struct's pointer refers to text inside this same buffer. Marshaling copies
                // it into a managed string, and this must happen before the buffer is freed in the
                // finally block.
                UniversalNameInfo info = (UniversalNameInfo)Marshal.PtrToStructure(
                    buffer,
                    typeof(UniversalNameInfo));
                return info.UniversalName;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// CharSet.Auto matches the DllImport, so the string pointer is read with the same
        /// character width the API wrote.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct UniversalNameInfo
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string UniversalName;
        }
    }
}
