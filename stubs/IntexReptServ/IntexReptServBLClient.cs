// Stand-in for the report service's client (the server can't be had here):
// it runs the command text that it is handed on a SQLite database and returns the rows.
using System.Data;
using Mono.Data.Sqlite;

namespace IntexReptServ
{
    public class IntexReptServBLClient
    {
        private string connectionString;

        public IntexReptServBLClient(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet GetDataSet(string commandText)
        {
            DataSet setReturn = new DataSet();
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(commandText, connection))
            {
                adapter.Fill(setReturn);
            }
            return setReturn;
        }
    }
}
