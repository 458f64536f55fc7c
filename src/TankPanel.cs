/*
 * Builds a paged tank-skin shop and keeps the stat bars, tank preview, lock panel and buy/upgrade
 * buttons in step with the chosen skin. Awake works out a width scale from the screen aspect,
 * loads the skin lists and fills four tab contents (coin, free, sign, activity) with pages of six
 * tiles. Each skin's stored "Skin_"+ID value is its level, and a negative value means locked.
 * Picking a tile runs selectSkin, which calls EditNature, the DragonBones display swap and
 * updateBtns, and stores the choice only when the skin is unlocked. The current page is always
 * worked out again from the content's x position divided by -1080*adjustor. Snapping, page dots
 * and the next/previous buttons all use that value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 商店页面
/// </summary>
public sealed class TankPanel : Panel
{
    /// <summary>
    /// TankPage is cloned once per page, TankUI once per skin tile, and LockTankUI fills each slot
    /// past the end of a skin list.
    /// </summary>
    public GameObject TankPage;
    public GameObject TankUI;
    public GameObject LockTankUI;
    [Header("Top")]
    public GameObject Left;
    public GameObject Tank;
    public GameObject TankObj;
    public GameObject Right;
    /// <summary>
    /// The stat title and slider objects are found by child path in Awake. Each "Add" slider is the
    /// matching bar inside the UpdateTank dialog, and EditNature sets it to the same fill as the
    /// main bar.
    /// </summary>
    private GameObject BloodTitle;
    private GameObject BloodSlider;
    private GameObject BloodAddSlider;
    private GameObject HarmTitle;
    private GameObject HarmSlider;
    private GameObject HarmAddSlider;
    private GameObject FireCDTitle;
    private GameObject FireCDSlider;
    private GameObject FireCDAddSlider;
    private GameObject TunTimeTitle;
    private GameObject TunTimeSlider;
    private GameObject TunTimeAddSlider;
    [Header("Buttom")]
    public GameObject LockTank;
    public GameObject CoinScroll;
    public GameObject FreeScroll;
    public GameObject SignScroll;
    public GameObject ActiveScroll;
    public GameObject CoinBtn;
    public GameObject FreeBtn;
    public GameObject SignBtn;
    public GameObject ActiveBtn;
    public GameObject UpdateTank;
    /// <summary>
    /// These are the "Viewport/Content" children of the four scrolls. Their local x position
    /// encodes which page is showing.
    /// </summary>
    private GameObject CoinContent;
    private GameObject FreeContent;
    private GameObject SignContent;
    private GameObject ActContent;
    public GameObject LiftTank;
    public GameObject GetGold;
    public GameObject BuyTank;
    /// <summary>
    /// lockRoundIcon marks the current page dot and unRoundIcon the others. The pitch_*_bg sprites
    /// mark the highlighted tile, and the pitch_*_btn_bg sprites mark the active tab button.
    /// </summary>
    public Sprite lockRoundIcon;
    public Sprite unRoundIcon;
    public Sprite pitch_on_bg;
    public Sprite pitch_off_bg;
    public Sprite pitch_on_btn_bg;
    public Sprite pitch_off_btn_bg;
    [Header("BtnSprite")]
    public Sprite UpdateTank_On;
    public Sprite UpdateTank_Off;
    public Sprite BuyTank_On;
    public Sprite BuyTank_Off;
    public Sprite BuyTankVideo_On;
    public Sprite BuyTankVideo_Off;
    public Sprite BuyTankSign_On;
    public Sprite BuyTankSign_Off;
    public Sprite BuyTankActive_On;
    public Sprite BuyTankActive_Off;
    public GameObject Round;
    public GameObject NextBtn;
    public GameObject PreBtn;
    private SkinManager SkinMg;

    /// <summary>
    /// Holds every real skin tile from all four tabs, in load order. Placeholder slots are not
    /// added. selectSkin and TankVideoBack search this list.
    /// </summary>
    private List<GameObject> SkinObject = new List<GameObject>();

    //滚动条处理插件
    Tweener paneltweener;
    /// <summary>
    /// Gates snap-on-release in Update. It stays false until OnOpened, and also while a page tween
    /// runs.
    /// </summary>
    bool isRun = false;

    /// <summary>
    /// SelectSkinID, SelectSkinData, SelectSkinType and SelectSkinObj change only for an unlocked
    /// skin, or for the stored skin during loading. SelectSkin follows the last tile shown, even a
    /// locked one.
    /// </summary>
    int SelectSkinID;
    SkinData SelectSkinData;
    TankSkinType SelectSkinType;
    GameObject SelectSkinObj;
    GameObject SelectSkin;

    /// <summary>
    /// Set while the ShowVideoDown coroutine is running, so selectSkin does not start a second
    /// copy.
    /// </summary>
    bool isBeginUnlock = false;
    float device_width;
    /// <summary>
    /// Stays 0 unless the device is narrower than the design aspect. LoadSkin then rounds it, or
    /// sets it to 1, so later page maths never divides by zero.
    /// </summary>
    float adjustor;
    void Awake()
    {
        float designWidth = 1080f;
        float designHeight = 1920f;

        float device_width = 0f;
        float device_height = 0f;

        device_width = Screen.width;
        device_height = Screen.height;

        // Example: on a 720x1600 device, deviceRate is 0.45 and designRate is 0.5625, so adjustor
        // becomes 0.8. A device as wide or wider leaves it at 0.
        float designRate = designWidth / designHeight;
        float deviceRate = device_width / device_height;

        if (deviceRate < designRate)
        {
            adjustor = deviceRate / designRate;
        }

        // The SkinManager asset supplies the four skin lists: CoinSkin, FreeSkin, SignSkin and
        // ActSkin.
        SkinMg = Resources.Load<SkinManager>("SkinData/SkinsManager");

        CoinContent = CoinScroll.transform.Find("Viewport/Content").gameObject;
        FreeContent = FreeScroll.transform.Find("Viewport/Content").gameObject;
        SignContent = SignScroll.transform.Find("Viewport/Content").gameObject;
        ActContent = ActiveScroll.transform.Find("Viewport/Content").gameObject;

        BloodTitle = Left.transform.Find("Blood/Title").gameObject;
        BloodSlider = Left.transform.Find("Blood/SliderI").gameObject;
        BloodAddSlider = UpdateTank.transform.Find("Content/Content/Blood/SliderI").gameObject;
        HarmTitle = Left.transform.Find("Harm/Title").gameObject;
        HarmSlider = Left.transform.Find("Harm/SliderI").gameObject;
        HarmAddSlider = UpdateTank.transform.Find("Content/Content/Harm/SliderI").gameObject;
        FireCDTitle = Right.transform.Find("FireCD/Title").gameObject;
        FireCDSlider = Right.transform.Find("FireCD/SliderI").gameObject;
        FireCDAddSlider = UpdateTank.transform.Find("Content/Content/FireCD/SliderI").gameObject;
        TunTimeTitle = Right.transform.Find("TunTime/Title").gameObject;
        TunTimeSlider = Right.transform.Find("TunTime/SliderI").gameObject;
        TunTimeAddSlider = UpdateTank.transform.Find("Content/Content/TunTime/SliderI").gameObject;

        // Read before any LoadSkin call, because LoadSkin compares each tile's ID with it to
        // highlight the stored skin and scroll to its page.
        SelectSkinID = GameSettingsPrefs.Get<int>("SelectSkinID");
        // On the first call adjustor is either 0 or the raw ratio. That call rounds it or sets it
        // to 1, so the later calls scroll and scale with the final value.
        LoadSkin(SkinMg.CoinSkin, CoinContent, TankSkinType.Coin);
        LoadSkin(SkinMg.FreeSkin, FreeContent, TankSkinType.Free);
        LoadSkin(SkinMg.SignSkin, SignContent, TankSkinType.Sign);
        LoadSkin(SkinMg.ActSkin, ActContent, TankSkinType.Act);

        // Registered here and removed in OnDestroy with the same signature. This keeps the event
        // centre from calling a destroyed panel.
        EventCenter.AddListener<int, GameObject, SkinData, TankSkinType, bool>(EventDefine.SelectSkin, selectSkin);
        EventCenter.AddListener(EventDefine.UpdateSkinTank, UpdateTankSkin);
    }



    void OnDestroy()
    {
        EventCenter.RemoveListener<int, GameObject, SkinData, TankSkinType, bool>(EventDefine.SelectSkin, selectSkin);
        EventCenter.RemoveListener(EventDefine.UpdateSkinTank, UpdateTankSkin);
    }

    void UpdateTankSkin()
    {
        // Climbs from the tile through page, content and viewport to its scroll, then shows that
        // tab.
        EnableScroll(SelectSkinObj.transform.parent.parent.parent.parent.gameObject);
        selectSkin(SelectSkinID, SelectSkinObj, SelectSkinData, SelectSkinType);
        // Redraws the buttons with isLock left false, after the button state selectSkin just drew.
        updateBtns(SelectSkinData, SelectSkinType);
    }

    /// <summary>
    /// 加载坦克皮肤
    /// </summary>
    void LoadSkin(List<SkinData> SkinList, GameObject ScorllContent, TankSkinType SkinType)
    {
        // Each page holds six slots. For example, 7 skins give 2 pages and a content 2160 wide. An
        // empty list still gets one page of placeholders.
        int ScorllCount = Mathf.CeilToInt(SkinList.Count / 6f);
        if (ScorllCount <= 0)
        {
            ScorllCount = 1;
        }

        ScorllContent.GetComponent<RectTransform>().sizeDelta = new Vector2(1080 * ScorllCount, 942);

        int SkinL = 0;
        for (int y = 0; y < ScorllCount; y++)
        {

            // Pages sit side by side 1080 units apart in content space, which is the unit the
            // page-index maths divides by.
            GameObject Page = GameObject.Instantiate(TankPage, Vector3.zero, Quaternion.identity, ScorllContent.transform);
            Page.transform.localPosition = new Vector3(1080 * y, 0, 0);

            for (int x = 0; x < 6; x++)
            {
                // Slot indices past the list get placeholders. A null entry leaves its slot empty
                // but still uses up an index.
                if (SkinL < SkinList.Count)
                {
                    if (SkinList[SkinL] != null)
                    {
                        SkinData SkinD = SkinList[SkinL];

                        int SkinID = SkinD.SkinID;
                        string Skinname = SkinD.Skinname;
                        Sprite unlockIcon = SkinD.Skinicon;
                        Sprite lockIcon = SkinD.SkinLockicon;

                        // A negative stored value means the skin is locked. Zero or above is its
                        // upgrade level.
                        int LV = GameSettingsPrefs.Get<int>("Skin_" + SkinID);

                        GameObject NewPrefab = GameObject.Instantiate(TankUI, Vector3.zero, Quaternion.identity, Page.transform);
                        NewPrefab.GetComponent<TankUI>().TankID = SkinID;
                        NewPrefab.GetComponent<TankUI>().SkinD = SkinD;
                        NewPrefab.GetComponent<TankUI>().SkinType = SkinType;
                        // The stored skin's tile is highlighted and enlarged, and the content is
                        // shifted left so its page shows. For example, page 2 with adjustor 0.8
                        // gives -1728. Until adjustor is set, a value of 0 is treated as 1.
                        if (SelectSkinID == SkinID)
                        {
                            NewPrefab.GetComponent<Image>().sprite = pitch_on_bg;
                            NewPrefab.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
                            SelectSkinData = SkinD;
                            SelectSkinObj = NewPrefab;
                            SelectSkin = NewPrefab;
                            SelectSkinType = SkinType;
                            ScorllContent.transform.localPosition += new Vector3(-(1080 * y) * (adjustor != 0 ? adjustor : 1), 0, 0);
                            Debug.Log("selectI:" + y);
                            Debug.Log(ScorllContent.transform.localPosition);
                        }
                        else
                        {
                            NewPrefab.GetComponent<Image>().sprite = pitch_off_bg;
                        }
                        int skinlv = LV;
                        // Locked skins display as level 0 instead of their negative value.
                        if (skinlv < 0)
                        {
                            skinlv = 0;
                        }
                        NewPrefab.transform.Find("Title").GetComponent<Text>().text = "LV." + skinlv;
                        NewPrefab.transform.Find("Text").GetComponent<Text>().text = Skinname;
                        if (LV < 0)
                        {
                            NewPrefab.transform.Find("Lock").gameObject.SetActive(true);
                            NewPrefab.transform.Find("Image").GetComponent<Image>().sprite = lockIcon;
                            // Keeps the sprite's aspect at a height of 226. For example, a 300x200
                            // sprite gets a width of 339.
                            NewPrefab.transform.Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(lockIcon.rect.size.x / lockIcon.rect.size.y * 226, 226);
                        }
                        else
                        {
                            NewPrefab.transform.Find("Lock").gameObject.SetActive(false);
                            NewPrefab.transform.Find("Image").GetComponent<Image>().sprite = unlockIcon;
                            NewPrefab.transform.Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(unlockIcon.rect.size.x / unlockIcon.rect.size.y * 226, 226);
                        }


                        SkinObject.Add(NewPrefab);
                    }
                }
                else
                {
                    GameObject.Instantiate(LockTankUI, Vector3.zero, Quaternion.identity, Page.transform);
                }
                SkinL++;
            }
        }


        // Scales the whole content by the narrow-screen factor. Rounding to two decimals means
        // every later position uses the same stored value. For example, 0.8123 becomes 0.81.
        if (adjustor != 0)
        {
            adjustor = float.Parse(adjustor.ToString("f2"));
            ScorllContent.transform.localScale = new Vector3(adjustor, adjustor, 1);
        }
        else
        {
            adjustor = 1;
        }

    }


    public void EnableScroll(GameObject Scroll)
    {
        // Returns early if the tab is already visible. Otherwise it hides all four scrolls, shows
        // this one and lights only its tab button.
        if (Scroll.activeInHierarchy)
        {
            return;
        }

        Debug.Log("enablescroll");

        CoinScroll.SetActive(false);
        FreeScroll.SetActive(false);
        SignScroll.SetActive(false);
        ActiveScroll.SetActive(false);

        Scroll.SetActive(true);

        CoinBtn.GetComponent<Image>().sprite = pitch_off_btn_bg;
        FreeBtn.GetComponent<Image>().sprite = pitch_off_btn_bg;
        SignBtn.GetComponent<Image>().sprite = pitch_off_btn_bg;
        ActiveBtn.GetComponent<Image>().sprite = pitch_off_btn_bg;

        GameObject Con;
        if (Scroll == CoinScroll)
        {
            CoinBtn.GetComponent<Image>().sprite = pitch_on_btn_bg;
            Con = CoinContent;
        }
        else if (Scroll == FreeScroll)
        {
            FreeBtn.GetComponent<Image>().sprite = pitch_on_btn_bg;
            Con = FreeContent;
        }
        else if (Scroll == SignScroll)
        {
            SignBtn.GetComponent<Image>().sprite = pitch_on_btn_bg;
            Con = SignContent;
        }
        else
        {
            ActiveBtn.GetComponent<Image>().sprite = pitch_on_btn_bg;
            Con = ActContent;
        }

        // Turns the content x into a page index. For example, -1728 / (-1080*0.8) = 2. Rounding
        // absorbs a partial drag.
        int selectIndex = Mathf.RoundToInt(Con.GetComponent<RectTransform>().localPosition.x / (-1080 * adjustor));
        EditRound(selectIndex, Con);
    }

    /// <summary>
    /// 编辑属性
    /// </summary>
    private void EditNature(int SkinID, SkinData skinData, bool isAudio = false)
    {
        // Current stats are base value plus level times the player config increment. Bar ends use
        // the stored MaxLevel. Example: blood 100, Addblood 10, level 3, MaxLevel 10 gives blood1
        // 130, blood2 200 and a fill of 0.65.
        PlayConfig mp = GameData.Instance.GetPlayer();
        int maxLevel = GameSettingsPrefs.Get<int>("MaxLevel");
        int skinLevel = GameSettingsPrefs.Get<int>("Skin_" + SkinID);
        // Locked skins are shown with level-0 stats.
        if (skinLevel < 0)
        {
            skinLevel = 0;
        }
        //血量
        float blood1 = skinData.blood + (skinLevel * mp.Addblood);
        //射速
        float FireCD1 = skinData.FireCD - (skinLevel * mp.RedFireCD);
        // Reload time is floored at 0, so its bar fill never exceeds 1 when FireCD2 is positive.
        if (FireCD1 < 0)
        {
            FireCD1 = 0;
        }
        //转向时间
        float TurnTime1 = skinData.TurnTime + (skinLevel * mp.AddTurnTime);
        // Turn time is capped at the stored MaxTurnTime, which is also the full-bar value for this
        // stat.
        if (TurnTime1 > GameSettingsPrefs.Get<float>("MaxTurnTime"))
        {
            TurnTime1 = GameSettingsPrefs.Get<float>("MaxTurnTime");
        }
        //伤害
        float harm1 = skinData.harm + (skinLevel * mp.Addharm);

        //血量
        float blood2 = skinData.blood + (maxLevel * mp.Addblood);
        //射速


        float FireCD2 = skinData.FireCD - (0 * mp.RedFireCD);
        // The zero multiplier leaves FireCD2 equal to the base reload time. A non-positive value
        // becomes 1 so it can be used as a divisor.
        if (FireCD2 <= 0)
        {
            FireCD2 = 1;
        }

        //转向时间

        float TurnTime2 = GameSettingsPrefs.Get<float>("MaxTurnTime");
        //伤害
        float harm2 = skinData.harm + (maxLevel * mp.Addharm);

        //Left UI Edit
        BloodTitle.GetComponent<Text>().text = "血量: " + blood1;
        BloodSlider.transform.Find("Value").GetComponent<Image>().fillAmount = blood1 / blood2;
        BloodAddSlider.transform.Find("Value").GetComponent<Image>().fillAmount = blood1 / blood2;

        HarmTitle.GetComponent<Text>().text = "伤害: " + harm1;
        HarmSlider.transform.Find("Value").GetComponent<Image>().fillAmount = harm1 / harm2;
        HarmAddSlider.transform.Find("Value").GetComponent<Image>().fillAmount = harm1 / harm2;

        //Right UI Edit
        FireCDTitle.GetComponent<Text>().text = "装弹速度: " + FireCD1 + "s";
        // A shorter reload fills more of the bar. For example, base 2s and current 1.5s gives 1 -
        // 0.75 = 0.25.
        FireCDSlider.transform.Find("Value").GetComponent<Image>().fillAmount = 1 - (FireCD1 / FireCD2);
        FireCDAddSlider.transform.Find("Value").GetComponent<Image>().fillAmount = 1 - (FireCD1 / FireCD2);

        TunTimeTitle.GetComponent<Text>().text = "转向时间: " + TurnTime1 + "s";
        TunTimeSlider.transform.Find("Value").GetComponent<Image>().fillAmount = TurnTime1 / TurnTime2;
        TunTimeAddSlider.transform.Find("Value").GetComponent<Image>().fillAmount = TurnTime1 / TurnTime2;

        // Swaps the preview tank. isAudio only decides whether the change sound plays.
        UpdateTankSkin(skinData.SkinID, isAudio);
        UpdateTank.transform.Find("Content/Content/Top/CurrentLevel").GetComponent<Text>().text = "LV." + skinLevel;
        // The next-level label stops rising at 100, the same cap UpdateTankOnClick uses.
        if (skinLevel < 100)
        {
            UpdateTank.transform.Find("Content/Content/Top/NextLevel").GetComponent<Text>().text = "LV." + (skinLevel + 1);
        }
        else
        {
            UpdateTank.transform.Find("Content/Content/Top/NextLevel").GetComponent<Text>().text = "LV." + skinLevel;
        }

        UpdateTank.transform.Find("Content/Content/Top/SliderI/Text").GetComponent<Text>().text = skinLevel + "/" + maxLevel;
        // The float cast avoids integer division. For example, 3/10 gives 0.3 rather than 0.
        UpdateTank.transform.Find("Content/Content/Top/SliderI/Value").GetComponent<Image>().fillAmount = (float)skinLevel / maxLevel;
    }
    /// <summary>
    /// The skin ID currently drawn on TankObj. Asking for the same ID again skips the sound, the
    /// display swap, the animation and the snap.
    /// </summary>
    int ShowSkinID;
    private void UpdateTankSkin(int TankID, bool isAudio)
    {


        if (ShowSkinID == TankID)
        {
            return;
        }

        if (isAudio)
        {
            //播放音效
            AudioController.PlaySound(ManagerVar.GetManagerVar().TankChange, AudioController.AudioType.Sound);
        }

        ShowSkinID = TankID;
        // Each entry is "slot-display". The display half has the skin ID put in place of {id}. For
        // ID 3, the first entry targets slot "坦克上" with the name "坦克3上".
        string[] SlotStr = new string[] { "坦克上-坦克{id}上", "坦克下-坦克{id}下", "子弹1-子弹{id}", "子弹11-子弹{id}", "子弹111-子弹{id}", "子弹1111-子弹{id}", "子弹11111-子弹{id}", "炮火1-炮火{id}" };

        string DB3Name = "坦克改良2";
        for (int i = 0; i < SlotStr.Length; i++)
        {
            string[] TmpStarr = SlotStr[i].Split('-');
            DragonBones.Slot Slots = TankObj.GetComponent<DragonBones.UnityArmatureComponent>().armature.GetSlot(TmpStarr[0]);
            string TankA = TmpStarr[1].Replace("{id}", TankID.ToString());
            // TankA, TankB and TankC hold the same string. All three go to ReplaceSlotDisplay
            // along with DB3Name and the slot.
            string TankB = TmpStarr[1].Replace("{id}", TankID.ToString());
            string TankC = TmpStarr[1].Replace("{id}", TankID.ToString());
            DragonBones.UnityFactory.factory.ReplaceSlotDisplay(DB3Name, TankA, TankB, TankC, Slots);
            Slots.UpdatePivot();
        }
        // One listener is added for each swap, and PlayloopComplete removes it after the single
        // play of "发射" ends, so listeners do not pile up.
        TankObj.GetComponent<DragonBones.UnityArmatureComponent>().AddDBEventListener(DragonBones.EventObject.LOOP_COMPLETE, PlayloopComplete);
        TankObj.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("发射", 1);

        // Also snaps the visible content to its nearest page after a swap.
        setContentMove();
    }

    private void PlayloopComplete(string type, DragonBones.EventObject eventObject)
    {

        // Removes itself first, then returns the armature to its "常态" loop.
        TankObj.GetComponent<DragonBones.UnityArmatureComponent>().RemoveDBEventListener(DragonBones.EventObject.LOOP_COMPLETE, PlayloopComplete);
        TankObj.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("常态");

    }

    private void EditRound(int selectIndex, GameObject Content)
    {
        // Page count comes from content width. For example, 2160 gives 2, so only the first two
        // dots are shown.
        int rCount = Mathf.RoundToInt(Content.GetComponent<RectTransform>().sizeDelta.x / 1080);
        Debug.Log("Count" + rCount);
        // The true flag also returns inactive dots, so dots hidden earlier can be turned back on.
        Image[] Rounds = Round.GetComponentsInChildren<Image>(true);
        int l = 0;
        foreach (var Round in Rounds)
        {
            if (l < rCount)
            {
                Round.gameObject.SetActive(true);
                if (l == selectIndex)
                {
                    Round.sprite = lockRoundIcon;
                }
                else
                {
                    Round.sprite = unRoundIcon;
                }
            }
            else
            {
                Round.gameObject.SetActive(false);
            }
            l++;
        }
        // Both buttons start disabled. Next is enabled only when a later page exists, and Previous
        // only past the first page. For example, with 2 pages at index 1, only Previous is
        // enabled.
        NextBtn.GetComponent<Button>().enabled = false;
        PreBtn.GetComponent<Button>().enabled = false;

        if (selectIndex < rCount - 1)
        {
            NextBtn.GetComponent<Button>().enabled = true;
        }
        if (selectIndex > 0)
        {
            PreBtn.GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// Walks every tile. The matching tile is enlarged and then either shows its unlock condition
    /// or becomes the stored selection. Other tiles lose their highlight, and every tile's level
    /// label is refreshed. isLock starts true, so if SkinO is not in the list the buttons are drawn
    /// as locked.
    /// </summary>
    public void selectSkin(int skinID, GameObject SkinO, SkinData SkinD, TankSkinType SkinType, bool isAudio = false)
    {
        SelectSkin = SkinO;
        EditNature(skinID, SkinD, isAudio);
        bool isLock = true;
        foreach (var ob in SkinObject)
        {
            if (ob == SkinO)
            {
                isLock = false;
                ob.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
                if (GameSettingsPrefs.Get<int>("Skin_" + skinID) < 0)
                {
                    SkinO.transform.Find("Lock").gameObject.SetActive(true);
                    // This default label is only kept if SkinType matches none of the four cases.
                    string LockName = "100金币解锁";


                    LockTank.SetActive(true);
                    switch (SkinType)
                    {
                        case TankSkinType.Coin:
                            LockName = SkinD.Num + "金币解锁";
                            break;
                        case TankSkinType.Free:
                            // Remaining views are required views minus views watched, floored at
                            // 0. For example, Num 3 with 1 watched gives 2.
                            int ReNum = (SkinD.Num - PlayerPrefs.GetInt("SKIN_VIDEO_NUM_" + SkinD.SkinID, 0));
                            if (ReNum < 0)
                            {
                                ReNum = 0;
                            }
                            if (StaticManager.Instance.ShowVideoTimeDown <= 0)
                            {
                                LockName = "观看" + ReNum + "次视频解锁";
                            }
                            else
                            {
                                // A null label leaves the text to the ShowVideoDown countdown
                                // while the video cooldown runs.
                                LockName = null;
                                if (!isBeginUnlock)
                                {
                                    StartCoroutine("ShowVideoDown");
                                    isBeginUnlock = true;
                                }

                            }
                            break;
                        case TankSkinType.Sign:
                            LockName = "连续签到" + SkinD.Num + "天解锁";
                            break;
                        case TankSkinType.Act:
                            LockName = "活动获取";
                            break;
                    }
                    if (LockName != null)
                    {
                        // The coroutine was started by name, so stopping it by the same name here
                        // ends any countdown once a normal label applies.
                        StopCoroutine("ShowVideoDown");
                        isBeginUnlock = false;
                        LockTank.transform.Find("Image/Text").GetComponent<Text>().text = LockName;
                    }
                    isLock = true;
                }
                else
                {
                    SkinO.transform.Find("Image").GetComponent<Image>().sprite = SkinD.Skinicon;
                    SkinO.transform.Find("Lock").gameObject.SetActive(false);
                    LockTank.SetActive(false);
                    ob.GetComponent<Image>().sprite = pitch_on_bg;
                    SelectSkinID = skinID;
                    SelectSkinData = SkinD;
                    SelectSkinObj = SkinO;
                    SelectSkinType = SkinType;
                    // Saves the skin's base stats, not the levelled values shown in the bars.
                    GameSettingsPrefs.Set("SelectSkinID", skinID);
                    GameSettingsPrefs.Set("blood", (float)SelectSkinData.blood);
                    GameSettingsPrefs.Set("FireCD", (float)SelectSkinData.FireCD);
                    GameSettingsPrefs.Set("TurnTime", (float)SelectSkinData.TurnTime);
                    GameSettingsPrefs.Set("harm", (float)SelectSkinData.harm);
                }
            }
            else
            {
                // When the clicked skin is locked, the previously stored selection keeps its
                // highlight and scale, so the active skin stays visible.
                if (!(ob == SelectSkinObj && GameSettingsPrefs.Get<int>("Skin_" + skinID) < 0))
                {
                    ob.GetComponent<Image>().sprite = pitch_off_bg;
                    ob.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
            // Each tile's level is read again, so labels pick up purchases and upgrades.
            int skinlv = GameSettingsPrefs.Get<int>("Skin_" + ob.GetComponent<TankUI>().TankID);
            if (skinlv < 0)
            {
                skinlv = 0;
            }
            ob.transform.Find("Title").GetComponent<Text>().text = "LV." + skinlv;
        }

        updateBtns(SkinD, SkinType, isLock);
    }

    IEnumerator ShowVideoDown()
    {
        // Rewrites the countdown text every 0.02s while the cooldown is positive. After that it
        // reruns selectSkin on the last shown tile, which restores the remaining-view label and
        // the video button.
        while (StaticManager.Instance.ShowVideoTimeDown > 0)
        {
            yield return new WaitForSeconds(0.02f);
            LockTank.transform.Find("Image/Text").GetComponent<Text>().text = StaticManager.Instance.ShowVideoTimeText + "后可观看广告";
        }
        isBeginUnlock = false;
        TankUI tank = SelectSkin.GetComponent<TankUI>();
        selectSkin(tank.TankID, SelectSkin, tank.SkinD, tank.SkinType);

    }

    private void updateBtns(SkinData skinData, TankSkinType TankType, bool isLock = false)
    {
        // Locked skins get the upgrade button greyed and disabled and the buy button enabled. The
        // Free type is the exception while its cooldown runs. Unlocked skins get the reverse, with
        // the Off sprites.
        Sprite state;

        GameObject Text = BuyTank.transform.Find("Text").gameObject;

        Text.SetActive(false);

        if (isLock)
        {
            LiftTank.GetComponent<Image>().sprite = UpdateTank_Off;
            LiftTank.GetComponent<Button>().enabled = false;

            BuyTank.GetComponent<Button>().enabled = true;
            if (TankType == TankSkinType.Coin)
            {
                state = BuyTank_On;
            }
            else if (TankType == TankSkinType.Free)
            {
                if (StaticManager.Instance.ShowVideoTimeDown <= 0)
                {
                    state = BuyTankVideo_On;
                }
                else
                {
                    state = BuyTankVideo_Off;

                    BuyTank.GetComponent<Button>().enabled = false;
                }

                // Only the Free type shows the Text child, which holds the remaining view count.
                Text.SetActive(true);

                int ReNum = (skinData.Num - PlayerPrefs.GetInt("SKIN_VIDEO_NUM_" + skinData.SkinID, 0));
                if (ReNum < 0)
                {
                    ReNum = 0;
                }
                Text.GetComponent<Text>().text = ReNum.ToString();
                Text.SetActive(true);
            }
            else if (TankType == TankSkinType.Sign)
            {
                state = BuyTankSign_On;
            }
            else
            {
                state = BuyTankActive_On;
            }
        }
        else
        {
            LiftTank.GetComponent<Image>().sprite = UpdateTank_On;
            LiftTank.GetComponent<Button>().enabled = true;

            BuyTank.GetComponent<Button>().enabled = false;
            if (TankType == TankSkinType.Coin)
            {
                state = BuyTank_Off;
            }
            else if (TankType == TankSkinType.Free)
            {
                state = BuyTankVideo_Off;

                int ReNum = (skinData.Num - PlayerPrefs.GetInt("SKIN_VIDEO_NUM_" + skinData.SkinID, 0));
                if (ReNum < 0)
                {
                    ReNum = 0;
                }

                Text.GetComponent<Text>().text = ReNum.ToString();
                Text.SetActive(true);
            }
            else if (TankType == TankSkinType.Sign)
            {
                state = BuyTankSign_Off;
            }
            else
            {
                state = BuyTankActive_Off;
            }
        }
        BuyTank.GetComponent<Image>().sprite = state;
    }

    public override void OnClosed()
    {
        Debug.Log("OnClosedz");
        // Closing the panel always hides the upgrade dialog.
        UpdateTank.SetActive(false);
    }

    public override void OnOpened()
    {
        Debug.Log("OnOpenedz");

        Debug.Log("aaa");
        // Snap-on-release in Update starts working only once the panel has opened.
        isRun = true;
    }

    public override void Close()
    {

    }

    public override void Open()
    {

    }

    public void ShowUpdateTank()
    {
        // Back navigation is blocked while the upgrade dialog is open and allowed again when it
        // closes. The cost label is refreshed on each toggle.
        if (!UpdateTank.activeInHierarchy)
        {
            MainMenuHandle.Instance.isCanBack = false;
        }
        else
        {
            MainMenuHandle.Instance.isCanBack = true;
        }
        UpdateTank.SetActive(!UpdateTank.activeInHierarchy);
        changeUpdateTank();
    }

    public void BuyTankSkin()
    {
        // Works on SelectSkin, the last tile shown, which may be a locked one.
        TankUI tank = SelectSkin.GetComponent<TankUI>();
        switch (tank.SkinType)
        {
            case TankSkinType.Coin:
                // A coin purchase checks gold, deducts the price and stores level 0 to unlock the
                // skin. It then reruns selectSkin so the new skin becomes the stored selection.
                if (GameSettingsPrefs.Get<int>("Gold") >= tank.SkinD.Num)
                {
                    AudioController.PlaySound(ManagerVar.GetManagerVar().expendCoinSound, AudioController.AudioType.Sound);
                    GameSettingsPrefs.Set("Gold", GameSettingsPrefs.Get<int>("Gold") - tank.SkinD.Num);
                    GameSettingsPrefs.Set("Skin_" + tank.TankID, 0);

                    selectSkin(tank.TankID, SelectSkin, tank.SkinD, tank.SkinType);
                }
                else
                {
                    EventCenter.Broadcast(EventDefine.CoinShort);
                }
                break;
            case TankSkinType.Free:
                int tid = tank.TankID;
                Debug.Log("ShowADs");
                // TankVideoBack is called directly here, so each press counts as one watched view.
                TankVideoBack(tid);

                break;
            case TankSkinType.Sign:
                MainMenuHandle._instance.OpenPage(PanelType.Sign);
                break;

            case TankSkinType.Act:
                break;
        }
    }

    public void TankVideoBack(int SKINID)
    {
        StaticManager.Instance.ShowVideoOk();
        int nums = 1;
        // The first view stores 1. Later views add 1 to the stored count.
        if (!PlayerPrefs.HasKey("SKIN_VIDEO_NUM_" + SKINID))
        {
            PlayerPrefs.SetInt("SKIN_VIDEO_NUM_" + SKINID, 1);
        }
        else
        {
            nums = PlayerPrefs.GetInt("SKIN_VIDEO_NUM_" + SKINID) + 1;
            PlayerPrefs.SetInt("SKIN_VIDEO_NUM_" + SKINID, nums);
        }

        GameObject TankS = SelectSkin;
        // Finds the tile with this ID, falling back to SelectSkin when none matches.
        foreach (var ob in SkinObject)
        {
            if (ob.GetComponent<TankUI>().TankID == SKINID)
            {
                TankS = ob;
                break;
            }
        }

        var tank = TankS.GetComponent<TankUI>();
        // Unlocks at level 0 once the count reaches Num. For example, with Num 3 the third call
        // unlocks the skin.
        if (nums >= tank.SkinD.Num)
        {
            GameSettingsPrefs.Set("Skin_" + tank.TankID, 0);
        }
        selectSkin(tank.TankID, TankS, tank.SkinD, tank.SkinType);
    }


    public void UpdateTankOnClick()
    {
        // Upgrades stop at level 100. The cost grows with level: updateCoin 100 and
        // offsetUpdateCoin 20 at level 4 cost 180.
        if (GameSettingsPrefs.Get<int>("Skin_" + SelectSkinID) < 100)
        {
            int cost = SelectSkinData.updateCoin + GameSettingsPrefs.Get<int>("Skin_" + SelectSkinID) * SelectSkinData.offsetUpdateCoin;
            if (GameSettingsPrefs.Get<int>("Gold") >= cost)
            {
                AudioController.PlaySound(ManagerVar.GetManagerVar().expendCoinSound, AudioController.AudioType.Sound);
                GameSettingsPrefs.Set("Gold", GameSettingsPrefs.Get<int>("Gold") - cost);
                GameSettingsPrefs.Set("Skin_" + SelectSkinID, GameSettingsPrefs.Get<int>("Skin_" + SelectSkinID) + 1);
                // Reselecting redraws the stats and labels for the new level. changeUpdateTank
                // then shows the cost of the next step.
                selectSkin(SelectSkinID, SelectSkinObj, SelectSkinData, SelectSkinType);
                changeUpdateTank();
            }
            else
            {
                EventCenter.Broadcast(EventDefine.CoinShort);
            }
        }
    }

    private void changeUpdateTank()
    {
        // Uses the same formula as UpdateTankOnClick, so the label matches what the next upgrade
        // charges.
        UpdateTank.transform.Find("Content/UpdateBtn/Text").GetComponent<Text>().text = (SelectSkinData.updateCoin + (GameSettingsPrefs.Get<int>("Skin_" + SelectSkinID) * SelectSkinData.offsetUpdateCoin)).ToString();
    }


    private void OnEnable()
    {

    }

    private void Start()
    {

    }

    void Update()
    {



        // Snaps to the nearest page whenever the pointer is released, but only while the panel is
        // open and no tween is running.
        if (Input.GetMouseButtonUp(0) && isRun)
        {
            setContentMove();
        }
    }

    private void setContentMove()
    {
        GameObject Content;
        // Picks the first active content in the order coin, free, sign, and falls back to the
        // activity one.
        if (CoinContent.activeInHierarchy)
        {
            Content = CoinContent;
        }
        else if (FreeContent.activeInHierarchy)
        {
            Content = FreeContent;
        }
        else if (SignContent.activeInHierarchy)
        {
            Content = SignContent;
        }
        else
        {
            Content = ActContent;
        }
        // Rounding chooses the nearest page. For example, x = -1300 with adjustor 1 gives 1.2,
        // which rounds to page 1.
        int selectIndex = Mathf.RoundToInt(Content.GetComponent<RectTransform>().localPosition.x / (-1080 * adjustor));
        setSelectPos(selectIndex, Content);
        EditRound(selectIndex, Content);
    }

    private void setSelectPos(int selectIndex, GameObject Content)
    {
        // Tweens the content over 0.3s to the exact page offset, in the same scaled units used for
        // reading the index.
        paneltweener = Content.GetComponent<RectTransform>().DOLocalMoveX((selectIndex) * (-1080 * adjustor), 0.3f);
        // Cleared until TweenComplete runs, so releases during the slide do not start overlapping
        // tweens.
        isRun = false;
        paneltweener.OnComplete(TweenComplete);
    }

    private void TweenComplete()
    {
        isRun = true;
    }


    public void NextBtnOnclick()
    {
        GameObject Content;
        if (CoinContent.activeInHierarchy)
        {
            Content = CoinContent;
        }
        else if (FreeContent.activeInHierarchy)
        {
            Content = FreeContent;
        }
        else if (SignContent.activeInHierarchy)
        {
            Content = SignContent;
        }
        else
        {
            Content = ActContent;
        }
        // Moves one page forward. The index is not bounded here, so EditRound disabling NextBtn on
        // the last page is what keeps it in range.
        int selectIndex = Mathf.RoundToInt(Content.GetComponent<RectTransform>().localPosition.x / (-1080 * adjustor));
        setSelectPos(selectIndex + 1, Content);
        EditRound(selectIndex + 1, Content);
    }

    public void PreBtnOnclick()
    {
        GameObject Content;
        if (CoinContent.activeInHierarchy)
        {
            Content = CoinContent;
        }
        else if (FreeContent.activeInHierarchy)
        {
            Content = FreeContent;
        }
        else if (SignContent.activeInHierarchy)
        {
            Content = SignContent;
        }
        else
        {
            Content = ActContent;
        }
        // Moves one page back. PreBtn is disabled by EditRound on the first page.
        int selectIndex = Mathf.RoundToInt(Content.GetComponent<RectTransform>().localPosition.x / (-1080 * adjustor));
        setSelectPos(selectIndex - 1, Content);
        EditRound(selectIndex - 1, Content);
    }
}
