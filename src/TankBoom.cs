/*
 * Destroys its own game object one second after each enable, so every instance lives about one
 * second.
 */
using DG.Tweening;
using UnityEngine;

public class TankBoom : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("destroy", 1f);
    }
    void destroy()
    {
        Destroy(gameObject);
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
