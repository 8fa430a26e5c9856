/*
 * Runs the weapon selection screen. It shows the name, price and damage of the weapon at
 * currentWeaponIndex. It unlocks weapons for coins, or weapon 1 after two ad views, and saves the
 * chosen weapon before returning to SelectCarScene. setCurrentWeaponIndex redraws the buttons and
 * texts and runs again after every unlock. lockObjs[i] covers weapon i + 1, so weapon 0 has no
 * lock overlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class SelectWeapon : MonoBehaviour {
	/// <summary>
	/// Index of the weapon on display, 0 to 7. setCurrentWeaponIndex sets it, and equip,
	/// unlockWeapon and viewAdCallBack read it.
	/// </summary>
	[HideInInspector]
	public int currentWeaponIndex;

	public GameObject unlockButtonObj;
	public GameObject equipButtonObj;

	/// <summary>
	/// lockObjs[i] is the lock overlay for weapon i + 1.
	/// </summary>
	public List<GameObject> lockObjs; 
	//text
	public Text coinNumText;
	public Text weaponNameText;
	public Text weaponCostText;
	public Text damageText;

	public List<string> weaponNames;
	/// <summary>
	/// Start fills this list so that index i holds damage_(i+1); setCurrentWeaponIndex reads the
	/// PrefsManager constants directly.
	/// </summary>
	public List<int> weaponDamages;

	/// <summary>
	/// Indexed by weapon; unlockWeapon pulses the entry for the weapon just bought.
	/// </summary>
	public List<GameObject> weaponObjs;

	public GameObject canvaObj;

	public GameObject viewAdButton;
	public Text watchAdNumText;
	// Use this for initialization
	void Start () {
		// Remaining ad views out of two, read from a counter separate from the car screen's
		// counter.
		watchAdNumText.text = "x "+(2-PrefsManager.getUnlockWeaponAdNum ());
		weaponNames = new List<string> ();
		weaponNames.Add ("Spike");
		weaponNames.Add ("Medium Spike");
		weaponNames.Add ("Machine Gun");
		weaponNames.Add ("Circular Saw");
		weaponNames.Add ("Large spike");
		weaponNames.Add ("Flanked Saw");
		weaponNames.Add ("Missile");
		weaponNames.Add ("Rotating Hammer");

		weaponDamages = new List<int> ();
		weaponDamages.Add (PrefsManager.damage_1);
		weaponDamages.Add (PrefsManager.damage_2);
		weaponDamages.Add (PrefsManager.damage_3);
		weaponDamages.Add (PrefsManager.damage_4);
		weaponDamages.Add (PrefsManager.damage_5);
		weaponDamages.Add (PrefsManager.damage_6);
		weaponDamages.Add (PrefsManager.damage_7);
		weaponDamages.Add (PrefsManager.damage_8);

		currentWeaponIndex = PrefsManager.getCurrentWeaponIndex ();
		setCurrentWeaponIndex (currentWeaponIndex);

		// Hides the overlay of each weapon whose unlock state is saved, with weapon i + 1 mapped
		// to lockObjs[i].
		for (int i = 0; i < lockObjs.Count; i++) {
			if (PrefsManager.getWeaponUnlockState (i+1)) {
				lockObjs [i].SetActive (false);
			}
		}

		updateCoinNumText ();

		// Deactivating and then reactivating the canvas object runs its OnDisable and OnEnable
		// again.
		canvaObj.SetActive (false);
		canvaObj.SetActive (true);
		// Drops earlier screens' handlers so that SdkCallback receives the ad-finished events.
		GSdk.instance.eventMgr.removeAllEventCallBack ();
		GSdk.instance.eventMgr.AddEvent (EventName.AdMoiveEnd, SdkCallback);
		GSdk.instance.AdAvailable (Adsit.unlockWeaponAdSiteStr,0);

		// Pulses the ad button between 90% and full size, 0.35 s each way, repeating without end.
		Sequence s = DOTween.Sequence ();
		s.Append(viewAdButton.transform.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 0.35f));
		s.Append(viewAdButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.35f));
		s.SetLoops (-1);

	}
	

	void Update () {

	}

	public void viewAd(){
		SoundManager.instance.PlayButton ();
		GSdk.instance.myQuestAndDisplay (Adsit.unlockWeaponAdSiteStr);
	}
	/// <summary>
	/// Parses the JSON payload and counts a view only for the weapon unlock ad site.
	/// </summary>
	private void SdkCallback(int id,object param){
		string str = (string)param;
		AdsitData data = JsonUtility.FromJson<AdsitData>(str);
		if (data != null && data.adSite == Adsit.unlockWeaponAdSiteStr) {
			D.d ("-------------select weapon ad-------callback");
			viewAdCallBack ();
		}
	}
	/// <summary>
	/// At two or more views, the weapon on display is unlocked without coins, its overlay at
	/// currentWeaponIndex - 1 is hidden and the screen is redrawn. The ad button is shown only for
	/// weapon 1.
	/// </summary>
	public void viewAdCallBack(){
		PrefsManager.SetUnlockWeaponAdNum (PrefsManager.getUnlockWeaponAdNum () + 1);
		watchAdNumText.text = "x "+(2-PrefsManager.getUnlockWeaponAdNum ());
		if (PrefsManager.getUnlockWeaponAdNum () >= 2) {
			PrefsManager.unlockWeapon (currentWeaponIndex);
			lockObjs [currentWeaponIndex-1].SetActive (false);
			setCurrentWeaponIndex (currentWeaponIndex);
		}
	}

	/// <summary>
	/// An unlocked weapon shows equip. A locked weapon 1 shows the ad button, and any other locked
	/// weapon shows the coin unlock button. The texts pair weapon n with weaponCost_n and
	/// damage_(n+1); indexes outside 0 to 7 leave the texts unchanged.
	/// </summary>
	public void setCurrentWeaponIndex(int weaponIndex){
		currentWeaponIndex = weaponIndex;
		if (PrefsManager.getWeaponUnlockState (weaponIndex)) {
			unlockButtonObj.SetActive (false);
			equipButtonObj.SetActive (true);
			viewAdButton.SetActive (false);
		}else {
			equipButtonObj.SetActive (false);
			if (currentWeaponIndex == 1) {
				viewAdButton.SetActive (true);
				unlockButtonObj.SetActive (false);
			} else {
				unlockButtonObj.SetActive (true);
				viewAdButton.SetActive (false);
			}
		}
		if (currentWeaponIndex == 0) {
			weaponNameText.text = weaponNames [0];
			weaponCostText.text = PrefsManager.weaponCost_0+"";
			damageText.text = PrefsManager.damage_1+"";
		} else if (currentWeaponIndex == 1) {
			weaponNameText.text = weaponNames [1];
			weaponCostText.text = PrefsManager.weaponCost_1+"";
			damageText.text =PrefsManager.damage_2+"";
		} else if (currentWeaponIndex == 2) {
			weaponNameText.text = weaponNames [2];
			weaponCostText.text = PrefsManager.weaponCost_2+"";
			damageText.text =PrefsManager.damage_3+"";
		} else if (currentWeaponIndex == 3) {
			weaponNameText.text = weaponNames [3];
			weaponCostText.text = PrefsManager.weaponCost_3+"";
			damageText.text = PrefsManager.damage_4+"";
		} else if (currentWeaponIndex == 4) {
			weaponNameText.text = weaponNames [4];
			weaponCostText.text = PrefsManager.weaponCost_4+"";
			damageText.text = PrefsManager.damage_5+"";
		} else if (currentWeaponIndex == 5) {
			weaponNameText.text = weaponNames [5];
			weaponCostText.text = PrefsManager.weaponCost_5+"";
			damageText.text =PrefsManager.damage_6+"";
		} else if (currentWeaponIndex == 6) {
			weaponNameText.text = weaponNames [6];
			weaponCostText.text = PrefsManager.weaponCost_6+"";
			damageText.text =PrefsManager.damage_7+"";
		} else if (currentWeaponIndex == 7) {
			weaponNameText.text = weaponNames [7];
			weaponCostText.text =PrefsManager.weaponCost_7+""; 
			damageText.text = PrefsManager.damage_8+"";
		}
	}

	public void equip(){
		SoundManager.instance.PlayButton ();
		//save weapon
		if (PrefsManager.getWeaponUnlockState (currentWeaponIndex)) {
			// A locked weapon is not saved, but the screen still returns to SelectCarScene.
			PrefsManager.setCurrentWeaponIndex (currentWeaponIndex);
		}
		D.d ("equip index--------="+currentWeaponIndex);
		back ();
	}

	public void back(){
		SoundManager.instance.PlayButton ();
		SceneManager.LoadScene ("SelectCarScene");
	}

	public void unlockWeapon(){
		SoundManager.instance.PlayButton ();
		// The price is looked up by index only while the weapon is still locked. If the coins
		// cover it, the price is deducted, the unlock is saved, the overlay is hidden and the
		// screen is redrawn.
		int costNum = 0;
		if (!PrefsManager.getWeaponUnlockState (currentWeaponIndex)) {
			if (currentWeaponIndex == 0) {
				costNum = PrefsManager.weaponCost_0;
			} else if (currentWeaponIndex == 1) {
				costNum = PrefsManager.weaponCost_1;
			} else if (currentWeaponIndex == 2) {
				costNum = PrefsManager.weaponCost_2;
			} else if (currentWeaponIndex == 3) {
				costNum = PrefsManager.weaponCost_3;
			} else if (currentWeaponIndex == 4) {
				costNum = PrefsManager.weaponCost_4;
			} else if (currentWeaponIndex == 5) {
				costNum = PrefsManager.weaponCost_5;
			} else if (currentWeaponIndex == 6) {
				costNum = PrefsManager.weaponCost_6;
			} else if (currentWeaponIndex == 7) {
				costNum = PrefsManager.weaponCost_7;
			}
		}
		if (PrefsManager.getCoinsNum () >= costNum) {
			PrefsManager.addCoins (-costNum);
			updateCoinNumText ();
			PrefsManager.unlockWeapon (currentWeaponIndex);
			lockObjs [currentWeaponIndex-1].SetActive (false);
			setCurrentWeaponIndex (currentWeaponIndex);
			// Pulses the bought weapon's image to 1.2 times its size and back, 0.3 s each way.
			Sequence s = DOTween.Sequence ();
			s.Append(weaponObjs[currentWeaponIndex].transform.DOScale (1.2f, 0.3f));
			s.Append(weaponObjs[currentWeaponIndex].transform.DOScale (1f, 0.3f));
		}
	}

	private void updateCoinNumText(){
		coinNumText.text = PrefsManager.getCoinsNum()+"";
	}
}
