/*
 * Holds the catalogue of infographics, shows the large image of a chosen one and shares its web
 * link through AndroidSocialShare. Awake builds the list from the catalog and bigformat sprite
 * arrays by position, so each array needs at least twenty entries. Set shows an image and rebinds
 * the share button to ShareInfograph. ShareInfograph marks a pending share in shareCode and
 * subscribes PostShare to OnShared. PostShare then acts once per pending share, opening the
 * post-share menu and crediting one replay on the scene's AwardsScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Infograph : MonoBehaviour
{
    public static Infograph instance;

    public class Graph{
        public int id;
		public string name;
        public Sprite sprite;
		public Sprite spriteBig;
		public string url;
	}

	/// <summary>
	/// Filled in Awake; Set and ShareInfograph index it with wrap-around.
	/// </summary>
	public List<Graph> list = new List<Graph>();

	public Dialog dialog;
	public Image thisImage;
	public Button shareButton;

    public Sprite defaultSprite;
    public Sprite[] catalog;
    public Sprite[] bigformat;

    [SerializeField] Menu postShareMenu;

    /// <summary>
    /// Non-empty only between ShareInfograph and the PostShare call that handles it; the random
    /// number itself serves only as a marker here.
    /// </summary>
    string shareCode;

	void Awake()
    {
		if (instance == null){
			instance = this;
		}
		else{
			Destroy(gameObject);
		}

        shareCode = "";

		Graph g;

		g = new Graph();
		g.id = 1;
		g.name = "Laws";
        g.sprite = catalog[0];
        g.spriteBig = bigformat[0];
        g.url = "http://infographics.example/n54d3ouz1nb.html";
		list.Add(g);

		g = new Graph();
		g.id = 1;
		g.name = "Voltaire";
        g.sprite = catalog[1];
        g.spriteBig = bigformat[1];
        g.url = "http://infographics.example/96l6bzn5cjm.html";
		list.Add(g);

		g = new Graph();
		g.id = 3;
		g.name = "Trade freedom";
        g.sprite = catalog[2];
        g.spriteBig = bigformat[2];
        g.url = "http://infographics.example/9u281f2v2f8.html";
		list.Add(g);

		g = new Graph();
		g.id = 4;
		g.name = "Free economies";
        g.sprite = catalog[3];
        g.spriteBig = bigformat[3];
        g.url = "http://infographics.example/pz35n4egdyc.html";
		list.Add(g);

		g = new Graph();
		g.id = 5;
		g.name = "Bob Marley";
        g.sprite = catalog[4];
        g.spriteBig = bigformat[4];
        g.url = "http://infographics.example/i8b0s6zy26o.html";
		list.Add(g);

		g = new Graph();
		g.id = 6;
		g.name = "Gandhi";
        g.sprite = catalog[5];
        g.spriteBig = bigformat[5];
        g.url = "http://infographics.example/4lgez8wpqgk.html";
		list.Add(g);

		g = new Graph();
		g.id = 7;
		g.name = "Freedom of Assembly";
        g.sprite = catalog[6];
        g.spriteBig = bigformat[6];
        g.url = "http://infographics.example/24ctw0b8j3u.html";
		list.Add(g);

		g = new Graph();
		g.id = 8;
		g.name = "Negative Positive Obligations";
        g.sprite = catalog[7];
        g.spriteBig = bigformat[7];
        g.url = "http://infographics.example/9ub00vcgknh.html";
		list.Add(g);

		g = new Graph();
		g.id = 9;
		g.name = "Sixth Graph";
        g.sprite = catalog[8];
        g.spriteBig = bigformat[8];
        g.url = "http://infographics.example/arsu51jmyf9.html";
		list.Add(g);

		g = new Graph();
		g.id = 10;
		g.name = "Sixth Graph";
        g.sprite = catalog[9];
        g.spriteBig = bigformat[9];
        g.url = "http://infographics.example/kw7w2wyvhe8.html";
        list.Add(g);

		g = new Graph();
		g.id = 11;
		g.name = "Sixth Graph";
        g.sprite = catalog[10];
        g.spriteBig = bigformat[10];
        g.url = "http://infographics.example/2uq6z05rvyo.html";
        list.Add(g);

		g = new Graph();
		g.id = 12;
		g.name = "Sixth Graph";
        g.sprite = catalog[11];
        g.spriteBig = bigformat[11];
        g.url = "http://infographics.example/qgaqece9daf.html";
        list.Add(g);

		g = new Graph();
		g.id = 13;
		g.name = "Sixth Graph";
        g.sprite = catalog[12];
        g.spriteBig = bigformat[12];
        g.url = "http://infographics.example/vmmgk3o3wfe.html";
        list.Add(g);

		g = new Graph();
		g.id = 14;
		g.name = "Sixth Graph";
        g.sprite = catalog[13];
        g.spriteBig = bigformat[13];
        g.url = "http://infographics.example/gk1objops6t.html";
        list.Add(g);

		g = new Graph();
		g.id = 15;
		g.name = "Sixth Graph";
        g.sprite = catalog[14];
        g.spriteBig = bigformat[14];
        g.url = "http://infographics.example/5ce4zzmrlmt.html";
        list.Add(g);

		g = new Graph();
		g.id = 16;
		g.name = "Sixth Graph";
        g.sprite = catalog[15];
        g.spriteBig = bigformat[15];
        g.url = "http://infographics.example/oa2t2dbemj5.html";
        list.Add(g);

		g = new Graph();
		g.id = 17;
		g.name = "Sixth Graph";
        g.sprite = catalog[16];
        g.spriteBig = bigformat[16];
        g.url = "http://infographics.example/uqnfr0asycn.html";
        list.Add(g);

		g = new Graph();
		g.id = 18;
		g.name = "Sixth Graph";
        g.sprite = catalog[17];
        g.spriteBig = bigformat[17];
        g.url = "http://infographics.example/qhg7srwbmb5.html";
        list.Add(g);

		g = new Graph();
		g.id = 19;
		g.name = "Sixth Graph";
        g.sprite = catalog[18];
        g.spriteBig = bigformat[18];
        g.url = "http://infographics.example/678n0ey5bvm.html";
        list.Add(g);

		g = new Graph();
		g.id = 20;
		g.name = "Sixth Graph";
        g.sprite = catalog[19];
        g.spriteBig = bigformat[19];
        g.url = "http://infographics.example/0e67bvm8ny5.html";
        list.Add(g);

	}
	
    public void Close(){
        MenuManager.CloseMenu();
    }

    /// <summary>
    /// Indexes past the end wrap around: with 20 entries, index 23 shows entry 3.
    /// </summary>
    public void Set(int index)
    {
        if(list.Count > index){
            thisImage.sprite = list[index].spriteBig;
        }else{
            int realIndex = index % list.Count;
            thisImage.sprite = list[realIndex].spriteBig;
        }

        // Copied to a local so the listener keeps this call's index.
        int passIndex = index;

        // Clearing listeners first leaves the button with one share action, for the last index
        // set.
        shareButton.onClick.RemoveAllListeners();
		shareButton.onClick.AddListener(() => ShareInfograph(passIndex));
    }

	public void ShareInfograph(int index)
	{
        int realIndex = index % list.Count;

        // Range with integer bounds excludes the maximum, so the code runs from 0 to 999998, and
        // its string is never empty.
        int randomCode = UnityEngine.Random.Range(0,999999);
		shareCode = randomCode.ToString();

		string subject = "Infographic from 'Freedom Agents'";
		string message = "Infographic from 'Freedom Agents', a free-to-play casual mobile game about liberalism and freedom: \n " + list[realIndex].url;

		AndroidSocialShare.instance.ShareText(subject, message);
		// Subscribing after ShareText still catches the event, because the coroutine pauses at its
		// first yield before it can raise OnShared.
		AndroidSocialShare.instance.OnShared += PostShare;
	}

    /// <summary>
    /// Shows the dialog with a fixed focus message; the focus value is not used.
    /// </summary>
    public void AFocus(bool focus)
    {
        dialog.Set("Focus", "App focused");
        dialog.Open();

    }

    public void PostShare()
    {
        Debug.Log("PostShare");

        // Ignores OnShared calls when no share started here is pending.
        if (shareCode == "")
        {
            return;
        }

        shareCode = "";

        AndroidSocialShare.instance.OnShared -= PostShare;

        MenuManager.OpenMenu(postShareMenu);
        // FindObjectOfType returns null when no AwardsScene is loaded, and the next call would
        // then throw.
        AwardsScene aw = FindObjectOfType<AwardsScene>();
        aw.AddToReplays(1);
        aw.AnimateReplays();
    }
}
