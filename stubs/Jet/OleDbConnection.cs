// STAND-IN for System.Data.OleDb.OleDbConnection and OleDbTransaction (Microsoft Jet 4.0 OLE DB
// provider over Access .mdb files), compiled into Lanvoza.Assistant.DB. It works over
// Mono.Data.Sqlite: the .mdb files this program opens are SQLite files made by the build. The
// connection string's "Data Source=" names the file (backslashes read as '/'); the other Jet keys
// (Provider, Persist Security Info, ...) are ignored. As with Jet, a file that is not there is not
// created: opening it fails.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private string connectionString;

        internal SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return this.connectionString; }
            // Unlike System.Data.OleDb.OleDbConnection, which throws InvalidOperationException
            // when the connection string is changed on an open connection and ArgumentException
            // when it names no Provider, this setter checks neither. It reads only Data Source and
            // replaces Inner with a new, closed SqliteConnection.
            set
            {
                this.connectionString = value;
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                builder.DataSource = GetDataSource(value);
                builder.FailIfMissing = true;
                this.Inner = new SqliteConnection(builder.ConnectionString);
            }
        }

        private static string GetDataSource(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int index = part.IndexOf('=');
                if (index > 0 && string.Compare(part.Substring(0, index).Trim(), "Data Source", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return part.Substring(index + 1).Trim().Replace('\\', '/');
                }
            }
            throw new ArgumentException("连接字符串中没有 Data Source");
        }

        public override string Database { get { return string.Empty; } }

        public override string DataSource { get { return this.Inner.DataSource; } }

        public override string ServerVersion { get { return this.Inner.ServerVersion; } }

        public override ConnectionState State { get { return this.Inner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public override void Open()
        {
            this.Inner.Open();
        }

        public override void Close()
        {
            this.Inner.Close();
        }

        public new OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(this, this.Inner.BeginTransaction());
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new OleDbTransaction(this, this.Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbTransaction : DbTransaction
    {
        private readonly OleDbConnection connection;

        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            this.Inner = inner;
        }

        public new OleDbConnection Connection { get { return this.connection; } }

        protected override DbConnection DbConnection { get { return this.connection; } }

        public override IsolationLevel IsolationLevel { get { return this.Inner.IsolationLevel; } }

        public override void Commit()
        {
            this.Inner.Commit();
        }

        public override void Rollback()
        {
            this.Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
