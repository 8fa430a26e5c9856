/*
 * Scene-persistent singleton that bridges Unity to a native Android ad object through JNI. Init
 * fetches the native instance and hands it the current activity, and all queries and displays go
 * through jo. myQuestAndDisplay stamps a request time for a site and asks for display.
 * onAdAvailable displays only when the reported site and time match the stored stamp, and close
 * and completion events go out through eventMgr. D wraps Debug.Log behind a static flag.
 */
using System;
using UnityEngine;

public class GSdk : MonoBehaviour
{
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    public static GSdk instance;
    public EventMgr eventMgr;
    public delegate void MyEventCallBack();

    public MyEventCallBack myEventCallBack;

    void Awake()
    {
        // The first instance sets a pref and becomes instance; a later one destroys its own
        // GameObject.
        if (instance == null)
        {
            D.d("set show launchad-------------");
            PlayerPrefs.SetInt("showhomead", 1);//首页已经显示了launchad了

            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
        // Keeps the object across scene loads.
        DontDestroyOnLoad(this.gameObject);
        Init();
        eventMgr = new EventMgr();
    }
    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="callback"></param>
    public void setCallBack(MyEventCallBack callback)
    {
        myEventCallBack = callback;
    }
    /// <summary>
    /// 官网->setContext
    /// </summary>
    public void Init()
    {
        try
        {

            D.d("Init");

            // Any failure here, such as off Android, is caught and logged and leaves jo null. The
            // later calls check for null.
            jc = new AndroidJavaClass("com.cocoa.ad.game.GGame");
            if (jc == null)
            {
                Debug.Log("jc == null");
            }
            else
            {
                Debug.Log(jc);
            }
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            if (jo == null)
            {
                Debug.Log("jo == null");
            }
            else
            {
                Debug.Log(jo);
            }
            AndroidJavaClass jcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject joContext = jcUnity.GetStatic<AndroidJavaObject>("currentActivity");

            // Gives the native object the current activity before any ad call.
            jo.Call("setContext", joContext);
        }
        catch (Exception e)
        {
            D.d("SdkError --" + e);
        }

    }
    /// <summary>
    /// 调用基座--切换基座右上角广告入口
    /// </summary>
    /// <param name="adSiteStr">br.p.guide.top 广告位的json key值</param>
    /// <param name="b">控制 true 不可见， false可见</param>
    public void setAdsiteVisible(string adSiteStr, bool b)
    {
        // The flag is inverted: true sends 0 and false sends 1.
        jo?.Call("changeSiteVisibility", adSiteStr, b ? 0 : 1);
    }

    /// <summary>
    /// 是否有廣告商Available 
    /// </summary>
    public bool AdAvailable(string adSite, long reqTime)
    {
        D.d("<color=#4FF626>AdAvailable</color>--" + adSite);
        // Reports false when the native object is missing.
        return jo != null && jo.Call<bool>("adAvailable", adSite, reqTime);
    }

    /// <summary>
    /// 展示需要的广告产品
    /// </summary>
    /// <param name="reqTime"></param>
    public void DisplayAd(string adSite, long reqTime)
    {
        if (AdAvailable(adSite, reqTime))
        {
            D.d("<color=#4FF626>AdAvailable</color>--" + adSite);
            jo.Call("displayAd", adSite, reqTime);
        }
        else
        {
            D.d("no ads show!!!!!-----");
        }
    }
    #region 基座回调方法
    private void onAdAvailable(string param)
    {
        D.d("onAdAvailable---" + param);
        bool adAvailable = false;
        AdsitData data = JsonUtility.FromJson<AdsitData>(param);
        // A site counts only if the reported request time equals the stamp from myQuestAndDisplay;
        // stale or unknown answers are ignored.
        if (data.adSite == Adsit.launchAdSiteStr && data.adReqTime == Adsit.launchTimePara)
        {
            adAvailable = true;
        }
        else if (data.adSite == Adsit.ReviveAdSiteStr && data.adReqTime == Adsit.ReviveTimePara)
        {
            adAvailable = true;
        }
        else if (data.adSite == Adsit.DoubleCoinAdSiteStr && data.adReqTime == Adsit.DoubleCoinTimePara)
        {
            adAvailable = true;
        }
        else if (data.adSite == Adsit.earnCoinSiteStr && data.adReqTime == Adsit.earnCoinTimePara)
        {
            adAvailable = true;
        }
        else if (data.adSite == Adsit.unlockCarAdSiteStr && data.adReqTime == Adsit.unlockCarTimePara)
        {
            adAvailable = true;
        }
        else if (data.adSite == Adsit.unlockWeaponAdSiteStr && data.adReqTime == Adsit.unlockWeaponTimePara)
        {
            adAvailable = true;
        }
        else if (data.adSite == Adsit.PlayingAdSiteStr && data.adReqTime == Adsit.playingTimePara)
        {
            adAvailable = true;
        }

        if (adAvailable)
        {
            // DisplayAd asks the native side about availability again before showing.
            DisplayAd(data.adSite, data.adReqTime);
        }

    }

    private void onAdClicked(string param)
    {
        D.d("onAdClicked---" + param);
    }

    private void onAdClosed(string param)
    {
        D.d("onAdClosed---" + param);
        AdsitData data = JsonUtility.FromJson<AdsitData>(param);
        // Only the revive ad's close is forwarded, as AdClose.
        if (data.adSite == Adsit.ReviveAdSiteStr)
        {
            eventMgr.DisEvent(EventName.AdClose, param);
        }
    }
    private void onAdPlayCompleted(string param)
    {
        D.d("onAdPlayCompleted---" + param);
        AdsitData data = JsonUtility.FromJson<AdsitData>(param);
        // Play completion of any site except revive is forwarded, as AdMoiveEnd.
        if (data.adSite != Adsit.ReviveAdSiteStr)
        {
            eventMgr.DisEvent(EventName.AdMoiveEnd, param);
        }
    }
    #endregion

    //自己控制广告展示，在空闲时刻展示广告
    public void myQuestAndDisplay(string adsiteStr)
    {
        // The converted current time serves as the request id that onAdAvailable later matches.
        long dateLongNew = PrefsManager.ConvertDateTimeToLong(DateTime.Now);

        if (adsiteStr == Adsit.ReviveAdSiteStr)
        {
            Adsit.ReviveTimePara = dateLongNew;
        }
        else if (adsiteStr == Adsit.DoubleCoinAdSiteStr)
        {
            Adsit.DoubleCoinTimePara = dateLongNew;
        }
        else if (adsiteStr == Adsit.earnCoinSiteStr)
        {
            Adsit.earnCoinTimePara = dateLongNew;
        }
        else if (adsiteStr == Adsit.unlockCarAdSiteStr)
        {
            Adsit.unlockCarTimePara = dateLongNew;
        }
        else if (adsiteStr == Adsit.unlockWeaponAdSiteStr)
        {
            Adsit.unlockWeaponTimePara = dateLongNew;
        }
        else if (adsiteStr == Adsit.PlayingAdSiteStr)
        {
            Adsit.playingTimePara = dateLongNew;
        }
        else if (adsiteStr == Adsit.launchAdSiteStr)
        {
            Adsit.launchTimePara = dateLongNew;
        }
        else if (adsiteStr == Adsit.bannerAdSiteStr)
        {
            Adsit.bannerTimePara = dateLongNew;
        }
        // An unlisted site string is still displayed but has no stored stamp to match later.
        DisplayAd(adsiteStr, dateLongNew);
    }
}
/// <summary>
/// Logging helper: both overloads pass to Debug.Log only while the static debug flag is true.
/// </summary>
public class D
{
    static bool debug = true;
    public static void d(UnityEngine.Object obj)
    {
        if (debug)
        {
            Debug.Log(obj);
        }
    }

    public static void d(string str)
    {
        if (debug)
            Debug.Log(str);
    }
}
