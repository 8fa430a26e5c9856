/*
 * Drives a car selection and upgrade screen. It pages through cars by index and shows each car's
 * sprite, its lock state and three upgrade bars. It spends coins stored through PrefsManager to
 * unlock cars or to raise their speed, life and weight levels. Start builds the cost tables and
 * bar segments, then calls updateCarAllState, which every page change also calls to redraw the
 * sprite, the lock-dependent controls (through setLevelUnlockUi), the three bars and the coin
 * texts. Car 1 unlocks after ad views reported through SdkCallback, the car at carTotalNum through
 * the panel opened by excutiveCar, and the others with coins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SelectCar : MonoBehaviour {
	/// <summary>
	/// Index of the car on screen, from 0 up to PrefsManager.carTotalNum inclusive; it is saved as
	/// the current car only by selectWeaponClick and selectCarClick.
	/// </summary>
	private int selectCarIndex = 0;

	public GameObject SpeedObj;
	public GameObject LifeObj;
	public GameObject WeightObj;

	/// <summary>
	/// Prefab cloned 15 times under each of SpeedObj, LifeObj and WeightObj to build the three
	/// level bars.
	/// </summary>
	public GameObject levelSegFab;

	/// <summary>
	/// Bar segments indexed by level 0 to 14, created in Start and recoloured by the matching
	/// update...LevelState method.
	/// </summary>
	List<GameObject> speedLevelObjs;
	List<GameObject> lifeLevelObjs;
	List<GameObject> weightLevelObjs;

	public Text coinNumText;
	//Car Data
	List<int> speedLevelCosts;
	List<int> lifeLevelCosts;
	List<int> weightLevelCosts;
	/// <summary>
	/// Upgrade prices by target level: raising a stat from level n costs levelCosts[n + 1]. The
	/// same table serves all three stats and every car.
	/// </summary>
	List<int> levelCosts;

	//level 
	public Text speedNextLevelCostText;
	public Text lifeNextLevelCostText;
	public Text weightNextLevelCostText;

	//unlock
	public Text unlockCoinNumText;
	public GameObject unlockButton;
	public GameObject weaponsButton;
	public GameObject selectCarButton;

	//car
	public Image carImage;
	public GameObject lockImg;
	public Image updateIconSpeed;
	public Image updateIconLife;
	public Image updateIconWeight;

	public GameObject updateSpeedBtn;
	public GameObject updateLifeBtn;
	public GameObject updateWeightBtn;
	public Sprite updateUnButtonSprite;
	public Sprite updateButtonSprite;

	//cartype unlock
	public GameObject viewAdButton;
	public Text watchAdNumText;

	//Weapon
	public List<GameObject> weaponImageFabs;
	public GameObject weaponObj;

	//switch car
	public GameObject preButton;
	public GameObject nextButton;

	/// <summary>
	/// Coin price to unlock each car, indexed by car index; Start fills nine entries, and
	/// updateUnlockNumText and unlock read them.
	/// </summary>
	private List<int> carCosts;

	public GameObject exclusiveCarButton;

	public GameObject noAdPanel;

	// Use this for initialization
	void Start () {
		noAdPanel.SetActive (false);
		// Shows how many of the two required ad views remain, read from one persistent counter for
		// car unlocking; after one view the label reads x 1.
		watchAdNumText.text = "x "+(2-PrefsManager.getUnlockCarAdNum ());
		selectCarIndex = PrefsManager.getCurrentCarIndex ();

		carCosts = new List<int> ();
		carCosts.Add (PrefsManager.carCost_0);
		carCosts.Add (PrefsManager.carCost_1);
		carCosts.Add (PrefsManager.carCost_2);
		carCosts.Add (PrefsManager.carCost_3);
		carCosts.Add (PrefsManager.carCost_4);
		carCosts.Add (PrefsManager.carCost_5);
		carCosts.Add (PrefsManager.carCost_6);
		carCosts.Add (PrefsManager.carCost_7);
		carCosts.Add (PrefsManager.carCost_8);

		levelCosts = new List<int> ();
		levelCosts.Add (PrefsManager.level_0);
		levelCosts.Add (PrefsManager.level_1);
		levelCosts.Add (PrefsManager.level_2);
		levelCosts.Add (PrefsManager.level_3);
		levelCosts.Add (PrefsManager.level_4);
		levelCosts.Add (PrefsManager.level_5);
		levelCosts.Add (PrefsManager.level_6);
		levelCosts.Add (PrefsManager.level_7);
		levelCosts.Add (PrefsManager.level_8);
		levelCosts.Add (PrefsManager.level_9);
		levelCosts.Add (PrefsManager.level_10);
		levelCosts.Add (PrefsManager.level_11);
		levelCosts.Add (PrefsManager.level_12);
		levelCosts.Add (PrefsManager.level_13);
		levelCosts.Add (PrefsManager.level_14);

		speedLevelObjs = new List<GameObject> ();
		lifeLevelObjs = new List<GameObject> ();
		weightLevelObjs = new List<GameObject> ();
		// Segment i sits at local x = 50 + i * 15, so the 15 segments span x 50 to 260.
		// localPosition is set again because Instantiate with a parent treats the given position
		// as world space.
		for (int i = 0; i < 15; i++) {
			Vector3 target = new Vector3 (50 + i * 15, 0, 0); 
			GameObject obj = Instantiate (levelSegFab, target, Quaternion.identity, SpeedObj.transform);
			obj.transform.localPosition = target;
			speedLevelObjs.Add (obj);

			GameObject obj2 = Instantiate (levelSegFab, target, Quaternion.identity, LifeObj.transform);
			obj2.transform.localPosition = target;
			lifeLevelObjs.Add (obj2);

			GameObject obj3 = Instantiate (levelSegFab, target, Quaternion.identity, WeightObj.transform);
			obj3.transform.localPosition = target;
			weightLevelObjs.Add (obj3);
		}

		// The equipped weapon's image is parented to carImage, so it moves and scales with the car
		// image.
		weaponObj = Instantiate(weaponImageFabs[PrefsManager.getCurrentWeaponIndex()],carImage.transform);

		// The bars and weaponObj must exist before this call, because updateCarAllState recolours
		// the segment lists and toggles weaponObj.
		updateCarAllState ();
		// Only one arrow is hidden here, matching the bounds that pre and next enforce.
		if (selectCarIndex == 0) {
			preButton.SetActive (false);
		} else if(selectCarIndex == PrefsManager.carTotalNum) {
			nextButton.SetActive (false);
		}
		// Removing all callbacks first drops handlers registered by earlier screens before
		// SdkCallback is added for ad-finished events.
		GSdk.instance.eventMgr.removeAllEventCallBack ();
		GSdk.instance.eventMgr.AddEvent (EventName.AdMoiveEnd, SdkCallback);
		GSdk.instance.AdAvailable (Adsit.unlockCarAdSiteStr,0);

		// Pulses the ad button between 90% and full size, 0.35 s each way; SetLoops(-1) repeats
		// the pulse without end.
		Sequence s = DOTween.Sequence ();
		s.Append(viewAdButton.transform.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 0.35f));
		s.Append(viewAdButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.35f));
		s.SetLoops (-1);
	}

	/// <summary>
	/// The event payload is a JSON string parsed into AdsitData. Only results for the car unlock ad
	/// site count as a watched ad.
	/// </summary>
	private void SdkCallback(int id,object param){
		string str = (string)param;
		AdsitData data = JsonUtility.FromJson<AdsitData>(str);
		if (data != null && data.adSite == Adsit.unlockCarAdSiteStr) {
			D.d ("-------------select car ad-------callback");
			viewAdCallBack ();
		}
	}

	private void updateCarAllState(){
		carImage.sprite = GameManager.instance.carSprites [selectCarIndex];
		carImage.SetNativeSize ();
		// Cars 5 and up are drawn at 1.2 times their native size.
		if (selectCarIndex >= 5) {
			carImage.transform.localScale = new Vector3 (1.2f, 1.2f, 1);
		} else {
			carImage.transform.localScale = new Vector3 (1f, 1f, 1);
		}
		// A locked car has its RotateLoop disabled and its rotation reset to zero, so it shows
		// upright.
		if (PrefsManager.getUnlockByCarIndex (selectCarIndex)) {
			setLevelUnlockUi (false);
			carImage.GetComponent<RotateLoop> ().enabled = true;
		} else {
			setLevelUnlockUi (true);
			carImage.GetComponent<RotateLoop> ().enabled = false;
			carImage.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		}

		updateSpeedLevelState ();
		updateLifeLevelState ();
		updateWeightLevelState ();

		updateCoinNumText ();
		updateUnlockNumText ();

		int weaponIndex = PrefsManager.getCurrentWeaponIndex ();
		// For cars other than 5, 6 and 7 with weapon 0, 1 or 4 equipped, the weapon image is reset
		// to unit scale. In every other case its scale is left as it is.
		if (selectCarIndex != 5 && selectCarIndex != 6 && selectCarIndex != 7) {
			if(weaponIndex == 0 || weaponIndex == 1 || weaponIndex == 4){
				weaponObj.transform.localScale = new Vector3 (1f, 1f, 1f);
			}
		}
	}

	private void updateUnlockNumText(){
		unlockCoinNumText.text = carCosts [selectCarIndex] + "";
	}

	private void updateSpeedLevelState(){
		Color upColor = new Color (118 / 255f, 247 / 255f, 153 / 255f, 1f);
		Color noColor = new Color (1f, 1f, 1f, 0.4f);
		Color lockColor = new Color (1, 1, 1, 1);

		int curLevel = PrefsManager.getSpeedLevel (selectCarIndex);
		// The next price shown is levelCosts[curLevel + 1], or "full" once curLevel reaches this
		// car's max speed level.
		if (curLevel + 1 <= PrefsManager.getMaxSpeedLevel (selectCarIndex)) {
			speedNextLevelCostText.text = levelCosts [curLevel + 1] + "";
		} else {
			speedNextLevelCostText.text = "full";
		}

		// Example: curLevel 2 and max 5 colour segments 0 to 2 green, segments 3 to 5 opaque white
		// (still reachable) and segments 6 to 14 white at 40% alpha.
		for (int i = 0; i < 15; i++) {
			if (i <= curLevel) {
				speedLevelObjs [i].GetComponent<Image> ().color = upColor;
			} else {
				if (i <= PrefsManager.getMaxSpeedLevel (selectCarIndex)) {
					speedLevelObjs [i].GetComponent<Image> ().color = lockColor;
				} else {
					speedLevelObjs [i].GetComponent<Image> ().color = noColor;
				}
			}
		}
	}

	/// <summary>
	/// Same rules as updateSpeedLevelState, using this car's life level and life max.
	/// </summary>
	private void updateLifeLevelState(){
		Color upColor = new Color (118 / 255f, 247 / 255f, 153 / 255f, 1f);
		Color noColor = new Color (1f, 1f, 1f, 0.4f);
		int curLevel = PrefsManager.getLifeLevel (selectCarIndex);
		Color lockColor = new Color (1, 1, 1, 1);


		if (curLevel + 1 <= PrefsManager.getMaxLifeLevel (selectCarIndex)) {
			lifeNextLevelCostText.text = levelCosts [curLevel + 1] + "";
		} else {
			lifeNextLevelCostText.text = "full";
		}
		for (int i = 0; i < 15; i++) {
			if (i <= curLevel) {
				lifeLevelObjs [i].GetComponent<Image> ().color = upColor;
			} else {
				if (i <= PrefsManager.getMaxLifeLevel (selectCarIndex)) {
					lifeLevelObjs [i].GetComponent<Image> ().color = lockColor;
				} else {
					lifeLevelObjs [i].GetComponent<Image> ().color = noColor;
				}
			}
		}
	}

	/// <summary>
	/// Same rules as updateSpeedLevelState, using this car's weight level and weight max.
	/// </summary>
	private void updateWeightLevelState(){
		Color upColor = new Color (118 / 255f, 247 / 255f, 153 / 255f, 1f);
		Color noColor = new Color (1f, 1f, 1f, 0.4f);
		Color lockColor = new Color (1, 1, 1, 1);

		int curLevel = PrefsManager.getWeightLevel (selectCarIndex);
		if (curLevel + 1 <= PrefsManager.getMaxWeightLevel (selectCarIndex)) {
			weightNextLevelCostText.text = levelCosts [curLevel + 1] + "";
		} else {
			weightNextLevelCostText.text = "full";
		}
		for (int i = 0; i < 15; i++) {
			if (i <= curLevel) {
				weightLevelObjs [i].GetComponent<Image> ().color = upColor;
			} else {
				if (i <= PrefsManager.getMaxWeightLevel (selectCarIndex)) {
					weightLevelObjs [i].GetComponent<Image> ().color = lockColor;
				} else {
					weightLevelObjs [i].GetComponent<Image> ().color = noColor;
				}
			}
		}
	}

	public void updateCoinNumText(){
		coinNumText.text = PrefsManager.getCoinsNum()+"";
	}


	// Update is called once per frame
	void Update () {

	}
	//unlock
	public void unlock(){
		SoundManager.instance.PlayButton ();
		// excutiveCar installs this method as the purchase-success callback. For the car at
		// carTotalNum it only switches the buttons to the unlocked layout, spending no coins and
		// not calling setUnlockCarIndex.
		if (selectCarIndex == PrefsManager.carTotalNum) {
			unlockButton.SetActive(false);
			weaponsButton.SetActive (true);
			selectCarButton.SetActive (true);
			exclusiveCarButton.SetActive (false);
			lockImg.SetActive (false);
			setLevelUnlockUi (false);
			return;
		}
		int costNum = carCosts [selectCarIndex];
		// With enough coins the car is marked unlocked and then the price is deducted. With too
		// few coins nothing changes and no message is shown.
		if (PrefsManager.getCoinsNum () >= costNum) {
			PrefsManager.setUnlockCarIndex (selectCarIndex);
			PrefsManager.addCoins (-costNum);
			updateCoinNumText ();
			unlockButton.SetActive (false);
			weaponsButton.SetActive (true);
			selectCarButton.SetActive (true);
			lockImg.SetActive (false);
			setLevelUnlockUi (false);
		}
	}

	//updateLevel
	public void updateSpeed(){
		SoundManager.instance.PlayButton ();
		// An upgrade needs an unlocked car and a level below the car's max; each check returns
		// silently.
		if (!PrefsManager.getUnlockByCarIndex (selectCarIndex)) {
			return;
		}
		int curLevel = PrefsManager.getSpeedLevel (selectCarIndex);
		if (curLevel >= PrefsManager.getMaxSpeedLevel (selectCarIndex)) {
			return;
		}
		// Example: at speed level 3 the next step costs levelCosts[4]. The coins are deducted
		// first, then the level is saved and the bar redrawn.
		int costNum = levelCosts [curLevel + 1];
		if (PrefsManager.getCoinsNum () >= costNum) {
			PrefsManager.addCoins (-costNum);
			updateCoinNumText ();
			PrefsManager.setSpeedLevel (selectCarIndex, curLevel + 1);
			updateSpeedLevelState ();
		}
	}

	public void updateLife(){
		// Mirrors updateSpeed for the life stat and its max.
		SoundManager.instance.PlayButton ();
		if (!PrefsManager.getUnlockByCarIndex (selectCarIndex)) {
			return;
		}
		int curLevel = PrefsManager.getLifeLevel (selectCarIndex);
		if (curLevel >= PrefsManager.getMaxLifeLevel (selectCarIndex)) {
			return;
		}
		int costNum = levelCosts [curLevel + 1];
		if (PrefsManager.getCoinsNum () >= costNum) {
			PrefsManager.addCoins (-costNum);
			updateCoinNumText ();
			PrefsManager.setLifeLevel (selectCarIndex, curLevel + 1);
			updateLifeLevelState ();
		}
	}

	public void updateWeight(){
		// Mirrors updateSpeed for the weight stat and its max.
		SoundManager.instance.PlayButton ();
		if (!PrefsManager.getUnlockByCarIndex (selectCarIndex)) {
			return;
		}
		int curLevel = PrefsManager.getWeightLevel (selectCarIndex);
		if (curLevel >= PrefsManager.getMaxWeightLevel (selectCarIndex)) {
			return;
		}
		int costNum = levelCosts [curLevel + 1];
		if (PrefsManager.getCoinsNum () >= costNum) {
			PrefsManager.addCoins (-costNum);
			updateCoinNumText ();
			PrefsManager.setWeightLevel (selectCarIndex, curLevel + 1);
			updateWeightLevelState ();
		}
	}

	/// <summary>
	/// When isLock is true, car 1 gets the ad button, the car at carTotalNum gets the exclusive
	/// purchase button, and any other car gets the coin unlock button. The weapon image and the
	/// weapon and select buttons are hidden, the lock image is shown, and the upgrade icons and
	/// buttons are dimmed. When isLock is false, the unlocked layout returns with all three unlock
	/// routes hidden.
	/// </summary>
	private void setLevelUnlockUi(bool isLock){
		// The exclusive button is cleared first, so it shows only in the carTotalNum branch.
		exclusiveCarButton.SetActive (false);
		if (isLock) {
			if (selectCarIndex == 1) {
				viewAdButton.SetActive (true);
				unlockButton.SetActive (false);
			} else if (selectCarIndex == PrefsManager.carTotalNum) {
				exclusiveCarButton.SetActive (true);
				unlockButton.SetActive (false);
				viewAdButton.SetActive (false);
			}else{
				exclusiveCarButton.SetActive (false);
				unlockButton.SetActive (true);
				viewAdButton.SetActive (false);
			}
			weaponObj.SetActive (false);
			weaponsButton.SetActive (false);
			selectCarButton.SetActive (false);
			lockImg.SetActive (true);
			updateIconSpeed.color = new Color (1, 1, 1, 0.4f);
			updateIconLife.color = new Color (1, 1, 1, 0.4f);
			updateIconWeight.color = new Color (1, 1, 1, 0.4f);
			updateLifeBtn.GetComponent<Image> ().sprite = updateUnButtonSprite;
			updateSpeedBtn.GetComponent<Image> ().sprite = updateUnButtonSprite;
			updateWeightBtn.GetComponent<Image> ().sprite = updateUnButtonSprite;
		} else {
			weaponObj.SetActive (true);
			viewAdButton.SetActive (false);
			unlockButton.SetActive (false);
			weaponsButton.SetActive (true);
			selectCarButton.SetActive (true);
			lockImg.SetActive (false);
			updateIconSpeed.color = new Color (2 / 255f, 201 / 255f, 194 / 255f, 1f);  
			updateIconLife.color = new Color (2 / 255f, 201 / 255f, 194 / 255f, 1f); 
			updateIconWeight.color = new Color (2 / 255f, 201 / 255f, 194 / 255f, 1f); 
			updateLifeBtn.GetComponent<Image> ().sprite = updateButtonSprite;
			updateSpeedBtn.GetComponent<Image> ().sprite = updateButtonSprite;
			updateWeightBtn.GetComponent<Image> ().sprite = updateButtonSprite;
		}
	}

	//switch
	public void pre(){
		SoundManager.instance.PlayButton ();
		// Index 0 is the first car. After stepping back, the next arrow is shown again, since the
		// car now on screen cannot be the last one.
		if (selectCarIndex <= 0) {
			return;
		}
		selectCarIndex--;
		updateCarAllState ();
		if (selectCarIndex == 0) {
			preButton.SetActive (false);
		}
		else{
			nextButton.SetActive (true);
		}
	}
	public void next(){
		SoundManager.instance.PlayButton ();
		// Paging stops at carTotalNum, the highest index this screen reaches. After stepping
		// forward, the previous arrow is shown again unless the last car was reached.
		if (selectCarIndex >= PrefsManager.carTotalNum) {
			return;
		}
		selectCarIndex ++;
		updateCarAllState ();
		if (selectCarIndex == PrefsManager.carTotalNum) {
			nextButton.SetActive (false);
		}
		else{
			preButton.SetActive (true);
		}
	}

	//back
	public void back(){
		SoundManager.instance.PlayButton ();
		// Leaves without saving selectCarIndex, so the previously saved current car stays in
		// effect.
		SceneManager.LoadScene ("HomeScene");
	}

	public void selectWeaponClick(){
		SoundManager.instance.PlayButton ();
		// Saving the index lets Start reopen on this car when SelectWeapon loads SelectCarScene
		// again.
		PrefsManager.setCurrentCarIndex (selectCarIndex);
		SceneManager.LoadScene ("SelectWeaponScene");
	}

	public void selectCarClick(){
		SoundManager.instance.PlayButton ();
		PrefsManager.setCurrentCarIndex (selectCarIndex);
		D.d ("selectcarindex=="+selectCarIndex);
		SceneManager.LoadScene ("HomeScene");
	}

	//view ad
	public void viewAd(){
		SoundManager.instance.PlayButton ();
		// This only requests the ad. Progress is counted in viewAdCallBack once SdkCallback
		// receives the matching finished event.
		GSdk.instance.myQuestAndDisplay (Adsit.unlockCarAdSiteStr);
	}

	public void viewAdCallBack(){
		// Each finished view raises the persistent counter. At 2 or more views the car on screen
		// is unlocked; for example, counts 1 and then 2 change the label from x 1 to x 0 and
		// unlock the car.
		PrefsManager.SetUnlockCarAdNum (PrefsManager.getUnlockCarAdNum () + 1);
		watchAdNumText.text = "x "+(2-PrefsManager.getUnlockCarAdNum ());
		if (PrefsManager.getUnlockCarAdNum () >= 2) {
			PrefsManager.setUnlockCarIndex (selectCarIndex);
			setLevelUnlockUi (false);
		}
	}

	public void excutiveCar(){
		// On a successful purchase the IAP panel calls unlock, which for the car at carTotalNum
		// only switches the screen to the unlocked layout.
		noAdPanel.GetComponent<IAPManager> ().buySuccessCallBack = unlock;
		noAdPanel.SetActive (true);
	}
}
