/*
 * Describes one tank skin as an asset: its ID and name, one sprite per tank part plus locked and
 * unlocked icons, the combat stats it gives the player, and the values used for its upgrade cost
 * display and order.
 */
using UnityEngine;

//皮肤数据
public class SkinData :ScriptableObject {

    public int SkinID;//皮肤ID
    public string Skinname;//皮肤名字
    public Sprite Skinicon;//皮肤图标
    public Sprite SkinLockicon;//未激活时的皮肤图片
    public Sprite axis;//保存战车皮肤图片
    public Sprite Wheel;
    public Sprite Gun;
    public Sprite Wings;
    public Sprite GunFire;
    public Sprite Bullet;

    public int blood;//玩家皮肤属性：血量
    public int harm;//攻击力
    public float FireCD;//射击间隔
    public float TurnTime;//炮台转速
    public float force;//子弹射速

    public int updateCoin;//升级图标上的货币数值
    public int offsetUpdateCoin;//升级货币图标上的偏移
    public int Num;//升级执行顺序
}
