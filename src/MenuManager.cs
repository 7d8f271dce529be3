/*
 * Keeps a static stack of open menus in which only the top one is active. OpenMenu hides every
 * stacked menu before showing and pushing the new one. CloseMenu pops and hides the top,
 * reactivates the menu beneath it and raises OnClose. The stack outlives scenes, so Iniciar resets
 * it, and the null checks skip menus whose objects were destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
    public delegate void CustomEvent();
    public static CustomEvent OnClose;

	static Stack<Menu> menuStack = new Stack<Menu>();

	public static void Iniciar(){
        menuStack = new Stack<Menu>();
	}

    public static void OpenMenu(Menu menuInstance)
    {

        if (menuInstance == null)
        {
            Debug.Log("menuInstance null");
            return;
        }

        if (menuStack.Count > 0)
        {
            foreach (Menu m in menuStack)
            {
                if (m != null)
                    m.gameObject.SetActive(false);
            }
        }

        menuInstance.gameObject.SetActive(true);
        // Opening a menu that is already on the stack pushes it again, so it takes two closes to
        // remove it.
        menuStack.Push(menuInstance);
    }


    public void OpenAMenu(Menu menuInstance)
    {
        OpenMenu(menuInstance);
    }

    public void CloseAMenu()
    {
        CloseMenu();
    }

    public static void CloseMenu()
    {
        if (menuStack.Count == 0)
        {
            return;
        }

        Menu top = menuStack.Pop();
        if (top != null)
            top.gameObject.SetActive(false);
        if (menuStack.Count > 0)
        {
            Menu m = menuStack.Peek();
            if (m != null)
                m.gameObject.SetActive(true);
        }
        if (OnClose != null)
            OnClose();
    }

    /// <summary>
    /// Hides all stacked menus but leaves the stack unchanged, so a later CloseMenu reactivates the
    /// menu under the top.
    /// </summary>
    public static void CloseAllMenus()
    {
        if (menuStack.Count > 0)
        {
            foreach (Menu m in menuStack)
            {
                if (m != null)
                    m.gameObject.SetActive(false);
            }
        }
    }
}
