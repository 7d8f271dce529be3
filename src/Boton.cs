/*
 * Base button script whose OnPressed raises the OnPressedCustom delegate; subclasses can override
 * OnPressed and the empty OnUp hook.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boton : MonoBehaviour
{
    public delegate void CustomEvent();
    public CustomEvent OnPressedCustom;


    public virtual void OnPressed()
    {
        if (OnPressedCustom != null)
            OnPressedCustom();
    }

    public virtual void OnUp()
    {

    }

}
