using UnityEngine;

public class shotBoom : MonoBehaviour
{
    public void ComplateAnimal()
    {
        this.gameObject.SetActive(false);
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
