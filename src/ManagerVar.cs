/*
 * Holds inspector-assigned references to the enemy, boss, bullet, effect and tile prefabs, plus
 * the audio mixer and sound clips, all in one asset. Other code reads these fields through
 * GetManagerVar instead of keeping its own references.
 */
using UnityEngine;
using UnityEngine.Audio;

//全局资源引用容器
public class ManagerVar : ScriptableObject {
    public GameObject BunkerEnmy;
    public GameObject HeapEnmy;
    public GameObject PanzerEnmy;
    public GameObject TowerEnmy;
    public GameObject TankBoss;
    public GameObject CarBoss;
    public GameObject CenterBoss;
    public GameObject FortBoss;
    public GameObject BruiseEffect;
    public GameObject Bullet;
    public GameObject EnmyBullet;
    public GameObject ArmourBullet;
    public GameObject FireBullet;
    public GameObject ScopeBullet;
    public GameObject ShotBullet;
    public GameObject PulseBullet;
    public GameObject ShotBoom;
    public GameObject Tank;
    public GameObject steel;
    public GameObject grass;

    /// <summary>
    /// Header only groups the fields below in the inspector and has no effect at runtime.
    /// </summary>
    [Header("Sounds")]
    public AudioMixer musicEffectsMixer;
    public AudioClip mainThemeIntroSound;
    public AudioClip mainThemeLoopSound;
    public AudioClip mainGamePlayLoopSound;
    public AudioClip bossComeSound;
    public AudioClip bossGoSound;
    public AudioClip TankChange;
    public AudioClip OpenBox;
    public AudioClip expendCoinSound;
    public AudioClip getCoinSound;
    public AudioClip LoadingAmmunitionSound;
    public AudioClip GameOverSound;
    public AudioClip GamePassSound;
    public AudioClip SurpriseSound;
    public AudioClip LotterySound;
    public AudioClip clickSound;
    public AudioClip boomSound;
    public AudioClip fireSound;
    public AudioClip ArmourBulletSound;
    public AudioClip FireBulletSound;
    public AudioClip LaserSound;
    public AudioClip PulseBulletSound;
    public AudioClip ShotBulletSound;
    public AudioClip ScopeBulletSound;
    public AudioClip EnmyDie;

    [Header("Effect")]
    public GameObject TankBoom;

    //从Resources中加载资源容器
    public static ManagerVar GetManagerVar()
    {
        // Loads from a Resources folder on every call, so the asset must sit at this exact path.
        // If it is missing, the result is null and a caller that reads a field, such as
        // LotterySound, throws.
        return Resources.Load<ManagerVar>("ManagerVar/ManagerVarsContainer");
    }
}
