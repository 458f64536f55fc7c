// The rules, branches and error paths that the jobs rest on, played through the same scenes.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>
/// Each case seeds the two streak counters and a backdated last launch, then restarts so the launch
/// logic runs on those values. It then checks the stored counters and whether the sign page opened
/// on its own. Example from the second row: last launch 2 days ago with login_day 1 and sign_day 1
/// gives login_day 3 and leaves sign_day at 1.
/// </summary>
public class StreakRules
{
    /// <summary>
    /// daysAgo is the age given to the stored last launch. expectedFirstLogin stands for whether
    /// Canvas/Sign exists after the restart, because Find returns null when the page is absent.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 0, 2, 0, true)]   // next day
    [InlineData(2, 1, 1, 3, 1, true)]   // a gap of two days adds two
    [InlineData(3, 2, 2, 1, 0, true)]   // a longer gap restarts
    [InlineData(1, 3, 0, 1, 0, true)]   // more than two logins ahead of sign-ins restarts
    [InlineData(8, 3, 2, 1, 0, true)]   // past 7 days restarts
    [InlineData(1, 7, 7, 1, 0, true)]   // 7 signed days restart
    [InlineData(0, 3, 2, 3, 2, false)]  // a second launch the same day changes nothing
    public void LaunchUpdatesTheStreak(double daysAgo, int loginDay, int signDay, int expectedLogin, int expectedSign, bool expectedFirstLogin)
    {
        // Launch comes first so the counters written below are not overwritten by the launch
        // itself.
        Launch();
        Save("login_day", loginDay);
        Save("sign_day", signDay);
        // The backdate must follow the counter saves and precede Restart, since the restart is
        // what evaluates the gap.
        Streak.StoreLastLaunch(daysAgo);
        Restart();
        Assert.Equal(expectedLogin, Pref("login_day"));
        Assert.Equal(expectedSign, Pref("sign_day"));
        Assert.Equal(expectedFirstLogin, Find("Canvas/Sign") != null);
        NoExceptions();
    }

    /// <summary>
    /// After an 8-day gap the streak restarts at 1. The launch must also store its own time.
    /// Otherwise the next one-day gap would still be measured from the old launch and restart the
    /// streak again, instead of reaching 2.
    /// </summary>
    [Fact]
    public void ALaunchAfterEightDaysStoresItsOwnTimeSoTheNextDayCountsOn()
    {
        Launch();
        Streak.StoreLastLaunch(8);
        Restart();
        double now = Live<DailyReward>().GetCurrentUnixTimestamp();
        // last_time is kept as a string and read with the invariant culture. The five-second
        // window absorbs the time between the restart and this read.
        Assert.InRange(double.Parse(PlayerPrefs.GetString("last_time"), CultureInfo.InvariantCulture), now - 5, now);
        // The launch also records the current week, so the stored week must equal what DailyReward
        // reports now.
        Assert.Equal(Live<DailyReward>().GetWeek(), PlayerPrefs.GetInt(DailyReward.PREFS_LAST_WEEK));
        // Only a one-day gap from the freshly stored time can take login_day from 1 to 2.
        Streak.StoreLastLaunch(1);
        Restart();
        Assert.Equal(2, Pref("login_day"));
    }
}

public class SignRules
{
    /// <summary>
    /// Writes the counters after Launch and without a restart, so the taps that follow act on these
    /// saved values directly.
    /// </summary>
    static void SignPage(int loginDay, int signDay)
    {
        Launch();
        Save("login_day", loginDay);
        Save("sign_day", signDay);
    }

    /// <summary>
    /// With login_day 1 and sign_day 0, the first GetBtn tap pays 100 gold and sets sign_day to 1.
    /// The second tap on the same day pays nothing.
    /// </summary>
    [Fact]
    public void ClaimingTwiceOrADayNotReachedGivesNothing()
    {
        SignPage(1, 0);
        Tap("Canvas/Sign/GetBtn");
        Tap("Canvas/Sign/GetBtn");
        Assert.Equal(100, Pref("Gold"));
        Assert.Equal(1, Pref("sign_day"));
        // sign_day now equals login_day, so no missed day is left and MakeUpBtn leaves sign_day at
        // 1.
        Tap("Canvas/Sign/MakeUpBtn");
        Assert.Equal(1, Pref("sign_day"));
        NoExceptions();
    }

