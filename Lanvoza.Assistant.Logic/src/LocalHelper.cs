/*
 * Static facade over LocalProvider for shop records (lookup by name, create, update, delete, list
 * all) and for checking user logins. Each shop method passes its arguments through unchanged and
 * returns the provider's result.
 */
using System.Collections.Generic;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.DB;

namespace Lanvoza.Assistant.Logic
{
    public sealed class LocalHelper
    {
        private LocalHelper()
        { }

        public static ShopInfo GetShopInfo(string shopname)
        {
            return LocalProvider.GetShopInfo(shopname);
        }

        public static bool CreateShop(ShopInfo shop)
        {
            return LocalProvider.CreateShop(shop);
        }

        public static bool UpdateShop(ShopInfo shop)
        {
            return LocalProvider.UpdateShop(shop);
        }

        public static bool DeleteShop(string shopName)
        {
            return LocalProvider.DeleteShop(shopName);
        }

        public static Dictionary<string, ShopInfo> GetAllShop()
        {
            return LocalProvider.GetAllShop();
        }

        public static bool ValidateUser(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                return false;

            // Null or empty credentials fail before any lookup. The password is hashed with
            // Cryptographer.HashPassword first, so the provider only ever receives the hash.
            return LocalProvider.ValidateUser(username, Cryptographer.HashPassword(password));
        }
    }
}
