/*
 * Checks PrefsManager's saved values and level tables, EventMgr dispatch and GSdk's ad callback
 * routing without a battle. The World constructor has already wiped PlayerPrefs, so every read
 * starts from defaults. Only the GSdk test launches, to have the GSdk object to message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules that need no scene: stored progress and tables, events, ad callbacks.</summary>
public class RulesTests : World
{
    /// <summary>
    /// Fresh cars sit at fixed starting levels below per-car maximums, such as speed 7 for car 0
    /// and life 14 for car 8. Speed value 0.06 at level 4 rises to 0.06 × 1.45 at level 9. Life
    /// gives 12 at level 5 and 30 at 14, weight 1.7 at 14, damage 1.5 at 3.
    /// </summary>
    [Fact]
    public void LevelsStartBelowEachCarsMinimumAndTablesTurnThemIntoValues()
    {
        Assert.Equal(4, PrefsManager.getLifeLevel(0));
        Assert.Equal(5, PrefsManager.getSpeedLevel(8));
        Assert.Equal(6, PrefsManager.getWeightLevel(2));
        Assert.Equal(7, PrefsManager.getMaxSpeedLevel(0));
        Assert.Equal(14, PrefsManager.getMaxLifeLevel(8));
        Assert.Equal(12, PrefsManager.getMaxWeightLevel(5));
        PrefsManager.setSpeedLevel(0, 9);
        Assert.Equal(9, PrefsManager.getSpeedLevel(0));
        Assert.Equal(0.06f * 1.45f, PrefsManager.getSpeedValue(9), 5);
        Assert.Equal(0.06f, PrefsManager.getSpeedValue(4), 5);
        Assert.Equal(12f, PrefsManager.getLifeValue(5), 4);
        Assert.Equal(30f, PrefsManager.getLifeValue(14), 4);
        Assert.Equal(1.7f, PrefsManager.getWeightValue(14), 4);
        Assert.Equal(1.5f, PrefsManager.getDamageValue(3), 4);
        // Car index 9 throws; the garage's cars run from 0 to 8.
        Assert.Throws<ArgumentOutOfRangeException>(() => PrefsManager.getLifeMinLevel(9));
    }

    /// <summary>
    /// A negative add spends: 600 - 200 = 400. The payout for arguments 3 and 10 is 300, and for 0
    /// and 24 it is 10.
    /// </summary>
    [Fact]
    public void CoinsAddUpSpendAndPayOutForKillsAndRank()
    {
        PrefsManager.addCoins(600);
        PrefsManager.addCoins(-200);
        Assert.Equal(400, PrefsManager.getCoinsNum());
        Assert.Equal(300, PrefsManager.getRightGetCoinNum(3, 10));
        Assert.Equal(10, PrefsManager.getRightGetCoinNum(0, 24));
    }

    /// <summary>
    /// Car 0 is locked in fresh prefs, though other tests' Returning unlocks it, while weapon 0 is
    /// free. The combined unlock opens car 8 and weapon 6 but not car 7 or weapon 7.
    /// </summary>
    [Fact]
    public void CarsAreLockedUntilUnlockedAndOnlyWeaponZeroIsFree()
    {
        Assert.False(PrefsManager.getUnlockByCarIndex(0));
        PrefsManager.setUnlockCarIndex(0);
        Assert.True(PrefsManager.getUnlockByCarIndex(0));
        Assert.True(PrefsManager.getWeaponUnlockState(0));
        Assert.False(PrefsManager.getWeaponUnlockState(3));
        PrefsManager.unlockWeapon(3);
        Assert.True(PrefsManager.getWeaponUnlockState(3));
        PrefsManager.unlockCarAndWeaponOne();
        Assert.True(PrefsManager.getUnlockByCarIndex(8) && PrefsManager.getWeaponUnlockState(6));
        Assert.False(PrefsManager.getUnlockByCarIndex(7) || PrefsManager.getWeaponUnlockState(7));
    }

    [Fact]
    public void ConsentAndSubscriptionReadFalseUntilSavedTrue()
    {
        Assert.False(PrefsManager.getIsAccept() || PrefsManager.isSubcripted());
        PrefsManager.setIsAccept(true);
        PrefsManager.setSubcripted(true);
        Assert.True(PrefsManager.getIsAccept() && PrefsManager.isSubcripted());
        PrefsManager.setSubcripted(false);
        Assert.False(PrefsManager.isSubcripted());
    }

    /// <summary>
    /// An unsubscribed launch pays nothing. Two subscribed launches on one day pay 1000 once.
    /// Setting the saved day to Day % 28 + 1 always names another day, such as 28 to 1 or 31 to 4,
    /// so the next launch pays again.
    /// </summary>
    [Fact]
    public void OnlyASubscriberGetsTheDailyRewardAndOnceADay()
    {
        PrefsManager.showlaunch();
        Assert.Equal(0, PrefsManager.getCoinsNum());
        PrefsManager.setSubcripted(true);
        PrefsManager.showlaunch();
        PrefsManager.showlaunch();
        Assert.Equal(1000, PrefsManager.getCoinsNum());
        PrefsManager.setLoginDay(DateTime.Now.Day % 28 + 1);
        PrefsManager.showlaunch();
        Assert.Equal(2000, PrefsManager.getCoinsNum());
    }

    /// <summary>
    /// Handlers of one event run in the order added, each given the id and the param; "a10010x"
    /// joins the letter, id and param. The AdClose handler is not called. After
    /// removeAllEventCallBack nothing runs, and raising an event with no handlers does not throw.
    /// </summary>
    [Fact]
    public void EventMgrCallsEveryHandlerOfTheEventWithItsNumber()
    {
        var mgr = new EventMgr();
        var calls = new List<string>();
        mgr.AddEvent(EventName.AdMoiveEnd, (id, param) => calls.Add("a" + id + param));
        mgr.AddEvent(EventName.AdMoiveEnd, (id, param) => calls.Add("b" + id + param));
        mgr.AddEvent(EventName.AdClose, (id, param) => calls.Add("c" + id));
        mgr.DisEvent(EventName.AdMoiveEnd, "x");
        Assert.Equal(new[] { "a10010x", "b10010x" }, calls);
        mgr.removeAllEventCallBack();
        mgr.DisEvent(EventName.AdMoiveEnd, "x");
        mgr.DisEvent(EventName.AdClick, "x");
        Assert.Equal(2, calls.Count);
    }

    [Fact]
    public void GSdkRoutesTheAdSdksCallbacks()
    {
        Launch();
        var raised = new List<EventName>();
        // The game's own handlers are cleared so only the two recording handlers react to the
        // messages.
        GSdk.instance.eventMgr.removeAllEventCallBack();
        GSdk.instance.eventMgr.AddEvent(EventName.AdMoiveEnd, (id, param) => raised.Add((EventName)id));
        GSdk.instance.eventMgr.AddEvent(EventName.AdClose, (id, param) => raised.Add((EventName)id));
        GameObject sdk = GameObject.Find("GSdk");
        // The earn-coin completion raises AdMoiveEnd; the revive completion raises nothing.
        sdk.SendMessage("onAdPlayCompleted", "{\"adSite\":\"" + Adsit.earnCoinSiteStr + "\",\"adReqTime\":1}");
        sdk.SendMessage("onAdPlayCompleted", "{\"adSite\":\"" + Adsit.ReviveAdSiteStr + "\",\"adReqTime\":1}");
        Assert.Equal(new[] { EventName.AdMoiveEnd }, raised);
        // The double-coin close raises nothing; the revive close raises AdClose.
        sdk.SendMessage("onAdClosed", "{\"adSite\":\"" + Adsit.DoubleCoinAdSiteStr + "\",\"adReqTime\":1}");
        sdk.SendMessage("onAdClosed", "{\"adSite\":\"" + Adsit.ReviveAdSiteStr + "\",\"adReqTime\":1}");
        Assert.Equal(new[] { EventName.AdMoiveEnd, EventName.AdClose }, raised);

        raised.Clear();
        Adsit.unlockCarTimePara = 5;
        // onAdAvailable for the unlock-car site raises AdMoiveEnd only when adReqTime equals
        // unlockCarTimePara: 6 against 5 raises nothing, 5 raises it.
        sdk.SendMessage("onAdAvailable", "{\"adSite\":\"" + Adsit.unlockCarAdSiteStr + "\",\"adReqTime\":6}");
        Assert.Empty(raised);
        sdk.SendMessage("onAdAvailable", "{\"adSite\":\"" + Adsit.unlockCarAdSiteStr + "\",\"adReqTime\":5}");
        Assert.Equal(new[] { EventName.AdMoiveEnd }, raised);
    }
}