    /// <summary>
    /// DoubleBtn on an unclaimed day pays 200 once, and a repeat tap adds nothing.
    /// </summary>
    [Fact]
    public void DoubleGivesTwiceOnceAndTopsUpAClaimedDay()
    {
        SignPage(1, 0);
        Tap("Canvas/Sign/DoubleBtn");
        Assert.Equal(200, Pref("Gold"));
        Tap("Canvas/Sign/DoubleBtn");
        Assert.Equal(200, Pref("Gold"));
        // Gold ends at 200 after the second SignPage, not 400, so Launch starts gold over. GetBtn
        // then pays 100 and DoubleBtn adds only the missing 100, and is_sign moves to 2.
        SignPage(1, 0);
        Tap("Canvas/Sign/GetBtn");
        Tap("Canvas/Sign/DoubleBtn");
        Assert.Equal(200, Pref("Gold"));
        Assert.Equal(2, Pref("is_sign"));
        NoExceptions();
    }

    /// <summary>
    /// With login_day 3 and sign_day 1, MakeUpBtn claims one missed day, raising sign_day to 2 and
    /// BoxOne to 2. Day 3 is the current day rather than a missed one, so a second MakeUpBtn tap
    /// changes nothing.
    /// </summary>
    [Fact]
    public void MakeUpClaimsAMissedDayOnce()
    {
        SignPage(3, 1);
        Tap("Canvas/Sign/MakeUpBtn");
        Assert.Equal(2, Pref("sign_day"));
        Assert.Equal(2, Pref("BoxOne"));
        Tap("Canvas/Sign/MakeUpBtn");
        Assert.Equal(2, Pref("sign_day"));
        NoExceptions();
    }

    [Fact]
    public void DaySevenGrantsTheSignSkinItShows()
    {
        Launch();
        Save("login_day", 7);
        Save("sign_day", 6);
        Restart();
        // Marks the last launch as today, so the Restart further down is a same-day launch and
        // keeps login_day at 7, as in the theory's last row.
        Streak.StoreLastLaunch(0);
        Tap("Canvas/Main/SignBtn");
        Wait(0.5f);
        Tap("Canvas/Sign/GetBtn");
        Assert.Equal(7, Pref("sign_day"));
        // Skin values follow the pattern the garage checks show: -1 is not owned, 0 is owned at
        // the base level, and higher numbers are upgrade levels. Claiming day 7 therefore leaves
        // Skin_17 owned.
        Assert.Equal(0, Pref("Skin_17"));
        // With every sign skin owned, the page still opens and day 7 keeps an upgraded skin's level.
        Save("Skin_6", 0);
        Save("Skin_15", 0);
        Save("Skin_16", 3);
        Save("sign_day", 6);
        Restart();
        Tap("Canvas/Main/SignBtn");
        Wait(0.5f);
        Tap("Canvas/Sign/GetBtn");
        Assert.Equal(7, Pref("sign_day"));
        Assert.Equal(3, Pref("Skin_16"));
        NoExceptions();
    }
}

public class ShopRules
{
    /// <summary>
    /// The count cannot go below 1. At 1 the price is 100, and after two Add taps and one Red tap
    /// the count is 2 at 200. Choosing Item5 recomputes the price from that item, which shows 600.
    /// </summary>
    [Fact]
    public void CountStaysAtLeastOneAndThePriceFollows()
    {
        ToMain();
        Tap("Canvas/Main/ShopBtn");
        Wait(0.5f);
        Tap("Canvas/Shop/Ammo/Red");
        Assert.Equal("1", Text("Canvas/Shop/Ammo/Num"));
        Assert.Equal("100", Text("Canvas/Shop/Ammo/Price"));
        Tap("Canvas/Shop/Ammo/Add");
        Tap("Canvas/Shop/Ammo/Add");
        Tap("Canvas/Shop/Ammo/Red");
        Assert.Equal("200", Text("Canvas/Shop/Ammo/Price"));
        Tap("Canvas/Shop/Ammo/ammoList/Item5");
        Assert.Equal("600", Text("Canvas/Shop/Ammo/Price"));
        NoExceptions();
    }

