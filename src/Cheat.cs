/*
 * Debug panel that shows and edits the saved infographic count and current level, and can demolish
 * every active Block in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cheat : MonoBehaviour
{

    public InputField inputNumInfo;
    public InputField inputLevel;
    public Button buttonDestroy;

    // Use this for initialization
    void Start()
    {
        inputNumInfo.text = Save.GetInt(Save.Int.num_infographics, 0).ToString();
        // The stored level is offset by 5: a stored 5 shows as 0, and entering 3 in CambiaLevel
        // stores 8.
        inputLevel.text = (Save.GetInt(Save.Int.level_current, 5) - 5).ToString();
    }

    public void CambiaNumInfographics(string str)
    {
        // int.Parse throws on empty or non-numeric input, so nothing is saved in that case.
        Save.SetInt(Save.Int.num_infographics, int.Parse(str));
    }
    public void CambiaLevel(string str)
    {
        Save.SetInt(Save.Int.level_current, int.Parse(str) + 5);
    }

    public void DestruyeBloques()
    {
        Block[] bloques = Object.FindObjectsOfType<Block>();
        foreach (Block b in bloques)
        {
            b.Demolish();
        }
    }
}
