/*
 * Plays the shared click sound, as the UI audio type, when a pointer is released on this object;
 * pressing does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 按钮点击音效
/// </summary>
public class CommonButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{

    void Awake()
    {
        var = ManagerVar.GetManagerVar();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        //播放声音
        AudioController.PlaySound(var.clickSound, AudioController.AudioType.UI);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    #region 变量
    ManagerVar var;
    #endregion
}
