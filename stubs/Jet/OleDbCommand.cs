// STAND-IN for System.Data.OleDb.OleDbCommand, OleDbParameter, OleDbParameterCollection and
// OleDbType (Microsoft Jet 4.0 OLE DB provider), compiled into Lanvoza.Assistant.DB and run over
// Mono.Data.Sqlite. The SQL text goes to SQLite as it is (SQLite reads Jet's [bracketed] names and
// @Name parameters). Parameters bind by name. Values are bound as SQLite stores them: null as NULL,
// Decimal (Jet Currency) as a double, so that arithmetic in SQL is never integer arithmetic.
// Results hand integers out as Int32, as Jet has no 64-bit integer.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private OleDbConnection connection;
        private OleDbTransaction transaction;
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
            this.CommandType = CommandType.Text;
        }

        public OleDbCommand(string cmdText)
            : this()
        {
            this.CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
            : this(cmdText)
        {
            this.connection = connection;
        }

        public override string CommandText { get; set; }

        /// <summary>
        /// This starts at 0 and is never handed to SQLite, whereas OleDbCommand defaults to 30
        /// seconds.
        /// </summary>
        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection
        {
            get { return this.connection; }
            set { this.connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return this.connection; }
            set { this.connection = (OleDbConnection)value; }
        }

        public new OleDbParameterCollection Parameters { get { return this.parameters; } }

        protected override DbParameterCollection DbParameterCollection { get { return this.parameters; } }

        public new OleDbTransaction Transaction
        {
            get { return this.transaction; }
            set { this.transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return this.transaction; }
            set { this.transaction = (OleDbTransaction)value; }
        }

        private SqliteCommand CreateSqliteCommand()
        {
            // StoredProcedure and TableDirect throw here, though OleDbCommand accepts them.
            if (this.CommandType != CommandType.Text)
            {
                throw new NotSupportedException("只支持 CommandType.Text");
            }
            SqliteCommand command = new SqliteCommand(this.CommandText, this.connection.Inner);
            if (this.transaction != null)
            {
                command.Transaction = this.transaction.Inner;
            }
            foreach (OleDbParameter parameter in this.parameters)
            {
                // SQLite matches these by name, whereas System.Data.OleDb ignores parameter names
                // and binds by the order of adding, so parameters added out of the SQL's order
                // work here but not there.
                command.Parameters.Add(new SqliteParameter(parameter.ParameterName, ToSqlite(parameter.Value)));
            }
            return command;
        }

        private static object ToSqlite(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is decimal)
            {
                return (double)(decimal)value;
            }
            return value;
        }

        internal static object ToJet(object value)
        {
            if (value is long)
            {
                return (int)(long)value;
            }
            return value;
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = this.CreateSqliteCommand())
            {
                return command.ExecuteNonQuery();
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = this.CreateSqliteCommand())
            {
                return ToJet(command.ExecuteScalar());
            }
        }

        public new OleDbDataReader ExecuteReader()
        {
            return this.ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = this.CreateSqliteCommand();
            return new OleDbDataReader(command.ExecuteReader(behavior));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return this.ExecuteReader(behavior);
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        /// <summary>
        /// Prepare and Cancel do nothing here, unlike OleDbCommand, whose Prepare prepares the
        /// statement at the provider and whose Cancel tries to stop a running command.
        /// </summary>
        public override void Prepare()
        {
        }

        public override void Cancel()
        {
        }
    }

    public enum OleDbType
    {
        BigInt = 20,
        Boolean = 11,
        Integer = 3,
        VarWChar = 202
    }

    public sealed class OleDbParameter : DbParameter
    {
        private string parameterName;
        private string sourceColumn;

        public OleDbParameter()
        {
            this.Direction = ParameterDirection.Input;
            this.SourceVersion = DataRowVersion.Current;
        }

        public OleDbParameter(string name, OleDbType dataType)
            : this()
        {
            this.parameterName = name;
            // The declared type and size are only stored, and binding passes the raw value, where
            // OleDb converts the value to the declared OleDbType.
            this.OleDbType = dataType;
        }

        public OleDbParameter(string name, OleDbType dataType, int size)
            : this(name, dataType)
        {
            this.Size = size;
        }

        public OleDbParameter(string name, object value)
            : this()
        {
            this.parameterName = name;
            this.Value = value;
        }

        public OleDbType OleDbType { get; set; }

        public override DbType DbType { get; set; }

        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return this.parameterName ?? string.Empty; }
            set { this.parameterName = value; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return this.sourceColumn ?? string.Empty; }
            set { this.sourceColumn = value; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            this.DbType = DbType.Object;
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public OleDbParameter Add(OleDbParameter value)
        {
            this.items.Add(value);
            return value;
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            return this.Add(new OleDbParameter(parameterName, oleDbType));
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size)
        {
            return this.Add(new OleDbParameter(parameterName, oleDbType, size));
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return this.Add(new OleDbParameter(parameterName, value));
        }

        public new OleDbParameter this[string parameterName]
        {
            // A missing name gives IndexOf -1 and so an ArgumentOutOfRangeException from the list,
            // where OleDbParameterCollection throws IndexOutOfRangeException.
            get { return this.items[this.IndexOf(parameterName)]; }
            set { this.items[this.IndexOf(parameterName)] = value; }
        }

        public override int Add(object value)
        {
            // There is no check for null or for a parameter already held by a collection, both of
            // which OleDbParameterCollection rejects with an exception.
            this.items.Add((OleDbParameter)value);
            return this.items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                this.Add(value);
            }
        }

        public override void Clear()
        {
            this.items.Clear();
        }

        public override bool Contains(object value)
        {
            return this.items.Contains((OleDbParameter)value);
        }

        public override bool Contains(string value)
        {
            return this.IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)this.items).CopyTo(array, index);
        }

        public override int Count { get { return this.items.Count; } }

        public override IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return this.items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return this[parameterName];
        }

        public override int IndexOf(object value)
        {
            return this.items.IndexOf((OleDbParameter)value);
        }

        public override int IndexOf(string parameterName)
        {
            return this.items.FindIndex(p => string.Compare(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public override void Insert(int index, object value)
        {
            this.items.Insert(index, (OleDbParameter)value);
        }

        public override void Remove(object value)
        {
            this.items.Remove((OleDbParameter)value);
        }

        public override void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            this.items.RemoveAt(this.IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            this.items[index] = (OleDbParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            this.items[this.IndexOf(parameterName)] = (OleDbParameter)value;
        }

        public override object SyncRoot { get { return ((ICollection)this.items).SyncRoot; } }
    }
}
