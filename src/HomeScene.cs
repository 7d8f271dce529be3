/*
 * Drives the home menu: it reads the saved current level to decide whether the continue button
 * works and whether a new game needs confirmation, applies the saved sound setting, and resets
 * saved progress when a new game starts. Its other methods open menus, external pages and scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeScene : MonoBehaviour
{
    public Menu newGamePanel;
    public Menu configPanel;
    public Menu creditsMenu;

    public GameObject continueButton;
    int currentLevel;
    public Image imageSound;
    public Sprite[] spritesSound;


    [SerializeField]
    private AudioClip homeMusic;

    // Start is called before the first frame update
    void Start()
    {

        // Level 0 means no progress, so the continue button is disabled and NewGame skips the
        // confirmation panel.
        currentLevel = Save.GetInt(Save.Int.level_current, 0);

        if (currentLevel == 0)
        {

            continueButton.GetComponent<Button>().interactable = false;
        }


        if (!Save.GetBool("sound", true))
        {
            SetSound(false);
        }


        AudioHandler.instance.PlayMusic(homeMusic, 0.3f);

        // A "show-credits" scene parameter of "1" opens the credits menu when the scene starts.
        if(Scenes.getParam("show-credits") == "1"){
            OpenCredits();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToLevels()
    {
        SceneManager.LoadScene("Levels");

    }

    public void GoToIntro()
    {
        SceneManager.LoadScene("Intro");

    }

    public void NewGame()
    {
        if (currentLevel == 0)
        {
            NewGameDo();
        }
        else
        {
            // When progress is saved, the player confirms in newGamePanel before NewGameDo wipes
            // it.
            MenuManager.OpenMenu(newGamePanel);
        }

    }

    public void NewGameDo()
    {
        // Overwrites the saved progress keys with starting values, with "0,1,2,3" as the initial
        // liberated list, then loads the intro. The "sound" key is not touched, so the sound
        // choice survives a new game.
        Save.SetString(Save.Str.liberated, "0,1,2,3");
        Save.SetString(Save.Str.articles_read, "");
        Save.SetString(Save.Str.attempts, "");

        Save.SetInt(Save.Int.special_replays, 0);
        Save.SetInt(Save.Int.special_liberates, 0);
        Save.SetInt(Save.Int.questions_last, 0);

        Save.SetInt(Save.Int.level_current, 0);
        Save.SetInt(Save.Int.num_infographics, 0);
        Save.SetInt(Save.Int.agents_lost, 0);

        Save.SetBool(Save.Bools.rock_intro, false);
        Save.SetBool(Save.Bools.ice_intro, false);
        Save.SetBool(Save.Bools.forest_intro, false);
        Save.SetBool(Save.Bools.city_intro, false);



        GoToIntro();
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void CloseMenu()
    {
        MenuManager.CloseMenu();
    }

    public void OpenConfig()
    {
        MenuManager.OpenMenu(configPanel);
    }

    public void OpenCredits()
    {
        MenuManager.OpenMenu(creditsMenu);
    }

    public void ToggleSound()
    {
        // A missing setting counts as on, as it does in Start.
        bool curr = Save.GetBool("sound", true);

        SetSound(!curr);

    }

    public void SetSound(bool to)
    {

        // Saves the choice, sets the effects flag and swaps the icon: spritesSound[0] for on and
        // spritesSound[1] for off, so the array needs two entries. Turning sound on also restarts
        // the home music.
        Save.SetBool("sound", to);
        AudioHandler.instance.eff = to;

        if (to)
        {

            imageSound.sprite = spritesSound[0];
            AudioHandler.instance.PlayMusic(homeMusic, 0.4f);
        }
        else
        {
            AudioHandler.instance.StopMusic();
            imageSound.sprite = spritesSound[1];
        }
    }



    public void OpenFFLink()
    {
        // Each of these link methods opens an external page with the system handler.
        Application.OpenURL("https://foundation.example/");
    }

    public void OpenShockLink()
    {
        Application.OpenURL("https://www.studio.example");
    }
    public void OpenTortelixLink()
    {
        Application.OpenURL("http://www.design.example");
    }
    public void OpenFreinLink()
    {
        Application.OpenURL("http://liberty.example/");
    }

    public void OpenFreedomAgentsLink()
    {
        Application.OpenURL("http://game.example/");
    }

    public void OpenEmailLink()
    {
        Application.OpenURL("mailto:contact@foundation.example");
    }



    public void GoToAwards()
    {
        // Tells AwardsScene to point its back button at Home.
        Scenes.setParam("from", "Home");
        SceneManager.LoadScene("Awards");
    }


}
