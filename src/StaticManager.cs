/*
 * Keeps persistent game state alive across scenes and runs two once-a-second countdowns, one for a
 * reward chest and one for a video bonus. Awake seeds the first-run level keys, restores both
 * timers from saved prefs, starts their coroutines and loads scene 1 after half a second. The
 * video timer also subtracts the seconds passed since the LastLoginTime its coroutine saves on
 * each tick; the chest timer resumes exactly where it was saved. ShowVideoOk and BoxGiftOk restart
 * the timers, and the coroutines save the new values on their next tick.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 记录持续游戏数据
/// </summary>
public class StaticManager : MonoBehaviour
{
    /// <summary>
    /// 示例模式
    /// </summary>
    public static StaticManager _instance;

    public static StaticManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StaticManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 选择了哪辆坦克
    /// </summary>
    public bool isChooseTank;

    //箱子倒计时
    public int TimeDown = 300;
    public string TimeText = "00：00：00";
    public int ShowVideoTimeDown = 3600;
    public string ShowVideoTimeText = "01：00：00";
    /// <summary>
    /// Seconds value written as a string on every video-timer tick; OffsetTime is the time elapsed
    /// since then.
    /// </summary>
    private double LastLoginTime;
    private double OffsetTime;
    public bool IsDebug;
    public int level;
    public int Gold;
    void Awake()
    {
        // Runs only in debug mode and only when saved gold exceeds 10000. It then sets gold to the
        // Inspector Gold value, sets skins 2 to 24 to 0 and sets each ammo count to 99.
        if (IsDebug)
        {
            if (GameSettingsPrefs.Get<int>("Gold") > 10000)
            {
                GameSettingsPrefs.Set("Gold", Gold);
                GameSettingsPrefs.Set("Skin_2", 0);
                GameSettingsPrefs.Set("Skin_3", 0);
                GameSettingsPrefs.Set("Skin_4", 0);
                GameSettingsPrefs.Set("Skin_5", 0);
                GameSettingsPrefs.Set("Skin_6", 0);
                GameSettingsPrefs.Set("Skin_7", 0);
                GameSettingsPrefs.Set("Skin_8", 0);
                GameSettingsPrefs.Set("Skin_9", 0);
                GameSettingsPrefs.Set("Skin_10", 0);
                GameSettingsPrefs.Set("Skin_11", 0);
                GameSettingsPrefs.Set("Skin_12", 0);
                GameSettingsPrefs.Set("Skin_13", 0);
                GameSettingsPrefs.Set("Skin_14", 0);
                GameSettingsPrefs.Set("Skin_15", 0);
                GameSettingsPrefs.Set("Skin_16", 0);
                GameSettingsPrefs.Set("Skin_17", 0);
                GameSettingsPrefs.Set("Skin_18", 0);
                GameSettingsPrefs.Set("Skin_19", 0);
                GameSettingsPrefs.Set("Skin_20", 0);
                GameSettingsPrefs.Set("Skin_21", 0);
                GameSettingsPrefs.Set("Skin_22", 0);
                GameSettingsPrefs.Set("Skin_23", 0);
                GameSettingsPrefs.Set("Skin_24", 0);
                GameSettingsPrefs.Set("ArmouraCount", 99);
                GameSettingsPrefs.Set("FireaCount", 99);
                GameSettingsPrefs.Set("ShotaCount", 99);
                GameSettingsPrefs.Set("ScopeaCount", 99);
                GameSettingsPrefs.Set("PulseaCount", 99);
                GameSettingsPrefs.Set("LaseraCount", 99);
            }
        }
        // Startup defaults, overwritten below from the saved countdowns.
        TimeDown = 300;
        ShowVideoTimeDown = 3600;

        //初始化关卡数据(第一次游戏)
        if (!PlayerPrefs.HasKey("SELECT_LEVEL"))
        {
            // 第一次进入时默认范围在1关卡
            PlayerPrefs.SetInt("SELECT_LEVEL", 1); // 正在选择关卡
        }
        if (!PlayerPrefs.HasKey("LAST_UNLOCK_LEVEL"))
        {
            PlayerPrefs.SetInt("LAST_UNLOCK_LEVEL", 1); // 已解锁关卡
        }

        // Keeps this object, and so its coroutines, running after load() switches scenes.
        DontDestroyOnLoad(gameObject);
        try
        {
            // A stored value that does not parse falls into the catch, which treats now as the
            // last login, so no offline time is subtracted.
            LastLoginTime = Double.Parse(PlayerPrefs.GetString("LastLoginTime", "0"));
            OffsetTime = GetCurrentUnixTimestamp() - LastLoginTime;
        }
        catch (System.FormatException)
        {
            LastLoginTime = GetCurrentUnixTimestamp();
            OffsetTime = 0;
        }

        // Example: 1000 s saved and 300 s offline leaves 700; 1200 s offline leaves 0. A saved
        // value that is not positive also gives 0.
        if (GameSettingsPrefs.Get<int>("ShowVideo_down") > 0)
        {
            if (OffsetTime > GameSettingsPrefs.Get<int>("ShowVideo_down"))
            {
                ShowVideoTimeDown = 0;
            }
            else
            {
                ShowVideoTimeDown = GameSettingsPrefs.Get<int>("ShowVideo_down") - (int)OffsetTime;
            }
        }
        else
        {
            ShowVideoTimeDown = 0;
        }


        // The chest timer resumes from its saved value without subtracting offline time; a saved
        // value that is not positive gives 0, and BoxCountdown then sets BoxOne.
        if (GameSettingsPrefs.Get<int>("GetBox_down") > 0)
        {
            TimeDown = GameSettingsPrefs.Get<int>("GetBox_down");
        }
        else
        {
            TimeDown = 0;
        }
        StartCoroutine(load());
        StartCoroutine(BoxCountdown());
        StartCoroutine(ShowVideoCountdown());
    }

    public double GetCurrentUnixTimestamp()
    {
        // Both the saved and the current timestamps come from this method, so only their
        // difference is used.
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0); // 当地时区
        double epoch = (DateTime.Now - startTime).TotalSeconds;
        return epoch;
    }

    void Start()
    {
        // Example: TimeDown 300 formats as "00:05:00".
        TimeText = string.Format("{0:D2}:{1:D2}:{2:D2}", TimeDown / 3600, TimeDown / 60, TimeDown % 60);
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator BoxCountdown()
    {
        // While counting, the remaining seconds are saved every tick so a restart resumes. At 0 it
        // stops decrementing and only keeps BoxOne at 1 until BoxGiftOk resets the timer.
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (TimeDown <= 0)
            {
                if (GameSettingsPrefs.Get<int>("BoxOne") != 1)
                {
                    GameSettingsPrefs.Set("BoxOne", 1);
                }
                continue;
            }
            TimeDown--;
            GameSettingsPrefs.Set("GetBox_down", TimeDown);
            TimeText = string.Format("{0:D2}:{1:D2}:{2:D2}", TimeDown / 3600, TimeDown / 60, TimeDown % 60);
        }
    }

    IEnumerator ShowVideoCountdown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // At 0 nothing is updated, neither LastLoginTime nor the text, so ShowVideoTimeText
            // keeps its last value.
            if (ShowVideoTimeDown > 0)
            {
                ShowVideoTimeDown--;
                GameSettingsPrefs.Set("ShowVideo_down", ShowVideoTimeDown);
                // Written every tick while counting; the next launch measures offline time from
                // it.
                PlayerPrefs.SetString("LastLoginTime", GetCurrentUnixTimestamp().ToString());
                ShowVideoTimeText = string.Format("{0:D2}:{1:D2}:{2:D2}", ShowVideoTimeDown / 3600, ShowVideoTimeDown / 60, ShowVideoTimeDown % 60);
            }

        }
    }
    /// <summary>
    /// OK信息
    /// </summary>
    public void ShowVideoOk()
    {
        // Restarts at 3600 s; the coroutine saves the value on its next tick.
        ShowVideoTimeDown = 3600;
    }

    /// <summary>
    /// 宝箱OK
    /// </summary>
    public void BoxGiftOk()
    {
        // Restarts the chest at 600 s and clears BoxOne; the value is saved on the next tick.
        TimeDown = 600;
        GameSettingsPrefs.Set("BoxOne", 0);
    }

    public IEnumerator load()
    {
        yield return new WaitForSeconds(0.5f);
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    void createTank()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
