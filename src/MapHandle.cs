/*
 * Builds the level's map when the scene starts, as children of this object. LoadMap reads the
 * current level from GameManage and parses its barrier and enemy position strings into lists. It
 * then calls init, which lays a grid of random background tiles, the road, each barrier and each
 * enemy at those local positions. The level's MapStyle and RoadID are 1-based indexes into MapSty
 * and into that style's Roads. init needs LoadMap to have set ThisLevel and filled the lists, and
 * every call adds a fresh copy of everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapHandle : MonoBehaviour
{
    /// <summary>
    /// Cached by the Instance getter, which falls back to FindObjectOfType the first time it is
    /// read while still null.
    /// </summary>
    public static MapHandle _instance;

    public static MapHandle Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MapHandle>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Indexed by MapStyle - 1, so a MapStyle of 0 or one past the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public MapStyle[] MapSty;
    List<Vector3> oneBarriesPosList = new List<Vector3>();
    List<Vector3> twoBarriesPosList = new List<Vector3>();
    List<Vector3> threeBarriesPosList = new List<Vector3>();
    List<Vector3> FourBarriesPosList = new List<Vector3>();
    List<Vector3> enmyPosList = new List<Vector3>();
    private int index = 4;

    /// <summary>
    /// Design size in pixels; init divides both by the 192-unit tile size to decide how many
    /// background tiles to lay.
    /// </summary>
    float width = 1440;
    float height = 2960;
    GameObject RoadObj;
    public GameObject CurveRoad;
    public GameObject StraightRoad;
    public GameObject enmy;
    LevelConfig ThisLevel;



    void Awake()
    {

    }

    void Start()
    {
        LoadMap();
    }

    void LoadMap()
    {
        ThisLevel = GameManage.Instance.currentLevel;
        // A barrier list is parsed only when the style has that barrier prefab, so otherwise its
        // position string is ignored and init places nothing for it.
        if (MapSty[ThisLevel.MapStyle - 1].OneBarrier != null)
        {
            foreach (var item in ThisLevel.OneBarrierPosition.Split(';'))
            {

                // Entries are separated by ';' and each looks like "(x,y)": the parentheses are
                // stripped, the pair is split on ',' and z is set to 0. For example
                // "(96,-384);(0,0)" gives (96,-384,0) and (0,0,0). An empty entry, such as one
                // after a trailing ';', fails in float.Parse.
                string[] tmp = item.Replace("(", "").Replace(")", "").Split(',');
                oneBarriesPosList.Add(new Vector3(float.Parse(tmp[0]), float.Parse(tmp[1]), 0));
            }
        }
        if (MapSty[ThisLevel.MapStyle - 1].TwoBarrier != null)
        {
            foreach (var item in ThisLevel.TwoBarrierPosition.Split(';'))
            {
                string[] tmp = item.Replace("(", "").Replace(")", "").Split(',');
                twoBarriesPosList.Add(new Vector3(float.Parse(tmp[0]), float.Parse(tmp[1]), 0));
            }
        }
        if (MapSty[ThisLevel.MapStyle - 1].ThreeBarrier != null)
        {
            foreach (var item in ThisLevel.ThreeBarrierPosition.Split(';'))
            {
                string[] tmp = item.Replace("(", "").Replace(")", "").Split(',');
                threeBarriesPosList.Add(new Vector3(float.Parse(tmp[0]), float.Parse(tmp[1]), 0));
            }
        }

        if (MapSty[ThisLevel.MapStyle - 1].FourBarrier != null)
        {
            foreach (var item in ThisLevel.FourBarrierPosition.Split(';'))
            {
                string[] tmp = item.Replace("(", "").Replace(")", "").Split(',');
                FourBarriesPosList.Add(new Vector3(float.Parse(tmp[0]), float.Parse(tmp[1]), 0));
            }
        }

        // Enemy positions are parsed whatever the style, so EnmyPosition must hold at least one
        // valid entry.
        foreach (var item in ThisLevel.EnmyPosition.Split(';'))
        {
            string[] tmp = item.Replace("(", "").Replace(")", "").Split(',');
            enmyPosList.Add(new Vector3(float.Parse(tmp[0]), float.Parse(tmp[1]), 0));
        }
        // init runs only after every position list is filled.
        init();
    }

    public void init()
    {
        GameObject oneBarriesObj = MapSty[ThisLevel.MapStyle - 1].OneBarrier;
        GameObject twoBarriesObj = MapSty[ThisLevel.MapStyle - 1].TwoBarrier;
        GameObject threeBarriesObj = MapSty[ThisLevel.MapStyle - 1].ThreeBarrier;
        GameObject FourBarriesObj = MapSty[ThisLevel.MapStyle - 1].FourBarrier;
        Sprite RoadSpr = MapSty[ThisLevel.MapStyle - 1].Roads[ThisLevel.RoadID - 1];
        Sprite[] BackgroundSpr = MapSty[ThisLevel.MapStyle - 1].Backgrounds;

        // Shows or hides the sibling named IronPipe under this object's parent; the map style
        // alone decides which.
        if (MapSty[ThisLevel.MapStyle - 1].isPipe == true)
        {
            transform.parent.Find("IronPipe").gameObject.SetActive(true);
        }
        else
        {
            transform.parent.Find("IronPipe").gameObject.SetActive(false);
        }
        // RoadID 1 selects the straight road prefab and any other id selects the curved one; the
        // same id also picks the road sprite.
        if (ThisLevel.RoadID != 1)
        {
            RoadObj = CurveRoad;
        }
        else
        { RoadObj = StraightRoad; }

        GameObject BackgroundObj = MapSty[ThisLevel.MapStyle - 1].backgroundObj;

        //实例化背景图
        for (int i = -4; i < width / 192f; i++)
        {
            // Tiles sit 192 units apart, starting four tiles before the origin. i runs from -4 to
            // 7 (1440/192 = 7.5) and c from -4 to 15 (2960/192 ≈ 15.4), giving 12 × 20 = 240
            // tiles, laid rightward along x and downward along y.
            for (int c = -4; c < height / 192f; c++)
            {
                GameObject clone = Instantiate(BackgroundObj, transform);    // 实例化背景图
                clone.transform.localPosition = new Vector3(192 * i, -192 * c, 0);
                // Each tile independently gets a random sprite from the style's Backgrounds.
                int a = UnityEngine.Random.Range(0, BackgroundSpr.Length);
                clone.GetComponent<Image>().sprite = BackgroundSpr[a];
            }
        }

        //实例化路径
        GameObject roadClone = Instantiate(RoadObj, transform);

        // GetComponentsInChildren includes the road object's own Image, so every Image in the road
        // prefab shows the level's road sprite.
        Image[] roadImages = roadClone.GetComponentsInChildren<Image>();
        foreach (var item in roadImages)
        {
            item.sprite = RoadSpr;
        }

        roadClone.GetComponent<Image>().sprite = RoadSpr;



        //实例化障碍物
        foreach (var item in oneBarriesPosList)
        {
            // Barriers are created after the background and the road, so as later UI siblings they
            // draw on top of both.
            GameObject clone = Instantiate(oneBarriesObj, transform);
            clone.transform.localPosition = item;

        }
        foreach (var item in twoBarriesPosList)
        {
            GameObject clone = Instantiate(twoBarriesObj, transform);
            clone.transform.localPosition = item;
        }

        foreach (var item in threeBarriesPosList)
        {
            GameObject clone = Instantiate(threeBarriesObj, transform);
            clone.transform.localPosition = item;
        }

        foreach (var item in FourBarriesPosList)
        {
            GameObject clone = Instantiate(FourBarriesObj, transform);
            clone.transform.localPosition = item;
        }
        //实例化敌人
        int m = 1;
        foreach (var item in enmyPosList)
        {
            // Enemies are created last and named "1", "2", ... in the order of EnmyPosition, which
            // ties each clone to its position entry.
            GameObject clone = Instantiate(enmy, transform);
            clone.transform.localPosition = item;
            clone.name = m.ToString();
            m++;
        }
    }

    void Update()
    {

    }
}
