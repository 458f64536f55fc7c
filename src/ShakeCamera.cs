/*
 * Sits disabled on the main camera. Each time it is enabled it shakes the camera around its place
 * for shakeTime seconds, puts it back and disables itself.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    public float shakeTime = 0.2f;
    public float shakeAmount = 0.1f;
    private Vector3 originPos;
    private float timer;

    void OnEnable()
    {
        originPos = transform.localPosition;
        timer = shakeTime;
    }

    void Update()
    {
        if (timer > 0)
        {
            transform.localPosition = originPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeAmount;
            timer -= Time.deltaTime;
        }
        else
        {
            transform.localPosition = originPos;
            enabled = false;
        }
    }
}
