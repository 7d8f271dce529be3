/*
 * Selectable UI entry that toggles between an idle look (black background, white name) and a
 * chosen look with the colours swapped. Click flips the Chosen property, and its setter applies
 * the matching colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class Candidate : MonoBehaviour
{

    bool chosen;
    Image bgImage;
    public Image agentImage;
    public Text nameText;
    Color idleColor;
    Color chosenColor;
    Color textIdleColor;
    Color textChosenColor;
    public int personIndex;

    // Use this for initialization
    void Start()
    {
        bgImage = GetComponent<Image>();
        idleColor = new Color(0f, 0f, 0f);
        chosenColor = new Color(1f, 1f, 1f);
        textIdleColor = new Color(1f, 1f, 1f);
        textChosenColor = new Color(0f, 0f, 0f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool Chosen
    {
        get { return chosen; }
        // bgImage and the colours are assigned in Start, so setting Chosen before Start runs
        // throws on the null image.
        set
        {
            chosen = value;

            if (value)
            {
                bgImage.color = chosenColor;
                nameText.color = textChosenColor;
            }else{
                bgImage.color = idleColor;
                nameText.color = textIdleColor;
            }
        }
    }

    public void Click(){

        if(Chosen){
            Chosen = false;
        }else{
			Chosen = true;
        }
    }
}
