/********************************
* StoryScene.cs
*
* Animations and other scripting for the StoryScene. Most scripting is used to show images in
* the screen and display the different paragraph animations.
*/
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays one of five timed story sequences chosen by the story_sequence parameter. Each sequence is
/// a chain of fade, zoom and typed-text steps, where each step starts the next from a completion
/// callback, until a scene load or the credits button.
/// </summary>
public class StoryScene : MonoBehaviour
{
    [SerializeField] private GameObject fadeBackground;

    [SerializeField] private GameObject seq1Imagea;
    [SerializeField] private GameObject seq1Imageb;
    [SerializeField] private GameObject seqTopPanel;

    [SerializeField] private GameObject seq2Imagea;
    [SerializeField] private GameObject seq2Imageb;
    [SerializeField] private GameObject seqMiddlePanel;

    [SerializeField] private GameObject seq3Imagea;
    [SerializeField] private GameObject seq3Imageb;

    [SerializeField] private GameObject seq4Image;
    [SerializeField] private GameObject seqBottomPanel;

    [SerializeField] private GameObject goodEnd1;
    [SerializeField] private GameObject goodEnd2;
    [SerializeField] private GameObject badEnd1;

    [SerializeField] private Button skipButton;
    [SerializeField] private Button creditsButton;
    [SerializeField] private AudioClip bgMusic;
    /// <summary>
    /// Chooses what Start plays: 1 to 4 are story chapters and 5 is the ending; any other value
    /// plays only the music.
    /// </summary>
    private int sequence;

    private void Awake()
    {
        var rawNumber = Scenes.getParam("story_sequence");

        int parseResult = 0;
        int.TryParse(rawNumber, out parseResult);
        // A missing or non-numeric parameter leaves parseResult at 0, and zero or negative values
        // also fall back to 1, so "abc" and "-2" both play sequence 1; values above 5 are kept as
        // they are.
        sequence = (parseResult > 0) ? parseResult : 1; // Default = 1;
    }

    private void Start()
    {
        if (sequence == 1) {
            // Scene 01
            Color co = fadeBackground.GetComponent<Image>().color;
			// Only sequence 1 forces the overlay fully opaque before fading in; the other
			// sequences start from whatever alpha the overlay already has.
			fadeBackground.GetComponent<Image>().color = new Color(co.r, co.g, co.b, 1);

            Seq1();
		}
        else if (sequence == 2) {
			// Scene 02
			Seq2();
        }
        else if (sequence == 3) {
			// Scene 03
			Seq3();
        }
        else if (sequence == 4) {
			// Scene 04
			Seq4();
        }
        else if (sequence == 5) {
			// The ending has no skip button.
			skipButton.gameObject.SetActive(false);
			// Scene Bad 01 / Good 01
			if (Save.GetInt(Save.Int.agents_lost, 0) > 1) {
				// Two or more lost agents select the bad ending; 0 or 1 selects the good one.
				SeqBad1();
			}
			else {
				SeqGood1();
			}
        }
		// Music starts for every sequence value, including values that match no branch, because
		// the sequence methods only start tweens or coroutines and return at once.
		AudioHandler.instance.PlayMusic(bgMusic, 1f);
    }

    // Delegate for callback within animation.
    public delegate void Callback();

