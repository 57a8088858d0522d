// Stand-in for OLE DB (System.Data.OleDb), which throws NotImplementedException under Mono and works on
// Windows only from NuGet: the members that Form1.cs calls. The connection and the query are handed on,
// unchanged, to MySqlConnector against the MariaDB server that the connection string's data source names.
using System.Linq;
using MySqlConnector;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly MySqlConnection Connection;

        public OleDbConnection(string connectionString)
        {
            // Keys must be spelled exactly "data source", "user id" and "password", a missing one
            // throws KeyNotFoundException, any other key such as Provider is dropped, and a
            // trailing ';' throws; System.Data.OleDb matches keywords without regard to case and
            // accepts a trailing ';'.
            var values = connectionString.Split(';').Select(part => part.Split('='))
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
            Connection = new MySqlConnection(new MySqlConnectionStringBuilder
            {
                Server = values["data source"],
                UserID = values["user id"],
                Password = values["password"]
            }.ConnectionString);
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }
    }

    public class OleDbCommand : IDisposable
    {
        private readonly MySqlCommand _command = new MySqlCommand();

        public string CommandText
        {
            get { return _command.CommandText; }
            set { _command.CommandText = value; }
        }

        public OleDbConnection Connection { get; set; }

        public OleDbParameterCollection Parameters => new OleDbParameterCollection(_command);

        public OleDbDataReader ExecuteReader()
        {
            _command.Connection = Connection.Connection;
            return new OleDbDataReader(_command.ExecuteReader());
        }

        public void Dispose()
        {
            _command.Dispose();
        }
    }

    public class OleDbParameterCollection
    {
        private readonly MySqlCommand _command;

        internal OleDbParameterCollection(MySqlCommand command)
        {
            _command = command;
        }

        public void AddWithValue(string parameterName, object value)
        {
            _command.Parameters.AddWithValue(parameterName, value);
        }
    }

    public class OleDbDataReader : IDisposable
    {
        private readonly MySqlDataReader _reader;

        internal OleDbDataReader(MySqlDataReader reader)
        {
            _reader = reader;
        }

        public bool HasRows => _reader.HasRows;

        public object this[int ordinal] => _reader[ordinal];

        public bool Read()
        {
            return _reader.Read();
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
