// Stand-in for the in-app store plugin's IAPManager: a fixed catalogue, answering unpaid (purchases and
// restores fail) unless a test's own call to SetPaidForTests(true) tells it to pay. Calls back at once.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Stores
{
	public class IAPManager
	{
		public static IAPManager Instance { get; } = new IAPManager();

		public bool debug;
		bool paid;

		// In the order IAPinit expects: the six consumables of its price tags 1 to 6, then the ad removal.
		readonly List<StoreProduct> products = new List<StoreProduct>
		{
			new StoreProduct(ShopProductNames.GetMp50, ProductType.Consumable, 10, "50 MP", "$0.99"),
			new StoreProduct(ShopProductNames.GetMp200, ProductType.Consumable, 20, "200 MP", "$2.99"),
			new StoreProduct(ShopProductNames.GetMp500, ProductType.Consumable, 30, "5000 MP", "$9.99"),
			new StoreProduct(ShopProductNames.GetSpecial1, ProductType.Consumable, 40, "Special offer 1", "$4.99"),
			new StoreProduct(ShopProductNames.GetSpecial2, ProductType.Consumable, 50, "Special offer 2", "$4.99"),
			new StoreProduct(ShopProductNames.GetSpecial3, ProductType.Consumable, 60, "Special offer 3", "$19.99"),
			new StoreProduct(ShopProductNames.GetRemovepub, ProductType.NonConsumable, 0, "Remove ads", "$1.99"),
		};

		// Only for tests: true makes purchases and restores succeed.
		public void SetPaidForTests(bool pay) { paid = pay; }

		public void InitializeIAPManager(Action<IAPOperationStatus, string, List<StoreProduct>> callback)
		{
			callback(IAPOperationStatus.Success, "Success", new List<StoreProduct>(products));
		}

		public ShopProductNames ConvertNameToShopProduct(string name)
		{
			return (ShopProductNames)Enum.Parse(typeof(ShopProductNames), name);
		}

		public string GetLocalizedPriceString(ShopProductNames name)
		{
			return Find(name).localizedPriceString;
		}

		public void BuyProduct(ShopProductNames name, Action<IAPOperationStatus, string, StoreProduct> callback)
		{
			var product = Find(name);
			if (!paid)
			{
				callback(IAPOperationStatus.Fail, "Purchase of " + product.productName + " failed: no payment on this device", null);
				return;
			}
			if (product.productType != ProductType.Consumable) product.active = true;
			callback(IAPOperationStatus.Success, "Success", product);
		}

		// Calls back once per owned non-consumable.
		public void RestorePurchases(Action<IAPOperationStatus, string, StoreProduct> callback)
		{
			if (!paid)
			{
				callback(IAPOperationStatus.Fail, "Restore failed: no store account on this device", null);
				return;
			}
			foreach (var product in products)
				if (product.productType != ProductType.Consumable && product.active) callback(IAPOperationStatus.Success, "Restored", product);
		}

		StoreProduct Find(ShopProductNames name)
		{
			return products.Find(p => p.productName == name.ToString());
		}
	}
}
