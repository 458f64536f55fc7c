/*
 * A seven-day sign-in panel that keeps its progress in GameSettingsPrefs. LoadSign reads
 * "login_day" and "sign_day" and paints each configured day slot: title, background, reward, and
 * claimed or missed marks. The button handlers first check the requested day against those
 * counters. getSignCoin or doubleSign then add the reward to the stored Gold, BoxOne, BoxTwo or
 * skin keys, move "sign_day" forward, show the gift through MainMenuHandle and call LoadSign again
 * to repaint. "is_sign" tells doubleSign whether today's reward was taken, and "is_bool" gates the
 * video make-up sign-in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 签到系统
/// </summary>
// 礼物
public enum GiftType
{
    /// <summary>
    /// Non-Coin rewards show the Des/Box icon, and any type other than Coin or BoxOne is paid into
    /// the BoxTwo key.
    /// </summary>
    Coin,
    BoxOne,
    BoxTwo,
}
public sealed class SignPanel : Panel
{

    //7天签到
    public List<SignDayType> DayList;
    public GameObject Days;
    public Sprite selectDayBg;
    public Sprite unselectDayBg;
    public Sprite selectDayBBg;
    public Sprite unselectDayBBg;

    /// <summary>
    /// Mirrors the "is_bool" pref; getSignCoin sets it true after any claim, and while it is true
    /// onVideoSignbutton does nothing.
    /// </summary>
    private bool is_bool;
    

    [System.Serializable]
    public class SignDayType
    {
        public int dayId;                     //天数
        public GameObject dayObject;      //当天位置
        public GiftType type;    //礼物
        public Sprite selectT;
        public Sprite unselectT;
        public Sprite Gift;     //奖励图
        public Sprite desIcon;
        public Sprite undesIcon;     //礼物图
        public int Num;   //金币个数
    }
    private void Awake()
    {
        // Runs before anything can be claimed, which also fills SevenDayId for a day 7 claim.
        LoadSign();
        is_bool = GameSettingsPrefs.Get<bool>("is_bool");

        float designWidth = 1080f;
        float designHeight = 1920;
        float changeX = 0;//适配的X值

        float screenHeight = 0;
        float screenWidth = UnityEngine.Screen.width;


        screenHeight = UnityEngine.Screen.height;

        //属于长屏的时候才需要进行缩小
        float designRate = designWidth / designHeight;
        float screenRate = screenWidth / screenHeight;
        // Only screens narrower than 1080:1920 are squeezed. For example, 720x1600 gives 0.45
        // against 0.5625, so changeX is 0.8 and Days keeps 80% width at full height; wider screens
        // leave changeX at 0 and the scale untouched.
        if (screenRate < designRate)
        {
            changeX = screenRate / designRate;
        }
        //将父类的挂载RectTransform的GameObject对象缩放一定的比例，父类缩放后子类也会缩放
        if (changeX != 0)
        {
            Days.transform.localScale = new Vector3(changeX, 1, 1);
        }
    }

    public Sprite[] SevenDayAll;
    private Sprite SevenDay;
    private int SevenDayId;
    /// <summary>
    /// Repaints every slot from the stored counters; each claim path calls it again so the marks
    /// follow the new sign_day.
    /// </summary>
    public void LoadSign()
    {
        int login_day = GameSettingsPrefs.Get<int>("login_day");//已登录天数
        int sign_day = GameSettingsPrefs.Get<int>("sign_day");//已签到天数

        for (int i = 0; i < DayList.Count; i++)
        {//签到
            int id = DayList[i].dayId;
            GameObject obj = DayList[i].dayObject;
            Sprite selectBg;
            Sprite unselectBg;
            if (id == 7)
            {
                selectBg = selectDayBBg;
                unselectBg = unselectDayBBg;
            }
            else
            {
                selectBg = selectDayBg;
                unselectBg = unselectDayBg;
            }
            // Only the slot whose id equals login_day, that is today, gets the selected title and
            // background.
            if (login_day == id)
            {
                obj.transform.Find("Title").GetComponent<Image>().sprite = DayList[i].selectT;
                obj.GetComponent<Image>().sprite = selectBg;
            }
            else
            {
                obj.transform.Find("Title").GetComponent<Image>().sprite = DayList[i].unselectT;
                obj.GetComponent<Image>().sprite = unselectBg;
            }
            // Days 1 to 6 show a gift with either a coin count or a box icon; any other id is
            // treated as the skin day.
            if (id <= 6)
            {
                obj.transform.Find("Gift").GetComponent<Image>().sprite = DayList[i].Gift;
                obj.transform.Find("Des/Gold").gameObject.SetActive(false);
                obj.transform.Find("Des/Box").gameObject.SetActive(false);
                if (DayList[i].type == GiftType.Coin)
                {
                    obj.transform.Find("Des/Gold").gameObject.SetActive(true);
                    obj.transform.Find("Des/Gold/Num").GetComponent<Text>().text = DayList[i].Num.ToString();
                }
                else
                {
                    obj.transform.Find("Des/Box").gameObject.SetActive(true);
                    if (login_day == id)
                    {
                        obj.transform.Find("Des/Box").GetComponent<Image>().sprite = DayList[i].desIcon;
                        
                    }
                    else
                    {
                        obj.transform.Find("Des/Box").GetComponent<Image>().sprite = DayList[i].undesIcon;
                    }
                }
            }
            else
            {

                // Offers the first skin whose pref is still negative (not owned), checked in the
                // order 17, 6, 15, 16; the array index is the skin number minus one, and skin 16
                // is the fallback when all are owned.
                if (GameSettingsPrefs.Get<int>("Skin_17")<0)
                {
                    SevenDay = SevenDayAll[16];
                    SevenDayId = 17;
                }
                else if (GameSettingsPrefs.Get<int>("Skin_6")<0)
                {
                    SevenDay = SevenDayAll[5];
                    SevenDayId = 6;
                }
                else if (GameSettingsPrefs.Get<int>("Skin_15")<0)
                {
                    SevenDay = SevenDayAll[14];
                    SevenDayId = 15;
                }
                else if (GameSettingsPrefs.Get<int>("Skin_16")<0)
                {
                    SevenDay = SevenDayAll[15];
                    SevenDayId = 16;
                }
                else//全部已拥有
                {
                    SevenDay = SevenDayAll[15];
                    SevenDayId = 16;
                }
                obj.transform.Find("Tank").GetComponent<Image>().sprite = SevenDay;
                obj.transform.Find("Tank").GetComponent<Image>().SetNativeSize();
                // Keeps the height at 200 and the sprite's aspect ratio, so a 300x150 sprite
                // becomes 400x200; this overrides the native size set just before.
                obj.transform.Find("Tank").GetComponent<RectTransform>().sizeDelta = new Vector2((SevenDay.rect.width / SevenDay.rect.height) * 200, 200);
                if (login_day == id)
                {
                    obj.transform.Find("Des").GetComponent<Image>().sprite = DayList[i].desIcon;
                }
                else
                {
                    obj.transform.Find("Des").GetComponent<Image>().sprite = DayList[i].undesIcon;
                }
            }
            obj.transform.Find("Lock").gameObject.SetActive(false);
            obj.transform.Find("Get").gameObject.SetActive(false);
            // Days up to sign_day show Get; unsigned days before today show Lock as missed; today
            // and later days show neither.
            if (id <= sign_day)
            {
                obj.transform.Find("Get").gameObject.SetActive(true);
            }
            else
            {
                if (id < login_day)
                {
                    obj.transform.Find("Lock").gameObject.SetActive(true);
                }
            }
        }
    }
    
    /// <summary>
    /// Claims only when the next unsigned day is today; is_sign 1 then lets doubleSign pay just one
    /// extra share.
    /// </summary>
    public void onGetSignbutton()
    {
        int signDay = GameSettingsPrefs.Get<int>("sign_day") + 1;
        if (signDay == GameSettingsPrefs.Get<int>("login_day"))
        {
      
            getSignCoin(signDay);
            GameSettingsPrefs.Set("is_sign", 1);
        }
    }
    public void onVideoSignbutton()
    {

        Debug.Log(is_bool);
        // After any claim getSignCoin has set is_bool, so this path stays blocked while it is
        // true.
        if (!is_bool)
        {

            AddLoginSign();
        }

    }
    /// <summary>
    /// Uses the same day rule as doubleSign but also refuses is_sign 2, which doubleSign itself
    /// does not check.
    /// </summary>
    public void onVideoDoubleSignbutton()
    {//视频双倍
        int doubleday = 0;
        if (GameSettingsPrefs.Get<int>("is_sign") == 0)
        {//双倍未领取
            doubleday = GameSettingsPrefs.Get<int>("sign_day") + 1;
        }
        else
        {
            doubleday = GameSettingsPrefs.Get<int>("sign_day");
        }


        if (doubleday == GameSettingsPrefs.Get<int>("login_day") && GameSettingsPrefs.Get<int>("is_sign") != 2 && doubleday != 7)
        { 
            doubleSign();
        }
    }

    /// <summary>
    /// Makes up a missed day only: the next unsigned day must be strictly before today. With
    /// sign_day 2 and login_day 5, day 3 is paid at the single rate.
    /// </summary>
    public void AddLoginSign()
    {
        Debug.Log("resign");
        int signDay = GameSettingsPrefs.Get<int>("sign_day") + 1;
        if (signDay < GameSettingsPrefs.Get<int>("login_day"))
        {
            getSignCoin(signDay);
        }
    }
    /// <summary>
    /// day is 1-based. Days other than 7 add Num to the key chosen by the day's type, while day 7
    /// grants the skin chosen in LoadSign. Both then store sign_day = day and repaint.
    /// </summary>
    private void getSignCoin(int day)
    {
        Debug.Log("get");
        int daynum = day - 1;
        if (day != 7)
        {
            if (DayList[daynum].type == GiftType.Coin)
            {
                GameSettingsPrefs.Set("Gold", GameSettingsPrefs.Get<int>("Gold") + DayList[daynum].Num);
            }
            else if (DayList[daynum].type == GiftType.BoxOne)
            {
                GameSettingsPrefs.Set("BoxOne", GameSettingsPrefs.Get<int>("BoxOne") + DayList[daynum].Num);
            }
            else
            {
                GameSettingsPrefs.Set("BoxTwo", GameSettingsPrefs.Get<int>("BoxTwo") + DayList[daynum].Num);
            }
            ShowCoin(DayList[daynum].Gift, DayList[daynum].Num);
        }
        else
        {
            // Only an unowned (negative) skin is set to 0, so an owned one keeps its value, but
            // the gift popup still shows.
            if (GameSettingsPrefs.Get<int>("Skin_" + SevenDayId) < 0)
            {
                GameSettingsPrefs.Set("Skin_" + SevenDayId, 0);
            }
            ShowCoin(DayList[daynum].Gift, 1);
        }
        GameSettingsPrefs.Set("sign_day", day);

        LoadSign();
        is_bool = true;
        GameSettingsPrefs.Set("is_bool", true);
    }
    /// <summary>
    /// With is_sign 0, today is unclaimed, so this pays Num twice and advances sign_day. With
    /// is_sign 1, today was claimed single, so it adds one more Num without advancing. For a
    /// 50-coin day both routes total 100. Day 7 is excluded, and is_sign 2 matches no case.
    /// </summary>
    public void doubleSign()
    {//补签一倍
        Debug.Log("double");
        int day = 0;
        if (GameSettingsPrefs.Get<int>("is_sign") == 0)
        {//双倍未领取
            day = GameSettingsPrefs.Get<int>("sign_day") + 1;
        }
        else
        {
            day = GameSettingsPrefs.Get<int>("sign_day");
        }
        if (day == GameSettingsPrefs.Get<int>("login_day") && day != 7)
        {
            switch (GameSettingsPrefs.Get<int>("is_sign"))
            {
                case 0:
                    int daynum = day - 1;
                    if (DayList[daynum].type == GiftType.Coin)
                    {
                        GameSettingsPrefs.Set("Gold", GameSettingsPrefs.Get<int>("Gold") + DayList[daynum].Num * 2);
                    }
                    else if (DayList[daynum].type == GiftType.BoxOne)
                    {
                        GameSettingsPrefs.Set("BoxOne", GameSettingsPrefs.Get<int>("BoxOne") + DayList[daynum].Num * 2);
                    }
                    else
                    {
                        GameSettingsPrefs.Set("BoxTwo", GameSettingsPrefs.Get<int>("BoxTwo") + DayList[daynum].Num * 2);
                    }
                    ShowCoin(DayList[day - 1].Gift, DayList[day - 1].Num * 2);
                    // Only this branch advances sign_day; in case 1, onGetSignbutton already did
                    // it through getSignCoin.
                    GameSettingsPrefs.Set("sign_day", day);
                    GameSettingsPrefs.Set("is_sign", 2);
                    LoadSign();
                    break;
                case 1:
                    int daynums = day - 1;

                    if (DayList[daynums].type == GiftType.Coin)
                    {
                        GameSettingsPrefs.Set("Gold", GameSettingsPrefs.Get<int>("Gold") + DayList[daynums].Num);
                    }
                    else if (DayList[daynums].type == GiftType.BoxOne)
                    {
                        GameSettingsPrefs.Set("BoxOne", GameSettingsPrefs.Get<int>("BoxOne") + DayList[daynums].Num);
                    }
                    else
                    {
                        GameSettingsPrefs.Set("BoxTwo", GameSettingsPrefs.Get<int>("BoxTwo") + DayList[daynums].Num);
                    }
                    ShowCoin(DayList[daynums].Gift, DayList[daynums].Num);
                    GameSettingsPrefs.Set("is_sign", 2);
                    LoadSign();
                    break;
            }
        }
    }
    /// <summary>
    /// The int amounts from the callers are widened to float before being passed to the menu's gift
    /// box.
    /// </summary>
    private void ShowCoin(Sprite GiftIcon, float Num)
    {
        MainMenuHandle.Instance.showGiftBox(GiftIcon, Num);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {   
        
        

    }

    public override void OnClosed()
    {
      
    }

    public override void OnOpened()
    {
        Debug.Log("OnOpened");

    }

    public override void Close()
    {

    }

    public override void Open()
    {

    }
}
