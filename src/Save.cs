/*
 * Wraps PlayerPrefs in typed getters and setters. Each enum overload turns the member's name into
 * the key, so Save.Int.level_current reads and writes "level_current", the same slot the string
 * overload uses for that text. Booleans are stored as ints, and the attempts map is stored as one
 * string.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Scripting;

public static class Save
{

    public static string source = "playerprefs";

    public enum Bools
    {
        rock_intro,
        ice_intro,
        forest_intro,
        city_intro
    }

    public enum Int
    {
        level_current, num_infographics, special_liberates, special_replays, sound, questions_last, times_lost, agents_lost
    }
    public enum Str
    {
        liberated, articles_read, attempts
    }




    public static bool GetBool(string key, bool def)
    {
        // Stored as 1 or 0; only a stored 1 reads as true, and any other int reads as false.
        int boo = def ? 1 : 0;
        if (PlayerPrefs.GetInt(key, boo) == 1)
        {
            return true;
        }
        return false;
    }

    public static bool GetBool(Bools bkey, bool def)
    {
        // System.Enum.GetName returns the member name, so Bools.ice_intro becomes "ice_intro".
        return GetBool(System.Enum.GetName(typeof(Bools), bkey), def);
    }

    public static int GetInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }


    public static int GetInt(Int strKey, int def)
    {
        return GetInt(System.Enum.GetName(typeof(Int), strKey), def);
    }



    public static float GetFloat(string key, float def)
    {
        return PlayerPrefs.GetFloat(key, def);
    }

    public static string GetString(string key, string def)
    {
        return PlayerPrefs.GetString(key, def);
    }

    public static string GetString(Str strKey, string def)
    {
        return GetString(System.Enum.GetName(typeof(Str), strKey), def);
    }




    public static void SetBool(string key, bool val)
    {
        int boo = val ? 1 : 0;
        PlayerPrefs.SetInt(key, boo);
    }

    public static void SetBool(Bools strKey, bool val)
    {
        SetBool(System.Enum.GetName(typeof(Bools), strKey), val);
    }

    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

    public static void SetInt(Int strKey, int val)
    {
        SetInt(System.Enum.GetName(typeof(Int), strKey), val);
    }

    public static void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
    }

    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }

    public static void SetString(Str strKey, string val)
    {
        SetString(System.Enum.GetName(typeof(Str), strKey), val);
    }



    ///GETTER AND SETTER HELPER FUNCTIONS

    public static Dictionary<int, int> GetAttempts()
    {
        // Parses the "id:count" list that SaveAttempts writes, so "3:2,5:1" gives {3→2, 5→1}. An
        // empty string or a piece without a colon is skipped, so when nothing is saved the map
        // comes back empty.
        Dictionary<int, int> attempts = new Dictionary<int, int>();
        string rawAttempts = Save.GetString(Save.Str.attempts, "");

        string[] splits = rawAttempts.Split(',');
        int key = 0;
        int amount = 0;
        foreach (string item in splits)
        {
            string[] spl = item.Split(':');
            if (spl.Length < 2) continue;

            // A part that fails to parse becomes 0, because TryParse sets its out value to 0 on
            // failure.
            int.TryParse(spl[0], out key);
            int.TryParse(spl[1], out amount);
            // Add throws if the same key appears twice in the string.
            attempts.Add(key, amount);
            
        }
        return attempts;
    }
    public static bool SaveAttempts(Dictionary<int, int> list)
    {

        Debug.Log(list);
        List<string> total = new List<string>();
        // Writes the pairs in the dictionary's enumeration order, each as key:value joined by
        // commas, which is the form GetAttempts reads back.
        foreach(KeyValuePair<int,int> pair in list){
            total.Add(pair.Key + ":" + pair.Value);
        }
        string saveString = string.Join(",", total);

        Save.SetString(Save.Str.attempts, saveString);

        // Always reports true.
        return true;
    }
}
