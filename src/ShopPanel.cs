/*
 * Drives a two-tab shop screen: an ammo tab where the player picks a bullet type and quantity and
 * pays gold, and a box tab that opens two kinds of reward box. Ammo selection, quantity and price
 * live partly in fields and partly in the text of UI labels, which later steps parse back. Opening
 * a box rolls a prize, fills a scrolling strip of gift tiles and keeps the prize in a field until
 * GiveGift credits it. All balances (gold, ammo counts, box counts) are read and written through
 * GameSettingsPrefs keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店界面 <see cref="Panel"/>
/// </summary>
public sealed class ShopPanel : Panel
{
    public static ShopPanel _instance;
    /// <summary>
    /// Lazily finds the scene's ShopPanel on first access and caches it in the public static field;
    /// it stays null if none exists.
    /// </summary>
    public static ShopPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ShopPanel>();
            }
            return _instance;
        }
    }


    #region 子弹商店

    [Header("Ammo")]
    public GameObject ammoContent;

    /// <summary>
    /// One ammo entry; shopObject must already be a scene object with the child paths loadAmmo
    /// looks up.
    /// </summary>
    [Serializable]
    public class ammoShopType
    {
        public string Ammoname;
        public GameObject shopObject;
        public BulletType ammotype;
        public int price;
        public Sprite title_image;
        public Sprite icon;
        public string explain;
    }

    public List<ammoShopType> ammoList;
    public GameObject ammoBtn;
    public Sprite ammo_select_title;
    public Sprite ammo_unselect;

    public Sprite box_select;
    public Sprite box_unselect;
    public Sprite selectcontent_bg;
    public Sprite unselectcontent_bg;
    public GameObject boxBtn;
    public Text explain;
    public Image explainIcon;
    public Transform explainTitle;

    /// <summary>
    /// Minus button for the quantity; its sprite switches between redYes and redNo depending on
    /// whether the count can still go down.
    /// </summary>
    public GameObject redBtn;
    public Sprite redYes;
    public Sprite redNo;
    public Text numText;
    public Text priceText;

    public Sprite routineBg;
    public Sprite selectBg;

    /// <summary>
    /// Index into ammoList of the selected entry; loadAmmo, UpdatePrice and purchaseAmmo all read
    /// it, so it must stay within ammoList's range.
    /// </summary>
    int SelectIndex = 0;
    #endregion


    #region 宝箱商店

    [Header("Box")]
    public GameObject boxContent;
    public GameObject OneBoxBtn;
    public GameObject TwoBoxNum;

    public GameObject BoxGift;
    public GameObject GiftPanel;
    public Animator GiftAnimator;

    /// <summary>
    /// One prize slot of a box; only num, icon and type are used here, rate is never read.
    /// </summary>
    [Serializable]
    public class boxGiftType
    {
        public BoxGiftType type;
        public int rate;
        public int num;
        public Sprite icon;
    }

    /// <summary>
    /// Each list needs at least eight entries, because PlayBoxAnmal indexes slots 0 to 7.
    /// </summary>
    public List<boxGiftType> OneBoxGifts;
    public List<boxGiftType> TwoBoxGifts;

    
    public Sprite OneBoxSprite;
    public Sprite OneBoxLight;
    public Sprite TwoBoxSprite;
    public Sprite TwoBoxLight;


    #endregion


    /// <summary>
    /// 1 shows the ammo tab; any other value shows the box tab.
    /// </summary>
    int SelectContentIndex = 1;

    


    /// <summary>
    /// Squeezes the ammo list horizontally on screens narrower than the 1080x1920 reference,
    /// leaving it untouched on wider ones.
    /// </summary>
    private  void Awake()
    {
        GameObject o = ammoContent.transform.Find("ammoList").gameObject;
        /// <summary>
        /// 这里是UI的参考宽度和高度
        /// </summary>
        float width = 1080;
        float height = 1920;
        /// <summary>
        /// 这里声明一个遮挡区域的大小
        /// </summary>
        float wh = 0;
        /// <summary>
        /// 这里是这个设备实际分辨率
        /// </summary>
        float realWidth = Screen.width;
        float realHeight = Screen.height;

        float standarded = width / height;
        float realScale = realWidth / realHeight;
        // Example: a 1080x2400 screen gives 0.45 against 0.5625, so wh is 0.8 and the list is
        // scaled to 80% width.
        if (realScale < standarded)
        {
            wh = realScale / standarded;
        }
        else
        {
            wh = 0;
        }
        if (wh != 0)
        {
            o.transform.localScale = new Vector3(wh, 1, 1);
        }
    }

    /// <summary>
    /// Builds the ammo tiles and applies the tab state once at startup.
    /// </summary>
    void Start()
    {
        loadAmmo();
        loadCut();
    }



    /// <summary>
    /// Redraws every ammo tile and fills the explanation area from the selected entry, then
    /// refreshes the total price.
    /// </summary>
    private void loadAmmo()
    {
        for (int i = 0; i < ammoList.Count; i++)
        {
            GameObject g = ammoList[i].shopObject;
            g.transform.Find("Content/Icon").GetComponent<Image>().sprite = ammoList[i].icon;
            g.transform.Find("Content/GameObject/Image/Title").GetComponent<Image>().sprite = ammoList[i].title_image;
            g.transform.Find("Content/GameObject/Gold/Text").GetComponent<Text>().text = ammoList[i].price.ToString();

            if (i == SelectIndex)
            {
                g.GetComponent<Image>().sprite = selectBg;
                // Each full-width full stop in the description becomes a line break.
                explain.text = ammoList[i].explain.Replace("。", "\n");

                explainTitle.Find("Title").gameObject.SetActive(false);
                explainTitle.Find("Title2").gameObject.SetActive(false);

                // One specific entry name shows the alternate title object instead of setting a
                // sprite on the regular one.
                if (ammoList[i].Ammoname.Equals("散弹"))
                {
                    explainTitle.Find("Title2").gameObject.SetActive(true);
                }
                else
                {
                    explainTitle.Find("Title").gameObject.SetActive(true);
                    explainTitle.Find("Title").GetComponent<Image>().sprite = ammoList[i].title_image;

                }
                explainIcon.sprite = ammoList[i].icon;
            }
            else
            {
                g.GetComponent<Image>().sprite = routineBg;
            }
        }
        // Runs after the loop so the total uses the current SelectIndex.
        UpdatePrice();
    }

    /// <summary>
    /// Button hook: changes the selection and redraws all tiles.
    /// </summary>
    public void selectAmmo(int selectI)
    {
        SelectIndex = selectI;
        loadAmmo();
    }


    /// <summary>
    /// Total is unit price times the quantity label, e.g. price 50 and quantity 3 give 150; numText
    /// must hold a valid integer.
    /// </summary>
    private void UpdatePrice()
    {
        priceText.text = (ammoList[SelectIndex].price * int.Parse(numText.text)).ToString();
    }


    /// <summary>
    /// Charges the price shown in priceText, not a freshly computed one, so priceText must be up to
    /// date through UpdatePrice.
    /// </summary>
    public void purchaseAmmo()
    {
        int currentPrice = int.Parse(priceText.text);
        if (GameSettingsPrefs.Get<int>("Gold") >= currentPrice)
        {
            AudioController.PlaySound(ManagerVar.GetManagerVar().expendCoinSound, AudioController.AudioType.UI, 1f, 1f);
            //扣除金币
            GameSettingsPrefs.Set("Gold", GameSettingsPrefs.Get<int>("Gold") - currentPrice);
            string saveKey = "";
            // Maps the bullet type to its stored count key; any type not listed falls into the
            // laser key.
            switch (ammoList[SelectIndex].ammotype)
            {
                case BulletType.ArmourBullet:
                    saveKey = "ArmouraCount";
                    break;
                case BulletType.FireBullet:
                    saveKey = "FireaCount";
                    break;
                case BulletType.ShotBullet:
                    saveKey = "ShotaCount";
                    break;
                case BulletType.ScopeBullet:
                    saveKey = "ScopeaCount";
                    break;
                case BulletType.PulseBullet:
                    saveKey = "PulseaCount";
                    break;

                default:
                    saveKey = "LaseraCount";
                    break;
            }
            //增加子弹数量
            GameSettingsPrefs.Set(saveKey, GameSettingsPrefs.Get<int>(saveKey) + int.Parse(numText.text));

            Debug.Log("购买成功");
        }
        else
        {
            Debug.Log("购买失败");
            // Insufficient gold changes nothing and only raises the CoinShort event.
            EventCenter.Broadcast(EventDefine.CoinShort);
        }
    }

    /// <summary>
    /// Tab button hook; passing 1 selects ammo.
    /// </summary>
    public void SelectContent(int selectI)
    {
        SelectContentIndex = selectI;
        loadCut();
    }

    /// <summary>
    /// Hides both tabs first, then shows one and swaps the button backgrounds and title sprites to
    /// match.
    /// </summary>
    private void loadCut()
    {
        boxContent.SetActive(false);
        ammoContent.SetActive(false);
        if (SelectContentIndex == 1)
        {
            ammoBtn.GetComponent<Image>().sprite = selectcontent_bg;
            boxBtn.GetComponent<Image>().sprite = unselectcontent_bg;
            ammoBtn.transform.Find("Text").GetComponent<Image>().sprite = ammo_select_title;
            boxBtn.transform.Find("Text").GetComponent<Image>().sprite = box_unselect;
            ammoContent.SetActive(true);
        }
        else
        {
            
            ammoBtn.GetComponent<Image>().sprite = unselectcontent_bg;
            boxBtn.GetComponent<Image>().sprite = selectcontent_bg;
            ammoBtn.transform.Find("Text").GetComponent<Image>().sprite = ammo_unselect;
            boxBtn.transform.Find("Text").GetComponent<Image>().sprite = box_select;
            boxContent.SetActive(true);

        }

    }

    /// <summary>
    /// No upper limit; any count above 1 re-enables the minus sprite.
    /// </summary>
    public void addNum()
    {
        numText.text = (int.Parse(numText.text) + 1).ToString();
        if (int.Parse(numText.text) > 1)
        {
            redBtn.GetComponent<Image>().sprite = redYes;
        }
        UpdatePrice();
    }

    /// <summary>
    /// The quantity never drops below 1; at 1 the call returns without changing anything.
    /// </summary>
    public void redNum()
    {
        if (int.Parse(numText.text) <= 1)
        {
            return;
        }
        int i = int.Parse(numText.text) - 1;
        numText.text = (i).ToString();
        if (i <= 1)
        {
            redBtn.GetComponent<Image>().sprite = redNo;
        }
        UpdatePrice();
    }

    /// <summary>
    /// Level 1 opens the first box kind, any other value the second; both require a positive stored
    /// count and do nothing otherwise.
    /// </summary>
    public void OpenBox(int Level = 1)
    {
        if (Level == 1)
        {
            if (GameSettingsPrefs.Get<int>("BoxOne") > 0)
            {
                // The first kind's count and timer are handled by StaticManager; this method
                // itself does not change BoxOne.
                StaticManager.Instance.BoxGiftOk();
                PlayBoxAnmal();
            }

        }
        else
        {
            if (GameSettingsPrefs.Get<int>("BoxTwo") > 0)
            {
                OpenTwoBoxEnd();
            }
        }
    }


    /// <summary>
    /// Decrements BoxTwo before the animation, so the box is spent even if the reward is never
    /// claimed.
    /// </summary>
    public void OpenTwoBoxEnd()
    {
        if (GameSettingsPrefs.Get<int>("BoxTwo") > 0)
        {
            GameSettingsPrefs.Set("BoxTwo", GameSettingsPrefs.Get<int>("BoxTwo") - 1);
            PlayBoxAnmal(false);
        }
    }

    /// <summary>
    /// Picks the prize, fills the gift strip, stores the prize in GetBoxGift and starts the opening
    /// animation.
    /// </summary>
    void PlayBoxAnmal(bool IsOne = true)
    {
        GameObject Giftlist = GiftPanel.transform.Find("GetGift/Gifts").gameObject;
        Giftlist.transform.localPosition = Vector3.zero;
        // Roll from 1 to 100 inclusive.
        int rate = UnityEngine.Random.Range(1, 101);
        Sprite boxsprite;
        Sprite bglight;
        int ShowGiftIndex = 0;

        // Clears tiles left from the previous opening.
        for (int i = 0; i < Giftlist.transform.childCount; i++)
        {
            Destroy(Giftlist.transform.GetChild(i).gameObject);
        }

        // Shuffles the eight slot indices so the filler tiles appear in random order.
        int[] GiftNum = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };
        GiftNum = GetRandomNum(GiftNum);

        List<boxGiftType> ShowGifts = new List<boxGiftType>();


        // Each test reduces to a range of the roll whatever IsOne is, so both box kinds share the
        // same odds: slots 0 to 7 get 10, 30, 20, 15, 5, 8, 7 and 5 percent.
        if (rate <= 10 && !IsOne || (rate <= 10 & IsOne))
        {

            ShowGiftIndex = 0;
        }
        else if ((10 < rate && rate <= 40) && !IsOne || ((10 < rate && rate <= 40) & IsOne))
        {

            ShowGiftIndex = 1;
        }
        else if (40 < rate && rate <= 60 && !IsOne || ((40 < rate && rate <= 60) & IsOne))
        {

            ShowGiftIndex = 2;
        }
        else if (60 < rate && rate <= 75 || ((60 < rate && rate <= 75) & IsOne))
        {

            ShowGiftIndex = 3;
        }
        else if (75 < rate && rate <= 80 || ((75 < rate && rate <= 80) & IsOne))
        {

            ShowGiftIndex = 4;
        }
        else if (80 < rate && rate <= 88 || ((80 < rate && rate <= 88) & IsOne))
        {

            ShowGiftIndex = 5;
        }
        else if (88 < rate && rate <= 95 || ((88 < rate && rate <= 95) & IsOne))
        {
            ShowGiftIndex = 6;

        }
        else if (95 < rate && rate <= 100 || ((95 < rate && rate <= 100) & IsOne))
        {
            ShowGiftIndex = 7;

        }

        if (IsOne)
        {
            boxsprite = OneBoxSprite;
            bglight = OneBoxLight;
            ShowGifts = OneBoxGifts;
        }
        else
        {
            boxsprite = TwoBoxSprite;
            bglight = TwoBoxLight;
            ShowGifts = TwoBoxGifts;
        }


        // The prize tile sits first at x = -880, left of the shuffled tiles.
        GameObject gift = Instantiate(BoxGift, Giftlist.transform);
        gift.transform.localPosition = new Vector3(-880, 0, 0);
        gift.transform.Find("Text").GetComponent<Text>().text = "x" + ShowGifts[ShowGiftIndex].num;
        gift.transform.Find("Icon").GetComponent<Image>().sprite = ShowGifts[ShowGiftIndex].icon;

        // Held for GiveGift, which must run after this method or it reads a null or stale prize.
        GetBoxGift = ShowGifts[ShowGiftIndex];
        Debug.Log(ShowGiftIndex);
        for (int i = 0; i < GiftNum.Length; i++)
        {
            GameObject gj = Instantiate(BoxGift, Giftlist.transform);
            // Shuffled tiles go 440 apart starting at -440, so the eight of them span -440 to
            // 2640.
            gj.transform.localPosition = new Vector3(440 * (i - 1), 0, 0);
            gj.transform.Find("Text").GetComponent<Text>().text = "x" + ShowGifts[GiftNum[i]].num;
            gj.transform.Find("Icon").GetComponent<Image>().sprite = ShowGifts[GiftNum[i]].icon;
        }


        GiftPanel.transform.Find("Box/Icon").GetComponent<Image>().sprite = boxsprite;
        GiftPanel.transform.Find("Light").GetComponent<Image>().sprite = bglight;
        MainMenuHandle.Instance.EnableLowpassMusicEffect();
        Debug.Log(IsOne);
        GiftPanel.SetActive(true);

        // Animator parameter Select is 1 for the first box kind and 2 for the second.
        if (IsOne)
        {
            GiftAnimator.SetInteger("Select", 1);
        }
        else
        {
            GiftAnimator.SetInteger("Select", 2);
        }


    }


    /// <summary>
    /// Adds the stored prize to its balance key, hides the gift panel and shows the reward through
    /// MainMenuHandle.
    /// </summary>
    public void GiveGift()
    {

        Debug.Log("GiveGift");
        Debug.Log(GetBoxGift.num+">>>>" + GetBoxGift.type);
        // Both Gold and any unlisted type end up in the gold key.
        string TypeName = "0";
        switch (GetBoxGift.type)
        {
            case BoxGiftType.Gold:
                TypeName = "Gold";
                break;
            case BoxGiftType.ArmourBullet:
                TypeName = "ArmouraCount";
                break;
            case BoxGiftType.FireBullet:
                TypeName = "FireaCount";
                break;
            case BoxGiftType.Laser:
                TypeName = "LaseraCount";
                break;
            case BoxGiftType.PulseBullet:
                TypeName = "PulseaCount";
                break;
            case BoxGiftType.ScopeBullet:
                TypeName = "ScopeaCount";
                break;
            case BoxGiftType.ShotBullet:
                TypeName = "ShotaCount";
                break;
            default:
                TypeName = "Gold";
                break;

        }
        GameSettingsPrefs.Set(TypeName, GameSettingsPrefs.Get<int>(TypeName) + GetBoxGift.num);

        GiftPanel.SetActive(false);
        MainMenuHandle.Instance.showGiftBox(GetBoxGift.icon, GetBoxGift.num);
    }



    /// <summary>
    /// Prize chosen by the last PlayBoxAnmal call.
    /// </summary>
    private boxGiftType GetBoxGift;
    /// <summary>
    /// 随机奖池
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    int[] GetRandomNum(int[] num)
    {
        // Swaps each position with a random one across the whole array, in place; the returned
        // array is the same instance passed in.
        for (int i = 0; i < num.Length; i++)
        {
            int temp = num[i];
            int randomIndex = UnityEngine.Random.Range(0, num.Length);
            num[i] = num[randomIndex];
            num[randomIndex] = temp;
        }
        return num;
    }



    /// <summary>
    /// Polls the stored box counts every frame so the labels follow changes from anywhere,
    /// including StaticManager's timer text.
    /// </summary>
    private void Update()
    {
        TwoBoxNum.GetComponent<Text>().text = "已拥有:" + GameSettingsPrefs.Get<int>("BoxTwo");

        if (GameSettingsPrefs.Get<int>("BoxOne") > 0)
        {
            OneBoxBtn.transform.Find("no").gameObject.SetActive(false);
            OneBoxBtn.transform.Find("yes").gameObject.SetActive(true);
        }
        else
        {
            OneBoxBtn.transform.Find("no").gameObject.SetActive(true);
            OneBoxBtn.transform.Find("yes").gameObject.SetActive(false);
            // With no first-kind box available, the button shows the countdown text from
            // StaticManager.
            OneBoxBtn.transform.Find("no/Text").GetComponent<Text>().text = StaticManager.Instance.TimeText;
        }
        
    }



    #region 框架方法

    /// <summary>
    /// 界面关闭完成时调用
    /// </summary>
    public override void OnClosed()
    {

    }

    /// <summary>
    /// 界面打开完成时调用
    /// </summary>
    public override void OnOpened()
    {
        Debug.Log("OnOpened");
    }

    /// <summary>
    /// Open and Close are empty overrides, so showing and hiding this panel is left to the base
    /// panel handling.
    /// </summary>
    public override void Close()
    {
    }

    public override void Open()
    {
    }

    #endregion
}
