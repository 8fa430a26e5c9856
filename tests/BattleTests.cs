/*
 * Plays whole battles through the World host: each test starts a match from the home screen, takes
 * the player's car and the other cars from the board, stages a scene by hand, advances frames with
 * typed commands, then checks car fields, on-screen texts and saved progress. StartBattle must run
 * before ClearArena or the car fields are used, since FindCars fills them only then. A test that
 * starts a second match calls FindCars again. Place freezes a car where it is put, and tests
 * release it with setStop(false) only where motion is being measured.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle, started from the home screen through the host.</summary>
public class BattleTests : World
{
    /// <summary>
    /// Filled by FindCars for the current match. After a new match starts they point at the old
    /// one's objects until FindCars runs again.
    /// </summary>
    MainBoard board;
    Role role;
    List<CarNpc> npcs;

    /// <summary>
    /// Marks the player as returning and consent as given before launching, so the first-launch
    /// wipe and the consent panel stay out of the way. The returned text is what starting the match
    /// printed.
    /// </summary>
    string StartBattle()
    {
        Returning();
        PrefsManager.setIsAccept(true);
        Launch();
        string output = Play("Home startGame");
        FindCars();
        return output;
    }

    /// <summary>
    /// npcs keeps the board's own order, so npcs[0], npcs[1] and npcs[2] name the same three
    /// distinct cars for a whole test.
    /// </summary>
    void FindCars()
    {
        board = The<MainBoard>();
        role = board.roleObj.GetComponent<Role>();
        npcs = board.carNpcs.Select(c => c.GetComponent<CarNpc>()).ToList();
    }

    /// <summary>Parks every car in a row out of the way, stopped and unarmed unless told, and the diamonds in a corner.</summary>
    void ClearArena(bool disarm = true)
    {
        // Diamonds are piled in a far corner so none heals a car during a staged scene; the
        // diamond test later moves one back on purpose.
        foreach (Diamond d in Object.FindObjectsOfType<Diamond>()) d.transform.localPosition = new Vector3(-29, 29, 0);
        for (int i = 0; i < npcs.Count; i++)
        {
            // Cars are lined up 2.4 apart along y = -25 starting at x = -27; for example npcs[10]
            // lands at x = -27 + 24 = -3.
            Place(npcs[i], -27 + i * 2.4f, -25, 0);
            // Cancelling the car's pending Invoke calls is what disarms it here; the shooting test
            // passes false so the armed cars keep firing while parked.
            if (disarm) npcs[i].CancelInvoke();
        }
        // The player waits at (0, 10) facing rot 0, and staged targets go beside it at y 10.
        Place(role, 0, 10, 0);
    }

    /// <summary>
    /// DOKill comes first so no running tween moves the car after placing. rot and rotD are both
    /// set so it holds the new heading, and life is refilled to capacity. The sprite turns by rot -
    /// 90 about z, so rot 90, which is up, leaves it unrotated.
    /// </summary>
    static void Place(CarModel car, float x, float y, float rot)
    {
        car.transform.DOKill();
        car.setStop(true);
        car.rot = car.rotD = rot;
        car.lifeValue = car.lifeCapacity;
        car.transform.localPosition = new Vector3(x, y, 0);
        car.transform.rotation = Quaternion.AngleAxis(rot - 90, new Vector3(0, 0, 1));
    }

    [Fact]
    public void StartBuildsTheArenaFromTheSavedCarWeaponAndLevels()
    {
        PrefsManager.setCurrentCarIndex(3);
        PrefsManager.setCurrentWeaponIndex(4);
        PrefsManager.setLifeLevel(3, 9);
        PrefsManager.setYourNickName("Ace");
        string output = StartBattle();
        Assert.Contains("ad site banner shown", output);
        Assert.Equal("car3", role.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(4, role.carWeaponType);
        // Capacity is 1.5 times the table life of level 9, the life level saved for car 3 before
        // the start.
        Assert.Equal(1.5f * PrefsManager.getLifeValue(9), role.lifeCapacity);
        Assert.Equal("Ace", role.lifeSliderObj.GetComponent<LifeSlider>().nameText.text);
        // Of the board's cars, 24 are active and carry a weapon object, and each name shown above
        // a car comes from the game's nickname list.
        Assert.Equal(24, npcs.Count(n => n.gameObject.activeSelf && n.carWeaponObj != null));
        Assert.All(npcs, n => Assert.Contains(n.lifeSliderObj.GetComponent<LifeSlider>().nameText.text, GameManager.instance.nickNameStrs));
        // A match starts with 100 diamonds; a kill adds 10 more, as the kill test counts 110.
        Assert.Equal(100, Object.FindObjectsOfType<Diamond>().Length);
        Assert.Equal(25, Object.FindObjectsOfType<Image>().Count(i => i.transform.parent == GameObject.Find("Map").transform));
        Assert.Equal("25/25", Text("NpcNum"));
    }

    /// <summary>
    /// The joystick's (0, 1) turns the player to rot 90 within 30 frames. A boosted frame moves
    /// exactly 2.5 times a normal step. By 151 frames later the boost is over: a second press is
    /// refused, the cooldown fill is part-way, and speed is back to one step. Ending the move stops
    /// the car, and after 330 more frames the boost is ready again with an empty fill.
    /// </summary>
    [Fact]
    public void TheJoystickSteersAndStopsAndBoostIsFasterThenCoolsDown()
    {
        StartBattle();
        ClearArena();
        Place(role, 0, -15, 0);
        Play("Role OnMoveStart", "Role OnMove 0,1", "frames 30");
        Assert.Equal(90, role.rot, 3);
        float y = role.transform.localPosition.y;
        Play("frames 1");
        // step is one frame's travel at plain speed, the unit the boost checks compare against.
        float step = role.transform.localPosition.y - y;
        Assert.True(step > 0);
        Play("Role boost");
        y = role.transform.localPosition.y;
        Play("frames 1");
        Assert.Equal(2.5f * step, role.transform.localPosition.y - y, 4);
        // The boost pressed here, while cooling, must change nothing: isCanBoost stays false and
        // the next frame moves one plain step.
        Play("frames 150", "Role boost");
        Assert.False(role.isCanBoost);
        Assert.InRange(role.boostImg.fillAmount, 0.01f, 0.9f);
        y = role.transform.localPosition.y;
        Play("frames 1");
        Assert.Equal(step, role.transform.localPosition.y - y, 4);
        y = role.transform.localPosition.y;
        Play("Role OnMoveEnd", "frames 10");
        Assert.Equal(y, role.transform.localPosition.y);
        Play("frames 330");
        Assert.True(role.isCanBoost);
        Assert.Equal(0, role.boostImg.fillAmount);
    }

    /// <summary>
    /// Every car moves in the first 30 frames. Then, parked but still armed, the cars that fire
    /// within 60 frames must be exactly the active ones with weapon type 2 or 6.
    /// </summary>
    [Fact]
    public void TheOtherCarsDriveAndThoseWithGunsShoot()
    {
        StartBattle();
        Vector3[] before = npcs.Select(n => n.transform.localPosition).ToArray();
        Play("frames 30");
        Assert.All(npcs, n => Assert.NotEqual(before[npcs.IndexOf(n)], n.transform.localPosition));
        ClearArena(disarm: false);
        var shooters = new HashSet<GameObject>();
        for (int frame = 0; frame < 60; frame++)
        {
            Play("frames 1");
            // The set keeps each shooter once however many bullets it fires, and bullets are
            // sampled every frame.
            foreach (Bullet b in Object.FindObjectsOfType<Bullet>()) shooters.Add(b.carObj);
        }
        var armed = npcs.Where(n => n.gameObject.activeSelf && (n.carWeaponType == 2 || n.carWeaponType == 6)).Select(n => n.gameObject);
        // The player's own bullets are left out of the comparison.
        Assert.Equal(armed.ToHashSet(), shooters.Where(s => s != role.gameObject).ToHashSet());

        // A ramming car that reaches its waypoint already heading (up, at 90 degrees) for the next
        // one, the player, boosts. Its waypoints are random, so it tries until both are the player.
        CarNpc rammer = npcs.First(n => n.carType == GameManager.CarType.CollisionType);
        float step = 0;
        // step == 0 also means not found yet, because a rammer starting at y 0 that moved up ends
        // with y above 0.
        for (int tries = 0; tries < 200 && step == 0; tries++)
        {
            ClearArena();
            Place(rammer, 0, 0, 90);
            Place(role, 0, 0.5f, 0);
            // Redraws waypoints until the heading points straight up at the player waiting 0.5
            // above.
            do rammer.setNextGoalPlace(); while (Mathf.Abs(rammer.rotD - 90) > 0.01f);
            Place(role, 0, 15, 0);
            rammer.setStop(false);
            Play("frames 1");
            // Only a frame that kept heading 90 counts, because then the rammer's y after one
            // frame is its whole step from 0.
            if (Mathf.Abs(rammer.rotD - 90) < 0.01f) step = rammer.transform.localPosition.y;
        }
        // With speed value v for the rammer's minimum speed level, the boosted step must be 2.5v,
        // the same factor as the player's boost.
        Assert.Equal(2.5f * PrefsManager.getSpeedValue(PrefsManager.getSpeedMinLevel(rammer.carTypeIndex)), step, 4);
    }

    /// <summary>
    /// A target 1.5 to the player's right loses exactly the player's damageValue in one frame while
    /// the player stays whole. Over the next 31 frames the two are pushed apart on x, and a bump
    /// sound prints.
    /// </summary>
    [Fact]
    public void AWeaponHitDamagesKnocksBothBackAndBumps()
    {
        StartBattle();
        ClearArena();
        Place(npcs[0], 1.5f, 10, 0);
        Play("frames 1");
        Assert.Equal(npcs[0].lifeCapacity - role.damageValue, npcs[0].lifeValue, 4);
        Assert.Equal(role.lifeCapacity, role.lifeValue);
        string output = Play("frames 31");
        Assert.True(role.transform.localPosition.x < 0 && npcs[0].transform.localPosition.x > 1.5f);
        // The bump may print on either of the two next frames, so both outputs are searched.
        Assert.Contains("sound: bump", output + Play("frames 1"));
    }

    /// <summary>
    /// With weapon 2 the player's bullets hurt a car 3 to its right by whole multiples of
    /// damageValue, checked by rounding: 2 hits gives 2.000. A car stopped 0.2 under the top bound
    /// while heading up is pushed back. A diamond under a hurt car heals it and moves away.
    /// </summary>
    [Fact]
    public void BulletsDamageWallsKnockBackAndDiamondsHealAndMove()
    {
        PrefsManager.setCurrentWeaponIndex(2);
        StartBattle();
        ClearArena();
        Place(npcs[0], 3, 10, 0);
        Play("frames 60");
        Assert.True(npcs[0].lifeValue < npcs[0].lifeCapacity);
        float hits = (npcs[0].lifeCapacity - npcs[0].lifeValue) / role.damageValue;
        Assert.Equal(System.Math.Round(hits), hits, 3);

        Place(npcs[1], 0, PrefsManager.boundY - 0.2f, 90);
        Play("frames 31");
        // With collisionBackValue 2, back is 1.3 / 4 = 0.325, so y must end near boundY - 0.525.
        float back = 1.3f / (npcs[1].collisionBackValue * npcs[1].collisionBackValue);
        Assert.Equal(PrefsManager.boundY - 0.2f - back, npcs[1].transform.localPosition.y, 2);

        Diamond diamond = Object.FindObjectsOfType<Diamond>()[0];
        Place(npcs[2], 20, 0, 0);
        // Life 5 makes the heal show as 5 + diamondLifeValue.
        npcs[2].lifeValue = 5;
        diamond.transform.localPosition = new Vector3(20, 0, 0);
        Play("frames 1");
        Assert.Equal(5 + PrefsManager.diamondLifeValue, npcs[2].lifeValue, 4);
        Assert.NotEqual(new Vector3(20, 0, 0), diamond.transform.localPosition);
    }

    /// <summary>
    /// A car left with 0.1 life beside the player dies within 30 frames. It and its life bar go
    /// inactive, 10 diamonds are added, and the kill shows on the player and the counter. The rank
    /// falls to 24/25 and one map marker goes away.
    /// </summary>
    [Fact]
    public void AKilledCarExplodesDropsDiamondsCountsAsAKillAndLeaves()
    {
        StartBattle();
        ClearArena();
        Place(npcs[0], 1.5f, 10, 0);
        npcs[0].lifeValue = 0.1f;
        Play("frames 30");
        Assert.False(npcs[0].gameObject.activeSelf || npcs[0].lifeSliderObj.activeSelf);
        Assert.Equal(110, Object.FindObjectsOfType<Diamond>().Length);
        Assert.Equal(1, role.killNum);
        Assert.Equal("1", Text("KillNum"));
        Assert.Equal("24/25", Text("NpcNum"));
        Assert.Equal(24, Object.FindObjectsOfType<Image>().Count(i => i.transform.parent == GameObject.Find("Map").transform));
    }

    /// <summary>The player kills car 0, then car 1 kills the player.</summary>
    void KillOneThenDie()
    {
        ClearArena();
        Place(npcs[0], 1.5f, 10, 0);
        npcs[0].lifeValue = 0.1f;
        Play("frames 1");
        // ClearArena refills every car, the player included, so the player's low life must be set
        // after it.
        ClearArena();
        Place(npcs[1], -1.5f, 10, 0);
        role.lifeValue = 0.1f;
        Play("frames 1");
    }

    /// <summary>
    /// The first death offers revive and cancel but no continue, and shows rank 24/25 with 1 kill.
    /// Zeroing life before clicking revive proves that the revive itself restores at least full
    /// life and closes the panel. A second death then offers double coins and continue instead.
    /// </summary>
    [Fact]
    public void TheFirstDeathOffersARevivingAdThatBringsThePlayerBack()
    {
        StartBattle();
        KillOneThenDie();
        Assert.Equal(new[] { "24/25", "1" }, new[] { "Rank", "Kills" }.Select(Text));
        Assert.True(Shown("Revive") && Shown("CancelReviveButton") && !Shown("ContinueButton"));
        Play("frames 60");
        ClearArena();
        role.lifeValue = 0;
        Play("GameOverPanel reverseButtonClick");
        Assert.False(Shown("GameOverPanel"));
        Assert.True(role.gameObject.activeSelf);
        Assert.True(role.lifeValue >= role.lifeCapacity);
        ClearArena();
        Place(npcs[2], -1.5f, 10, 0);
        role.lifeValue = 0.1f;
        Play("frames 1");
        Assert.True(Shown("DoubleCoin") && Shown("ContinueButton") && !Shown("Revive"));
    }

    /// <summary>
    /// With a saved high of 5 and a game-over count of 2, revive is still offered after 269 frames
    /// and gone 2 frames later, after exactly one played ad. Coins read 60 and the count 3.
    /// Doubling turns 60 into 240 and hides its button. Continue saves 240 coins, keeps the high at
    /// 5 since 1 is lower, and saves 1 total kill.
    /// </summary>
    [Fact]
    public void AfterTheCountdownCoinsDoubleAndContinueSavesTheGame()
    {
        PlayerPrefs.SetInt("highkillnum", 5);
        PrefsManager.setGameOverTime(2);
        StartBattle();
        KillOneThenDie();
        string output = Play("frames 269");
        Assert.True(Shown("Revive"));
        output += Play("frames 2");
        Assert.True(Shown("DoubleCoin") && Shown("ContinueButton"));
        Assert.Equal(1, Count(output, "ad played: playing"));
        Assert.Equal("60", Text("Coins"));
        Assert.Equal(3, PrefsManager.getGameOverTime());
        Assert.False(Shown("NoAdsPanel"));
        Play("GameOverPanel doubleButtonClick");
        Assert.Equal("240", Text("Coins"));
        Assert.Contains("DoubleAdButton is not shown", Play("GameOverPanel doubleButtonClick"));
        Play("GameOverPanel continueGame");
        Assert.Equal(240, PrefsManager.getCoinsNum());
        Assert.Equal(5, PrefsManager.getHighKillNum());
        Assert.Equal(1, PrefsManager.getTotalKillNum());
        Assert.True(Shown("SelectCar"));

        Play("SelectCar back", "Home startGame");
        // The new match has new board objects, so the car fields are fetched again.
        FindCars();
        KillOneThenDie();
        Play("GameOverPanel cancelReverseClick");
        Assert.True(Shown("NoAdsPanel"));
        // Cancelling revive in the second match shows the no-ads offer, and the count reads 0
        // afterwards.
        Assert.Equal(0, PrefsManager.getGameOverTime());
    }

    /// <summary>
    /// Every car but car 0 is removed with deaded, then the player kills car 0. That records a
    /// victory with rank 1/25 and saves total and high kills of 1 without pressing continue. The
    /// game-over panel shows no revive.
    /// </summary>
    [Fact]
    public void WhenOnlyThePlayerIsLeftItIsAVictory()
    {
        StartBattle();
        ClearArena();
        foreach (CarNpc npc in npcs.Skip(1)) npc.deaded();
        Place(npcs[0], 1.5f, 10, 0);
        npcs[0].lifeValue = 0.1f;
        Play("frames 1");
        Assert.Equal(1, PrefsManager.getVectoryNum());
        Assert.Equal(new[] { "1/25", "1" }, new[] { "Rank", "Kills" }.Select(Text));
        Assert.True(Shown("GameOverPanel") && Shown("DoubleCoin") && !Shown("Revive"));
        Assert.Equal(1, PrefsManager.getTotalKillNum());
        Assert.Equal(1, PrefsManager.getHighKillNum());
    }
}
