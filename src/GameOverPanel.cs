/*
 * End-of-round panel that shows rank, kills and coin reward and runs the revive and
 * coin-multiplier ad flow. GameScene.gameOver activates it, calls initPanel, then calls either
 * showReverseButton on the first loss or showDoubleButton. The revive countdown ends in
 * showDoubleButton unless the revive or cancel button stops it first. Ad results arrive as events
 * registered in Start and are filtered by the ad site in their JSON payload, leading to
 * gameGoOnCallBack or doubleCoinsCallBack. Coins are banked only by doubleCoinsCallBack and
 * continueGame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;
public class GameOverPanel : MonoBehaviour {
    public Text rankText;

    public Text killNumText;

    public Text coinOverGetNumText;
    public GameObject reverseObj;
    public GameObject doubleCoinObj;
    public GameObject reverseAdButton;
    public GameObject doubleAdButton;
    public GameObject cancelReverseButton;
    public GameObject goOnGameButton;
    public Image timeCountImage;
    /// <summary>
    /// Set by initPanel; saveGameData and the coin methods read these later, so initPanel must run
    /// before them.
    /// </summary>
    private int killNum;
    private int coinNum;
    
   
    public GameScene gameScene;
    public GameObject noAdPanel;


    void Start () {
        // Clears every callback in the event manager before registering, so listeners added
        // elsewhere are dropped. Start runs once per object, so reactivating the panel after a
        // revive does not register twice.
        GSdk.instance.eventMgr.removeAllEventCallBack();
        GSdk.instance.eventMgr.AddEvent(EventName.AdMoiveEnd, new EventMgr.EventCallBack(SdkCallbackDouble));
        GSdk.instance.eventMgr.AddEvent(EventName.AdClose, new EventMgr.EventCallBack(SdkCallbackReverse));

        // Endless pulse from scale 1.0 to 1.2 and back, 0.6 s per cycle, created only once in
        // Start.
        Sequence seqReverse = DOTween.Sequence();
        seqReverse.Append(reverseAdButton.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f));
        seqReverse.Append(reverseAdButton.transform.DOScale(new Vector3(1, 1, 1), 0.3f));
        seqReverse.SetLoops(-1);

        Sequence seqDouble = DOTween.Sequence();
        seqDouble.Append(doubleAdButton.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f));
        seqDouble.Append(doubleAdButton.transform.DOScale(new Vector3(1, 1, 1), 0.3f));
        seqDouble.SetLoops(-1);

    }
    public void initPanel(int rankIndex, int killNum)
    {
        this.killNum = killNum;
        killNumText.text = killNum + "";
        // The denominator counts the NPCs plus the player's car, e.g. with 9 NPCs a rank of 3
        // reads 3/10.
        rankText.text = rankIndex+"/"+(PrefsManager.carNpcNum+1);
        
        coinNum= PrefsManager.getRightGetCoinNum(killNum,rankIndex);
        D.d("------------===+="+ coinNum);
    }
    public void gameGoOnCallBack()
    {

        this.gameObject.SetActive(false);
        gameScene.gameResume();
        
    }
    public void doubleCoinsCallBack()
    {
        // continueGame later adds the base coinNum, so with coinNum 50 this adds 150 for a total
        // of 200, matching the 4× figure shown.
        PrefsManager.addCoins((coinNum)*3);
        coinOverGetNumText.text = (coinNum *4) +"";
        D.d("------------==="+ coinNum);
        doubleAdButton.SetActive(false);
    }
    public void continueGame()
    {
        PrefsManager.addCoins(coinNum);
        // Coins are added before the scene load, so the base reward is saved before leaving.
        SceneManager.LoadScene("SelectCarScene");
    }


    public void cancelReverseClick()
    {
        SoundManager.instance.PlayButton();
        // Stops the countdown so its onComplete does not call showDoubleButton a second time.
        timeCountImage.DOKill();
        showDoubleButton();
    }
    public void showReverseButton()
    {
        reverseObj.SetActive(true);
        doubleCoinObj.SetActive(false);
        goOnGameButton.SetActive(false);
        cancelReverseButton.SetActive(true);
        // Drains the fill to 0 over 4.5 s; if nothing stops it, the panel falls through to the
        // coin screen. viewReverseAd resets the fill to 1 for the next showing.
        timeCountImage.DOFillAmount(0, 4.5f).onComplete = () =>
        {
            showDoubleButton();
        };
    }
    public void showDoubleButton()
    {
        goOnGameButton.SetActive(true);
        cancelReverseButton.SetActive(false);
        reverseObj.SetActive(false);
        doubleCoinObj.SetActive(true);
        coinOverGetNumText.text = coinNum + "";
        // Stats and ad counters are saved when the coin screen appears, not when a revive is
        // accepted.
        saveGameData();
    }

    void saveGameData()
    {
        PrefsManager.setTotalKillNum(PrefsManager.getTotalKillNum() + killNum);
        // Strictly greater, so tying the record does not rewrite it.
        if (killNum > PrefsManager.getHighKillNum())
        {
            PrefsManager.setHighKillNum(killNum);
        }
        if (!PrefsManager.isSubcripted())
        {
            viewPerAd();
            // The counter cycles 1, 2, 3, 4; on reaching 4 it resets to 0 and shows noAdPanel, so
            // every fourth non-subscriber game over opens it.
            int time = PrefsManager.getGameOverTime();
            PrefsManager.setGameOverTime(time + 1);
            if (PrefsManager.getGameOverTime() >= 4)
            {
                PrefsManager.setGameOverTime(0);
                noAdPanel.SetActive(true);
            }
           
        }
    }
    public void reverseButtonClick()
    {
        SoundManager.instance.PlayButton();
        timeCountImage.DOKill();
        viewReverseAd();
    }
    public void doubleButtonClick()
    {
        SoundManager.instance.PlayButton();
        viewDoubleAd();
        
    }

    public void viewReverseAd()
    {
        timeCountImage.DOKill();
        timeCountImage.fillAmount = 1;
        GSdk.instance.myQuestAndDisplay(Adsit.ReviveAdSiteStr);
    }
    public void viewDoubleAd()
    {
        GSdk.instance.myQuestAndDisplay(Adsit.DoubleCoinAdSiteStr);
    }
    private void viewPerAd()
    {
        SoundManager.instance.PlayButton();
        GSdk.instance.myQuestAndDisplay(Adsit.PlayingAdSiteStr);
    }
    void SdkCallbackReverse(int id, System.Object param)
    {
       
        // The payload is a JSON string; a site mismatch means the event belongs to another ad and
        // is ignored.
        string paramsObj = (string)param;
        AdsitData adsitData = JsonUtility.FromJson<AdsitData>(paramsObj);
       
        // Revive is granted on the AdClose event, while the coin reward in SdkCallbackDouble waits
        // for AdMoiveEnd.
        if (adsitData !=  null && adsitData.adSite == Adsit.ReviveAdSiteStr)
        {
            D.d("-------------reverse ad-------callback");
            gameGoOnCallBack();
        }

    }
    void SdkCallbackDouble(int id, System.Object param)
    {
        string paramsObj = (string)param;
        AdsitData adsitData = JsonUtility.FromJson<AdsitData>(paramsObj);
        if (adsitData !=  null && adsitData.adSite == Adsit.DoubleCoinAdSiteStr)
        {
            D.d("-------------double ad-------callback");
            doubleCoinsCallBack();
        }

    }
}
