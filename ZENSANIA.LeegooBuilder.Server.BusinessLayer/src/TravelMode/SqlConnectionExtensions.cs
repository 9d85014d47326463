using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    /// <summary>
    /// Runs a query on an already opened connection.
    /// </summary>
    public static class SqlConnectionExtensions
    {
        public static object ExecuteScalar(this SqlConnection connection, string commandText)
        {
            using (var command = new SqlCommand(commandText, connection))
            {
                return command.ExecuteScalar();
            }
        }
    }
}
