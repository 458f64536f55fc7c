/*
 * Runs one enemy or boss aimed at the player tank. Awake loads per-type stats from GameData, with
 * boss health and damage growing with the selected level, and OnEnable resets them for each
 * activation. The gun sweeps to and fro across a deg-wide arc by DOTween, with updateGunRed sizing
 * each sweep to the time left in the cooldown; when Update's CD_num reaches FireCD, FireBullet
 * pauses the sweep and CreateBullet launches a bullet along the gun's angle. Hits reach Bruise
 * through OnTriggerEnter2D, FixedUpdate applies burning, paralysis and death, and bosses answer
 * hits by moving through MovePos or changing their cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Enmy : MonoBehaviour
{
    /// <summary>
    /// Animator on this object, used by Die; Awake assigns it only when one is present.
    /// </summary>
    private Animator mainAnimator;
    /// <summary>
    /// Animator on Content/Gun, driven by FireBullet to play the firing state for this Type.
    /// </summary>
    private Animator GunAnimator;

    /// <summary>
    /// Start colour of the hit particle that Bruise spawns.
    /// </summary>
    public Color MeColor;
    /// <summary>
    /// True while the cooldown is counting; Update sets it false on the frame CD_num reaches
    /// FireCD, fires, then sets it back.
    /// </summary>
    private bool isFire = true;
    public bool isDead;
    public bool isCanFire;
    /// <summary>
    /// While true, Bruise ignores all damage; it is set on enable, on disable and during MovePos,
    /// and cleared by DisGod or at the end of MovePos.
    /// </summary>
    private bool isGod=true;
    /// <summary>
    /// Spawn marker whose name the boss moves parse as a slot number 1 to 4, and which DieOver
    /// hands back to EnmyHandle.
    /// </summary>
    public GameObject BornTransform;
    public EnmyType Type;
    private List<GameObject> BulletList = new List<GameObject>();
    private GameObject Gun;
    private GameObject CD;
    private GameObject Blood;
    /// <summary>
    /// Seconds between shots; Awake replaces it from the type's config.
    /// </summary>
    public float FireCD = 10f;
    /// <summary>
    /// Percent chance, tested against an integer roll in updateGunRed, that the next sweep aims at
    /// MiddleDeg.
    /// </summary>
    private float hitProbability = 50;
    /// <summary>
    /// Width in degrees of the sweep arc, which runs from MiddleDeg - deg/2 to MiddleDeg + deg/2;
    /// with 40 that is 20 degrees either side.
    /// </summary>
    private float deg = 40f;

    public float harm=0;
    /// <summary>
    /// Speed factor copied to each bullet; bullet.Run multiplies it by 4.
    /// </summary>
    private float Force=0;
    public float blood;
    /// <summary>
    /// Full health from config; blood is reset to it on enable and divided by it for the health
    /// bar.
    /// </summary>
    private float bloodHealth;
    /// <summary>
    /// Seconds of cooldown elapsed toward FireCD; shown on the CD slider and changed by boss hit
    /// reactions.
    /// </summary>
    public float CD_num;

    /// <summary>
    /// Seconds of burning left; each fire-bullet hit adds FireTime and FixedUpdate counts it down.
    /// </summary>
    public float FireTotalTime;
    public float FireHarm=0.5f;
    public float FireTime=3;
    /// <summary>
    /// Time since the last burn tick; a tick happens once it reaches 0.5 s.
    /// </summary>
    public float FireBloodTime;

    public float PalsyTime=3;
    /// <summary>
    /// Seconds of paralysis left; while above zero Update neither counts the cooldown nor fires.
    /// </summary>
    public float PalsyTotalTime;

    /// <summary>
    /// tween holds the current step of the MovePos chain; guntween holds the current sweep leg.
    /// </summary>
    DG.Tweening.Tweener tween;
    DG.Tweening.Tweener guntween;

    /// <summary>
    /// Direction of the current sweep leg: true when heading for MiddleDeg + deg/2.
    /// </summary>
    private bool isRight = true;
    /// <summary>
    /// 是可移动
    /// </summary>
    private bool isMove;

    /// <summary>
    /// 射击角度
    /// </summary>
    private float LeftFireRad;
    /// <summary>
    /// With LeftFireRad, bearings in radians from the tank's left, right and gun-origin points to
    /// this enemy, measured by Atan2(dx, dy) from the +y axis; initRotation recomputes them after
    /// every move.
    /// </summary>
    private float RightFireRad;
    private float MiddleFireRad;
    /// <summary>
    /// 射击角度
    /// </summary>
    private float LeftDeg;
    /// <summary>
    /// LeftDeg, RightDeg and MiddleDeg are those bearings negated and in degrees, used as gun Z
    /// rotations; the sweep centres on MiddleDeg and missed shots avoid the span LeftDeg to
    /// RightDeg.
    /// </summary>
    private float RightDeg;
    private float MiddleDeg;

    /// <summary>
    /// Duration of one full deg-wide sweep leg at the rate set by updateGunRed; guntweenBegin and
    /// guntweenEnd reuse it.
    /// </summary>
    private float speedTime;

    private void Awake()
    {
        
        // These child paths are fixed: Content/Gun rotates, Content/CD and Content/Blood hold the
        // cooldown and health sliders.
        Gun = transform.Find("Content/Gun").gameObject;
        CD = transform.Find("Content/CD").gameObject;
        Blood = transform.Find("Content/Blood").gameObject;
        // Selected level; PlayerPrefs.GetInt returns 0 when the key is absent.
        int level = PlayerPrefs.GetInt("SELECT_LEVEL");//全局关卡

        // Health and damage per type; the four boss types add a per-level bonus above a threshold
        // level.
        switch (Type)
        {
            case EnmyType.BunkerEnmy:
                EnmyConfig Benmy = GameData.Instance.GetBunkerEnmy();
                 bloodHealth = Benmy.blood;
                harm = Benmy.harm;
                break;
            case EnmyType.HeapEnmy:
                EnmyConfig Henmy = GameData.Instance.GetHeapEnmy();
                bloodHealth = Henmy.blood;
                harm = Henmy.harm;
                break;
            case EnmyType.PanzerEnmy:
                EnmyConfig Penmy = GameData.Instance.GetPanzerEnmy();
                bloodHealth = Penmy.blood;
                harm = Penmy.harm;
                break;
            case EnmyType.TowerEnmy:
                EnmyConfig Tenmy = GameData.Instance.GetTowerEnmy();
                bloodHealth = Tenmy.blood;
                harm = Tenmy.harm;
                break;
            case EnmyType.CarBoss:
                EnmyConfig CarBossEnmy = GameData.Instance.GetCarBoss();
                // Example: level 60 gives temp 9, so 27 extra blood and 4.5 extra harm. At level
                // 51 or below this branch sets neither value.
                if (level>51)
                {
                    int temp = level - 51;
                    bloodHealth = CarBossEnmy.blood + temp*3;
                    harm = CarBossEnmy.harm + temp*0.5f;
                }
                
                
                break;
            case EnmyType.TankBoss:
                EnmyConfig TankBossEnmy = GameData.Instance.GetTankBoss();
                // Level 1 gives temp 0 and the base values; each further level adds 2 blood and
                // 0.5 harm.
                if (level > 0)
                {
                    int temp = level - 1;
                    bloodHealth = TankBossEnmy.blood + temp * 2;
                    harm = TankBossEnmy.harm + temp * 0.5f;
                }
                
                break;
            case EnmyType.FortBoss:
                EnmyConfig FortBossEnmy = GameData.Instance.GetFortBoss();
                // Above level 26, each level adds 1 blood and 0.5 harm.
                if (level > 26)
                {
                    int temp = level - 26;
                    bloodHealth = FortBossEnmy.blood + temp;
                    harm = FortBossEnmy.harm + temp * 0.5f;
                }
                
                break;
            case EnmyType.CenterBoss:
                EnmyConfig CenterEnmy = GameData.Instance.GetCenterBoss();
                // Above level 76, each level adds 3 blood and 1 harm; level 80 adds 12 and 4.
                if (level > 76)
                {
                    int temp = level - 76;
                    bloodHealth = CenterEnmy.blood + temp * 3;
                    harm = CenterEnmy.harm + temp;
                }
                
                break;
            default:
                EnmyConfig config = GameData.Instance.GetBunkerEnmy();
                bloodHealth = config.blood;
                harm = config.harm;
                break;
        }
        // Timing, status-effect and force values come from the same per-type config; unknown types
        // fall back to the bunker config.
        EnmyConfig Configs;
        switch (Type)
        {
            case EnmyType.BunkerEnmy:

                Configs = GameData.Instance.GetBunkerEnmy();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            case EnmyType.HeapEnmy:

                Configs = GameData.Instance.GetHeapEnmy();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            case EnmyType.PanzerEnmy:
                Configs = GameData.Instance.GetPanzerEnmy();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            case EnmyType.TowerEnmy:
                Configs = GameData.Instance.GetTowerEnmy();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            case EnmyType.CarBoss:
                Configs = GameData.Instance.GetCarBoss();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            case EnmyType.TankBoss:
                Configs = GameData.Instance.GetTankBoss();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            case EnmyType.FortBoss:
                Configs = GameData.Instance.GetFortBoss();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            case EnmyType.CenterBoss:
                Configs = GameData.Instance.GetCenterBoss();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
            default:
                Configs = GameData.Instance.GetBunkerEnmy();
                FireCD = Configs.FireCD;
                PalsyTime = Configs.PalsyTime;
                FireTime = Configs.FireTime;
                FireHarm = Configs.FireHarm;
                Force = Configs.force;
                break;
        }
        // Start at full health; OnEnable repeats this on each activation.
        blood = bloodHealth;
        if (transform.GetComponent<Animator>() != null)
        {
            mainAnimator = transform.GetComponent<Animator>();
        }
        // Looked up once so FireBullet can drive the gun's fire animation.
        if (transform.Find("Content/Gun").GetComponent<Animator>() != null)
        {
            GunAnimator = transform.Find("Content/Gun").GetComponent<Animator>();
        }
    }
    /// <summary>
    /// Restores per-life state on every activation, so the enemy starts at full health, with no
    /// burn or paralysis, invulnerable, and re-aimed at the tank.
    /// </summary>
    private void OnEnable()
    {
        blood = bloodHealth;
        FireTotalTime = 0f;
        PalsyTotalTime = 0f;
        isDead = false;
        isGod = true;
        initRotation();
    }
    /// <summary>
    /// 初始化朝向
    /// </summary>
    private void initRotation()
    {
        // Chooses the tank points that bound the no-miss span: an enemy left of Left1 uses Left2
        // and Right1, one right of Right1 uses Left1 and Right2, one in between uses Left1 and
        // Right1.
        int index1; int index2;
        GameObject Left; GameObject Right; GameObject GunContainer;

        Transform LeftContainer = ObjectManagerScript.Instance.GetTank().transform.Find("Left1");
        Transform RightContainer = ObjectManagerScript.Instance.GetTank().transform.Find("Right1");

        if (transform.position.x < LeftContainer.position.x)
        {
            index1 = 2; index2 = 1;
        }
        else if(transform.position.x > RightContainer.position.x)
        {
            index1 = 1;index2 = 2;
        }
        else
        {
            index1 = 1; index2 = 1;
        }

        Left = ObjectManagerScript.Instance.GetTank().transform.Find("Left" + index1).gameObject;
        Right = ObjectManagerScript.Instance.GetTank().transform.Find("Right" + index2).gameObject;
        GunContainer = ObjectManagerScript.Instance.GetTank().transform.Find("Gun/GunImg/initialPos").gameObject;

        // Atan2 takes dx first, so the angle is measured from +y toward +x; 57.295776 and
        // 0.017453292 are degrees-per-radian and radians-per-degree, so their product leaves the
        // value in radians.
        LeftFireRad = Mathf.Atan2(transform.position.x - Left.GetComponent<RectTransform>().position.x, transform.position.y - Left.GetComponent<RectTransform>().position.y) * 57.295776f * 0.017453292f;
        RightFireRad = Mathf.Atan2(transform.position.x - Right.GetComponent<RectTransform>().position.x, transform.position.y - Right.GetComponent<RectTransform>().position.y) * 57.295776f * 0.017453292f;
        MiddleFireRad = Mathf.Atan2(transform.position.x - GunContainer.GetComponent<RectTransform>().position.x, transform.position.y - GunContainer.GetComponent<RectTransform>().position.y) * 57.295776f * 0.017453292f;

        // Negated and converted to degrees these become gun Z rotations: a bearing of 0.5 rad
        // gives about -28.6 degrees.
        LeftDeg = -LeftFireRad * Mathf.Rad2Deg;
        RightDeg = -RightFireRad * Mathf.Rad2Deg;
        MiddleDeg = -MiddleFireRad * Mathf.Rad2Deg;

                // Swing the gun to the low end of the arc in 0.3 s, then start the timed sweep
                // from there.
                transform.Find("Content/Gun").DORotate(new Vector3(0, 0, MiddleDeg - deg / 2), 0.3f, RotateMode.Fast).OnComplete(
                    () =>
                    {
                        updateGunRed();
                    });
    }
    /// <summary>
    /// 刷新方向
    /// </summary>
    private void updateGunRed()
    {
        // Only one sweep may drive the gun; Kill(false) stops the old one without completing it,
        // so its OnComplete chain does not run.
        if (guntween != null)
        {
            guntween.Kill(false);
        }

        // Seconds left until the next shot, over which the travel below is spread.
        float surplusCD = FireCD - CD_num;
        //获取当前炮管朝向距离右1距离
        var rotationOrderProperty = transform.Find("Content/Gun").GetType().GetProperty("rotationOrder", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // Reads the gun's local Euler angles through Transform's non-public rotationOrder property
        // and GetLocalEulerAngles method, both found by reflection.
        var rotationOrder = rotationOrderProperty.GetValue(transform.Find("Content/Gun"), null);
        var eulerAnglesMethod = transform.Find("Content/Gun").GetType().GetMethod("GetLocalEulerAngles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // The Vector3 is turned into text, its surrounding parentheses removed and the rest split
        // on commas, so eulers[2] is the Z angle.
        var result = eulerAnglesMethod.Invoke(transform.Find("Content/Gun"), new object[] { rotationOrder }).ToString().Remove(0, 1);
        result = result.Remove(result.Length - 1, 1);
        string[] eulers = result.Split(',');
        // rightpass is how many degrees the gun now sits from the low end MiddleDeg - deg/2.
        float rightpass = Mathf.Abs(float.Parse(eulers[2]) - (MiddleDeg - deg / 2));

        Debug.Log(float.Parse(eulers[2]));

        bool isHit = true;
        // Random.Range with ints excludes its upper bound, so the roll is 1 to 100 and
        // hitProbability 50 means a 50% chance.
        if (Random.Range(1, 101) <= hitProbability)
        {
            isHit = true;
        }
        else
        {
            isHit = false;
        }
        // lastpass is the chosen target's distance from the low end of the arc.
        float lastpass=Mathf.Abs(getRandomQuater(isHit) - (MiddleDeg - deg / 2));

        // timepass is the total degrees the cooldown is spread over: 2*deg + lastpass - rightpass
        // when the target is above the current angle, else 4*deg - rightpass + lastpass. Example
        // with deg 40: rightpass 10, lastpass 25 gives 95; rightpass 30, lastpass 10 gives 140.
        float timepass = 0f;
        if (lastpass>rightpass)
        {
            timepass = (1 * deg) + 1 * deg + (lastpass - rightpass);
        }
        else
        {
            timepass = (1 * deg) + 1 * deg + (2 * deg - rightpass + lastpass);
        }

        // surplusCD / timepass is seconds per degree, so speedTime is the time for a full leg.
        // Example: 9.5 s over 95 degrees is 0.1 s per degree, so a 40-degree leg takes 4 s.
        speedTime = (surplusCD / timepass) * (deg - 0);

        // The first leg covers only what remains in the current direction at that rate, deg -
        // rightpass going up or rightpass going down; the OnComplete callbacks then alternate full
        // legs.
        if(isRight)
            guntween = transform.Find("Content/Gun").DORotate(new Vector3(0, 0, MiddleDeg + deg / 2), (surplusCD / timepass) * (deg - rightpass), RotateMode.Fast).SetEase(Ease.Linear).OnComplete(guntweenEnd);
        else
            guntween = transform.Find("Content/Gun").DORotate(new Vector3(0, 0, MiddleDeg - deg / 2), (surplusCD / timepass) * (rightpass), RotateMode.Fast).SetEase(Ease.Linear).OnComplete(guntweenBegin);

    }

    /// <summary>
    /// Returns MiddleDeg on a hit; otherwise a random angle in the arc, rounded to two decimals
    /// through a string, drawn again recursively until it lies outside LeftDeg to RightDeg.
    /// </summary>
    private float getRandomQuater(bool isHit=true)
    {
        float ChoiceQuarter = float.Parse(Random.Range((MiddleDeg - deg / 2), (MiddleDeg + deg/2)).ToString("f2"));
        if (isHit)
        {
            Debug.Log("命中");
            return MiddleDeg;
        }
        if(ChoiceQuarter >=LeftDeg && ChoiceQuarter <= RightDeg)
        {
            return getRandomQuater(isHit);
        }
        else
        {
            Debug.Log("目标:" + ChoiceQuarter + "是否命中:" + isHit);
            return ChoiceQuarter;
        }
    }

    /// <summary>
    /// guntweenBegin and guntweenEnd start each other on completion, so the gun keeps sweeping
    /// between the arc ends until its tween is killed or paused.
    /// </summary>
    private void guntweenBegin()
    {
        isRight = true;
        guntween = transform.Find("Content/Gun").DORotate(new Vector3(0, 0, MiddleDeg + deg / 2), speedTime, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(guntweenEnd);
    }
    private void guntweenEnd()
    {
        isRight = false;
        guntween = transform.Find("Content/Gun").DORotate(new Vector3(0, 0, MiddleDeg - deg / 2), speedTime, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(guntweenBegin);
    }

    /// <summary>
    /// Ends spawn invulnerability and lets Update start counting the cooldown.
    /// </summary>
    private void DisGod()
    {
        isGod = false;
        isCanFire = true;
    }

    /// <summary>
    /// Kills both tweens so no DOTween callbacks run on the inactive enemy, and marks it
    /// invulnerable until DisGod runs again.
    /// </summary>
    private void OnDisable()
    {
        isCanFire = false;
        isGod = true;
        guntween.Kill(false);
        tween.Kill(false);
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        // Nothing advances while the game is over or paused, including the cooldown.
        if (GameManage.Instance.isGameOver || GameManage.Instance.isGamePause)
        {
            return;
        }
        // The cooldown counts only while alive, allowed to fire and not paralysed.
        if (!isDead && isCanFire && PalsyTotalTime<=0)
        {
            if (isFire)
            {
                // Example: FireCD 10 at 60 frames per second takes about 600 frames; on the frame
                // CD_num reaches 10 the block below fires in the same Update and resets CD_num to
                // 0.
                CD_num += Time.deltaTime;
                if (CD_num >= FireCD)
                {
                    isFire = false;
                }
            }
            if (!isFire)
            {
                FireBullet();
                isFire = true;
                CD_num = 0;
            }
        }
    }


    /// <summary>
    /// 发射子弹
    /// </summary>
    private void FireBullet()
    {
        // The muzzle-flash object is optional; CreateBullet hides it again.
        if (transform.Find("Content/Gun/Gun/Fire/send") != null)
        {
            transform.Find("Content/Gun/Gun/Fire/send").gameObject.SetActive(true);
        }

        GunAnimator.SetInteger("Enmy", (int)Type);
        GunAnimator.SetTrigger("Fire");
        // The sweep freezes during the fire animation, and Invoke creates the bullet by name 0.15
        // s later.
        guntween.Pause();
        Invoke("CreateBullet", 0.15f);
    }


    /// <summary>
    /// 创建子弹
    /// </summary>
    private void CreateBullet()
    {
        if(transform.Find("Content/Gun/Gun/Fire/send") != null)
        {
            transform.Find("Content/Gun/Gun/Fire/send").gameObject.SetActive(false);
        }
        // Restarts the sweep toward a fresh target; CD_num was reset just before this, so the new
        // sweep spans nearly the full FireCD.
        updateGunRed();

        // Takes a bullet from ObjectManagerScript and places it at the Content/Gun/Gun/Fire point.
        GameObject CurrentBullet = ObjectManagerScript.Instance.GetEnmyBullet();
        BulletList.Add(CurrentBullet);
        CurrentBullet.SetActive(true);
        CurrentBullet.transform.position = transform.Find("Content/Gun/Gun/Fire").position;

        // Same reflection read as in updateGunRed, giving the gun's Z angle as the bullet leaves.
        System.Type type = transform.Find("Content/Gun").GetType();
        var rotationOrderProperty = type.GetProperty("rotationOrder", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var rotationOrder = rotationOrderProperty.GetValue(transform.Find("Content/Gun"), null);
        var eulerAnglesMethod = type.GetMethod("GetLocalEulerAngles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var result = eulerAnglesMethod.Invoke(transform.Find("Content/Gun"), new object[] { rotationOrder }).ToString().Remove(0, 1);
        result = result.Remove(result.Length - 1, 1);
        string[] eulers = result.Split(',');

        // The Z angle becomes -rad, which bullet.Run turns back into a heading. Example: Z 30
        // degrees gives rad about -0.524.
        float rad = float.Parse(eulers[2]) * -Mathf.Deg2Rad;
        CurrentBullet.GetComponent<bullet>().rad = rad;
        CurrentBullet.GetComponent<bullet>().harm = this.harm;
        CurrentBullet.GetComponent<bullet>().force = Force;
        CurrentBullet.GetComponent<bullet>().SourceHarm = gameObject;
        // SendMessage calls Run on the bullet's components; rad, harm, force and SourceHarm must
        // be set before it.
        CurrentBullet.SendMessage("Run");
    }



    /// <summary>
    /// Physics-rate checks for death, the paralysis countdown and burn damage; the two slider bars
    /// are refreshed even after death.
    /// </summary>
    private void FixedUpdate()
    {
        if (GameManage.Instance.isGameOver || GameManage.Instance.isGamePause)
        {
            return;
        }
       
        if (!isDead)
        {
            if (blood <= 0)
            {


                Die();
                return;
            }
            // Paralysis does not run down while MovePos is relocating the boss.
            if (PalsyTotalTime > 0 && !isMove)
            {
                PalsyTotalTime -= Time.fixedDeltaTime;
            }
            // Burning deals FireHarm whenever FireBloodTime reaches 0.5 s, and FireBloodTime
            // carries over between burns. Example: FireTime 3 and FireHarm 0.5 give about six
            // ticks, roughly 3 blood.
            if (FireTotalTime >= 0)
            {
                if (FireBloodTime >= 0.5f)
                {
                    blood -= FireHarm;
                    Debug.Log("燃烧");
                    FireBloodTime = 0;
                }
                FireBloodTime += Time.fixedDeltaTime;
                FireTotalTime -= Time.fixedDeltaTime;
            }
        }
        // Health bar shows blood as a fraction of bloodHealth, so 12 of 30 shows 0.4; the CD bar
        // is CD_num / FireCD.
        Blood.GetComponent<Slider>().value = blood / bloodHealth;
        CD.GetComponent<Slider>().value = CD_num / FireCD;
    }

    /// <summary>
    /// Ordinary, armour and fire bullets play their hit animation and deal damage; armour adds
    /// PalsyTime and fire adds FireTime even when Bruise ignores the damage. Scope bullets only
    /// stop here and their ScopeBoom blast deals the damage; pulse bullets damage without stopping;
    /// ShotB pellets explode and deal their own harm.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<bullet>() != null)
        {
            if (collision.GetComponent<bullet>().Type == BulletType.Bullet)
            {
                collision.SendMessage("DealyHide", false);
                Bruise(collision.GetComponent<bullet>().harm, true,collision.gameObject);
            }
            if (collision.GetComponent<bullet>().Type == BulletType.ArmourBullet)
            {
                collision.SendMessage("DealyHide", false);
                Bruise(collision.GetComponent<bullet>().harm, true, collision.gameObject);
                PalsyTotalTime += PalsyTime;
            }
            if (collision.GetComponent<bullet>().Type == BulletType.FireBullet)
            {
                collision.SendMessage("DealyHide", false);
                Bruise(collision.GetComponent<bullet>().harm, true, collision.gameObject);
                FireTotalTime += FireTime;
            }
            if (collision.GetComponent<bullet>().Type == BulletType.ScopeBullet)
            {
                collision.SendMessage("DealyHide", false);
            }
            if (collision.GetComponent<bullet>().Type == BulletType.PulseBullet)
            {
                Bruise(collision.GetComponent<bullet>().harm, true, collision.gameObject);
            }
            
        }
        else if(collision.tag == "ScopeBoom")
        {
                Debug.Log("Boom");
                // The blast's parent bullet supplies the damage, with no hit particle.
                Bruise(collision.transform.parent.GetComponent<bullet>().harm, false);
        }
        else if(collision.tag=="ShotB")
        {
            collision.SendMessage("DealyHide");
            Bruise(collision.GetComponent<ShotBullet>().harm, true, collision.gameObject);
        }
    }
    /// <summary>
    /// 敌人受击
    /// </summary>
    private void Bruise(float reduceblood,bool isEffect=true, GameObject collision=null)
    {
        // Invulnerable or dead enemies take no damage. With isEffect true, collision must be
        // non-null because its position places the particle.
        if(isGod || isDead)
        {
            return;
        }
        Debug.Log("Bruise");
        if (isEffect)
        {
            GameObject obj = ObjectManagerScript.Instance.GetBruiseEffect();
            obj.transform.position = collision.transform.position;
            obj.SetActive(true);
            var mainModule = obj.GetComponent<ParticleSystem>().main;
            mainModule.startColor = MeColor;
            obj.GetComponent<ParticleSystem>().Play();
        }
        // Every accepted hit broadcasts a screen shake before the damage is subtracted.
        EventCenter.Broadcast(EventDefine.ShowShake);
        blood -= reduceblood;
        // A killing hit skips the boss reaction; FixedUpdate also calls Die at zero blood, but
        // isDead keeps it from repeating.
        if (blood <= 0)
        {
            Die();
        }
        else
        {
            // Only the four bosses react; ordinary enemies just lose blood.
            switch (Type)
            {
                case EnmyType.TankBoss:
                    TankBossBruise();
                    break;
                case EnmyType.FortBoss:
                    FortBossBruise();
                    break;
                case EnmyType.CarBoss:
                    CarBossBruise();
                    break;
                case EnmyType.CenterBoss:
                    CenterBossBruise();
                    break;
            }
        }
    }
    /// <summary>
    /// One-argument form of Bruise taking a BruiseObj, for callers that can pass only one value.
    /// </summary>
    private void BruiseLine(BruiseObj obj)
    {
        Bruise(obj.reduceblood, obj.isEffect, obj.collision);
    }

    /// <summary>
    /// isDead stops firing, damage and the status timers; the object stays active until DieOver
    /// runs.
    /// </summary>
    private void Die()
    {
        isDead = true;
        mainAnimator.SetTrigger("Die");
        mainAnimator.SetInteger("BornEnmy",-1);
        AudioController.PlaySound(ManagerVar.GetManagerVar().EnmyDie);
    }

    /// <summary>
    /// Deactivates the enemy; bosses count as a boss kill, while other enemies return their spawn
    /// area to EnmyHandle and count as a normal kill.
    /// </summary>
    private void DieOver()
    {
        gameObject.SetActive(false);
        if (Type == EnmyType.TankBoss || Type == EnmyType.FortBoss || Type == EnmyType.CarBoss || Type == EnmyType.CenterBoss)
        {
            GameManage.Instance.KillBoss();
        }
        else
        {
            EnmyHandle.Instance.AddArea(BornTransform);
            GameManage.Instance.KillEnmy();
        }
    }

    private void TankBossBruise()
    {
        // Steps one slot within 1 to 4: from 1 to 2, from 4 to 3, otherwise randomly up or down.
        // Example: from slot 3, Random.Range(0, 2) returns 0 or 1, giving 2 or 4; slot n is
        // RandomAreaList[n - 1].
        int currentPosNum = int.Parse(BornTransform.name);
        if (currentPosNum == 1)
        {
            currentPosNum = 2;
        }
        else if(currentPosNum == 4)
        { 
            currentPosNum = 3;
        }
        else if (Random.Range(0, 2) == 1)
            currentPosNum++;
        else
            currentPosNum--;
        BornTransform = EnmyHandle.Instance.RandomAreaList[currentPosNum-1];
        MovePos(BornTransform.transform.position);

        // The cooldown restarts, so after moving the boss waits a full FireCD before shooting.
        CD_num = 0;
    }

    /// <summary>
    /// The fort boss stays put but restarts its cooldown and sweep.
    /// </summary>
    private void FortBossBruise()
    {
        CD_num = 0;
        updateGunRed();
    }

    private void CarBossBruise()
    {
        // Draws slots 1 to 4 (the int upper bound is exclusive) until one differs from the current
        // slot, keeping the current slot if 100 draws all match.
        int currentPosNum = int.Parse(BornTransform.name);
        for (int i = 0; i < 100; i++)
        {
            int ChoiceNum = Random.Range(1,5);
            if (ChoiceNum != currentPosNum)
            {
                currentPosNum = ChoiceNum;
                break;
            }
        }
        BornTransform = EnmyHandle.Instance.RandomAreaList[currentPosNum - 1];
        MovePos(BornTransform.transform.position);

        CD_num = 0;
    }

    private void CenterBossBruise()
    {
        // Each hit delays the next shot by one second, and CD_num can go negative. Example: FireCD
        // 10 and CD_num 4 become 3, so updateGunRed spreads the sweep over 7 s.
        CD_num-=1;
        updateGunRed();
    }

    /// <summary>
    /// Relocates a boss in a chain of tweens: gun to zero in 0.3 s, Content turned toward newPos in
    /// 1 s, the move in 1 s, Content turned back in 1 s, about 3.3 s in all. Meanwhile it cannot
    /// fire, takes no damage, keeps paralysis frozen and hides both bars; the last step re-aims
    /// from the new position and restores these.
    /// </summary>
    private void MovePos(Vector3 newPos)
    {
        Debug.Log("Move");
        isCanFire = false;
        isMove = true;
        isGod = true;
        Blood.SetActive(false);
        CD.SetActive(false);

        // Same Atan2 bearing as initRotation, here between newPos and this object, still in
        // radians.
        float FireRad = Mathf.Atan2(transform.position.x - newPos.x, transform.position.y - newPos.y) * 57.295776f * 0.017453292f;

        // The sweep would fight the gun reset, so it is killed first.
        guntween.Kill(false);
        tween = transform.Find("Content/Gun").DORotate(Vector3.zero, 0.3f, RotateMode.Fast).OnComplete(
            () => {
                tween = transform.Find("Content").DORotate(new Vector3(0, 0, -FireRad * Mathf.Rad2Deg), 1f, RotateMode.Fast).OnComplete(
                    () => {
                        tween = transform.DOMove(newPos, 1f, false).OnComplete(
                        () => {
                            tween = transform.Find("Content").DORotate(Vector3.zero, 1f, RotateMode.Fast).OnComplete(
                            () => {
                                initRotation();
                            
                                isGod = false;
                                isMove = false;
                                isCanFire = true;

                                Blood.SetActive(true);
                                CD.SetActive(true);
                            });
                        });
                    });
            });
    }
    /// <summary>
    /// Pause and Run hold and resume both the move chain and the sweep.
    /// </summary>
    private void Pause()
    {
        tween.Pause();
        guntween.Pause();
    }
    private void Run()
    {
        tween.Play();
        guntween.Play();
    }
}
