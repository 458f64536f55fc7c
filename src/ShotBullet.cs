/*
 * Damage-carrying pellet of a shot bullet; DealyHide swaps it for an explosion object placed at
 * its position.
 */
using UnityEngine;
/// <summary>
/// 子弹类
/// </summary>
public class ShotBullet : MonoBehaviour 
{
    /// <summary>
    /// 子弹伤害值
    /// </summary>
    public float harm = 1;
    private void DealyHide()
    {
        GameObject go = ObjectManagerScript.Instance.GetShotBulletBoom();
        go.transform.position = this.transform.position;
        go.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
