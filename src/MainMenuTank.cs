/*
 * On enable, sets the object to 30 degrees and loops a linear 2.4-second yoyo rotation to -30 and
 * back; disabling kills the tween.
 */
using DG.Tweening;
using UnityEngine;
public class MainMenuTank : MonoBehaviour
{
    DG.Tweening.Tweener tween;
    void OnEnable()
    {
        transform.localRotation = Quaternion.Euler(0, 0, 30);
        tween = transform.DORotate(new Vector3(0, 0, -30), 2.4f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
    void OnDisable()
    {
        if (tween != null)
        {
            tween.Kill();
        }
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
