/*
 * Holds stat configs for each enemy and boss type, the player and the level list, reached through
 * a lazily found scene singleton. On Awake it starts a coroutine that reads Config.xml from the
 * packaged assets into configText and then calls LoadXml. Each getter returns what its setter last
 * stored, or null before any call, so stats should be read only after loading has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class EnmyConfig
{
    public float blood;
    public float harm;
    public float force;
    public float FireCD;
    public float FireTime;
    public float FireHarm;
    public float PalsyTime;
}

[System.Serializable]
public class PlayConfig
{
    public float blood;
    public float harm;
    public float force;
    public float FireCD;
    public float TurnTime;

    public float Addblood;
    public float Addharm;
    public float Addforce;
    public float RedFireCD;
    public float AddTurnTime;
}

[System.Serializable]
public class LevelConfig
{
    public int id;
    public int RoadID;
    public int MapStyle;
    public string EnmyPosition;
    public string OneBarrierPosition;
    public string TwoBarrierPosition;
    public string ThreeBarrierPosition;
    public string FourBarrierPosition;

    public int Gold;
    public int BunkerEnmyCount;
    public int HeapEnmyCount;
    public int PanzerEnmyCount;
    public int TowerEnmyCount;

    public int CarBossCount;
    public int TankBossCount;
    public int FortBossCount;
    public int CenterBossCount;
    public float SupportTime;
}



public partial class GameData : MonoBehaviour
{
    public static GameData _instance;
    /// <summary>
    /// When _instance is null, this searches the scene for the first GameData. It still returns
    /// null if the scene has none.
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameData>();
            }
            return _instance;
        }
    }

    private string filepath;
    private string configText;

    private EnmyConfig BunkerEnmy;
    private EnmyConfig HeapEnmy;
    private EnmyConfig PanzerEnmy;
    private EnmyConfig TowerEnmy;
    private EnmyConfig CarBoss;
    private EnmyConfig TankBoss;
    private EnmyConfig FortBoss;
    private EnmyConfig CenterBoss;

    private PlayConfig Player;

    private List<LevelConfig> Levels;


    public PlayConfig GetPlayer()
    {
        return Player;
    }

    public void SetPlayer(PlayConfig playC)
    {
        Player = playC;
    }

    public EnmyConfig GetBunkerEnmy()
    {
        return BunkerEnmy;
    }

    public void SetBunkerEnmy(EnmyConfig BunkerC)
    {
        BunkerEnmy = BunkerC;
    }

    public EnmyConfig GetHeapEnmy()
    {
        return HeapEnmy;
    }

    public void SetHeapEnmy(EnmyConfig HeapC)
    {
        HeapEnmy = HeapC;
    }

    public EnmyConfig GetPanzerEnmy()
    {
        return PanzerEnmy;
    }

    public void SetPanzerEnmy(EnmyConfig PanzerC)
    {
        PanzerEnmy = PanzerC;
    }

    public EnmyConfig GetTowerEnmy()
    {
        return TowerEnmy;
    }

    public void SetTowerEnmy(EnmyConfig TowerC)
    {
        TowerEnmy = TowerC;
    }

    public EnmyConfig GetCarBoss()
    {
        return CarBoss;
    }

    public void SetCarBoss(EnmyConfig CarC)
    {
        CarBoss = CarC;
    }

    public EnmyConfig GetTankBoss()
    {
        return TankBoss;
    }

    public void SetTankBoss(EnmyConfig TankC)
    {
        TankBoss = TankC;
    }

    public EnmyConfig GetFortBoss()
    {
        return FortBoss;
    }

    public void SetFortBoss(EnmyConfig FortC)
    {
        FortBoss = FortC;
    }

    public EnmyConfig GetCenterBoss()
    {
        return CenterBoss;
    }

    public void SetCenterBoss(EnmyConfig CenterC)
    {
        CenterBoss = CenterC;
    }

    public LevelConfig GetLevels(int LevelID)
    {
        // LevelID is 1-based, so level 1 maps to index 0. An ID of 0 or one past Count throws, and
        // a null list throws as well.
        return Levels[LevelID - 1];
    }

    public void SetLevels(List<LevelConfig> LevelC)
    {
        Levels = LevelC;
    }

    void Awake()
    {
        // The jar:file scheme with "!/assets/" points inside the Android APK, where Unity places
        // StreamingAssets. This path therefore resolves only in Android builds.
        filepath = "jar:file://" + Application.dataPath + "!/assets/" + "Config.xml";

        Debug.Log("Load");

        // The coroutine is started by name, so this string must match the method name ReadData
        // exactly.
        StartCoroutine("ReadData");
    }

    IEnumerator ReadData()
    {
        WWW www = new WWW(filepath);
        // Yielding the WWW already waits for the download to finish, so the isDone loop below
        // normally exits at once.
        yield return www;

        //等待数据读取完成
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // Waits a further half second before configText is taken from the response.
        yield return new WaitForSeconds(0.5f);
        configText = www.text;

        // Runs only after configText is set. Until then, every config field keeps its default of
        // null.
        LoadXml();
        yield return new WaitForEndOfFrame();
    }
}
