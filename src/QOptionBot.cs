/*
 * Sets the color of the child named Text: OverText makes it dark blue and OutText makes it cyan,
 * looking the child up on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class QOptionBot : MonoBehaviour
{
    public void OverText()
    {
        GameObject textObject = transform.Find("Text").gameObject;
        Text text = textObject.GetComponent<Text>();
        text.color = new Color(0.0f, 0.22f, 0.38f, 1.0f);
    }

    public void OutText()
    {
        GameObject textObject = transform.Find("Text").gameObject;
        Text text = textObject.GetComponent<Text>();
        text.color = new Color(0.0f, 1.0f, 1.0f, 1.0f);
    }
}
