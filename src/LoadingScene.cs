/*
 * Loads the scene named by the load-scene parameter asynchronously, keeping this scene up until
 * loading is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {

  void Start() {
    string scene = Scenes.getSceneParameters()["load-scene"];
    StartCoroutine(Go(scene));
  }

  IEnumerator Go(string sceneName) {
    AsyncOperation newLevel = SceneManager.LoadSceneAsync(sceneName);
    while (!newLevel.isDone) {
      yield return null;
    }
  }
}
