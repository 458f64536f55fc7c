/*
 * Deactivates its GameObject closetime seconds (0.6 by default) after each enable.
 */
using UnityEngine;

public class BruiseJS : MonoBehaviour
{
    public float closetime = 0.6f;
    void OnEnable ()
    {
        Invoke("CloseThis", closetime);
	}
    void CloseThis()
    {
        this.gameObject.SetActive(false);
    }
}
