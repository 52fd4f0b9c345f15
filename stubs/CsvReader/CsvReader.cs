/*
 * Stand-in for the LumenWorks CSV reader (LumenWorks.Framework.IO.Csv.CsvReader), which is not to
 * be had here. It keeps only what the importers call: the constructor over a TextReader with a
 * header flag and a delimiter, ReadNextRecord, the field indexer and Dispose. Fields may be quoted
 * with '"' (a quoted field may hold delimiters and line breaks, and "" stands for one quote); empty
 * lines are skipped; with headers the first record is consumed as the header and gives the field
 * count that every record must have.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private TextReader reader;
        private readonly bool hasHeaders;
        private readonly char delimiter;
        private int fieldCount = -1;
        private string[] fields;
        private long recordNumber;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            this.reader = reader;
            this.hasHeaders = hasHeaders;
            this.delimiter = delimiter;
        }

        public bool ReadNextRecord()
        {
            if (this.reader == null)
            {
                throw new ObjectDisposedException("CsvReader");
            }
            if (this.fieldCount < 0 && this.hasHeaders)
            {
                string[] headers = this.ParseRecord();
                if (headers == null)
                {
                    return false;
                }
                this.fieldCount = headers.Length;
            }
            string[] record = this.ParseRecord();
            if (record == null)
            {
                this.fields = null;
                return false;
            }
            if (this.fieldCount < 0)
            {
                this.fieldCount = record.Length;
            }
            if (record.Length != this.fieldCount)
            {
                throw new FormatException(string.Format("The CSV record {0} has {1} fields where {2} are expected.", this.recordNumber, record.Length, this.fieldCount));
            }
            this.fields = record;
            return true;
        }

        public string this[int field]
        {
            get
            {
                if (this.fields == null)
                {
                    throw new InvalidOperationException("No current record.");
                }
                if (field < 0 || field >= this.fieldCount)
                {
                    throw new ArgumentOutOfRangeException("field", field, "The field index is out of range.");
                }
                return this.fields[field];
            }
        }

        /// <summary>Reads one record; null at the end of the input. Empty lines are skipped.</summary>
        private string[] ParseRecord()
        {
            // Lines starting with '#' are not skipped as comments, and unquoted fields keep their
            // surrounding spaces, whereas LumenWorks with this constructor treats '#' as the
            // comment character and trims unquoted fields.
            int c = this.reader.Read();
            while (c == '\r' || c == '\n')
            {
                c = this.reader.Read();
            }
            if (c == -1)
            {
                return null;
            }
            this.recordNumber++;
            List<string> record = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            bool fieldStart = true;
            while (true)
            {
                if (quoted)
                {
                    if (c == -1)
                    {
                        throw new FormatException(string.Format("The CSV record {0} ends inside a quoted field.", this.recordNumber));
                    }
                    if (c == '"')
                    {
                        if (this.reader.Peek() == '"')
                        {
                            this.reader.Read();
                            field.Append('"');
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append((char)c);
                    }
                }
                else if (c == '"' && fieldStart)
                {
                    quoted = true;
                    fieldStart = false;
                }
                else if (c == this.delimiter)
                {
                    record.Add(field.ToString());
                    field.Length = 0;
                    fieldStart = true;
                }
                else if (c == '\r' || c == '\n' || c == -1)
                {
                    if (c == '\r' && this.reader.Peek() == '\n')
                    {
                        this.reader.Read();
                    }
                    record.Add(field.ToString());
                    return record.ToArray();
                }
                else
                {
                    field.Append((char)c);
                    fieldStart = false;
                }
                c = this.reader.Read();
            }
        }

        public void Dispose()
        {
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
        }
    }
}
