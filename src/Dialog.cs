/*
 * Fills a dialog's title and text, wires up to two buttons with actions and labels, and shows or
 * hides the dialog through the MenuManager stack using the Menu component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public delegate void BotAction();
    public GameObject titleBox;
    public Text descBox;

    public Button bot1;
    public Button bot2;

    public void Set(string tit, string txt)
    {
        titleBox.GetComponent<Text>().text = tit;
        descBox.text = txt;
    }

    public void SetButton1(BotAction act, string label = "Cancel")
    {
        
        // AddListener adds to any existing listeners, so each SetButton1 call on the same dialog
        // adds one more action to a click.
        bot1.onClick.AddListener(delegate { act(); });
        bot1.transform.Find("Text").GetComponent<Text>().text = label;
        bot1.gameObject.SetActive(true);

    }

    public void SetButton2(BotAction act, string label = "Continue")
    {
        bot2.onClick.AddListener(delegate { act(); });
        bot2.transform.Find("Text").GetComponent<Text>().text = label;
        bot2.gameObject.SetActive(true);
    }

    public void Open()
    {
        MenuManager.OpenMenu(GetComponent<Menu>());
    }

    public void Close()
    {
        // Closes whatever menu is on top of the stack, which is this dialog only if nothing was
        // opened after it.
        MenuManager.CloseMenu();
    }
}
