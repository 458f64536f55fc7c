/*
 * Spawns enemies at map spawn points in two stages. AddEnmy adds enemy types to a shuffled list.
 * Once per support-time interval, Update moves one type from the end of that list into a type
 * queue. LateUpdate then pairs each queued type with the next queued spawn point, takes a matching
 * object from the pool and activates it there. Spawn points are used up as enemies spawn, so
 * spawning waits while the point queue is empty until AddArea supplies another. Both stages stop
 * while the game is over or paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//敌人管理
public class EnmyHandle : MonoBehaviour {
    public static EnmyHandle _instance;
    /// <summary>
    /// Looks the component up in the scene on first access and caches it in _instance; the lookup
    /// repeats whenever the cached value compares equal to null.
    /// </summary>
    public static EnmyHandle Instance
    {
         get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EnmyHandle>();
            }
            return _instance;
        }

    }
    //对象池管理
    ObjectManagerScript objectPool;
    //创建敌人冷却时间
    float EnmyCD = 0.7f;
    //创建敌人计时
    float CreateEnmyCD = 10f;
    //敌人生成队列

    Queue Areaqueue;
    Queue Enmyqueue;
    //战略区域

    public List<GameObject> RandomAreaList ;
    List<EnmyType> RandomEnmy = new List<EnmyType>();
    //敌人生成区域战略方案
    string[] RandomAreaArr = new string[] { "1", "2", "3", "4", "5", "6", "7", "8" };
    int gIndex = -1;
	/// <summary>
	/// Because the queues are created in Awake, AddArea and clearArea can already be used once
	/// Start methods run.
	/// </summary>
	void Awake ()
    {
        
        objectPool = ObjectManagerScript.Instance;
        Enmyqueue = new Queue();
        Areaqueue = new Queue();
    }
	void Start ()
    {
        // The spawn interval comes from the current level's SupportTime and replaces the 0.7
        // default.
        EnmyCD = GameManage.Instance.currentLevel.SupportTime;
        //初始化敌人区域队列
        RandomArea();
        // RandomAreaList receives the children named "1" to "8" in name order, while Areaqueue
        // receives the same children in shuffled order, so the first eight spawns visit each point
        // once in random order; RandomAreaList must already be assigned here, as it is only added
        // to.
        for (int i = 0; i < RandomAreaArr.Length; i++)
        {
            RandomAreaList.Add(MapHandle.Instance.transform.Find((i + 1).ToString()).gameObject);
            Areaqueue.Enqueue(MapHandle.Instance.transform.Find(RandomAreaArr[i]).gameObject);
        }
    
    }
    //创建敌人
    void Update ()
    {
        if (GameManage.Instance.isGameOver||GameManage.Instance.isGamePause)
        {
            return;
        }
     
        if (GameManage.Instance.isGameStart)
        {
            
            
                // gIndex is the highest index of RandomEnmy still to be queued, so -1 means
                // nothing is left.
                if (gIndex >= 0)
                {
                    // CreateEnmyCD starts at 10, above a normal interval, so the first enemy is
                    // queued on the first frame after the game starts; afterwards it rebuilds from
                    // 0, e.g. with EnmyCD 0.7 the next enemy is queued on the first frame whose
                    // summed time exceeds 0.7 seconds.
                    if (CreateEnmyCD > EnmyCD)
                    {
                        //添加敌人到生成队列
                        EnmyType tempType = RandomEnmy[gIndex];
                        // Reading from the end and decrementing walks the shuffled list backwards
                        // without removing entries; only clearEnmy resets the list.
                        gIndex--;
                        Enmyqueue.Enqueue(tempType);
                        CreateEnmyCD = 0;                        
                    }
                    else
                    {
                        CreateEnmyCD += Time.deltaTime;
                    }
            }
            
        }
   
    }
    //生成敌人
    private void LateUpdate()
    {
        if (GameManage.Instance.isGameOver || GameManage.Instance.isGamePause)
        {
            return;
        }
        // At most one enemy spawns per frame, and only when both a type and a spawn point are
        // waiting; a type without a point stays queued.
        if (Enmyqueue.Count > 0 && Areaqueue.Count > 0)
        {
            GameObject tempArea = (GameObject)Areaqueue.Dequeue();
            EnmyType tempType = (EnmyType)Enmyqueue.Dequeue();
            GameObject tempenmyobj ;
  
            switch (tempType)
            {
                case EnmyType.BunkerEnmy:
                    tempenmyobj = objectPool.GetBunkerEnmy();
                    break;
                case EnmyType.HeapEnmy:
                    tempenmyobj = objectPool.GetHeapEnmy();
                    break;
                case EnmyType.PanzerEnmy:
                    tempenmyobj = objectPool.GetPanzerEnmy();
                    break;
                case EnmyType.TowerEnmy:
                    tempenmyobj = objectPool.GetTowerEnmy();
                    break;
                case EnmyType.CarBoss:
                    tempenmyobj = objectPool.GetCarBoss();
                    break;
                case EnmyType.CenterBoss:
                    tempenmyobj = objectPool.GetCenterBoss();
                    break;
                case EnmyType.FortBoss:
                    tempenmyobj = objectPool.GetFortBoss();
                    break;
                case EnmyType.TankBoss:
                    tempenmyobj = objectPool.GetTankBoss();
                    break;
                // Any unlisted type falls back to a bunker enemy.
                default:
                    tempenmyobj = objectPool.GetBunkerEnmy();
                    break;
                    
            }   
            // Position, BornTransform and zero scale are all set before SetActive, so the enemy's
            // own enable-time code already sees them.
            tempenmyobj.transform.position = tempArea.transform.position;
            tempenmyobj.GetComponent<Enmy>().BornTransform = tempArea;
            tempenmyobj.transform.localScale = Vector3.zero;
            tempenmyobj.SetActive(true);
        }
    }
    //////////////////////////////////////////////战略方案///////////////////////////////////////////////
    //随机初始化战略区域
    void RandomArea()
    {

        // Shuffles RandomAreaArr in place; the assignment stores back the same array.
        RandomAreaArr = GetRandomNum(RandomAreaArr);
    }
    /// <summary>
    /// 获得打乱顺序的数组
    /// </summary>
    /// <param name="num">数组</param>
    /// <returns></returns>
    string[] GetRandomNum(string[] num)
    {
        for (int i = 0; i < num.Length; i++)
        {
            string temp = num[i];
            // Each position swaps with a random index over the whole array, possibly itself, so
            // the result is a rearrangement of the same eight names with nothing duplicated or
            // lost.
            int randomIndex = UnityEngine.Random.Range(0, num.Length);
            num[i] = num[randomIndex];
            num[randomIndex] = temp;

        }
        return num;
    }
    //添加战略区域
    public void AddArea(GameObject Area)
    {
        // Queues a spawn point for reuse; the same object may be queued several times, and each
        // copy yields one spawn.
        Areaqueue.Enqueue(Area);
    }
    //清空战略区域
    public void clearArea()
    {
        // Drops waiting spawn points only; enemy types already in Enmyqueue stay there until new
        // points arrive.
        Areaqueue.Clear();
    }
    //清空敌人生成表
    public void clearEnmy()
    {
        RandomEnmy.Clear();
        // Setting gIndex to -1 stops Update from queuing more types; types already moved to
        // Enmyqueue are not removed.
        gIndex = -1;
    }
    //添加敌人
    public void AddEnmy(EnmyType Type)
    {
        // gIndex grows by one per added type, and the whole list, entries already consumed
        // included, is reshuffled, so Update then draws from indices 0 to gIndex of the new order.
        gIndex++;
        RandomEnmy.Add(Type);
        ListRandom(RandomEnmy);

    }
    //随机化列表
    List<EnmyType> ListRandom(List<EnmyType> myList)
    {
        // A new System.Random is made on each call; the list is shuffled in place and the return
        // value is that same list, which AddEnmy ignores.
        System.Random random = new System.Random();
        int randomIndex = 0;
        for (int i = 0; i < myList.Count; i++)
        {
            //随机出来一个下标
            randomIndex = random.Next(0, myList.Count);
            //如果随机出来的小标和当前下标不相同则替换位置信息
            if (randomIndex != i)
            {
                EnmyType temp = myList[i];
                myList[i] = myList[randomIndex];
                myList[randomIndex] = temp;
            }
        }
        return myList;
    }


}
