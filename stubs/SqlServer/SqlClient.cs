// Stand-in for SQL Server's client: only the System.Data.SqlClient members that the add-in calls,
// each handed on to Npgsql and the machine's PostgreSQL (started by start.sh beside this file).
using System.Data.Common;
using Npgsql;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Unlike SqlClient's SqlConnection, this class is no DbConnection and has no Dispose, so it
    /// cannot stand in a using statement.
    /// </summary>
    public class SqlConnection
    {
        internal readonly NpgsqlConnection Inner;

        // Server / Data Source (the instance after '\' is dropped), DataBase / Initial Catalog,
        // User Id and Password; without a user (integrated security) the OS user logs in.
        public SqlConnection(string connectionString)
        {
            DbConnectionStringBuilder sql = new DbConnectionStringBuilder { ConnectionString = connectionString };
            NpgsqlConnectionStringBuilder pg = new NpgsqlConnectionStringBuilder();
            pg.Host = Value(sql, "Server", "Data Source").Split('\\')[0];
            pg.Database = Value(sql, "DataBase", "Initial Catalog");
            pg.Username = Value(sql, "User Id");
            if (pg.Username == "") pg.Username = Environment.UserName;
            pg.Password = Value(sql, "Password");
            Inner = new NpgsqlConnection(pg.ConnectionString);
        }

        private static string Value(DbConnectionStringBuilder builder, params string[] keys)
        {
            foreach (string key in keys)
                if (builder.TryGetValue(key, out object value)) return value.ToString().Trim();
            return "";
        }

        public ConnectionState State { get { return Inner.State; } }
        public void Open() { Inner.Open(); }
        public void Close() { Inner.Close(); }
    }

    public class SqlCommand
    {
        internal readonly NpgsqlCommand Inner;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            Inner = new NpgsqlCommand(cmdText, connection.Inner);
            Parameters = new SqlParameterCollection(Inner);
        }

        public SqlParameterCollection Parameters { get; }
        public SqlDataReader ExecuteReader() { return new SqlDataReader(Inner.ExecuteReader()); }
        public object ExecuteScalar() { return Inner.ExecuteScalar(); }
        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }
    }

    public class SqlParameterCollection
    {
        private readonly NpgsqlCommand command;
        internal SqlParameterCollection(NpgsqlCommand command) { this.command = command; }
        /// <summary>
        /// AddWithValue returns nothing here, while SqlClient's returns the SqlParameter it added.
        /// </summary>
        public void AddWithValue(string parameterName, object value) { command.Parameters.AddWithValue(parameterName, value); }
    }

    public class SqlDataReader
    {
        private readonly NpgsqlDataReader inner;
        internal SqlDataReader(NpgsqlDataReader inner) { this.inner = inner; }
        public bool HasRows { get { return inner.HasRows; } }
        public bool Read() { return inner.Read(); }
        public bool IsDBNull(int i) { return inner.IsDBNull(i); }
        public object this[string name] { get { return inner[name]; } }
        public void Close() { inner.Close(); }
    }

    public class SqlDataAdapter
    {
        internal readonly NpgsqlDataAdapter Inner;
        public SqlDataAdapter(SqlCommand selectCommand) { Inner = new NpgsqlDataAdapter(selectCommand.Inner); }
        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) { Inner = new NpgsqlDataAdapter(selectCommandText, selectConnection.Inner); }
        public int Fill(DataTable dataTable) { return Inner.Fill(dataTable); }
        public int Update(DataTable dataTable) { return Inner.Update(dataTable); }
    }

    // Builds the adapter's INSERT and UPDATE commands from its SELECT, as SQL Server's does.
    public class SqlCommandBuilder
    {
        public SqlCommandBuilder(SqlDataAdapter adapter) { new NpgsqlCommandBuilder(adapter.Inner); }
    }
}
