/*
 * Pools every reusable gameplay object under this object's transform. Awake fetches the prefab set
 * from ManagerVar. Init then pre-instantiates objectcount copies of each enemy type, of the hit
 * effect and of each bullet kind, plus one player tank and one of each boss. Each Get method
 * returns the first pooled copy that is inactive in the hierarchy. When every copy is in use it
 * instantiates a new one into that pool, so pools only grow. Callers claim an object by activating
 * it and return it by deactivating it. A pooled object destroyed instead stays in its list, and
 * the next scan over that list touches a destroyed object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectManagerScript : MonoBehaviour
{
    /// <summary>
    /// Cached by the Instance getter, which looks the component up with FindObjectOfType the first
    /// time it is read while null.
    /// </summary>
    public static ObjectManagerScript _instance;

    public static ObjectManagerScript Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ObjectManagerScript>();
            }

            return _instance;
        }
    }

    //---------- 敌人 ----------
    List<GameObject> BunkerEnmyGroupList = new List<GameObject>();
    /// <summary>
    /// Enemy pools; each list only grows, through Init and through its Get method when no inactive
    /// copy is left.
    /// </summary>
    List<GameObject> HeapEnmyGroupList = new List<GameObject>();
    List<GameObject> PanzerEnmyGroupList = new List<GameObject>();
    List<GameObject> TowerEnmyGroupList = new List<GameObject>();

    //---------- 子弹 ----------
    List<GameObject> BulletGroupList = new List<GameObject>();          // 主角子弹
    List<GameObject> EnmyBulletGroupList = new List<GameObject>();      // 敌人子弹
    List<GameObject> ArmourBulletGroupList = new List<GameObject>();    // 穿甲弹
    List<GameObject> FireBulletGroupList = new List<GameObject>();      // 燃烧弹
    List<GameObject> ScopeBulletGroupList = new List<GameObject>();     // 对攻弹
    List<GameObject> ShotBulletGroupList = new List<GameObject>(); //范围伤害
    List<GameObject> PulseBulletGroupList = new List<GameObject>();    //原地爆炸
    List<GameObject> ShotBulletBoomGroupList = new List<GameObject>(); //范围伤害爆炸
    //----------   BOOM  ----------
    List<GameObject> BruiseEffectGroupList = new List<GameObject>();
    /// <summary>
    /// Single instances made once in Init; their getters always return the same object and never
    /// create another.
    /// </summary>
    GameObject PlayerTank;
    GameObject TankBoss;
    GameObject FortBoss;
    GameObject CarBoss;
    GameObject CenterBoss;

    /// <summary>
    /// Read once in Awake, so the Inspector value decides each pool's starting size; with 0 the
    /// pools start empty and the first Get of each kind instantiates.
    /// </summary>
    public int objectcount = 5; //实例对象数

    //---------- 资源 ----------
    ManagerVar var;

    private void Awake()
    {
        // Init clones the ManagerVar prefabs, so this lookup must come first.
        var = ManagerVar.GetManagerVar();
        Init();
    }

    private void Init()
    {
        for (int i = 0; i < objectcount; i++)
        {
            // With the default of 5, each of these pools starts with 5 copies, created interleaved
            // across the kinds.
            bindObject(var.BunkerEnmy, ref BunkerEnmyGroupList);
            bindObject(var.HeapEnmy, ref HeapEnmyGroupList);
            bindObject(var.PanzerEnmy, ref PanzerEnmyGroupList);
            bindObject(var.TowerEnmy, ref TowerEnmyGroupList);
            bindObject(var.BruiseEffect, ref BruiseEffectGroupList);
        }

        //boss
        bindObjectOne(var.TankBoss, ref TankBoss);
        // Each boss and the player tank get exactly one instance, regardless of objectcount.
        bindObjectOne(var.CarBoss, ref CarBoss);
        bindObjectOne(var.FortBoss, ref FortBoss);
        bindObjectOne(var.CenterBoss, ref CenterBoss);

        //主角坦克
        bindObjectOne(var.Tank, ref PlayerTank);

        // Bullet pools are filled in a second loop, after the bosses and the tank exist.
        for (int i = 0; i < objectcount; i++)
        {
            bindObject(var.Bullet, ref BulletGroupList);
            bindObject(var.EnmyBullet, ref EnmyBulletGroupList);
            bindObject(var.ArmourBullet, ref ArmourBulletGroupList);
            bindObject(var.FireBullet, ref FireBulletGroupList);
            bindObject(var.ScopeBullet, ref ScopeBulletGroupList);
            bindObject(var.ShotBullet, ref ShotBulletGroupList);
            bindObject(var.PulseBullet, ref PulseBulletGroupList);
            bindObject(var.ShotBoom, ref ShotBulletBoomGroupList);
        }
    }

    //生成item到Pool
    private GameObject bindObject(GameObject gameObject, ref List<GameObject> objectPlatform)
    {
        // Clones are parented to this manager, so while the manager is inactive every pooled
        // object reads as inactive in the hierarchy.
        var instance = Instantiate(gameObject, transform);
        objectPlatform.Add(instance);
        return instance;
    }

    private GameObject bindObjectOne(GameObject gameObject, ref GameObject objectPlatform)
    {
        // Same cloning as bindObject, but the single clone is stored in the given field instead of
        // a list.
        var instance = Instantiate(gameObject, transform);
        objectPlatform = instance;
        return instance;
    }

    public GameObject GetBunkerEnmy()
    {
        // Linear scan in list order, so the lowest-index free copy is reused first. The same copy
        // keeps being returned until the caller activates it.
        for (int i = 0; i < BunkerEnmyGroupList.Count; i++)
        {
            if (!BunkerEnmyGroupList[i].activeInHierarchy)
            { return BunkerEnmyGroupList[i]; }
        }
        // All copies are active, so a new clone is appended and returned; pool size follows peak
        // demand.
        return bindObject(var.BunkerEnmy, ref BunkerEnmyGroupList);
    }

    public GameObject GetHeapEnmy()
    {
        for (int i = 0; i < HeapEnmyGroupList.Count; i++)
        {
            if (!HeapEnmyGroupList[i].activeInHierarchy)
            { return HeapEnmyGroupList[i]; }
        }
        // Grows the HeapEnmy pool by one when all of its copies are active.
        return bindObject(var.HeapEnmy, ref HeapEnmyGroupList);
    }

    public GameObject GetPanzerEnmy()
    {
        for (int i = 0; i < PanzerEnmyGroupList.Count; i++)
        {
            if (!PanzerEnmyGroupList[i].activeInHierarchy)
            { return PanzerEnmyGroupList[i]; }
        }
        return bindObject(var.PanzerEnmy, ref PanzerEnmyGroupList);
    }

    public GameObject GetTowerEnmy()
    {
        for (int i = 0; i < TowerEnmyGroupList.Count; i++)
        {
            if (!TowerEnmyGroupList[i].activeInHierarchy)
            { return TowerEnmyGroupList[i]; }
        }
        return bindObject(var.TowerEnmy, ref TowerEnmyGroupList);
    }

    public GameObject GetBullet()
    {
        for (int i = 0; i < BulletGroupList.Count; i++)
        {
            if (!BulletGroupList[i].activeInHierarchy)
            { return BulletGroupList[i]; }
        }
        // Under heavy fire the player bullet pool grows by one for each call that finds no
        // inactive bullet.
        return bindObject(var.Bullet, ref BulletGroupList);
    }

    public GameObject GetEnmyBullet()
    {
        for (int i = 0; i < EnmyBulletGroupList.Count; i++)
        {
            if (!EnmyBulletGroupList[i].activeInHierarchy)
            { return EnmyBulletGroupList[i]; }
        }
        // Enemy bullets come from their own pool, separate from the player's.
        return bindObject(var.EnmyBullet, ref EnmyBulletGroupList);
    }
    public GameObject GetArmourBullet()
    {
        for (int i = 0; i < ArmourBulletGroupList.Count; i++)
        {
            if (!ArmourBulletGroupList[i].activeInHierarchy)
            { return ArmourBulletGroupList[i]; }
        }
        return bindObject(var.ArmourBullet, ref ArmourBulletGroupList);
    }

    public GameObject GetFireBullet()
    {
        for (int i = 0; i < FireBulletGroupList.Count; i++)
        {
            if (!FireBulletGroupList[i].activeInHierarchy)
            { return FireBulletGroupList[i]; }
        }
        return bindObject(var.FireBullet, ref FireBulletGroupList);
    }

    public GameObject GetScopeBullet()
    {
        for (int i = 0; i < ScopeBulletGroupList.Count; i++)
        {
            if (!ScopeBulletGroupList[i].activeInHierarchy)
            { return ScopeBulletGroupList[i]; }
        }
        return bindObject(var.ScopeBullet, ref ScopeBulletGroupList);
    }

    public GameObject GetShotBullet()
    {
        for (int i = 0; i < ShotBulletGroupList.Count; i++)
        {
            if (!ShotBulletGroupList[i].activeInHierarchy)
            { return ShotBulletGroupList[i]; }
        }
        return bindObject(var.ShotBullet, ref ShotBulletGroupList);
    }

    public GameObject GetShotBulletBoom()
    {
        for (int i = 0; i < ShotBulletBoomGroupList.Count; i++)
        {
            if (!ShotBulletBoomGroupList[i].activeInHierarchy)
            { return ShotBulletBoomGroupList[i]; }
        }
        // Refills from var.ShotBoom, the same prefab Init used for this pool.
        return bindObject(var.ShotBoom, ref ShotBulletBoomGroupList);
    }
    public GameObject GetPulseBullet()
    {
        for (int i = 0; i < PulseBulletGroupList.Count; i++)
        {
            if (!PulseBulletGroupList[i].activeInHierarchy)
            { return PulseBulletGroupList[i]; }
        }
        return bindObject(var.PulseBullet, ref PulseBulletGroupList);
    }

    public GameObject GetBruiseEffect()
    {
        for (int i = 0; i < BruiseEffectGroupList.Count; i++)
        {
            if (!BruiseEffectGroupList[i].activeInHierarchy)
            { return BruiseEffectGroupList[i]; }
        }
        // Hit effects follow the same reuse-or-grow rule as the bullets.
        return bindObject(var.BruiseEffect, ref BruiseEffectGroupList);
    }

    public GameObject GetTank()
    {
        // Returns the instance made in Init, whether active or not.
        return PlayerTank;
    }

    public GameObject GetTankBoss()
    {
        return TankBoss;
    }

    public GameObject GetFortBoss()
    {
        return FortBoss;
    }

    public GameObject GetCarBoss()
    {
        return CarBoss;
    }

    public GameObject GetCenterBoss()
    {
        return CenterBoss;
    }
}
