/*
 * Controls one board tile: it picks a random terrain sprite, switches overlays for marking, error,
 * target and hint, and relays taps to the Controller singleton. In PickTile mode, a tap on a tile
 * whose TileContent is marked moves the focused agent there, and a tap on any other tile drops the
 * marked path and returns to normal mode. The target overlay pulses until it is stopped, and the
 * hint fades in and then hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tile : MonoBehaviour
{


    public GameObject marker;
    public GameObject targeter;
    public GameObject errorer;
    public GameObject hinter;
    public TilePosition tilePosition;
    /// <summary>
    /// Chooses the sprite set: 2 for ice, 3 for forest, 4 for city, and any other value for rock.
    /// </summary>
    public int setNum = 1;
    public Sprite[] rockTiles;
    public Sprite[] iceTiles;
    public Sprite[] forestTiles;
    public Sprite[] cityTiles;
    
    IEnumerator pulser;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetSprite()
    {
        
        Sprite[] sprites;
        if(setNum == 2)
        {
            sprites = iceTiles;
        }
        else if(setNum == 3)
        {
            sprites = forestTiles;
        }
        else if(setNum == 4)
        {
            sprites = cityTiles;
        }
        else
        {
            sprites = rockTiles;
        }

        // The int overload of Random.Range excludes the upper bound, so any sprite in the set can
        // be chosen.
        int rand = Random.Range(0, sprites.Length);

        Sprite picked = sprites[rand];
        this.GetComponent<SpriteRenderer>().sprite = picked;
    }

    public void Mark()
    {
        marker.SetActive(true);
    }
    public void UnMark()
    {
        marker.SetActive(false);

    }
    public void OnPressed()
    {
        if (Controller.instance.GameMode == Controller.Mode.PickTile)
        {
            ChosenMoveTo();
        }
        else
        {
            Controller.instance.SetToNormal();
        }
    }
    /// <summary>
    /// Unlike OnPressed, a release outside PickTile mode does nothing.
    /// </summary>
    public void OnUp()
    {
        if (Controller.instance.GameMode == Controller.Mode.PickTile)
        {
            ChosenMoveTo();
        }
    }

    public void ChosenMoveTo()
    {
        TileContent tileContent = Controller.instance.GetTileContent(this.tilePosition);

        // A position with no content logs the map through PrintMap and changes nothing.
        if (tileContent == null)
        {
            Controller.instance.PrintMap();
            return;
        }


        if (tileContent.marked)
        {
            // The path is unmarked before acting in both branches.
            Controller.instance.UnMarkPath();
            Controller.instance.focusedAgent.MoveToTile(this.tilePosition);
        }
        else
        {
            Controller.instance.UnMarkPath();
            Controller.instance.SetToNormal();
        }
    }

    public void Error(bool isTrue = true)
    {
        errorer.SetActive(isTrue);

    }

    public void MakeTarget()
    {
        // Stopping the old pulse first keeps a single coroutine driving the overlay alpha.
        if (pulser != null)
            StopCoroutine(pulser);
        pulser = DoMakeTarget();
        StartCoroutine(pulser);

    }

    public void StopTarget()
    {
        StopCoroutine(pulser);
        targeter.SetActive(false);
    }

    IEnumerator DoMakeTarget()
    {
        targeter.SetActive(true);

        float alpha = 0;
        bool up = true;
        SpriteRenderer srt = targeter.GetComponent<SpriteRenderer>();
        float speed = 2;
        // Alpha rises and falls at 2 per second, about half a second each way, until StopTarget.
        // The colour is set before each step, so alpha can go past 1 or 0 by one frame's step
        // before it turns.
        while (true)
        {

            if (up)
            {
                Color newC = new Color(1, 1, 1, alpha);
                alpha += speed * Time.deltaTime;
                srt.color = newC;
            }
            if (!up)
            {
                Color newC = new Color(1, 1, 1, alpha);
                alpha -= speed * Time.deltaTime;
                srt.color = newC;

            }
            if (alpha >= 1)
            {
                up = false;
            }
            if (alpha <= 0)
            {
                up = true;
            }

            yield return null;
        }

    }

    public void Hint()
    {
        StartCoroutine(DoHint());
    }
    IEnumerator DoHint()
    {
        hinter.SetActive(true);

        // Steps are per frame, not per second: going from 0.1 to 0.7 in steps of 0.02 takes about
        // 30 frames, and the hint then holds for 1 second.
        float alpha = 0.1f;
        float speed = 0.02f;

        SpriteRenderer srt = hinter.GetComponent<SpriteRenderer>();

        while (alpha < 0.7f)
        {
            Color newC = new Color(1, 1, 1, alpha);
            srt.color = newC;
            alpha += speed;
            yield return null;
        }
        yield return new WaitForSeconds(1);

        hinter.SetActive(false);
    }



}
