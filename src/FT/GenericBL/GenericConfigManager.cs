/*
 * Reads the ODIN_CONN_STRING app setting on each access; returns null when the key is absent.
 */
using System.Configuration;

namespace FT.GenericBL
{
    public class GenericConfigManager
    {
        public static string ODIN_CONN_STRING
        {
            get { return ConfigurationManager.AppSettings["ODIN_CONN_STRING"]; }
        }
    }
}