    [Fact]
    public void ChestsOpenOnlyWhenOwned()
    {
        ToMain();
        Tap("Canvas/Main/BoxBtn");
        Wait(0.5f);
        // The gift panel shown by the first OneBox open has to be gone before the next taps, or
        // the null check at 157 would see it.
        Tap("Canvas/Shop/Boxes/OneBox");
        Assert.True(WaitFor(() => Find("Canvas/Shop/GiftPanel") == null, 8));
        // Neither tap opens a panel here. TimeDown, the shared countdown, is expected between 590
        // and 599 at this point.
        Tap("Canvas/Shop/Boxes/OneBox");
        Tap("Canvas/Shop/Boxes/TwoBox");
        Assert.Null(Find("Canvas/Shop/GiftPanel"));
        Assert.InRange(StaticManager.Instance.TimeDown, 590, 599);
        // Owning one BoxTwo lets the tap open it, which consumes it to 0 and raises total wealth
        // within 8 seconds.
        Save("BoxTwo", 1);
        int before = Shop.Wealth();
        Tap("Canvas/Shop/Boxes/TwoBox");
        Assert.Equal(0, Pref("BoxTwo"));
        Assert.True(WaitFor(() => Shop.Wealth() > before, 8));
        NoExceptions();
    }
}

public class GarageRules
{
    /// <summary>
    /// Prefix of the coin scroll's page content. The free-skin check reuses it by replacing Coin
    /// with Free.
    /// </summary>
    const string Coin = "Canvas/Tank/CoinScroll/Viewport/Content/";

    /// <summary>
    /// Gold is saved before the garage opens, so the page starts with that balance.
    /// </summary>
    static void Garage(int gold)
    {
        ToMain();
        Save("Gold", gold);
        Tap("Canvas/Main/TankBtn");
        Wait(0.5f);
    }

    [Fact]
    public void CoinSkinIsBoughtWithGoldAndRefusedWithout()
    {
        Garage(2000);
        // Previewing a locked card leaves SelectSkinID at 1 and shows its unlock price of 1600.
        Tap(Coin + "Page(Clone)/TankUI(Clone)[2]");
        Assert.Equal(1, Pref("SelectSkinID"));
        Assert.Equal("1600金币解锁", Text("Canvas/Tank/LockTank/Image/Text"));
        // Buying takes 2000 - 1600 = 400, marks Skin_3 owned at 0 and selects it.
        Tap("Canvas/Tank/BuyTank");
        Assert.Equal(400, Pref("Gold"));
        Assert.Equal(0, Pref("Skin_3"));
        Assert.Equal(3, Pref("SelectSkinID"));
        // The next card costs more than the 400 left, so Skin_4 stays -1 and the gold label turns
        // red.
        Tap(Coin + "Page(Clone)/TankUI(Clone)[3]");
        Tap("Canvas/Tank/BuyTank");
        Assert.Equal(-1, Pref("Skin_4"));
        Assert.Equal(Color.red, Find("Canvas/Top/Gold").GetComponent<Text>().color);
        NoExceptions();
    }

