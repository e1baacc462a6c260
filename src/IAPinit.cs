/*
 * Connects IAPManager to the shop and home screens. Start asks IAPManager to initialize once. Its
 * callback sorts the returned products into consumable, non-consumable and subscription lists and,
 * off the home screen, writes localized prices into the matching labels and enables their buttons.
 * Purchases and restores go through IAPManager with ProductBought as the callback, which grants
 * currency for consumables by their value and marks non-consumables and subscriptions as bought.
 * On the home screen the restore button is enabled after a delay only if a non-consumable is
 * owned.
 */
using System.Collections.Generic;
using UnityEngine;
using Stores;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using System.Linq;
using Lean.Localization;

public class IAPinit : MonoBehaviour{
	private int indexNumberNonConsumable;
	/// <summary>
	/// Set when a purchase starts and cleared only in ProductBought, so btBuy and noAds ignore taps
	/// while a purchase is pending.
	/// </summary>
	private bool purchaseInProgress;
	private bool initializationInProgress;
	private const string removeAds = "RemoveAds";
	[Header("Home related")] 
	public bool onHome;
	public Button restoreButton;
	public Text restoreText;
	[Header("products related")]
	public Text mp50PriceTag1; 
	public Text mp200PriceTag2;
	public Text mp500PriceTag3;
	public Text spe1PriceTag4;
	public Text spe2PriceTag5;
	public Text spe3PriceTag6;
	public Text spe3PriceTag7;
	public Button bt1;
	public Button bt2;
	public Button bt3;
	public Button bt4;
	public Button bt5;
	public Button bt6;
	public Button bt7;
	public LeanLocalizedText LT1,LT2,LT3,LT4,LT5,LT6,LT7;

	[Header("remove ads bloc")]
	public GameObject noAdsButton;
	
	
	
	List<MyStoreProducts> consumableProducts = new List<MyStoreProducts>();
	List<MyStoreProducts> nonCOnsumableProducts = new List<MyStoreProducts>();
	List<MyStoreProducts> subscriptions = new List<MyStoreProducts>();
	
	/// <summary>
	/// Pairs a shop product name with the store's active flag, which the rest of the class treats
	/// as "bought".
	/// </summary>
	public class MyStoreProducts {
		public ShopProductNames name;
		public bool bought;
		
		public MyStoreProducts(ShopProductNames name, bool bought) {
			this.name = name;
			this.bought = bought;
		}
	}
	
	// Use this for initialization
	void Start () {
		if (!initializationInProgress) {
			initializationInProgress = true;
			IAPManager.Instance.InitializeIAPManager(InitializeResult);
		}

		if ( onHome ) {
			// checkRestoreButton reads the non-consumable list 1.5 seconds later; if
			// initialization has not called back by then, the list is still empty and the button
			// is disabled.
			Invoke ("checkRestoreButton", 1.5f);
		}
	}

	private void InitializeResult(IAPOperationStatus status, string message, List<StoreProduct> shopProducts){
		initializationInProgress = false;

		// The lists are rebuilt on each callback, so a repeated initialization does not duplicate
		// entries.
		consumableProducts = new List<MyStoreProducts>();
		nonCOnsumableProducts = new List<MyStoreProducts>();
		subscriptions = new List<MyStoreProducts>();

		if (status == IAPOperationStatus.Success) {
			for (int i = 0; i < shopProducts.Count; i++) {
				switch (shopProducts[i].productType) {
				case ProductType.Consumable:
					consumableProducts.Add (new MyStoreProducts (IAPManager.Instance.ConvertNameToShopProduct (shopProducts [i].productName), shopProducts [i].active));
					//set price info
					if ( !onHome ) {
						// The overall product index i is passed and setItemPrice reads
						// consumableProducts[i], so this relies on consumables being the first
						// entries of shopProducts.
						setItemPrice(i);
					}
					break;
				case ProductType.NonConsumable:
					nonCOnsumableProducts.Add (new MyStoreProducts (IAPManager.Instance.ConvertNameToShopProduct (shopProducts [i].productName), shopProducts [i].active));
					//set price info
					if ( !onHome ) {
						// setNoAdsPrice always reads the first non-consumable, so the no-ads label
						// shows that product's price.
						setNoAdsPrice();
					}
					break;
				case ProductType.Subscription:
					subscriptions.Add (new MyStoreProducts (IAPManager.Instance.ConvertNameToShopProduct (shopProducts [i].productName), shopProducts [i].active));
					break;
				}
			}

		}

		if (IAPManager.Instance.debug) {
			Debug.Log("Init status: " + status + " message " + message);
		}
	}

	public void restoreBt() {
		IAPManager.Instance.RestorePurchases(ProductBought);
	}

