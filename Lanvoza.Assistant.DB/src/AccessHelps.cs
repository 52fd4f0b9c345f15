/*
 * Runs Access (Jet) commands over OleDb, and each call opens its own connection from a connection
 * string. The three public methods hand a new command, a new connection and the caller's
 * parameters to PrepareCommand, which opens the connection and attaches everything. They then
 * execute the command and detach the parameters. ExecuteNonQuery and ExecuteScalar close the
 * connection before returning, while ExecuteReader leaves it open for the returned reader to
 * close.
 */
using System.Data;
using System.Data.OleDb;
namespace Lanvoza.Assistant.DB {
    public class AccessHelps {
        /// <summary>
        /// 执行 SQL 语句，并返回受影响的行数。
        /// </summary>
        /// <param name="connString">一个有效的 Access 数据库连接字符串。</param>
        /// <param name="cmdType">命令类型 (存储过程, 文本 等等)。</param>
        /// <param name="cmdText">存储过程名称或 SQL 语句。</param>
        /// <param name="cmdParms">执行命令所需的 OleDbParameter 参数数组。</param>
        /// <returns>返回受影响的行数。</returns>
        public static int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms) {
            using( OleDbConnection conn = new OleDbConnection( connString ) ) {
                try {
                    OleDbCommand cmd = new OleDbCommand();
                    PrepareCommand( cmd , conn , null , cmdType , cmdText , cmdParms );
                    int val = cmd.ExecuteNonQuery();
                    // Clearing detaches the caller's OleDbParameter objects, which can belong to
                    // only one parameter collection at a time, so the same array can be passed to
                    // a later call.
                    cmd.Parameters.Clear( );
                    return val;
                }
                catch( System.Data.Common.DbException ) {
                    // A database error yields 0, the same value as a statement that changed no
                    // rows, so the result alone does not tell the two apart.
                    return 0;
                }
                finally {
                    conn.Close( );
                }
            }
        }

        /// <summary>
        ///  执行数据库查询，并返回查询所返回的结果集中的第一行第一列。
        /// </summary>
        /// <param name="connString">一个有效的 Access 数据库连接字符串。</param>
        /// <param name="cmdType">命令类型 (存储过程, 文本 等等)。</param>
        /// <param name="cmdText">存储过程名称或 SQL 语句。</param>
        /// <param name="cmdParms">执行命令所需的 OleDbParameter 参数数组。</param>
        /// <returns>结果集中的第一行第一列。</returns>
        public static object ExecuteScalar(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms) {
            using( OleDbConnection conn = new OleDbConnection( connString ) ) {
                try {
                    OleDbCommand cmd = new OleDbCommand( connString );
                    PrepareCommand( cmd , conn , null , cmdType , cmdText , cmdParms );
                    // Returns null when the query yields no rows, and DBNull.Value when the first
                    // column of the first row is null.
                    object val = cmd.ExecuteScalar();
                    cmd.Parameters.Clear();
                    return val;
                }
                catch( System.Data.Common.DbException ) {
                    // Unlike ExecuteNonQuery, database errors reach the caller here, and the
                    // finally block still closes the connection.
                    throw;
                }
                finally {
                    conn.Close( );
                }
            }
        }

        /// <summary>
        ///  执行数据库查询，并返回与数据库连接关联的有 Reader。
        /// </summary>
        /// <param name="connString">一个有效的 Access 数据库连接字符串。</param>
        /// <param name="cmdType">命令类型 (存储过程, 文本 等等)。</param>
        /// <param name="cmdText">存储过程名称或 SQL 语句。</param>
        /// <param name="cmdParms">执行命令所需的 OleDbParameter 参数数组。</param>
        /// <returns>已启用 Connection 的 OleDbDataReader。</returns>
        public static OleDbDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms) {
            OleDbConnection conn = new OleDbConnection( connString );
            try {
                OleDbCommand cmd = new OleDbCommand();
                PrepareCommand( cmd , conn , null , cmdType , cmdText , cmdParms );
                // CommandBehavior.CloseConnection makes closing or disposing the reader also close
                // conn, so the caller owns the reader and must dispose it to release the database.
                OleDbDataReader reader= cmd.ExecuteReader( CommandBehavior.CloseConnection );
                cmd.Parameters.Clear();
                return reader;
            }
            catch( System.Data.Common.DbException ) {
                conn.Close();
                // On a database error the caller gets null rather than an exception.
                return null;
            }
        }

        private static void PrepareCommand(OleDbCommand cmd , OleDbConnection conn , OleDbTransaction trans , CommandType cmdType , string cmdText , OleDbParameter[] cmdParms ) {
            //打开Access数据库链接
            if( conn.State != ConnectionState.Open ) {
                conn.Open( );
            }
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            if( trans != null ) {
                cmd.Transaction = trans;
            }
            cmd.CommandType = cmdType;
            if( cmdParms != null ) {
                // Parameters are added in array order, and OleDb text commands bind them to ?
                // placeholders by position, not by name.
                foreach( OleDbParameter parameter in cmdParms ) {
                    cmd.Parameters.Add( parameter );
                }
            }
        }
    } 
}
