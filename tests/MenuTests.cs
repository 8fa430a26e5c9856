/*
 * Drives the menus through the World host: first launch, consent, tutorial, nickname, coin ad, the
 * store, the garage and the weapon shop. Tests find UI by object name with Text, Shown and Bar and
 * read saved progress through PrefsManager. The store is the host's unpaid default unless a test
 * swaps UnityPurchasing.storeFactory for PaidStore. That swap is undone in a finally block so the
 * static factory never leaks into later tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The home screen, the garage and the weapon shop, played through the host.</summary>
public class MenuTests : World
{
    /// <summary>
    /// Level bar segments are compared to these colours by exact equality, light and dim being the
    /// two states the bars show.
    /// </summary>
    static readonly Color light = new Color(118 / 255f, 247 / 255f, 153 / 255f, 1), dim = new Color(1, 1, 1, 0.4f);

    /// <summary>
    /// Saved coins and an unlocked car 3 are wiped by a first launch: counters read 0, the name
    /// reads yourname, only car 0 of the two is unlocked. Consent and tutorial page one show. The
    /// speed bar has 15 segments, the first five light and those from the ninth on dim.
    /// </summary>
    [Fact]
    public void FirstLaunchWipesProgressAndShowsConsentTutorialStatsAndCar()
    {
        PlayerPrefs.SetInt("coinnum", 50);
        PrefsManager.setUnlockCarIndex(3);
        Launch();
        Assert.Equal(new[] { "0", "0", "0", "0", "yourname" }, new[] { "CoinNum", "VictoryNum", "HighKillNum", "TotalKillNum", "NickName" }.Select(Text));
        Assert.True(PrefsManager.getUnlockByCarIndex(0) && !PrefsManager.getUnlockByCarIndex(3));
        Assert.True(Shown("GPDRPanel") && Shown("Instruct1") && !Shown("Instruct2"));
        Color[] speed = Bar("SpeedBar");
        Assert.Equal(15, speed.Length);
        Assert.True(speed.Take(5).All(c => c.Equals(light)) && speed.Skip(8).All(c => c.Equals(dim)));
        Assert.Equal("car0", GameObject.Find("CarImage").GetComponent<Image>().sprite.name);
        Assert.True(Shown("WeaponImage0(Clone)"));
    }

    /// <summary>
    /// Over two starts, each with a trip to the garage and back, every start requests the launch
    /// and banner ads exactly once, so returning home asks again for neither.
    /// </summary>
    [Fact]
    public void AfterConsentEachStartRequestsTheLaunchAndBannerAdsOnce()
    {
        Returning();
        PrefsManager.setIsAccept(true);
        for (int start = 0; start < 2; start++)
        {
            string output = Launch() + Play("Home myCars", "SelectCar back");
            Assert.Equal(1, Count(output, "ad played: launch"));
            Assert.Equal(1, Count(output, "ad played: banner"));
        }
        Assert.False(Shown("GPDRPanel"));
    }

    /// <summary>
    /// With Toggle2 off, OK is disabled and a click on it accepts nothing. With both on, it saves
    /// acceptance and closes the panel. Closing twice still requests each ad only once. The policy
    /// panel opens and closes.
    /// </summary>
    [Fact]
    public void ConsentOkNeedsBothTogglesSavesAcceptanceAndClosingRequestsAdsOnce()
    {
        Launch();
        Play("set Toggle2 false");
        Assert.False(GameObject.Find("OkButton").GetComponent<Button>().interactable);
        Assert.Contains("not interactable", Play("GPDRPanel okClick"));
        Assert.False(PrefsManager.getIsAccept());
        Play("set Toggle2 true", "GPDRPanel okClick");
        Assert.True(PrefsManager.getIsAccept());
        Assert.False(Shown("GPDRPanel"));
        string ads = Play("Home closeGPDRPanel", "Home closeGPDRPanel");
        Assert.Equal(1, Count(ads, "ad played: launch"));
        Assert.Equal(1, Count(ads, "ad played: banner"));
        Play("Home showPolicyPanel");
        Assert.True(Shown("PrivacyPolicyPanel"));
        Play("Home closePolicyPanel");
        Assert.False(Shown("PrivacyPolicyPanel"));
    }

    [Fact]
    public void TutorialStepsEndOnTheNoAdsPanel()
    {
        // Page one, then page two, then the no-ads offer once the tutorial closes.
        Launch();
        Play("Home next1");
        Assert.True(Shown("Instruct2") && !Shown("Instruct1"));
        Play("Home next2", "Home next3");
        Assert.True(!Shown("InstructPanel") && Shown("NoAdsPanel"));
    }

    /// <summary>
    /// The name field starts as yourname. Entering an empty name leaves the panel open and the old
    /// name in place; entering Ace saves and shows it and closes the panel.
    /// </summary>
    [Fact]
    public void NicknameIsSavedOnEnterAndAnEmptyNameChangesNothing()
    {
        Launch();
        Play("Home showNickPanel");
        Assert.Equal("yourname", GameObject.Find("NickNameInput").GetComponent<InputField>().text);
        Play("set NickNameInput");
        Assert.True(Shown("NickNamePanel"));
        Play("set NickNameInput Ace");
        Assert.Equal("Ace", Text("NickName"));
        Assert.Equal("Ace", PrefsManager.getYourNickName());
        Assert.False(Shown("NickNamePanel"));
    }

    /// <summary>
    /// Coins start at 0 after the first-launch wipe, so 600 is exactly one ad's pay, shown and
    /// saved.
    /// </summary>
    [Fact]
    public void WatchingTheCoinAdPays600AndButtonsAndStartPlayTheirSounds()
    {
        Launch();
        Assert.Contains("sound: button", Play("Home viewAd"));
        Assert.Equal("600", Text("CoinNum"));
        Assert.Equal(600, PrefsManager.getCoinsNum());
        Assert.Contains("sound: fight", Play("Home startGame"));
    }

    /// <summary>
    /// The default store fails the purchase, so there is no subscription and car 8 stays locked.
    /// </summary>
    [Fact]
    public void TheStoreAnswersUnpaidAndUnlocksNothing()
    {
        Launch();
        Play("Home showNoAdsPanel");
        Assert.Contains("OnPurchaseFailed", Play("NoAdsPanel myBuy"));
        Assert.False(PrefsManager.isSubcripted() || PrefsManager.getUnlockByCarIndex(8));
        Play("NoAdsPanel closeNoAdPanel");
        Assert.False(Shown("NoAdsPanel"));
    }

    /// <summary>
    /// InitiatePurchase writes a receipt carrying the product id and a purchaseState of 0 and
    /// passes the product straight to ProcessPurchase, so a buy completes within the same command.
    /// </summary>
    class PaidStore : Store
    {
        public PaidStore(IStoreListener listener, ProductCollection products) : base(listener, products) { }

        public override void InitiatePurchase(Product product)
        {
            product.receipt = "{\"productId\":\"" + product.definition.id + "\",\"purchaseState\":0}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }

    /// <summary>
    /// A paid buy subscribes, unlocks car 8 and weapon 6, and hides the no-ads button and offer.
    /// The next launch pays 1000 coins, the one after pays nothing more that day, and no ad plays
    /// from home through 10 frames of battle.
    /// </summary>
    [Fact]
    public void APaidPurchaseSubscribesUnlocksAndPaysASubscriberDailyWithoutAds()
    {
        var unpaid = UnityPurchasing.storeFactory;
        UnityPurchasing.storeFactory = (listener, products) => new PaidStore(listener, products);
        try
        {
            Launch();
            // Consent is accepted first, then the offer is opened and bought.
            Play("GPDRPanel okClick", "Home showNoAdsPanel", "NoAdsPanel myBuy");
        }
        finally { UnityPurchasing.storeFactory = unpaid; }
        Assert.True(PrefsManager.isSubcripted());
        Assert.True(PrefsManager.getUnlockByCarIndex(8) && PrefsManager.getWeaponUnlockState(6));
        Assert.False(Shown("NoAdButton") || Shown("NoAdsPanel"));
        Launch();
        Assert.Equal("1000", Text("CoinNum"));
        Launch();
        Assert.Equal(1000, PrefsManager.getCoinsNum());
        Assert.DoesNotContain("ad played", Play("Home closeGPDRPanel", "Home startGame", "frames 10"));
    }

    /// <summary>
    /// Escape shows the exit panel and closing hides it. Escape then exit sets the engine's quit
    /// flag.
    /// </summary>
    [Fact]
    public void EscapeOpensTheExitPanelWhichClosesOrQuits()
    {
        Launch();
        Play("key Escape");
        Assert.True(Shown("ExitPanel"));
        Play("Home closeExitPanel");
        Assert.False(Shown("ExitPanel"));
        Play("key Escape", "Home exit");
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// Car 0 shows no back button, no lock and a speed cost of 50. Car 2 is locked at 2000 with no
    /// weapons button, a speed cost of 200, and its speed bar is white at segment 10 and dim after
    /// it. Car 8 swaps next and unlock for the exclusive offer, whose unpaid buy leaves it locked.
    /// Car 7 costs 4000.
    /// </summary>
    [Fact]
    public void GarageWalksTheCarsWithCostLockAndLevels()
    {
        Launch();
        Play("Home myCars");
        Assert.False(Shown("PreButton") || Shown("LockTitle"));
        Assert.Equal("50", Text("SpeedCost"));
        Play("SelectCar next", "SelectCar next");
        Assert.Equal("2000", Text("UnlockCost"));
        Assert.True(Shown("LockTitle") && Shown("UnlockButton") && !Shown("WeaponsButton"));
        Assert.Equal("200", Text("SpeedCost"));
        Assert.True(Bar("SpeedBar").Skip(11).All(c => c.Equals(dim)) && Bar("SpeedBar")[10].Equals(new Color(1, 1, 1, 1)));
        for (int i = 0; i < 6; i++) Play("SelectCar next");
        Assert.Equal("car8", GameObject.Find("CarImage").GetComponent<Image>().sprite.name);
        Assert.True(Shown("ExclusiveCarButton") && !Shown("NextButton") && !Shown("UnlockButton"));
        Play("SelectCar excutiveCar");
        Assert.Contains("OnPurchaseFailed", Play("NoAdsPanel myBuy"));
        Assert.True(Shown("LockTitle"));
        Play("SelectCar pre");
        Assert.Equal("4000", Text("UnlockCost"));
    }

    /// <summary>
    /// With 2500 coins, a speed upgrade on locked car 2 spends nothing. Unlocking car 2 leaves 500,
    /// too little for car 3. Back on car 0, four life presses take the level from 4 to 7 for 50 +
    /// 100 + 200 = 350, so the fourth, at full, buys nothing and 150 remains. Three weight presses
    /// then reach level 6 and spend the rest.
    /// </summary>
    [Fact]
    public void UnlockAndUpgradesSpendCoinsOnlyWhenThereAreEnough()
    {
        Returning();
        PrefsManager.addCoins(2500);
        Launch();
        Play("Home myCars", "SelectCar next", "SelectCar next", "SelectCar updateSpeed");
        Assert.Equal(2500, PrefsManager.getCoinsNum());
        Play("SelectCar unlock");
        Assert.True(PrefsManager.getUnlockByCarIndex(2) && Shown("WeaponsButton") && !Shown("LockTitle"));
        Assert.Equal("500", Text("CoinNum"));
        Play("SelectCar next", "SelectCar unlock");
        Assert.False(PrefsManager.getUnlockByCarIndex(3));
        Play("SelectCar pre", "SelectCar pre", "SelectCar pre");
        for (int i = 0; i < 4; i++) Play("SelectCar updateLife");
        Assert.Equal(7, PrefsManager.getLifeLevel(0));
        Assert.Equal("full", Text("LifeCost"));
        Assert.Equal(500 - 50 - 100 - 200, PrefsManager.getCoinsNum());
        Play("SelectCar updateWeight", "SelectCar updateWeight", "SelectCar updateWeight");
        Assert.Equal(6, PrefsManager.getWeightLevel(0));
        Assert.Equal(0, PrefsManager.getCoinsNum());
    }

    /// <summary>
    /// Car 1's counter goes from x 2 to x 1, and the second ad unlocks it and hides the ad button,
    /// which car 3 never shows. Selecting car 1 saves index 1 and shows it at home; the weapon
    /// button opens the weapon shop.
    /// </summary>
    [Fact]
    public void CarOneUnlocksAfterTwoAdsAndTheChosenCarShowsAtHome()
    {
        Launch();
        Play("Home myCars", "SelectCar next");
        Assert.Equal("x 2", Text("WatchAdNum"));
        Play("SelectCar viewAd");
        Assert.Equal("x 1", Text("WatchAdNum"));
        Play("SelectCar viewAd");
        Assert.True(PrefsManager.getUnlockByCarIndex(1) && !Shown("ViewAdButton"));
        Assert.Contains("ViewAdButton is not shown", Play("SelectCar next", "SelectCar next", "SelectCar viewAd"));
        Assert.False(PrefsManager.getUnlockByCarIndex(3));
        Play("SelectCar pre", "SelectCar pre");
        Play("SelectCar selectCarClick");
        Assert.Equal(1, PrefsManager.getCurrentCarIndex());
        Assert.Equal("car1", GameObject.Find("CarImage").GetComponent<Image>().sprite.name);
        Play("Home myCars", "SelectCar selectWeaponClick");
        Assert.True(Shown("SelectWeapon"));
    }

    /// <summary>
    /// Weapon 3 shows Circular Saw at 1500 with damage 30. Dragging the bar to 0.3 picks the
    /// Machine Gun, and button 5 scrolls to the end. Unlocking weapon 2 takes 1000 down to 200, so
    /// it cost 800. Two ads unlock weapon 1. Weapon 3 stays locked at 200 coins and has no equip
    /// button. Equipping weapon 2 saves it and returns to the garage, which reopens on it with the
    /// bar at 4/14.
    /// </summary>
    [Fact]
    public void WeaponShopPicksUnlocksAndEquips()
    {
        Returning();
        PrefsManager.addCoins(1000);
        Launch();
        Play("Home myCars", "SelectCar selectWeaponClick", "SliderControl weapon_3_click");
        Assert.Equal(new[] { "Circular Saw", "1500", "30" }, new[] { "WeaponName", "WeaponCost", "Damage" }.Select(Text));
        Play("SliderControl OnPointerDown", "set Scrollbar 0.3", "SliderControl OnPointerUp");
        Assert.Equal("Machine Gun", Text("WeaponName"));
        Play("SliderControl OnButtonClick 5", "frames 60");
        Assert.Equal(1f, GameObject.Find("Scrollbar").GetComponent<Scrollbar>().value);
        Play("SelectWeapon unlockWeapon");
        Assert.True(PrefsManager.getWeaponUnlockState(2) && !Shown("Lock2Title") && Shown("EquipButton"));
        Assert.Equal("200", Text("CoinNum"));
        Play("SliderControl weapon_1_click", "SelectWeapon viewAd", "SelectWeapon viewAd");
        Assert.True(PrefsManager.getWeaponUnlockState(1));
        Play("SliderControl weapon_3_click", "SelectWeapon unlockWeapon");
        Assert.Contains("EquipButton is not shown", Play("SelectWeapon equip"));
        Assert.Equal(0, PrefsManager.getCurrentWeaponIndex());
        Play("SliderControl weapon_2_click", "SelectWeapon equip");
        Assert.Equal(2, PrefsManager.getCurrentWeaponIndex());
        Assert.True(Shown("SelectCar"));
        Play("SelectCar selectWeaponClick", "frames 60");
        Assert.Equal(4 / 14f, GameObject.Find("Scrollbar").GetComponent<Scrollbar>().value);
        Assert.Equal("Machine Gun", Text("WeaponName"));
        Play("SelectWeapon equip");
        Assert.Equal(2, PrefsManager.getCurrentWeaponIndex());
    }
}
