/*
 * Tracks a daily sign-in streak across app launches. On Awake, init compares the stored timestamp
 * and weekday with the current ones and updates login_day, sign_day, isFirstLogin, is_bool and
 * is_sign, then stores this launch's timestamp and weekday. PlayerPrefs holds the raw timestamp
 * and weekday, and GameSettingsPrefs holds the counters and flags. The static instance is set
 * before init runs.
 */
using UnityEngine;
using System;

public class DailyReward : MonoBehaviour
{
    //获取登录信息
    public static DailyReward instance;
    /// <summary>
    /// One day in seconds, 86400. Times 7 it gives the 604800-second window used below.
    /// </summary>
    int rewardDelay = 60 * 60 * 24;
    public const string PREFS_LAST_DATE = "dailyRewardDate";
    public const string PREFS_LAST_WEEK = "Lastweek";
    void Awake()
    {
        instance = this;
        init();
    }

    private void init()
    {
        // A missing or unparsable timestamp ends up as 0, and 0 routes to the first-login branch.
        double lastTime = 0;
        double currentTime = GetCurrentUnixTimestamp();
        int lastWeek = PlayerPrefs.GetInt(PREFS_LAST_WEEK, 0);
        int currentWeek = GetWeek();
        try
        {
            lastTime = double.Parse(PlayerPrefs.GetString("last_time", "0"));
        }
        catch(FormatException)
        {
            lastTime = 0;
        }

        //第一次登录
        if (lastTime == 0 || lastWeek == 0)
        {
            // Runs when no timestamp or weekday is stored. It starts the streak at login day 1
            // with nothing signed, saves the current weekday and timestamp, and marks a fresh
            // login.
            lastWeek = currentWeek;
            PlayerPrefs.SetInt(PREFS_LAST_WEEK, lastWeek);
            GameSettingsPrefs.Set("login_day", 1);
            GameSettingsPrefs.Set("sign_day", 0);
            PlayerPrefs.SetString("last_time", currentTime.ToString());
            GameSettingsPrefs.Set("isFirstLogin", true);
            GameSettingsPrefs.Set("is_bool", false);
            GameSettingsPrefs.Set("is_sign", 0);
        }
        else//非第一次登录
        {
            // A changed weekday counts as a new day. Every path inside this branch ends by setting
            // isFirstLogin to true and clearing is_bool and is_sign.
            if (currentWeek != lastWeek)//周不同
            {
                //获取昨天登录的时间
                if(lastTime + rewardDelay * 7 >= currentTime)//7天内
                {
                    // lastDay is the forward gap in weekdays, from 1 to 6. For example, Saturday
                    // (6) to Monday (1) gives 7 - 6 + 1 = 2, and Tuesday (2) to Thursday (4) gives
                    // 2. Whole weeks are not counted, so only the 7-day window above bounds the
                    // real gap.
                    int lastDay = 0;
                    if (lastWeek > currentWeek)
                    {
                       lastDay = 7 - lastWeek + currentWeek;
                    }
                    else
                    {
                        lastDay = currentWeek - lastWeek;
                    }
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>"+lastDay);
                    // A gap of 1 or 2 weekdays is added to login_day. Any larger gap restarts the
                    // streak.
                    if(lastDay == 1)
                    {
                        GameSettingsPrefs.Set("login_day", GameSettingsPrefs.Get<int>("login_day") + 1);

                    }
                    else if(lastDay == 2)
                    {
                        GameSettingsPrefs.Set("login_day", GameSettingsPrefs.Get<int>("login_day") + 2);
                    }
                    else
                    {
                        GameSettingsPrefs.Set("login_day", 1);
                        GameSettingsPrefs.Set("sign_day", 0);
                    }

                     // Resets when logins run more than two ahead of sign-ins. For example,
                     // login_day 5 with sign_day 2 gives 3, so the streak restarts.
                     if(GameSettingsPrefs.Get<int>("login_day") - GameSettingsPrefs.Get<int>("sign_day") > 2)
                    {
                        GameSettingsPrefs.Set("login_day", 1);
                        GameSettingsPrefs.Set("sign_day", 0);

                    }
                    //若签到天数完成则重置
                    if (GameSettingsPrefs.Get<int>("sign_day") >= 7)
                    {
                        GameSettingsPrefs.Set("login_day", 1);
                        GameSettingsPrefs.Set("sign_day", 0);
                    }
                }
                else//超过7天
                {
                    GameSettingsPrefs.Set("login_day", 1);
                    GameSettingsPrefs.Set("sign_day", 0);
                }
                //其他
                GameSettingsPrefs.Set("isFirstLogin", true);
                GameSettingsPrefs.Set("is_bool", false);
                GameSettingsPrefs.Set("is_sign", 0);
            }
            else//周相同
            {
                // Same weekday within the window counts as already logged in today. A same weekday
                // outside the window means a week or more has passed, so the whole streak
                // restarts.
                if (lastTime + rewardDelay * 7 >= currentTime)//7天内
                {
                    Debug.Log("已登录");
                    GameSettingsPrefs.Set("isFirstLogin", false);//已登录
                }
                else
                {
                    GameSettingsPrefs.Set("isFirstLogin", true);
                    GameSettingsPrefs.Set("is_bool", false);
                    GameSettingsPrefs.Set("is_sign", 0);
                    GameSettingsPrefs.Set("login_day", 1);
                    GameSettingsPrefs.Set("sign_day", 0);
                }
            }
        }
        // Every launch leaves its own time and weekday for the next launch to measure from.
        PlayerPrefs.SetString("last_time", currentTime.ToString());
        PlayerPrefs.SetInt(PREFS_LAST_WEEK, currentWeek);
    }
    //返回周几
    /// <summary>
    /// Monday = 1,Tuesday = 2,Wednesday = 3,Thursday = 4,Friday = 5,Saturday = 6,Sunday = 7;
    /// </summary>
    /// <returns></returns>
    public int GetWeek()
    {
        return GetCurrentWeek();
    }
    public double GetCurrentUnixTimestamp()
    {
        // The epoch is compared against DateTime.Now, so the value counts seconds in local time,
        // not UTC, with fractions kept in the double. Changing the device clock or time zone
        // shifts it.
        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0);
        return (DateTime.Now - time).TotalSeconds;
    }
    public int GetCurrentWeek()
    {
        DateTime time = DateTime.Now;
        switch (time.DayOfWeek)
        {
            case DayOfWeek.Monday:
                return 1;
            case DayOfWeek.Tuesday:
                return 2;
            case DayOfWeek.Wednesday:
                return 3;
            case DayOfWeek.Thursday:
                return 4;
            case DayOfWeek.Friday:
                return 5;
            case DayOfWeek.Saturday:
                return 6;
            // Sunday falls to the default and returns 7. The method never returns 0, so a stored 0
            // can only mean the weekday was never saved.
            default:
                return 7;
        }
                
    }
}
