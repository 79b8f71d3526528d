/*
 * Reads the WAVE_API_KEY app setting on each access; returns null when the key is absent.
 */
using System.Configuration;

namespace FT.TradingBL
{
    public class ConfigManager
    {
        public static string WAVE_API_KEY
        {
            get { return ConfigurationManager.AppSettings["WAVE_API_KEY"]; }
        }
    }
}
