/*
 * Drives the in-level UI. Awake finds the child widgets by path, wires their buttons and
 * subscribes to EventCenter events for bullets, health, cooldown, loading, danger and end-of-level
 * states, and OnDestroy unsubscribes the same set. Panels are switched through the Animator
 * integer SelectMain (1 game over, 2 pause, 3 revive, 4 surprise, 5 level passed) and closed by
 * setting it to 0 and firing Close. On a level pass the surprise panel runs a scrolling spin, and
 * a raycast reads its result to multiply OverGold before the pass panel shows and adds OverGold to
 * the saved Gold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DragonBones;

public class GameUIHandle : MonoBehaviour {
    /// <summary>
    /// Gold for the current result. It is set to the level's gold on a pass, multiplied by the gift
    /// value, and zeroed on game over. ShowPanel adds it to the saved Gold.
    /// </summary>
    private int OverGold;

    private GameObject MusicBtn;

    private GameObject SoundBtn;

    private Animator mainAnimator;

    private GameObject GamePassPanel;//关卡通过
    private GameObject GameOverPanel;//游戏结束
    private GameObject GamePausePanel;//游戏暂停
    private GameObject GameResurrePanel;//游戏复活
    private GameObject Surprise;

    private GameObject SurpriseGold;

    private GameObject SurpriseContent;
    private GameObject SurpriseRay;

    private GameObject Gold;

    private Button FireBtn;//开火
    private Button ArmourBulletBtn;
    private Button FireBulletBtn;
    private Button ScopeBtn;
    private Button LaserBtn;
    private Button ShotBulletBtn;
    private Button PulseBulletBtn;
    private Button PauseBtn;

    private GameObject Loading;//过关画面
    private GameObject DangerPanel;
    private GameObject LevelText;

    private GameObject Tip;
    /// <summary>
    /// Set when a surprise spin starts and cleared only in OnShowEnd. While it is set, the spin,
    /// skip and back clicks are ignored.
    /// </summary>
    private bool isClick;
    private ManagerVar var;
    private GameObject GiftGetAnimal;
    //初始化
    void Awake()
    {
        // Each lookup below is a path relative to this object. If the hierarchy changes, Find
        // returns null and the chained GetComponent or gameObject throws here.
        var = ManagerVar.GetManagerVar();
        FireBtn = transform.Find("Fire").GetComponent<Button>();
        FireBtn.onClick.AddListener(OnFireBtnClick);

        GamePassPanel = transform.Find("GamePass").gameObject;
        GameOverPanel = transform.Find("GameOver").gameObject;
        GameResurrePanel = transform.Find("GameResurre").gameObject;
        GamePausePanel = transform.Find("GamePause").gameObject;

        Surprise = transform.Find("Surprise").gameObject;
        SurpriseContent = transform.Find("Surprise/GetGold/Num/Scroll/Viewport/Content").gameObject;
        SurpriseGold = transform.Find("Surprise/GetGold/Gold/Text").gameObject;
        SurpriseRay = transform.Find("Surprise/GetGold/Num/GiftRay").gameObject;

        LevelText = transform.Find("GamePass/Title/Level/Text").gameObject;
        GiftGetAnimal = transform.Find("GetAnimal").gameObject;

        Gold = transform.Find("Gold/Text").gameObject;

        ArmourBulletBtn = transform.Find("SpecialBullets/ArmourBullet").GetComponent<Button>();
        ArmourBulletBtn.onClick.AddListener(OnArmourBulletBtnClick);
        ScopeBtn = transform.Find("SpecialBullets/ScopeBullet").GetComponent<Button>();
        ScopeBtn.onClick.AddListener(OnScopeBtnClick);
        LaserBtn = transform.Find("SpecialBullets/Laser").GetComponent<Button>();
        LaserBtn.onClick.AddListener(OnLaserBtnClick);

        PauseBtn = transform.Find("Pause").GetComponent<Button>();
        PauseBtn.onClick.AddListener(OnPauseBtnClick);

        MusicBtn = transform.Find("GamePause/Content/Body/Music/MusicBtn").gameObject;
        MusicBtn.GetComponent<Button>().onClick.AddListener(OnMusicClick);
        SoundBtn = transform.Find("GamePause/Content/Body/Sound/SoundBtn").gameObject;
        SoundBtn.GetComponent<Button>().onClick.AddListener(OnSoundClick);

        Loading = transform.Find("Load").gameObject;
        DangerPanel = transform.Find("Danger").gameObject;
        Tip = transform.Find("Tip").gameObject;

        transform.Find("GamePass/Btns/ChooseTank").GetComponent<Button>().onClick.AddListener(OnChooseTankBtnClick);
        transform.Find("GamePass/Btns/Home").GetComponent<Button>().onClick.AddListener(OnGoHomeBtnClick);
        transform.Find("GamePass/Btns/NextLevel").GetComponent<Button>().onClick.AddListener(OnNextLevelClick);

        transform.Find("GameOver/Btns/ChooseTank").GetComponent<Button>().onClick.AddListener(OnChooseTankBtnClick);
        transform.Find("GameOver/Btns/Home").GetComponent<Button>().onClick.AddListener(OnGoHomeBtnClick);
        transform.Find("GameOver/Btns/RestartGame").GetComponent<Button>().onClick.AddListener(OnRestartGameClick);

        transform.Find("GamePause/Content/Btns/BackMain").GetComponent<Button>().onClick.AddListener(OnGoHomeBtnClick);
        transform.Find("GamePause/Content/Btns/RestartGame").GetComponent<Button>().onClick.AddListener(OnRestartGameClick);

        transform.Find("GameResurre/Content/Btns/NoResurre").GetComponent<Button>().onClick.AddListener(OnNoResureeClick);
        transform.Find("GameResurre/Content/Btns/Resurre").GetComponent<Button>().onClick.AddListener(OnResureeClick);

        transform.Find("Surprise/Btns/Surprise").GetComponent<Button>().onClick.AddListener(OnSurpriseClick);
        transform.Find("Surprise/Btns/NoSurprise").GetComponent<Button>().onClick.AddListener(OnNoSurpriseClick);
        //游戏开始加载
        EventCenter.AddListener(EventDefine.GamePlayLevelLoading, PlayLoading);
        //危险
        EventCenter.AddListener(EventDefine.Danger, DangerShow);
        //显示提示文字
        EventCenter.AddListener<string>(EventDefine.TipShow, ShowTip);
        //炮弹数量修改
        EventCenter.AddListener<int>(EventDefine.ShowBullet, ShowBullet);
        //血量显示
        EventCenter.AddListener<float>(EventDefine.ShowBlood, ShowBlood);
        EventCenter.AddListener<float>(EventDefine.ShowCD, ShowCD);
        //游戏结束
        EventCenter.AddListener(EventDefine.ShowGameOver, ShowGameOverPanel);
        //过关
        EventCenter.AddListener(EventDefine.ShowGamePass, ShowGamePassPanel);
        //暂停
        EventCenter.AddListener(EventDefine.ShowGamePause, ShowGamePausePanel);
        //复活
        EventCenter.AddListener(EventDefine.ShowGameResurre, ShowGameResurrePanel);

        EventCenter.AddListener(EventDefine.ShowShake, ShowShake);
        //技能按钮
        EventCenter.AddListener(EventDefine.CloseSpecialBullet, CloseSpecialBullet);
        // This Animator drives every panel transition through SelectMain and Close; see ShowPanel
        // and ClosePanel.
        mainAnimator = transform.GetComponent<Animator>();
    }
    //摧毁时移除某些委托
    void OnDestroy()
    {
        // Each removal mirrors one AddListener in Awake with the same generic type. Keep the two
        // lists paired, or EventCenter keeps a handler that points at a destroyed object.
        EventCenter.RemoveListener(EventDefine.GamePlayLevelLoading, PlayLoading);
        EventCenter.RemoveListener(EventDefine.Danger, DangerShow);
        EventCenter.RemoveListener<string>(EventDefine.TipShow, ShowTip);
        EventCenter.RemoveListener<int>(EventDefine.ShowBullet, ShowBullet);
        EventCenter.RemoveListener<float>(EventDefine.ShowBlood, ShowBlood);
        EventCenter.RemoveListener<float>(EventDefine.ShowCD, ShowCD);
        EventCenter.RemoveListener(EventDefine.ShowGameOver, ShowGameOverPanel);
        EventCenter.RemoveListener(EventDefine.ShowGamePass, ShowGamePassPanel);
        EventCenter.RemoveListener(EventDefine.ShowGamePause, ShowGamePausePanel);
        EventCenter.RemoveListener(EventDefine.ShowGameResurre, ShowGameResurrePanel);
        EventCenter.RemoveListener(EventDefine.ShowShake, ShowShake);
        EventCenter.RemoveListener(EventDefine.CloseSpecialBullet, CloseSpecialBullet);
    }
    //显示提示文字提示
    void ShowTip(string TipText)
    {
        Tip.SetActive(true);
    }
    void ShowBullet(int bulletCount)
    {
        // Each child of TankState/BulletCount is one shell icon. With 5 icons and bulletCount 3,
        // icons 0–2 show and 3–4 hide. Zero or a negative count hides all of them, and a count
        // above the icon count shows all of them.
        int Count = transform.Find("TankState/BulletCount").childCount;
        for (int i = 0; i < Count; i++)
        {
            if (i < bulletCount)
            {
                transform.Find("TankState/BulletCount").GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.Find("TankState/BulletCount").GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    void ShowBlood(float Blood)
    {
        // Slider.value clamps to the slider's min–max range, so out-of-range values show as full
        // or empty.
        transform.Find("TankState/Blood").GetComponent<Slider>().value = Blood;
    }
    void ShowCD(float CD)
    {
        transform.Find("TankState/CD").GetComponent<Slider>().value = CD;
    }
    void PlayLoading()
    {
        // Parks the tank 500 units below its resting local position and hides its gun line.
        // Load.PlayDragonBonesOver later tweens it back to y 0 and shows the line again.
        GameObject tank = ObjectManagerScript.Instance.GetTank();
        tank.transform.localPosition = new Vector3(0, -500, 0);
        tank.transform.Find("Gun/Line").gameObject.SetActive(false);

        Loading.transform.Find("坦克").gameObject.SetActive(true);
        Loading.SetActive(true);
        // The saved skin ID is spliced into the display names, so the transition armature's upper
        // and lower slots show the selected skin. The same name fills all three display arguments
        // of each slot.
        int SelectSkinID = GameSettingsPrefs.Get<int>("SelectSkinID");
        Slot TankUpSlot = Loading.transform.Find("坦克").GetComponent<UnityArmatureComponent>().armature.GetSlot("坦克上");
        Slot TankDownSlot = Loading.transform.Find("坦克").GetComponent<UnityArmatureComponent>().armature.GetSlot("坦克下");
        string ArmatureName = "坦克改良2";
        string DisplayName0 = "坦克" + SelectSkinID + "上";
        string DisplayName1 = "坦克" + SelectSkinID + "上";
        string DisplayName2 = "坦克" + SelectSkinID + "上";
        string DisplayName3 = "坦克" + SelectSkinID + "下";
        string DisplayName4 = "坦克" + SelectSkinID + "下";
        string DisplayName5 = "坦克" + SelectSkinID + "下";
        UnityFactory.factory.ReplaceSlotDisplay(ArmatureName, DisplayName0, DisplayName1, DisplayName2, TankUpSlot, -1);
        UnityFactory.factory.ReplaceSlotDisplay(ArmatureName, DisplayName3, DisplayName4, DisplayName5, TankDownSlot, -1);
        // A time scale of 0.5 plays the transition at half speed, and playTimes 1 plays it once.
        Loading.transform.Find("坦克").GetComponent<UnityArmatureComponent>().animation.timeScale = 0.5f;
        Loading.transform.Find("坦克").GetComponent<UnityArmatureComponent>().animation.Play("转场一", 1);

    }
    void DangerShow()
    {
        DangerPanel.SetActive(true);
    }
    void ShowShake()
    {
        // Enabling ShakeCamera on the main camera starts the shake; this method never turns it
        // off.
        Camera.main.GetComponent<ShakeCamera>().enabled = true;
    }
    // Use this for initialization
    void Start()
    {
        MusicConfig(MusicBtn);
        MusicConfig(SoundBtn, false);
    }
    private void OnEnable()
    {

    }
    private void OnDisable()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // The gold and the three special bullet counts are re-read from GameSettingsPrefs every
        // frame, so changes made elsewhere appear without an event.
        Gold.GetComponent<Text>().text = GameSettingsPrefs.Get<int>("Gold").ToString();

        ArmourBulletBtn.transform.Find("Text").GetComponent<Text>().text = GameSettingsPrefs.Get<int>("ArmouraCount").ToString();
        ScopeBtn.transform.Find("Text").GetComponent<Text>().text = GameSettingsPrefs.Get<int>("ScopeaCount").ToString();
        LaserBtn.transform.Find("Text").GetComponent<Text>().text = GameSettingsPrefs.Get<int>("LaseraCount").ToString();
    }
    void OnFireBtnClick()
    {
        // Firing is ignored while paused or after game over, but unlike special bullets it is not
        // blocked before the game starts.
        if (GameManage.Instance.isGamePause || GameManage.Instance.isGameOver)
            return;
        EventCenter.Broadcast(EventDefine.FireTank);
    }
    void OnArmourBulletBtnClick()
    {
        // The saved count must be positive; BroadBullet then adds the game state checks.
        if (GameSettingsPrefs.Get<int>("ArmouraCount") <= 0)
            return;
        BroadBullet(BulletType.ArmourBullet);
    }
    void OnFireBulletBtnClick()
    {
        if (GameSettingsPrefs.Get<int>("FireaCount") <= 0)
            return;
    }
    void OnScopeBtnClick()
    {
        if (GameSettingsPrefs.Get<int>("ScopeaCount") <= 0)
            return;
        BroadBullet(BulletType.ScopeBullet);
    }
    void OnLaserBtnClick()
    {
        if (GameSettingsPrefs.Get<int>("LaseraCount") <= 0)
            return;
        BroadBullet(BulletType.Laser);
    }
    void OnShotBulletBtnClick()
    {
        if (GameSettingsPrefs.Get<int>("ShotaCount") <= 0)
            return;
    }
    void OnPulseBulletBtnClick()
    {

        if (GameSettingsPrefs.Get<int>("PulseaCount") <= 0)
            return;
    }
    void OnPauseBtnClick()
    {
        // Pausing needs a started game that is neither over nor already paused, so repeated
        // presses do not send more GamePause broadcasts.
        if (!GameManage.Instance.isGameStart || GameManage.Instance.isGameOver || GameManage.Instance.isGamePause)
            return;
        ShowGamePausePanel();
        EventCenter.Broadcast(EventDefine.GamePause);
    }
    void OnSurpriseClick()
    {
        // The flag stops a second press from starting another spin while one is running.
        if (!isClick)
        {
            isClick = true;
            StartCoroutine(RandomGift());
        }
    }
    void OnNoSurpriseClick()
    {
        if (!isClick)
        {
            // Skipping the spin goes straight to the pass panel, with OverGold left unmultiplied.
            AudioController.PlaySound(var.GamePassSound, AudioController.AudioType.upSound);
            ClosePanel(Surprise);
            ShowPanel(GamePassPanel, 5);
        }
    }
    /// <summary>
    /// Does nothing while a spin is running. A pause panel closes and the game resumes after one
    /// second, the pass and over panels go home, the revive panel is declined, and the surprise
    /// panel is skipped.
    /// </summary>
    public void OnBackClick(GameObject Panel)
    {
        if (isClick)
            return;
        if (Panel == GamePausePanel)
        {
            ClosePanel(Panel);
            // Invoke calls Begin by its name, so renaming it breaks this without a compile error.
            // GameUnPause is broadcast one second after the panel starts closing.
            Invoke("Begin", 1);
            return;
        }
        if (Panel == GameOverPanel || Panel == GamePassPanel)
        {
            OnGoHomeBtnClick();
            return;
        }
        if (Panel == GameResurrePanel)
        {
            ClosePanel(Panel);
            OnNoResureeClick();
            return;
        }
        if (Panel == Surprise)
        {
            OnNoSurpriseClick();
            return;
        }
    }
    void Begin()
    {
        EventCenter.Broadcast(EventDefine.GameUnPause);
    }

    void OnChooseTankBtnClick()
    {
        // Loads the same scene as the home button, but sets isChooseTank on StaticManager first.
        StaticManager.Instance.isChooseTank = true;
        SceneManager.LoadScene(1);
    }
    void OnGoHomeBtnClick()
    {
        SceneManager.LoadScene(1);
    }
    void OnNextLevelClick()
    {
        // Advances the saved level by one, capped at 100: 99 becomes 100 and 100 stays 100. Scene
        // 2 then loads with the new value.
        int SelectLevelID = PlayerPrefs.GetInt("SELECT_LEVEL");
        if (SelectLevelID < 100)
        {
            SelectLevelID++;
        }
        PlayerPrefs.SetInt("SELECT_LEVEL", SelectLevelID);
        SceneManager.LoadScene(2);
    }
    void OnRestartGameClick()
    {
        SceneManager.LoadScene(2);
    }
    void OnResureeClick()
    {
        Debug.Log("复活");
        ClosePanel(GameResurrePanel);
        // Both revive choices close the panel first and broadcast their outcome one second later
        // through a name-based Invoke.
        Invoke("YesResurre", 1);
    }
    void OnNoResureeClick()
    {
        ClosePanel(GameResurrePanel);
        Invoke("DisResurre", 1);
    }
    void YesResurre()
    {
        EventCenter.Broadcast(EventDefine.GameResurre);
    }
    void DisResurre()
    {
        EventCenter.Broadcast<bool>(EventDefine.GameOver, false);
    }

    void OnMusicClick()
    {
        // Any volume other than exactly 1 becomes 1, and 1 becomes 0, so a partial volume switches
        // to full rather than off.
        if (AudioController.GetMusicVolume() != 1)
        {
            AudioController.SetMusicVolume(1);
        }
        else
        {
            AudioController.SetMusicVolume(0);
        }
        MusicConfig(MusicBtn);
    }
    void OnSoundClick()
    {
        if (AudioController.GetSoundVolume() != 1)
        {
            AudioController.SetSoundVolume(1);
        }
        else
        {
            AudioController.SetSoundVolume(0);
        }
        MusicConfig(SoundBtn, false);
    }
    /// <summary>
    /// Shows the On or Off child under Cut, depending on whether the music volume (or the sound
    /// volume when isMusic is false) equals exactly 1. The button object itself is only activated
    /// in the on case.
    /// </summary>
    void MusicConfig(GameObject BtnObj, bool isMusic = true)
    {
        bool flag;
        if (isMusic)
        {
            flag = AudioController.GetMusicVolume() == 1;
        }
        else
        {
            flag = AudioController.GetSoundVolume() == 1;
        }
        if (flag)
        {
            BtnObj.SetActive(true);
            BtnObj.transform.Find("Cut/On").gameObject.SetActive(true);
            BtnObj.transform.Find("Cut/Off").gameObject.SetActive(false);
        }
        else
        {
            BtnObj.transform.Find("Cut/Off").gameObject.SetActive(true);
            BtnObj.transform.Find("Cut/On").gameObject.SetActive(false);
        }

    }
    void BroadBullet(BulletType BulletT)
    {
        // Special bullets need a started game that is neither paused nor over.
        if (!GameManage.Instance.isGameStart)
            return;
        if (GameManage.Instance.isGamePause || GameManage.Instance.isGameOver)
            return;

        // All three lock overlays are cleared first, so only the chosen bullet's button ends up
        // marked. A type outside the switch leaves all of them cleared but is still broadcast.
        transform.Find("SpecialBullets/ArmourBullet/Lock").gameObject.SetActive(false);
        transform.Find("SpecialBullets/ScopeBullet/Lock").gameObject.SetActive(false);
        transform.Find("SpecialBullets/Laser/Lock").gameObject.SetActive(false);
        switch (BulletT)
        {
            case BulletType.ArmourBullet:
                transform.Find("SpecialBullets/ArmourBullet/Lock").gameObject.SetActive(true);
                break;
            case BulletType.Laser:
                transform.Find("SpecialBullets/Laser/Lock").gameObject.SetActive(true);
                break;
            case BulletType.ScopeBullet:
                transform.Find("SpecialBullets/ScopeBullet/Lock").gameObject.SetActive(true);
                break;
        }
        EventCenter.Broadcast(EventDefine.FillSpecialBulletTank, BulletT);
    }
    void CloseSpecialBullet()
    {
        transform.Find("SpecialBullets/ArmourBullet/Lock").gameObject.SetActive(false);
        transform.Find("SpecialBullets/ScopeBullet/Lock").gameObject.SetActive(false);
        transform.Find("SpecialBullets/Laser/Lock").gameObject.SetActive(false);
    }
    IEnumerator RandomGift()
    {

        // The start speed comes from a weighted 1–100 roll: 30% 3.15, 20% 3.1, 13% 3.05, 11% 3.0,
        // 9% 2.98, 7% 2.95, 5% 2.9, 3% 2.85 and 2% 2.8. A higher speed scrolls further before
        // stopping.
        float MoveSpeed = 3f - 0.02f;
        // The int overload of Random.Range excludes its upper bound, so Rdm runs from 1 to 100.
        int Rdm = Random.Range(1, 101);
        //30% 3.15f
        if (Rdm <= 30)
            MoveSpeed = 3.15f;
        //20% 3.1f
        else if (30 < Rdm && Rdm <= 50)
            MoveSpeed = 3.1f;
        else if (50 < Rdm && Rdm <= 63)
            MoveSpeed = 3.05f;
        else if (63 < Rdm && Rdm <= 74)
            MoveSpeed = 3.0f;
        else if (74 < Rdm && Rdm <= 83)
            MoveSpeed = 2.98f;
        else if (83 < Rdm && Rdm <= 90)
            MoveSpeed = 2.95f;
        else if (90 < Rdm && Rdm <= 95)
            MoveSpeed = 2.9f;
        else if (95 < Rdm && Rdm <= 98)
            MoveSpeed = 2.85f;
        else
            MoveSpeed = 2.8f;

        Transform Cont = SurpriseContent.transform;
        // The gap between the first two children is taken as the spacing of every neighbouring
        // pair. sPos is child 0's start position shifted by minus one gap and serves as the wrap
        // line.
        float spike_y = Cont.GetChild(1).position.y - Cont.GetChild(0).position.y;//获取每两个元素y坐标之差
        Vector3 sPos = Cont.GetChild(0).position - new Vector3(0, spike_y, 0);//获取总内容起始矩形的移动位置即内容中的子节点0号位的位置
        while (true)
        {
            // Each step waits 0.02 s, lowers the speed by Time.fixedDeltaTime and moves the
            // content down by speed × fixedDeltaTime × 5. With a fixedDeltaTime of 0.02, a start
            // of 3.15 takes about 158 steps, roughly 3.2 s.
            yield return new WaitForSeconds(0.02f);//缓冲0.02秒

            if (MoveSpeed <= 0)
                break;
            MoveSpeed -= Time.fixedDeltaTime;
            Cont.Translate(Vector3.down * MoveSpeed * Time.fixedDeltaTime * 5);


            int count = Cont.childCount;//获取Content的个数
            // Once child 1 drops below the wrap line, child 0 is placed one gap beyond the last
            // child and moved to the end of the sibling list. The next child becomes index 0, so
            // the strip loops.
            if (Cont.GetChild(1).position.y < sPos.y)//设置顶部视图内显示的为Content的子节点0号位
            {
                Debug.Log("aaa");
                Debug.Log("aaa");
                AudioController.PlaySound(ManagerVar.GetManagerVar().LotterySound, AudioController.AudioType.upSound);
                Cont.GetChild(0).position = new Vector3(Cont.GetChild(0).position.x, Cont.GetChild(count - 1).position.y + spike_y, Cont.GetChild(0).position.z);//将0号位的位置移动到count-1号位之后，使其再次显示在顶部视图上
                Cont.GetChild(0).SetSiblingIndex(count - 1);//将0号节点排序到队尾 即最下方
            }
        }
        // Snaps the content to the nearest multiple of 124 local units over 0.3 s, and RayGift
        // runs when the tween completes. For example, a local y of 400 gives 3.23, which rounds to
        // 3, so the content moves to 372.
        int index = Mathf.RoundToInt(Cont.localPosition.y / 124);
        Cont.DOLocalMoveY(index * 124, 0.3f).OnComplete(RayGift);
    }
    void RayGift()
    {
        // Casts 1000 units to the right from the GiftRay object and hits only colliders on the
        // Gift layer. With no hit nothing further happens, and the surprise panel stays open.
        RaycastHit2D Hit = Physics2D.Raycast(SurpriseRay.transform.position, Vector2.right, 1000, 1 << LayerMask.NameToLayer("Gift"));
        if (Hit.collider != null)
        {
            // The hit object's name is parsed as the multiplier: name 3 with OverGold 50 gives
            // 150. A non-numeric name makes int.Parse throw.
            OverGold = int.Parse(Hit.transform.gameObject.name) * OverGold;
            showGiftBox(OverGold);
        }
    }
    void ShowGamePassPanel()
    {
        int t = Random.Range(0, 2);
        t = 0;
        // Because t ends as 0, a pass always opens the surprise panel showing this base gold.
        OverGold = GameManage._instance.currentLevel.Gold;
        if (t == 0)
        {
            AudioController.PlaySound(var.SurpriseSound, AudioController.AudioType.upSound);
            Surprise.transform.Find("GetGold/Gold/Text").GetComponent<Text>().text = OverGold.ToString();
            ShowPanel(Surprise, 4);
        }
        else
        {
            AudioController.PlaySound(var.GamePassSound, AudioController.AudioType.upSound);
            ShowPanel(GamePassPanel, 5);
        }
    }
    void ShowGameOverPanel()
    {
        Debug.Log("Over");
        AudioController.PlaySound(var.GameOverSound, AudioController.AudioType.upSound);
        // With zero gold, ShowPanel adds nothing to the saved total on game over.
        OverGold = 0;
        ShowPanel(GameOverPanel, 1);
    }
    void ShowGamePausePanel()
    {
        ShowPanel(GamePausePanel, 2);
    }
    void ShowGameResurrePanel()
    {
        ShowPanel(GameResurrePanel, 3);
    }
    void ShowPanel(GameObject Panel, int i)
    {
        // Showing any panel turns the low-pass music effect on, and ClosePanel turns it off.
        GameManage.Instance.EnableLowpassMusicEffect();
        if (Panel == GameOverPanel || Panel == GamePassPanel)
        {
            // Only the pass and over panels credit gold. The shown amount and the saved Gold both
            // use OverGold at this moment, so it must already be final.
            Panel.transform.Find("GetGold/Text").GetComponent<Text>().text = "+" + OverGold;
            LevelText.GetComponent<Text>().text = PlayerPrefs.GetInt("SELECT_LEVEL").ToString();
            GameSettingsPrefs.Set("Gold", GameSettingsPrefs.Get<int>("Gold") + OverGold);
        }
        mainAnimator.SetInteger("SelectMain", i);
    }
    void ClosePanel(GameObject Panel)
    {
        GameManage.Instance.DisableLowpassMusicEffect();
        // Setting SelectMain to 0 and firing Close takes the Animator out of whichever panel state
        // is active.
        mainAnimator.SetInteger("SelectMain", 0);
        mainAnimator.SetTrigger("Close");
    }
    /// <summary>
    /// Shows the gift popup with the amount. After 1.7 s, CloseGiftBox hides it and moves from the
    /// surprise panel to the pass panel, where the gold is credited.
    /// </summary>
    public void showGiftBox(float Num)
    {
        AudioController.PlaySound(var.getCoinSound, AudioController.AudioType.upSound);
        GiftGetAnimal.transform.Find("Icon/Gift/Text").GetComponent<Text>().text = "X" + Num;
        GiftGetAnimal.SetActive(true);
        Invoke("CloseGiftBox", 1.7f);

    }
    void CloseGiftBox()
    {
        GiftGetAnimal.SetActive(false);
        ClosePanel(Surprise);
        AudioController.PlaySound(var.GamePassSound, AudioController.AudioType.upSound);
        ShowPanel(GamePassPanel, 5);
    }
    public void OnShowEnd()
    {
        // The only place isClick is cleared; until this runs after a spin, the spin, skip and back
        // clicks stay blocked.
        isClick = false;
    }
}
