/*
 * Keeps the player's progress in PlayerPrefs through static get and set pairs, one string key per
 * value, with per-car and per-weapon keys formed by appending the index to a prefix such as
 * "lifelevel_". Alongside it sits fixed tuning data: prices, damage figures, per-car minimum and
 * maximum upgrade levels, and curves that turn an upgrade level into a speed, life or weight
 * value. A caller reads a car's stored level, checks it against that car's minimum and maximum,
 * and passes it to the matching value curve. Coins change only through addCoins, which reads the
 * stored total and writes it back, and showlaunch adds the daily login reward through it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class PrefsManager
{
    public static int carTotalNum = 8;
    public static float boundX = 30f;
    public static float boundY = 30f;

    public static float diamondLifeValue = 0.2f;
    public static int diamondMaxNum = 100;
    public static int diamondNum = 100;

    /// <summary>
    /// getRightGetCoinNum pays 10 coins for each car counted in carNpcNum + 1 that is not in the
    /// left-over count it is given.
    /// </summary>
    public static int carNpcNum = 24;
    public static int viewAdPrizeCoinNum = 600;

    public static int carCost_0 = 0;
    public static int carCost_1 = 0;
    public static int carCost_2 = 2000;
    public static int carCost_3 = 3000;
    public static int carCost_4 = 4000;
    public static int carCost_5 = 3000;
    public static int carCost_6 = 3000;
    public static int carCost_7 = 4000;
    public static int carCost_8 = 5000;

    public static int damage_1 = 10;
    public static int damage_2 = 20;
    public static int damage_3 = 5;
    public static int damage_4 = 30;
    public static int damage_5 = 40;
    public static int damage_6 = 30;
    public static int damage_7 = 40;
    public static int damage_8 = 30;


    public static int weaponCost_0 = 0;
    public static int weaponCost_1 = 0;
    public static int weaponCost_2 = 800;
    public static int weaponCost_3 = 1500;
    public static int weaponCost_4 = 3000;
    public static int weaponCost_5 = 4000;
    public static int weaponCost_6 = 5000;
    public static int weaponCost_7 = 5000;


    public static int level_0;
    public static int level_1;
    public static int level_2;
    public static int level_3;
    public static int level_4;
    public static int level_5 = 50;
    public static int level_6 = 100;
    public static int level_7 = 200;
    public static int level_8 = 400;
    public static int level_9 = 800;
    public static int level_10 = 1200;
    public static int level_11 = 1800;
    public static int level_12 = 2400;
    public static int level_13 = 3000;
    public static int level_14 = 4000;

    #region 玩家名字
    public static void setYourNickName(string name)
    {
        PlayerPrefs.SetString("nickname", name);
    }

    public static string getYourNickName()
    {

        return PlayerPrefs.GetString("nickname", "yourname");
    }
    #endregion
    #region 当前车IndexCar
    /// <summary>
    /// This static field is separate from the stored "carindex" value; the two methods below
    /// neither read nor write it.
    /// </summary>
    public static int currentCarIndex = 0;
    public static void setCurrentCarIndex(int carIndex)
    {
        PlayerPrefs.SetInt("carindex", carIndex);
    }

    public static int getCurrentCarIndex()
    {
        return PlayerPrefs.GetInt("carindex", 0);
    }
    #endregion
    #region 车是否解锁
    public static void setUnlockCarIndex(int carIndex)
    {
        PlayerPrefs.SetInt("unlockcar_" + carIndex, 1);
    }
    /// <summary>
    /// A car counts as unlocked only once its key holds a positive value; the default -1 means any
    /// car never passed to setUnlockCarIndex, car 0 included, reads as locked.
    /// </summary>
    public static bool getUnlockByCarIndex(int carIndex)
    {
        if (PlayerPrefs.GetInt("unlockcar_" + carIndex, -1) > 0)
        {

            return true;
        }
        return false;
    }
    #endregion
    #region 车各项属性升级

    #region 生命
    public static void setLifeLevel(int carIndex, int lifeLevel)
    {
        PlayerPrefs.SetInt("lifelevel_" + carIndex, lifeLevel);
    }
    public static int getLifeLevel(int carIndex)
    {
        // With nothing stored, the level starts one below the car's minimum: car 0 has minimum 5,
        // so it reads 4, which getLifeValue maps to the base 10 because only levels 5 to 14 add a
        // bonus.
        return PlayerPrefs.GetInt("lifelevel_" + carIndex, getLifeMinLevel(carIndex) - 1);
    }
    /// <summary>
    /// Builds a fresh nine-entry list on each call and indexes it by car, so indexes outside 0 to 8
    /// throw ArgumentOutOfRangeException; the speed and weight tables follow the same pattern.
    /// </summary>
    public static int getLifeMinLevel(int carIndex)
    {
        List<int> lifeLevels = new List<int>();
        lifeLevels.Add(5);
        lifeLevels.Add(6);
        lifeLevels.Add(7);
        lifeLevels.Add(7);
        lifeLevels.Add(8);
        lifeLevels.Add(9);
        lifeLevels.Add(9);
        lifeLevels.Add(9);
        lifeLevels.Add(9);
        return lifeLevels[carIndex];
    }
    #endregion

    #region 速度
    public static void setSpeedLevel(int carIndex, int speedLevel)
    {
        PlayerPrefs.SetInt("speedlevel_" + carIndex, speedLevel);
    }
    public static int getSpeedLevel(int carIndex)
    {
        return PlayerPrefs.GetInt("speedlevel_" + carIndex, getSpeedMinLevel(carIndex) - 1);
    }
    public static int getSpeedMinLevel(int carIndex)
    {
        List<int> speedLevels = new List<int>();
        speedLevels.Add(5);
        speedLevels.Add(6);
        speedLevels.Add(7);
        speedLevels.Add(7);
        speedLevels.Add(8);
        speedLevels.Add(6);
        speedLevels.Add(6);
        speedLevels.Add(6);
        speedLevels.Add(6);
        return speedLevels[carIndex];
    }
    #endregion

    #region 自重
    public static void setWeightLevel(int carIndex, int weightLevel)
    {
        PlayerPrefs.SetInt("weightlevel_" + carIndex, weightLevel);
    }
    public static int getWeightLevel(int carIndex)
    {
        return PlayerPrefs.GetInt("weightlevel_" + carIndex, getWeightMinLevel(carIndex) - 1);
    }
    public static int getWeightMinLevel(int carIndex)
    {
        List<int> weightLevels = new List<int>();
        weightLevels.Add(5);
        weightLevels.Add(6);
        weightLevels.Add(7);
        weightLevels.Add(7);
        weightLevels.Add(8);
        weightLevels.Add(6);
        weightLevels.Add(6);
        weightLevels.Add(6);
        weightLevels.Add(6);
        return weightLevels[carIndex];
    }
    #endregion
    #region 车升级最大级数
    /// <summary>
    /// Each table entry is one more than the highest allowed level: car 0 stores 8 and returns 7,
    /// car 4 stores 15 and returns 14, the top level the value curves know.
    /// </summary>
    public static int getMaxSpeedLevel(int carIndex)
    {
        List<int> speedLevels = new List<int>();
        speedLevels.Add(8);
        speedLevels.Add(10);
        speedLevels.Add(11);
        speedLevels.Add(13);
        speedLevels.Add(15);
        speedLevels.Add(10);
        speedLevels.Add(9);
        speedLevels.Add(8);
        speedLevels.Add(15);
        return speedLevels[carIndex]-1;
    }

    public static int getMaxLifeLevel(int carIndex)
    {
        List<int> LifeLevels = new List<int>();
        LifeLevels.Add(8);
        LifeLevels.Add(9);
        LifeLevels.Add(10);
        LifeLevels.Add(9);
        LifeLevels.Add(10);
        LifeLevels.Add(11);
        LifeLevels.Add(13);
        LifeLevels.Add(15);
        LifeLevels.Add(15);
        return LifeLevels[carIndex]-1;
    }
    public static int getMaxWeightLevel(int carIndex)
    {
        List<int> weightLevels = new List<int>();
        weightLevels.Add(8);
        weightLevels.Add(9);
        weightLevels.Add(9);
        weightLevels.Add(9);
        weightLevels.Add(10);
        weightLevels.Add(13);
        weightLevels.Add(13);
        weightLevels.Add(15);
        weightLevels.Add(15);
        return weightLevels[carIndex]-1;
    }
    #endregion

    #endregion
    #region 武器damage升级

    //@param下标，当前值
    public static void setDamageValue(int weaponIndex, float damageValue)
    {
        PlayerPrefs.SetFloat("damagevalue_" + weaponIndex, damageValue);
    }
    //返回值1为单位基数，实际作为乘数。数值小于1.所有20是2
    public static float getDamageValue(int weaponIndex)
    {
        // Damage comes from this fixed table scaled down by ten: weapon 3 stores 15 and returns
        // 1.5, weapon 2 stores 5 and returns 0.5; indexes outside 0 to 7 throw.
        List<int> damageValues = new List<int>();
        damageValues.Add(10);
        damageValues.Add(20);
        damageValues.Add(5);
        damageValues.Add(15);
        damageValues.Add(40);
        damageValues.Add(20);
        damageValues.Add(40);
        damageValues.Add(20);

        return damageValues[weaponIndex]/10f;
    }

    #endregion
    #region 获得和增加金币总数
    public static int getCoinsNum()
    {
        return PlayerPrefs.GetInt("coinnum", 0);
    }

    public static void addCoins(int coinNum)
    {
        // Reads the stored total, 0 on a new install, and writes back the sum, so addCoins(600)
        // first time stores 600 and a negative coinNum spends coins; the result is not clamped and
        // can go below zero.
        PlayerPrefs.SetInt("coinnum", getCoinsNum() + coinNum);
    }

    #endregion
    #region 获取范围内随机位置
    public static Vector3 getRandTargetPos()
    {
        // Picks a point uniformly inside the rectangle from -boundX to boundX and -boundY to
        // boundY on the z = 0 plane.
        float x = UnityEngine.Random.Range(-boundX, boundX);
        float y = UnityEngine.Random.Range(-boundY, boundY);
        return new Vector3(x, y, 0);
    }
    public static Vector3 getRandInitTargetPos()
    {
        // Chooses a random angle and a distance between 10 and boundX - 2 (28 with the default
        // bound), giving a point on a ring around the origin, away from both the centre and the
        // edge; an angle of π/2 at distance 10 gives about (0, 10, 0).
        float angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
        float randValue = UnityEngine.Random.Range(10, boundX - 2);
        float x = randValue * Mathf.Cos(angle);
        float y = randValue * Mathf.Sin(angle);
        return new Vector3(x, y, 0);
    }
    #endregion
    #region 获取属性值
    public static float getSpeedValue(int level)
    {
        float value = 0;
        // Levels 5 to 14 add a bonus fraction to the 0.06 base, and any other level, including the
        // below-minimum default, adds nothing: level 9 gives 0.06 × 1.45 = 0.087, level 4 gives
        // 0.06.
        if (level == 5)
        {
            value = 0.1f;
        }
        else if (level == 6)
        {
            value = 0.2f;
        }
        else if (level == 7)
        {
            value = 0.3f;
        }
        else if (level == 8)
        {
            value = 0.4f;
        }
        else if (level == 9)
        {
            value = 0.45f;
        }
        else if (level == 10)
        {
            value = 0.5f;
        }
        else if (level == 11)
        {
            value = 0.55f;
        }
        else if (level == 12)
        {
            value = 0.6f;
        }
        else if (level == 13)
        {
            value = 0.65f;
        }
        else if (level == 14)
        {
            value = 0.7f;
        }
        return 0.06f * (1 + value);
    }
    public static float getLifeValue(int level)
    {
        float value = 0;
        // Same shape as getSpeedValue with a base of 10 and bonuses rising by 0.2 per level: level
        // 5 gives 12, level 14 gives 30.
        if (level == 5)
        {
            value = 0.2f;
        }
        else if (level == 6)
        {
            value = 0.4f;
        }
        else if (level == 7)
        {
            value = 0.6f;
        }
        else if (level == 8)
        {
            value = 0.8f;
        }
        else if (level == 9)
        {
            value = 1.0f;
        }
        else if (level == 10)
        {
            value = 1.2f;
        }
        else if (level == 11)
        {
            value = 1.4f;
        }
        else if (level == 12)
        {
            value = 1.6f;
        }
        else if (level == 13)
        {
            value = 1.8f;
        }
        else if (level == 14)
        {
            value = 2.0f;
        }
        return 10f * (1 + value);
    }

    public static float getWeightValue(int level)
    {
        // Uses the same bonus steps as the speed curve on a base of 1, so level 14 gives 1.7 and
        // unlisted levels give 1.
        float value = 0;
        if (level == 5)
        {
            value = 0.1f;
        }
        else if (level == 6)
        {
            value = 0.2f;
        }
        else if (level == 7)
        {
            value = 0.3f;
        }
        else if (level == 8)
        {
            value = 0.4f;
        }
        else if (level == 9)
        {
            value = 0.45f;
        }
        else if (level == 10)
        {
            value = 0.5f;
        }
        else if (level == 11)
        {
            value = 0.55f;
        }
        else if (level == 12)
        {
            value = 0.6f;
        }
        else if (level == 13)
        {
            value = 0.65f;
        }
        else if (level == 14)
        {
            value = 0.7f;
        }
        return 1f * (1 + value);
    }
    #endregion

    #region 当前武器
    public static void setCurrentWeaponIndex(int weaponIndex)
    {
        PlayerPrefs.SetInt("currentweaponindex", weaponIndex);
    }

    public static int getCurrentWeaponIndex()
    {
        return PlayerPrefs.GetInt("currentweaponindex", 0);
    }
    #endregion
    #region 武器是否解锁
    public static bool getWeaponUnlockState(int weaponIndex)
    {
        // Weapon 0 is unlocked without any stored key; every other weapon needs unlockWeapon to
        // have written a positive value.
        if (weaponIndex == 0)
        {
            //第一个默认解锁
            return true;
        }
        return PlayerPrefs.GetInt("weaponlock_" + weaponIndex, -1) > 0 ? true : false;
    }

    public static void unlockWeapon(int weaponIndex)
    {

        PlayerPrefs.SetInt("weaponlock_" + weaponIndex, 1);
    }

    #endregion
    #region 游戏成功次数统计
    public static void setVectoryNum(int vectoryNum)
    {
        PlayerPrefs.SetInt("vectorynum", vectoryNum);
    }

    public static int getVectoryNum()
    {
        return PlayerPrefs.GetInt("vectorynum", 0);
    }
    #endregion

    #region 最高击杀数
    public static void setHighKillNum(int highKillNum)
    {
        PlayerPrefs.SetInt("highkillnum", highKillNum);
    }

    public static int getHighKillNum()
    {
        return PlayerPrefs.GetInt("highkillnum", 0);
    }

    #endregion
    #region 总击杀数
    public static void setTotalKillNum(int totalNum)
    {
        PlayerPrefs.SetInt("totalkillnum", totalNum);
    }

    public static int getTotalKillNum()
    {
        return PlayerPrefs.GetInt("totalkillnum", 0);
    }

    #endregion
    #region 解锁车广告
    public static int getUnlockCarAdNum()
    {
        return PlayerPrefs.GetInt("unlockcaradnum_", 0);
    }

    public static void SetUnlockCarAdNum(int n)
    {
        PlayerPrefs.SetInt("unlockcaradnum_", n);
    }

    public static int getUnlockWeaponAdNum()
    {
        return PlayerPrefs.GetInt("unlockweaponadnum_", 0);
    }

    public static void SetUnlockWeaponAdNum(int n)
    {
        PlayerPrefs.SetInt("unlockweaponadnum_", n);
    }


    #endregion

    #region 修改金币数量


    public static void setGameOverTime(int n)
    {
        PlayerPrefs.SetInt("gameovertime", n);
    }

    public static int getGameOverTime()
    {
        return PlayerPrefs.GetInt("gameovertime", 0);
    }

    //获取正确数额的金币
    public static int getRightGetCoinNum(int killNum, int leftNpcNum)
    {
        // Pays 50 per kill plus 10 for each car of carNpcNum + 1 no longer left: with 3 kills and
        // 10 left, 3 × 50 + (25 − 10) × 10 = 300.
        return killNum * 50 + (carNpcNum + 1 - leftNpcNum) * 10;
    }

    #endregion
    #region Gdpr状态
    public static void setIsAccept(bool isAccept)
    {
        // Acceptance is stored as 1 or -1, and getIsAccept treats a missing key like -1, so it
        // reads false until true has been saved.
        PlayerPrefs.SetInt("isaccept", isAccept ? 1 : -1);
    }

    public static bool getIsAccept()
    {
        return PlayerPrefs.GetInt("isaccept", -1) > 0 ? true : false;
    }


    #endregion
    #region 是否可以询问GDPR状态
    public static bool isSubcripted()
    {
        return PlayerPrefs.GetInt("issubcript", -1) > 0 ? true : false;
    }

    public static void setSubcripted(bool subcripted)
    {
        // Uses the same 1 / -1 encoding; showlaunch pays the daily reward only while this reads
        // true.
        var gate = subcripted ? 1 : -1;
        PlayerPrefs.SetInt("issubcript", gate);
    }


    #endregion
    #region 签到日期
    public static void setLoginDay(int n)
    {
        PlayerPrefs.SetInt("loginday", n);
    }

    public static int getLoginDay()
    {
        return PlayerPrefs.GetInt("loginday", 0);
    }


    #endregion
    #region 免广告全部解锁


    public static void unlockCarAndWeaponOne() {
        // Unlocks exactly weapon 6 and car 8; other weapons and cars keep their stored state.
        unlockWeapon(6);
        setUnlockCarIndex(8);
    }


    #endregion
    #region DateTime与long时间戳的转换
    //时间转时间戳
    public static long ConvertDateTimeToLong(DateTime time)
    {
        // Returns whole milliseconds from the 1970-01-01 start, shifted to the device's local time
        // zone, up to time; the cast drops fractions, and times before that start come out
        // negative.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (long)(time - startTime).TotalMilliseconds;
    }
    #endregion

    #region 每日打开显示处理

    public static void showlaunch()
    {
        if (isSubcripted())
        {
            // Days are counted from the calendar's start, so the 1000-coin reward is paid whenever
            // today's day number differs from the stored one: once a day, a month later too.
            // Nothing is paid or recorded while isSubcripted is false.
            int day = (DateTime.Today - DateTime.MinValue).Days;
            if (day != getLoginDay())
            {
                setLoginDay(day);
                addCoins(1000);
            }
        }

    }




    #endregion
}