    [Fact]
    public void FreeSkinUnlocksAfterItsVideosWithACooldownBetween()
    {
        Garage(0);
        Tap("Canvas/Tank/FreeBtn");
        string item = "Canvas/Tank/FreeScroll/Viewport/Content/Page(Clone)/TankUI(Clone)";
        // ShowVideoTimeDown is cleared before each round so the cooldown between videos does not
        // block the next one. The button text counts the remaining videos down 3, 2, 1, and the
        // button is expected disabled after the first two videos.
        for (int video = 1; video <= 3; video++)
        {
            StaticManager.Instance.ShowVideoTimeDown = 0;
            Tap(item);
            Assert.Equal((4 - video).ToString(), Text("Canvas/Tank/BuyTank/Text"));
            Tap("Canvas/Tank/BuyTank");
            Assert.Equal(video, PlayerPrefs.GetInt("SKIN_VIDEO_NUM_10"));
            Assert.False(video < 3 && Find("Canvas/Tank/BuyTank").GetComponent<Button>().enabled);
        }
        // After the third video the skin is owned and selected.
        Assert.Equal(0, Pref("Skin_10"));
        Assert.Equal(10, Pref("SelectSkinID"));
        // Selecting another free card right after a video shows the cooldown message, checked only
        // by its fixed suffix.
        Tap(Coin.Replace("Coin", "Free") + "Page(Clone)/TankUI(Clone)[1]");
        Wait(0.1f);
        Assert.EndsWith("后可观看广告", Text("Canvas/Tank/LockTank/Image/Text"));
        NoExceptions();
    }

    [Fact]
    public void SignSkinOpensTheSignPage()
    {
        Garage(0);
        Tap("Canvas/Tank/SignBtn");
        Tap("Canvas/Tank/SignScroll/Viewport/Content/Page(Clone)/TankUI(Clone)");
        Assert.Equal("连续签到7天解锁", Text("Canvas/Tank/LockTank/Image/Text"));
        Tap("Canvas/Tank/BuyTank");
        Wait(0.5f);
        Assert.NotNull(Find("Canvas/Sign"));
        NoExceptions();
    }

    [Fact]
    public void UpgradeCostsFiveHundredUpToLevelHundred()
    {
        // With 1100 gold, two upgrades at 500 each take Skin_1 to level 2 and leave 100. A third
        // upgrade is refused because 100 is below 500.
        Garage(1100);
        Tap("Canvas/Tank/LiftTank");
        Assert.NotNull(Find("Canvas/Tank/UpdateTank"));
        // Back navigation stays off while the upgrade panel is open and comes back when it closes.
        Assert.False(MainMenuHandle.Instance.isCanBack);
        Tap("Canvas/Tank/UpdateTank/Content/UpdateBtn");
        Tap("Canvas/Tank/UpdateTank/Content/UpdateBtn");
        Assert.Equal(2, Pref("Skin_1"));
        Assert.Equal(100, Pref("Gold"));
        Assert.Equal("LV.2", Text("Canvas/Tank/UpdateTank/Content/Content/Top/CurrentLevel"));
        Tap("Canvas/Tank/UpdateTank/Content/UpdateBtn");
        Assert.Equal(2, Pref("Skin_1"));
        // At level 100 an upgrade does nothing, even with enough gold.
        Save("Skin_1", 100);
        Save("Gold", 1000);
        Tap("Canvas/Tank/UpdateTank/Content/UpdateBtn");
        Assert.Equal(100, Pref("Skin_1"));
        Assert.Equal(1000, Pref("Gold"));
        Tap("Canvas/Tank/UpdateTank/Content/Close");
        Assert.Null(Find("Canvas/Tank/UpdateTank"));
        Assert.True(MainMenuHandle.Instance.isCanBack);
        NoExceptions();
    }

    [Fact]
    public void AScreenNarrowerThanTheDesignOpensTheGarageOnTheSavedSkinsPage()
    {
        // A 900-pixel screen is narrower than the 1080 design width. The finally block puts 1080
        // back so later cases see the usual width.
        Screen.width = 900;
        try
        {
            ToMain();
            Save("Skin_9", 0);
            Save("SelectSkinID", 9);
            Restart();
            // The saved skin 9 sits on the second coin page, so the content is already offset by
            // about one screen width at startup. It must still be there after the garage opens.
            Transform content = Live<TankPanel>().CoinScroll.transform.Find("Viewport/Content");
            Assert.InRange(content.localPosition.x, -900.5f, -896);
            Tap("Canvas/Main/TankBtn");
            Wait(1);
            Assert.InRange(content.localPosition.x, -900.5f, -896);
            // Dot1 shows the same sprite that the paging check expects after turning to the second
            // page.
            Assert.Equal("lockRoundIcon", Find("Canvas/Tank/Round/Dot1").GetComponent<Image>().sprite.name);
            NoExceptions();
        }
        finally { Screen.width = 1080; }
    }

