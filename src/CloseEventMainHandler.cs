/*
 * Sets the main menu canvas scaling once at Start, picking width or height matching by comparing
 * the screen's aspect ratio with 1080x1920. Its public methods forward page open and close events
 * to MainMenuHandle and turn skin-update calls into EventCenter broadcasts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class CloseEventMainHandler : MonoBehaviour {
    private void Start()
    {
        //>2-D游戏适应
        float designWidth = 1080f;
        float designHeight = 1920f;
        float curWidth = 0f;
        float curHeight = 0f;
        float bigRate = 0f;

        curWidth = Screen.width;
        curHeight = Screen.height;

        float designRate = designWidth/designHeight;
        float curRate = curWidth / curHeight;
        // Screens narrower than 9:16 get a bigRate above 0 and match by height. For example,
        // 1080x2340 gives 0.46, which is below 0.5625. Screens of equal or wider ratio keep 0 and
        // match by width.
        if (curRate < designRate)
        {
            bigRate = designRate / curRate;
        }

        // A CanvasScaler must be on this same object, or the assignment below throws.
        CanvasScaler scaler = transform.GetComponent<CanvasScaler>();
        if (bigRate == 0)
        {
            scaler.matchWidthOrHeight = 0;//设置为以宽自适应
        }
        else
        {
            scaler.matchWidthOrHeight = 1;
        }
        //<2-D游戏适应
    }
    public void OnOpened(PanelType pageType) {
        //通知菜单管理器
        MainMenuHandle.OnMainPageOpenedEvent(pageType);
    }
    public void OnClosed(PanelType pageType)
    {
        //通知菜单管理器
        MainMenuHandle.OnMainPageClosedEvent(pageType);
    }
    public void UpdateSkin()
    {
        EventCenter.Broadcast(EventDefine.UpdateSkin);
    }
    public void UpdateSkinTank()
    {
        EventCenter.Broadcast(EventDefine.UpdateSkinTank);
    }
}
