// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data, which no registry here serves:
// only the members the page calls, handing on to MySqlConnector (MariaDB stands in for SQL Server).
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly string strConnection;

        public Database(string connectionString)
        {
            strConnection = connectionString;
        }

        // Calls the stored procedure with the values, in order, as parameters; returns the affected rows.
        public int ExecuteNonQuery(string storedProcedureName, params object[] parameterValues)
        {
            using (MySqlConnection conn = new MySqlConnection(strConnection))
            using (MySqlCommand cmd = conn.CreateCommand())
            {
                string[] names = new string[parameterValues.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = "@p" + i;
                    cmd.Parameters.AddWithValue(names[i], parameterValues[i]);
                }
                cmd.CommandText = "CALL " + storedProcedureName + "(" + string.Join(", ", names) + ")";
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }

    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string connectionString, bool bConnectionString)
        {
            return new Database(connectionString);
        }
    }
}
