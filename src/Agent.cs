/*
 * Controls one board character: its state (Slave, Passive, Active, Fearful, Liberated), its
 * tap-driven power choices, its countdown and its moves between tiles. OnPressed cycles tapNumber
 * through 1..3 and writes Controller.instance.GameMode and focusedAgent, so the next tap on a
 * tile, block or agent completes the chosen power. Moves, the transfer branch and delayed
 * activation all finish in EndAction, which restarts the countdown and marks this agent
 * unpickable. When the Countdown coroutine reaches zero it calls DownGrade, which turns Active
 * into Fearful and Fearful into Slave. Awake must run before ShowPowerSign, because it builds
 * powerSprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Agent : MonoBehaviour {
	
	private Animator animator;
	/// <summary>
	/// Backing flag for Unpickable. The animator "unpickable" bool is kept in step with it by the
	/// setter.
	/// </summary>
	[UnityEngine.SerializeField] private bool unpickable = false; 
	public bool Unpickable {
		get {
			return unpickable;
		}
		// Setting true first assigns false to every Agent, this one included, so at most one agent
		// ends up flagged. Each false assignment also invokes that agent's OnPickable listeners
		// once and then removes them.
		set {
			if (value) {
				foreach(Agent ag in FindObjectsOfType<Agent>()) {
					ag.Unpickable = false;
				}
				this.animator.SetBool("unpickable", true);
				unpickable = value;
			} else {
				this.animator.SetBool("unpickable", false);
				unpickable = false;
				if (OnPickable != null) { OnPickable.Invoke(); OnPickable.RemoveAllListeners();}
			}
		}
	}
	/// <summary>
	/// The animator "state" integer set elsewhere in this class matches this enum's order: Slave 0,
	/// Passive 1, Active 2, Fearful 3, Liberated 4.
	/// </summary>
	public Agent.State state = Agent.State.Passive;
	public enum State {
		Slave, Passive, Active, Fearful, Liberated
	}


	public GameObject optionBar;
	public GameObject iconTarget;
	public GameObject iconUnpickable;
	public GameObject inspireSprite;
	public GameObject powerSign;

	public GameObject linkRU;
	public GameObject linkRD;
	public GameObject linkLU;
	public GameObject linkLD;
	public GameObject linkLM;
	public GameObject linkRM;
	public GameObject linkCU;
	public GameObject linkCD;

	/// <summary>
	/// Transfer markers, shown by TieTransferTo. UnTie hides all four.
	/// </summary>
	public GameObject transRU, transLU, transRD, transLD;
	public GameObject teamUnion;
	public Text timerText, nameText;

	public AudioClip audioTransPam, audioTransPaf;
	public AudioClip audioTransAdm, audioTransAdf;
	public AudioClip audioTransDem, audioTransDef;
	public AudioClip audioInspire, audioLiberate;
	public AudioClip audioTap1, audioTap2, audioTap3, audioWalk;
	public SpriteRenderer timeShower;
	public Sprite[] timerStates;

	/// <summary>
	/// 0 means no power is selected. Taps then cycle 1 (Activate/Move), 2 (Action) and 3
	/// (Transfer).
	/// </summary>
	[HideInInspector] public int tapNumber = 0;
	public TilePosition tilePosition;

	/// <summary>
	/// Seconds left. maxSeconds applies outside the Fearful state and maxSecondsD inside it.
	/// extraSeconds and extraSecondsD keep whatever amount ExtendSeconds pushed above each maximum,
	/// so ResetTimer can carry it over.
	/// </summary>
	int seconds;
	[HideInInspector] public int maxSeconds;
	[HideInInspector] public int maxSecondsD;
	int extraSeconds;
	int extraSecondsD;
	/// <summary>
	/// A single Countdown enumerator is kept, so PauseTimer followed by StartTimer resumes it
	/// instead of starting over. Only ResetTimer replaces it.
	/// </summary>
	IEnumerator timer;

	/// <summary>
	/// Move, Action and Transfer are switched off and on in a fixed order by LoseOnePower and
	/// RecoverNextPower. Activate and Liberate are never changed here.
	/// </summary>
	public Dictionary<Power, bool> enabledPowers = new Dictionary<Power, bool> () {
		{ Power.Activate, true },
		{ Power.Move, true },
		{ Power.Action, true },
		{ Power.Transfer, true },
		{ Power.Liberate, true },
	};
	public enum Power {
		Activate, Move, Action, Transfer, Liberate
	}

	// These are stored in Editor
	[Tooltip ("Activate,Move,Action,Liberate,transfer")]
	public Sprite[] powerSprites1;

	/// <summary>
	/// Built in Awake from powerSprites1, whose order is Activate, Move, Action, Liberate,
	/// Transfer, so index 3 is Liberate.
	/// </summary>
	Dictionary<Power, Sprite> powerSprites;

	public delegate void CustomEvent ();
	public CustomEvent OnMakeActive;
	public CustomEvent OnMakeFearful;
	public CustomEvent OnStateMove;
	public CustomEvent OnEndAction;
	public CustomEvent OnTransfer;
	public delegate void AgentReturner(Agent ag);
	public AgentReturner OnTransferedTo;
	public UnityEvent OnPickable;

	private bool isTarget = false;
	/// <summary>
	/// Also shows or hides iconTarget, the visible marker that this agent can be picked for the
	/// pending power.
	/// </summary>
	public bool IsTarget {
		get {
			return isTarget;
		} set {
			if (value) {
				isTarget = true;
				this.iconTarget.SetActive (true);
			} else {
				isTarget = false;
				this.iconTarget.SetActive (false);
			}
		}
	}
	// PERSON vars
	[HideInInspector] public string nickName;
	[HideInInspector] public int personIndex;

	public bool timerEnabled = true;


	void Awake () {
		this.animator = GetComponent <Animator> ();
		this.animator.SetInteger ("state", 1);
		// The enumerator is created here, before Start, so PauseTimer and ResetTimer can stop it
		// even if the timer was never started.
		this.timer = Countdown ();

		// powerSprites1 needs at least five entries, or this throws IndexOutOfRangeException.
		powerSprites = new Dictionary<Power, Sprite> () {
			{ Power.Activate, this.powerSprites1 [0] },
			{ Power.Move, this.powerSprites1 [1] },
			{ Power.Action, this.powerSprites1 [2] },
			{ Power.Liberate, this.powerSprites1 [3] },
			{ Power.Transfer, this.powerSprites1 [4] },
		};

	}

	// Use this for initialization
	void Start () {
		// The first countdown therefore begins at maxSeconds, with no extra time.
		seconds = maxSeconds;
	}

	/// <summary>
	/// The branches are checked in order. Unpickable and Liberated agents ignore taps. A targeted
	/// Fearful agent in PickFearful mode is rescued, and a targeted Slave in Action mode may be
	/// freed. A non-slave then handles a transfer, or advances its own tap cycle.
	/// </summary>
	public void OnPressed () {
		if (Unpickable)
			return;
		if (state == Agent.State.Liberated)
			return;
		
		// Liberate this agent, we are in Liberation mode
		if (this.state == Agent.State.Fearful && Controller.instance.GameMode == Controller.Mode.PickFearful && IsTarget) {
			this.MakeActive ();
			// LiberateUsed records that this rescue has been spent. DownGrade reads it before
			// re-enabling the rescue button.
			Controller.instance.LiberateUsed = true;
			Controller.instance.GameMode = Controller.Mode.Normal;
			return;
		} 
		
		if (state == Agent.State.Slave && Controller.instance.GameMode == Controller.Mode.Action && IsTarget) {
			// Free this slave if the controller allows it
			if (Controller.instance.EvaluateIfLiberated (this))
				Liberate ();
			// The target mark and the Action mode are cleared even when the Controller refuses
			// liberation.
			IsTarget = false;
			Controller.instance.GameMode = Controller.Mode.Normal;
			return;
		}

		// A Slave that reaches this point is not handled, so its tap does nothing.
		if (state != Agent.State.Slave) {
			// This agent is the receiver and focusedAgent is the giver. Both timers restart, and
			// the receiver gains one power back.
			if (Controller.instance.GameMode == Controller.Mode.Transfer && 
				this.state == Agent.State.Fearful && IsTarget) {
				// -- TRANSFER to this agent --				
				RecoverNextPower (); // If fearful, recover next power
				Controller.instance.focusedAgent.ResetTimer ();
				this.ResetTimer ();
				Controller.instance.GameMode = Controller.Mode.Normal;
				IsTarget = false;
				if (OnTransfer != null)
					OnTransfer.Invoke ();
				if (OnTransferedTo != null)
					OnTransferedTo.Invoke (this);
				return;
			}

			if (this.tapNumber == 0) {
				// The first tap since the last Reset or EndAction clears every agent through the
				// Controller.
				Controller.instance.AgentsResetAll ();
			}
			// Cycle: 0→1, 1→2, 2→3, 3→1.
			if (this.tapNumber == 3) {
				this.tapNumber = 1;
			} else {
				this.tapNumber++;
			}

			// Disabled powers fall back to 1. For example, with Action off, a tap from 1 computes
			// 2, which this check turns back into 1.
			if (this.tapNumber == 3 && !this.enabledPowers [Power.Transfer]) {
				this.tapNumber = 1;
			}
			if (this.tapNumber == 2 && !this.enabledPowers [Power.Action]) {
				this.tapNumber = 1;
			}

			// Agents are compared by GameObject name, so any other agent with the same name is not
			// reset.
			foreach (Agent ag in FindObjectsOfType<Agent> ()) {
				if (ag.gameObject.name != this.gameObject.name) {
					ag.Reset ();
				}
			}

			if (this.tapNumber == 1) {
				// A Passive agent's first tap activates it. Any other state selects Move.
				if (state == Agent.State.Passive) {
					Controller.instance.AgentsPickables ();
					this.MakeActive ();
					StartCoroutine (ShowPowerSign (Power.Activate, true));
				} else {
					if (!this.enabledPowers [Power.Move]) {
						StartCoroutine (ShowPowerSign (Power.Move, false));
						PowerNotAvailable ();
					} else {
						// Set controller to Move Mode
						Controller.instance.focusedAgent = this;
						// focusedAgent records which agent acts when the tile is picked.
						Controller.instance.GameMode = Controller.Mode.PickTile;
						if (OnStateMove != null) {
							OnStateMove.Invoke ();
						}
						StartCoroutine (ShowPowerSign (Power.Move, true));
						AudioHandler.instance.PlayEffect (this.audioTap1, 0.6f);
					}
				}
			} else if (this.tapNumber == 2) {
				if (!this.enabledPowers [Power.Action]) {
					StartCoroutine (ShowPowerSign (Power.Action, false));
					PowerNotAvailable ();
				} else {
					Controller.instance.focusedAgent = this;
					Controller.instance.GameMode = Controller.Mode.Action;
					StartCoroutine (ShowPowerSign (Power.Action, true));
					AudioHandler.instance.PlayEffect (this.audioTap2, 0.6f);
				}
			} else if (this.tapNumber == 3) {
				// TRANSFER / Inspire
				UnTie ();
				if (!this.enabledPowers [Power.Transfer]) {
					StartCoroutine (ShowPowerSign (Power.Transfer, false));
					PowerNotAvailable ();
				} else {
					Controller.instance.focusedAgent = this;
					Controller.instance.GameMode = Controller.Mode.Transfer;

					StartCoroutine (ShowPowerSign (Power.Transfer, true));
					AudioHandler.instance.PlayEffect (this.audioTap3, 0.6f);
				}

			}
		}
	}

	public void OnUp() {
	}

	/// <summary>
	/// Shows the power icon and raises it one unit in steps of 0.2 per frame. The icon grows each
	/// frame by a cumulative scaleVar, which rises by 2 × deltaTime until it passes 3. It is grey
	/// and translucent when the power is disabled. After 0.3 s (0.7 s for Activate) sprite, colour,
	/// position and scale are restored.
	/// </summary>
	IEnumerator ShowPowerSign (Power thePower, bool isEnabled = true) {

		this.powerSign.GetComponent <SpriteRenderer> ().sprite = this.powerSprites [thePower];

		Vector2 startingPos = this.powerSign.transform.localPosition;

		if (!isEnabled) {
			this.powerSign.GetComponent <SpriteRenderer> ().color = new Color(0.5f, 0.5f, 0.5f, 0.6f);
		}

		float scaleVar = 0.0f;
		float scaleSpeed = 2f;

		for (float toY = startingPos.y; toY <= startingPos.y + 1; toY += 0.2f) {
			scaleVar += scaleVar <= 3f ? scaleSpeed * Time.deltaTime : 0f;
			this.powerSign.transform.localPosition = new Vector2 (startingPos.x, toY);
			this.powerSign.transform.localScale = new Vector2 (this.powerSign.transform.localScale.x + scaleVar, this.powerSign.transform.localScale.y + scaleVar);
			yield return null;
		}

		float stayTime = 0.3f;
		if (thePower == Power.Activate) {
			stayTime = 0.7f;
 		}

		yield return new WaitForSeconds (stayTime);

		this.powerSign.GetComponent <SpriteRenderer> ().sprite = null;
		this.powerSign.GetComponent <SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		this.powerSign.transform.localPosition = startingPos;
		this.powerSign.transform.localScale = new Vector2 (1f, 1f);

	}

	public void ShowLiberateSign () {
		
		StartCoroutine (ShowPowerSign (Power.Liberate));
	}

	void PowerNotAvailable () {
		Controller.instance.AudioError ();
	}

	/// <summary>
	/// Powers are removed in the order Transfer, Action, Move, which is the reverse of
	/// RecoverNextPower. When all three are already off, nothing changes.
	/// </summary>
	public void LoseOnePower () {
		if (this.enabledPowers [Power.Transfer]) {
			this.enabledPowers [Power.Transfer] = false;
		} else if (this.enabledPowers [Power.Action]) {
			this.enabledPowers [Power.Action] = false;
		} else if (this.enabledPowers [Power.Move]) {
			this.enabledPowers [Power.Move] = false;
		}
	}

	/// <summary>
	/// numberWalking counts agents that are mid-move. The walking sound starts when it reaches 1,
	/// and stops when it falls below 1.
	/// </summary>
	void AddOneWalking () {
		Controller.instance.numberWalking++;
	}

	void MinusOneWalking () {
		// The decrement is clamped so the count never goes below zero.
		if (Controller.instance.numberWalking > 0)
			Controller.instance.numberWalking--;
	}

	// TIMER
	// ------
	public void StartTimer () {
		// Slaves and liberated agents never run a countdown.
		if (this.state == State.Slave || this.state == State.Liberated)
			return;
		StartCoroutine (this.timer);
	}

	public void PauseTimer () {
		StopCoroutine (this.timer);
	}

	/// <summary>
	/// The countdown restarts from the state's maximum plus any carried extra. For example, with
	/// maxSeconds 10 and extraSeconds 4, it starts at 14.
	/// </summary>
	public void ResetTimer () {
		StopCoroutine (this.timer);
		this.timer = Countdown ();
		if (state == State.Fearful) {
			this.seconds = this.maxSecondsD + this.extraSecondsD;
		}
		else {
			this.seconds = this.maxSeconds + this.extraSeconds;
		}
		StartCoroutine (this.timer);
	}

	/// <summary>
	/// Ticks once per second. When seconds reaches 0 it calls DownGrade. If timerEnabled is false
	/// it ends at once, without a downgrade.
	/// </summary>
	IEnumerator Countdown() {
		if (!this.timerEnabled)
			yield break;
		while (this.seconds > 0) {
			this.seconds--;
			// Keeps the surplus over each maximum. For example, maxSeconds 10 and ExtendSeconds(5)
			// at 10 give 15, and the next tick gives 14 with extraSeconds 4.
			if (this.seconds > this.maxSeconds) {
				this.extraSeconds = this.seconds - this.maxSeconds;
			} else {
				this.extraSeconds = 0;
			}

			if (this.seconds > this.maxSecondsD) {
				this.extraSecondsD = this.seconds - this.maxSecondsD;
			} else {
				this.extraSecondsD = 0;
			}
			
			timerText.text = this.seconds.ToString ();
			AdaptTimeRect ();

			yield return new WaitForSeconds (1);
		}
		DownGrade();
	}

	// MOVE THINGS
	// ------------
	public void MoveToTile (TilePosition targetTilePos) {
		AddOneWalking ();
		PauseTimer ();
		// Hides the diagonal tie lines on every agent before the move.
		foreach (Agent ag in FindObjectsOfType<Agent>()) {
            ag.linkLD.SetActive(false);
            ag.linkRD.SetActive(false);
            ag.linkLU.SetActive(false);
            ag.linkRU.SetActive(false);
        }
		Controller.instance.AgentsPickables ();
		
		if (targetTilePos.c > this.tilePosition.c) { //RIGHT
			Controller.instance.RegisterMove (this.tilePosition, targetTilePos, this);
			AnimateRight ();
			StartCoroutine (MoveRight(targetTilePos));
		} else if (targetTilePos.c < this.tilePosition.c) { //LEFT
			Controller.instance.RegisterMove (this.tilePosition, targetTilePos, this);
			AnimateLeft ();
			StartCoroutine (MoveLeft(targetTilePos));
		} else if (targetTilePos.r < this.tilePosition.r) { //UP
			Controller.instance.RegisterMove (this.tilePosition, targetTilePos, this);
			AnimateUp ();
			StartCoroutine (MoveUp(targetTilePos));
		} else if (targetTilePos.r > this.tilePosition.r) { //DOWN
			Controller.instance.RegisterMove (this.tilePosition, targetTilePos, this);
			AnimateDown ();
			StartCoroutine (MoveDown(targetTilePos));
		}

		Controller.instance.GameMode = Controller.Mode.Normal;

		if (Controller.instance.numberWalking == 1) {
			AudioHandler.instance.PlayTempEffect (audioWalk, 1f);
		}
	}

	IEnumerator MoveRight (TilePosition targetTilePos) {

		// Column 1 sits at x 0. For example, tileWidth 2 and column 3 give x 4. The last step can
		// pass toX slightly, because the position is not snapped.
		float toX = (Controller.instance.tileWidth * (targetTilePos.c - 1));
		// Active agents use agentSpeed. Every other state uses agentDSpeed.
		float speed = (this.state == State.Active) ? Controller.instance.agentSpeed : Controller.instance.agentDSpeed;
		float x = this.transform.localPosition.x;
		float y = this.transform.localPosition.y;

		while (x < toX) {
			x += speed * Time.deltaTime;
			Vector2 nextPos = new Vector2 (x, y);
			this.transform.localPosition = nextPos;
			yield return null;
		}
		this.tilePosition = targetTilePos;
		AnimateStop ();
		Controller.instance.PrintMap ();
		MinusOneWalking ();
		if (Controller.instance.numberWalking < 1)
			AudioHandler.instance.StopTemp();

		// Finishing the move ends the action, which restarts the timer that MoveToTile paused.
		EndAction (); 
	}

	IEnumerator MoveLeft (TilePosition targetTilePos) {

		float toX = (Controller.instance.tileWidth * (targetTilePos.c - 1));
		float speed = (this.state == State.Active) ? Controller.instance.agentSpeed : Controller.instance.agentDSpeed;
		float x = this.transform.localPosition.x;
		float y = this.transform.localPosition.y;

		while (x > toX) {
			x -= speed * Time.deltaTime;
			Vector2 nextPos = new Vector2 (x, y);
			this.transform.localPosition = nextPos;
			yield return null;
		}
		this.tilePosition = targetTilePos;
		AnimateStop ();
		MinusOneWalking ();
		if (Controller.instance.numberWalking < 1)
			AudioHandler.instance.StopTemp();
		EndAction ();
	}

	IEnumerator MoveUp (TilePosition targetTilePos) {

		// Rows grow downward as negative y. For example, tileHeight 1.5 and row 3 give y -3, so a
		// smaller row number means a larger y.
		float toY = -(Controller.instance.tileHeight * (targetTilePos.r - 1));
		float speed = (this.state == State.Active) ? Controller.instance.agentSpeed : Controller.instance.agentDSpeed;
		float x = this.transform.localPosition.x;
		float y = this.transform.localPosition.y;

		while (y < toY) {
			y += speed * Time.deltaTime;
			Vector2 nextPos = new Vector2 (x, y);
			this.transform.localPosition = nextPos;
			yield return null;
		}
		this.tilePosition = targetTilePos;
		AnimateStop ();
		MinusOneWalking ();
		if (Controller.instance.numberWalking < 1)
			AudioHandler.instance.StopTemp();
		EndAction ();
	}

	IEnumerator MoveDown (TilePosition targetTilePos) {

		float toY = -(Controller.instance.tileHeight * (targetTilePos.r - 1));
		float speed = (this.state == State.Active) ? Controller.instance.agentSpeed : Controller.instance.agentDSpeed;
		float x = this.transform.localPosition.x;
		float y = this.transform.localPosition.y;

		while (y > toY) {
			y -= speed * Time.deltaTime;
			Vector2 nextPos = new Vector2 (x, y);
			this.transform.localPosition = nextPos;
			yield return null;
		}
		this.tilePosition = targetTilePos;
		AnimateStop ();
		MinusOneWalking ();
		if (Controller.instance.numberWalking < 1)
			AudioHandler.instance.StopTemp();
		EndAction ();
	}



	/// <summary>
	/// Called after every completed action. Because it sets Unpickable, every other agent is made
	/// pickable, and their OnPickable listeners fire.
	/// </summary>
	public void EndAction () {
		// Lose one power if fearful
		this.ResetTimer ();
		this.Unpickable = true;

		tapNumber = 0;
			
		if (this.state == State.Fearful) {
			// A Fearful agent pays one power for each action it takes.
			this.LoseOnePower ();
		}

		if (OnEndAction != null)
			OnEndAction ();
	}

	/// <summary>
	/// Slaves count toward the Controller's loss check, and their timer visuals are hidden.
	/// </summary>
	public void MakeSlave () {
		state = State.Slave;
		Controller.instance.numSlaves++;
		animator.SetInteger ("state", 0);
		this.timerText.gameObject.SetActive (false);
		if (Controller.instance.EvaluateIfLost ())
			Controller.instance.Lost ();
		this.timeShower.gameObject.SetActive (false);
	}

	/// <summary>
	/// Restores the Move, Action and Transfer powers and takes the agent out of the slave count. It
	/// does not register the change with the Controller or start the timer.
	/// </summary>
	public void MakeAgent () {
		state = State.Active;
		Controller.instance.numSlaves--;
		animator.SetInteger ("state", 2);
		this.timerText.gameObject.SetActive (true);
		this.enabledPowers [Power.Move] = true;
		this.enabledPowers [Power.Action] = true;
		this.enabledPowers [Power.Transfer] = true;
	}

	/// <summary>
	/// Animator "moveto" codes: 0 stop, 1 up, 2 right, 3 down, 4 left.
	/// </summary>
	public void AnimateRight() {
		animator.SetInteger ("moveto", 2);
	}

	public void AnimateLeft() {
		animator.SetInteger ("moveto", 4);
	}

	public void AnimateUp() {
		animator.SetInteger ("moveto", 1);
	}

	public void AnimateDown() {
		animator.SetInteger ("moveto", 3);
	}

	public void AnimateStop () {
		animator.SetInteger ("moveto", 0);
	}

	// STATE EVENTS

	public void DownGrade () {
		
		if (this.state == State.Active) {
			state = State.Fearful;
			this.enabledPowers [Power.Move] = false;
			this.enabledPowers [Power.Action] = false;
			this.enabledPowers [Power.Transfer] = false;
			Controller.instance.RegisterAgentChange (this, State.Fearful);
			animator.SetInteger ("state", 3);
			// The clip is picked by the gender stored in People.list at personIndex: "m" selects
			// the male clip, anything else the female one.
			AudioHandler.instance.PlayEffect (People.list [personIndex].gender == "m" ? this.audioTransAdm : this.audioTransAdf, 1f);
			Controller.instance.FlashBoard ();
			// The rescue button becomes usable only while a special liberation is available and
			// has not yet been used.
			if (Controller.instance.numSpecialLiberated > 0 && !Controller.instance.LiberateUsed) {
				Controller.instance.rescueButton.interactable = true;
			}
			if (Controller.instance.EvaluateIfLost ()) {
				Controller.instance.Lost ();
			}
			Invoke ("DownGrade2", 0.3f);
		} else if (state == State.Fearful) {
			Controller.instance.RegisterAgentChange (this, State.Slave);
			Controller.instance.Flash (3);
			AudioHandler.instance.PlayEffect (People.list [personIndex].gender == "m" ? this.audioTransDem : this.audioTransDef, 1f);
			this.MakeSlave ();
		}
	} 

	/// <summary>
	/// Runs after the Fearful transition, so the new countdown starts from maxSecondsD plus
	/// extraSecondsD.
	/// </summary>
	public void DownGrade2 () {
		ResetTimer ();
		if (Controller.instance.EvaluateIfLost ())
			Controller.instance.Lost ();
		Controller.instance.blackScreen.SetActive (false);
		if (this.OnMakeFearful != null)
			OnMakeFearful ();
		
	}

	/// <summary>
	/// With isAction true, the activation counts as this agent's action: after 0.5 s MakeActive2
	/// resets all agents, starts the timer and calls EndAction. With isAction false, the timer is
	/// only started.
	/// </summary>
	public void MakeActive (bool isAction = true) {
		state = State.Active; 
		Controller.instance.RegisterAgentChange (this, State.Active);
		animator.SetInteger ("state", 2);

		if (this.timerEnabled) {
			this.timeShower.gameObject.SetActive (true);
		}
		this.enabledPowers [Power.Move] = true;
		this.enabledPowers [Power.Action] = true;
		this.enabledPowers [Power.Transfer] = true;


		// Volume is 0.7 when the gender is "m" and 0.2 otherwise.
		float volumen = (People.list [personIndex].gender == "m" ? 0.7f : 0.2f);

		AudioHandler.instance.PlayEffect (People.list [personIndex].gender == "m" ? this.audioTransPam : this.audioTransPaf, volumen);

		if (this.OnMakeActive != null)
			OnMakeActive ();

		if (isAction) {
			Invoke ("MakeActive2", 0.5f);
		} else {
			Invoke ("MakeActive2NoAction", 0.5f);
		}
		
	}

	void MakeActive2 () {
		Controller.instance.AgentsResetAll ();
		StartTimer ();
		EndAction ();
	}

	void MakeActive2NoAction () {
		StartTimer ();
	}

	/// <summary>
	/// Frees a slave and wakes nearby Fearful agents through the Controller. It then restarts
	/// focusedAgent's timer, so focusedAgent must be set.
	/// </summary>
	public void Liberate () {
		AudioHandler.instance.PlayEffect (this.audioLiberate, 0.4f);
		this.state = State.Liberated;
		this.IsTarget = false;
		Controller.instance.RegisterAgentChange (this, State.Liberated);
		Controller.instance.numSlaves--;
		animator.SetInteger ("state", 4);
		this.ShowTeamUnion (false);
		Controller.instance.RecoverSurroundingFearful (this.tilePosition);
		Controller.instance.FlashBoard ();
		Controller.instance.focusedAgent.ResetTimer ();
		Controller.instance.EvaluateIfWon ();
	}

	//
	// TIE IT 
	//-------
	public enum TieDirection { RU, RD, LU, LD, LM, RM, CU, CD }; 
	/// <summary>
	/// Shows a link line on this agent, pointing toward fromTP. Only the four diagonal directions
	/// can be chosen; any case that is not RU, LU or RD, including a shared row or column, becomes
	/// LD. For example, from (r 2, c 3) to this agent at (r 3, c 2) gives RU.
	/// </summary>
	public void TieTo (TilePosition fromTP) {
		int fromRow = fromTP.r;
		int fromCol = fromTP.c;

		int toRow = this.tilePosition.r;
		int toCol = this.tilePosition.c;

		TieDirection tieDir;

		if (fromRow < toRow && fromCol > toCol) {
			tieDir = TieDirection.RU;
		} else if (fromRow < toRow && fromCol < toCol) {
			tieDir = TieDirection.LU;
		} else if (fromRow > toRow && fromCol > toCol) {
			tieDir = TieDirection.RD;
		} else {
			tieDir = TieDirection.LD;
		}

		Debug.Log ("Must tie in direction: " + tieDir + " fromRow:" + fromRow + " fromCol:" + fromCol);

		if (tieDir == TieDirection.RU) {
			linkRU.SetActive (true);
			iTween.ScaleFrom(linkRU, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.RD) {
			linkRD.SetActive (true);
			iTween.ScaleFrom(linkRD, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.LU) {
			linkLU.SetActive (true);
			iTween.ScaleFrom(linkLU, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.LD) {
			linkLD.SetActive (true);
			iTween.ScaleFrom(linkLD, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.LM) {
			linkLM.SetActive (true);
			iTween.ScaleFrom(linkLM, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.RM) {
			linkRM.SetActive (true);
			iTween.ScaleFrom(linkRM, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.CU) {
			linkCU.SetActive (true);
			iTween.ScaleFrom(linkCU, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.CD) {
			linkCD.SetActive (true);
			iTween.ScaleFrom(linkCD, new Vector3(0.1f, 0.1f, 1), 0.4f);
		}

		// Registers the tie with the Controller and makes this agent the focused one.
		Controller.instance.RegisterTied ( this.tilePosition, fromTP);
		Controller.instance.focusedAgent = this;
	}

	/// <summary>
	/// Same classification as TieTo, but measured from this agent toward toTp. A marker that is
	/// already shown is not animated again.
	/// </summary>
	public void TieTransferTo (TilePosition toTp) {
		int toRow = toTp.r;
		int toCol = toTp.c;

		int currRow = this.tilePosition.r;
		int currCol = this.tilePosition.c;

		TieDirection tieDir;

		if (toRow < currRow && toCol > currCol) {
			tieDir = TieDirection.RU;
		} else if (toRow < currRow && toCol < currCol) {
			tieDir = TieDirection.LU;
		} else if (toRow > currRow && toCol > currCol) {
			tieDir = TieDirection.RD;
		} else {
			tieDir = TieDirection.LD;
		}

		if (tieDir == TieDirection.RU && !transRU.activeInHierarchy) {
			transRU.SetActive (true);
			iTween.ScaleFrom(transRU, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.LU && !transLU.activeInHierarchy) {
			transLU.SetActive (true);
			iTween.ScaleFrom(transLU, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.RD && !transRD.activeInHierarchy) {
			transRD.SetActive (true);
			iTween.ScaleFrom(transRD, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} else if (tieDir == TieDirection.LD && !transLD.activeInHierarchy) {
			transLD.SetActive (true);
			iTween.ScaleFrom(transLD, new Vector3(0.1f, 0.1f, 1), 0.4f);
		} 
	}

	/// <summary>
	/// Can push seconds above the maximum. Countdown then records the surplus in the extra fields.
	/// Always returns true.
	/// </summary>
	public bool ExtendSeconds (int secs) {
		this.seconds += secs;
		return true;
	}

	/// <summary>
	/// Sprite index = round(seconds / max × 10) − 1, clamped to the range 0 to timerStates.Length −
	/// 1. For example, 14 of 20 seconds gives 7, so index 6.
	/// </summary>
	public void AdaptTimeRect () {
		
		int maxSeconds = this.state == State.Fearful ? this.maxSecondsD : this.maxSeconds;
		int theState = Mathf.RoundToInt ((float) seconds / maxSeconds * 10);
		theState = theState > 0 ? theState - 1 : 0;
		theState = theState < timerStates.Length ? theState : timerStates.Length - 1;
		this.timeShower.sprite = timerStates [theState];
	}

	/// <summary>
	/// Any value other than "m" sets the animator to female.
	/// </summary>
	public void SetGender (string isg) {
		if (isg == "m")
			animator.SetBool ("female", false);
		else
			animator.SetBool ("female", true);
	}


	// --- Public manipulation

	public void UnTie () {
		this.linkLD.SetActive (false);
		this.linkRD.SetActive (false);
		this.linkLU.SetActive (false);
		this.linkRU.SetActive (false);
		this.transLD.SetActive(false);
		this.transRD.SetActive(false);
		this.transLU.SetActive(false);
		this.transRU.SetActive(false);
	}

	/// <summary>
	/// Powers come back in the order Move, Action, Transfer. The inspire animation plays even when
	/// all three are already on.
	/// </summary>
	void RecoverNextPower () {
		if (!this.enabledPowers [Power.Move]) {
			this.enabledPowers [Power.Move] = true;
		} else if (!this.enabledPowers [Power.Action]) {
			this.enabledPowers [Power.Action] = true;
		} else if (!this.enabledPowers [Power.Transfer]) {
			this.enabledPowers [Power.Transfer] = true;
		}
		// inspired sprite
		StartCoroutine (AnimationInspired ());
	}
	IEnumerator AnimationInspired () {
		AudioHandler.instance.PlayEffect (this.audioInspire, 0.7f);
		this.inspireSprite.SetActive (true);
		// The sprite scales in from three times its size over one second and stays visible for 1.5
		// s in total.
		iTween.ScaleFrom(inspireSprite, iTween.Hash("time", 1.0f, "scale", new Vector3(3f, 3f, 1f)));
		yield return new WaitForSeconds (1.5f);
		this.inspireSprite.SetActive (false);
	}
	/// <summary>
	/// The spin tween is named "team-union" so the hide branch can stop it by name before
	/// deactivating the object.
	/// </summary>
	public void ShowTeamUnion (bool doShow = true) {
		if (doShow) {
			this.teamUnion.SetActive (doShow);
			iTween.RotateBy(teamUnion, iTween.Hash (
				"name", "team-union",
				"z", 1f,
				"time", 3.0f,
				"easetype", iTween.EaseType.linear,
				"looptype", iTween.LoopType.loop
			));
		} else {
			iTween.StopByName (teamUnion, "team-union");
			this.teamUnion.SetActive (doShow);
		}
	}

	/// <summary>
	/// Clears the tap cycle, tie lines and target mark. Slaves also lose the team-union marker.
	/// </summary>
	public void Reset () {
		tapNumber = 0;
		this.UnTie ();
		if (this.state == State.Slave) {
			this.ShowTeamUnion (false);
		}
		IsTarget = false;
	}

	/// <summary>
	/// Overrides the remaining seconds without touching the extra carry-over fields.
	/// </summary>
	public void SetSeconds (int to) {
		this.seconds = to;
	}

}
