/*
 * Tells the current tank its laser has finished by calling LaserOver on its Tank component.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
    void OnAnimalOver()
    {
        ObjectManagerScript.Instance.GetTank().GetComponent<Tank>().LaserOver();
    }
}
