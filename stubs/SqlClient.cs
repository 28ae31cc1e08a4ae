// Stand-in for SQL Server, which can't be had here: the System.Data.SqlClient members that DAL
// calls, handing the same SQL and parameters on to SQLite through Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal readonly SqliteConnection Sqlite;

        public SqlConnection(string connectionString)
        {
            Sqlite = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    public class SqlCommand
    {
        readonly SqliteCommand sqlite = new SqliteCommand();

        public SqlCommand()
        {
            Parameters = new SqlParameterCollection(sqlite.Parameters);
        }

        public string CommandText
        {
            get { return sqlite.CommandText; }
            set { sqlite.CommandText = value; }
        }

        public CommandType CommandType
        {
            get { return sqlite.CommandType; }
            set { sqlite.CommandType = value; }
        }

        public SqlParameterCollection Parameters { get; private set; }

        public SqlConnection Connection { get; set; }

        public int ExecuteNonQuery()
        {
            return ToSqlite().ExecuteNonQuery();
        }

        // SQL Server reads the strings 'True' and 'False' as bit 1 and 0; SQLite needs them as Booleans.
        internal SqliteCommand ToSqlite()
        {
            // A command without a connection fails here with a NullReferenceException, whereas
            // System.Data.SqlClient throws an InvalidOperationException.
            sqlite.Connection = Connection.Sqlite;
            foreach (SqliteParameter parameter in sqlite.Parameters)
            {
                var text = parameter.Value as string;
                if (text == "True" || text == "False")
                {
                    parameter.DbType = DbType.Boolean;
                    parameter.Value = text == "True";
                }
            }
            return sqlite;
        }
    }

    public class SqlParameterCollection
    {
        readonly SqliteParameterCollection sqlite;

        internal SqlParameterCollection(SqliteParameterCollection sqlite)
        {
            this.sqlite = sqlite;
        }

        /// <summary>
        /// Returns a SqliteParameter, unlike System.Data.SqlClient, which returns a SqlParameter.
        /// </summary>
        public SqliteParameter AddWithValue(string parameterName, object value)
        {
            return sqlite.AddWithValue(parameterName, value);
        }
    }

    public class SqlDataAdapter
    {
        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            SelectCommand = new SqlCommand { CommandText = selectCommandText, Connection = selectConnection };
        }

        public SqlCommand SelectCommand { get; private set; }

        public int Fill(DataTable dataTable)
        {
            return new SqliteDataAdapter(SelectCommand.ToSqlite()).Fill(dataTable);
        }
    }
}
