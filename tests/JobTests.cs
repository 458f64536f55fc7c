// One test a job of the game, each played from the example's start with taps and waits.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class JobTests
{
    /// <summary>
    /// Reboots over a first launch's saves to check what boot restores, then times the menu's
    /// arrival.
    /// </summary>
    [Fact]
    public void BootSeedsLevelsRestoresCountdownsLoadsConfigAndOpensMenu()
    {
        Launch();
        Save("GetBox_down", 200);
        Save("ShowVideo_down", 1000);
        // A last login 300 seconds ago is expected to shorten the saved video countdown of 1000 to
        // about 700, hence the 698 to 701 range below. The chest countdown of 200 is expected back
        // unchanged.
        PlayerPrefs.SetString("LastLoginTime", (Live<StaticManager>().GetCurrentUnixTimestamp() - 300).ToString());
        // Engine.Start without Advance, so the checks that follow see the state right after boot,
        // before any frame time passes.
        Engine.Start(0);
        Assert.Equal(1, PlayerPrefs.GetInt("SELECT_LEVEL"));
        Assert.Equal(1, PlayerPrefs.GetInt("LAST_UNLOCK_LEVEL"));
        Assert.Equal(200, StaticManager.Instance.TimeDown);
        Assert.InRange(StaticManager.Instance.ShowVideoTimeDown, 698, 701);
        // The two waits bracket the menu's arrival: absent at 0.45 s, present at 0.55 s after
        // boot.
        Wait(0.45f);
        Assert.Null(Live<MainMenuHandle>());
        Wait(0.1f);
        Assert.NotNull(Live<MainMenuHandle>());
        Wait(0.5f);
        // The further half second lets the config load. The gold of level 1, 55, is what the boss
        // test's gold multiple rests on.
        Assert.Equal(55, GameData.Instance.GetLevels(1).Gold);
        Assert.Equal(1, GameData.Instance.GetLevels(77).CenterBossCount);
        Assert.Equal(100f, GameData.Instance.GetPlayer().blood);
        NoExceptions();
    }

    [Fact]
    public void FirstLaunchOpensSignPageAndNextDayRaisesLoginDay()
    {
        Launch();
        Assert.NotNull(Find("Canvas/Sign"));
        Assert.Equal(1, Pref("login_day"));
        // Moving the last launch one day back makes the next Restart count as the following day,
        // so login_day goes from 1 to 2.
        Streak.StoreLastLaunch(1);
        Restart();
        Assert.Equal(2, Pref("login_day"));
        Assert.NotNull(Find("Canvas/Sign"));
        NoExceptions();
    }

    [Fact]
    public void MainPageShowsLevelGoldChestAndMenuTankFiresEverySecondLoop()
    {
        ToMain();
        // The short wait lets the top bar pick up the changed gold.
        Save("Gold", 123);
        Wait(0.1f);
        Assert.Equal("1", Text("Canvas/Main/Level"));
        Assert.Equal("123", Text("Canvas/Top/Gold"));
        // On a fresh save the chest is expected ready, shown by its count and by the absence of a
        // countdown.
        Assert.NotNull(Find("Canvas/Main/BoxBtn/BoxNum"));
        Assert.Null(Find("Canvas/Main/BoxBtn/Time"));
        var tank = Find("Canvas/Main/Tank").GetComponent<DragonBones.UnityArmatureComponent>();
        var clips = new System.Collections.Generic.List<string>();
        // Samples the menu tank's animation every 0.05 s for 4 s, recording a name only when it
        // differs from the last recorded one, so the list holds changes of clip rather than
        // frames.
        for (int i = 0; i < 80; i++)
        {
            if (clips.LastOrDefault() != tank.animation.lastAnimationName) clips.Add(tank.animation.lastAnimationName);
            Wait(0.05f);
        }
        // Only the first three changes are checked, which needs the fire clip to start and end
        // within the 4 s window.
        Assert.Equal(new[] { "常态", "发射", "常态" }, clips.Take(3));
        NoExceptions();
    }

    [Fact]
    public void PagesOpenAndComeBackAndAPageOpenedWhileOpeningIsIgnored()
    {
        ToMain();
        // The second tap comes with no wait, while the Shop page is still opening, so it is
        // expected to be ignored and leave the Tank page offstage.
        Tap("Canvas/Main/ShopBtn");
        Tap("Canvas/Main/TankBtn");
        Wait(0.5f);
        Assert.True(Shown("Canvas/Shop"));
        Assert.False(Shown("Canvas/Tank"));
        Assert.False(Shown("Canvas/Main"));
        Tap("Canvas/Shop/Back");
        Wait(0.5f);
        Assert.True(Shown("Canvas/Main"));
        Assert.False(Shown("Canvas/Shop"));
        // Settings is checked with Find rather than Shown: it is expected to exist only while open
        // and be gone after Close.
        Tap("Canvas/Main/SettingsBtn");
        Wait(0.5f);
        Assert.NotNull(Find("Canvas/Settings"));
        Tap("Canvas/Settings/Close");
        Wait(0.5f);
        Assert.Null(Find("Canvas/Settings"));
        Tap("Canvas/Main/TankBtn");
        Wait(0.5f);
        Assert.True(Shown("Canvas/Tank"));
        Assert.Equal(PanelType.Tank, MainMenuHandle.Instance.CurrentPage);
        NoExceptions();
    }

    [Fact]
    public void ChestCountdownIsSavedResumesAndMakesAFreeChest()
    {
        Launch();
        // With no chest ready and 4 seconds left, each Restart runs one second, so the saved
        // countdown goes 4, 3, 2.
        Save("BoxOne", 0);
        Save("GetBox_down", 4);
        Restart();
        Assert.Equal(3, Pref("GetBox_down"));
        Restart();
        Assert.Equal(2, Pref("GetBox_down"));
        // After half a second the menu shows the 2 seconds left. After 3 more the countdown has
        // run out and one free chest is expected.
        Wait(0.5f);
        Assert.Equal("00:00:02", Text("Canvas/Main/BoxBtn/Time"));
        Wait(3);
        Assert.Equal(1, Pref("BoxOne"));
        Assert.NotNull(Find("Canvas/Main/BoxBtn/BoxNum"));
        NoExceptions();
    }

    [Fact]
    public void SoundTogglesSwitchVolumesAndMarksAndSurviveRestart()
    {
        ToMain();
        Tap("Canvas/Main/SettingsBtn");
        Wait(0.5f);
        // The volume and the Off mark are checked at once, with no wait.
        Tap("Canvas/Settings/MusicBtn");
        Assert.Equal(0f, AudioController.GetMusicVolume());
        Assert.NotNull(Find("Canvas/Settings/MusicBtn/Cut/Off"));
        Assert.Null(Find("Canvas/Settings/MusicBtn/Cut/On"));
        // The muted music is then checked after a Restart, through the mark on the in-game pause
        // page, so the setting must come back from the saves.
        Restart();
        Tap("Canvas/Main/Play");
        Wait(2.5f);
        Tap("GameUI/Pause");
        Wait(0.5f);
        Assert.NotNull(Find("GameUI/GamePause/Content/Body/Music/MusicBtn/Cut/Off"));
        Tap("GameUI/GamePause/Content/Body/Sound/SoundBtn");
        Assert.Equal(0f, AudioController.GetSoundVolume());
        Assert.NotNull(Find("GameUI/GamePause/Content/Body/Sound/SoundBtn/Cut/Off"));
        Assert.Null(Find("GameUI/GamePause/Content/Body/Sound/SoundBtn/Cut/On"));
        NoExceptions();
    }

    [Fact]
    public void AmmoShopSellsForGoldAndRefusesWithoutIt()
    {
        ToMain();
        Save("Gold", 500);
        Tap("Canvas/Main/ShopBtn");
        Wait(0.5f);
        // Item3 is expected to be the round counted under ScopeaCount.
        Tap("Canvas/Shop/Ammo/ammoList/Item3");
        Assert.Equal("对攻弹\n威力更大\n", Text("Canvas/Shop/Ammo/Explain"));
        Assert.Equal("ammo3", Find("Canvas/Shop/Ammo/ExplainIcon").GetComponent<Image>().sprite.name);
        // One tap of Add makes two rounds for 400, so 200 each; buying from 500 leaves 100 and a
        // count of 2.
        Tap("Canvas/Shop/Ammo/Add");
        Assert.Equal("400", Text("Canvas/Shop/Ammo/Price"));
        Tap("Canvas/Shop/Ammo/Buy");
        Assert.Equal(100, Pref("Gold"));
        Assert.Equal(2, Pref("ScopeaCount"));
        // With 100 gold the second buy of 400 must change nothing and flash the gold text red,
        // back to white within 0.3 s.
        Tap("Canvas/Shop/Ammo/Buy");
        Assert.Equal(100, Pref("Gold"));
        Assert.Equal(2, Pref("ScopeaCount"));
        Assert.Equal(Color.red, Find("Canvas/Top/Gold").GetComponent<Text>().color);
        Wait(0.3f);
        Assert.Equal(Color.white, Find("Canvas/Top/Gold").GetComponent<Text>().color);
        NoExceptions();
    }

    [Fact]
    public void FreeChestSpinsAndGivesItsPrize()
    {
        ToMain();
        Tap("Canvas/Main/BoxBtn");
        Wait(0.5f);
        Assert.True(Shown("Canvas/Shop"));
        // Wealth sums gold and all six round counts, so any prize kind raises it.
        int before = Shop.Wealth();
        // Opening the free chest is expected to use it up and restart its countdown at 600
        // seconds.
        Tap("Canvas/Shop/Boxes/OneBox");
        Assert.Equal(0, Pref("BoxOne"));
        Assert.Equal(600, StaticManager.Instance.TimeDown);
        Assert.NotNull(Find("Canvas/Shop/GiftPanel"));
        // The spin may take up to 8 s. When the gift page appears, the prize is expected to be
        // paid and the spin panel gone.
        Assert.True(WaitFor(() => Find("Canvas/GiftGet") != null, 8));
        Assert.True(Shop.Wealth() > before);
        Assert.Null(Find("Canvas/Shop/GiftPanel"));
        NoExceptions();
    }

    [Fact]
    public void SignInClaimsTodaysReward()
    {
        Launch();
        // Claiming on day one is expected to give 100 gold at once and mark Day1 as taken; the
        // gift page follows half a second later.
        Tap("Canvas/Sign/GetBtn");
        Assert.Equal(100, Pref("Gold"));
        Assert.Equal(1, Pref("sign_day"));
        Assert.NotNull(Find("Canvas/Sign/Days/Day1/Get"));
        Wait(0.5f);
        Assert.Equal("X100", Text("Canvas/GiftGet/Icon/Gift/Text"));
        NoExceptions();
    }

    [Fact]
    public void GarageSelectsAnOwnedSkinAndSavesItsStats()
    {
        ToMain();
        // With Skin_2 saved as 0 the test expects skin 2 to be selectable; selecting it saves its
        // blood of 110 and redraws the stats and the tank's upper slot.
        Save("Skin_2", 0);
        Tap("Canvas/Main/TankBtn");
        Wait(0.5f);
        Assert.Equal("血量: 100", Text("Canvas/Tank/Left/Blood/Title"));
        Tap("Canvas/Tank/CoinScroll/Viewport/Content/Page(Clone)/TankUI(Clone)[1]");
        Assert.Equal(2, Pref("SelectSkinID"));
        Assert.Equal(110f, GameSettingsPrefs.Get<float>("blood"));
        Assert.Equal("血量: 110", Text("Canvas/Tank/Left/Blood/Title"));
        Assert.Equal("坦克2上", Find("Canvas/Tank/TankObj").GetComponent<DragonBones.UnityArmatureComponent>().armature.GetSlot("坦克上").displayName);
        NoExceptions();
    }

    [Fact]
    public void PlayLoadsTheUnlockedLevelItsMapTankAndEnemies()
    {
        ToMain();
        // Unlocking level 2 before Play makes Play pick level 2 rather than 1.
        PlayerPrefs.SetInt("LAST_UNLOCK_LEVEL", 2);
        Tap("Canvas/Main/Play");
        // At 0.5 s the tip and map are up but the tank is not. At 2.0 s it is still below y 0, and
        // at 2.5 s it stands at 0.
        Wait(0.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("SELECT_LEVEL"));
        Assert.Equal(2, GameManage.Instance.currentLevel.id);
        Assert.NotNull(Find("GameUI/Tip"));
        Assert.Equal(new Vector3(384, -314, 0), Find("Canvas/Map/MapHandle/2").transform.localPosition);
        Assert.Null(Find("Canvas/ObjectManager/Tank(Clone)"));
        Wait(1.5f);
        Assert.True(Find("Canvas/ObjectManager/Tank(Clone)").transform.localPosition.y < 0);
        Wait(0.5f);
        Assert.Equal(0, Find("Canvas/ObjectManager/Tank(Clone)").transform.localPosition.y);
        // Both enemies must appear within 3 s. After 3 more seconds there are still two, each at
        // its birth point, so none has moved yet.
        Assert.True(WaitFor(() => Level.Enemies().Length == 2, 3));
        Wait(3);
        Assert.Equal(2, Level.Enemies().Length);
        Assert.All(Level.Enemies(), e => Assert.Equal(e.BornTransform.transform.position, e.transform.position));
        NoExceptions();
    }

    [Fact]
    public void ShotsHitLowerTheEnemyBarShakeAndKill()
    {
        PlayLevel();
        // Keeps firing for up to 30 s until a hit has both lowered a bar and started the camera
        // shake; the bruise effect is checked right after.
        Assert.True(Level.FireUntil(() => Level.Enemies().Any(e => e.transform.Find("Content/Blood").GetComponent<Slider>().value < 1)
            && Camera.main.GetComponent<ShakeCamera>().enabled, 30));
        Assert.NotNull(Find("Canvas/ObjectManager/BruiseEffect(Clone)"));
        int count = GameManage.Instance.EnmyCount;
        // Counts fewer enemies after the shots, allowing 40 s.
        Assert.True(Level.FireUntil(() => GameManage.Instance.EnmyCount < count, 40));
        NoExceptions();
    }

    [Fact]
    public void EnemiesFireAndHurtTheTank()
    {
        PlayLevel();
        Tank tank = Find("Canvas/ObjectManager/Tank(Clone)").GetComponent<Tank>();
        // Waits up to 40 s for enemy fire to lower the tank's blood. The danger sign, the shake
        // and the Vibrate log line must all be present at that moment.
        Assert.True(WaitFor(() => tank.Blood < tank.TankBlood, 40));
        Assert.NotNull(Find("GameUI/Danger"));
        Assert.True(Camera.main.GetComponent<ShakeCamera>().enabled);
        Assert.Contains("Vibrate", Engine.Log);
        // The short wait lets the blood bar catch up before it is read.
        Wait(0.1f);
        Assert.True(Slider("GameUI/TankState/Blood") < 1);
        NoExceptions();
    }

    [Fact]
    public void ArmourRoundIsUsedFromTheSavedCountAndStuns()
    {
        PlayLevel();
        // Waits until both enemies exist and can fire, so the shot below has targets. The count is
        // saved only after that, just before the armour round is tapped.
        Assert.True(WaitFor(() => Level.Enemies().Length == 2 && Level.Enemies().All(e => e.isCanFire), 5));
        Save("ArmouraCount", 1);
        // Choosing the round is expected to show the lock at once. Firing is expected to use the
        // one saved round and remove the lock.
        Tap("GameUI/SpecialBullets/ArmourBullet");
        Assert.NotNull(Find("GameUI/SpecialBullets/ArmourBullet/Lock"));
        Enmy target = Level.Enemies()[0];
        Assert.True(Level.ShootAt(target));
        Assert.Equal(0, Pref("ArmouraCount"));
        Assert.Null(Find("GameUI/SpecialBullets/ArmourBullet/Lock"));
        Wait(0.3f);
        Assert.NotNull(Find("Canvas/ObjectManager/ArmourBullet(Clone)"));
        Enmy stunned = null;
        Assert.True(WaitFor(() => (stunned = Level.Enemies().FirstOrDefault(e => e.PalsyTotalTime > 0)) != null, 3));
        // A stunned enemy's fire countdown must stay the same across one second.
        float cd = stunned.CD_num;
        Wait(1);
        Assert.Equal(cd, stunned.CD_num);
        NoExceptions();
    }

    [Fact]
    public void LastEnemyDeathBringsTransitionBossMusicAndBoss()
    {
        PlayLevel();
        // Killing every normal enemy, within 90 s, is expected to pause the game and show the
        // transition with the boss music; the boss must then appear within 3 s and play resume.
        Assert.True(Level.FireUntil(() => GameManage.Instance.EnmyCount == 0, 90));
        Assert.True(GameManage.Instance.isGamePause);
        Assert.NotNull(Find("GameUI/Load"));
        Assert.Equal("bossComeSound", Level.Music());
        Assert.True(WaitFor(() => Find("Canvas/ObjectManager/TankBoss(Clone)") != null, 3));
        Assert.False(GameManage.Instance.isGamePause);
        NoExceptions();
    }

    [Fact]
    public void BossDeathUnlocksNextLevelAndSurpriseSpinMultipliesGold()
    {
        PlayLevel();
        // ToBoss leaves only the boss alive, so the firing below aims at it.
        Level.ToBoss();
        Assert.True(Level.FireUntil(() => Find("GameUI/Surprise") != null, 90));
        Assert.Equal(2, PlayerPrefs.GetInt("LAST_UNLOCK_LEVEL"));
        Tap("GameUI/Surprise/Btns/Surprise");
        Assert.True(WaitFor(() => Find("GameUI/GamePass") != null, 10));
        int gold = Pref("Gold");
        // The first launch starts with no gold, so all of it is the level reward. Level 1 pays 55,
        // and the spin multiplies that, e.g. three times gives 165.
        Assert.True(gold >= 55 && gold % 55 == 0);
        Assert.Equal("+" + gold, Text("GameUI/GamePass/GetGold/Text"));
        Tap("GameUI/GamePass/Btns/NextLevel");
        Wait(0.5f);
        Assert.Equal(2, GameManage.Instance.currentLevel.id);
        NoExceptions();
    }

    [Fact]
    public void PauseStopsPlayAndBackResumesASecondLater()
    {
        PlayLevel();
        Tap("GameUI/Pause");
        Assert.True(GameManage.Instance.isGamePause);
        Wait(0.5f);
        Assert.NotNull(Find("GameUI/GamePause"));
        // After Back the page is gone at 0.5 s but play is still paused. It must be running again
        // by 1.1 s.
        Tap("GameUI/GamePause/Content/Btns/Back");
        Wait(0.5f);
        Assert.Null(Find("GameUI/GamePause"));
        Assert.True(GameManage.Instance.isGamePause);
        Wait(0.6f);
        Assert.False(GameManage.Instance.isGamePause);
        NoExceptions();
    }

    [Fact]
    public void DeathOffersOneReviveWithHalfBloodAndShield()
    {
        // With 5 blood one hit kills the tank, so death and the revive offer come quickly.
        Level.PlayFragile();
        Tank tank = Find("Canvas/ObjectManager/Tank(Clone)").GetComponent<Tank>();
        Assert.True(WaitFor(() => Find("GameUI/GameResurre") != null, 60));
        Tap("GameUI/GameResurre/Content/Btns/Resurre");
        // After 1.1 s the revived tank has half its full blood and a shield; the shield must be
        // gone 2.5 s later.
        Wait(1.1f);
        Assert.Equal(tank.TankBlood / 2, tank.Blood);
        Assert.NotNull(Find("Canvas/ObjectManager/Tank(Clone)/Shield"));
        Wait(2.5f);
        Assert.Null(Find("Canvas/ObjectManager/Tank(Clone)/Shield"));
        // A second death must go straight to game over with no revive page, showing that the
        // revive is offered once.
        Assert.True(WaitFor(() => Find("GameUI/GameOver") != null, 60));
        Assert.Null(Find("GameUI/GameResurre"));
        Tap("GameUI/GameOver/Btns/ChooseTank");
        Wait(1);
        Assert.True(Shown("Canvas/Tank"));
        NoExceptions();
    }

    [Fact]
    public void ReleasingAPointerOnAButtonPlaysTheClickSound()
    {
        ToMain();
        // Clearing the played list first keeps earlier clicks from satisfying the check.
        AudioController.played.Clear();
        Tap("Canvas/Main/SignBtn");
        Assert.True(Played("clickSound"));
        NoExceptions();
    }
}
