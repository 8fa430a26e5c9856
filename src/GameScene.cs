/*
 * Runs the in-game HUD: a random background, banner and ad preloading, a minimap of dots mirroring
 * MainBoard's cars, and the car and kill counters. MainBoard reports car counts and the player's
 * death here. gameOver then opens GameOverPanel once per loss and offers a revive only the first
 * time, and gameResume hands control back to MainBoard after a revive.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;  
public class GameScene : MonoBehaviour {

    public MainBoard mainBoard;
    public Text killNpcNumText;
    public Text npcNumText;
    public GameObject overPanel;
    public Image mapImage;
    public GameObject npcDotFab;
    List<GameObject> mapNpcDots;
    GameObject roleDotObj;
    public bool isGamePause;
    /// <summary>
    /// True until the first game over, so only the first loss offers a revive; a win clears it too.
    /// </summary>
    bool isReverse = true;
    public GameObject bg;
    public List<Sprite> bgSprites;
    void Start()
    {
        isGamePause = false;
        // Integer overload, so bgn is 0 to 4 and bgSprites needs at least five entries.
        int bgn = Random.Range(0, 5);
        if (bgn == 5)
        {
           bgn=  4;
        }
        bg.GetComponent<SpriteRenderer>().sprite = bgSprites[bgn];
        D.d("");
        if (!PrefsManager.isSubcripted())
        {
            GSdk.instance.setAdsiteVisible(Adsit.bannerAdSiteStr, true);
            // Refreshes the banner every 20 s, passing the current time converted to a long.
            InvokeRepeating("updateBanner", 0, 20f);
        }
        GSdk.instance.AdAvailable(Adsit.ReviveAdSiteStr, 0);
        GSdk.instance.AdAvailable(Adsit.DoubleCoinAdSiteStr, 0);
        if (!PrefsManager.isSubcripted())
        {
            GSdk.instance.AdAvailable(Adsit.PlayingAdSiteStr, 0);
        }
        
       
        
        



        overPanel.SetActive(false);
        // The player's dot is tinted red. NPC dots keep the prefab colour and are made in the same
        // order as MainBoard.carNpcs, so updateMap can pair them by index.
        roleDotObj = Instantiate(npcDotFab, mapImage.transform);
        roleDotObj.GetComponent<Image>().color = new Color(1, 0, 0, 1);
        mapNpcDots = new List<GameObject>();

        for (int i=0;i< PrefsManager.carNpcNum; i++)
        {
            mapNpcDots.Add( Instantiate(npcDotFab, mapImage.transform));
            print("----------dot=="+i);
        }
        // The 0.4 s delay means MainBoard.Start has filled carNpcs before updateMap reads it.
        InvokeRepeating("updateMap", 0.4f, 0.2f);
    }
    void updateBanner()
    {
        GSdk.instance.AdAvailable(Adsit.bannerAdSiteStr, PrefsManager.ConvertDateTimeToLong(System.DateTime.Now));
    }
    public void updateMap()
    {
        List<GameObject> carNpcs = mainBoard.carNpcs;
      
        roleDotObj.transform.localPosition = getInMapPos(mainBoard.roleObj.transform.localPosition);
        for (int i=0;i< mapNpcDots.Count; i++)
        {
            if (carNpcs[i].gameObject.activeSelf)
            {
                mapNpcDots[i].transform.localPosition = getInMapPos(carNpcs[i].transform.localPosition);
            }
            else
            {
                // A dead NPC's dot is hidden rather than moved.
                mapNpcDots[i].SetActive(false);
            }
            
        }  
    }
    Vector3 getInMapPos(Vector3 v3)
    {
        // Maps the play area of ±boundX by ±boundY onto ±90 map units; e.g. x = boundX/2 gives 45.
        float x= 90 * (v3.x / PrefsManager.boundX);
        float y = 90 * (v3.y / PrefsManager.boundY);
        return new Vector3(x, y, 0);
    }
    public void updateLeftNpcNum(int leftNpcNum)
    {
        updateLeftNpcNumText(leftNpcNum);
        // leftNpcNum counts the player too, so 1 with the player alive means every NPC is gone,
        // which is a win.
        if (leftNpcNum <= 1 && mainBoard.roleObj.activeSelf)
        {
            isReverse = false;
            int vectoryNum = PrefsManager.getVectoryNum();
            PrefsManager.setVectoryNum(vectoryNum + 1);
            gameOver(leftNpcNum,true);
        }

    }

    public void gameOver(int leftNpcNum,bool isWin)
    {
        GSdk.instance.setAdsiteVisible(Adsit.bannerAdSiteStr, false);
        // The banner is hidden on every call, but everything after this is skipped while the panel
        // is already open, so a win and a death in the same moment open it once.
        if (overPanel.activeSelf)
        {
            return;
        }

        overPanel.SetActive(true);
        if (isWin)
        {
            isReverse = false;
        }
        int killNum = mainBoard.roleObj.GetComponent<CarModel>().killNum;
        // leftNpcNum is passed as the rank, meaning the number of cars still counted at this
        // moment.
        overPanel.GetComponent<GameOverPanel>().initPanel(leftNpcNum, killNum);
        if (isReverse)
        {
            overPanel.GetComponent<GameOverPanel>().showReverseButton();
            isReverse = false;
        }
        else
        {
            overPanel.GetComponent<GameOverPanel>().showDoubleButton();
        }
       
    }
  
    public void gameResume()
    {
        mainBoard.gameResumeBack();
        GSdk.instance.setAdsiteVisible(Adsit.bannerAdSiteStr, true);
    }


    

    public void updateRoleKillNum(int n)
    {
        // The parameter is ignored; the count is read from the player's CarModel.
        updateKillNumText(mainBoard.roleObj.GetComponent<CarModel>().killNum);
    }
    public void updateKillNumText(int num)
    {
        killNpcNumText.text = num + "";
    }
    public void updateLeftNpcNumText(int leftNpcNum)
    {
        npcNumText.text = leftNpcNum + "/"+(PrefsManager.carNpcNum+1);
       
    }


    void Update () {
		
	}



}
