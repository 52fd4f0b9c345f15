/*
 * Builds Jet 4.0 OleDb connections and connection strings for the system database, for per-shop
 * databases and for any given file. Each connection is returned unopened, so callers open and
 * dispose it.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
namespace Lanvoza.Assistant.DB
{
    public sealed class ConnectionHelper
    {
        /// <summary>
        /// The private constructor limits the class to its static members.
        /// </summary>
        private ConnectionHelper()
        {
        }

        public static OleDbConnection GetSystemConnection()
        {
            // Plain concatenation assumes ApplicationBase ends with a directory separator.
            string mdbPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "system/Assistant.mdb";
            OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbPath);
            return conn;
        }

        public static OleDbConnection GetShopConnection(string shopname)
        {
            // shopname becomes a folder name unchanged, so "A" gives <base>shop/A/Data.mdb.
            string mdbPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "shop/" + shopname + "/Data.mdb";
            OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbPath);
            return conn;
        }

        public static string GetShopConnectionString(string shopname)
        {
            string mdbPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + string.Format("shop/{0}/Data.mdb",shopname);
            // Uses the same path as GetShopConnection and adds Persist Security Info=False.
            return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=False;",mdbPath);
        }

        public static string GetFileConnectionString(string fileName)
        {
            return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=False;", fileName);
        }

        public static OleDbConnection GetCSVConnection(string filename)
        {
            // HDR=Yes treats the first row as column names, and IMEX=1 reads mixed-type columns as
            // text.
            return new OleDbConnection(string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties='Excel 8.0;HDR=Yes;IMEX=1'", filename));
        }
    }
}
