using UnityEngine;
/// <summary>
/// 子弹类
/// </summary>
public class bullet : MonoBehaviour
{
    /// <summary>
    /// 子弹力度
    /// </summary>
    public float force = 1;
    /// <summary>
    /// 子弹伤害值
    /// </summary>
    public float harm = 1;

    /// <summary>
    /// radian
    /// </summary>
    public float rad = 0;
    /// <summary>
    /// 是否运动
    /// </summary>
    public bool isRun = false;

    /// <summary>
    /// 伤害源对象
    /// </summary>
    public GameObject SourceHarm = null;

    /// <summary>
    /// 子弹动画
    /// </summary>
    private Animator BulletAni;
    /// <summary>
    /// 爆炸动画触发器
    /// </summary>
    private int BoomHash;
    /// <summary>
    /// 选择枪械动画参数
    /// </summary>
    private int SelectBulletHash;
    /// <summary>
    /// 选择枪械动画参数值
    /// </summary>
    private const string SELECTED_WINDOW_ANIMATOR_PARAMETER = "SelectBullet";
    /// <summary>
    /// 改变动画参数值
    /// </summary>
    private const string CHANGE = "change";
    /// <summary>
    /// 爆炸动画触发器参数值
    /// </summary>
    private const string BOOM_ANIMATOR_TRIGGER = "Boom";
    /// <summary>
    /// 坦克被击中暂停子弹运动
    /// </summary>
    public bool isBegin;

    /// <summary>
    /// 子弹X轴速度
    /// </summary>
    private float vx = 0f;
    /// <summary>
    /// 子弹Y轴速度
    /// </summary>
    private float vy = 0f;
    /// <summary>
    /// 判断子弹所属对象
    /// </summary>
    public BulletType Type;

    private void Awake()
    {
        SelectBulletHash = Animator.StringToHash(SELECTED_WINDOW_ANIMATOR_PARAMETER);
        BoomHash = Animator.StringToHash(BOOM_ANIMATOR_TRIGGER);
    }
    private void OnEnable()
    {
        isRun = false;
        isBegin = false;
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    public void Run()
    {
        isBegin = true;
        int Index = 1;
        vx = Mathf.Cos(Mathf.PI / 2 - rad) * force * 4f*1.0f;
        vy = Mathf.Sin(Mathf.PI / 2 - rad) * force * 4f*1.0f;
        
        transform.localRotation = Quaternion.Euler(0, 0, -rad * Mathf.Rad2Deg);
        if(Type == BulletType.Bullet)
        {
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
            Index = 11;
        }
        else if(Type == BulletType.EnmyBullet)
        {
            EnmyType EType=SourceHarm.GetComponent<Enmy>().Type;

            if (EType == EnmyType.BunkerEnmy)
            {
                Index = 1;
            }
            else if(EType == EnmyType.CarBoss)
            {
                Index = 5;
            }
            else if(EType == EnmyType.CenterBoss)
            {
                Index = 6;
            }
            else if(EType == EnmyType.FortBoss)
            {
                Index = 7;
            }
            else if(EType == EnmyType.HeapEnmy)
            {
                Index = 2;
            }
            else if(EType == EnmyType.PanzerEnmy)
            {
                Index=3;
            }
            else if(EType == EnmyType.TankBoss)
            {
                Index = 8;
            }
            else if (EType == EnmyType.TowerEnmy)
            {
                Index = 4;
            }
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(-vx, -vy);
        }
        else if(Type == BulletType.ArmourBullet)
        {
            Index = 9;
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        else if (Type == BulletType.FireBullet)
        {
            Index = 10;
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        else if (Type == BulletType.ScopeBullet)
        {
            Index = 13;
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        else if(Type == BulletType.PulseBullet)
        {
            Index = 12;
            Debug.Log(rad * Mathf.Rad2Deg);
            transform.localRotation = Quaternion.Euler(0, 0, -rad * Mathf.Rad2Deg);
        }
        else if (Type == BulletType.ShotBullet)
        {
            Index = 14;
            foreach(ShotBullet item in transform.GetComponentsInChildren<ShotBullet>())
            {
                item.harm = harm;
                item.gameObject.SetActive(true);
            }
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        BulletAni = transform.GetComponent<Animator>();
        BulletAni.SetInteger(SelectBulletHash, Index);
    }

    private void Start()
    {

    }

    private void Update()
    {
        if(GameManage.Instance.isGameOver || GameManage.Instance.isGamePause)
        {
            return;
        }
        if (isBegin && SourceHarm != null)
        {
            if (SourceHarm.GetComponent<Enmy>()!=null && SourceHarm.GetComponent<Enmy>().isDead == true)
            {
                harm = 0;
                isBegin = false;
            }
            else if(SourceHarm.GetComponent<Tank>() != null && SourceHarm.GetComponent<Tank>().isDead == true)
            {
                harm = 0;
                if(Type == BulletType.ShotBullet)
                {
                    foreach (ShotBullet item in transform.GetComponentsInChildren<ShotBullet>())
                    {
                        item.harm = harm;
                    }
                }


                isBegin = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("RecycleWall") && Type!=BulletType.PulseBullet)
        {
            HideNow();
        }
    }
    private void Pause()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    private void DealyHide(bool isResure = false)
    {
        if (Type != BulletType.EnmyBullet && isResure)
        {
            HideNow();
            return;
        }
        if (GameManage._instance.isGamePause)
        {
            HideNow();
            return;
        }
        BulletAni.SetTrigger(BoomHash);
        BulletAni.SetInteger(SelectBulletHash, -1);

        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }
    private void HideNow()
    {
        Debug.Log("HideNo");
        isBegin = false;
        SourceHarm = null;
        gameObject.SetActive(false);
    }
    
    private void Boom()
    {
        transform.Find(BOOM_ANIMATOR_TRIGGER).gameObject.SetActive(true);
    }

}
