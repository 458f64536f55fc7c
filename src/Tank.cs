/*
 * Drives the player's tank. Awake loads skin sprites and combat stats from saved settings.
 * EventCenter events start the gun sweep, fire the gun, grant a special round or toggle
 * invulnerability. The gun swings between +30 and -30 degrees on a looping DOTween tween, which
 * firing pauses and resumes. FireNow spends either the single special round or one of six magazine
 * rounds, then hands off to the Fire coroutine for projectiles or to FireLaser for a raycast beam
 * that damages enemies on a timer. Update refills the empty magazine once CD reaches FireCD and
 * broadcasts ammo, reload and health to the UI, while enemy bullet triggers lower Blood until Die
 * broadcasts game over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Tank : MonoBehaviour
{
    //管理
    private ManagerVar var;
    //对象管理器
    ObjectManagerScript objectManager;
    //是否无敌
    private bool isGod;
    //坦克动画机
    private Animator TankAnimal;
    //防护罩
    private GameObject ShieldObj;
    //无敌时间
    private float GodTime;
    //特殊子弹
    private int specialBulletCount = 0;
    //特效子弹类型
    private BulletType specialBulletType;
    //炮口
    private GameObject Gun;
    //子弹图片
    private Sprite BulletSprite;
    //炮口位置
    private GameObject BulletPos;
    //初始位置
    GameObject initialPos;
    //激光
    private GameObject Laser;
    //新激光
    private GameObject LaserNew;
    //死亡判断
    public bool isDead = false;
    //可发射判断
    public bool isCanFire = true;
    //射击间隔
    private float FireCD;
    //推力
    private float Force;
    //等级
    private int LevelRank;
    //坦克血量
    public float TankBlood;
    //转向时间
    private float Dirspeed;
    //辅助线
    private GameObject GuideLine;
    //伤害
    private float harm = 0;
    //激光点
    Vector2 pointHit;
    //激光粒子
    GameObject LaserEffect;
    //激光点粒子
    GameObject LaserNewEffect;
    //发射时间
    public float CD = 0;
    //当前血量
    public float Blood;
    //转向动画
    public Tweener tween;
    //上一个激光碰撞对象
    GameObject LastRayObj;

    /// <summary>
    /// Magazine size; each refill (finished reload or Resurre) sets it back to 6, and a normal shot
    /// needs it above zero.
    /// </summary>
    int bulletCount = 6;
    /// <summary>
    /// Child objects are found by fixed paths, so renaming Gun, Gun/GunImg/BulletPos,
    /// Gun/GunImg/initialPos, Shield, Gun/LaserNew or Gun/Line makes Find return null and the
    /// following .gameObject throw.
    /// </summary>
    private void Awake()
	{
        var = ManagerVar.GetManagerVar();
        objectManager = ObjectManagerScript.Instance;
        Gun = transform.Find ("Gun").gameObject;
        BulletPos = transform.Find ("Gun/GunImg/BulletPos").gameObject;
        initialPos = transform.Find ("Gun/GunImg/initialPos").gameObject;
        ShieldObj = transform.Find ("Shield").gameObject;
        LaserNew = transform.Find ("Gun/LaserNew").gameObject;
        GuideLine = transform.Find ("Gun/Line").gameObject;
        LaserNewEffect = transform.Find ("Gun/LaserNew/LaserEffectNew").gameObject;
        // The tank's level is the saved value under "Skin_" plus the selected skin ID, e.g. key
        // Skin_3 when SelectSkinID is 3; Init scales every stat by it.
        LevelRank = GameSettingsPrefs.Get<int>("Skin_" + GameSettingsPrefs.Get<int>("SelectSkinID"));
        //显示皮肤
        SkinData skinData = Resources.Load<SkinData>("SkinData/Skin" + GameSettingsPrefs.Get<int>("SelectSkinID"));
        // Each skin sprite is assigned and SetNativeSize resizes its Image to the new sprite; the
        // muzzle flash keeps its size, and the bullet sprite is only stored for Fire to apply to
        // normal rounds.
        transform.Find("axis").GetComponent<Image> ().sprite = skinData.axis;
        transform.Find ("axis").GetComponent<Image> ().SetNativeSize ();
        transform.Find ("wheel").GetComponent<Image> ().sprite = skinData.Wheel;
        transform.Find ("wheel").GetComponent<Image> ().SetNativeSize ();
        transform.Find ("Wings").GetComponent<Image> ().sprite = skinData.Wings;
        transform.Find ("Wings").GetComponent<Image> ().SetNativeSize ();
        transform.Find ("Gun/GunImg").GetComponent<Image> ().sprite = skinData.Gun;
        transform.Find ("Gun/GunImg").GetComponent<Image> ().SetNativeSize ();
        transform.Find ("Gun/GunImg/Gunfire").GetComponent<Image> ().sprite = skinData.GunFire;
        BulletSprite = skinData.Bullet;
        TankAnimal = GetComponent<Animator> ();
        Init();
	}
    void Start()
    {
        
    }
    //注册事件
    void Init()
    {
        // Each listener added here is removed in OnDestroy with the same generic signature.
        EventCenter.AddListener(EventDefine.FireTank, FireNow);
        EventCenter.AddListener(EventDefine.TankBegin, Begin);
        EventCenter.AddListener<BulletType>(EventDefine.FillSpecialBulletTank, FillSpecialBulletCount);
        EventCenter.AddListener<bool,float>(EventDefine.GodTank, God);


        PlayConfig player = GameData.Instance.GetPlayer();
        //计算坦克各项属性
        Force = player.force;
        // Each stat is a saved base plus LevelRank times a per-level increment from the player
        // config, e.g. base blood 100, rank 2 and Addblood 25 give TankBlood 150.
        TankBlood = GameSettingsPrefs.Get<float>("blood") + LevelRank * player.Addblood;
        // The fire cooldown shrinks per level and is clamped at 0, e.g. 1.0 - 3 × 0.4 = -0.2
        // becomes 0, which Update treats as an instant reload.
        FireCD = GameSettingsPrefs.Get<float>("FireCD") - LevelRank * player.RedFireCD;
        if (FireCD < 0)
        {
            FireCD = 0;
        }
        // Turn time grows per level up to MaxTurnTime; it sets the sweep speed and also the
        // laser's duration.
        Dirspeed = GameSettingsPrefs.Get<float>("TurnTime") + LevelRank * player.AddTurnTime;
        if (Dirspeed > GameSettingsPrefs.Get<float>("MaxTurnTime"))
        {
            Dirspeed = GameSettingsPrefs.Get<float>("MaxTurnTime");
        }
        harm = GameSettingsPrefs.Get<float>("harm") + LevelRank * player.Addharm;

        Debug.Log(harm);
        // OnEnable, which runs after Awake, replaces this with TankBlood.
        Blood = 1000000;
    }
    //复活
    public void Resurre()
    {
        // Halves whatever Blood holds at the call and sets CD to FireCD, so the reload counter is
        // already at its limit.
        Blood /= 2;
        CD = FireCD;
        bulletCount = 6;
        isGod = true;
        isCanFire = true;
        //改碰撞器
        transform.GetComponent<BoxCollider2D>().enabled = false;
        // During invulnerability the box collider is swapped for the circle collider and the
        // shield is shown; DisGod reverses all three after 2.5 seconds.
        transform.GetComponent<CircleCollider2D>().enabled = true;
        ShieldObj.SetActive(true);
        Begin();
        Invoke("DisGod", 2.5f);
    }
    //失去无敌状态
    void DisGod()
    {
        isGod = false;
        //改碰撞器
        transform.GetComponent<CircleCollider2D>().enabled = false;
        transform.GetComponent<BoxCollider2D>().enabled = true;
        ShieldObj.SetActive(false);
    }
    void OnEnable()
    {
       
        // The gun is reset to +30 degrees, where the sweep that Begin runs towards -30 starts.
        Gun.transform.localRotation =Quaternion.Euler(0, 0, 30);
        TankAnimal.enabled = true;
        Gun.transform.Find("GunImg/Gunfire").gameObject.SetActive(false);
        isDead = false;
        Blood = TankBlood;
        GuideLine.SetActive(true);
    }
    //炮管动画
    void Begin()
    {
        // Sweeps 60 degrees per leg in Dirspeed × 2 seconds, back and forth without end (-1 loops,
        // Yoyo); tween is created only here, so Fire, Pause, Run and OnDisable all depend on Begin
        // having run first.
        tween =  Gun.transform.DORotate(new Vector3(0f, 0, -30), Dirspeed * 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
    void OnDisable()
    {
        tween.Kill();
        LaserNew.SetActive(false);
    }
    //取消事件
    void OnDestroy()
    {
        EventCenter.RemoveListener<BulletType>(EventDefine.FillSpecialBulletTank, FillSpecialBulletCount);
        EventCenter.RemoveListener(EventDefine.FireTank, FireNow);
        EventCenter.RemoveListener(EventDefine.TankBegin, Begin);
        EventCenter.RemoveListener<bool,float>(EventDefine.GodTank, God);
    }
    void Update()
    {
        if (GameManage.Instance.isGameOver || GameManage.Instance.isGamePause)
        {
            return;
        }
        // The per-frame UI broadcasts stop once the tank is dead; Die sends the final zero health
        // itself.
        if (!isDead)
        {
            //子弹
            EventCenter.Broadcast<int>(EventDefine.ShowBullet, bulletCount);
            //射击CD
            if (CD <= FireCD)
            {
                // Reload time only builds up while the magazine is empty; FireNow set CD to 0 on
                // the last shot, so with FireCD 0.5 the UI gets CD/FireCD rising from 0 to 1 until
                // CD reaches 0.5 and the magazine refills to 6.
                if (bulletCount == 0)
                {
                    CD += Time.deltaTime;

                    // A zero cooldown takes its own branch, which avoids dividing by zero and
                    // refills on the first empty frame.
                    if (FireCD == 0)
                    {
                        EventCenter.Broadcast<float>(EventDefine.ShowCD, 1);
                        bulletCount = 6;
                    }
                    else
                    {
                        EventCenter.Broadcast<float>(EventDefine.ShowCD, CD / FireCD);
                        if (CD >= FireCD)
                        {
                          
                            bulletCount = 6;
                        }
                    }

                }
            }
            //血量
            EventCenter.Broadcast<float>(EventDefine.ShowBlood, Blood / TankBlood);

            // Draws in the scene view the same direction that RayLine casts along.
            Debug.DrawRay(BulletPos.transform.position, BulletPos.transform.TransformDirection(BulletPos.transform.localPosition), Color.red);


        }
    }
    //发射
    public void FireNow()
    {
        if (GameManage.Instance.isGameOver || GameManage.Instance.isGamePause)
        {
            return;
        }
        // isCanFire stays false from a shot until Fire's delay ends or LaserOver runs, so FireNow
        // calls in between do nothing.
        if (isCanFire && !isDead)
        {
            if (specialBulletCount > 0 || bulletCount > 0)
            {
                isCanFire = false;
                //判断子弹类型
                if (specialBulletCount > 0)
                {
                    Debug.Log("Special");
                    string Sparam = "";
                    specialBulletCount--;
                    // Each special type has its own saved stock key, reduced by one per shot.
                    switch (specialBulletType)
                    {
                        case BulletType.ArmourBullet:
                            Sparam = "ArmouraCount";
                            break;
                        case BulletType.FireBullet:
                            Sparam = "FireaCount";
                            break;
                        case BulletType.ShotBullet:
                            Sparam = "ShotaCount";
                            break;
                        case BulletType.ScopeBullet:
                            Sparam = "ScopeaCount";
                            break;
                        case BulletType.PulseBullet:
                            Sparam = "PulseaCount";
                            break;
                        case BulletType.Laser:
                            Sparam = "LaseraCount";
                            break;
                    }
                    EventCenter.Broadcast(EventDefine.CloseSpecialBullet);
                    GameSettingsPrefs.Set(Sparam, GameSettingsPrefs.Get<int>(Sparam) - 1);
                    // Laser and special shots return before the normal-round steps, so they use
                    // neither CD nor the magazine.
                    if (specialBulletType == BulletType.Laser)
                    {
                        //激光
                        StartCoroutine("FireLaser");
                        return;
                    }
                    //特效子弹
                    StartCoroutine("Fire", specialBulletType);
                    return;

                }
                else
                {
                    // Every normal shot restarts the reload timer.
                    CD = 0;
                    bulletCount--;
                    //实弹
                    StartCoroutine("Fire", BulletType.Bullet);
                    // Emptying the magazine plays the reload sound once; the refill itself happens
                    // in Update.
                    if (bulletCount <= 0)
                    {
                        AudioController.PlaySound(var.LoadingAmmunitionSound);
                    }

                }

            }
        }
    }
    //发射子弹
    IEnumerator Fire(BulletType bulletType)
    {
        // The sweep is paused for the 0.25-second firing delay so the gun holds still while the
        // shot is prepared.
        tween.Pause();
        GameObject bullet;
        
        //炮的坐标
        Vector2 gunpos, bulletpos;
        // Both muzzle points are converted into the parent RectTransform's local space with a null
        // camera, the form used for overlay canvases, so bulletpos can be assigned straight to the
        // bullet's localPosition.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.transform.parent.GetComponent<RectTransform>(), initialPos.transform.position, null, out gunpos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.transform.parent.GetComponent<RectTransform>(), BulletPos.transform.position, null, out bulletpos); 
        // Damage multipliers by type: armour and fire 1.5, scope 1.3, pulse 2, shot and normal 1;
        // e.g. harm 20 becomes 40 for a pulse round.
        float tageBulletharm = harm;
        switch (bulletType)
        {

            case BulletType.ArmourBullet:
                AudioController.PlaySound(var.ArmourBulletSound);
                bullet = objectManager.GetArmourBullet();
                tageBulletharm *= 1.5f;
                break;
            case BulletType.ScopeBullet:
                AudioController.PlaySound(var.ScopeBulletSound);
                bullet = objectManager.GetScopeBullet();
                tageBulletharm *= 1.3f;
                break;
            case BulletType.FireBullet:
                AudioController.PlaySound(var.FireBulletSound);
                bullet = objectManager.GetFireBullet();
                tageBulletharm *= 1.5f;
                break;
            case BulletType.ShotBullet:
                AudioController.PlaySound(var.ShotBulletSound);
                bullet = objectManager.GetShotBullet();
                break;
            case BulletType.PulseBullet:
                AudioController.PlaySound(var.PulseBulletSound);
                bullet = objectManager.GetPulseBullet();
                tageBulletharm *= 2;
                break;
            case BulletType.Bullet:
                AudioController.PlaySound(var.fireSound);
                bullet = objectManager.GetBullet();
                // Only normal rounds get the skin's bullet sprite.
                bullet.transform.Find("BulletImg").GetComponent<Image>().sprite = BulletSprite;
                break;
            default:
                AudioController.PlaySound(var.fireSound);
                bullet = objectManager.GetBullet();
                bullet.transform.Find("BulletImg").GetComponent<Image>().sprite = BulletSprite;
                break;
        }

        bullet.GetComponent<RectTransform>().localPosition = bulletpos;

        // Atan2 takes x before y, so the angle is measured from straight up towards +x; e.g.
        // gunpos (0,0) and bulletpos (10,10) give 45 degrees, passed on as rad ≈ 0.785.
        float angle = Mathf.Atan2(bulletpos.x - gunpos.x, bulletpos.y - gunpos.y) * Mathf.Rad2Deg;
        float rad = Mathf.Deg2Rad * (angle);
        Debug.Log(">>>>>>>endharm"+ tageBulletharm);
        bullet.GetComponent<bullet>().rad = rad;
        bullet.GetComponent<bullet>().harm = tageBulletharm;
        bullet.GetComponent<bullet>().force = Force;
        bullet.GetComponent<bullet>().SourceHarm = gameObject;
        TankAnimal.SetTrigger("Fire");

        // The bullet is set up now but activated and sent Run only after 0.25 seconds, while the
        // Fire animation trigger plays.
        yield return new WaitForSeconds(0.25f);

        // Firing is re-enabled at the moment the bullet launches and the sweep resumes.
        isCanFire = true;
        bullet.SetActive(true);
        bullet.SendMessage("Run");
        tween.Play();
    }
    //激光
    IEnumerator FireLaser()
    {
        LaserNew.SetActive(true);
        // The beam lasts about Dirspeed seconds: e.g. Dirspeed 1.5 gives time 150, and taking 2
        // off per 0.02-second step needs 75 steps.
        int time =Mathf.FloorToInt(Dirspeed*100);//发射激光时间
        // Itime counts steps between repeated hits on the same enemy; RayLine subtracts 2 per
        // step, so from 20 it reaches 0 after 10 steps, about 0.2 seconds.
        int Itime = 20;
        AudioController.PlaySound(var.LaserSound);
        Debug.Log(Vector3.Distance(LaserNew.transform.Find("OldPos").transform.localPosition, LaserNew.transform.Find("Pos").localPosition));
        yield return new WaitForSeconds(0.1f);
        while (time > 0)
        {
            // Pause, game over or death ends the beam early, and the steps after the loop still
            // run.
            if (GameManage.Instance.isGamePause || GameManage.Instance.isGameOver || isDead)
            {
                break;
            }

            yield return new WaitForSeconds(0.02f);
            time -= 2;

            Itime = RayLine(Itime);

            GuideLine.SetActive(false);
            // A return of 0 means the count ran out without a new hit on the remembered enemy, so
            // the counter restarts and LastRayObj is forgotten, letting the next contact with that
            // enemy hit at once.
            if (Itime == 0)
            {
                Itime = 20;
                LastRayObj = null;
            }
            // OldPos and the hit-point effect follow pointHit, which keeps its previous value on
            // steps where the ray hits nothing.
            LaserNew.transform.Find("OldPos").transform.position=new Vector3(pointHit.x, pointHit.y, 0);
            LaserNewEffect.transform.position = pointHit;
            float distance = Vector2.Distance( LaserNew.transform.Find("OldPos").transform.localPosition, LaserNew.transform.Find("Pos").localPosition);
            // The beam image's fill grows linearly with the OldPos-to-Pos distance, e.g. a
            // distance of 1155 gives (1155 - 95) / 2120 = 0.5.
            LaserNew.GetComponent<Image>().fillAmount = (distance - 95f) / 2120f;
        }
        GuideLine.SetActive(true);
        // isCanFire is not restored here but in LaserOver, so the tank cannot fire again until
        // LaserOver runs.
        LaserNew.GetComponent<Animator>().SetTrigger("Next");
    }
    //新动画播放结束调用
    public void LaserOver()
    {
        LaserNew.SetActive(false);
        isCanFire = true;
    }

    //碰撞检测
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only enemy bullets count; each is hidden on contact even while the tank is invulnerable,
        // but damage needs isGod false and a positive harm.
        if (collision.GetComponent<bullet>().Type == BulletType.EnmyBullet)
        {
            if (!GameManage.Instance.isGameOver && !isDead)
            {
                collision.SendMessage("DealyHide", false);
                if (!isGod)
                {
                    //受到伤害
                    if (collision.GetComponent<bullet>().harm > 0)
                    {
                        Blood -= collision.GetComponent<bullet>().harm;
                        EventCenter.Broadcast(EventDefine.Danger);
                        EventCenter.Broadcast(EventDefine.ShowShake);
                        Handheld.Vibrate();
                        // Blood is clamped at 0 before Die so it never stays negative.
                        if (Blood <= 0)
                        {
                            Blood = 0;
                            Die();
                        }
                    }
                }
            }

        }
    }

    void Die()
    {
        isDead = true;
        EventCenter.Broadcast<float>(EventDefine.ShowBlood, 0/ TankBlood);

        // The explosion is a new instance under the object manager, placed at the gun's base point
        // before the tank deactivates itself.
        GameObject tankBoomObject = Instantiate(var.TankBoom, objectManager.transform);
        tankBoomObject.transform.position = initialPos.transform.position;
        AudioController.PlaySound(var.boomSound);

        EventCenter.Broadcast<bool>(EventDefine.GameOver,true);
        TankAnimal.enabled = false;
        Gun.transform.Find("GunImg/Gunfire").gameObject.SetActive(false);
        Invoke("Over", 1f);
        // Deactivation runs OnDisable, which kills the sweep tween and hides the laser.
        gameObject.SetActive(false);
    }

    void Over()
    {

    }

    //无敌管理
    void God(bool iGod = false, float iGodTime = 0)
    {
        // Unlike Resurre, this only sets the flag that OnTriggerEnter2D reads; colliders and
        // shield stay as they are.
        isGod = iGod;
        GodTime = iGodTime;

    }
    //添加特效子弹
    public void FillSpecialBulletCount(BulletType bulletType)
    {
        // A fill sets the count to exactly 1, so a second fill before firing replaces the type
        // rather than adding a round.
        specialBulletCount = 1;
        specialBulletType = bulletType;
    }

    int RayLine( int Itime)
    {

        // The direction is BulletPos's local offset rotated into world space, and the mask is (1
        // << Tank) | (1 << Wall), since << binds tighter than |; a wall hit moves the beam end but
        // deals no damage.
        RaycastHit2D hit = Physics2D.Raycast(BulletPos.transform.position, BulletPos.transform.TransformDirection(BulletPos.transform.localPosition), 1000f, 1 << LayerMask.NameToLayer("Tank") | 1 << LayerMask.NameToLayer("Wall"));
        Itime -= 2;
        if (hit.collider != null)
        {
            pointHit = hit.point;

            // Only objects with an Enmy component are damaged, each hit dealing 1.5 × harm through
            // BruiseLine; SendMessage ignores targets without a receiver.
            if (hit.transform.GetComponent<Enmy>() != null)
            {
               
                // A different enemy is hit at once and becomes LastRayObj; staying on the same one
                // hits again only when the counter reaches 0.
                if (hit.transform.gameObject != LastRayObj)
                {
                    LastRayObj = hit.transform.gameObject;
                    BruiseObj bruiseObj = new BruiseObj();
                    bruiseObj.reduceblood = harm * 1.5f;
                    bruiseObj.isEffect = false;
                    bruiseObj.collision = null;
                    hit.transform.SendMessage("BruiseLine", bruiseObj, SendMessageOptions.DontRequireReceiver);
                    Itime = 20;
                }
                else
                {

                    if (Itime == 0)
                    {
                        BruiseObj bruiseObj = new BruiseObj();
                        bruiseObj.reduceblood = harm * 1.5f;
                        bruiseObj.isEffect = false;
                        bruiseObj.collision = null;
                        hit.transform.SendMessage("BruiseLine", bruiseObj, SendMessageOptions.DontRequireReceiver);
                        Itime = 20;

                    }
                }
            }

        }
        // Returns the updated counter for FireLaser to carry into the next step.
        return Itime;
    }

    /// <summary>
    /// Pause and Run stop and resume the sweep at its current angle without rebuilding the tween.
    /// </summary>
    void Pause()
    {
        tween.Pause();
    }
    void Run()
    {
        tween.Play();
    }
}
