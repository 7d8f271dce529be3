/*
 * Lets a level-map button open the prepare menu for its level. A click calls Select, which passes
 * num to the scene's LevelsScene.RescuePrepare, while Hover and Out grow and reset the button's
 * scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
  public int num;
  public int artSet = 1;

  private bool disabled = false;
  public bool Disabled {
    get {
      return disabled;
    }
    // Only sets the Button's interactable flag; LevelsScene sets this to true for buttons whose
    // num is past the next playable level.
    set {
      if (value) {
        GetComponent<Button>().interactable = false;
      } else {
        GetComponent<Button>().interactable = true;
      }
    }
  }

  Button thisButton;

  void Start() {
    thisButton = GetComponent<Button>();

    thisButton.onClick.AddListener (() =>
    {
      Select ();
    });
  }

  void Update() {
  }

  public void Hover() {
    StartCoroutine(DoHover());
  }

  /// <summary>
  /// Grows from 1.0 to 1.1 in 0.005 steps, about 20 frames; Out stops it and resets the scale.
  /// </summary>
  private IEnumerator DoHover() {
    for (float i = 1f; i <= 1.1f; i += 0.005f) {
      transform.localScale = new Vector2(i, i);
      yield return null;
    }
  }

  public void Out() {
    StopAllCoroutines ();
    transform.localScale = new Vector2(1f, 1f);
  }

  public void Select() {
    GameObject.FindObjectOfType<LevelsScene>().RescuePrepare(num.ToString());
  }
}
