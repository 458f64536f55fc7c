/*
 * Receives a menu panel's animation events. On opening it notifies MainMenuHandle and then the
 * panel itself. On closing it deactivates this object before notifying MainMenuHandle.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))]
public class CloseEventHandler : MonoBehaviour {
    [SerializeField] private Panel page;
    public void OnOpened()
    {
        //通知菜单管理器
        MainMenuHandle.OnPageOpened(page.PanelType);
        //转交给具体事件处理类
        page.OnOpened();
    }
    public void OnClosed()
    {
        gameObject.SetActive(false);
        //通知菜单管理器
        MainMenuHandle.OnMainPageClosedEvent(page.PanelType);
    }
}
