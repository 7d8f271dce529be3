/*
 * Runs the level scene: on Start it picks a scripted tutorial for the current level, starts the
 * art-set music, and offers handlers that leave for other scenes. Each tutorial is a chain of
 * event handlers. A step shows a positioned tutorialBox hint, removes itself from Agent, Block or
 * Controller events, and subscribes the next step, so progress follows what the player does rather
 * than a timer. Checks read board occupancy through Controller.instance.GetTileContent. The
 * navigation handlers store values in the static Scenes parameters before loading, so the next
 * scene can read them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RescueScene : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake; any later copy destroys its own GameObject instead
    /// of replacing it.
    /// </summary>
    public static RescueScene instance = null;
    public Boton tutorialBoton;
    public TutorialBox tutorialBox;

    /// <summary>
    /// Incremented before it is used as an index, so the first NextTutorialStep call runs
    /// tutorialList[0].
    /// </summary>
    int currentStep = 0;
    /// <summary>
    /// The fearful agent's tile, stored by Tut3CheckOnePositioned and Tut3MoveBetween so that
    /// Tut3Fifth clears the targets around that same tile.
    /// </summary>
    TilePosition usingTilePosition;

    void Awake()
    {
        if (RescueScene.instance == null)
        {
            RescueScene.instance = this;
        }
        else if (RescueScene.instance != this)
        {
            // Destroys the whole GameObject, not just this component, so any other components on
            // the duplicate go with it.
            Destroy(this.gameObject);
        }
    }

    [SerializeField]
    private Menu tutorial4Panel;

    void Start()
    {
        int levelId = Controller.instance.levelInfo.num;

        // Only levels 1 to 5 have sequences, so a level at or below numLastTutorial but above 5
        // gets none. Level 4 starts at once; the others wait 0.6 s through Invoke, which finds the
        // method by its string name, so these strings must match the method names exactly.
        if (levelId <= Controller.instance.numLastTutorial)
        {
            if (levelId == 1)
            {
                Invoke("TutorialSecuence1", 0.6f);
            }
            else if (levelId == 2)
            {
                Invoke("TutorialSecuence2", 0.6f);
            }
            else if (levelId == 3)
            {
                Invoke("TutorialSecuence3", 0.6f);
            }
            else if (levelId == 4)
            {
                TutorialSecuence4();
            }
            else if (levelId == 5)
            {
                Invoke("TutorialSecuence5", 0.6f);
            }
        }

        int numberSet = Controller.instance.levelInfo.artSet;
        // artSet is treated as 1-based: artSet 1 plays levelMusics[0], and 0 or a value above the
        // array length would throw.
        AudioHandler.instance.PlayMusic(levelMusics[numberSet - 1], 0.4f);

    }

    [SerializeField]
    private AudioClip[] levelMusics;

    public void GotoLevels()
    {
        SceneManager.LoadScene("Levels");
    }

    public void GotoLevelsTutorials()
    {
        // Stored in the static parameters so it is still there after the Levels scene loads.
        Scenes.setParam("open-tutorials", "1");
        SceneManager.LoadScene("Levels");
    }

    public void GotoAwards()
    {
        Scenes.setParam("load-scene", "Awards");
        SceneManager.LoadScene("Awards");
    }

    public void GotoAwardsOne()
    {
        // Counts levels after the last tutorial from zero: with numLastTutorial 5, level 6 gives
        // award 0 and level 8 gives award 2.
        int awardNumber = Controller.instance.levelInfo.num - Controller.instance.numLastTutorial - 1;
        string aN = awardNumber.ToString();
        Scenes.setParam("open-award", aN);
        Scenes.setParam("load-scene", "Awards");
        // Loads the Loading scene rather than Awards directly; the target scene name travels in
        // the "load-scene" parameter.
        SceneManager.LoadScene("Loading");
    }

    public void GotoArticles()
    {
        SceneManager.LoadScene("Articles");
    }

    /// <summary>
    /// Each sequence adds a single entry and calls NextTutorialStep once; the later steps are
    /// reached through event subscriptions, not through this list.
    /// </summary>
    List<TutorialStep> tutorialList = new List<TutorialStep>();

    public void NextTutorialStep()
    {
        currentStep++;

        int ind = currentStep - 1;
        if (tutorialList.Count > ind)
        {
            // Example: after one Add, the first call raises currentStep to 1 and runs entry 0; a
            // second call finds index 1 out of range and only logs.
            tutorialList[ind]();
        }
        else
        {
            Debug.Log("TutorialEnded");
        }
    }

    delegate void TutorialStep();
    /// <summary>
    /// Turns off the timer and the Action and Transfer powers on every agent so that only
    /// activation and movement are possible, then queues and runs the first step.
    /// </summary>
    void TutorialSecuence1()
    {

        var pl = FindObjectsOfType<Agent>();
        foreach (var ag in pl)
        {
            ag.timerEnabled = false;
            ag.enabledPowers[Agent.Power.Action] = false;
            ag.enabledPowers[Agent.Power.Transfer] = false;
        }

        this.tutorialList.Add(Tut1Activate);
        NextTutorialStep();
    }

    void Tut1Activate()
    {
        tutorialBox.Place(new Vector2(4f, -4f));
        tutorialBox.SetText("Exert your FREEDOM OF THOUGHT AND EXPRESSION. Tap ONCE on the agent to activate him.");
        tutorialBox.SetArrowDirection(0);
        tutorialBox.Show();

        var pl = FindObjectsOfType<Agent>();

        foreach (var ag in pl)
        {
            // Only agent 0 advances the tutorial, and agent 1 is made unpickable so the player has
            // to tap agent 0 first.
            if (ag.personIndex == 0)
            {
                ag.OnMakeActive += Tut1ActivateDone;
            }

            if (ag.personIndex == 1)
            {
                ag.Unpickable = true;
            }
        }
    }

    void Tut1ActivateDone()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(7.5f, -2f));
        tutorialBox.SetText("Change turns! Now activate the other agent. Tap ONCE and exert her FREEDOM OF THOUGHT AND EXPRESSION");
        tutorialBox.SetArrowDirection(2);
        tutorialBox.Show();

        var pl = FindObjectsOfType<Agent>();

        foreach (var ag in pl)
        {
            if (ag.personIndex == 0)
            {
                // Removed so that activating agent 0 again later does not show this hint a second
                // time.
                ag.OnMakeActive -= Tut1ActivateDone;
            }
            else if (ag.personIndex == 1)
            {
                ag.OnMakeActive += Tut1ActivateSecond;
            }
        }
    }

    void Tut1ActivateSecond()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(8f, -2.6f));
        tutorialBox.SetText("Well done! Be aware you cannot interact with the same agent two times in a row. You have to alternate. Now, take your agents to these squares.");
        tutorialBox.SetArrowDirection(4);
        tutorialBox.Show();

        // Keys are compared as strings with Tile.tilePosition.GetKey(); every tile whose key is in
        // the list is highlighted as a target.
        var posList = new List<string> { "55", "56" };

        var tileList = FindObjectsOfType<Tile>();
        foreach (var tl in tileList)
        {
            var key = tl.tilePosition.GetKey();
            if (posList.Contains(key))
            {
                tl.MakeTarget();
            }
        }

        var pl = FindObjectsOfType<Agent>();

        foreach (var ag in pl)
        {
            if (ag.personIndex == 1)
            {
                ag.OnMakeActive -= Tut1ActivateSecond;
            }

            // Subscribed on every agent, so the first move state entered by either agent advances
            // to the movement hint.
            ag.OnStateMove += Tut1ActivateExplainMove;
        }
    }

    void Tut1ActivateExplainMove()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(6f, -2.6f));
        tutorialBox.SetText("Tap once on the agent to exert the FREEDOM OF MOVEMENT. Move up, down, right or left along the highlighted squares.");
        tutorialBox.SetArrowDirection(6);
        tutorialBox.Show();



        var pl = FindObjectsOfType<Agent>();

        foreach (var ag in pl)
        {
            // The handler is swapped on each agent, so the next move state event moves on to
            // Tut1GoToTarget.
            ag.OnStateMove -= Tut1ActivateExplainMove;
            ag.OnStateMove += Tut1GoToTarget;
        }
    }

    void Tut1GoToTarget()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(7.5f, -2.5f));
        tutorialBox.SetText("Great! Now move the other agent and iterate alternating agents until you position them on the green target spots.  ");
        tutorialBox.SetArrowDirection(4);
        tutorialBox.Show();

        var pl = FindObjectsOfType<Agent>();

        foreach (var ag in pl)
        {
            ag.OnStateMove -= Tut1GoToTarget;
            // From here on, every finished action by any agent runs the win check.
            ag.OnEndAction += Tut1CheckTargets;
        }
    }


    void Tut1CheckTargets()
    {
        var tc1 = Controller.instance.GetTileContent(new TilePosition(5, 5));
        var tc2 = Controller.instance.GetTileContent(new TilePosition(6, 5));

        // The level is won only when both tiles hold an agent; which agent stands on which tile
        // does not matter.
        if ((tc1.type == TileContent.Type.Agent) && (tc2.type == TileContent.Type.Agent))
        {
            Controller.instance.YouWin();
        }
    }

    /// <summary>
    /// Locks agents the same way as sequence 1: no timer, no Action and no Transfer, until
    /// Tut2BreakObstacle enables Action.
    /// </summary>
    void TutorialSecuence2()
    {
        var pl = FindObjectsOfType<Agent>();
        foreach (var ag in pl)
        {
            ag.timerEnabled = false;
            ag.enabledPowers[Agent.Power.Action] = false;
            ag.enabledPowers[Agent.Power.Transfer] = false;
        }

        this.tutorialList.Add(Tut2First);
        NextTutorialStep();
    }

    void Tut2First()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(10.5f, -1.5f));
        tutorialBox.SetText("There is an enslaved person. You have to free her to restore her freedoms!");
        tutorialBox.SetArrowDirection(4);
        tutorialBox.Show();


        var pl = FindObjectsOfType<Agent>();
        foreach (var ag in pl)
        {
            // The first finished action by any agent advances to the positioning hint.
            ag.OnEndAction += Tut2Second;
        }
    }

    void Tut2Second()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(9f, -1.5f));
        tutorialBox.SetText("Move all your agents in turns until you position them around the slave. One <color=aqua>above</color> the slave, one <color=aqua>below</color>, one to the <color=aqua>right</color> and another the <color=aqua>left</color>.");
        tutorialBox.SetArrowDirection(4);
        tutorialBox.Show();

        var posList = new List<string> { "36", "45", "47", "56" };

        var tileList = FindObjectsOfType<Tile>();
        foreach (var tl in tileList)
        {
            var key = tl.tilePosition.GetKey();
            if (posList.Contains(key))
            {
                tl.MakeTarget();
            }
        }

        var pl = FindObjectsOfType<Agent>();
        foreach (var ag in pl)
        {
            ag.OnEndAction -= Tut2Second;
            ag.OnEndAction += Tut2WaitTarget;
        }
    }

    void Tut2WaitTarget()
    {
        // The four tiles around the slave. If any of them holds an agent after an action, the
        // obstacle hint is shown; otherwise the handler stays subscribed and checks again after
        // the next action.
        var posList = new List<TilePosition> { new TilePosition(6, 3), new TilePosition(5, 4), new TilePosition(7, 4), new TilePosition(6, 5) };
        var markObstacle = false;
        foreach (var pos in posList)
        {
            var tc = Controller.instance.GetTileContent(pos);
            if (tc.type == TileContent.Type.Agent)
            {
                markObstacle = true;
            }
        }

        if (markObstacle)
        {
            tutorialBox.Place(new Vector2(12.5f, -4.5f));
            tutorialBox.SetText("That obstacle is blocking one of the squares you need. Destroy it! Place one agent to either <color=aqua>SIDE</color> of the obstacle and another agent <color=aqua>ABOVE</color> the obstacle.");
            tutorialBox.SetArrowDirection(7);
            tutorialBox.Show();

            var pl = FindObjectsOfType<Agent>();
            foreach (var ag in pl)
            {
                ag.OnEndAction -= Tut2WaitTarget;
                ag.OnEndAction += Tut2WaitPositions;
            }
        }
    }

    void Tut2WaitPositions()
    {
        // Three tiles around the obstacle. The step continues only when exactly two are occupied,
        // for example agents on (5,3) and (6,2); three occupied tiles give a count of 3 and do not
        // trigger it.
        var posList = new List<TilePosition> { new TilePosition(6, 2), new TilePosition(5, 3), new TilePosition(7, 3) };
        int count = 0;
        foreach (var pos in posList)
        {
            var tc = Controller.instance.GetTileContent(pos);
            if (tc.type == TileContent.Type.Agent)
            {
                count++;
            }
        }

        if (count == 2)
        {
            Tut2BreakObstacle();
        }
    }

    void Tut2BreakObstacle()
    {
        var pl = FindObjectsOfType<Agent>();
        foreach (var ag in pl)
        {
            ag.OnEndAction -= Tut2WaitPositions;
            // Action is enabled on every agent here, not only on the ones next to the obstacle.
            ag.enabledPowers[Agent.Power.Action] = true;
        }

        tutorialBox.Place(new Vector2(8f, -5.5f));
        tutorialBox.SetText("Great! Now tap <color=aqua>TWICE</color> on the available agent to exert the FREEDOM OF ASSOCIATION. When the obstacle starts blinking red, tap <color=aqua>on the obstacle</color>.");
        tutorialBox.SetArrowDirection(1);
        tutorialBox.Show();

        // FindObjectOfType returns a single Block, so only that block's demolition advances the
        // tutorial; with no Block in the scene the next line would throw.
        var block = FindObjectOfType<Block>();
        block.OnDemolish += Tut2WaitObstacleBroken;
    }

    void Tut2WaitObstacleBroken()
    {
        Debug.Log("Wait Obstacle Broken");

        tutorialBox.Place(new Vector2(2f, -4f));
        tutorialBox.SetText("Now finish positioning all the agents in the correct positions around the slave.");
        tutorialBox.SetArrowDirection(2);
        tutorialBox.Show();

        var pl = FindObjectsOfType<Agent>();
        foreach (var ag in pl)
        {
            // Every agent's finished action now runs the surround check.
            ag.OnEndAction += Tut2WaitSurrounded;
        }
    }

    void Tut2WaitSurrounded()
    {
        var posList = new List<TilePosition> { new TilePosition(6, 3), new TilePosition(5, 4), new TilePosition(7, 4), new TilePosition(6, 5) };
        int count = 0;
        foreach (var pos in posList)
        {
            var tc = Controller.instance.GetTileContent(pos);
            if (tc.type == TileContent.Type.Agent)
            {
                count++;
            }
        }


        // All four tiles must hold agents before the liberation hint is shown.
        if (count == 4)
        {
            tutorialBox.Place(new Vector2(2f, -4f));
            tutorialBox.SetText("Tap <color=aqua>TWICE</color> on any available agent to exert the FREEDOM OF ASSOCIATION.");
            tutorialBox.SetArrowDirection(2);
            tutorialBox.Show();

            var pl = FindObjectsOfType<Agent>();
            foreach (var ag in pl)
            {
                ag.OnEndAction -= Tut2WaitSurrounded;
            }

            // Added once, when the slave is surrounded, so the liberate hint waits for that.
            Controller.instance.OnGameMode.AddListener(() =>
            {
                Tut2Liberate();
            });
        }
    }

    /// <summary>
    /// Runs on every OnGameMode event, but shows the hint only while the controller is in Action
    /// mode.
    /// </summary>
    void Tut2Liberate()
    {
        Debug.Log("Tut2Liberate" + Controller.instance.GameMode);
        if (Controller.instance.GameMode == Controller.Mode.Action)
        {
            Debug.Log("GO!");
            tutorialBox.Place(new Vector2(2f, -4f));
            tutorialBox.SetText("Now, tap <color=aqua>on the slave</color> to free her! ");
            tutorialBox.SetArrowDirection(2);
            tutorialBox.Show();
        }
    }

    /// <summary>
    /// Gives only the first passive agent returned a 2 second timer (maxSecondsD 90), so it runs
    /// out quickly and shows the fearful state. The counter n makes the later passive agents skip
    /// this.
    /// </summary>
    void TutorialSecuence3()
    {
        var pl = FindObjectsOfType<Agent>();
        int n = 1;
        foreach (var ag in pl)
        {
            if (ag.state == Agent.State.Passive)
            {
                if (n == 1)
                {
                    ag.SetSeconds(2);
                    ag.maxSeconds = 2;
                    ag.maxSecondsD = 90;
                }
                n++;
            }
        }

        Tut3First();
    }

    void Tut3First()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(7f, -1.5f));
        tutorialBox.SetText("Agents need to stay active. Each time you use any of your agents, they have a <color=aqua>limited time</color> to do something again!");
        tutorialBox.SetArrowDirection(6);
        tutorialBox.Show();

        var pl = FindObjectsOfType<Agent>();
        foreach (var ag in pl)
        {
            ag.OnMakeActive += Tut3Second;
        }
    }

    void Tut3Second()
    {
        tutorialBox.Hide(true);
        tutorialBox.Place(new Vector2(7f, -1.5f));
        tutorialBox.SetText("If time runs out for an agent, he/she will become a <color=aqua>fearful agent</color>! If time runs out again, they will become <color=aqua>enslaved</color>!");
        tutorialBox.SetArrowDirection(3);
        tutorialBox.Show();

        var el = FindObjectsOfType<Agent>();
        foreach (var ag in el)
        {
            ag.OnMakeActive -= Tut3Second;
            ag.OnMakeFearful += Tut3Third;
        }
    }

    /// <summary>
    /// Takes the fearful agent's scene and tile position; if several are fearful the last one found
    /// wins, and if none is found the defaults (0,0) and tile (2,2) are used.
    /// </summary>
    void Tut3Third()
    {
        var fpos = new Vector2(0f, 0f);
        TilePosition agFPos = new TilePosition(2, 2);

        var el = FindObjectsOfType<Agent>();
        foreach (var ag in el)
        {
            if (ag.state == Agent.State.Fearful)
            {
                fpos = ag.transform.localPosition;
                agFPos = ag.tilePosition;
            }
        }

        // Places the box 5 units left of and 1 unit below the fearful agent.
        var newPos = new Vector2(fpos.x - 5, fpos.y - 1f);

        tutorialBox.Hide(true);
        tutorialBox.Place(newPos);
        tutorialBox.SetText("This agent became fearful and cannot move. Position ONE agent in any green square (<color=aqua>diagonally</color>) to transfer the freedom of movement.");
        tutorialBox.SetArrowDirection(2);
        tutorialBox.Show();

        // Highlights the tiles diagonal to the fearful agent as targets.
        Controller.instance.MarkDiagonalTilesTargets(agFPos);

        foreach (var ag in el)
        {
            ag.OnMakeFearful -= Tut3Third;
            ag.OnEndAction += Tut3CheckOnePositioned;
        }
    }

    /// <summary>
    /// After each action it finds the fearful agent again and looks for an active agent on one of
    /// its diagonal tiles. The first match gets an OnPickable listener that moves on to the
    /// negotiation step, and a hint telling the player to wait for that agent's turn.
    /// </summary>
    void Tut3CheckOnePositioned()
    {
        var fpos = new Vector2(0f, 0f);
        var agFPos = new TilePosition(2, 2);

        var el = FindObjectsOfType<Agent>();
        foreach (var ag in el)
        {
            if (ag.state == Agent.State.Fearful)
            {
                agFPos = ag.tilePosition;
                fpos = ag.transform.localPosition;
            }
        }

        this.usingTilePosition = agFPos;
        var positions = Controller.instance.CalculateDiagonalPositions(agFPos);

        foreach (var ag in el)
        {
            if (ag.state == Agent.State.Active && positions.Contains(ag.tilePosition.GetKey()))
            {
                ag.OnPickable.AddListener(() =>
                {
                    Tut3MoveBetween(fpos, ag.transform.localPosition);
                });

                string ms = "Move another agent so it is this agents' turn again.";
                TutorialBoxForPosition(ag.transform.localPosition, ms);
                // Only the first matching agent is used.
                break;
            }
        }
    }

    /// <summary>
    /// Finds the fearful agent and a diagonal active agent again at the moment this runs, and
    /// passes those current positions to Tut3Fourth.
    /// </summary>
    void Tut3MoveBetween(Vector2 fearPos, Vector2 actionPosition)
    {
        var fpos = new Vector2(0f, 0f);
        var agFPos = new TilePosition(2, 2);

        var el = FindObjectsOfType<Agent>();
        foreach (var ag in el)
        {
            if (ag.state == Agent.State.Fearful)
            {
                agFPos = ag.tilePosition;
                fpos = ag.transform.localPosition;
            }
        }

        this.usingTilePosition = agFPos;
        var positions = Controller.instance.CalculateDiagonalPositions(agFPos);

        foreach (var ag in el)
        {
            if (ag.state == Agent.State.Active && positions.Contains(ag.tilePosition.GetKey()))
            {
                Tut3Fourth(fpos, ag.transform.localPosition);
                break;
            }
        }
    }

    void Tut3Fourth(Vector2 fearPos, Vector2 actionPosition)
    {
        string ms = "Tap <color=aqua>THREE</color> times on this positioned agent to exert the FREEDOM TO NEGOTIATE. Then click on the fearful agent.";
        TutorialBoxForPosition(actionPosition, ms);

        var el = FindObjectsOfType<Agent>();
        foreach (var ag in el)
        {
            // Stops the diagonal check and waits for a transfer to any agent.
            ag.OnEndAction -= Tut3CheckOnePositioned;
            ag.OnTransferedTo += Tut3Fifth;
        }
    }

    /// <summary>
    /// Receives the agent that got the transfer. It clears the target highlight from the diagonal
    /// tiles around usingTilePosition and points the hint at that agent.
    /// </summary>
    void Tut3Fifth(Agent fearAgent)
    {
        var positions = Controller.instance.CalculateDiagonalPositions(usingTilePosition);
        var tileList = FindObjectsOfType<Tile>();
        foreach (var tl in tileList)
        {
            if (positions.Contains(tl.tilePosition.GetKey()))
            {
                tl.StopTarget();
            }
        }


        string ms = "Now you can move the fearful agent one single turn. Fearful agents can only move, but will recover when they help liberate a slave!";
        TutorialBoxForPosition(fearAgent.transform.localPosition, ms);

        var el = FindObjectsOfType<Agent>();
        foreach (var ag in el)
        {
            ag.OnTransferedTo -= Tut3Fifth;
            // From now on every activation refills the timers through ExtendLife.
            ag.OnMakeActive += ExtendLife;
        }
    }

    /// <summary>
    /// Level 4 pauses the game and opens a panel instead of showing the tutorial box.
    /// </summary>
    void TutorialSecuence4()
    {
        Controller.instance.PauseState(true);
        MenuManager.OpenMenu(tutorial4Panel);
    }

    /// <summary>
    /// Level 5 shows the level's own text with the default box placement and no arrow change.
    /// </summary>
    void TutorialSecuence5()
    {
        tutorialBox.Place(new Vector2(4f, -4f));
        tutorialBox.SetText(Controller.instance.levelInfo.text);
        tutorialBox.Show();
    }

    /// <summary>
    /// Puts the box 4.6 units left of and 2.6 below the agent. It flips to the right when x &lt; 8
    /// and above when y &lt; -4.5, and picks arrow 1, 3, 5 or 7 from the resulting quadrant.
    /// Example: an agent at (5,-3) gives x 9.6 (flipped, horizontal -1) and y -5.6 (not flipped,
    /// vertical 1), so the arrow is 7.
    /// </summary>
    void TutorialBoxForPosition(Vector2 agentPos, string text)
    {
        int horizontalPos = 1;
        int verticalPos = 1;

        var originalX = agentPos.x - 4.6f;
        var newY = agentPos.y - 2.6f;
        var arrowPos = 1;

        if (agentPos.x < 8f)
        {
            originalX = agentPos.x + 4.6f;
            horizontalPos = -1;
        }

        if (agentPos.y < -4.5f)
        {
            newY = agentPos.y + 2.6f;
            verticalPos = -1;
        }

        var newPos = new Vector2(originalX, newY);

        if (horizontalPos == 1 && verticalPos == 1)
        {
            arrowPos = 1;
        }
        else if (horizontalPos == 1 && verticalPos == -1)
        {
            arrowPos = 3;
        }
        else if (horizontalPos == -1 && verticalPos == -1)
        {
            arrowPos = 5;
        }
        else if (horizontalPos == -1 && verticalPos == 1)
        {
            arrowPos = 7;
        }


        tutorialBox.Hide(true);
        tutorialBox.Place(newPos);
        tutorialBox.SetText(text);
        tutorialBox.SetArrowDirection(arrowPos);
        tutorialBox.Show();
    }


    /// <summary>
    /// Gives every agent that is neither passive nor liberated a full 30 second timer with
    /// maxSecondsD 90, undoing the short 2 second timer set in sequence 3.
    /// </summary>
    void ExtendLife()
    {
        var el = FindObjectsOfType<Agent>();
        foreach (var ag in el)
        {
            if ((ag.state != Agent.State.Passive) && (ag.state != Agent.State.Liberated))
            {
                ag.maxSeconds = 30;
                ag.maxSecondsD = 90;
                ag.SetSeconds(30);
            }
        }
    }

}
