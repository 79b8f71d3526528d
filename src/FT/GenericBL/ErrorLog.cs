/*
 * Hands page, method and message to LogWriter.WriteLog, always with the fixed last argument
 * "ErrorLog".
 */
namespace FT.GenericBL
{
    public class ErrorLog
    {
        public static void WriteLog(string szPage, string szMethod, string szMessage)
        {
            LogWriter.WriteLog(szPage, szMethod, szMessage, "ErrorLog");
        }
    }
}
