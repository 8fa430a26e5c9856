/*
 * The ad SDK's site keys, one per place the game shows an ad, and the request time of the latest
 * request for each site, which GSdk sets before asking for an ad and compares when the SDK answers.
 */
using System;

public class Adsit
{
    public static string launchAdSiteStr = "launch";
    public static string bannerAdSiteStr = "banner";
    public static string ReviveAdSiteStr = "revive";
    public static string DoubleCoinAdSiteStr = "double_coin";
    public static string earnCoinSiteStr = "earn_coin";
    public static string unlockCarAdSiteStr = "unlock_car";
    public static string unlockWeaponAdSiteStr = "unlock_weapon";
    public static string PlayingAdSiteStr = "playing";

    public static long launchTimePara;
    public static long bannerTimePara;
    public static long ReviveTimePara;
    public static long DoubleCoinTimePara;
    public static long earnCoinTimePara;
    public static long unlockCarTimePara;
    public static long unlockWeaponTimePara;
    public static long playingTimePara;
}

/// <summary>
/// The JSON that the ad SDK sends with each callback.
/// </summary>
[Serializable]
public class AdsitData
{
    public string adSite;
    public long adReqTime;
}
