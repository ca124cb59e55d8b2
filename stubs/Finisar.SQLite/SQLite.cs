// Stand-in for the Finisar.SQLite ADO.NET provider (not served by any registry): only the members
// that DataRetriever uses, each handing on to Debian's Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace Finisar.SQLite
{
    public class SQLiteConnection
    {
        private readonly SqliteConnection m_Connection;

        public SQLiteConnection(string connectionString)
        {
            m_Connection = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            m_Connection.Open();
        }

        public SQLiteCommand CreateCommand()
        {
            return new SQLiteCommand(m_Connection.CreateCommand());
        }
    }

    public class SQLiteCommand
    {
        internal readonly SqliteCommand m_Command;

        internal SQLiteCommand(SqliteCommand command)
        {
            m_Command = command;
        }
    }

    public class SQLiteDataAdapter
    {
        internal readonly SqliteDataAdapter m_Adapter = new SqliteDataAdapter();
    }
}
