/*
 * Base menu component whose Return closes the top menu and whose OpenMenu forwards to the static
 * MenuManager.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public virtual void Return()
    {
        MenuManager.CloseMenu();
    }

    public void OpenMenu(Menu menuInstance)
    {
        MenuManager.OpenMenu(menuInstance);
    }
}
