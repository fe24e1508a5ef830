using System;
using System.Data.SQLite;
using System.IO;

namespace DorraBex
{
    /// <summary>
    /// The karaoke database lives in a per-user writable folder, LocalApplicationData\DorraBex,
    /// with its backups in a Backups folder beside it.
    /// </summary>
    internal static class DatabaseLocation
    {
        private const string DatabaseFileName = "karaoke.db";

        public static string GetDatabasePath()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorraBex");
            return Path.Combine(folder, DatabaseFileName);
        }

        /// <summary>
        /// Creates the folder. A karaoke.db shipped beside the program is copied in only when the
        /// folder holds no database yet; startup then creates or upgrades the database.
        /// </summary>
        public static string EnsureDatabaseInWritableLocation()
        {
            string databasePath = GetDatabasePath();
            Directory.CreateDirectory(Path.GetDirectoryName(databasePath));

            string bundledPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DatabaseFileName);
            if (!File.Exists(databasePath) && File.Exists(bundledPath))
            {
                File.Copy(bundledPath, databasePath, false);
            }

            return databasePath;
        }

        public static string GetDatabaseConnectionString()
        {
            return "Data Source=" + GetDatabasePath() + ";Version=3;";
        }

        public static string GetBackupDirectory()
        {
            string backupDirectory = Path.Combine(Path.GetDirectoryName(GetDatabasePath()), "Backups");
            Directory.CreateDirectory(backupDirectory);
            return backupDirectory;
        }

        public static string GetDefaultBackupPath()
        {
            return GetTimestampedBackupPath("karaoke-backup-");
        }

        public static string GetPreRestoreBackupPath()
        {
            return GetTimestampedBackupPath("karaoke-pre-restore-");
        }

        private static string GetTimestampedBackupPath(string prefix)
        {
            return Path.Combine(GetBackupDirectory(), prefix + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".db");
        }

        /// <summary>
        /// VACUUM INTO writes one self-contained copy through SQLite, so pages still in the -wal
        /// file are included. It refuses an existing file, which the save dialog has already
        /// agreed to overwrite.
        /// </summary>
        public static void BackupDatabaseToFile(string backupPath)
        {
            if (File.Exists(backupPath))
            {
                File.Delete(backupPath);
            }

            using (SQLiteConnection connection = new SQLiteConnection(GetDatabaseConnectionString()))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = "VACUUM INTO @backupPath";
                command.Parameters.AddWithValue("@backupPath", backupPath);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The chosen file replaces the live one. Its -wal and -shm files come along when it has
        /// them; the live ones are removed otherwise, since they belong to the replaced database.
        /// </summary>
        public static void RestoreDatabaseFromFile(string backupPath)
        {
            string databasePath = GetDatabasePath();
            SQLiteConnection.ClearAllPools();
            File.Copy(backupPath, databasePath, true);
            foreach (string suffix in new[] { "-wal", "-shm" })
            {
                if (File.Exists(backupPath + suffix))
                {
                    File.Copy(backupPath + suffix, databasePath + suffix, true);
                }
                else if (File.Exists(databasePath + suffix))
                {
                    File.Delete(databasePath + suffix);
                }
            }
        }

        public static bool PathsEqual(string first, string second)
        {
            if (string.IsNullOrWhiteSpace(first) || string.IsNullOrWhiteSpace(second))
            {
                return false;
            }

            return string.Equals(Path.GetFullPath(first), Path.GetFullPath(second), StringComparison.OrdinalIgnoreCase);
        }
    }
}
