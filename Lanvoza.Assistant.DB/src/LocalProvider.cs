/*
 * Reads and writes shop records in the Shop table and checks manager logins in the Managers table
 * of the system database that ConnectionHelper.GetSystemConnection opens. Each method takes a
 * fresh connection and closes it before returning, and PopulateShop is the one mapping from a Shop
 * row to ShopInfo used by both readers. Queries use @-named placeholders, but OLE DB binds
 * parameters by position, so every Parameters.Add must follow the order in which its placeholder
 * appears in the SQL.
 */
using System.Collections.Generic;
using System.Data;
using System;
using Lanvoza.Assistant.Common;
using System.Data.OleDb;
using System.Data.Common;

namespace Lanvoza.Assistant.DB
{
    public sealed class LocalProvider
    {
        /// <summary>
        /// Only static members; the private constructor prevents instances.
        /// </summary>
        private LocalProvider()
        {
        }

        /// <summary>
        /// Returns the first Shop row whose ShopName equals shopname, or null when none matches;
        /// further rows with the same name are ignored.
        /// </summary>
        public static ShopInfo GetShopInfo(string shopname)
        {
            OleDbConnection conn = ConnectionHelper.GetSystemConnection();
            OleDbCommand oledbCommand = new OleDbCommand();
            ShopInfo shop = null;

            oledbCommand.CommandType = CommandType.Text;
            oledbCommand.CommandText = "SELECT * FROM Shop WHERE ShopName = @ShopName";

            oledbCommand.Parameters.Add("@ShopName", OleDbType.VarWChar, 255).Value = shopname;

            oledbCommand.Connection = conn;

            conn.Open();

            // CloseConnection makes disposing the reader close the connection, so this path needs
            // no explicit Close.
            using( OleDbDataReader reader = oledbCommand.ExecuteReader( CommandBehavior.CloseConnection ) ) {
                if( reader.Read( ) ) {
                    shop = PopulateShop( reader );
                }
            }

            return shop;
        }

        /// <summary>
        /// Inserts a new Shop row and returns true only when exactly one row was added; database
        /// errors reach the caller after the finally block closes the connection. ShopId is not
        /// part of the insert.
        /// </summary>
        public static bool CreateShop(ShopInfo shop)
        {
            System.Data.OleDb.OleDbConnection conn = ConnectionHelper.GetSystemConnection();
            System.Data.OleDb.OleDbCommand oledbCommand = new System.Data.OleDb.OleDbCommand();
            oledbCommand.CommandType = CommandType.Text;
            oledbCommand.CommandText = "INSERT INTO Shop(ShopName, ServiceUrl, AdminName, [Password], [Key], [IV], UseProxy, ProxyAddress, ProxyPort, ProxyNeedLogin, ProxyUsername, ProxyPassword, ShopVersion, DomainName, Enabled) VALUES (@ShopName, @ServiceUrl, @AdminName, @Password, @Key, @IV, @UseProxy, @ProxyAddress, @ProxyPort, @ProxyNeedLogin, @ProxyUsername, @ProxyPassword, @ShopVersion, @DomainName, @Enabled)";
            oledbCommand.Parameters.Add("@ShopName", OleDbType.VarWChar, 255).Value = shop.ShopName;
            oledbCommand.Parameters.Add("@ServiceUrl", OleDbType.VarWChar, 255).Value = shop.ServiceUrl;
            oledbCommand.Parameters.Add("@AdminName", OleDbType.VarWChar, 50).Value = shop.AdminName;
            oledbCommand.Parameters.Add("@Password", OleDbType.VarWChar, 255).Value = shop.Password;
            oledbCommand.Parameters.Add("@Key", OleDbType.VarWChar, 255).Value = shop.Key;
            oledbCommand.Parameters.Add("@IV", OleDbType.VarWChar, 255).Value = shop.IV;
            oledbCommand.Parameters.Add("@UseProxy", OleDbType.Boolean).Value = shop.UseProxy;

            // The four proxy parameters are added with DBNull first and only overwritten by name
            // below, so their position in the collection stays fixed whether or not a proxy is
            // used; adding them inside the if would shift every later parameter.
            oledbCommand.Parameters.Add("@ProxyAddress", OleDbType.VarWChar, 255).Value = DBNull.Value;
            oledbCommand.Parameters.Add("@ProxyPort", OleDbType.BigInt).Value = DBNull.Value;
            oledbCommand.Parameters.Add("@ProxyNeedLogin", OleDbType.Boolean).Value = shop.ProxyNeedLogin;
            oledbCommand.Parameters.Add("@ProxyUsername", OleDbType.VarWChar, 255).Value = DBNull.Value;
            oledbCommand.Parameters.Add("@ProxyPassword", OleDbType.VarWChar, 255).Value = DBNull.Value;

            // Example: UseProxy false stores NULL for address, port, user name and password;
            // UseProxy true with ProxyNeedLogin false stores the address and port only.
            if (shop.UseProxy)
            {
                oledbCommand.Parameters["@ProxyAddress"].Value = shop.ProxyAddress;
                oledbCommand.Parameters["@ProxyPort"].Value = shop.ProxyPort;

                if (shop.ProxyNeedLogin)
                {
                    oledbCommand.Parameters["@ProxyUsername"].Value = shop.ProxyUsername;
                    oledbCommand.Parameters["@ProxyPassword"].Value = shop.ProxyPassword;
                }
            }

            oledbCommand.Parameters.Add("@ShopVersion", OleDbType.VarWChar, 255).Value = shop.ShopVersion;
            oledbCommand.Parameters.Add("@DomainName", OleDbType.VarWChar, 255).Value = shop.DomainName;
            oledbCommand.Parameters.Add("@Enabled", OleDbType.Boolean).Value = shop.Enabled;

            oledbCommand.Connection = conn;

            bool result;
            try
            {
                conn.Open();


                result = oledbCommand.ExecuteNonQuery() == 1;


                oledbCommand.Parameters.Clear();
            }
            finally
            {
                conn.Close();
            }

            return result;
        }

