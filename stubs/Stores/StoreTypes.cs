// Stand-in for the store plugin's StoreProduct, ShopProductNames and IAPOperationStatus.
using UnityEngine.Purchasing;

namespace Stores
{
	public enum IAPOperationStatus { Success, Fail }

	// The catalogue's products, by the names the store knows them under.
	public enum ShopProductNames { GetMp50, GetMp200, GetMp500, GetSpecial1, GetSpecial2, GetSpecial3, GetRemovepub }

	public class StoreProduct
	{
		public string productName;
		public ProductType productType;
		public int value;
		public string localizedTitle;
		public string localizedPriceString;
		public bool active; // owned (non-consumables)

		public StoreProduct(ShopProductNames name, ProductType type, int value, string title, string price)
		{
			productName = name.ToString();
			productType = type;
			this.value = value;
			localizedTitle = title;
			localizedPriceString = price;
		}
	}
}
