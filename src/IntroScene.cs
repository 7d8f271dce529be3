/*
 * Plays the opening cutscene as a timed chain, then hands off to the level menu. Start runs Seq1,
 * which fades the overlay out. iTween's oncomplete messages then name each next step: Seq1b, Seq2
 * and Seq3 each zoom one image back to normal scale while a text panel fades in and types out its
 * text. Seq4 waits eight seconds before GoToLevels stores the target scene as a parameter and
 * opens the Loading scene, which reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class IntroScene : MonoBehaviour {
  [SerializeField] private GameObject fadeBackground;
  [SerializeField] private GameObject seq1Image;
  [SerializeField] private GameObject seq2Image;
  [SerializeField] private GameObject seq3Image;
  [SerializeField] private GameObject panelText1;
  [SerializeField] private GameObject panelText2;
  [SerializeField] private GameObject panelText3;

  private void Start() {
    Seq1();
  }

  public delegate void Callback();
  /// <summary>
  /// iTween gets the callback only as a method name, which it sends as a message to this GameObject
  /// when the fade ends. afterDo must therefore be a method of a component on this GameObject, not
  /// a lambda. Over one second the overlay's alpha goes from 1 to 0 through DoFade.
  /// </summary>
  public void FadeIn(Callback afterDo) {
    iTween.ValueTo(gameObject,
      iTween.Hash(
        "from", 1.0f,
        "to", 0.0f,
        "time", 1.0f,
        "easetype", iTween.EaseType.easeInExpo,
        "onupdate", "DoFade",
        "oncomplete", afterDo.Method.Name
      )
    );
  }

  public void DoFade(float a) {
    Color actual = fadeBackground.GetComponent<Image>().color;
    fadeBackground.GetComponent<Image>().color = new Color(actual.r, actual.g, actual.b, a);
  }

  /// <summary>
  /// Waits the delay, then saves and clears the panel's text so Write can reveal it after the fade.
  /// </summary>
  IEnumerator TextPanel(GameObject ob, float delay) {
    yield return new WaitForSeconds(delay);
    ob.SetActive(true);
    Text boxCurrentText = ob.transform.Find("Text").GetComponent<Text>();
    string txtcomplete = boxCurrentText.text;
    boxCurrentText.text = "";
    Color oc = ob.GetComponent<Image>().color;
    ob.GetComponent<Image>().color = new Color(oc.r, oc.g, oc.b, 0);
    // Raises the alpha by 0.01 per frame up to the panel's alpha from the editor, so a panel set
    // to 0.8 takes about 80 frames before typing starts.
    for (float a = 0; a < oc.a; a += 0.01f) {
      ob.GetComponent<Image>().color = new Color(oc.r, oc.g, oc.b, a);
      yield return null;
    }
    StartCoroutine(Write(boxCurrentText, txtcomplete));
  }

  IEnumerator Write(Text boxCurrentText, string txtcomplete) {
    yield return new WaitForSeconds(0.6f);
    string txt = "";
    // After a 0.6 s pause one character appears every 0.05 s, so a 40-character text takes 2.6 s
    // in all.
    foreach (char c in txtcomplete) {
      txt += c;
      boxCurrentText.text = txt;
      yield return new WaitForSeconds(0.05f);
    }
  }

  public void Seq1() {
    seq1Image.transform.localScale = new Vector3(1.6f, 1.6f, 1.0f);
    FadeIn(Seq1b);
  }

  public void Seq1b() {
    iTween.ScaleTo(seq1Image,
      iTween.Hash(
        "scale", new Vector3(1.0f, 1.0f, 1.0f),
        "time", 8.0f,
        "delay", 0.4f,
        "easetype", iTween.EaseType.easeOutSine,
        "oncomplete", "Seq2",
        "oncompletetarget", gameObject
      )
    );
    StartCoroutine(TextPanel(panelText1, 1.0f));
  }

  public void Seq2() {
    seq1Image.SetActive(false);
    panelText1.SetActive(false);
    seq2Image.SetActive(true);
    seq2Image.transform.localScale = new Vector3(1.6f, 1.6f, 1.0f);
    iTween.ScaleTo(seq2Image,
      iTween.Hash(
        "scale", new Vector3(1.0f, 1.0f, 1.0f),
        "time", 10.0f,
        "delay", 0.4f,
        "easetype", iTween.EaseType.easeOutSine,
        "oncomplete", "Seq3",
        "oncompletetarget", gameObject
      )
    );
    StartCoroutine(TextPanel(panelText2, 1.0f));
  }

  public void Seq3() {
    seq2Image.SetActive(false);
    panelText2.SetActive(false);
    seq3Image.SetActive(true);
    seq3Image.transform.localScale = new Vector3(2.8f, 2.8f, 1.0f);
    iTween.ScaleTo(seq3Image,
      iTween.Hash(
        "scale", new Vector3(1.0f, 1.0f, 1.0f),
        "time", 2.0f,
        "delay", 0.4f,
        "easetype", iTween.EaseType.easeInCirc,
        "oncomplete", "Seq4",
        "oncompletetarget", gameObject
      )
    );
    StartCoroutine(TextPanel(panelText3, 1.0f));
  }

  public void Seq4() {
    Invoke("GoToLevels", 8);
  }

  public void GoToLevels() {
    Scenes.setParam("load-scene", "Levels");
    SceneManager.LoadScene("Loading");
  }
}
