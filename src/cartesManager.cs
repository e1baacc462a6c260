/*
 * Manages cards the player buys with coins and stores which cards are owned in PlayerPrefs. Start
 * loads the owned list and refreshes the card objects. showCardDetail fills the detail dialog in
 * the current language and sets whether the buy button works; buyCard then deducts the price,
 * saves ownership and refreshes again. In game, unowned cards are hidden and the disable methods
 * lock card buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class cartesManager : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key of the owned list, whose entries are joined with the character 5. Entry i
	/// equals i*2 as text when card i is owned, or "1" for card 0.
	/// </summary>
	private const string _POSSCA = "poca";
	[SerializeField] scoreManager scoreValues;
	[SerializeField,Header("Doit être cochée uniquement dans le jeu")] bool inGameCards;
	[SerializeField] int xprcLvl;
	[Header("Card fields")]
	public Text cardName;
	public Text intro;
	public Text info;
	public Text detail;
	public Text cardValue;
	public Image imageCarte;
	[Header("Cards objects")]
	public GameObject buyButton;
	public GameObject[] cardsObj;
	[Header("Cards properties")]
	public Sprite[] cardIdImages;
	public int[] cardIdLevel;
	[SerializeField]int[] cardPrice;
	[Header("Cards infos")]
	public string[] cardNamesFR;
	public string[] cardIntroFR;
	public string[] cardInfoFR;
	public string[] cardDetailFR;
	public string[] cardNamesEN;
	public string[] cardIntroEN;
	public string[] cardInfoEN;
	public string[] cardDetailEN;
	public string[] cardNamesES;
	public string[] cardIntroES;
	public string[] cardInfoES;
	public string[] cardDetailES;
	string cardNames;
	string cardIntro;
	string cardInfo;
	string cardDetail;

	[SerializeField] int SelectedCard;

	string langState;
	int secCardMulti=2;
	/// <summary>
	/// Indexed like cardsObj, cardIdLevel and cardPrice. On a first run it keeps its 16 null
	/// entries, so no card counts as owned.
	/// </summary>
	string[] possessedCards = new string[16];
	void Start () {
		xprcLvl = PlayerPrefs.GetInt("rkcoef");
		possCards();
	}
	void Update () {
		langState = Lean.Localization.LeanLocalization.CurrentLanguage;
	}
	void possCards(){
		string possCardsPlayerPrefs = PlayerPrefs.GetString(_POSSCA, string.Empty);
		if(possCardsPlayerPrefs.Length > 0){
		possessedCards = possCardsPlayerPrefs.Split('5');
		}else{
			// Saves 16 "0" entries for later loads; this run keeps the in-memory array.
			PlayerPrefs.SetString(_POSSCA,"0505050505050505050505050505050");
		}
		updateCartes();
	}
	void updateCartes(){
		int numb = 0;
		// numb advances even for null slots so it stays aligned with the card arrays.
		foreach (GameObject cardsObj in cardsObj) {
			if(cardsObj != null){
				if (inGameCards) {
					if(!checkIfCardIsPossessed(numb)){
						cardsObj.SetActive (false);
						}
				}else {
					// Outside the game, cards above the player's level are made unclickable and
					// owned ones are tinted green.
					if(cardIdLevel[numb]> xprcLvl){
						cardsObj.GetComponent<Button>().interactable = false;
					}
					if(checkIfCardIsPossessed(numb)){
					cardsObj.GetComponent<Image>().color = new Color(0.75f,1,0.35f,1.0f);
					}
				}
			}
			numb++;
		}
	}
	bool checkIfCardIsPossessed(int cardId){//CardId et cardValue==multi
		// For example, card 4 is owned when its entry is "8".
		string cardValue = (cardId*secCardMulti).ToString();
		if(cardId==0){cardValue = "1";}
		if(possessedCards[cardId]==cardValue){
			return true;
		}else{
			return false;
		}
	}
	public void showCardDetail(int cardId){
		// Stored as cardId*2 and divided back in buyCard.
		SelectedCard = cardId*secCardMulti;
		if(cardIdLevel[cardId] > xprcLvl || cardPrice[cardId] > scoreValues.Coins || checkIfCardIsPossessed(cardId)){//100>xpLvl +100>coinsval
			buyButton.GetComponent<Button>().interactable = false;
		}else{
			buyButton.GetComponent<Button>().interactable = true;
		}
		// langState is refreshed each frame in Update. Any language other than French or Spanish,
		// including none yet, falls back to English.
		if(langState =="French"){
			cardNames = cardNamesFR[cardId];
			cardIntro = cardIntroFR[cardId];
			cardInfo = cardInfoFR[cardId];
			cardDetail = cardDetailFR[cardId];
		}else if (langState =="Spanish"){
			cardNames = cardNamesES[cardId];
			cardIntro = cardIntroES[cardId];
			cardInfo = cardInfoES[cardId];
			cardDetail = cardDetailES[cardId];			
		}else{//default 
			cardNames = cardNamesEN[cardId];
			cardIntro = cardIntroEN[cardId];
			cardInfo = cardInfoEN[cardId];
			cardDetail = cardDetailEN[cardId];
		}
		DialogCartesDetails.Instance.Show();
		imageCarte.GetComponent<Image>().sprite = cardIdImages[cardId];
		cardName.text = cardNames;
		intro.text = cardIntro;
		info.text = cardInfo;
		detail.text = cardDetail;
		// A price of 1500 shows as "1 500".
		cardValue.text = cardPrice[cardId].ToString("# ###");
	}
	public void buyCard () {//with multies
		string cardValueBought = string.Empty;
		if(SelectedCard ==0)
		{
			cardValueBought = "1";
		}else{
			cardValueBought = SelectedCard.ToString();
		}
		// Coins are not rechecked here; affordability and ownership act only through the buy
		// button state set in showCardDetail.
		int cardPriceBought = cardPrice[SelectedCard/secCardMulti];
		// Receives the balance before the deduction on the next line.
		HomeManager.Instance.remCoins(cardPriceBought,scoreValues.Coins);//aniamtion
		scoreValues.RemoveCoins(cardPriceBought);//reel
		possessedCards[SelectedCard/secCardMulti] = cardValueBought;
		string possCardsMod = string.Join("5", possessedCards);
		PlayerPrefs.SetString(_POSSCA,possCardsMod);
		updateCartes();
	}
	public void diableAllInGameCards(){
		int cardId = 0;
		foreach(GameObject cardsObj in cardsObj){
			if(cardsObj != null){
				cardsObj.GetComponent<Button>().interactable = false;
			}
			cardId++;
		}
		return;
	}
	public void disableInGameCard(int id){
		// Negative ids are ignored.
		if(id>=0){
				cardsObj[id].GetComponent<Button>().interactable = false;
		}else{
		}
		return;
	}
}