    /// <summary>
    /// Fades the overlay from opaque to clear over 1.5 s after a 0.5 s delay, then calls afterDo.
    /// iTween calls oncomplete by method name on this GameObject, so afterDo must be a named method
    /// of a component on it, not a lambda.
    /// </summary>
    public void FadeIn(Callback afterDo)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1.5f, "delay", 0.5f, "easetype", iTween.EaseType.easeInExpo, "onupdate", "DoFade", "oncomplete", afterDo.Method.Name));
    }

    /// <summary>
    /// The onupdate target for both fades: p becomes the overlay alpha, and the overlay's color is
    /// kept.
    /// </summary>
    public void DoFade(float p)
    {
        Color co = fadeBackground.GetComponent<Image>().color;
		fadeBackground.GetComponent<Image>().color = new Color(co.r, co.g, co.b, p);
    }

    public void FadeOut(Callback afterDo)
    {
        // Reads fadeOutTime when called, so the fade to opaque takes 2.5 s after a 0.1 s delay
        // unless Seq4d has changed it first.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", fadeOutTime, "delay", 0.1f, "easetype", iTween.EaseType.easeInExpo, "onupdate", "DoFade", "oncomplete", afterDo.Method.Name));
    }

    // write text in text box
    float writingSpeed = 0.05f; // seconds
    float fadeOutTime = 2.5f; // seconds
    /// <summary>
    /// Shows a panel after delay seconds, fades its Image up to the alpha it had on entry, then
    /// types texts into its child named Text. The panel must have that child with a Text component.
    /// </summary>
    private IEnumerator TextPanel(GameObject ob, float delay, string[] texts, Callback callback = null)
    {
        yield return new WaitForSeconds(delay);
        ob.SetActive(true);

        Text boxCurrentText = ob.transform.Find("Text").GetComponent<Text>();
        boxCurrentText.text = "";

        Color oc = ob.GetComponent<Image>().color;
        ob.GetComponent<Image>().color = new Color(oc.r, oc.g, oc.b, 0);

        // Raises alpha by 0.01 per frame and stops just below the starting alpha, so an alpha of
        // 0.8 takes about 80 frames. A panel that starts at alpha 0 stays invisible.
        for (float f = 0; f < oc.a; f += 0.01f)
        {
            ob.GetComponent<Image>().color = new Color(oc.r, oc.g, oc.b, f);
            yield return null;
        }

        // Write runs as its own coroutine, so TextPanel ends here and the callback comes from
        // Write.
        StartCoroutine(Write(boxCurrentText, texts, callback));
    }

    /// <summary>
    /// Waits 0.6 s, then types each string one character per writingSpeed, clearing the previous
    /// string before the next one starts.
    /// </summary>
    private IEnumerator Write(Text boxCurrentText, string[] texts, Callback callback = null)
	{
        yield return new WaitForSeconds(0.6f);

		foreach (string textcomplete in texts) {
            boxCurrentText.text = "";
            string txt = "";
			foreach (char t in textcomplete) {
				txt += t.ToString ();
				boxCurrentText.text = txt;
				yield return new WaitForSeconds (writingSpeed);
			}

			// The hold time grows with length: a 40-character string takes 2 s to type and is then
			// held 0.8 s.
			var delay = (textcomplete.Length * 0.02f);

			yield return new WaitForSeconds(delay);
        }

		// Callback (optionally)
		if (callback != null) {
			// Called directly rather than by name, so any Callback works here, and null ends the
			// chain.
			callback();
		}
	}

    /**** Sequence 1 ****/
    public void Seq1()
    {
        // Scale is set before activation so the first visible frame is already zoomed in; Seq1b
        // then eases it to 1 over 8 s.
        seq1Imagea.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        seq1Imagea.SetActive(true); // Open image

        FadeIn(Seq1b);
    }
    public void Seq1b()
    {
        seq1Imagea.SetActive(true); // Makes sure its active
        iTween.ScaleTo(seq1Imagea, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 8f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "A place defined by the great rocks that surround this city, ",
                                         "this is where the Freedom Agents will begin their mission to set Orwellia’s citizens free." };
        // Seq1c runs only after both strings have been typed and held.
        StartCoroutine(TextPanel(seqBottomPanel, 1f, sqPanelText, Seq1c));
    }
    public void Seq1c()
    {
        // Change image to imageb
        seq1Imagea.SetActive(false);
        // The second image replays the same 1.6-to-1 zoom, and the bottom panel is reused;
        // TextPanel clears its old text.
        seq1Imageb.SetActive(true);
        seq1Imageb.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        iTween.ScaleTo(seq1Imageb, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 8f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "Your mission: set free citizens of the different areas of this city:", "Rockwell, Rockburg, Rockstadt, Rockholm, Rockfort." };
        StartCoroutine(TextPanel(seqBottomPanel, 1f, sqPanelText, Seq1d));
    }

    private void Seq1d()
    {
        // This is the last step of chapter 1: once the overlay is opaque, ToRescue loads the next
        // scene.
        FadeOut(ToRescue);
    }

    /**** Sequence 2 ****/
    public void Seq2()
    {
        seq2Imagea.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        seq2Imagea.SetActive(true); // Open image

        FadeIn(Seq2b);
    }
    public void Seq2b()
    {
        seq2Imagea.SetActive(true); // Makes sure its active
        iTween.ScaleTo(seq2Imagea, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 8f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "The Freedom Agents have freed citizens in Rock City, and now they are going north. ",
                                         "There, they will find a less friendly climate and greater challenges." };
        // Chapter 2 puts both captions on the top panel.
        StartCoroutine(TextPanel(seqTopPanel, 1f, sqPanelText, Seq2c));
    }
    public void Seq2c()
    {
        // Change image to imageb
        seq2Imagea.SetActive(false);
        seq2Imageb.SetActive(true);
        seq2Imageb.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        iTween.ScaleTo(seq2Imageb, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 8f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "You must release the citizens of Icebay, Icedorf, Icepeak, Iceburg and Icebrough, to move on." };
        StartCoroutine(TextPanel(seqTopPanel, 1f, sqPanelText, Seq2d));
    }

    private void Seq2d()
    {
        // Same end step as chapter 1.
        FadeOut(ToRescue);
    }

    /**** Sequence 3 ****/
    public void Seq3()
    {
        seq3Imagea.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        seq3Imagea.SetActive(true); // Open image

        FadeIn(Seq3b);
    }
    public void Seq3b()
    {
        seq3Imagea.SetActive(true); // Makes sure its active
        iTween.ScaleTo(seq3Imagea, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 8f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "The Freedom Agents have triumphed once again,  ", "but the leader of Orwellia has set more obstacles to prevent people from being freed." };
        StartCoroutine(TextPanel(seqBottomPanel, 1f, sqPanelText, Seq3c));
    }
    public void Seq3c()
    {
        // Change image to imageb
        seq3Imagea.SetActive(false);
        seq3Imageb.SetActive(true);
        seq3Imageb.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        iTween.ScaleTo(seq3Imageb, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 8f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "Now is the time to free those citzens from Forestwood, Forestdorf, Forestyork, Foreststadt and Forestland." };
        // The bottom panel is hidden because the second caption moves to the middle panel.
        seqBottomPanel.SetActive(false);
        StartCoroutine(TextPanel(seqMiddlePanel, 1f, sqPanelText, Seq3d));
    }

    private void Seq3d()
    {
        FadeOut(ToRescue);
    }

    /**** Sequence 4 ****/
    public void Seq4()
    {
        // Chapter 4 has a single image, which starts at 1.9 zoom and eases to 1 over 10 s after
        // 0.9 s.
        seq4Image.transform.localScale = new Vector3(1.9f, 1.9f, 1f); // Set zoom state
        seq4Image.SetActive(true); // Open image

        FadeIn(Seq4b);
    }
    public void Seq4b()
    {
        iTween.ScaleTo(seq4Image, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 10f, "delay", 0.9f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "Final Round! To complete their mission the Freedom Agents must release: ", "Freecity, Freebay, Freehill and City of Freedom" };
        StartCoroutine(TextPanel(seqTopPanel, 1f, sqPanelText, Seq4c));
    }

    private void Seq4c()
    {
        // Invoke finds Seq4d by name and adds a 1.2 s pause after the last caption before the fade
        // out.
        Invoke("Seq4d", 1.2f);
    }

    private void Seq4d()
    {
        // This is set before FadeOut because FadeOut reads it at call time; later fades in this
        // scene instance also take 4 s.
        fadeOutTime = 4f;
        FadeOut(ToRescue);
    }

    /**** Sequence Bad end 1 ****/
    private void SeqBad1()
    {
        badEnd1.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        badEnd1.SetActive(true); // Open image

        var sqPanelText = new string[] { "Today Orwellia has lost the last ray of hope. " };
        // Unlike the other sequences, the first caption is typed before FadeIn runs, and the fade
        // starts only after that caption finishes.
        StartCoroutine(TextPanel(seqMiddlePanel, 1f, sqPanelText, SeqBad1b));
    }
    private void SeqBad1b()
    {
        FadeIn(SeqBad1c);
    }
    private void SeqBad1c()
    {
        // The middle panel is hidden once the image is revealed; the remaining captions go on the
        // bottom panel.
        seqMiddlePanel.SetActive(false);
        iTween.ScaleTo(badEnd1, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 14f, "delay", 1f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "The Freedom Agents have fallen and the inhabitants of Orwellia have lost their freedoms again.", "Play again and attempt to keep the largest number of freed citizens as possible... ", "...all the way until the end to unlock the happy ending of this game. " };
		StartCoroutine(TextPanel(seqBottomPanel, 1f, sqPanelText, SeqBad1d));
    }

	private void SeqBad1d()
	{
		// The bad ending chain ends by showing the credits button.
		creditsButton.gameObject.SetActive(true);
	}

    /**** Sequence Good end 1 ****/
    private void SeqGood1()
    {
        goodEnd1.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        goodEnd1.SetActive(true); // Open image

        // The good ending fades in first and only then starts its captions.
        FadeIn(SeqGood2);
    }

    private void SeqGood2()
    {
        iTween.ScaleTo(goodEnd1, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 14f, "delay", 1f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "The Freedom Agents have completed their mission and returned freedoms to the citizens of Orwellia.", "The freed citizens exerted their freedoms and faced together the tyrant governing Orwellia.", "The tyrant had no other choice but to flee." };
		StartCoroutine(TextPanel(seqBottomPanel, 1f, sqPanelText, SeqGood3));
    }

    private void SeqGood3()
    {
        seqBottomPanel.SetActive(false);
		// Both the bottom panel and the first image are turned off before the second image appears
		// at 1.6 zoom.
		goodEnd1.SetActive(false);
        goodEnd2.transform.localScale = new Vector3(1.6f, 1.6f, 1f); // Set zoom state
        goodEnd2.SetActive(true); // Open image
        iTween.ScaleTo(goodEnd2, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 14f, "delay", 1f, "easetype", iTween.EaseType.easeOutSine));

        var sqPanelText = new string[] { "The happy and free citizens renamed the land as Freeland.", "From now on, these citizens can exert their human rights without fear and without oppression.", "However, there are still many people living under the oppression of a dictator in the world. ", "You as a Freedom Agent must continue the mission of returning freedom to those who live without it." };
        StartCoroutine(TextPanel(seqTopPanel, 1f, sqPanelText, SeqGood4));
    }

    private void SeqGood4()
    {
        // Fades the top panel out over 4 s through ITAlphaTop; the credits button appears at once,
        // not after the fade.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 4f, "onupdate", "ITAlphaTop"));
		creditsButton.gameObject.SetActive(true);
    }

    public void ITAlphaTop(float p)
    {
        // Sets fixed colors, a black panel and white text, both at alpha p, replacing the panel's
        // previous colors; only the first Text found is changed.
        seqTopPanel.GetComponent<Image>().color = new Color(0, 0, 0, p);
		seqTopPanel.GetComponentInChildren<Text>().color = new Color(1, 1, 1, p);
    }

    public void ToLevels()
    {
        // Loads Levels directly, without going through the Loading scene.
        SceneManager.LoadScene("Levels");
    }

    public void ToRescue()
    {
        // The parameter is written before the load is requested.
        Scenes.setParam("load-scene", "Rescue");
        SceneManager.LoadScene("Loading");
    }

	public void ToCredits()
    {
        Scenes.setParam("load-scene", "Home");
		// Sends the player Home with the show-credits flag set to "1".
		Scenes.setParam("show-credits", "1");
		SceneManager.LoadScene("Loading");
    }
}
