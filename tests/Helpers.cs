// Test helpers for the level, the shop and the sign-in streak.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Game;

static class Level
{
    public static Enmy[] Enemies() => Find("Canvas/ObjectManager").GetComponentsInChildren<Enmy>();

    /// <summary>Taps Fire every 0.3 s until the condition holds, at most the given time.</summary>
    public static bool FireUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.3f)
        {
            if (done()) return true;
            Engine.Tap("GameUI/Fire");
            if (WaitFor(done, 0.3f)) return true;
        }
        return done();
    }

    /// <summary>Waits for the swinging gun to point at a living target, then taps Fire.</summary>
    public static bool ShootAt(Enmy enemy)
    {
        Transform target = enemy.transform;
        Tank tank = Find("Canvas/ObjectManager/Tank(Clone)").GetComponent<Tank>();
        Transform bullets = Find("GameUI/TankState/BulletCount").transform;
        WaitFor(() => tank.isCanFire && bullets.GetChild(0).gameObject.activeSelf, 3);
        Transform gun = tank.transform.Find("Gun");
        Func<float> aim = () => { Vector3 d = target.position - gun.position; return -Mathf.Atan2(d.x, d.y) * Mathf.Rad2Deg; };
        if (!WaitFor(() => enemy.isDead || Mathf.Abs(Mathf.DeltaAngle(gun.localRotation.eulerAngles.z, aim())) < 1.5f, 6) || enemy.isDead) return false;
        Tap("GameUI/Fire");
        return true;
    }

    /// <summary>Shoots every enemy of the level, then waits for the boss to come.</summary>
    public static Enmy ToBoss()
    {
        for (float t = 0; t < 200 && GameManage.Instance.EnmyCount > 0; t += 0.3f)
        {
            Enmy target = Enemies().FirstOrDefault(e => !e.isDead);
            if (target == null) Wait(0.3f);
            else { ShootAt(target); Wait(0.3f); }
        }
        WaitFor(() => Enemies().Length == 1, 5);
        return Enemies().Single();
    }

    /// <summary>Level 1 with a tank of 5 blood, so that one enemy hit kills it.</summary>
    public static void PlayFragile()
    {
        ToMain();
        GameSettingsPrefs.Set("blood", 5f);
        Tap("Canvas/Main/Play");
        Wait(3);
    }

    public static string Music() =>
        ((AudioCaseCustom)typeof(GameManage).GetField("customMusicCases", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameManage.Instance)).source.clip.name;
}

static class Shop
{
    public static int Wealth() => new[] { "Gold", "ArmouraCount", "FireaCount", "ShotaCount", "ScopeaCount", "PulseaCount", "LaseraCount" }.Sum(Pref);
}

static class Streak
{
    /// <summary>Stores the last launch as the given number of days before now.</summary>
    public static void StoreLastLaunch(double daysAgo)
    {
        DailyReward reward = Live<DailyReward>();
        PlayerPrefs.SetString("last_time", (reward.GetCurrentUnixTimestamp() - daysAgo * 86400).ToString());
        int week = (int)DateTime.Now.AddDays(-daysAgo).DayOfWeek;
        PlayerPrefs.SetInt(DailyReward.PREFS_LAST_WEEK, week == 0 ? 7 : week);
    }
}
