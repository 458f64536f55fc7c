// The three scenes by build index, as Unity's scene files would hold them: 0 boot, 1 main menu,
// 2 level. Canvases stand at a world scale of 0.01, as a camera canvas of 1080x1920 would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    static bool registered;

    /// <summary>Where a menu page that is not shown waits, off the screen's right edge.</summary>
    public const float Offstage = 4000;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Assets.Create();
        Engine.Scenes[0] = Boot;
        Engine.Scenes[1] = Menu;
        Engine.Scenes[2] = Level;
    }

    static void Boot()
    {
        GameObject boot = new GameObject("Boot");
        boot.Add<StaticManager>();
        boot.Add<GameData>();
        boot.Add<DailyReward>();
    }

    static Transform Canvas(string name)
    {
        Transform canvas = Node(null, name).transform;
        canvas.localScale = new Vector3(0.01f, 0.01f, 1);
        return canvas;
    }

    static GameObject Camera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.Add<Camera>();
        return camera;
    }

    static void Menu()
    {
        Camera();
        var handleObject = new GameObject("MainMenuHandle");
        Transform canvas = Canvas("Canvas");
        canvas.gameObject.Add<CloseEventMainHandler>();
        canvas.gameObject.Add<CanvasScaler>();
        Animator mainAnimator = canvas.gameObject.Add<Animator>();
        MainMenuHandle menu = handleObject.Add<MainMenuHandle>();

        GameObject top = Node(canvas, "Top", 0, 900);
        Text gold = Txt(top.transform, "Gold");
        gold.gameObject.Add<UnityEngine.Animation>();
        gold.gameObject.Add<TextScaler>();

        MainPanel main = MainPage(canvas, menu, gold);
        ShopPanel shop = ShopPage(canvas, menu);
        TankPanel tank = TankPage(canvas, menu);
        SettingPanel settings = SettingsWindow(canvas, menu);
        SignPanel sign = SignWindow(canvas, menu);
        GameObject giftGet = Node(canvas, "GiftGet", 0, 0, false);
        Txt(Img(Node(giftGet.transform, "Icon").transform, "Gift").transform, "Text");

        var pages = new[] { (Panel)main, shop, settings, sign, tank };
        foreach (Panel page in new Panel[] { main, shop, tank })
        {
            PanelType type = page.PanelType;
            Transform pageTransform = page.transform;
            mainAnimator.On("SelectedWindow", (int)type, 0.3f, go =>
            {
                pageTransform.localPosition = Vector3.zero;
                go.SendMessage("OnOpened", type);
                if (type == PanelType.Main) go.SendMessage("UpdateSkin");
                if (type == PanelType.Tank) go.SendMessage("UpdateSkinTank");
            });
            mainAnimator.On("Close", null, 0.2f, go =>
            {
                pageTransform.localPosition = new Vector3(Offstage, 0, 0);
                go.SendMessage("OnClosed", type);
            }, a => a.GetInteger("SelectedWindow") == (int)type);
        }
        menu.MainMenuPanel = main.gameObject;
        menu.ShopPanelObj = shop.gameObject;
        menu.SettingPanel = settings.gameObject;
        menu.TankEntrepotPanel = tank.gameObject;
        menu.SignPanel = sign.gameObject;
        menu.GiftGetAnimal = giftGet;
        menu.Set("defaultPage", PanelType.Main).Set("mainAnimator", mainAnimator)
            .Set("pages", pages.Select(p => new MainMenuHandle.PanelTypeContainer
            {
                pageType = p.PanelType, page = p, isWindow = p is SettingPanel || p is SignPanel, animator = p.GetComponent<Animator>(),
            }).ToArray());
    }

    static T Page<T>(Transform canvas, string name, PanelType type) where T : Panel
    {
        GameObject go = Node(canvas, name, Offstage);
        return go.Add<T>(p => p.PanelType = type);
    }

    static T Window<T>(Transform canvas, string name, PanelType type, MainMenuHandle menu) where T : Panel
    {
        GameObject go = Node(canvas, name, 0, 0, false);
        T page = go.Add<T>(p => p.PanelType = type);
        go.Add<CloseEventHandler>().Set("page", page);
        Animator animator = go.Add<Animator>();
        animator.On("Open", null, 0.3f, o => o.SendMessage("OnOpened"));
        animator.On("Close", null, 0.3f, o => o.SendMessage("OnClosed"));
        Btn(go.transform, "Close", menu.CloseCurrent, 0, -800);
        return page;
    }

    static MainPanel MainPage(Transform canvas, MainMenuHandle menu, Text gold)
    {
        MainPanel main = Page<MainPanel>(canvas, "Main", PanelType.Main);
        Transform t = main.transform;
        Text level = Txt(t, "Level", "", 0, 700);
        GameObject box = Btn(t, "BoxBtn", main.OnBoxBtnClick, 400, 500);
        Text time = Txt(box.transform, "Time");
        GameObject boxNum = Img(box.transform, "BoxNum").gameObject;
        GameObject tank = Node(t, "Tank");
        Assets.Armature(tank, ("常态", 1f), ("发射", 0.5f));
        tank.Add<MainMenuTank>();
        Btn(t, "Play", main.OnPlayBtnClick, 0, -500);
        Btn(t, "ShopBtn", () => menu.EnableMenu(menu.ShopPanelObj), -400, -800);
        Btn(t, "SettingsBtn", () => menu.EnableMenu(menu.SettingPanel), -200, -800);
        Btn(t, "TankBtn", () => menu.EnableMenu(menu.TankEntrepotPanel), 0, -800);
        Btn(t, "SignBtn", () => menu.EnableMenu(menu.SignPanel), 200, -800);
        return main.Set("LevelText", level).Set("Gold", gold).Set("Box", time).Set("BoxNum", boxNum).Set("Tank", tank);
    }

    static ShopPanel ShopPage(Transform canvas, MainMenuHandle menu)
    {
        ShopPanel shop = Page<ShopPanel>(canvas, "Shop", PanelType.Shop);
        Transform t = shop.transform;
        Btn(t, "Back", menu.Back, -450, 800);
        shop.ammoBtn = Btn(t, "AmmoBtn", () => shop.SelectContent(1), -200, 700);
        Img(shop.ammoBtn.transform, "Text");
        shop.boxBtn = Btn(t, "BoxBtn", () => shop.SelectContent(2), 200, 700);
        Img(shop.boxBtn.transform, "Text");
        foreach (string s in new[] { "ammo_select_title", "ammo_unselect", "box_select", "box_unselect", "selectcontent_bg", "unselectcontent_bg", "redYes", "redNo", "routineBg", "selectBg", "OneBoxSprite", "OneBoxLight", "TwoBoxSprite", "TwoBoxLight" })
            shop.Set(s, Sprite(s));

        shop.ammoContent = Node(t, "Ammo");
        Transform list = Node(shop.ammoContent.transform, "ammoList", 0, 300).transform;
        var kinds = new (string name, BulletType type, int price)[]
        {
            ("穿甲弹", BulletType.ArmourBullet, 100), ("燃烧弹", BulletType.FireBullet, 150), ("散弹", BulletType.ShotBullet, 120),
            ("对攻弹", BulletType.ScopeBullet, 200), ("电脉冲炮弹", BulletType.PulseBullet, 180), ("激光炮", BulletType.Laser, 300),
        };
        shop.ammoList = new List<ShopPanel.ammoShopType>();
        for (int i = 0; i < kinds.Length; i++)
        {
            int index = i;
            GameObject item = Btn(list, "Item" + i, () => shop.selectAmmo(index), -300 + 300 * (i % 3), 150 - 300 * (i / 3));
            Transform content = Node(item.transform, "Content").transform;
            Img(content, "Icon");
            Transform info = Node(content, "GameObject").transform;
            Img(Node(info, "Image").transform, "Title");
            Txt(Node(info, "Gold").transform, "Text");
            shop.ammoList.Add(new ShopPanel.ammoShopType
            {
                Ammoname = kinds[i].name, shopObject = item, ammotype = kinds[i].type, price = kinds[i].price,
                title_image = Sprite("title" + i), icon = Sprite("ammo" + i), explain = kinds[i].name + "。威力更大。",
            });
        }
        shop.explain = Txt(shop.ammoContent.transform, "Explain", "", 0, -200);
        shop.explainIcon = Img(shop.ammoContent.transform, "ExplainIcon", -400, -200);
        shop.explainTitle = Node(shop.ammoContent.transform, "ExplainTitle", 0, -100).transform;
        Img(shop.explainTitle, "Title");
        Img(shop.explainTitle, "Title2");
        shop.redBtn = Btn(shop.ammoContent.transform, "Red", shop.redNum, -200, -400);
        Btn(shop.ammoContent.transform, "Add", shop.addNum, 200, -400);
        shop.numText = Txt(shop.ammoContent.transform, "Num", "1", 0, -400);
        shop.priceText = Txt(shop.ammoContent.transform, "Price", "0", 0, -500);
        Btn(shop.ammoContent.transform, "Buy", shop.purchaseAmmo, 0, -600);

        shop.boxContent = Node(t, "Boxes", 0, 0, false);
        shop.OneBoxBtn = Btn(shop.boxContent.transform, "OneBox", () => shop.OpenBox(1), -250, 0);
        Txt(Node(shop.OneBoxBtn.transform, "no").transform, "Text");
        Node(shop.OneBoxBtn.transform, "yes");
        GameObject twoBox = Btn(shop.boxContent.transform, "TwoBox", () => shop.OpenBox(2), 250, 0);
        shop.TwoBoxNum = Txt(twoBox.transform, "Num").gameObject;

        shop.GiftPanel = Node(t, "GiftPanel", 0, 0, false);
        shop.GiftPanel.Add<GiftAnimatorEnd>();
        shop.GiftAnimator = shop.GiftPanel.Add<Animator>();
        shop.GiftAnimator.On("Select", null, 0.3f, go => go.SendMessage("PlaySound"));
        shop.GiftAnimator.On("Select", null, 0.6f, go => go.SendMessage("InEnd"));
        Transform getGift = Node(shop.GiftPanel.transform, "GetGift").transform;
        Node(getGift, "Gifts");
        Img(Img(getGift, "Image").transform, "Ray");
        Img(Node(shop.GiftPanel.transform, "Box").transform, "Icon");
        Img(shop.GiftPanel.transform, "Light");
        shop.BoxGift = Assets.BoxGift;
        shop.OneBoxGifts = Gifts(100, 1);
        shop.TwoBoxGifts = Gifts(300, 3);
        return shop;
    }

    static List<ShopPanel.boxGiftType> Gifts(int gold, int ammo)
    {
        var types = new[] { BoxGiftType.Gold, BoxGiftType.ArmourBullet, BoxGiftType.Gold, BoxGiftType.FireBullet, BoxGiftType.ScopeBullet, BoxGiftType.Laser, BoxGiftType.Gold, BoxGiftType.ShotBullet };
        return types.Select((type, i) => new ShopPanel.boxGiftType
        {
            type = type, rate = 10, num = type == BoxGiftType.Gold ? gold * (i + 1) : ammo, icon = Sprite("gift" + type),
        }).ToList();
    }

    static TankPanel TankPage(Transform canvas, MainMenuHandle menu)
    {
        TankPanel panel = Page<TankPanel>(canvas, "Tank", PanelType.Tank);
        Transform t = panel.transform;
        Btn(t, "Back", menu.Back, -450, 800);
        panel.Left = Node(t, "Left", -300, 500);
        panel.Right = Node(t, "Right", 300, 500);
        foreach (var (side, stat) in new[] { (panel.Left, "Blood"), (panel.Left, "Harm"), (panel.Right, "FireCD"), (panel.Right, "TunTime") })
        {
            Txt(Node(side.transform, stat).transform, "Title");
            Img(Node(side.transform.Find(stat), "SliderI").transform, "Value");
        }
        panel.TankObj = Node(t, "TankObj", 0, 500);
        Assets.Armature(panel.TankObj, ("常态", 1f), ("发射", 0.5f));
        panel.LockTank = Node(t, "LockTank", 0, 300, false);
        Txt(Img(panel.LockTank.transform, "Image").transform, "Text");
        GameObject[] scrolls = new GameObject[4], buttons = new GameObject[4];
        string[] names = { "Coin", "Free", "Sign", "Active" };
        for (int i = 0; i < 4; i++)
        {
            GameObject scroll = scrolls[i] = Node(t, names[i] + "Scroll", 0, -100, false);
            Node(Node(scroll.transform, "Viewport").transform, "Content");
            buttons[i] = Btn(t, names[i] + "Btn", () => panel.EnableScroll(scroll), -400 + 270 * i, 150);
        }
        (panel.CoinScroll, panel.FreeScroll, panel.SignScroll, panel.ActiveScroll) = (scrolls[0], scrolls[1], scrolls[2], scrolls[3]);
        (panel.CoinBtn, panel.FreeBtn, panel.SignBtn, panel.ActiveBtn) = (buttons[0], buttons[1], buttons[2], buttons[3]);

        panel.UpdateTank = Node(t, "UpdateTank", 0, 0, false);
        Transform inner = Node(Node(panel.UpdateTank.transform, "Content").transform, "Content").transform;
        foreach (string stat in new[] { "Blood", "Harm", "FireCD", "TunTime" })
            Img(Node(Node(inner, stat).transform, "SliderI").transform, "Value");
        Transform top = Node(inner, "Top").transform;
        Txt(top, "CurrentLevel");
        Txt(top, "NextLevel");
        Transform slider = Node(top, "SliderI").transform;
        Txt(slider, "Text");
        Img(slider, "Value");
        Txt(Btn(panel.UpdateTank.transform.Find("Content"), "UpdateBtn", panel.UpdateTankOnClick, 0, -300).transform, "Text");
        Btn(panel.UpdateTank.transform.Find("Content"), "Close", panel.ShowUpdateTank, 400, 400);

        panel.LiftTank = Btn(t, "LiftTank", panel.ShowUpdateTank, -250, -800);
        panel.BuyTank = Btn(t, "BuyTank", panel.BuyTankSkin, 250, -800);
        Txt(panel.BuyTank.transform, "Text");
        panel.Round = Node(t, "Round", 0, -650);
        for (int i = 0; i < 5; i++) Img(panel.Round.transform, "Dot" + i, -100 + 50 * i);
        panel.NextBtn = Btn(t, "Next", panel.NextBtnOnclick, 480, -100);
        panel.PreBtn = Btn(t, "Pre", panel.PreBtnOnclick, -480, -100);
        panel.TankPage = Assets.TankPage;
        panel.TankUI = Assets.TankUIItem;
        panel.LockTankUI = Assets.LockTankUI;
        foreach (string s in new[] { "lockRoundIcon", "unRoundIcon", "pitch_on_bg", "pitch_off_bg", "pitch_on_btn_bg", "pitch_off_btn_bg", "UpdateTank_On", "UpdateTank_Off",
            "BuyTank_On", "BuyTank_Off", "BuyTankVideo_On", "BuyTankVideo_Off", "BuyTankSign_On", "BuyTankSign_Off", "BuyTankActive_On", "BuyTankActive_Off" })
            panel.Set(s, Sprite(s));
        return panel;
    }

    static SettingPanel SettingsWindow(Transform canvas, MainMenuHandle menu)
    {
        SettingPanel settings = Window<SettingPanel>(canvas, "Settings", PanelType.Settings, menu);
        settings.MusicBtn = Toggle(settings.transform, "MusicBtn", 200);
        settings.SoundBtn = Toggle(settings.transform, "SoundBtn", 0);
        settings.MusicBtn.GetComponent<Button>().onClick.AddListener(() => settings.OnMusicClick(settings.MusicBtn));
        settings.SoundBtn.GetComponent<Button>().onClick.AddListener(() => settings.OnSoundClick(settings.SoundBtn));
        return settings;
    }

    static GameObject Toggle(Transform parent, string name, float y)
    {
        GameObject button = Btn(parent, name, null, 0, y);
        Transform cut = Node(button.transform, "Cut").transform;
        Img(cut, "On");
        Img(cut, "Off");
        return button;
    }

    static SignPanel SignWindow(Transform canvas, MainMenuHandle menu)
    {
        SignPanel sign = Window<SignPanel>(canvas, "Sign", PanelType.Sign, menu);
        Transform t = sign.transform;
        sign.Days = Node(t, "Days", 0, 200);
        var gifts = new[] { (GiftType.Coin, 100), (GiftType.BoxOne, 1), (GiftType.Coin, 200), (GiftType.BoxTwo, 1), (GiftType.Coin, 300), (GiftType.Coin, 500), (GiftType.Coin, 1) };
        sign.DayList = new List<SignPanel.SignDayType>();
        for (int day = 1; day <= 7; day++)
        {
            GameObject dayObject = Img(sign.Days.transform, "Day" + day, -400 + 270 * ((day - 1) % 4), 300 - 400 * ((day - 1) / 4)).gameObject;
            Img(dayObject.transform, "Title");
            Image des = Img(dayObject.transform, "Des");
            if (day < 7)
            {
                Img(dayObject.transform, "Gift");
                Txt(Img(des.transform, "Gold").transform, "Num");
                Img(des.transform, "Box");
            }
            else Img(dayObject.transform, "Tank");
            Img(dayObject.transform, "Lock", 0, 0, false);
            Img(dayObject.transform, "Get", 0, 0, false);
            sign.DayList.Add(new SignPanel.SignDayType
            {
                dayId = day, dayObject = dayObject, type = gifts[day - 1].Item1, Num = gifts[day - 1].Item2,
                selectT = Sprite("dayTitleOn" + day), unselectT = Sprite("dayTitle" + day), Gift = Sprite("dayGift" + day),
                desIcon = Sprite("dayDesOn" + day), undesIcon = Sprite("dayDes" + day),
            });
        }
        foreach (string s in new[] { "selectDayBg", "unselectDayBg", "selectDayBBg", "unselectDayBBg" }) sign.Set(s, Sprite(s));
        sign.SevenDayAll = Sprites("SevenDay", 24);
        Btn(t, "GetBtn", sign.onGetSignbutton, -300, -500);
        Btn(t, "DoubleBtn", sign.onVideoDoubleSignbutton, 0, -500);
        Btn(t, "MakeUpBtn", sign.onVideoSignbutton, 300, -500);
        return sign;
    }

    static void Level()
    {
        Camera().Add<ShakeCamera>(s => s.enabled = false);
        Transform canvas = Canvas("Canvas");
        Transform map = Node(canvas, "Map").transform;
        Img(map, "IronPipe");
        MapHandle mapHandle = Node(map, "MapHandle", -540, 960).Add<MapHandle>();
        mapHandle.CurveRoad = Assets.CurveRoad;
        mapHandle.StraightRoad = Assets.StraightRoad;
        mapHandle.enmy = Assets.SpawnPoint;
        mapHandle.MapSty = new[] { Style(1, false), Style(2, true) };
        Node(canvas, "ObjectManager", 0, -700).Add<ObjectManagerScript>();
        foreach (var (name, x, y, w, h) in new[] { ("WallTop", 0, 1100, 1400, 100), ("WallBottom", 0, -1100, 1400, 100), ("WallLeft", -650, 0, 100, 2400), ("WallRight", 650, 0, 100, 2400) })
        {
            GameObject wall = Node(canvas, name, x, y);
            wall.tag = "RecycleWall";
            wall.layer = WallLayer;
            wall.Add<BoxCollider2D>(c => c.size = new Vector2(w, h));
        }
        new GameObject("EnmyHandle").Add<EnmyHandle>();
        new GameObject("GameManage").Add<GameManage>();
        GameUI();
    }

    static MapStyle Style(int number, bool allBarriers) => new MapStyle
    {
        Roads = Sprites("Road" + number + "_", 2), Backgrounds = Sprites("Ground" + number + "_", 3), backgroundObj = Assets.Tile,
        OneBarrier = Assets.Barriers[0], TwoBarrier = Assets.Barriers[1],
        ThreeBarrier = allBarriers ? Assets.Barriers[2] : null, FourBarrier = allBarriers ? Assets.Barriers[3] : null, isPipe = allBarriers,
    };

    static void GameUI()
    {
        Transform ui = Canvas("GameUI");
        GameUIHandle handle = ui.gameObject.Add<GameUIHandle>();
        Animator animator = ui.gameObject.Add<Animator>();
        string[] panels = { "GameOver", "GamePause", "GameResurre", "Surprise", "GamePass" };
        for (int i = 0; i < panels.Length; i++)
        {
            string panel = panels[i];
            animator.On("SelectMain", i + 1, 0.3f, go => { go.Show(panel, true); go.SendMessage("OnShowEnd"); });
        }
        animator.On("Close", null, 0.1f, go => { foreach (string panel in panels) go.Show(panel, false); });

        Btn(ui, "Fire", null, 0, -850);
        Btn(ui, "Pause", null, 450, 850);
        Txt(Node(ui, "Gold", -300, 850).transform, "Text");
        Transform special = Node(ui, "SpecialBullets", 450, -500).transform;
        foreach (string kind in new[] { "ArmourBullet", "ScopeBullet", "Laser" })
        {
            GameObject button = Btn(special, kind, null, 0, special.childCount * -150);
            Txt(button.transform, "Text");
            Img(button.transform, "Lock", 0, 0, false);
        }
        Transform state = Node(ui, "TankState", -400, -850).transform;
        Transform bullets = Node(state, "BulletCount").transform;
        for (int i = 0; i < 6; i++) Img(bullets, "Bullet" + i, 30 * i);
        Node(state, "Blood", 0, 50).Add<Slider>(s => s.value = 1);
        Node(state, "CD", 0, 100).Add<Slider>();

        GameObject tip = Txt(ui, "Tip", "目标:消灭所有敌人").gameObject;
        tip.SetActive(false);
        tip.Add<Animator>().On(null, null, 1.5f, go => go.SetActive(false));
        GameObject danger = Img(ui, "Danger", 0, 0, false).gameObject;
        danger.Add<Danger>();
        GameObject load = Node(ui, "Load", 0, 0, false);
        load.Add<Load>();
        Assets.Armature(Node(load.transform, "坦克"), ("转场一", 1.5f));
        Animator loadAnimator = load.Add<Animator>();
        loadAnimator.On(null, null, 0.2f, go => go.SendMessage("PlaySoundBoss"));
        loadAnimator.On(null, null, 1.5f, go => go.SendMessage("PlayDragonBonesOver"));
        loadAnimator.On(null, null, 2f, go => go.SendMessage("PlayLoadOver"));
        Txt(Img(Node(Node(ui, "GetAnimal", 0, 0, false).transform, "Icon").transform, "Gift").transform, "Text");

        GameObject over = Node(ui, "GameOver", 0, 0, false);
        Txt(Node(over.transform, "GetGold").transform, "Text");
        Buttons(over.transform, "ChooseTank", "Home", "RestartGame");
        Btn(over.transform, "Back", () => handle.OnBackClick(over), -450, 800);

        GameObject pause = Node(ui, "GamePause", 0, 0, false);
        Transform body = Node(Node(pause.transform, "Content").transform, "Body").transform;
        Toggle(Node(body, "Music").transform, "MusicBtn", 100);
        Toggle(Node(body, "Sound").transform, "SoundBtn", -100);
        Buttons(Node(pause.transform.Find("Content"), "Btns").transform, "BackMain", "RestartGame");
        Btn(pause.transform.Find("Content/Btns"), "Back", () => handle.OnBackClick(pause), 0, 200);

        GameObject resurre = Node(ui, "GameResurre", 0, 0, false);
        Buttons(Node(Node(resurre.transform, "Content").transform, "Btns").transform, "NoResurre", "Resurre");
        Btn(resurre.transform, "Back", () => handle.OnBackClick(resurre), -450, 800);

        GameObject surprise = Node(ui, "Surprise", 0, 0, false);
        Transform getGold = Node(surprise.transform, "GetGold").transform;
        Transform num = Node(getGold, "Num").transform;
        Transform content = Node(Node(Node(num, "Scroll").transform, "Viewport").transform, "Content").transform;
        string[] multipliers = { "2", "3", "1", "5", "2", "4" };
        for (int i = 0; i < multipliers.Length; i++)
        {
            GameObject row = Txt(content, multipliers[i], "x" + multipliers[i], 0, 124 * (i - 2)).gameObject;
            row.layer = GiftLayer;
            row.Add<BoxCollider2D>(c => c.size = new Vector2(400, 124));
        }
        Node(num, "GiftRay", -300, 0);
        Txt(Node(getGold, "Gold").transform, "Text");
        Buttons(surprise.transform, "Surprise", "NoSurprise");
        Btn(surprise.transform, "Back", () => handle.OnBackClick(surprise), -450, 800);

        GameObject pass = Node(ui, "GamePass", 0, 0, false);
        Txt(Node(Node(pass.transform, "Title").transform, "Level").transform, "Text");
        Txt(Node(pass.transform, "GetGold").transform, "Text");
        Buttons(pass.transform, "ChooseTank", "Home", "NextLevel");
        Btn(pass.transform, "Back", () => handle.OnBackClick(pass), -450, 800);
    }

    /// <summary>A "Btns" row of buttons whose targets GameUIHandle wires itself.</summary>
    static void Buttons(Transform parent, params string[] names)
    {
        Transform row = parent.name == "Btns" ? parent : Node(parent, "Btns", 0, -500).transform;
        for (int i = 0; i < names.Length; i++) Btn(row, names[i], null, -300 + 300 * i);
    }
}
