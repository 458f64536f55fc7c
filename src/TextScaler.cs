/*
 * Replays the attached Animation whenever the Text's string changes. A CoinShort event also tints
 * the text red for 0.25 s and then restores the original color.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextScaler : MonoBehaviour
{
    private Text text;
    private string oldText;
    private Animation anim;
    private Color oldcolor;
    private Color newcolor;

    void Awake()
    {
        text = GetComponent<Text>();
        anim = GetComponent<Animation>();
        oldcolor = text.color;
        newcolor = Color.red;
    }

    private void OnEnable()
    {
        EventCenter.AddListener(EventDefine.CoinShort,coinShort);
    }

    private void OnDisable()
    {
        EventCenter.RemoveListener(EventDefine.CoinShort, coinShort);
    }

    // Update is called once per frame
    void Update()
    {
        if (text.text != oldText)
        {
            if (anim.isPlaying)
            {
                anim.Stop();
            }

            anim.Play();
        }
        // oldText starts null, so the first Update always plays the animation once.
        oldText = text.text;
    }

    public void coinShort()
    {
        text.color = newcolor;
        if (anim.isPlaying)
        {
            anim.Stop();
        }
        anim.Play();
        Invoke("animOver", 0.25f);
    }

    void animOver()
    {
        text.color = oldcolor;
    }
}
