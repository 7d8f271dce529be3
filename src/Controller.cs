/*
 * Runs one level of a Unity grid puzzle. It reads the level number and any extra agents passed in
 * scene parameters, then builds a 6 by 10 board of tiles, agents, slaves and blocks, and keeps a
 * string-keyed map of what occupies each cell. Update raycasts each press and forwards it to the
 * touched Boton, TutorialBox, Agent, Block or Tile, whose handlers call back into this singleton
 * to change GameMode, register moves, ties and state changes, and ask whether a slave is freed or
 * the level is won or lost. The GameMode setter is the central switch: each mode clears the
 * previous highlights and then targets what can be picked next. The win and loss paths save
 * progress through Save, show animated menus and load other scenes with parameters set through
 * Scenes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Other scripts reach the board through the static instance. Tile coordinates are 1-based, with
/// rows counted top to bottom and columns left to right.
/// </summary>
public class Controller : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the first Controller created; any later Controller destroys its own
    /// GameObject.
    /// </summary>
    public static Controller instance;

    public GameObject tile, tileSet;
    public GameObject agent, board, agentSet, blockPrefab;

    public Menu pauseMenu, winMenu, loseMenu, loseMenuAnswer, rescueQuestionMenu, replayMenu, gameOverMenu;
    public GameObject pickOneText;

    public GameObject replayPanel;
    public GameObject blackScreen;
    public GameObject blackBoardScreen;

    public SpriteRenderer background;
    public GameObject snowGenerator, leavesGenerator;
    public Menu dialogBox;

    /// <summary>
    /// Size of one cell in local units. Tiles, agents, slaves and blocks are all placed at
    /// ((col-1)*tileWidth, -(row-1)*tileHeight) under their parent, so rows grow downward on
    /// screen.
    /// </summary>
    public float tileWidth = 1.6f;
    public float tileHeight = 1.5f;
    /// <summary>
    /// Board size. With at most 9 rows the row part of a tile key is a single digit, so keys such
    /// as "110" (row 1, column 10) stay unique.
    /// </summary>
    private int numcols = 10;
    private int numrows = 6;

    /// <summary>
    /// Levels numbered up to this value are tutorials: they skip loss counting, use the tutorial
    /// win menu and are shown as num-1.
    /// </summary>
    public int numLastTutorial = 5;


    //Speeds
    public float agentSpeed = 5.0f;
    public float agentDSpeed = 3.0f;

    //Private
    private float timeFromTap = 0;

    //Private variables
    private Dictionary<int,int> attempts = new Dictionary<int, int>();
    /// <summary>
    /// Lost compares the per-level count in attempts with this limit and shows the difference as
    /// the remaining retries.
    /// </summary>
    private int maxAttempts = 2;

	/// <summary>
	/// PickAgent and PickTie have no branch in the GameMode setter, so switching to them only
	/// stores the value and raises OnGameMode.
	/// </summary>
	public enum Mode             { Normal, PickTile, PickAgent, PickSlave, PickTie, Action, Transfer, PickFearful};
    public UnityEvent OnGameMode;
    private Mode gameMode;
    /// <summary>
    /// Setting a mode first clears the old highlights and prepares the new ones, and only then
    /// stores the value and raises OnGameMode, so listeners see a board that is already updated.
    /// PickTile, Action and Transfer read focusedAgent, which must be set before switching to them.
    /// </summary>
    public Mode GameMode{
        get{ return gameMode; }
        set{
            // Normal removes ties from every agent and from the map, clears marked tiles and
            // untargets every block.
            if(value == Mode.Normal){
                AgentsBreakAllTies();
                UnMarkPath();
                BlockResetAll();
            } else if (value == Mode.PickFearful){
                UnMarkPath();
                StatePickFearful(true);
            }else if(value == Mode.PickSlave){
                UnMarkPath();
                StatePickSlave(true);
            }else if(value == Mode.PickTile){
                UnMarkPath();
                MarkPath(focusedAgent.tilePosition);
            }else if(value == Mode.Action){
                BlockResetAll();
                UnMarkPath();
                StateAction();
            }else if(value == Mode.Transfer){
                BlockResetAll();
                UnMarkPath();
                StateTransfer();
            }
            gameMode = value;
            OnGameMode.Invoke();
        }
    }

    /// <summary>
    /// The agent whose options the PickTile, Action and Transfer modes compute; tile marking and
    /// error feedback are centred on its tilePosition.
    /// </summary>
    [HideInInspector]
    public Agent focusedAgent;
    /// <summary>
    /// The Register methods keep this map in step with the scene objects, and the marking and hint
    /// code finds a cell's Tile by the matching "Tile_" name. Fields are assigned through the
    /// indexer, which compiles only because TileContent is a class.
    /// </summary>
    private Dictionary<string, TileContent> tileMap;
    public LevelInfo levelInfo;
    /// <summary>
    /// Raw comma-separated person indexes from the scene parameters, passed on unchanged when the
    /// level is replayed.
    /// </summary>
    string strExtraAgents;
    List<Person> extraAgents;
    /// <summary>
    /// Person indexes, held as strings, that count as freed. The list starts from the saved value
    /// and is written back by YouWinDo, Lost and LostComplete.
    /// </summary>
    List<string> liberated;

    /// <summary>
    /// Both arrays are indexed by artSet-1, one for the board background and one for the level
    /// badge on the pause menu.
    /// </summary>
    public Sprite[] bgSprites, levelAreaSprite;

    //Question menu
    public Text questionText;
    public GameObject optionPrefab, qOptionsPanel;
    public GameObject questionAskSet, questionWinSet, questionLoseSet;

    //Buttons
    public Button timeExtender, replayButton, rescueButton;
    public Text numReplaysShower, numLiberatesShower;
    public Sprite[] flashSprites;


    //Load
    [SerializeField] Text levelNumShower;
    [SerializeField] TextMeshProUGUI levelNameShower;
    [SerializeField] Button buttonToGameOver;
    public GameObject lostSubPanel, wonSubPanel;

    int numReplays = 0;
    public int numSpecialLiberated = 0;
    public int numInfographics = 0;
    public int numSlaves = 0, numAgents = 0;
    int count_slaves = 0, count_lost_agents = 0, count_extra_agents = 0;

    public Text lostTextRemain, lostTextAdditional;
    public Text wonTextAwards, wonTextLiberated;
    public GameObject wonRewardImage;
    public Menu wonTutorialMenu;
    public Menu lostTutorialMenu;

    public AudioClip clipWon;
    public AudioClip clipLost;
    public AudioClip audioClipError;
    /// <summary>
    /// Setting true disables the button found by the name SpecialLiberate; setting false leaves the
    /// button as it is.
    /// </summary>
    [HideInInspector] public bool liberateUsed = false;
    public int numberWalking;
    public bool LiberateUsed
    {
        get { return this.liberateUsed; }
        set
        {
            if (value == true)
            {
                GameObject.Find("SpecialLiberate").GetComponent<Button>().interactable = false;
            }
            liberateUsed = value;
        }
    }

    public SpriteRenderer flashImage;

    /// <summary>
    /// While true, Update ignores presses on agents, blocks and tiles, but buttons and tutorial
    /// boxes still react.
    /// </summary>
    [SerializeField] bool paused = false;
    public bool Paused{
        get {return paused;}
    }

    /// <summary>
    /// The time extender can succeed once per level load; DoExtendTime and OpenRescueQuestion both
    /// check this flag.
    /// </summary>
    bool timeExtended = false;
    /// <summary>
    /// Guards that make Lost and YouWin build their menus only once, even if they are called
    /// repeatedly.
    /// </summary>
    bool currentlyLosing = false;
    bool currentlyWinning = false;

    /// <summary>
    /// Awake runs before Start, so the scene parameters, saved counters and levelInfo are ready
    /// when Start builds the board.
    /// </summary>
    void Awake(){
        if(instance == null) {
            instance = this;
        }else if(instance != this) {
            Destroy(gameObject);
        }

        tileMap = new Dictionary<string, TileContent>();
        string strLevel = Scenes.getParam("level_number");

        // Each non-empty entry must parse as an integer, or Int32.Parse throws. Empty entries,
        // such as those from an empty parameter, are skipped.
        strExtraAgents = Scenes.getParam("extra_agents");
        string[] arrExtraAgents = strExtraAgents.Split(',');
        extraAgents = new List<Person>();
        foreach (string str in arrExtraAgents)
        {
            if (str.Length == 0)
                continue;
            int personIndex = Int32.Parse(str);
            // Indexes 0 to 3 are skipped, so only people from index 4 upward become extra agents.
            if (personIndex >= 4)
                extraAgents.Add(People.list[personIndex]);
        }

        //Init
        string[] tmp = Save.GetString(Save.Str.liberated, "0,1,2,3").Split(',');
        // Without a saved value, the freed list starts as the four indexes 0 to 3.
        liberated = tmp.ToList();
        
        int level;
        // A missing or non-numeric parameter leaves level at 0, and the next statement turns 0
        // into level 1.
        Int32.TryParse(strLevel,out level);
        //Deafult level is 1
        level = level == 0 ? 1 : level;

        levelInfo = RescueLevels.Get(level);

        I18n.HazDiccionario("en");

        numReplays = Save.GetInt(Save.Int.special_replays, 0);
        numSpecialLiberated = Save.GetInt(Save.Int.special_liberates, 0);
        numInfographics = Save.GetInt(Save.Int.num_infographics, 0);

        // Adds an entry for this level, so Lost can increment it without a missing-key error.
        attempts = Save.GetAttempts();
        if(!attempts.ContainsKey(levelInfo.num))
            attempts.Add(levelInfo.num,0);
    }

    void Start(){

        //ArtSet
        int bgindex = levelInfo.artSet - 1;
        // artSet is 1-based, so artSet 1 selects bgSprites[0].
        background.sprite = bgSprites[bgindex];

        // Art set 2 shows snow and art set 3 shows leaves. For any other set, only one running
        // generator is stopped, and snow is checked first.
        if(levelInfo.artSet == 2){
            snowGenerator.SetActive(true);
            snowGenerator.GetComponent<ParticleSystem>().Play();
        }else if(levelInfo.artSet == 3){
            leavesGenerator.SetActive(true);
            leavesGenerator.GetComponent<ParticleSystem>().Play();
        }else if(!snowGenerator.GetComponent<ParticleSystem>().isStopped){
            snowGenerator.GetComponent<ParticleSystem>().Stop();
        }else if(!leavesGenerator.GetComponent<ParticleSystem>().isStopped){
            leavesGenerator.GetComponent<ParticleSystem>().Stop();
        }

        BuildBoard();

        if(numReplays > 0){
            GameObject.Find("SpecialReplay").GetComponent<Button>().interactable = true;
        }

        // Only agents that exist now are subscribed; EnableTimeExtender unsubscribes all of them
        // after the first activation.
        foreach(Agent a in FindObjectsOfType < Agent >()){
            a.OnMakeActive += EnableTimeExtender;
        }

        if(levelInfo.artSet == 2){
            Color _color = new Color(47f / 255f, 106f / 255f, 176f / 255f, 1f);
            levelNumShower.color = _color;
            levelNameShower.faceColor = _color;
        }

        // Tutorial levels show num-1 and later levels restart the count. With numLastTutorial 5,
        // level 3 shows 2 and level 8 shows 3.
        int displayNum = levelInfo.num <= numLastTutorial ? levelInfo.num - 1 : levelInfo.num - numLastTutorial;
        levelNumShower.text = I18n.Trad("LEVEL ") + displayNum;
        levelNameShower.text = levelInfo.name;
        numLiberatesShower.text = numSpecialLiberated.ToString();
        numReplaysShower.text = NumReplays.ToString();

        //Desactivar algunos menus si es de los primeros niveles
        if(levelInfo.num < 6){
            // Levels 1 to 5 hide the time extender, replay and rescue buttons. This test uses the
            // literal 6, not numLastTutorial.
            timeExtender.gameObject.SetActive(false);
            replayButton.gameObject.SetActive(false);
            rescueButton.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Starting this coroutine runs the first increment at once, so timeFromTap is already 1 when
	/// Update continues. It then adds 1 per frame, 31 increments in all, and resets to 0. A second
	/// press while it runs starts another copy that adds to the same counter.
	/// </summary>
	IEnumerator NonDragTime(){
        for(int i = 0; i <= 30; i++){
            timeFromTap ++;
            yield return null;
        }
        timeFromTap = 0;
	}

    /// <summary>
    /// A press raycasts at the pointer and calls OnPressed on one chosen object. A release raycasts
    /// again and calls OnUp only when timeFromTap is below 0.1.
    /// </summary>
    void Update(){
        if(Input.GetMouseButtonDown(0)) {
            // A ray with zero direction returns every 2D collider that overlaps the pointer's
            // world point.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity);
            if(hits.Length != 0){
                
                StartCoroutine(NonDragTime());
                if(hits.Length == 1){
                    GameObject objTouched = hits[0].collider.gameObject;
                    // Equals(null) uses the UnityEngine.Object override, which also reports true
                    // for a destroyed object.
                    if(objTouched.Equals(null)) return;

                    // Handlers are checked in a fixed priority: Boton, TutorialBox, then Agent,
                    // Block and Tile, the last three only when not paused. Only the first match
                    // receives the press.
                    if(objTouched.GetComponent < Boton > () != null) objTouched.GetComponent < Boton > ().OnPressed();
                    else if(objTouched.GetComponent < TutorialBox > () != null) objTouched.GetComponent < TutorialBox > ().OnPressed();
                    else if((objTouched.GetComponent < Agent > () != null) && !paused) objTouched.GetComponent < Agent > ().OnPressed();
                    else if((objTouched.GetComponent < Block > () != null) && !paused) objTouched.GetComponent < Block > ().OnPressed();
                    else if((objTouched.GetComponent < Tile > () != null) && !paused) objTouched.GetComponent < Tile > ().OnPressed(); 
                }else{
                    //Uso la layer para determinar cual es el que mas le importa al usuario
                    int n = 0;
                    // With several hits, the one on the highest layer number wins. On equal layers
                    // the earlier hit stays, and if every hit is on layer 0 the first is used.
                    // Example: hits on layers 0, 5 and 5 pick index 1.
                    int number = 0;
                    float layer = 0f;
                    foreach(RaycastHit2D hit in hits){
                        if(hit.collider.gameObject.layer > layer) {
                            layer = hit.collider.gameObject.layer;
                            number = n;
                        }
                       
                        n++;
                    }
                    GameObject objTouched = hits[number].collider.gameObject;
                    if(objTouched.Equals(null)) return;

                    if(objTouched.GetComponent < Boton > () != null) objTouched.GetComponent < Boton > ().OnPressed();
                    else if(objTouched.GetComponent < TutorialBox > () != null) objTouched.GetComponent < TutorialBox > ().OnPressed();
                    else if((objTouched.GetComponent < Agent > () != null) && !paused) objTouched.GetComponent < Agent > ().OnPressed();
                    else if((objTouched.GetComponent < Block > () != null) && !paused) objTouched.GetComponent < Block > ().OnPressed();
                    else if((objTouched.GetComponent < Tile > () != null) && !paused) objTouched.GetComponent < Tile > ().OnPressed(); 
                }

            }
        } else if(Input.GetMouseButtonUp(0)) {
            // timeFromTap only holds whole numbers, so this test passes only at 0: either no press
            // has started NonDragTime, or its 31 frames have run out. A release within those
            // frames is dropped.
            if(timeFromTap < 0.1f) {
                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity);
                if(hits.Length != 0){
                    if(hits.Length == 1){
                        GameObject objTouched = hits[0].collider.gameObject;
                        if(objTouched.Equals(null)) return;
                        // Release handling has no paused check, and only Boton, Agent and Tile
                        // receive OnUp.
                        if(objTouched.GetComponent < Boton > () != null) objTouched.GetComponent < Boton > ().OnUp();
                        else if(objTouched.GetComponent < Agent > () != null) objTouched.GetComponent < Agent > ().OnUp();
                        else if(objTouched.GetComponent < Tile > () != null) objTouched.GetComponent < Tile > ().OnUp();
                    }else{
                        //Uso la layer para determinar cual es el que mas le importa al usuario
                        int n = 0;
                        int number = 0;
                        float layer = 0f;
                        foreach(RaycastHit2D hit in hits){
                            if(hit.collider.gameObject.layer > layer) {
                                layer = hit.collider.gameObject.layer;
                                number = n;
                            }
                           
                            n++;
                        }
                        
                        GameObject objTouched = hits[number].collider.gameObject;
                        if(objTouched.Equals(null)) return;
                        if(objTouched.GetComponent < Boton > () != null) objTouched.GetComponent < Boton > ().OnUp();
                        else if(objTouched.GetComponent < Agent > () != null) objTouched.GetComponent < Agent > ().OnUp();
                        else if(objTouched.GetComponent < Tile > () != null) objTouched.GetComponent < Tile > ().OnUp();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every assignment saves the count and refreshes its label. Reaching 0 disables the replay
    /// button, but a later increase does not enable it again.
    /// </summary>
    public int NumReplays{
        get {return numReplays;}
        set{
            numReplays = value;
            Save.SetInt(Save.Int.special_replays, numReplays);
            if(numReplays == 0){
                replayButton.interactable = false;
            }
            numReplaysShower.text = numReplays.ToString();
        }
    }

    /// <summary>
    /// The map must exist before agents and slaves are added, since they write their cells.
    /// AddSlaves places the extra agents last, so they only take cells still left empty.
    /// </summary>
    private void BuildBoard(){
        //Mapa
        BuildMap();

        //Board
        BuildTileSet(4);

        //new
        AddAgents();

        //deserializar los slaves
        AddSlaves();

    }

    /// <summary>
    /// Adds one Empty entry per cell, 60 for a 6 by 10 board. Dictionary.Add throws if this runs
    /// twice on the same map.
    /// </summary>
    private void BuildMap(){
        //tileMap
        int col = 1;
        // Keys are the row digits followed by the column digits, for example "35" for row 3,
        // column 5.
        for(int row = 1; row <= numrows; row++){
            col = 1;
            for(col = 1; col <= numcols; col++){
                string key = row.ToString() + col.ToString();
                tileMap.Add(key, new TileContent(TileContent.Type.Empty,0));
            }
        }
    }

    /// <summary>
    /// Logs every key with its personIndex as one comma-joined line, in the form "11:0,12:0".
    /// </summary>
    public void PrintMap(){
        //print tileMap
        List<string> lineas = new List<string>();
        foreach(KeyValuePair < string, TileContent > entry in tileMap)
        {
            lineas.Add(entry.Key + ":" + entry.Value.personIndex);
        }
        Debug.Log(string.Join(",",lineas));
    }

    /// <summary>
    /// Creates one tile per cell. Example with the default sizes: row 2, column 3 lands at (3.2,
    /// -1.5).
    /// </summary>
    private void BuildTileSet(int param){
        int col = 1;
        int row = 1;
        float xPos = 0f, yPos = 0f;
        for(row = 1; row <= numrows; row++) {
            xPos = 0f;
            for(col = 1; col <= numcols; col++) {
                var pos = new Vector2(xPos, yPos);

                //Instancia de tile
                var objTile = Instantiate(tile, tileSet.transform);
                objTile.transform.localPosition = pos;
                // The name uses the same row-then-column digits as the tileMap key;
                // GameObject.Find in MarkPath, UnMarkPath and HintLiberation depends on this.
                objTile.name = "Tile_" + row + col;
                objTile.GetComponent < Tile > ().tilePosition = new TilePosition(col, row);
                objTile.GetComponent < Tile > ().setNum = levelInfo.artSet;
                objTile.GetComponent < Tile > ().SetSprite();

                xPos += tileWidth;
            }
            yPos -= tileHeight;
        }

    }

    /// <summary>
    /// Spawns the level's fixed agents as Passive. Each copies the level timers and the person's
    /// name, index and gender, and its cell is recorded as Agent with that person index.
    /// levelInfo.agents maps a cell to an index into People.list.
    /// </summary>
    private void AddAgents(){
        Dictionary<TilePosition, int> agentsPosition = levelInfo.agents;

        float xPos = 0f, yPos = 0f;
        int i = 1;
        foreach(KeyValuePair < TilePosition, int > entry in agentsPosition)
        {
            TilePosition tpCandidate = entry.Key;
            // Same cell-to-position formula as BuildTileSet, so each agent sits on its tile.
            xPos = ((tpCandidate.c - 1) * tileWidth);
            yPos = -1 * ((tpCandidate.r - 1) * tileHeight);


            //Instancia de agente
            var objAgent = Instantiate(agent, agentSet.transform);
            var pos = new Vector2(xPos, yPos);
            objAgent.transform.localPosition = pos;
            Person person = People.list[entry.Value];

            Agent mshAgent = objAgent.GetComponent < Agent > ();
            mshAgent.tilePosition = tpCandidate;
            mshAgent.state = Agent.State.Passive;
            objAgent.name = "Agent" + (i);
            mshAgent.maxSeconds = levelInfo.maxSeconds;
            mshAgent.maxSecondsD = levelInfo.maxSecondsD;
            mshAgent.nickName = person.name;
            mshAgent.personIndex = person.index;
            mshAgent.SetGender(person.gender);

            //actualizo el tilemap
            TileContent tileContent = new TileContent(TileContent.Type.Agent, person.index);
            tileMap[tpCandidate.r + "" + tpCandidate.c] = tileContent;
            numAgents++;
            i++;
        }
    }

    /// <summary>
    /// Blocks are placed at z 1 and recorded as Block with person index 0. Slaves are agents turned
    /// by MakeSlave and recorded as Slave with their person index. Entries of any other type are
    /// ignored.
    /// </summary>
    private void AddSlaves(){
        Dictionary<TilePosition, TileContent> objects = levelInfo.objects;

        float xPos = 0f, yPos = 0f;
        int n = 1;
        int j = 1;
        foreach(KeyValuePair < TilePosition, TileContent > entry in objects)
        {
            if(entry.Value.type == TileContent.Type.Block) {
                TilePosition tpCandidate = entry.Key;
                xPos = ((tpCandidate.c - 1) * tileWidth);
                yPos = -1 * ((tpCandidate.r - 1) * tileHeight);

                //Instancia de block
                var pos = new Vector3(xPos, yPos, 1);
                // Blocks share the agents' parent, so FindObjectsOfType<Block> and the agent
                // searches both see them.
                var objBlock = Instantiate(blockPrefab, agentSet.transform);
                objBlock.transform.localPosition = pos;
                objBlock.name = "Block" + (j);
                objBlock.GetComponent < Block > ().tilePosition = entry.Key;

                //actualizo el tilemap
                TileContent tileContent = new TileContent(TileContent.Type.Block, 0);
                tileMap[tpCandidate.r + "" + tpCandidate.c] = tileContent;
                j++;
            } else if(entry.Value.type == TileContent.Type.Slave) {
                //Nivel 1
                TilePosition tpCandidate = entry.Key;
                xPos = ((tpCandidate.c - 1) * tileWidth);
                yPos = -1 * ((tpCandidate.r - 1) * tileHeight);

                //Instancia de agente
                var objAgent = Instantiate(agent, agentSet.transform);
                var pos = new Vector2(xPos, yPos);
                objAgent.transform.localPosition = pos;
                Person person = People.list[entry.Value.personIndex];

                Agent mshAgent = objAgent.GetComponent < Agent > ();
                mshAgent.tilePosition = tpCandidate;
                mshAgent.nickName = person.name;
                mshAgent.personIndex = person.index;
                mshAgent.MakeSlave();
                mshAgent.SetGender(person.gender);

                objAgent.name = "Slave" + (n);

                //posiciones en xy
                xPos += tileWidth;
                yPos -= tileHeight;

                //actualizo el tilemap
                TileContent tileContent = new TileContent(TileContent.Type.Slave, person.index);
                tileMap[tpCandidate.r + "" + tpCandidate.c] = tileContent;

                // count_slaves counts slaves placed at build time; numSlaves is a separate field.
                count_slaves++;
                n++;
            }

        }

        // Runs after blocks and slaves are in the map, so extra agents can only take cells that
        // are still Empty.
        AddAgentsExtra();

    }

    /// <summary>
    /// For each extra agent, picks random cells until one is Empty in tileMap and not already
    /// chosen in this call. If a search gives up, fewer cells than people are found, and the people
    /// at the end of extraAgents are not placed.
    /// </summary>
    private void AddAgentsExtra(){
        List<TilePosition> extraTps = new List<TilePosition>();
        for (int i = 0; i < extraAgents.Count; i++)
        {
            bool found = false;
            int c = 0;
            while (!found)
            {
                // Random.Range with int arguments excludes the upper bound, hence the +1: rows 1
                // to 6 and columns 1 to 10.
                int r = UnityEngine.Random.Range(1, numrows + 1);
                int col = UnityEngine.Random.Range(1, numcols + 1);
                string k = r.ToString() + col.ToString();
                if (tileMap[k].type == TileContent.Type.Empty && !extraTps.Exists(tp => tp.GetKey() == k))
                {
                    found = true;
                    extraTps.Add(new TilePosition(col, r));
                }
                // The counter goes from 0 to 100, so each search makes at most 101 draws.
                if (c == 100)
                    break;
                c++;
            }
        }
        float xPos = 0f, yPos = 0f;
        int j = 1;
        foreach (TilePosition extraTp in extraTps)
        {
            xPos = ((extraTp.c - 1) * tileWidth);
            yPos = -1 * ((extraTp.r - 1) * tileHeight);

            //Instancia de agente
            var objAgent = Instantiate(agent, agentSet.transform);
            var pos = new Vector2(xPos, yPos);
            objAgent.transform.localPosition = pos;
            // Cells are paired with people in list order.
            Person person = extraAgents[j - 1];

            Agent mshAgent = objAgent.GetComponent<Agent>();
            mshAgent.tilePosition = extraTp;
            mshAgent.state = Agent.State.Passive;
            objAgent.name = "Agent" + (j);
            mshAgent.maxSeconds = levelInfo.maxSeconds;
            mshAgent.maxSecondsD = levelInfo.maxSecondsD;
            mshAgent.nickName = person.name;
            mshAgent.personIndex = person.index;

            //actualizo el tilemap
            TileContent tileContent = new TileContent(TileContent.Type.Agent, person.index);
            tileMap[extraTp.r + "" + extraTp.c] = tileContent;
            // Extra agents count toward both numAgents and count_extra_agents.
            numAgents++;
            count_extra_agents++;
            j++;
        }
    }

    /// <summary>
    /// Marks the free straight-line run in the agent's row and column, stopping before the first
    /// occupied cell in each direction; the agent's own cell is never marked. Example: with the
    /// agent at column 5 and columns 2 and 8 occupied, beginHor is 3 and endHor is 7, so columns 3,
    /// 4, 6 and 7 are marked.
    /// </summary>
    public void MarkPath(TilePosition fromTilePosition){
        var markedHor = new List < TilePosition > ();
        var markedVer = new List < TilePosition > ();

        //Left-Right - Fila
        int beginHor = 1, endHor = numcols, beginVer = 1, endVer = numrows;
        // To the left of the agent, the last occupied cell seen wins, so beginHor ends just right
        // of the nearest one. To the right, the first occupied cell ends the scan. The agent's own
        // cell is non-empty, but neither branch applies to it.
        for (int col = 1; col <= numcols; col++) {
            if(tileMap[fromTilePosition.r + "" + col].type != TileContent.Type.Empty) {
                if(col < fromTilePosition.c) {
                    beginHor = (col + 1);
                } else if(col > fromTilePosition.c) {
                    endHor = (col - 1);
                    break;
                }
            }
        }
        for(int col2 = beginHor; col2 <= endHor; col2 ++) {
            if(col2 != fromTilePosition.c) {
                markedHor.Add(new TilePosition(col2, fromTilePosition.r));
                // The marked flag lets UnMarkPath find these tiles later without a scene search
                // per cell.
                tileMap[fromTilePosition.r + "" + col2].marked = true;
            } 
                
        }
        
        //Up-Down - Columna
        for (int row = 1; row <= numrows; row++) {
            // Same scan along the column, with rows in place of columns.
            if(tileMap[row + "" + fromTilePosition.c].type != TileContent.Type.Empty) {
                if(row < fromTilePosition.r) {
                    beginVer = (row + 1);
                } else if(row > fromTilePosition.r) {
                    endVer = (row - 1);
                    break;
                }
            }
        }
        for(int row2 = beginVer; row2 <= endVer; row2 ++) {
            if(row2 != fromTilePosition.r) {
                markedVer.Add(new TilePosition(fromTilePosition.c, row2));
                tileMap[row2 + "" + fromTilePosition.c].marked = true;
            }
        }

        // Visual marking happens after both runs are computed, through the tile names built in
        // BuildTileSet.
        foreach(TilePosition t in markedHor) {
            GameObject.Find("Tile_" + t.r + t.c).GetComponent < Tile > ().Mark();
        }

        foreach(TilePosition t in markedVer) {
            GameObject.Find("Tile_" + t.r + t.c).GetComponent < Tile > ().Mark();
        }
    }

    /// <summary>
    /// Only marked entries are touched, and each gets both the visual UnMark and a cleared flag.
    /// </summary>
    public void UnMarkPath(){
        //Desmarcar tiles
        foreach(KeyValuePair < string, TileContent > entry in tileMap)
        {
            // Only a field of the entry changes, not the dictionary itself, so writing it inside
            // the foreach does not break the enumeration.
            if(entry.Value.marked){
                var key = entry.Key;
                GameObject.Find("Tile_"+key).GetComponent<Tile >().UnMark();
                tileMap[key].marked = false;
            }
        }
    }

    /// <summary>
    /// Returns null for a position off the board instead of throwing, unlike the methods that index
    /// tileMap directly.
    /// </summary>
    public TileContent GetTileContent(TilePosition tp){
        if(tileMap.ContainsKey(tp.r+""+tp.c)){
            return tileMap[tp.r+""+tp.c];
        }
        return null;
    }

    /// <summary>
    /// The Normal branch of the GameMode setter also unmarks, and additionally breaks ties and
    /// untargets blocks.
    /// </summary>
    public void SetToNormal(){
        UnMarkPath();
        GameMode = Mode.Normal;
    }

    //Register
    public void RegisterMove(TilePosition tpFrom, TilePosition tpTo, Agent agent){
        // Writes fresh TileContent objects, so the source cell becomes Empty and any marked flag
        // or ties on either cell are dropped. The destination is recorded as Agent whatever state
        // the agent is in.
        TileContent caselleUscita = new TileContent(TileContent.Type.Empty, 0);
        tileMap[tpFrom.GetKey()] = caselleUscita;

        TileContent caselleEntrata = new TileContent(TileContent.Type.Agent, agent.personIndex);
        tileMap[tpTo.GetKey()] = caselleEntrata;
    }

    /// <summary>
    /// Maps an agent's state to a cell type and stores it in a new TileContent, which clears that
    /// cell's ties.
    /// </summary>
    public void RegisterAgentChange(Agent agent, Agent.State toState){
        //slave, changed agent to Liberated
        TilePosition tp = agent.tilePosition;
        TileContent.Type type;
        // Active and Fearful both count as Agent, Liberated stays Liberated, and every other
        // state, Passive included, is stored as Slave.
        if (toState == Agent.State.Active)
        {
            type = TileContent.Type.Agent;
        }
        else if (toState == Agent.State.Fearful)
        {
            type = TileContent.Type.Agent; //FEAR
        }
        else if (toState == Agent.State.Liberated)
        {
            type = TileContent.Type.Liberated;
        }
        else
        {
            type = TileContent.Type.Slave;
        }
        TileContent content = new TileContent(type, agent.personIndex);
        tileMap[tp.GetKey()] = content;
    }

    public void Pause(bool pause){
        if (pause){
            PauseState(pause);
            MenuManager.OpenMenu(pauseMenu);
            // The badge sprite uses the same artSet-1 index as the background.
            pauseMenu.transform.Find("LevelType").GetComponent<Image>().sprite = levelAreaSprite[levelInfo.artSet - 1];
            iTween.ScaleFrom(pauseMenu.transform.Find("LevelType").gameObject, new Vector3(0.8f, 0.8f, 1f), 0.5f);
        }else{
            PauseState(pause);
            MenuManager.CloseMenu();
        }
    }

    /// <summary>
    /// Pausing stops every agent's timer. Resuming restarts only Active and Fearful agents, so
    /// Passive, Slave and Liberated agents stay stopped.
    /// </summary>
    public void PauseState(bool doPause){
        if(doPause){
            paused = doPause;
            foreach(Agent a in FindObjectsOfType < Agent > ()) {
                a.PauseTimer();
            }
        }else{
            paused = doPause;
            foreach (Agent a in FindObjectsOfType<Agent>())
            {
                if ((a.state == Agent.State.Active || a.state == Agent.State.Fearful))
                    a.StartTimer();
            }
            
        }
    }

    /// <summary>
    /// currentlyWinning makes repeated calls return early. The last level saves the infographic
    /// count and goes to the story scene. Any other level pauses and opens its win menu after 0.8
    /// seconds.
    /// </summary>
    public void YouWin(){
        if(currentlyWinning){
            return;
        }

        currentlyWinning = true;
        // On the last level, progress is reset through GameOverSaves when more than one agent has
        // been lost in total, before the story loads.
        if(levelInfo.num == RescueLevels.Last())
        {
            int oldInfographNumber = Save.GetInt(Save.Int.num_infographics, 0);
            // numInfographics is raised only when this level's number after the tutorials is not
            // below the saved value; either way, the current value is saved.
            if (levelInfo.num - numLastTutorial >= oldInfographNumber)
            {
                numInfographics = levelInfo.num - numLastTutorial;
            }
            Save.SetInt(Save.Int.num_infographics, numInfographics);

            if (Save.GetInt(Save.Int.agents_lost, 0) > 1)
            {
                GameOverSaves();
            }

            Scenes.setParam("load-scene", "Story");
            Scenes.setParam("story_sequence", "5");
            SceneManager.LoadScene("Loading");
            return;
        }
        PauseState(true);

        if (levelInfo.num > numLastTutorial)
        {
            // Invoke calls the method by name, so renaming YouWinDo or YouWinDoTutorial stops the
            // win menu without a compile error.
            Invoke("YouWinDo", 0.8f);
        }
        else
        {
            Invoke("YouWinDoTutorial", 0.8f);
        }
    }

    /// <summary>
    /// Records the newly freed people, raises the saved level and infographic counters, opens the
    /// win menu and drops its panel in with a bounce.
    /// </summary>
    public void YouWinDo(){
        AudioHandler.instance.PlayEffect(clipWon, 1f);

        //Gestionar la cantidad de liberados
        List<string> arrLibTemp = new List<string>(liberated);
        // Each Liberated agent's index is added only if it is not already freed, so
        // count_liberated counts only people new to the list.
        Agent[] agents = FindObjectsOfType < Agent > ();
        int count_liberated = 0;
        foreach (Agent agent in agents)
        {
            if (agent.state == Agent.State.Liberated && !arrLibTemp.Contains(agent.personIndex.ToString()))
            {
                arrLibTemp.Add(agent.personIndex.ToString());
                count_liberated++;
            }
        }
        string strLib = string.Join(",", arrLibTemp);
        Save.SetString("liberated", strLib);

        // level_current only moves forward, so replaying an earlier level keeps the furthest level
        // reached.
        int level_saved = Save.GetInt("level_current", 0);
        if(levelInfo.num > level_saved){
            Save.SetInt("level_current", levelInfo.num);
        }

        // Example with numLastTutorial 5: winning level 8 sets the count to 3 if it was lower.
        if(levelInfo.num - numLastTutorial > numInfographics){
            numInfographics = levelInfo.num - numLastTutorial;
            Save.SetInt(Save.Int.num_infographics, numInfographics);
        }

        wonTextLiberated.text = count_liberated.ToString();
        MenuManager.OpenMenu(winMenu);

        //animation
        var panelPosOut = new Vector2(0f, 1080f);
        var panelPosIn = wonSubPanel.GetComponent<RectTransform>().anchoredPosition;
        wonSubPanel.GetComponent<RectTransform>().anchoredPosition = panelPosOut;
        // Tutorial levels relabel the button and replace its listeners so that it opens the
        // tutorial list.
        wonSubPanel.transform.Find("WonActionButton").gameObject.GetComponentInChildren<Text>().text = levelInfo.num <= numLastTutorial ? "Tutoriales" : "To levels";
        if(levelInfo.num <= numLastTutorial){
            wonSubPanel.transform.Find("WonActionButton").GetComponent<Button>().onClick.RemoveAllListeners();
            wonSubPanel.transform.Find("WonActionButton").GetComponent<Button>().onClick.AddListener(delegate {
                RescueScene.instance.GotoLevelsTutorials();
            });
        }

        // The panel drops from y 1080 to its laid-out position. iTween calls WonAnimateStep on
        // this object with each interpolated Vector2.
        iTween.ValueTo(wonSubPanel, iTween.Hash(
                "from", panelPosOut,
                "to", panelPosIn,
                "delay", (.2f),
                "time", (1f),
                "easetype", iTween.EaseType.easeOutBounce,
                "onupdatetarget", gameObject,
                "onupdate", "WonAnimateStep"
        ));



        // Rewards are indexed from the first level after the tutorials: with numLastTutorial 5,
        // level 6 shows list[0].
        wonRewardImage.GetComponent<Image>().sprite = Infograph.instance.list[levelInfo.num - numLastTutorial - 1].sprite;
    }

    /// <summary>
    /// Saves the level the same way as YouWinDo but skips the freed list and infographics, and
    /// slides the tutorial panel in from 10 units above.
    /// </summary>
    public void YouWinDoTutorial(){
        AudioHandler.instance.PlayEffect(clipWon, 1f);

        int level_saved = Save.GetInt("level_current", 0);
        if (levelInfo.num > level_saved)
        {
            Save.SetInt("level_current", levelInfo.num);
        }

        MenuManager.OpenMenu(wonTutorialMenu);

        var panel = wonTutorialMenu.transform.Find("Panel").gameObject;
        var panelPos = panel.transform.position;
        iTween.MoveFrom(panel, new Vector3(panelPos.x, panelPos.y+10f, panelPos.z),1f);
    }

    /// <summary>
    /// After the last tutorial, the Levels scene loads at once. Otherwise the next tutorial loads
    /// through the Loading scene with no extra agents.
    /// </summary>
    public void GoToNextTutorial(){
        int next_level = levelInfo.num + 1;
        if(next_level > numLastTutorial){
            SceneManager.LoadScene("Levels");
        }else{
            Dictionary<string,string> dictParams = new Dictionary<string,string>(){
                {"level_number", next_level.ToString()},
                {"extra_agents", ""},
                {"load-scene", "Rescue"}
            };
            Scenes.setParams(dictParams);
            SceneManager.LoadScene("Loading");
        }
    }

    /// <summary>
    /// Receives each step of the bounce tween started in YouWinDo.
    /// </summary>
    public void WonAnimateStep(Vector2 position){
        wonSubPanel.GetComponent<RectTransform>().anchoredPosition = position;
    }

    /// <summary>
    /// Applies one float as a uniform scale, for a tween that drives the reward image.
    /// </summary>
    public void WonAnimateReward(float x)
    {
        wonRewardImage.GetComponent<RectTransform>().localScale = new Vector2(x, x);
    }

    /// <summary>
    /// True only when all four orthogonal neighbours are recorded as Agent, which includes Fearful
    /// agents but not Liberated ones.
    /// </summary>
    public bool EvaluateIfLiberated(Agent slave){
        TilePosition tp = slave.tilePosition;
        int count = 0;
        // arriba
        string hasA = (tp.r - 1) + "" + tp.c;
        // A neighbour off the board has no key, so a slave on an edge or corner can never reach 4.
        // Example: for row 1, the cell above is key "0" plus the column, which is never in the
        // map.
        if(tileMap.ContainsKey(hasA)){
            if(tileMap[hasA].type == TileContent.Type.Agent)
                count++;
        }
        // derecha
        string hasB = tp.r+"" + (tp.c+1);
        if(tileMap.ContainsKey(hasB)){
            if(tileMap[hasB].type == TileContent.Type.Agent)
                count++;
        }
        // abajo
        string hasC = (tp.r + 1) + "" + tp.c;
        if(tileMap.ContainsKey(hasC)){
            if(tileMap[hasC].type == TileContent.Type.Agent)
                count++;
        }
        // asquierda
        string hasD = tp.r+"" + (tp.c-1);
        if(tileMap.ContainsKey(hasD)){
            if(tileMap[hasD].type == TileContent.Type.Agent)
                count++; 
        }
        if(count == 4)
            return true;
        return false;
    }

    /// <summary>
    /// numSlaves is only read in this class, here and in the loss text, so the win depends on it
    /// being brought to 0 elsewhere.
    /// </summary>
    public void EvaluateIfWon(){
        if (numSlaves == 0) {
            YouWin();
        }
    }

    /// <summary>
    /// Turning on targets only Fearful agents, while turning off clears IsTarget on every agent.
    /// </summary>
    public void StatePickAgent(bool ison){
        if(ison){
            foreach (Agent agent in FindObjectsOfType<Agent>())
            {
                if (agent.state == Agent.State.Fearful)
                    agent.IsTarget = true;
            }
               
        }else{
            foreach (Agent agent in FindObjectsOfType<Agent>())
            {
                    agent.IsTarget = false;
            }
        }
    }

    /// <summary>
    /// Turning off clears IsTarget only on agents that are currently Slave.
    /// </summary>
    public void StatePickSlave(bool ison){
        if(ison){
            //Habilitar solamente los que son esclavos
            foreach (Agent agent in FindObjectsOfType<Agent>())
            {
                if (agent.state == Agent.State.Slave)
                    agent.IsTarget = true;
            }
               
        }else{
            foreach (Agent agent in FindObjectsOfType<Agent>())
            {
                if (agent.state == Agent.State.Slave)
                    agent.IsTarget = false;
            }
               
        }
    }

    /// <summary>
    /// Used by the PickFearful mode. Turning off clears IsTarget only on agents that are currently
    /// Fearful.
    /// </summary>
    public void StatePickFearful(bool ison){
        if(ison){
            foreach (Agent agent in FindObjectsOfType<Agent>())
            {
                if (agent.state == Agent.State.Fearful)
                    agent.IsTarget = true;
            }
               
        }else{
            foreach (Agent agent in FindObjectsOfType<Agent>())
            {
                if (agent.state == Agent.State.Fearful)
                    agent.IsTarget = false;
            }
               
        }
    }

    /// <summary>
    /// Ties the focused agent to every agent on a diagonal neighbour, then targets blocks that such
    /// a pair can reach, and finally checks the orthogonal neighbours for slaves that are ready to
    /// be freed.
    /// </summary>
    public void StateAction(){
        List<TilePosition> options = new List<TilePosition>();

        //Generar la lista de posiciones vecinas
        TilePosition tp = focusedAgent.tilePosition;

        // The 3 by 3 window around the agent is clipped to the board, so an agent in row 1 scans
        // only rows 1 and 2.
        int r1 = tp.r > 1 ? (tp.r - 1) : 1;
        int c1 = tp.c > 1 ? (tp.c - 1) : 1;
        int r2 = tp.r < numrows ? (tp.r + 1) : numrows;
        int c2 = tp.c < numcols ? (tp.c + 1) : numcols;


        // Both coordinates must differ, so only the up to four diagonal cells are checked here.
        for (int r = r1; r <= r2; r++){
            if (r != tp.r)
            {
                for (int c = c1; c <= c2; c++)
                {
                    // Fearful agents are recorded as Agent, so they also qualify as partners.
                    if (c != tp.c && tileMap[r + "" + c].type == TileContent.Type.Agent)
                    {
                        TilePosition elposible = new TilePosition(c, r);
                        options.Add(elposible);

                        focusedAgent.TieTo(elposible);
                    }
                }
            }
        }


        //Agregamos la opcion solo si alguno de ellos es libre
        if (options.Count == 0)
        {
            // With no diagonal partner, the error feedback plays and nothing else is targeted.
            StartCoroutine(CannotTransfer());
            return;
        }

        Agent[] agents = FindObjectsOfType < Agent > ();
        Block[] blocks = FindObjectsOfType < Block > ();

        //Calcular que seria el objetivo en cada uno de los tiles
        foreach (TilePosition tpCandidate in options)
        {

            //calcular a donde esta mirando tpCandidate
            TilePosition[] seeToTargets = CalculateActionTargets(tp, tpCandidate);

            // Example: the focused agent at row 3, column 4 with a partner at row 2, column 5
            // yields row 2, column 4 and row 3, column 5, the other two corners of their 2 by 2
            // square.
            foreach (TilePosition tpSee in seeToTargets)
            {
                // Both corners share a row or column with an agent on the board, so the key always
                // exists.
                if(tileMap[tpSee.r + "" + tpSee.c].type == TileContent.Type.Block)
                {
                    //Hacer target al otro. 
                    foreach(Block block in blocks)
                    {
                        if(block.tilePosition.GetKey() == tpSee.r + "" + tpSee.c){
                            block.IsTarget = true;
                        }
                    }
                }
            }

        }

        bool liberar = false;
        for (int r = r1; r <= r2; r++){
            for (int c = c1; c <= c2; c++){
                // Only the four orthogonal neighbours are tested for slaves.
                if ((c == tp.c || r == tp.r) && !(r == tp.r && c == tp.c)){
                    if (tileMap[r + "" + c].type == TileContent.Type.Slave) {
                        foreach (Agent agent in agents) {
                            // The slave's agent is found by the person index stored in its cell.
                            if(agent.personIndex == tileMap[r + "" + c].personIndex) {
                                // A ready slave is targeted and shows its team union; otherwise
                                // HintLiberation highlights the cells around it.
                                if(instance.EvaluateIfLiberated(agent)) {
                                    agent.IsTarget = true;
                                    agent.ShowTeamUnion(true);
                                    liberar = true;
                                } else {
                                    HintLiberation(new TilePosition(c,r));
                                }
                            }
                        }
                    }
                }
            }
        }

        // The liberate sign is shown once if any neighbouring slave is ready.
        if (liberar) {
            focusedAgent.ShowLiberateSign();
        }
    }

    /// <summary>
    /// Calls Hint on each orthogonal neighbour of the slave's cell that lies on the board, whether
    /// it is occupied or not, and finds each Tile by name.
    /// </summary>
    void HintLiberation(TilePosition tp) {
        List<TilePosition> tileposition = new List<TilePosition>();

        //Nos salen movimientos por los cuatro lados
        if(tp.r - 1 > 0) {
            tileposition.Add(new TilePosition(tp.c, tp.r - 1));
        }

        if (tp.r + 1 <= numrows)
        {
            tileposition.Add(new TilePosition(tp.c, tp.r + 1));
        }

        if(tp.c - 1 > 0) {
            tileposition.Add(new TilePosition(tp.c - 1, tp.r));
        }

        if (tp.c + 1 <= numcols)
        {
            tileposition.Add(new TilePosition(tp.c + 1, tp.r));
        }

        foreach(TilePosition tpaux in tileposition)
        {
            Tile tiletarget = GameObject.Find("Tile_" + tpaux.r + tpaux.c).GetComponent<Tile>();
            tiletarget.Hint(); 
        }
    }

    /// <summary>
    /// Returns the two cells orthogonally adjacent to both positions when otherTp is diagonal to
    /// mainTp. Any position pair that is not diagonal falls into the last branch.
    /// </summary>
    private TilePosition[] CalculateActionTargets(TilePosition mainTp, TilePosition otherTp){
        var dx = 0;
        var dy = 0;
        // dy is 1 when the other position has a smaller row, so it lies above; dx is 1 when it
        // lies to the right.
        if(mainTp.r > otherTp.r){
            dy = 1;
        } else if (mainTp.r < otherTp.r){
            dy = -1;
        }
        if (mainTp.c > otherTp.c){
            dx = -1;
        }else if(mainTp.c < otherTp.c){
            dx = 1;
        }
        TilePosition[] options;
        // Other above-right: the results are the cell above mainTp and the cell to its right.
        if(dx == 1 && dy == 1){
            options = new TilePosition[]{
                new TilePosition(otherTp.c - 1, otherTp.r),
                new TilePosition(otherTp.c, otherTp.r + 1)
            };
        }else if(dx == -1 && dy == 1){
            options = new TilePosition[]{
                new TilePosition(otherTp.c + 1, otherTp.r),
                new TilePosition(otherTp.c, otherTp.r + 1)
            };
        }else if(dx == -1 && dy == -1){
            options = new TilePosition[]{
                new TilePosition(otherTp.c, otherTp.r - 1),
                new TilePosition(otherTp.c + 1, otherTp.r)
            };
        }else{
            options = new TilePosition[]{
                new TilePosition(otherTp.c, otherTp.r - 1),
                new TilePosition(otherTp.c - 1, otherTp.r)
            };
        }
        return options;
    }

    /// <summary>
    /// Scans all eight neighbours. Each cell recorded as Agent whose agent is Fearful gets a
    /// transfer tie from the focused agent and becomes a target. If there are none, the error
    /// feedback plays.
    /// </summary>
    public void StateTransfer() {
        List<TilePosition> options = new List<TilePosition>();

        //Generar la lista de posiciones vecinas
        TilePosition tp = focusedAgent.tilePosition;


        int r1 = tp.r > 1 ? (tp.r - 1) : 1;
        int c1 = tp.c > 1 ? (tp.c - 1) : 1;
        int r2 = tp.r < numrows ? (tp.r + 1) : numrows;
        int c2 = tp.c < numcols ? (tp.c + 1) : numcols;

        for (int r = r1; r <= r2; r++){
            for (int c = c1; c <= c2; c++){
                if (!(c == tp.c && r == tp.r)){
                    if (tileMap[r + "" + c].type == TileContent.Type.Agent){
                        int agentIndex = tileMap[r + "" + c].personIndex;
                        // The map and the scene must agree on which person stands on which cell,
                        // since the agent is looked up by the index stored in the cell.
                        Agent agent = FindAgentByPersonIndex(agentIndex);
                        if (agent.state == Agent.State.Fearful)
                        { // Fear
                            options.Add(new TilePosition(c, r));
                            focusedAgent.TieTransferTo(agent.tilePosition);
                            //Y a mi... debo mostrar el target
                            agent.IsTarget = true;
                        } 

                    }
                }
            }
        }


        //Agregamos la opcion solo si alguno de ellos es libre
        if (options.Count == 0) {
            StartCoroutine(CannotTransfer());
        }
    }

    /// <summary>
    /// Plays the error sound and sets Error(true) on the diagonal neighbours of the focused agent
    /// that lie on the board, waits 0.7 seconds, then clears the error on the same tiles.
    /// </summary>
    IEnumerator CannotTransfer() {
        AudioHandler.instance.PlayEffect(audioClipError, 0.2f);

        TilePosition tp = focusedAgent.tilePosition;
        List<TilePosition> etps = new List<TilePosition>();
        //Nos salen movimientos por los cuatro lados
        if(tp.r - 1 > 0 && tp.c - 1 > 0) {
            etps.Add(new TilePosition(tp.c - 1, tp.r - 1));
        }
        if (tp.r - 1 > 0 && tp.c + 1 <= numcols)
        {
            etps.Add(new TilePosition(tp.c + 1, tp.r - 1));
        }
        if (tp.r + 1 <= numrows && tp.c - 1 > 0)
        {
            etps.Add(new TilePosition(tp.c - 1, tp.r + 1));
        }
        if (tp.r + 1 <= numrows && tp.c + 1 <= numcols)
        {
            etps.Add(new TilePosition(tp.c + 1, tp.r + 1));
        }

        //Hacer un arreglo dic
        Tile[] tiles = FindObjectsOfType<Tile>();
        //Hacer error a etps
        foreach (TilePosition etp in etps) {
            // Tiles are matched by tilePosition rather than by name, using the array fetched
            // before the wait.
            foreach (Tile t in tiles) {
                if (t.tilePosition.r == etp.r && t.tilePosition.c == etp.c) {
                    t.Error(true);
                }
            }
        }
        // The coroutine keeps running while the game is paused, because WaitForSeconds is not tied
        // to this class's paused flag.
        yield return new WaitForSeconds(0.7f);
        foreach (TilePosition etp in etps) {
            foreach (Tile t in tiles) {
                if (t.tilePosition.r == etp.r && t.tilePosition.c == etp.c) {
                    t.Error(false);
                }
            }
        }
    }

    /// <summary>
    /// Scans every agent and returns the last one with a matching index, or null when none has it.
    /// </summary>
    public Agent FindAgentByPersonIndex(int theIndex)
    {
        Agent[] agents = FindObjectsOfType<Agent>();
        Agent agent = null;
        foreach(Agent a in agents){
            if(theIndex == a.personIndex){
                agent = a;
            }
        }
        return agent;
    }

    /// <summary>
    /// Counts agents that are Active, Passive or Fearful and, among them, those with the Action
    /// power enabled.
    /// </summary>
    public bool EvaluateIfLost(){
        //Conditions
        Agent[] agents = FindObjectsOfType < Agent > ();
        int num_ac = 0, num_ac_action = 0;
        foreach(Agent agent in agents) {
            if (agent.state == Agent.State.Active || agent.state == Agent.State.Passive || agent.state == Agent.State.Fearful) {
                num_ac++;
                if (agent.enabledPowers[Agent.Power.Action])
                    num_ac_action++;
            }
        }
        // Lost below 4 such agents, the number of neighbours EvaluateIfLiberated requires, or
        // below 2 with Action, the focused agent plus a diagonal partner in StateAction.
        if(num_ac < 4 || num_ac_action < 2){
            return true;
        }
        return false;
    }

    // Lost level
    public void Lost() {
        // Tutorial levels count neither losses nor attempts. Past them, reaching maxAttempts with
        // no replays left goes straight to game over. Otherwise the lose menu is built, and the
        // extra agents are taken off the freed list and added to the saved lost total.
        int times_lost = Save.GetInt(Save.Int.times_lost, 0);
        //No guardar nada de perdido en en los primeros niveles
        if(levelInfo.num > numLastTutorial){
            times_lost++;

        }

        if(levelInfo.num > numLastTutorial){
            attempts[levelInfo.num]++;
        }
        // Attempts are saved for every level, tutorials included, even when unchanged.
        Save.SaveAttempts(attempts);



        // Example with maxAttempts 2: the first loss makes attempts 1 and shows the menu; the
        // second makes it 2 and ends the game unless a replay is left.
        if(attempts[levelInfo.num] >= maxAttempts && levelInfo.num > numLastTutorial && NumReplays < 1){
           GameOver();
            return;
        }
        Save.SetInt(Save.Int.times_lost, times_lost);

        // Calls after the first stop here, so the menu and the saved totals are built once per
        // level load.
        if(currentlyLosing) {
            return;
        }
        currentlyLosing = true;
        // Tutorial losses skip the menu and return to the tutorial list.
        if(levelInfo.num <= numLastTutorial){
            LostTutorial();
            return;
        }
        count_lost_agents = 0;
        // Extra agents are lost with the level: each leaves the freed list and adds to
        // count_lost_agents.
        foreach (Person _person in extraAgents)
        {
            count_lost_agents++;
            liberated.Remove(_person.index.ToString());
        }
        string strLib = Tools.Join(liberated, ",");
        Save.SetString(Save.Str.liberated, strLib);

        PauseState(true);
        lostTextRemain.text = numSlaves.ToString()+" persons remain enslaved";
        lostTextAdditional.text = count_lost_agents.ToString() + " additional freed agents where enslaved";
        int total_lost = Save.GetInt(Save.Int.agents_lost, 0);
        // agents_lost accumulates across levels; YouWin reads it on the last level.
        if(count_lost_agents > 0){
            total_lost = total_lost + count_lost_agents;
            Save.SetInt(Save.Int.agents_lost, total_lost);
        }

        loseMenu.gameObject.SetActive(true);

        // Remaining retries, clamped at 0. At 0, Retry and the Walletbot and PowerupBot buttons
        // are disabled, ToLevels is hidden, and the game-over button is shown.
        var attempts_int = maxAttempts - attempts[levelInfo.num];
        attempts_int = attempts_int <= 0 ? 0 : attempts_int;
        loseMenu.transform.Find("LosePanel/Retry/Text").GetComponent<Text>().text = "Retry " + attempts_int;
        if(attempts_int == 0){
            loseMenu.transform.Find("LosePanel/Retry").GetComponent<Button>().interactable = false;
            loseMenu.transform.Find("LosePanel/ToLevels").gameObject.SetActive(false);
            buttonToGameOver.gameObject.SetActive(true);
            loseMenu.transform.Find("LosePanel/Walletbot").GetComponent<Button>().interactable = false;
            loseMenu.transform.Find("LosePanel/PowerupBot").GetComponent<Button>().interactable = false;
        }

        // The replay label uses the numReplays field, which the NumReplays property keeps in sync.
        if(NumReplays < 1){
            loseMenu.transform.Find("LosePanel/Replay").GetComponent<Button>().interactable = false;
            loseMenu.transform.Find("LosePanel/Replay/Text").GetComponent<Text>().text = "Replay 0";
        }else{
            loseMenu.transform.Find("LosePanel/Replay/Text").GetComponent<Text>().text = "Replay "+numReplays;
        }


        //animation
        var panelPosIn = new Vector2(0f, -1080f);
        // The lose panel starts at y -1080 and bounces back to its laid-out position; iTween calls
        // LostAnimateStep on this object each step.
        var panelPosOut = lostSubPanel.GetComponent<RectTransform>().anchoredPosition;
        lostSubPanel.GetComponent<RectTransform>().anchoredPosition = panelPosIn;

        AudioHandler.instance.PlayEffect(clipLost, 0.7f);

        iTween.ValueTo(gameObject, iTween.Hash(
                "from", panelPosIn,
                "to", panelPosOut,
                "delay", (.2f),
                "time", (1f),
                "easetype", iTween.EaseType.easeOutBounce,
                "onupdate", "LostAnimateStep"
        ));
    }

    public void LostAnimateStep(Vector2 position){
        lostSubPanel.GetComponent<RectTransform>().anchoredPosition = position;
    }

    /// <summary>
    /// Returns to the Levels scene through Loading and asks it to open the tutorials list.
    /// </summary>
    void LostTutorial() {
        Scenes.setParam("load-scene", "Levels");
        Scenes.setParam("open-tutorials", "1");
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Clears saved progress before the game-over menu opens.
    /// </summary>
    public void GameOver(){
        GameOverSaves();
        MenuManager.OpenMenu(gameOverMenu);
    }

    /// <summary>
    /// Resets all saved progress: counters to 0, the freed list back to 0 to 3, saved attempts and
    /// read articles cleared.
    /// </summary>
    void GameOverSaves(){
        Save.SetInt(Save.Int.times_lost, 0);
        Save.SetInt(Save.Int.special_replays, 0);
        Save.SetInt(Save.Int.special_liberates, 0);
        Save.SetInt(Save.Int.questions_last, 0);
        // Play resumes at the last tutorial, so the next level reached is the first regular one.
        Save.SetInt(Save.Int.level_current, numLastTutorial);
        Save.SetString(Save.Str.articles_read, "");
        Save.SetString(Save.Str.liberated, "0,1,2,3");
        Save.SetString(Save.Str.attempts, "");
        Save.SetInt(Save.Int.agents_lost, 0);
        Save.SetInt(Save.Int.num_infographics, 0);
    }

    /// <summary>
    /// Pauses the game and opens the question menu.
    /// </summary>
    public void OpenRescueQuestion(){
        instance.PauseState(true);
        MenuManager.OpenMenu(rescueQuestionMenu);
        // A question is loaded only while the time extender is unused. It is the one after the
        // last saved question, it is stored as the new last one, and one button is built per
        // option.
        if(!timeExtended){
            Questions.lastShown = Save.GetInt(Save.Int.questions_last, 0);
            var question = Questions.Next();
            Save.SetInt(Save.Int.questions_last, question.number);
            questionText.text = question.text;

            //Clear all options
            foreach (Transform child in qOptionsPanel.transform) {
                // Old option buttons are destroyed first; Destroy takes effect at the end of the
                // frame.
                Destroy(child.gameObject);
            }
            foreach(KeyValuePair<int, string> item in question.options) {
                GameObject tmp = Instantiate(optionPrefab, qOptionsPanel.transform);
                tmp.GetComponentInChildren<Text>().text = item.Value;
                // Each listener captures its own copy of the pair, so each button answers with its
                // own option key.
                var opt1 = item;
                tmp.GetComponent<Button>().onClick.AddListener(delegate {
                    ChooseOptionQuestion(question.number, opt1.Key);
                });
            }
            MenuManager.OpenMenu(replayPanel.GetComponent<Menu>());
        }
    }

    /// <summary>
    /// Either answer disables the time extender; a right answer extends time, and a wrong one only
    /// swaps the shown panel.
    /// </summary>
    public void ChooseOptionQuestion(int questionNumber, int num){
        bool isCorrect = Questions.Answer(questionNumber, num); 
        Controller.instance.timeExtender.interactable = false;
        if (isCorrect){
            questionAskSet.SetActive(false);
            questionWinSet.SetActive(true);
            DoExtendTime();
            timeExtended = true;
        }else{
            questionAskSet.SetActive(false);
            questionLoseSet.SetActive(true);
        }
    }

    /// <summary>
    /// Offers 10 seconds to every agent. A second use opens a dialog instead. The game is unpaused
    /// in every case.
    /// </summary>
    public void DoExtendTime(){
        int secondExtend = 10;
        Agent[] agents = FindObjectsOfType<Agent>();
        if (!timeExtended)
        {
            int countExtended = 0;
            foreach (Agent agent in agents)
            {
                bool extended = agent.ExtendSeconds(secondExtend);
                countExtended += (extended) ? 1 : 0;
            }


            // The extender counts as used only if at least one agent accepted the extra seconds.
            if (countExtended > 0)
            {
                timeExtended = true;
                timeExtender.interactable = false;
            }
        }else{
            //open modal
            MenuManager.OpenMenu(dialogBox);
            dialogBox.GetComponent<Dialog>().Set(
                "Sorry", 
                "You can only use your time extender once in a game!"
            );
        }
        Controller.instance.PauseState(false);
    }

    /// <summary>
    /// Handler for each agent's OnMakeActive. The first activation enables the extender if it is
    /// unused.
    /// </summary>
    public void EnableTimeExtender(){
        if (!timeExtended){
            Controller.instance.timeExtender.interactable = true;
        }
        // The handler is then removed from every agent, so it runs only once per level.
        foreach (Agent agent in FindObjectsOfType<Agent>()){
            agent.OnMakeActive -= EnableTimeExtender;
        }
    }

    //TILE CONTENT
    // Store if 2 agents are tied
    public void RegisterTied(TilePosition tp1, TilePosition tp2){
        // Records the tie on both cells and skips keys already present, so AreTied gives the same
        // answer in either order. Both positions must be on the board, or the indexer throws.
        if(!tileMap[tp1.GetKey()].tiedTo.Contains(tp2.GetKey())){
            tileMap[tp1.GetKey()].tiedTo.Add(tp2.GetKey());
        }
        if(!tileMap[tp2.GetKey()].tiedTo.Contains(tp1.GetKey())){
            tileMap[tp2.GetKey()].tiedTo.Add(tp1.GetKey());
        }
    }

    // Check if 2 agents are tied
    public bool AreTied(TilePosition tp1, TilePosition tp2){
        // Checking one side is enough because RegisterTied always writes both.
        return tileMap[tp1.GetKey()].tiedTo.Contains(tp2.GetKey());
    }

    /// <summary>
    /// Spends one special liberate and enters PickFearful, which targets Fearful agents; with none
    /// left, nothing happens.
    /// </summary>
    public void SpecialLiberateOne(){
        if(numSpecialLiberated > 0){
            AddToSpecialLiberates(-1);
            GameMode = Mode.PickFearful;
            GameObject.Find("SpecialLiberate").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Only opens the replay menu; the replay itself is charged in DoReplay.
    /// </summary>
    public void SpecialReplay(){
        MenuManager.OpenMenu(replayMenu);
    }

    /// <summary>
    /// Uses one replay and reloads this level directly, without the Loading scene, keeping the same
    /// extra agents.
    /// </summary>
    public void DoReplay(){
        NumReplays = NumReplays - 1;
        Dictionary<string,string> dictParams = new Dictionary<string,string>(){
            {"level_number", levelInfo.num.ToString()},
            {"extra_agents", strExtraAgents}
        };
        Scenes.setParams(dictParams);
        SceneManager.LoadScene("Rescue");
    }

    /// <summary>
    /// Same reload as DoReplay, but no replay is charged.
    /// </summary>
    public void ReplayAfterLost(){
        Dictionary<string,string> dictParams = new Dictionary<string,string>(){
            {"level_number", levelInfo.num.ToString()},
            {"extra_agents", strExtraAgents}
        };
        Scenes.setParams(dictParams);
        SceneManager.LoadScene("Rescue");
    }

    /// <summary>
    /// Empties the cell in place, keeping the same TileContent object but clearing its type, person
    /// and ties.
    /// </summary>
    public void RegisterBlockDemolish(TilePosition tp){
        tileMap[tp.GetKey()].type = TileContent.Type.Empty;
        tileMap[tp.GetKey()].personIndex = 0;
        tileMap[tp.GetKey()].tiedTo = new List<string>();
    }

    /// <summary>
    /// Replacing the list clears every tie stored on this cell, but partner cells keep their own
    /// entry.
    /// </summary>
    public void RegisterUnTie(TilePosition tp){
        tileMap[tp.GetKey()].tiedTo = new List<string>();
    }


    /// <summary>
    /// Any person still a Slave on the board is taken off the freed list before the game returns to
    /// the levels scene.
    /// </summary>
    public void LostComplete(){
        //Remover los añadidos
        Agent[] agents = FindObjectsOfType<Agent>();

        foreach(Agent a in agents){
            // Only people already on the list are removed, so the saved list keeps its other
            // entries.
            if((a.state == Agent.State.Slave) && liberated.Contains(a.personIndex.ToString())){
                liberated.Remove(a.personIndex.ToString());
            }
        }
        string strLib = string.Join(",", liberated);
        Save.SetString("liberated", strLib);
        Scenes.setParam("load-scene", "Levels");
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Resets each agent and clears the ties recorded at its cell.
    /// </summary>
    public void AgentsResetAll(){
        foreach(Agent a in FindObjectsOfType < Agent > ()){
            a.Reset();
            RegisterUnTie(a.tilePosition);
        }
    }

    /// <summary>
    /// Clears ties both on the agents and in the map; the Normal branch of the GameMode setter
    /// calls it.
    /// </summary>
    public void AgentsBreakAllTies(){
        foreach(Agent a in FindObjectsOfType < Agent > ()){
            a.UnTie();
            RegisterUnTie(a.tilePosition);
        }
    }

    /// <summary>
    /// Clears Unpickable on each agent, skipping any whose GameObject has the same name as this
    /// controller's.
    /// </summary>
    public void AgentsPickables(){
        foreach(Agent a in FindObjectsOfType < Agent > ()){
            if(a.gameObject.name != this.gameObject.name){
                if(a.Unpickable){
                    a.Unpickable = false;
                }
            }
        }
    }

    /// <summary>
    /// Untargets every block; the Normal, Action and Transfer modes call this.
    /// </summary>
    public void BlockResetAll(){
        foreach(Block a in FindObjectsOfType < Block > ()){
            a.IsTarget = false;
        }
    }

    //FLASH
    public void AudioError(){
        // Same error sound as CannotTransfer, at a slightly higher volume.
        AudioHandler.instance.PlayEffect(audioClipError, 0.3f);
    }

    /// <summary>
    /// Shows the black screen and slides the image in over 0.8 seconds; iTween then calls
    /// CloseFlash on this object by name.
    /// </summary>
    public void Flash(Sprite theSprite){
        blackScreen.SetActive(true);
        flashImage.sprite = theSprite;
        // The start point is 1.1 units right of the image's current position, and MoveFrom
        // animates back to where it is now.
        Vector3 imagePos = new Vector3(flashImage.transform.position.x + 1.1f, flashImage.transform.position.y, flashImage.transform.position.z);
        iTween.MoveFrom(flashImage.gameObject, iTween.Hash(
            "position", imagePos,
            "delay", (.05f),
            "time", (.8f),
            "easetype", iTween.EaseType.easeOutSine,
            "oncomplete", "CloseFlash",
            "oncompletetarget", this.gameObject
        ));
    }

    /// <summary>
    /// Hides the black screen and clears the sprite, ending the Flash animation.
    /// </summary>
    public void CloseFlash(){
        blackScreen.SetActive(false);
        flashImage.sprite = null;
    }

    /// <summary>
    /// Index into flashSprites; an index outside the array throws.
    /// </summary>
    public void Flash(int spriteIndex)
    {
        Flash(flashSprites[spriteIndex]);
    }

    /// <summary>
    /// Covers the board for one second; Invoke calls FlashBoardClose by name.
    /// </summary>
    public void FlashBoard()
    {
        blackBoardScreen.SetActive(true);
        Invoke("FlashBoardClose", 1f);
    }

    void FlashBoardClose()
    {
        blackBoardScreen.SetActive(false);
    }

    /// <summary>
    /// Adds num, which is negative to spend, then saves and shows the total. There is no lower
    /// bound here, so SpecialLiberateOne checks the count first.
    /// </summary>
    public void AddToSpecialLiberates(int num){
        numSpecialLiberated += num;
        Save.SetInt(Save.Int.special_liberates, numSpecialLiberated);
        numLiberatesShower.text = numSpecialLiberated.ToString();
    }

    /// <summary>
    /// The NumReplays setter already saves the count and updates the label.
    /// </summary>
    public void AddToReplays(int num){
        NumReplays += num;
        Save.SetInt(Save.Int.special_replays, NumReplays);
        numReplaysShower.text = NumReplays.ToString();
    }

    /// <summary>
    /// Closes two menus through MenuManager and restarts the timers of Active and Fearful agents.
    /// </summary>
    public void ContinueAfterLostReplay(){
        MenuManager.CloseMenu();
        MenuManager.CloseMenu();
        PauseState(false);
    }

    /// <summary>
    /// Turns Fearful agents on the orthogonal neighbours of tp that lie on the board back to Active
    /// with a fresh timer; agents in other states are left alone.
    /// </summary>
    public void RecoverSurroundingFearful(TilePosition tp){
        //Calcular los cuatro posibles del tile
        var list = new List<string>();
        if(tp.r > 1){
            list.Add((tp.r - 1).ToString() + tp.c);
        }
        if(tp.c < numcols){
            list.Add(tp.r + "" + (tp.c + 1));
        }
        if(tp.r < numrows){
            list.Add((tp.r + 1) + "" + tp.c);
        }
        if(tp.c > 1){
            list.Add(tp.r + "" + (tp.c - 1));
        }

        //Encontrar los agentes que estan asi
        foreach (Agent agent in FindObjectsOfType<Agent>()){
            // Neighbour keys use the same row-then-column digits as GetKey, so a plain Contains
            // matches them.
            if (list.Contains(agent.tilePosition.GetKey()))
            {
                if (agent.state == Agent.State.Fearful)
                {
                    agent.MakeActive();
                    agent.ResetTimer();
                }
            }
        }
    }

    /// <summary>
    /// Calls MakeTarget on each tile whose key is among the diagonal neighbours of tpos.
    /// </summary>
    public void MarkDiagonalTilesTargets(TilePosition tpos)
    {
        List<string> positions = CalculateDiagonalPositions(tpos);
        foreach (Tile t in FindObjectsOfType<Tile>())
        {
            if (positions.Contains(t.tilePosition.GetKey()))
            {
                t.MakeTarget();
            }
        }
    }

    /// <summary>
    /// Returns the keys of the diagonal neighbours that lie on the board, one to four of them.
    /// Example: row 1, column 1 gives only "22", while row 3, column 4 gives "23", "45", "43" and
    /// "25".
    /// </summary>
    public List<string> CalculateDiagonalPositions(TilePosition tpos)
    {
        var list = new List<string>();
        //Diagonales en la grid
        if(tpos.r > 1 && tpos.c > 1)
        {//arriba izquierda
            list.Add((tpos.r - 1).ToString() + (tpos.c - 1));
        }
        if (tpos.r < numrows && tpos.c < numcols){ //abajo derecha
            list.Add((tpos.r + 1).ToString() + (tpos.c + 1));
        }
        if (tpos.r < numrows && tpos.c > 1){ //abajo izquierda
            list.Add((tpos.r + 1).ToString() + (tpos.c - 1));
        }
        if (tpos.r > 1 && tpos.c < numcols){ //arriba derecha
            list.Add((tpos.r - 1).ToString() + (tpos.c + 1));
        }

        return list;
    }
}
