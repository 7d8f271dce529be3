/*
 * Holds string key/value parameters in a static dictionary that outlives scene loads. Callers set
 * values before SceneManager.LoadScene and the loaded scene reads them back. getParam returns an
 * empty string when the key is missing or the dictionary is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Returns the live dictionary itself, so changes made through it affect the store.
    /// </summary>
    public static Dictionary<string, string> getSceneParameters()
    {
        return Scenes.parameters;
    }

    private static Dictionary<string, string> parameters = new Dictionary<string, string>();

    public static string getParam(string paramKey)
    {
        if (Scenes.parameters == null)
        {
            return "";
        }

        if (!Scenes.parameters.ContainsKey(paramKey))
        {
            return "";
        }

        return Scenes.parameters[paramKey];
    }

    public static void setParam(string paramKey, string paramValue)
    {
        if (Scenes.parameters == null)
        {
            Scenes.parameters = new Dictionary<string, string>();
        }

        // An existing key is overwritten, so a parameter always holds the last value set.
        if (Scenes.parameters.ContainsKey(paramKey))
        {
            Scenes.parameters[paramKey] = paramValue;
        }
        else
        {
            Scenes.parameters.Add(paramKey, paramValue);
        }
    }

    public static void setParams(Dictionary<string, string> theParams)
    {
        // Keeps the caller's dictionary object itself, so later changes the caller makes to it are
        // visible here; passing null is covered by the null checks in getParam and setParam.
        Scenes.parameters = theParams;
    }
}