        /// <summary>
        /// Rewrites every column of the row whose ShopID equals shop.ShopId, with the same proxy
        /// rules as CreateShop. Returns true whenever the statement runs, even if no row matched,
        /// and false on any exception, which is swallowed.
        /// </summary>
        public static bool UpdateShop(ShopInfo shop)
        {
            System.Data.OleDb.OleDbConnection conn = ConnectionHelper.GetSystemConnection();
            System.Data.OleDb.OleDbCommand oledbCommand = new System.Data.OleDb.OleDbCommand();
            oledbCommand.CommandType = CommandType.Text;
            oledbCommand.CommandText = "UPDATE Shop SET ShopName = @ShopName, ServiceUrl = @ServiceUrl, AdminName = @AdminName, [Password] = @Password, [Key] = @Key, [IV] = @IV, UseProxy = @UseProxy, ProxyAddress = @ProxyAddress, ProxyPort = @ProxyPort, ProxyNeedLogin = @ProxyNeedLogin, ProxyUsername = @ProxyUsername, ProxyPassword = @ProxyPassword, ShopVersion = @ShopVersion, DomainName = @DomainName, Enabled = @Enabled  WHERE  ShopID = @ShopID";
            oledbCommand.Parameters.Add("@ShopName", OleDbType.VarWChar, 255).Value = shop.ShopName;
            oledbCommand.Parameters.Add("@ServiceUrl", OleDbType.VarWChar, 255).Value = shop.ServiceUrl;
            oledbCommand.Parameters.Add("@AdminName", OleDbType.VarWChar, 50).Value = shop.AdminName;
            oledbCommand.Parameters.Add("@Password", OleDbType.VarWChar, 255).Value = shop.Password;
            oledbCommand.Parameters.Add("@Key", OleDbType.VarWChar, 255).Value = shop.Key;
            oledbCommand.Parameters.Add("@IV", OleDbType.VarWChar, 255).Value = shop.IV;
            oledbCommand.Parameters.Add("@UseProxy", OleDbType.Boolean).Value = shop.UseProxy;

            oledbCommand.Parameters.Add("@ProxyAddress", OleDbType.VarWChar, 255).Value = DBNull.Value;
            oledbCommand.Parameters.Add("@ProxyPort", OleDbType.BigInt).Value = DBNull.Value;
            oledbCommand.Parameters.Add("@ProxyNeedLogin", OleDbType.Boolean).Value = shop.ProxyNeedLogin;
            oledbCommand.Parameters.Add("@ProxyUsername", OleDbType.VarWChar, 255).Value = DBNull.Value;
            oledbCommand.Parameters.Add("@ProxyPassword", OleDbType.VarWChar, 255).Value = DBNull.Value;

            if (shop.UseProxy)
            {
                oledbCommand.Parameters["@ProxyAddress"].Value = shop.ProxyAddress;
                oledbCommand.Parameters["@ProxyPort"].Value = shop.ProxyPort;

                if (shop.ProxyNeedLogin)
                {
                    oledbCommand.Parameters["@ProxyUsername"].Value = shop.ProxyUsername;
                    oledbCommand.Parameters["@ProxyPassword"].Value = shop.ProxyPassword;
                }
            }

            oledbCommand.Parameters.Add("@ShopVersion", OleDbType.VarWChar, 255).Value = shop.ShopVersion;
            oledbCommand.Parameters.Add("@DomainName", OleDbType.VarWChar, 255).Value = shop.DomainName;
            oledbCommand.Parameters.Add("@Enabled", OleDbType.Boolean).Value = shop.Enabled;
            // ShopID is added last because its placeholder comes last, in the WHERE clause.
            oledbCommand.Parameters.Add("@ShopID", OleDbType.BigInt).Value = shop.ShopId;
            try
            {
                oledbCommand.Connection = conn;


                conn.Open();


                oledbCommand.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Deletes by name and returns true only when exactly one row went; no match gives false,
        /// and so do two rows sharing the name, although both are then deleted.
        /// </summary>
        public static bool DeleteShop(string shopName)
        {
            System.Data.OleDb.OleDbConnection conn = ConnectionHelper.GetSystemConnection();
            System.Data.OleDb.OleDbCommand oledbCommand = new System.Data.OleDb.OleDbCommand();
            oledbCommand.CommandType = CommandType.Text;
            oledbCommand.CommandText = "DELETE FROM Shop WHERE  ShopName = @ShopName";
            oledbCommand.Parameters.Add("@ShopName", OleDbType.VarWChar, 255).Value = shopName;
            oledbCommand.Connection = conn;

            try
            {
                conn.Open();


                return oledbCommand.ExecuteNonQuery() == 1;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Returns every shop keyed by ShopName, compared with the dictionary's default
        /// case-sensitive comparer.
        /// </summary>
        public static Dictionary<string, ShopInfo> GetAllShop()
        {
            System.Data.OleDb.OleDbConnection conn = ConnectionHelper.GetSystemConnection();
            System.Data.OleDb.OleDbCommand oledbCommand = new System.Data.OleDb.OleDbCommand();
            Dictionary<string, ShopInfo> shops = new Dictionary<string, ShopInfo>();

            oledbCommand.CommandType = CommandType.Text;
            oledbCommand.CommandText = "SELECT * FROM Shop";
            oledbCommand.Connection = conn;

            conn.Open();

            using( OleDbDataReader reader = oledbCommand.ExecuteReader( CommandBehavior.CloseConnection ) ) {
                while( reader.Read( ) ) {
                    // Dictionary.Add throws ArgumentException if two rows share a ShopName.
                    shops.Add( ( string )reader[ "ShopName" ] , PopulateShop( reader ) );
                }
            }

            conn.Close();

            return shops;
        }

        /// <summary>
        /// ShopID, AdminName, DomainName, Enabled, Password, Key, IV, ProxyNeedLogin, ServiceUrl,
        /// ShopName and UseProxy are cast without a DBNull check and must be non-null; the proxy
        /// address, port, user name, password and ShopVersion keep their defaults (null or 0) when
        /// NULL.
        /// </summary>
        private static ShopInfo PopulateShop(OleDbDataReader reader)
        {
            ShopInfo shop = new ShopInfo();

            shop.ShopId = (int)reader["ShopID"];
            shop.AdminName = (string)reader["AdminName"];
            shop.DomainName = (string)reader["DomainName"];
            shop.Enabled = (bool)reader["Enabled"];
            shop.Password = (string)reader["Password"];
            shop.Key = (string)reader["Key"];
            shop.IV = (string)reader["IV"];

            if (reader["ProxyAddress"] != DBNull.Value)
            {
                shop.ProxyAddress = (string)reader["ProxyAddress"];
            }
            shop.ProxyNeedLogin = (bool)reader["ProxyNeedLogin"];
            if (reader["ProxyPassword"] != DBNull.Value)
            {
                shop.ProxyPassword = (string)reader["ProxyPassword"];
            }
            if (reader["ProxyPort"] != DBNull.Value)
            {
                // Unboxed as int, so the column must come back as Int32.
                shop.ProxyPort = (int)reader["ProxyPort"];
            }
            if (reader["ProxyUsername"] != DBNull.Value)
            {
                shop.ProxyUsername = (string)reader["ProxyUsername"];
            }

            shop.ServiceUrl = (string)reader["ServiceUrl"];
            shop.ShopName = (string)reader["ShopName"];
            if (reader["ShopVersion"] != DBNull.Value)
            {
                shop.ShopVersion = (string)reader["ShopVersion"];

            }
            shop.UseProxy = (bool)reader["UseProxy"];


            return shop;
        }

        /// <summary>
        /// 验证用户密码
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        public static bool ValidateUser(string username, string password)
        {
            // Compares the stored Password column with the password text exactly as passed in; any
            // transformation of the password, such as hashing, has to be applied by the caller to
            // match what is stored.
            System.Data.OleDb.OleDbConnection conn = ConnectionHelper.GetSystemConnection();
            System.Data.OleDb.OleDbCommand oledbCommand = new System.Data.OleDb.OleDbCommand();
            oledbCommand.CommandType = CommandType.Text;
            oledbCommand.CommandText = "SELECT ManagerID FROM Managers WHERE Username = @Username AND Password = @Password";
            oledbCommand.Parameters.Add("@Username", OleDbType.VarWChar, 50).Value = username;
            oledbCommand.Parameters.Add("@Password", OleDbType.VarWChar, 255).Value = password;
            oledbCommand.Connection = conn;
            try
            {
                conn.Open();
                object managerId = oledbCommand.ExecuteScalar();
                // ExecuteScalar gives null when no row matches and DBNull when the first ManagerID
                // is NULL; either counts as a failed login, while a matching row with a ManagerID
                // counts as success.
                return managerId != null && managerId != DBNull.Value;
            }
            finally
            {
                conn.Close();
            }
        }

    }
}
