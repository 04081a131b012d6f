/*
 * Builds the database folder and log file paths under the process's current working directory. The
 * database path is cached on first call, but the log path is rebuilt each time, so a later change
 * of working directory moves only the log path.
 */
using System.IO;

namespace SELSALIO.SuperSignQueuing.Common
{
    public static class Directories
    {
        static string dbPath = null;
        public static string GetDBPath()
        {
            if (dbPath == null)
            {
                dbPath = Directory.GetCurrentDirectory() + "\\DB";
            }
            return dbPath;
        }

        public static string GetLogPath()
        {
            return Directory.GetCurrentDirectory() + "\\Logs\\qmanager.log";
        }
    }
}
