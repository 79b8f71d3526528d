using System;
using System.IO;
using System.Web;

namespace FT
{
    public class LogWriter
    {
        // Appends a timestamped line to Logs/<module>.log under the site.
        public static void WriteLog(string szPage, string szMethod, string szMessage, string szModule)
        {
            string strFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "Logs");
            Directory.CreateDirectory(strFolder);
            File.AppendAllText(Path.Combine(strFolder, szModule + ".log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + szPage + " " + szMethod + ": " + szMessage + Environment.NewLine);
        }
    }
}
