/*
 * On each enable, fades the attached Image to alpha 60/255 over 0.25 seconds, then kills that
 * tween and deactivates itself.
 */
using UnityEngine;
using DG.Tweening;

public class Danger : MonoBehaviour
{
    //动画
    Tweener itween;
	void OnEnable ()
    {
        
        itween=GetComponent<UnityEngine.UI.Image>().DOFade(60f / 255f, 0.25f).OnComplete(Close);
    }
    void Close()
    {
        itween.Kill();
        gameObject.SetActive(false);
    }
    void Start ()
    {
		
	}
	
	void Update ()
    {
	
	}
}
