// Stands in for the store plug-in's product info: a product id and its price as the store shows it.
namespace Reign {
	public class InAppPurchaseInfo {
		public string ID;
		public string FormattedPrice;
	}
}
