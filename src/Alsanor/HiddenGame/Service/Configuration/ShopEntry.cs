/*
 * Holds one shop offer; IsValid requires id and product to be set together or absent together, and
 * a non-empty id marks the entry as a purchase.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
	public class ShopEntry
	{
		public string id;
		public Model.Player.Progress.PlayerItem playerItem;
		public int amount;
		public int gifted;
		public int price;
		public bool mostPopular;
		public bool bestDeal;
		public InAppPurchase.Product product;
		public bool isAvailable = true;

		public bool IsValid {get { return string.IsNullOrEmpty (id) == object.Equals (product, null);}}

		public bool IsPurchase { get { return !string.IsNullOrEmpty (id); } }
	}
}
