/*
 * Runs the in-game shop screen. On Start it reads the saved remove-ads flag and the system date.
 * If ads are removed it hides the no-ads block and shrinks the scroll content; on weekends it
 * enlarges the content and shows one of three offer banners. The exchange methods spend mp for
 * coins or experience through scoreManager, play a short reward animation on success and open a
 * no-mp dialog otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class innerShop : MonoBehaviour {
	private System.DateTime ClockInfoFromSystem;
	private System.DayOfWeek dayToday;
	private const string removeAds = "RemoveAds";

	[Header("Week End banners")]
	public GameObject op1;
	public GameObject op2;
	public GameObject op3;

	[Header("Scroll Container")]
	public GameObject scrollcontainer;
	public int ScrollHeight;
	public int blocHeight;

	[Header("remove ads bloc")]
	public GameObject noAds;

	[Header("reward anim bloc")]
	public GameObject rewardAnim;
	public Text rewardTxt; // value to print +XXX
	public GameObject rewardTxtGo; // go to activated and desactivate
	public GameObject coinsUI, MpUI, XpUI;

	private RectTransform sRt; // for scrollrection resize

	// Use this for initialization
	void Start () {
		ClockInfoFromSystem = System.DateTime.Now;
		dayToday = ClockInfoFromSystem.DayOfWeek;
		sRt = scrollcontainer.GetComponent<RectTransform> ();


		// GetInt returns 0 for a missing key, so the block stays until IAPinit saves 1.
		if (PlayerPrefs.GetInt (removeAds) == 1) {
			removeAdsBloc ();
		}

		if ( dayToday == System.DayOfWeek.Saturday || dayToday == System.DayOfWeek.Sunday ) {
			offreSpe ();
		}
	}

	// uninit remove ads blot
	public void removeAdsBloc(){
		// ScrollHeight itself is reduced, and offreSpe adds blocHeight to the reduced value: with
		// 1000 and 200 it becomes 800, and on a weekend the content is 1000.
		ScrollHeight = ScrollHeight-blocHeight;
		noAds.SetActive (false);

		sRt.sizeDelta = new Vector2 (sRt.sizeDelta.x, ScrollHeight);
	}

	//video -> mp
	public void vid2mp(){
		HomeManager.Instance.addMPs (2, scoreManager.Instance.Mpoints);
		scoreManager.Instance.AddMPs (2);
		rewardTxt.text = "+2";
		showMPRwd ();
	}

	//mp -> coin
	public void mp2cur(string curamount){
		int mpAmount = 0;
		int curvalue = 0;

		// Unknown keys reach the default with cost 0 and reward 0, so the check below passes and
		// "+0" is shown.
		switch (curamount) {
		case "mp5cg" :
			curvalue = 500;
			mpAmount = 2;
			break;
		case "mp10kg" :
			curvalue = 10000;
			mpAmount = 35;
			break;
		case "mp50kg" :
			curvalue = 50000;
			mpAmount = 150;
			break;
		case "mp100kg" :
			curvalue = 100000;
			mpAmount = 250;
			break;
		default :
			curvalue = 0;
			mpAmount = 0;
			break;
		}

		// For example "mp10kg" with 40 mp: 35 mp are removed, 10000 coins are added, and "+10000"
		// is shown.
		if (scoreManager.Instance.Mpoints >= mpAmount ) {
			scoreManager.Instance.animRem (mpAmount, "mp");
			scoreManager.Instance.animAdd (curvalue, "coin");
			rewardTxt.text = "+"+curvalue.ToString();
			showCoinsRwd ();
		} else {
			DialogNoMp.Instance.Show ();
		}
	}

	//mp -> xp prof
	public void mp2xpr(string curamount){
		int exAmount = 0;
		int mpAmount = 0;

		switch (curamount) {
		case "mp5cxp" :
			exAmount = 500;
			mpAmount = 50;
			break;
		case "mp2kxp" :
			exAmount = 2000;
			mpAmount = 180;
			break;
		default :
			exAmount = 0;
			mpAmount = 0;
			break;
		}

		if (scoreManager.Instance.Mpoints >= mpAmount ) {
			scoreManager.Instance.animRem (mpAmount, "mp");
			scoreManager.Instance.animAdd ( exAmount, "expr");
			rewardTxt.text = "+"+exAmount.ToString();
			showXPRwd ();
		} else {
			DialogNoMp.Instance.Show ();
		}
	}

	//game play anim for coins
	private void showCoinsRwd(){
		rewardAnim.SetActive (true);
		rewardTxtGo.SetActive (true);
		coinsUI.SetActive (true);
		// hideAllRwd turns off every reward element, so the coin icon hides along with the rest
		// after 2.5 seconds.
		Invoke ("hideAllRwd", 2.5f);
	}

	//game play anim for mp
	private void showMPRwd(){
		rewardAnim.SetActive (true);
		rewardTxtGo.SetActive (true);
		MpUI.SetActive (true);
		Invoke ("hideAllRwd", 2.5f);
	}

	//game play anim for xp
	private void showXPRwd(){
		rewardAnim.SetActive (true);
		rewardTxtGo.SetActive (true);
		XpUI.SetActive (true);
		// The XP reward hides sooner than the others, after 1.5 seconds.
		Invoke ("hideAllRwd", 1.5f);
	}

	//reward desactivation
	private void hideAllRwd(){
		rewardAnim.SetActive (false);
		rewardTxtGo.SetActive (false);
		coinsUI.SetActive (false);
		XpUI.SetActive (false);
		MpUI.SetActive (false);
	}

	//spe offer activation and scroll container resize
	private void offreSpe(){
		sRt.sizeDelta = new Vector2 (sRt.sizeDelta.x, ScrollHeight+blocHeight);

		// Day of the month, 1 to 31, which picks the banner below.
		int dateToday = ClockInfoFromSystem.Day;

		//offre de 3 spe

		//si on est en debut de week end
		if( dayToday == System.DayOfWeek.Saturday) {
			// Saturdays cycle op3, op2, op1 by week: the 3rd shows op3, the 10th op2, the 17th
			// op1, the 24th op3, the 28th and 29th op2, and the 30th and 31st op1.
			if (dateToday >= 1 && dateToday < 7) {
				op3.SetActive (true);
			} else if (dateToday >= 7 && dateToday < 14) {
				op2.SetActive (true);
			} else if (dateToday >= 14 && dateToday < 21) {
				op1.SetActive (true);
			} else if (dateToday >= 21 && dateToday < 28) {
				op3.SetActive (true);
			} else if (dateToday >= 28 && dateToday < 30) {
				op2.SetActive (true);
			} else {
				op1.SetActive (true);
			}
		} else {
			// Sunday shows the offer of the Saturday before it: its ranges are Saturday's one day on.
			if (dateToday >= 2 && dateToday < 8) {
				op3.SetActive (true);
			} else if (dateToday >= 8 && dateToday < 15) {
				op2.SetActive (true);
			} else if (dateToday >= 15 && dateToday < 22) {
				op1.SetActive (true);
			} else if (dateToday >= 22 && dateToday < 29) {
				op3.SetActive (true);
			} else if (dateToday >= 29 && dateToday < 31) {
				op2.SetActive (true);
			} else {
				// Sunday the 1st and Sunday the 31st both land here and show op1.
				op1.SetActive (true);
			}
		}
	}

	//dialog to display 
	public void showVidAdd(){
		DialogCartesDetails.Instance.Show();
	}
}