    [Fact]
    public void NextAndPrevTurnPagesAndDots()
    {
        Garage(0);
        Transform content = Find(Coin.TrimEnd('/')).transform;
        // Prev is disabled on the first page.
        Assert.False(Find("Canvas/Tank/Pre").GetComponent<Button>().enabled);
        // One Next moves the content by a full 1080 design width. Next then disables and no Dot2
        // exists, so the coin list has two pages.
        Tap("Canvas/Tank/Next");
        Wait(0.5f);
        Assert.Equal(-1080, content.localPosition.x);
        Assert.Equal("lockRoundIcon", Find("Canvas/Tank/Round/Dot1").GetComponent<Image>().sprite.name);
        Assert.False(Find("Canvas/Tank/Next").GetComponent<Button>().enabled);
        Assert.Null(Find("Canvas/Tank/Round/Dot2"));
        Tap("Canvas/Tank/Pre");
        Wait(0.5f);
        Assert.Equal(0, content.localPosition.x);
        // The Free tab replaces the coin scroll rather than adding to it.
        Tap("Canvas/Tank/FreeBtn");
        Assert.NotNull(Find("Canvas/Tank/FreeScroll"));
        Assert.Null(Find("Canvas/Tank/CoinScroll"));
        NoExceptions();
    }
}

public class LevelRules
{
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void MapPlacesTheLevelsPositionsAndItsStylesBarriers(int level)
    {
        ToMain();
        PlayerPrefs.SetInt("LAST_UNLOCK_LEVEL", level);
        Tap("Canvas/Main/Play");
        Wait(0.1f);
        LevelConfig config = GameData.Instance.GetLevels(level);
        Transform map = Find("Canvas/Map/MapHandle").transform;
        // EnmyPosition holds entries separated by semicolons, each in the form (x,y). Each of the
        // first eight, with its parentheses removed, must match the local position of the map
        // child named 1 to 8.
        string[] positions = config.EnmyPosition.Split(';');
        for (int i = 0; i < 8; i++)
            Assert.Equal(positions[i].Replace("(", "").Replace(")", ""), string.Format("{0},{1}", map.Find((i + 1).ToString()).localPosition.x, map.Find((i + 1).ToString()).localPosition.y));
        // Level 1 places 4 Barrier children and level 2 places 6, and only level 2 adds IronPipe.
        int barriers = Enumerable.Range(0, map.childCount).Count(i => map.GetChild(i).name.StartsWith("Barrier"));
        Assert.Equal(level == 1 ? 4 : 6, barriers);
        Assert.Equal(level == 2, Find("Canvas/Map/IronPipe") != null);
        NoExceptions();
    }

    [Fact]
    public void SixShotsThenReloadOverFireCD()
    {
        PlayLevel();
        // Six shots empty all six bullet indicators.
        for (int i = 0; i < 6; i++)
        {
            Tap("GameUI/Fire");
            Wait(0.3f);
        }
        Transform count = Find("GameUI/TankState/BulletCount").transform;
        Assert.Equal(0, Enumerable.Range(0, 6).Count(i => count.GetChild(i).gameObject.activeSelf));
        Tank tank = Find("Canvas/ObjectManager/Tank(Clone)").GetComponent<Tank>();
        // A tap during the reload still leaves isCanFire true. The CD slider must be partway at
        // 0.5 seconds, and all six indicators must be back by 1.1 seconds.
        Tap("GameUI/Fire");
        Assert.True(tank.isCanFire);
        Wait(0.5f);
        Assert.InRange(Slider("GameUI/TankState/CD"), 0.3f, 0.9f);
        Wait(0.6f);
        Assert.Equal(6, Enumerable.Range(0, 6).Count(i => count.GetChild(i).gameObject.activeSelf));
        NoExceptions();
    }

