/*
 * Integer codes for auction kinds; NotSet sits apart at 99.
 */
namespace Lanvoza.Assistant.Common
{
	public enum AuctionType
	{
		Common = 0,
		GroupPurchase = 1,
		PackageSales = 2,
		PanicBuying = 3,
		NotSet = 99
	}
}
