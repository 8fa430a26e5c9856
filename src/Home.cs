/*
 * Drives the home screen from saved progress and keeps its ad and purchase panels in step with
 * that progress. Start slides in the side panels and fills in the stats. It builds three
 * 15-segment level bars, handles first launch and the consent and tutorial gating, shows the
 * current car with its weapon, and registers for ad-finished events. The tutorial buttons chain
 * one into the next and end on the no-ads panel. Finishing the coin ad site pays coins through
 * SdkCallback, and a successful purchase hides the no-ads button through a callback handed to the
 * panel's IAPManager.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Home : MonoBehaviour {
    public Text coinNumText;

    public GameObject SpeedObj;
    public GameObject LifeObj;
    public GameObject WeightObj;

    public Text victoryNum;
    public Text highKillNum;
    public Text totalKillNum;

    public GameObject levelSegFab;
    /// <summary>
    /// Start fills these lists, and list index i is the segment for level i of that stat.
    /// </summary>
    List<GameObject> speedLevelObjs;
    List<GameObject> lifeLevelObjs;
    List<GameObject> weightLevelObjs;

    public Image carRoleImage;

    public GameObject nickNamePanel;
    public Text nickNameText;
    public InputField nickNameInput;

    public List<GameObject> weaponImageFabs;

    public GameObject propObj;
    public GameObject stateObj;

    public GameObject policyPancel;
    public GameObject GPDRPanel;
    public GameObject noAdsPanel;

    public GameObject instructPanel;
    public GameObject instruct1;
    public GameObject instruct2;
    public GameObject instruct3;

    public GameObject exitPanel;

    public GameObject noAdButton;
    public GameObject adButton;

    // Use this for initialization
    void Start () {
        // The ad button pulses forever: 0.35s down to 0.9 scale, then 0.35s back, and SetLoops(-1)
        // repeats the 0.7s cycle.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(adButton.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.35f));
        mySequence.Append(adButton.transform.DOScale(new Vector3(1, 1, 1), 0.35f));
        mySequence.SetLoops(-1);
        hideOrShowNoADButton();
        closeNoAdsPanel();
        instruct1.SetActive(false);
        instruct2.SetActive(false);
        instruct3.SetActive(false);
        instructPanel.SetActive(false);

        // Both side panels start 150 units off to the side, propObj to the left and stateObj to
        // the right, then tween back to their saved positions over 0.5s.
        Vector3 orinalPos = propObj.transform.localPosition;
        propObj.transform.localPosition = new Vector3(orinalPos.x-150,orinalPos.y, orinalPos.z);
        propObj.transform.DOLocalMoveX(orinalPos.x, 0.5f).SetEase(Ease.OutQuad);

        Vector3 orinalPos2 = stateObj.transform.localPosition;
        stateObj.transform.localPosition = new Vector3(orinalPos2.x + 150, orinalPos2.y, orinalPos2.z);
        stateObj.transform.DOLocalMoveX(orinalPos2.x, 0.5f).SetEase(Ease.OutQuad);

        victoryNum.text = PrefsManager.getVectoryNum()+"";
        highKillNum.text = PrefsManager.getHighKillNum()+"";
        totalKillNum.text = PrefsManager.getTotalKillNum()+"";
        nickNameText.text = PrefsManager.getYourNickName();

        speedLevelObjs = new List<GameObject>();
        lifeLevelObjs = new List<GameObject>();
        weightLevelObjs = new List<GameObject>();
        // Each pass adds one segment to each bar, spaced 15 units from x 60, so segment 0 sits at
        // 60 and segment 14 at 270. Instantiate takes the position as world space, so
        // localPosition is set again to place the segment relative to its bar.
        for (int i = 0; i < 15; i++) {
            Vector3 vec = new Vector3(60+i*15,0,0);
            GameObject obj = Instantiate(levelSegFab, vec, Quaternion.identity, SpeedObj.transform);
            obj.transform.localPosition = vec;
            speedLevelObjs.Add(obj);

            GameObject obj2 = Instantiate(levelSegFab, vec, Quaternion.identity, LifeObj.transform);
            obj2.transform.localPosition = vec;
            lifeLevelObjs.Add(obj2);

            GameObject obj3 = Instantiate(levelSegFab, vec, Quaternion.identity, WeightObj.transform);
            obj3.transform.localPosition = vec;
            weightLevelObjs.Add(obj3);
        }

        int currentCarIndex = PrefsManager.getCurrentCarIndex();
        Color lightColor = new Color(118 / 255.0f, 247 / 255.0f, 153 / 255.0f, 1);
        Color darkColor = new Color(1, 1, 1, 0.4f);
        // Indices 0 through the current level are lit, and indices above the max level are dimmed;
        // the ones between keep the prefab colour. With level 3 and max 9, segments 0-3 are light,
        // 4-9 are unchanged and 10-14 are dim.
        for (int i = 0; i <= PrefsManager.getSpeedLevel(currentCarIndex); i++) {
            speedLevelObjs[i].GetComponent<Image>().color = lightColor;
        }
        for (int i = PrefsManager.getMaxSpeedLevel(currentCarIndex)+1; i < 15; i++) {
            speedLevelObjs[i].GetComponent<Image>().color = darkColor;
        }

        for (int i = 0; i <= PrefsManager.getLifeLevel(currentCarIndex); i++) {
            lifeLevelObjs[i].GetComponent<Image>().color = lightColor;
        }
        for (int i = PrefsManager.getMaxLifeLevel(currentCarIndex)+1; i < 15; i++) {
            lifeLevelObjs[i].GetComponent<Image>().color = darkColor;
        }

        for (int i = 0; i <= PrefsManager.getWeightLevel(currentCarIndex); i++) {
            weightLevelObjs[i].GetComponent<Image>().color = lightColor;
        }
        for (int i = PrefsManager.getMaxWeightLevel(currentCarIndex)+1; i < 15; i++) {
            weightLevelObjs[i].GetComponent<Image>().color = darkColor;
        }

        PrefsManager.showlaunch();

        // A "first" value of 0 marks a first launch. DeleteAll wipes every pref, so the flag has
        // to be set after it, and car 0 is then unlocked again.
        if (PlayerPrefs.GetInt("first", 0) == 0) {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("first",1);
            PrefsManager.setUnlockCarIndex(0);
            showGPDRPanel();
        }

        // Until consent is accepted, the consent panel and tutorial step 1 are shown. Otherwise
        // "showhomead" lets the launch and banner ads be requested only once, and the flag is
        // cleared before the request. Subscribed players skip the ads, and the banner is requested
        // and then hidden.
        if (!PrefsManager.getIsAccept()) {
            showGPDRPanel();
            instructPanel.SetActive(true);
            instruct1.SetActive(true);
        }else if (PlayerPrefs.GetInt("showhomead", 1) == 1) {
            PlayerPrefs.SetInt("showhomead",0);
            if (!PrefsManager.isSubcripted()) {
                GSdk.instance.myQuestAndDisplay(Adsit.launchAdSiteStr);
                GSdk.instance.myQuestAndDisplay(Adsit.bannerAdSiteStr);
                GSdk.instance.setAdsiteVisible(Adsit.bannerAdSiteStr,false);
            }
        }

        D.d("carindex==="+currentCarIndex);
        carRoleImage.GetComponent<Image>().sprite = GameManager.instance.carSprites[currentCarIndex];
        carRoleImage.SetNativeSize();
        // Cars at index 5 and above are drawn 1.2x larger after SetNativeSize.
        if (currentCarIndex >= 5) {
            carRoleImage.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        }else {
            carRoleImage.transform.localScale = new Vector3(1.0f, 1.0f, 1);
        }
        // The weapon is parented to the car image, so it inherits the car's scale. With cars 5-7,
        // weapons 0, 1 and 4 are raised 20 units; with any other car their scale is reset to 1.
        GameObject weaponImageFab = Instantiate(weaponImageFabs[PrefsManager.getCurrentWeaponIndex()],carRoleImage.transform);
        int wIndex = PrefsManager.getCurrentWeaponIndex();
        if (currentCarIndex == 5 || currentCarIndex == 6 || currentCarIndex == 7 ) {
            if (wIndex == 0 || wIndex == 1 || wIndex == 4) {
                weaponImageFab.transform.localPosition += new Vector3(0, 20, 0);
            }
        } else {
            if (wIndex == 0 || wIndex == 1 || wIndex == 4) {
                weaponImageFab.transform.localScale = new Vector3(1,1,1);
            }
        }

        updateCoinNumText();
        // All event callbacks are cleared before SdkCallback is added, so only this screen's
        // handler receives AdMoiveEnd.
        GSdk.instance.eventMgr.removeAllEventCallBack();
        GSdk.instance.eventMgr.AddEvent(EventName.AdMoiveEnd, SdkCallback);
        GSdk.instance.AdAvailable(Adsit.earnCoinSiteStr, 0);
        GSdk.instance.setAdsiteVisible(Adsit.bannerAdSiteStr, false);
    }

    /// <summary>
    /// next1, next2 and next3 step through the three tutorial pages, and the last one opens the
    /// no-ads panel.
    /// </summary>
    public void next1() {
        instruct1.SetActive(false);
        instruct2.SetActive(true);
    }

    public void next2() {
        instruct2.SetActive(false);
        instruct3.SetActive(true);
    }

    public void next3() {
        instruct3.SetActive(false);
        instructPanel.SetActive(false);
        showNoAdsPanel();
    }

    public void updateCoinNumText() {
        coinNumText.text = PrefsManager.getCoinsNum()+"";
    }

    public void showNickPanel() {
        SoundManager.instance.PlayButton();
        nickNamePanel.SetActive(true);
        nickNameInput.text = PrefsManager.getYourNickName();
        nickNameInput.ActivateInputField();
        // Finishing the edit saves the name through setNickNameOk.
        nickNameInput.onEndEdit.RemoveAllListeners();
        nickNameInput.onEndEdit.AddListener(delegate { setNickNameOk(); });
    }

    public void setNickNameOk() {
        string nick = nickNameInput.text;
        // Empty input changes nothing and leaves the panel open.
        if (nick !=string.Empty && nick.Length > 0) {
            PrefsManager.setYourNickName(nick);
            nickNameText.text = nick;
            nickNamePanel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update () {
        // Escape is also what the Android back button reports, so back opens the exit
        // confirmation.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            exitPanel.SetActive(true);
        }
    }

    public void exit() {
        Application.Quit();
    }

    public void closeExitPanel() {
        exitPanel.SetActive(false);
    }

    public void startGame() {
        SoundManager.instance.PlayFight();
        SceneManager.LoadScene("Game");
    }

    public void myCars() {
        SoundManager.instance.PlayButton();
        SceneManager.LoadScene("SelectCarScene");
    }

    public void viewAd() {
        SoundManager.instance.PlayButton();
        GSdk.instance.myQuestAndDisplay(Adsit.earnCoinSiteStr);
    }

    public void viewAdCallBack() {
        PrefsManager.addCoins(PrefsManager.viewAdPrizeCoinNum);
        updateCoinNumText();
    }

    /// <summary>
    /// The event parameter is read as AdsitData JSON. Only the earn-coin ad site pays
    /// PrefsManager.viewAdPrizeCoinNum, and events from other sites are ignored.
    /// </summary>
    private void SdkCallback(int id, System.Object param) {
        string str = (string)param;
        AdsitData adsitData = JsonUtility.FromJson<AdsitData>(str);
        if (adsitData != null) {
            if (adsitData.adSite == Adsit.earnCoinSiteStr) {
                D.d("-------------home ad-------callback");
                viewAdCallBack();
            }
        }
    }

    public void showGPDRPanel() {
        GPDRPanel.SetActive(true);
    }

    /// <summary>
    /// Closing consent makes the same once-only launch and banner ad request that Start makes for
    /// players who have already accepted.
    /// </summary>
    public void closeGPDRPanel() {
        GPDRPanel.SetActive(false);
        if (PlayerPrefs.GetInt("showhomead", 1) == 1) {
            PlayerPrefs.SetInt("showhomead", 0);
            if (!PrefsManager.isSubcripted()) {
                GSdk.instance.myQuestAndDisplay(Adsit.launchAdSiteStr);
                GSdk.instance.myQuestAndDisplay(Adsit.bannerAdSiteStr);
                GSdk.instance.setAdsiteVisible(Adsit.bannerAdSiteStr, false);
            }
        }
    }

    public void showPolicyPanel() {
        policyPancel.SetActive(true);
    }

    public void closePolicyPanel() {
        policyPancel.SetActive(false);
    }

    public void showNoAdsPanel() {
        // Assigning the callback replaces any earlier one, so after a successful purchase the
        // no-ads button is re-checked and hidden.
        noAdsPanel.GetComponent<IAPManager>().buySuccessCallBack = hideOrShowNoADButton;
        noAdsPanel.SetActive(true);
    }

    public void closeNoAdsPanel() {
        noAdsPanel.SetActive(false);
    }

    /// <summary>
    /// The button stays visible only while the subscription flag is false.
    /// </summary>
    void hideOrShowNoADButton() {
        if (PrefsManager.isSubcripted()) {
            noAdButton.SetActive(false);
        } else {
            noAdButton.SetActive(true);
        }
    }

}
