/*
 * Writes diagnostic messages to per-module text files in a Logs folder under the application root,
 * with all writes serialized through one static lock.
 */
using System;
using System.IO;
using System.Web;

namespace FT
{
    public class LogWriter
    {
        /// <summary>
        /// Shared by every caller in the app domain, so appends to different module files also wait
        /// on each other.
        /// </summary>
        private static readonly object oLock = new object();

        // Appends a timestamped line to Logs/<module>.log under the site, one request at a time.
        public static void WriteLog(string szPage, string szMethod, string szMessage, string szModule)
        {
            string strFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "Logs");
            // Runs before the lock; CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(strFolder);
            lock (oLock)
            {
                File.AppendAllText(Path.Combine(strFolder, szModule + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + szPage + " " + szMethod + ": " + szMessage + Environment.NewLine);
            }
        }
    }
}
