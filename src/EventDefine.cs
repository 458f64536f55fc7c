/*
 * Event identifiers for skin, HUD, panel and gameplay-state notifications. Only SelectSkin has an
 * explicit value (0), so each later member counts up by one and inserting a member shifts every
 * later value.
 */
using UnityEngine;

public enum EventDefine
{
    SelectSkin = 0,//皮肤选择
    UpdateSkin,//皮肤更新
    UpdateSkinTank,//更新坦克 
    ShowBullet,// 显示子弹数量
    CloseSpecialBullet,
    ShowBlood,//显示 生命
    ShowCD,
    TipShow,
    CoinShort,//金币不足
    GamePlayLevelLoading,// 关卡加载
    ShowGamePass,
    ShowGameOver,
    ShowGamePause,
    ShowGameResurre,
    FireTank,
    TankBegin,
    FillSpecialBulletTank,
    GodTank,
    GameOver,                //游戏结束
    GamePlay,
    GamePause,
    GameUnPause,
    GameResurre,
    Danger,
    ShowShake,
}
