/*
 * A board obstacle that the focused agent can destroy in Action mode once it is marked as a
 * target. Demolish tells the Controller, plays the destroy animation, and 0.8 s later Demolish2
 * removes the object and ends the focused agent's action.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	public GameObject targetObject;
	public GameObject targeter;

	public TilePosition tilePosition;

	public AudioClip audioClipDestroy;
	public bool isTarget = false;
	/// <summary>
	/// Also shows or hides the pulsing targeter.
	/// </summary>
	public bool IsTarget {
		get {
			return isTarget;
		} set {
			if (value) {
				isTarget = true;
				ShowTarget();
			} else {
				isTarget = false;
				HideTarget();
			}
		}
	}

	public delegate void CustomEvent ();
	public CustomEvent OnDemolish;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnPressed () {
		Debug.Log ("Block Pressed!: " + tilePosition.GetKey ());
		// Taps do nothing unless the game is in Action mode and this block is targeted.
		if (Controller.instance.GameMode == Controller.Mode.Action && IsTarget) {
			Demolish ();
		}
	}

	void ShowTarget () {
		
		this.targeter.SetActive (true);
		iTween.FadeTo (this.targeter, iTween.Hash(
			"alpha", 0.2f, 
			"time", 0.5f, 
			"loopType", iTween.LoopType.pingPong, 
			"name", "targetlooper"
		));
	}

	void HideTarget () {
		this.targeter.SetActive(false);
	}

	public void Demolish () {
		Controller.instance.AgentsPickables ();
		// The board overlay stays up during the 0.8 s delay, and Demolish2 hides it.
		Controller.instance.blackBoardScreen.SetActive (true);
		GetComponent<Animator> ().SetTrigger ("destroy");
		Controller.instance.RegisterBlockDemolish (this.tilePosition);
		this.Invoke ("Demolish2", 0.8f);
		AudioHandler.instance.PlayEffect (this.audioClipDestroy, 0.3f);
		Controller.instance.GameMode = Controller.Mode.Normal;

		if (OnDemolish != null)
			OnDemolish ();
	}

	public void Demolish2 () {
		Controller.instance.blackBoardScreen.SetActive (false);
		Destroy (this.gameObject);
		// The action is ended only if a Controller instance and a focused agent still exist.
		if (Controller.instance != null && Controller.instance.focusedAgent != null) {
			Controller.instance.focusedAgent.EndAction ();
		}
	}
}
