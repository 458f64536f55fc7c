/*
 * Moves one projectile fired by the player tank or an enemy. The shooter sets rad, force, harm,
 * SourceHarm and Type before Run, which turns rad into a Rigidbody2D velocity and picks the
 * animator's bullet graphic. Update drops harm to zero once the shooter is dead. A hit calls
 * DealyHide, which plays the Boom trigger and stops the body, while a RecycleWall contact or a
 * paused game calls HideNow, which deactivates the object.
 */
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
    private const string SELECT_BULLET_ANIMATOR_PARAMETER = "SelectBullet";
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
        // Animator parameter names are hashed once for the SetInteger and SetTrigger calls.
        SelectBulletHash = Animator.StringToHash(SELECT_BULLET_ANIMATOR_PARAMETER);
        BoomHash = Animator.StringToHash(BOOM_ANIMATOR_TRIGGER);
    }
    private void OnEnable()
    {
        // A re-enabled bullet stays idle until Run is called again.
        isRun = false;
        isBegin = false;
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    public void Run()
    {
        // isBegin lets Update watch the shooter from now on.
        isBegin = true;
        BulletAnimation Index = BulletAnimation.Bunker;
        // Speed is force * 4 along angle rad from +y toward +x. Example: rad 0 gives vx 0 and vy
        // 4*force; rad pi/2 gives vx 4*force and vy about 0.
        vx = Mathf.Cos(Mathf.PI / 2 - rad) * force * 4f;
        vy = Mathf.Sin(Mathf.PI / 2 - rad) * force * 4f;
        
        transform.localRotation = Quaternion.Euler(0, 0, -rad * Mathf.Rad2Deg);
        if(Type == BulletType.Bullet)
        {
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
            Index = BulletAnimation.Player;
        }
        else if(Type == BulletType.EnmyBullet)
        {
            // Enemy bullets need SourceHarm to carry an Enmy; its type picks the bullet graphic.
            EnmyType EType=SourceHarm.GetComponent<Enmy>().Type;

            if (EType == EnmyType.BunkerEnmy)
            {
                Index = BulletAnimation.Bunker;
            }
            else if(EType == EnmyType.CarBoss)
            {
                Index = BulletAnimation.Car;
            }
            else if(EType == EnmyType.CenterBoss)
            {
                Index = BulletAnimation.Center;
            }
            else if(EType == EnmyType.FortBoss)
            {
                Index = BulletAnimation.Fort;
            }
            else if(EType == EnmyType.HeapEnmy)
            {
                Index = BulletAnimation.Heap;
            }
            else if(EType == EnmyType.PanzerEnmy)
            {
                Index = BulletAnimation.Panzer;
            }
            else if(EType == EnmyType.TankBoss)
            {
                Index = BulletAnimation.Tank;
            }
            else if (EType == EnmyType.TowerEnmy)
            {
                Index = BulletAnimation.Tower;
            }
            // Enemy shots fly the opposite way, (-vx, -vy); with rad 0 that is straight down.
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(-vx, -vy);
        }
        else if(Type == BulletType.ArmourBullet)
        {
            Index = BulletAnimation.Armour;
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        else if (Type == BulletType.FireBullet)
        {
            Index = BulletAnimation.Fire;
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        else if (Type == BulletType.ScopeBullet)
        {
            Index = BulletAnimation.Scope;
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        else if(Type == BulletType.PulseBullet)
        {
            // Pulse bullets get only a rotation, no velocity, and RecycleWall does not hide them.
            Index = BulletAnimation.Pulse;
            Debug.Log(rad * Mathf.Rad2Deg);
            transform.localRotation = Quaternion.Euler(0, 0, -rad * Mathf.Rad2Deg);
        }
        else if (Type == BulletType.ShotBullet)
        {
            Index = BulletAnimation.Shot;
            // Pellets take the bullet's harm and are reactivated each time the shot is fired.
            foreach(ShotBullet item in transform.GetComponentsInChildren<ShotBullet>())
            {
                item.harm = harm;
                item.gameObject.SetActive(true);
            }
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        }
        // The animator state is chosen by the BulletAnimation value.
        BulletAni = transform.GetComponent<Animator>();
        BulletAni.SetInteger(SelectBulletHash, (int)Index);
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
        // Once the shooter is dead its bullet keeps moving but deals no damage; for shot bullets
        // the pellets are zeroed too.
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
        // isResure true hides non-enemy bullets at once. Otherwise, unless paused, the Boom
        // trigger plays, the graphic selector goes to -1 and the body stops while the object stays
        // active.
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
        // Clears the shooter link and deactivates the object, which ends its collisions and
        // updates.
        isBegin = false;
        SourceHarm = null;
        gameObject.SetActive(false);
    }
    
    private void Boom()
    {
        transform.Find(BOOM_ANIMATOR_TRIGGER).gameObject.SetActive(true);
    }

}
