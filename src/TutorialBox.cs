/*
 * Shows a tutorial bubble with text and an arrow; tapping it hides the bubble, shows a small
 * recover button that reopens it, and fires OnTap.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBox : MonoBehaviour
{
    public Text theText;
    public GameObject arrowObject;
    public Sprite[] arrowDirections;
    public Boton tutorialBot;
    public CustomEvent OnTap;

    private int nextDirection;

    public delegate void CustomEvent();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPressed()
    {
        Hide();
        if (OnTap != null)
        {
            OnTap();
        }
    }
    public void SetText(string txt)
    {

        theText.text = txt;
    }

    /// <summary>
    /// Only stored here; Show applies it as an index into arrowDirections.
    /// </summary>
    public void SetArrowDirection(int dir)
    {
        nextDirection = dir;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        arrowObject.GetComponent<SpriteRenderer>().sprite = arrowDirections[nextDirection];

        tutorialBot.gameObject.SetActive(false);

        // Starts at a tenth of full size and grows to full size over 0.8 seconds.
        this.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.8f, "scale", new Vector3(1f, 1f, 1f)));
    }
    public void Hide(bool showRecover = true)
    {
        // Hiding an inactive box does nothing, so the recover button is not shown again.
        if(!this.gameObject.activeInHierarchy){ return; }

        this.gameObject.SetActive(false);

        if (showRecover)
        {
            tutorialBot.gameObject.SetActive(true);
            tutorialBot.gameObject.transform.localScale = new Vector3(2f, 2f, 1f);
            iTween.ScaleFrom(tutorialBot.gameObject, new Vector3(.1f, .1f, 1), .6f);
            // Show is attached only when no handler exists yet, so repeated hides do not stack
            // calls.
            if (tutorialBot.OnPressedCustom == null)
            {
                tutorialBot.OnPressedCustom += Show;
            }
        }
    }

    public void Place(Vector2 spot)
    {
        transform.localPosition = spot;
    }

    public void DirectArrow()
    {

    }
}
