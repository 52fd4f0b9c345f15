// STAND-IN for System.Data.OleDb.OleDbDataReader and OleDbDataAdapter (Microsoft Jet 4.0 OLE DB
// provider), compiled into Lanvoza.Assistant.DB, over a Mono.Data.Sqlite reader. Mono.Data.Sqlite
// gives each column the CLR type of its declared type (INT -> Int32, BIT -> Boolean, DECIMAL ->
// Decimal, DATETIME -> DateTime, NVARCHAR/NTEXT -> String); an AutoNumber key (INTEGER PRIMARY KEY)
// and untyped integer results come as Int64, which this reader hands out as Int32 like Jet.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public override object this[int ordinal] { get { return this.GetValue(ordinal); } }

        public override object this[string name] { get { return this.GetValue(this.GetOrdinal(name)); } }

        public override int Depth { get { return this.inner.Depth; } }

        public override int FieldCount { get { return this.inner.FieldCount; } }

        public override bool HasRows { get { return this.inner.HasRows; } }

        public override bool IsClosed { get { return this.inner.IsClosed; } }

        public override int RecordsAffected { get { return this.inner.RecordsAffected; } }

        public override void Close()
        {
            this.inner.Close();
        }

        public override bool Read()
        {
            return this.inner.Read();
        }

        public override bool NextResult()
        {
            return this.inner.NextResult();
        }

        public override string GetName(int ordinal)
        {
            return this.inner.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return this.inner.GetOrdinal(name);
        }

        public override string GetDataTypeName(int ordinal)
        {
            return this.inner.GetDataTypeName(ordinal);
        }

        public override Type GetFieldType(int ordinal)
        {
            Type type = this.inner.GetFieldType(ordinal);
            return type == typeof(long) ? typeof(int) : type;
        }

        public override object GetValue(int ordinal)
        {
            return OleDbCommand.ToJet(this.inner.GetValue(ordinal));
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, this.FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = this.GetValue(i);
            }
            return count;
        }

        public override bool IsDBNull(int ordinal)
        {
            return this.inner.IsDBNull(ordinal);
        }

        /// <summary>
        /// These typed getters pass whatever GetValue returns through Convert, so a column of
        /// another type is converted here. The real OleDbDataReader performs no conversion and
        /// throws InvalidCastException when the column's type differs from the one asked for.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(this.GetValue(ordinal)); }

        public override byte GetByte(int ordinal) { return Convert.ToByte(this.GetValue(ordinal)); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return this.inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override char GetChar(int ordinal) { return Convert.ToChar(this.GetValue(ordinal)); }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return this.inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(this.GetValue(ordinal)); }

        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(this.GetValue(ordinal)); }

        public override double GetDouble(int ordinal) { return Convert.ToDouble(this.GetValue(ordinal)); }

        public override float GetFloat(int ordinal) { return Convert.ToSingle(this.GetValue(ordinal)); }

        public override Guid GetGuid(int ordinal) { return this.inner.GetGuid(ordinal); }

        public override short GetInt16(int ordinal) { return Convert.ToInt16(this.GetValue(ordinal)); }

        public override int GetInt32(int ordinal) { return Convert.ToInt32(this.GetValue(ordinal)); }

        public override long GetInt64(int ordinal) { return Convert.ToInt64(this.GetValue(ordinal)); }

        public override string GetString(int ordinal) { return Convert.ToString(this.GetValue(ordinal)); }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this, false);
        }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.SelectCommand = selectCommand;
        }

        public new OleDbCommand SelectCommand
        {
            get { return (OleDbCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}
