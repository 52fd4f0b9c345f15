/*
 * Integer product kinds; values start at 4 after NotSet's 0.
 */
namespace Lanvoza.Assistant.Common
{
    public enum ProductType
    {
        NotSet = 0,
        Common = 4,
        RechargeableCard = 5,
        Download = 6,
        Subscribe = 7,
        OnlineService = 8
    }
}
