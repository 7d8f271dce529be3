/*
 * Runs the level-selection screen. Awake reads saved progress, special counts and read articles.
 * Start locks buttons past the next playable level, builds the candidate agents from the saved
 * liberated list, fills the counters and forces the tutorial menu until the tutorials are passed.
 * Picking a level goes through RescuePrepare, which stores nextRescue and opens the prepare menu.
 * GoToRescue then reads nextRescue and numPrepareAgents and passes them as scene parameters to
 * Story or Loading. Saved level numbers include the five tutorials.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelsScene : MonoBehaviour {
  public static LevelsScene instance;
  public Menu prepareMenu;
  public Menu agentsMenu;
  public Menu tutorialsMenu;
  public Menu prepareTutorialsMenu;
  public Button tutorialsBackButton;
  public Button tutorialsSkipButton;
  public GameObject[] tutorialPanel;
  public GameObject statsTextShower;
  public Menu theCharactersMenu;
  private string nextRescue;
  public Text levelNumberText;
  public Text nameText;
  public Text descText;
  public Text saveableText;
  public Menu dialogBox;
  public GameObject backGround;
  public GameObject agentPrefab;
  public GameObject candidateBox;
  public GameObject candidateBoxList;
  public Text replaysText;
  public Text liberatesText;
  public Text numAgentsText;
  public Text numPrepareAgentsText;

  [SerializeField] private AudioClip levelMusic;

  private List<Person> candidates = new List<Person>();
  private List<int> articles_read = new List<int>();

  private float agentWidth = 160f;

  int num_agents = 4;
  int level_current;
  /// <summary>
  /// Tutorial levels at the start of the saved numbering: rescue 8 is shown as Level 3, and
  /// SetNivelHasta(3) saves 8.
  /// </summary>
  private int numLastTutorial = 5;
  public Sprite[] prepareMenuBg;
  int numPrepareAgents;
  int num_liberates;
  int num_replays;
  int num_infographics;

  private void Awake() {
    if (instance == null) {
      instance = this;
    } else {
      Destroy(this.gameObject);
    }

    level_current = Save.GetInt(Save.Int.level_current, 0);
    num_liberates = Save.GetInt(Save.Int.special_liberates, 0);
    num_replays = Save.GetInt(Save.Int.special_replays, 0);
    num_infographics = Save.GetInt(Save.Int.num_infographics, 0);
    articles_read = Tools.SplitToInts(Save.GetString(Save.Str.articles_read, ""), ',');
    //indicamos a que diccionario tiene que mirar
    I18n.HazDiccionario("en");
  }

  void Start() {
    bool showEnd = Save.GetBool("show-end", false);

    if (Scenes.getParam("open-tutorials") != "") {
      OpenTutorials();
    } else if (showEnd) {
      GoToEnd();
      // The flag is cleared after the call because LoadScene only switches scenes at the end of
      // the frame.
      Save.SetBool("show-end", false);
    }
    // The dropdown index is the saved level minus the tutorials, so a saved 7 selects index 2;
    // SetNivelHasta maps an index back by adding 5.
    sell.value = Save.GetInt(Save.Int.level_current, 6) - numLastTutorial;


    // With level_current 7, buttons 1 to 8 stay usable and 9 onwards become non-interactable;
    // nothing here enables a button again.
    int current_rescue_to_show = level_current + 1;
    foreach (GameObject boton in GameObject.FindGameObjectsWithTag("LevelBot")) {
      LevelButton btn = boton.GetComponent<LevelButton>();
      if (btn.num > current_rescue_to_show) {
        btn.Disabled = true;
      }
    }
    int liberados = 0;
    // Ids 0 to 3 and ids past the end of People.list are skipped, so the default string gives no
    // candidates; each entry must parse as an integer or int.Parse throws.
    foreach (string i in Save.GetString("liberated", "0,1,2,3").Split(',')) {
      int id = int.Parse(i);
      if (People.list.Length > id && id > 3) {
        candidates.Add (People.list [id]);
        liberados++;
      }
    }
    num_agents = liberados;
    numAgentsText.text = num_agents.ToString ();
    liberatesText.text = num_liberates.ToString ();
    replaysText.text = num_replays.ToString ();

    //play main music
    if(AudioHandler.instance != null) {
      AudioHandler.instance.PlayMusic(levelMusic, 0.3f);
    }

    // Below 5 the tutorial menu opens without its back button, so the player must pick a tutorial
    // or skip; from 5 on the skip button is hidden instead.
    if (level_current < numLastTutorial) {
      tutorialsBackButton.gameObject.SetActive (false);
      OpenTutorials();
    } else {
      tutorialsSkipButton.gameObject.SetActive (false);
    }
    // From saved level 15, shown as Level 10, the map background starts shifted to x = -930.
    if (level_current >= 10+numLastTutorial) {
      GoEast();
    }
  }

  public void RescuePrepare(string levelNumber) {
    nextRescue = levelNumber;
    int current_level = RescueLevels.Get(int.Parse(levelNumber)).num;
    current_level = current_level - numLastTutorial;
    levelNumberText.text = "Level " + current_level.ToString();
    nameText.text = RescueLevels.Get(int.Parse(levelNumber)).name;
    descText.text = RescueLevels.Get(int.Parse(levelNumber)).text;
    int numSlaves = 0;
    // Counts the Slave tiles in the level's layout to show how many can be freed.
    foreach (KeyValuePair<TilePosition, TileContent> pair in RescueLevels.Get(int.Parse(levelNumber)).objects) {
      if (pair.Value.type == TileContent.Type.Slave) {
        numSlaves++;
      }
    }
    saveableText.text = I18n.Trad("slavesToLiberate") + ": " + numSlaves.ToString();
    MenuManager.OpenMenu(prepareMenu);
    LevelInfo level_ob = RescueLevels.Get(int.Parse(levelNumber));
    // artSet is 1-based: artSet 1 uses prepareMenuBg[0].
    prepareMenu.GetComponent<Image>().sprite = prepareMenuBg[level_ob.artSet - 1];
    iTween.ScaleFrom(prepareMenu.gameObject, new Vector3(0.1f, 0.1f, 1.0f), 0.5f);
  }

  public void GoToRescue() {
    List<int> extra_agents_r = new List<int>();
    int num_agents_added = 0;
    // Takes the first numPrepareAgents candidates in the order Start added them; indices 4 and 7
    // would be joined as "4,7".
    foreach (Person p in candidates) {
      if (numPrepareAgents <= num_agents_added) break;
      extra_agents_r.Add(p.index);
      num_agents_added++;
    }
    string extra_agents = string.Join(",", extra_agents_r);
    Dictionary<string, string> scene_params = new Dictionary<string, string>();
    scene_params.Add("level_number", nextRescue);
    scene_params.Add("extra_agents", extra_agents);

    // Añadimos la opción de introducción
    bool rock_intro = Save.GetBool(Save.Bools.rock_intro, false);
    bool ice_intro = Save.GetBool(Save.Bools.ice_intro, false);
    bool forest_intro = Save.GetBool(Save.Bools.forest_intro, false);
    bool city_intro = Save.GetBool(Save.Bools.city_intro, false);
    // The first time rescue 6, 11, 16 or 21 is started, it routes through the Story scene with
    // sequence 1 to 4. The flag is saved before loading, so later attempts go straight to Loading
    // with load-scene Rescue. Story also receives the level and agent parameters.
    if (nextRescue == "6" && !rock_intro) {
      Save.SetBool(Save.Bools.rock_intro, true);
      scene_params.Add("story_sequence", "1");
      Scenes.setParams(scene_params);
      SceneManager.LoadScene("Story");
    } else if (nextRescue == "11" && !ice_intro) {
      Save.SetBool(Save.Bools.ice_intro, true);
      scene_params.Add("story_sequence", "2");
      Scenes.setParams(scene_params);
      SceneManager.LoadScene("Story");
    } else if (nextRescue == "16" && !forest_intro) {
      Save.SetBool(Save.Bools.forest_intro, true);
      scene_params.Add("story_sequence", "3");
      Scenes.setParams(scene_params);
      SceneManager.LoadScene("Story");
    } else if (nextRescue == "21" && !city_intro) {
      Save.SetBool(Save.Bools.city_intro, true);
      scene_params.Add("story_sequence", "4");
      Scenes.setParams(scene_params);
      SceneManager.LoadScene("Story");
    } else {
      scene_params.Add("load-scene", "Rescue");
      Scenes.setParams(scene_params);
      SceneManager.LoadScene("Loading");
    }
  }

  public void RescuePrepareTutorial(string levelNumber) {
    int levelNumberInt = int.Parse(levelNumber);
    foreach(GameObject go in tutorialPanel) {
      go.SetActive(false);
    }
    // levelNumber is 1-based, so "1" shows tutorialPanel[0]; every panel is hidden first so only
    // one stays visible.
    tutorialPanel[levelNumberInt - 1].SetActive(true);
    MenuManager.OpenMenu(prepareTutorialsMenu);
    iTween.ScaleFrom(tutorialPanel[levelNumberInt - 1], iTween.Hash(
      "scale", new Vector3(0.3f, 0.3f, 1.0f),
      "delay", 0.1f,
      "time", 0.6f)
    );
  }

  public void GoToRescueTutorial(string level_number) {
    Dictionary<string, string> scene_params = new Dictionary<string, string>();
    scene_params.Add("level_number", level_number);
    // Tutorial rescues carry no extra agents.
    scene_params.Add("extra_agents", "");
    scene_params.Add("load-scene", "Rescue");
    Scenes.setParams(scene_params);
    SceneManager.LoadScene("Loading");
  }

  public void RescuePrepareCharacters () {
    foreach (GameObject g in tutorialPanel) {
      g.SetActive (false);
    }
    // Uses the sixth panel, index 5, with the same hide-all-then-show steps as
    // RescuePrepareTutorial.
    tutorialPanel [5].SetActive (true);
    MenuManager.OpenMenu (prepareTutorialsMenu);
    iTween.ScaleFrom (tutorialPanel [5], iTween.Hash (
      "scale", new Vector3 (0.3f, 0.3f, 1.0f),
      "delay", 0.1f,
      "time", 0.6f)
    );
  }

  public void TutorialCharacters () {
    MenuManager.OpenMenu (theCharactersMenu);
    iTween.ScaleFrom (theCharactersMenu.gameObject, iTween.Hash (
      "scale", new Vector3 (0.3f, 0.3f, 1.0f),
      "delay", 0.1f,
      "time", 0.4f)
    );
  }

  public void GoToHome () {
    SceneManager.LoadScene("Home");
  }

  public void CloseMenu() {
    MenuManager.CloseMenu();
  }

  public void OpenAgents() {
    MenuManager.OpenMenu(agentsMenu);
  }

  public void OpenTutorials() {
    int current_rescue_to_show = level_current + 1;
    MenuManager.OpenMenu(tutorialsMenu);
    foreach (GameObject boton in GameObject.FindGameObjectsWithTag("LevelBot")) {
      LevelButton btn = boton.GetComponent<LevelButton>();
      if (btn.num > current_rescue_to_show) {
        btn.Disabled = true;
      }
    }
  }

  public void GoToArticles() {
    SceneManager.LoadScene("Articles");
  }

  public void GoToAwards() {
    SceneManager.LoadScene("Awards");
  }

  public void SkipTutorials() {
    // Raises saved progress to 5 only when it is lower, keeping later progress. It then reloads
    // this scene so Awake reads the new value and Start no longer forces the tutorials.
    if (level_current <= numLastTutorial) {
      Save.SetInt(Save.Int.level_current, numLastTutorial);
    }
    Scenes.setParam("open-tutorials", "");
    SceneManager.LoadScene("Levels");
  }

  public void GoEast() {
    backGround.GetComponent<RectTransform>().localPosition = new Vector2(-930, 0);
  }

  public void GoWest () {
    backGround.GetComponent<RectTransform>().localPosition = new Vector2(921, 0);
  }

  public void PrepareAddOne () {
    // Caps the chosen agents at 3 and at the number of candidates; PrepareMinusOne stops at 0.
    if (numPrepareAgents < 3 && numPrepareAgents < candidates.Count) {
      numPrepareAgents++;
    }
    numPrepareAgentsText.text = numPrepareAgents.ToString ();
  }

  public void PrepareMinusOne () {
    if (numPrepareAgents > 0) {
      numPrepareAgents--;
    }
    numPrepareAgentsText.text = numPrepareAgents.ToString ();
  }

  public void StatsPanelText(string txt) {
    // Stopping the named tween first lets a new message restart the 1.8 s hold and 0.7 s shrink
    // instead of being cut short by the earlier tween.
    iTween.StopByName("mini-spt");
    statsTextShower.SetActive(true);
    statsTextShower.transform.Find("text").GetComponent<Text>().text = txt;
    statsTextShower.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
    // The tween runs on statsTextShower, but its update and complete messages go to this object.
    // There ScaleStatsText shrinks the panel from 1 to 0 and HideStatsText deactivates it.
    iTween.ValueTo(statsTextShower, iTween.Hash(
      "from", 1.0f,
      "to", 0.0f,
      "delay", 1.8f,
      "time", 0.7f,
      "easetype", iTween.EaseType.easeInCubic,
      "onupdate", "ScaleStatsText",
      "onupdatetarget", gameObject,
      "oncomplete", "HideStatsText",
      "oncompletetarget", gameObject,
      "name", "mini-spt"
    ));
  }

  public void ScaleStatsText(float a) {
    statsTextShower.GetComponent<RectTransform>().localScale = new Vector2(a, a);
  }

  public void HideStatsText() {
    statsTextShower.SetActive(false);
  }

  public void SetNivelHasta (int a) {
    int total = a + numLastTutorial;
    Save.SetInt (Save.Int.level_current, total);
  }

  private void GoToEnd() {
    // Shows story sequence 5 through the Loading scene, which reads load-scene.
    Scenes.setParam("load-scene", "Story");
    Scenes.setParam("story_sequence", "5");
    SceneManager.LoadScene("Loading");
  }

  public void BackTwo () {
    MenuManager.CloseMenu();
    MenuManager.CloseMenu();
  }

  public Dropdown sell;
}
