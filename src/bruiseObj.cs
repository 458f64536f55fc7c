using UnityEngine;
public class BruiseObj
{
    /// <summary>
    /// 减少的血量
    /// </summary>
    public float reduceblood;

    /// <summary>
    /// 是否播放受击特效
    /// </summary>
    public bool isEffect;

    /// <summary>
    /// 碰撞对象
    /// </summary>
    public GameObject collision;
}