    [Fact]
    public void ScopeBlastHurtsWhatIsNear()
    {
        PlayLevel();
        // Both enemies must be ready before the shot, so the blood readings taken next are their
        // full values.
        Assert.True(WaitFor(() => Level.Enemies().Length == 2 && Level.Enemies().All(e => e.isCanFire), 5));
        Save("ScopeaCount", 1);
        Tap("GameUI/SpecialBullets/ScopeBullet");
        Enmy[] enemies = Level.Enemies();
        float[] full = enemies.Select(e => e.blood).ToArray();
        // Firing the single saved scope round uses it up. At least one enemy must then lose
        // exactly 13 blood.
        Assert.True(Level.ShootAt(enemies[0]));
        Assert.Equal(0, Pref("ScopeaCount"));
        Assert.True(WaitFor(() => enemies.Any(e => e.blood < full[Array.IndexOf(enemies, e)]), 3));
        Assert.Contains(enemies, e => Math.Abs(full[Array.IndexOf(enemies, e)] - 13 - e.blood) < 0.001f);
        NoExceptions();
    }

    [Fact]
    public void LaserHurtsWhatItTouchesAndEnds()
    {
        PlayLevel();
        Assert.True(WaitFor(() => Level.Enemies().Length == 2 && Level.Enemies().All(e => e.isCanFire), 5));
        Save("LaseraCount", 1);
        Tap("GameUI/SpecialBullets/Laser");
        Enmy[] enemies = Level.Enemies();
        float[] full = enemies.Select(e => e.blood).ToArray();
        Assert.True(Level.ShootAt(enemies[0]));
        // The laser appears under the tank's gun. It must take at least 15 blood from some enemy
        // within a second, and then remove itself within three.
        Assert.NotNull(Find("Canvas/ObjectManager/Tank(Clone)/Gun/LaserNew"));
        Assert.True(WaitFor(() => enemies.Any(e => e.blood <= full[Array.IndexOf(enemies, e)] - 15), 1));
        Assert.True(WaitFor(() => Find("Canvas/ObjectManager/Tank(Clone)/Gun/LaserNew") == null, 3));
        Assert.Equal(0, Pref("LaseraCount"));
        NoExceptions();
    }

    [Fact]
    public void SpecialButtonWithNoneSavedDoesNothing()
    {
        PlayLevel();
        // With no scope rounds saved, the tap shows no Lock child and the next Fire spawns an
        // ordinary Bullet instead of a scope bullet.
        Tap("GameUI/SpecialBullets/ScopeBullet");
        Assert.Null(Find("GameUI/SpecialBullets/ScopeBullet/Lock"));
        Tap("GameUI/Fire");
        Wait(0.3f);
        Assert.Null(Find("Canvas/ObjectManager/ScopeBullet(Clone)"));
        Assert.NotNull(Find("Canvas/ObjectManager/Bullet(Clone)"));
        NoExceptions();
    }

    [Theory]
    [InlineData(1, "TankBoss", 40, true)]
    [InlineData(26, "TankBoss", 90, true)]
    [InlineData(27, "FortBoss", 81, false)]
    [InlineData(52, "CarBoss", 103, true)]
    [InlineData(77, "CenterBoss", 123, false)]
    public void EachBossHasItsBloodByLevelAndMovesOrResetsItsFireTimerWhenHit(int level, string boss, float blood, bool moves)
    {
        ToMain();
        // A large player blood lets the game survive the wait for the boss.
        GameSettingsPrefs.Set("blood", 10000f);
        PlayerPrefs.SetInt("LAST_UNLOCK_LEVEL", level);
        Tap("Canvas/Main/Play");
        Wait(3);
        Enmy enemy = Level.ToBoss();
        Assert.Equal(boss + "(Clone)", enemy.name);
        Assert.Equal(blood, enemy.blood);
        WaitFor(() => enemy.isCanFire, 2);
        string born = enemy.BornTransform.name;
        Assert.True(Level.ShootAt(enemy));
        // cd is re-read on every poll until the hit lands, so it holds the last timer value before
        // the hit. Afterwards the timer must be near 0 or more than 0.9 below that value.
        float cd = enemy.CD_num;
        Assert.True(WaitFor(() => { bool hit = enemy.blood < blood; if (!hit) cd = enemy.CD_num; return hit; }, 3));
        Assert.True(enemy.CD_num < 0.1f || enemy.CD_num < cd - 0.9f);
        // A boss that moves switches to a new born point and must reach it within 5 seconds. A
        // boss that does not move keeps its born point.
        Assert.Equal(moves, enemy.BornTransform.name != born);
        if (moves) Assert.True(WaitFor(() => enemy.transform.position == enemy.BornTransform.transform.position, 5));
        NoExceptions();
    }

