using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class TankUI : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public int TankID;
    public SkinData SkinD;
    public TankSkinType SkinType;
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("UP");

        EventCenter.Broadcast(EventDefine.SelectSkin,TankID,this.gameObject,SkinD,SkinType,true);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