	/// <summary>
	/// True when any non-consumable is marked bought; the loop keeps scanning after a match, but
	/// the result does not change.
	/// </summary>
	public bool restoreBtIsActive(){
		
		bool result = false;
		for (int i = 0; i < nonCOnsumableProducts.Count; i++) {
			if (nonCOnsumableProducts[i].bought ) {
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Shared callback for single purchases and restores, so restored products are marked bought
	/// here as well.
	/// </summary>
	private void ProductBought(IAPOperationStatus status, string message, StoreProduct product) {
		purchaseInProgress = false;
		if (status == IAPOperationStatus.Success) {
			if (IAPManager.Instance.debug) {
				Debug.Log ("Buy product completed: " + product.localizedTitle + " receive value: " + product.value);
			}

			if (product.productType == ProductType.Consumable) {
				// product.value selects the reward: 10 goes to item0 (50 mp), up to 60, which goes
				// to item5; any other value grants nothing.
				switch(product.value){
				case 10 :
					item0();
					break;
				case 20 :
					item1();
					break;
				case 30 :
					item2();
					break;
				case 40 :
					item3();
					break;
				case 50 :
					item4();
					break;
				case 60 :
					item5();
					break;
				default :
					noitem();
					break;
				}
			}

			// Saves 1 under "RemoveAds", the key innerShop reads on Start to hide its no-ads
			// block.
			if (product.productName == "GetRemovepub") {
				PlayerPrefs.SetInt (removeAds, 1);
				if (noAdsButton != null) {
					noAdsButton.SetActive (false);
				}
			}

			if (product.productType == ProductType.NonConsumable) {
				// First throws InvalidOperationException when no entry's enum name equals
				// productName.
				nonCOnsumableProducts.First (cond => cond.name.ToString () == product.productName).bought = true;
			}

			if (product.productType == ProductType.Subscription) {
				subscriptions.First (cond => cond.name.ToString () == product.productName).bought = true;
			}
		} else {
			if (IAPManager.Instance.debug) {
				Debug.Log ("Buy product failed: " + message);
			}
		}
	}

	public void checkRestoreButton() {
		if (restoreBtIsActive ()) {
			restoreButton.interactable = true;
			restoreText.color = new Color32 (204, 219, 145, 255);
		} else {
			restoreButton.interactable = false;
			restoreText.color = new Color32 ();
			// Uses the same green as the enabled state at alpha 128 of 255, so the disabled label
			// looks dimmed.
			restoreText.color = new Color32 (204, 219, 145, 128);
		}
	}

	/// <summary>
	/// Slots 0 to 5 each fill one price label and enable one button; any other index fills nothing.
	/// Every call then hides all six localized default texts.
	/// </summary>
	private void setItemPrice(int indexNumConsumable) {

		switch (indexNumConsumable) {
		case 0 :
			mp50PriceTag1.text = IAPManager.Instance.GetLocalizedPriceString (consumableProducts [0].name);
			bt1.interactable = true;
			break;
		case 1 :
			mp200PriceTag2.text = IAPManager.Instance.GetLocalizedPriceString (consumableProducts [1].name);
			bt2.interactable = true;
			break;
		case 2 :
			mp500PriceTag3.text = IAPManager.Instance.GetLocalizedPriceString (consumableProducts [2].name);
			bt3.interactable = true;
			break;
		case 3 :
			spe1PriceTag4.text = IAPManager.Instance.GetLocalizedPriceString (consumableProducts [3].name);
			bt4.interactable = true;
			break;
		case 4 :
			spe2PriceTag5.text = IAPManager.Instance.GetLocalizedPriceString (consumableProducts [4].name);
			bt5.interactable = true;
			break;
		case 5 :
			spe3PriceTag6.text = IAPManager.Instance.GetLocalizedPriceString (consumableProducts [5].name);
			bt6.interactable = true;
			break;
		}

		//on enleve le texte par défaut
		LT1.enabled = false;
		LT2.enabled = false;
		LT3.enabled = false;
		LT4.enabled = false;
		LT5.enabled = false;
		LT6.enabled = false;

	}

	private void setNoAdsPrice() {
		spe3PriceTag7.text = IAPManager.Instance.GetLocalizedPriceString (nonCOnsumableProducts [0].name);
		bt7.interactable = true;
		LT7.enabled = false;
	}

	/// <summary>
	/// Buttons pass a 1-based slot, so btBuy(1) buys consumableProducts[0].
	/// </summary>
	public void btBuy(int indexNumConsumable){
		indexNumConsumable--;
		if (!purchaseInProgress) {
			purchaseInProgress = true;
			IAPManager.Instance.BuyProduct (consumableProducts [indexNumConsumable].name, ProductBought);
		}
	}
		
	public void noAds(){
		if (!purchaseInProgress) {
			purchaseInProgress = true;
			IAPManager.Instance.BuyProduct (nonCOnsumableProducts [0].name, ProductBought);
		}
	}

	//effectuer les achats ici
	void item0(){
		// Each reward goes through scoreManager.animAdd with an amount and a currency key: "mp",
		// "coin" or "expr".
		scoreManager.Instance.animAdd (50, "mp");
	}
	void item1(){
		scoreManager.Instance.animAdd (200, "mp");
	}
	void item2(){
		scoreManager.Instance.animAdd (5000, "mp");
	}
	/// <summary>
	/// item3 and item4 grant identical rewards.
	/// </summary>
	void item3(){
		scoreManager.Instance.animAdd (50000, "coin");
		scoreManager.Instance.animAdd (1000, "mp");
		scoreManager.Instance.animAdd (200, "expr");
	}
	void item4(){
		scoreManager.Instance.animAdd (50000, "coin");
		scoreManager.Instance.animAdd (1000, "mp");
		scoreManager.Instance.animAdd (200, "expr");
	}
	void item5(){
		scoreManager.Instance.animAdd (150000, "coin");
		scoreManager.Instance.animAdd (5000, "mp");
		scoreManager.Instance.animAdd (2000, "expr");
	}
	void noitem(){
	}


}
