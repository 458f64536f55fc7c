/// <summary>
/// Enumerations of enemy and boss kinds, bullet kinds, chest gift kinds and bullet animation ids;
/// only BulletAnimation sets explicit values, starting at 1.
/// </summary>
public enum EnmyType
{
    BunkerEnmy, HeapEnmy, PanzerEnmy, TowerEnmy, CarBoss, TankBoss, FortBoss, CenterBoss
}

public enum BulletType
{
    Bullet, //我方坦克炮弹
    EnmyBullet, //敌方坦克炮弹
    ArmourBullet, //穿甲弹
    FireBullet, //燃烧弹
    ScopeBullet, //对攻弹
    Laser, //激光炮
    ShotBullet, //近距离杀伤炮弹
    PulseBullet, //电脉冲炮弹
}


public enum BoxGiftType
{
    Gold, ArmourBullet, FireBullet, Laser, PulseBullet, ScopeBullet, ShotBullet
}

public enum BulletAnimation
{
    Bunker = 1, Heap = 2, Panzer = 3, Tower = 4, Car = 5, Center = 6, Fort = 7, Tank = 8, Armour = 9, Fire = 10, Player = 11, Pulse = 12, Scope = 13, Shot = 14
}
