/*
 * Runs the prize-wheel spin once an animation has ended. InEnd starts a coroutine that slides the
 * Gifts row left at a speed that decays each step. Whenever the second item passes the first
 * item's starting x, the leading item moves to the end, so the row loops. When the speed reaches
 * zero, the row snaps to a slot and GiveGift hands out the prize through ShopPanel and restores
 * the music effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;


public class GiftAnimatorEnd : MonoBehaviour {

    GameObject Content;//子gift
    GameObject GiftRay;//中奖

    void Awake()
    {
        //获取相对应的子物体
        Content = transform.Find("GetGift/Gifts").gameObject;
        GiftRay = transform.Find("GetGift/Image/Ray").gameObject;
    }
    //动画结束的运动
    public void InEnd()
    {
        StartCoroutine(RandomGift());
    }

    IEnumerator RandomGift()
    {
        // The starting speed is 3.37 plus 0 to 5 hundredths, so 3.37 to 3.42. The small random
        // offset changes where the row stops.
        float MoveSpeed = 3.37f + UnityEngine.Random.Range(0, 6) * 0.01f;
        Transform Cont = Content.transform;
        // This gap is added to the last item's x when the leading item is moved behind it.
        float spike_x =  Mathf.Abs(Cont.GetChild(0).position.x) - Mathf.Abs(Cont.GetChild(1).position.x);
        Vector3 sPos = Cont.GetChild(0).position;
        int count;

        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            if (MoveSpeed <= 0)
            {
                break;
            }
            // Each 0.02-second step subtracts fixedDeltaTime from the speed. With a fixedDeltaTime
            // of 0.02, a start of 3.37 takes about 169 steps, roughly 3.4 seconds, before the loop
            // breaks.
            MoveSpeed -= Time.fixedDeltaTime;
            Cont.Translate(Vector3.left * MoveSpeed * Time.fixedDeltaTime * 10);
            count = Cont.childCount;

            // Each recycle plays the lottery tick. It then moves child 0 one gap past the last
            // child and makes it the last sibling, so child 1 becomes the new leader.
            if (Cont.GetChild(1).position.x < sPos.x)
            {
                Debug.Log("aaa");
                AudioController.PlaySound(ManagerVar.GetManagerVar().LotterySound, AudioController.AudioType.Sound);

                Cont.GetChild(0).position = new Vector3(Cont.GetChild(count - 1).position.x + spike_x, Cont.GetChild(0).position.y, Cont.GetChild(0).position.z);
                Cont.GetChild(0).SetSiblingIndex(count - 1);
            }

        }

        //获取在最终点最接近的Gift进行转化

        int near = Mathf.RoundToInt(Content.transform.localPosition.x / 440f);
        Debug.Log(Content.GetComponent<RectTransform>().localPosition.x);
       Debug.Log(near + ">>>>>>>>>>>>>>>>" + near * 440f);
        // Snaps the row to near * 441 over 0.3 seconds and then calls GiveGift. For example, x =
        // -1330 gives -1330 / 440 ≈ -3.02, which rounds to -3 and moves the row to -1323.
        Content.transform.DOLocalMoveX(near * 441f, 0.3f).OnComplete(GiveGift);

    }
    void GiveGift()
    {
        Debug.Log("abc");
        ShopPanel.Instance.GiveGift();
        MainMenuHandle.Instance.DisableLowpassMusicEffect();
    }
    void PlaySound()
    {
        AudioController.PlaySound(ManagerVar.GetManagerVar().OpenBox, AudioController.AudioType.Sound);
    }
}
