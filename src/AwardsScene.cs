/*
 * Builds the awards grid of infographics: the first num_infographics entries of the Infograph list
 * show their image and open a viewer menu, and the rest show a default sprite with no click
 * action. Scene parameters set before loading choose the back button's target and can open one
 * infographic straight away, and each is cleared after use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class AwardsScene : MonoBehaviour
{

    public Menu infographicMenu;
    public GameObject infogGrid;
    public GameObject infogButtonPrefab;
    public Text replaysText;
    public Button backButton;

    int num_replays;
    int num_infographics;

    [SerializeField]
    private AudioClip sceneMusic;

    void Awake()
    {
        num_infographics = Save.GetInt(Save.Int.num_infographics, 0);
        num_replays = Save.GetInt(Save.Int.special_replays, 0);
        replaysText.text = num_replays.ToString();

        
    }

    void Start()
    {

        // HomeScene.GoToAwards sets "from" to "Home"; any other value leads back to Levels.
        if (Scenes.getParam("from") == "Home")
        {
            backButton.onClick.AddListener(() => { GoToHome(); });
        }
        else
        {
            backButton.onClick.AddListener(() => { GoToLevels(); });
        }
        Scenes.setParam("from", "");

        // Caps the saved unlock count at the number of infographics, so the loop never unlocks
        // more entries than exist.
        if (num_infographics > Infograph.instance.list.Count)
        {
            num_infographics = Infograph.instance.list.Count;
        }

        float buttonSize = 290;
        int columns = 3;
        // A partial last row counts as a row, e.g. 7 infographics with 3 columns give 3 × 290 = 870.
        float totalSize = buttonSize * Mathf.CeilToInt((float)Infograph.instance.list.Count / columns);

        for (int i = 0; i < Infograph.instance.list.Count; i++)
        {

            GameObject go = Instantiate(infogButtonPrefab, infogGrid.transform);

            if (i < num_infographics)
            {
                go.GetComponent<Image>().sprite = Infograph.instance.list[i].sprite;

                // A for loop shares one i across all iterations, so each listener captures its own
                // copy.
                int index = i;
                go.GetComponent<Button>().onClick.AddListener(() => { OpenInfoGraphicMenu(index); });
            }
            else
            {

                go.GetComponent<Image>().sprite = Infograph.instance.defaultSprite;
            }

        }

        Vector2 currentsize = infogGrid.GetComponent<RectTransform>().sizeDelta;


        // Only the height changes; the width is kept.
        infogGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(currentsize.x, totalSize);



        string openAward = Scenes.getParam("open-award");
        Debug.Log("openAward:" + openAward);
        if (openAward != "")
        {
            // Opens an infographic directly when "open-award" holds its index, so "2" opens the
            // third one.
            int num = int.Parse(openAward);
            Scenes.setParam("open-award", "");
            OpenInfoGraphicMenu(num);
        }

        AudioHandler.instance.PlayMusic(sceneMusic, 0.4f);

    }

    public void OpenInfoGraphicMenu(int num)
    {
        // Finds the Infograph in the scene and sets the shown index after opening the menu.
        Infograph inf = FindObjectOfType<Infograph>();
        MenuManager.OpenMenu(infographicMenu);
        inf.Set(num);
    }



    /// <summary>
    /// Adds to the replay count, floors it at 0, saves it and refreshes the label.
    /// </summary>
    public void AddToReplays(int quantity)
    {
        num_replays += quantity;
        num_replays = num_replays < 0 ? 0 : num_replays;
        Save.SetInt(Save.Int.special_replays, num_replays);
        replaysText.text = num_replays.ToString();

    }

    public void AnimateReplays()
    {
        iTween.ScaleFrom(replaysText.gameObject, new Vector3(4f, 4f, 1), 1f);
        MenuManager.OnClose -= AnimateReplays;
    }

    public void GoToLevels()
    {
        SceneManager.LoadScene("Levels");
    }

    public void GoToHome()
    {
        SceneManager.LoadScene("Home");
    }



}
