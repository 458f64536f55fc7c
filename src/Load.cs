/*
 * Handles the level-start transition. One method hides the armature, tweens the tank from where
 * GameUIHandle.PlayLoading parked it up to local y 0 over 0.3 s, and shows its gun line when the
 * tween completes. Another plays the boss sound, and the last hides this object and calls PlayTwo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Load : MonoBehaviour {
    void PlayDragonBonesOver()
    {
        transform.Find("坦克").gameObject.SetActive(false);
        GameObject Tank = ObjectManagerScript.Instance.GetTank();
        Tank.transform.DOLocalMoveY(0, 0.3f).OnComplete(() =>
        {
            Tank.transform.Find("Gun/Line").gameObject.SetActive(true);
        });
    }
    void PlaySoundBoss()
    {
        AudioController.PlaySound(ManagerVar.GetManagerVar().bossGoSound, AudioController.AudioType.upSound);
    }
    void PlayLoadOver()
    {
        gameObject.SetActive(false);
        GameManage.Instance.PlayTwo();
    }
}
