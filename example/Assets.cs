// What the project's Resources folder and prefabs would hold: the ManagerVar container with its
// prefabs and clips, the 24 skins and the skin manager, and the menu's item prefabs.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DragonBones;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

public static class Assets
{
    public static GameObject TankPage, TankUIItem, LockTankUI, BoxGift, Tile, StraightRoad, CurveRoad, SpawnPoint;
    public static GameObject[] Barriers;

    public static void Create()
    {
        Engine.Layers["Tank"] = TankLayer;
        Engine.Layers["Wall"] = WallLayer;
        Engine.Layers["Gift"] = GiftLayer;
        Engine.CreateAssets(() =>
        {
            var mv = new ManagerVar();
            foreach (FieldInfo f in typeof(ManagerVar).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                f.SetValue(mv, new AudioClip { name = f.Name, length = 1 });
            mv.musicEffectsMixer = new AudioMixer { groups = { new AudioMixerGroup { name = "Master" } } };
            mv.BunkerEnmy = Enemy(EnmyType.BunkerEnmy);
            mv.HeapEnmy = Enemy(EnmyType.HeapEnmy);
            mv.PanzerEnmy = Enemy(EnmyType.PanzerEnmy);
            mv.TowerEnmy = Enemy(EnmyType.TowerEnmy);
            mv.TankBoss = Enemy(EnmyType.TankBoss);
            mv.CarBoss = Enemy(EnmyType.CarBoss);
            mv.CenterBoss = Enemy(EnmyType.CenterBoss);
            mv.FortBoss = Enemy(EnmyType.FortBoss);
            mv.Bullet = Bullet(BulletType.Bullet);
            mv.EnmyBullet = Bullet(BulletType.EnmyBullet);
            mv.ArmourBullet = Bullet(BulletType.ArmourBullet);
            mv.FireBullet = Bullet(BulletType.FireBullet);
            mv.ScopeBullet = Bullet(BulletType.ScopeBullet);
            mv.ShotBullet = Bullet(BulletType.ShotBullet);
            mv.PulseBullet = Bullet(BulletType.PulseBullet);
            mv.BruiseEffect = Node(null, "BruiseEffect", 0, 0, false);
            mv.BruiseEffect.Add<BruiseJS>();
            mv.BruiseEffect.Add<ParticleSystem>();
            mv.ShotBoom = Node(null, "ShotBoom", 0, 0, false);
            mv.ShotBoom.Add<shotBoom>();
            mv.ShotBoom.Add<Animator>().On(null, null, 0.3f, go => go.SendMessage("ComplateAnimal"));
            mv.Tank = PlayerTank();
            mv.TankBoom = Node(null, "TankBoom");
            mv.TankBoom.Add<TankBoom>();
            mv.steel = Img(null, "steel").gameObject;
            mv.grass = Img(null, "grass").gameObject;
            Engine.Resources["ManagerVar/ManagerVarsContainer"] = mv;

            Skins();

            TankPage = Node(null, "Page");
            TankUIItem = Img(null, "TankUI").gameObject;
            TankUIItem.Add<TankUI>();
            Txt(TankUIItem.transform, "Title");
            Txt(TankUIItem.transform, "Text");
            Img(TankUIItem.transform, "Lock");
            Img(TankUIItem.transform, "Image");
            LockTankUI = Img(null, "LockTankUI").gameObject;
            BoxGift = Node(null, "Gift");
            Txt(BoxGift.transform, "Text");
            Img(BoxGift.transform, "Icon");
            Tile = Img(null, "Tile").gameObject;
            StraightRoad = Img(null, "StraightRoad").gameObject;
            Img(StraightRoad.transform, "Part");
            CurveRoad = Img(null, "CurveRoad").gameObject;
            Img(CurveRoad.transform, "Part");
            SpawnPoint = Img(null, "SpawnPoint").gameObject;
            Barriers = Enumerable.Range(1, 4).Select(i => Img(null, "Barrier" + i).gameObject).ToArray();
        });
    }

    static void Skins()
    {
        var manager = new SkinManager { CoinSkin = new List<SkinData>(), FreeSkin = new List<SkinData>(), SignSkin = new List<SkinData>(), ActSkin = new List<SkinData>() };
        int[] sign = { 6, 15, 16, 17 };
        for (int id = 1; id <= 24; id++)
        {
            var skin = new SkinData
            {
                SkinID = id, Skinname = "坦克" + id, Skinicon = Sprite("Skin" + id), SkinLockicon = Sprite("SkinLock" + id),
                axis = Sprite("axis" + id), Wheel = Sprite("wheel" + id), Gun = Sprite("gun" + id), Wings = Sprite("wings" + id),
                GunFire = Sprite("gunfire" + id), Bullet = Sprite("bullet" + id),
                blood = 100 + (id - 1) * 10, harm = 10 + (id - 1), FireCD = 1f - (id - 1) * 0.02f, TurnTime = 1.5f + (id - 1) * 0.02f,
                force = 3, updateCoin = 500, offsetUpdateCoin = 0, Num = 1000 + 200 * id,
            };
            Engine.Resources["SkinData/Skin" + id] = skin;
            if (sign.Contains(id)) { skin.Num = 7; manager.SignSkin.Add(skin); }
            else if (id <= 9) manager.CoinSkin.Add(skin);
            else if (id <= 14) { skin.Num = 3; manager.FreeSkin.Add(skin); }
            else { skin.Num = 0; manager.ActSkin.Add(skin); }
        }
        Engine.Resources["SkinData/SkinsManager"] = manager;
    }

    static GameObject Enemy(EnmyType type)
    {
        GameObject go = Node(null, type.ToString(), 0, 0, false);
        go.layer = TankLayer;
        go.Add<Enmy>(e => { e.Type = type; e.MeColor = Color.red; });
        go.Add<BoxCollider2D>(c => c.size = new Vector2(150, 150));
        Animator animator = go.Add<Animator>();
        animator.On(null, null, 0.5f, o => { o.transform.localScale = Vector3.one; o.SendMessage("DisGod"); });
        animator.On("Die", null, 0.5f, o => o.SendMessage("DieOver"));
        Transform content = Node(go.transform, "Content").transform;
        GameObject gun = Node(content, "Gun");
        gun.Add<Animator>();
        Transform fire = Node(Img(gun.transform, "Gun").transform, "Fire", 0, -90).transform;
        Node(fire, "send", 0, 0, false);
        Node(content, "CD", 0, 90).Add<Slider>();
        Node(content, "Blood", 0, 110).Add<Slider>(s => s.value = 1);
        return go;
    }

    static GameObject Bullet(BulletType type)
    {
        GameObject go = Node(null, type.ToString(), 0, 0, false);
        go.Add<bullet>(b => b.Type = type);
        go.Add<Rigidbody2D>();
        go.Add<BoxCollider2D>(c => { c.size = new Vector2(30, 30); c.isTrigger = true; });
        Animator animator = go.Add<Animator>();
        animator.On("Boom", null, 0.1f, o => o.SendMessage("Boom"));
        animator.On("Boom", null, 0.3f, o => { o.Show("Boom", false); o.SendMessage("HideNow"); });
        Img(go.transform, "BulletImg");
        GameObject boom = Img(go.transform, "Boom", 0, 0, false).gameObject;
        if (type == BulletType.ScopeBullet)
        {
            boom.tag = "ScopeBoom";
            boom.Add<CircleCollider2D>(c => { c.radius = 250; c.isTrigger = true; });
        }
        if (type == BulletType.ShotBullet)
        {
            GameObject shot = Img(go.transform, "Shot").gameObject;
            shot.tag = "ShotB";
            shot.Add<ShotBullet>();
            shot.Add<BoxCollider2D>(c => c.isTrigger = true);
        }
        return go;
    }

    static GameObject PlayerTank()
    {
        GameObject go = Node(null, "Tank", 0, 0, false);
        go.Add<Tank>();
        go.Add<Animator>();
        go.Add<BoxCollider2D>(c => c.size = new Vector2(160, 160));
        go.Add<CircleCollider2D>(c => { c.radius = 150; c.enabled = false; });
        Img(go.transform, "axis");
        Img(go.transform, "wheel");
        Img(go.transform, "Wings");
        Transform gun = Node(go.transform, "Gun").transform;
        Transform gunImg = Img(gun, "GunImg").transform;
        Node(gunImg, "BulletPos", 0, 130);
        Node(gunImg, "initialPos");
        Img(gunImg, "Gunfire", 0, 130, false);
        Img(gun, "Line");
        GameObject laser = Img(gun, "LaserNew", 0, 0, false).gameObject;
        laser.Add<Laser>();
        laser.Add<Animator>().On("Next", null, 0.3f, o => o.SendMessage("OnAnimalOver"));
        Node(laser.transform, "OldPos", 0, 130);
        Node(laser.transform, "Pos", 0, 130);
        Node(laser.transform, "LaserEffectNew");
        Img(go.transform, "Shield", 0, 0, false);
        Node(go.transform, "Left1", -150);
        Node(go.transform, "Left2", -300);
        Node(go.transform, "Right1", 150);
        Node(go.transform, "Right2", 300);
        return go;
    }

    /// <summary>The placeholder armature of the tank animations (slots and clip lengths only).</summary>
    public static UnityArmatureComponent Armature(GameObject go, params (string clip, float length)[] clips)
    {
        var armature = go.Add<UnityArmatureComponent>();
        foreach (string slot in new[] { "坦克上", "坦克下", "子弹1", "子弹11", "子弹111", "子弹1111", "子弹11111", "炮火1" })
            armature.armature.slots.Add(new Slot { name = slot });
        foreach (var (clip, length) in clips) armature.animation.clipLengths[clip] = length;
        return armature;
    }
}
