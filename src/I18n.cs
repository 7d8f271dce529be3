/*
 * Loads a key-to-text table for one language from the Resources text asset named i18n_ plus the
 * language code, and looks up translations in it. HazDiccionario must succeed before Trad returns
 * real text. Once loaded, later calls are ignored even when they pass a different language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class I18n
{
    static Dictionary<string, string> terminos;
    static string idioma = "en";
    public static bool loaded = false;

    public static void HazDiccionario(string idiomaes = "en")
    {

        if (loaded) {
            Debug.Log("I18n Already Loaded");
            return;
        }

        idioma = idiomaes;

        terminos = new Dictionary<string, string>();

        TextAsset txt = Resources.Load("i18n_" + idioma) as TextAsset;
        if (txt)
        {
            string content = "" + txt;

            // Returns without setting loaded, so Trad keeps answering with the unloaded marker.
            if (content.Length < 6)
            {
                Debug.LogError("Archivo i18n sin datos validos");
                return;
            }

            string[] lines = content.Split(new char[] { '\n' });
            foreach (string l in lines)
            {
                // Skips lines shorter than three characters, measured before trimming.
                if (l.Length < 3) continue;
                // Only the first two colon-separated parts are used: "greet:Hi: there" gives key
                // greet and text Hi.
                string[] cols = l.Trim().Split(new char[] { ':' });
                if (cols.Length < 2) continue;
                if (terminos.ContainsKey(cols[0]))
                {
                    Debug.LogError(cols[0] + " repetido en archivo de idioma");
                }
                // Add throws on a repeated key after the error is logged, which stops the load
                // with loaded still false.
                terminos.Add(cols[0], cols[1]);
            }

			loaded = true;

        }
        else
        {
            Debug.LogError("Archivo idioma no encontrado");
        }

    }

    public static string Trad(string clave)
    {
        if (!loaded)
        {
            return "i18n UNLOADED";
        }
        if (terminos.ContainsKey(clave))
        {
            // A vertical bar in the stored text becomes a line break; unknown keys come back
            // unchanged.
            return terminos[clave].Replace("|", Environment.NewLine);
        }
        else
        {

            return clave;
        }
    }
}