    [Fact]
    public void SkippingTheSpinAddsTheLevelsGoldAndHomeReturns()
    {
        PlayLevel();
        Enmy boss = Level.ToBoss();
        Assert.True(Level.FireUntil(() => Find("GameUI/Surprise") != null, 60));
        Tap("GameUI/Surprise/Btns/NoSurprise");
        Wait(0.5f);
        // Skipping the spin pays the level's 55 gold, so gold goes from 0 to 55.
        Assert.Equal("+55", Text("GameUI/GamePass/GetGold/Text"));
        Assert.Equal(55, Pref("Gold"));
        Tap("GameUI/GamePass/Btns/Home");
        Wait(0.5f);
        Assert.NotNull(Live<MainMenuHandle>());
        NoExceptions();
    }

    [Fact]
    public void PassingTheLastLevelUnlocksNoLevelBeyondIt()
    {
        ToMain();
        // High harm with high blood makes clearing level 100 quick.
        GameSettingsPrefs.Set("harm", 1000f);
        GameSettingsPrefs.Set("blood", 10000f);
        PlayerPrefs.SetInt("LAST_UNLOCK_LEVEL", 100);
        Tap("Canvas/Main/Play");
        Wait(3);
        Level.ToBoss();
        Assert.True(Level.FireUntil(() => Find("GameUI/Surprise") != null, 60));
        // Passing the last level does not raise LAST_UNLOCK_LEVEL past 100, so Play opens level
        // 100 again.
        Assert.Equal(100, PlayerPrefs.GetInt("LAST_UNLOCK_LEVEL"));
        Tap("GameUI/Surprise/Btns/NoSurprise");
        Wait(0.5f);
        Tap("GameUI/GamePass/Btns/Home");
        Wait(1);
        Tap("Canvas/Main/Play");
        Wait(0.5f);
        Assert.Equal(100, GameManage.Instance.currentLevel.id);
        NoExceptions();
    }

    [Fact]
    public void PauseRestartsAndGoesHome()
    {
        PlayLevel();
        GameManage first = GameManage.Instance;
        Tap("GameUI/Pause");
        Wait(0.5f);
        // Restarting builds a new GameManage instead of reusing the old one. The 2.5-second wait
        // lets the new round start before Pause is tapped again.
        Tap("GameUI/GamePause/Content/Btns/RestartGame");
        Assert.NotNull(Live<GameManage>());
        Assert.NotSame(first, Live<GameManage>());
        Wait(2.5f);
        Tap("GameUI/Pause");
        Wait(0.5f);
        Tap("GameUI/GamePause/Content/Btns/BackMain");
        Assert.NotNull(Live<MainMenuHandle>());
        NoExceptions();
    }

    [Fact]
    public void DecliningTheReviveEndsTheGame()
    {
        // PlayFragile gets the player killed, which must bring up the revive prompt.
        Level.PlayFragile();
        Assert.True(WaitFor(() => Find("GameUI/GameResurre") != null, 60));
        // Declining shows GameOver and sets isGameOver. Restarting from there clears isGameOver.
        Tap("GameUI/GameResurre/Content/Btns/NoResurre");
        Wait(1.5f);
        Assert.NotNull(Find("GameUI/GameOver"));
        Assert.True(GameManage.Instance.isGameOver);
        Tap("GameUI/GameOver/Btns/RestartGame");
        Wait(0.1f);
        Assert.False(GameManage.Instance.isGameOver);
        NoExceptions();
    }
}
