/*
 * Holds one level's settings: its number, name and text, agents and tile contents keyed by tile
 * position, two time limits and an art set, all set by one constructor.
 */
using System.Collections.Generic;

public class LevelInfo
{
    public int num;
    public string name;
    public string text;
    public Dictionary<TilePosition, TileContent> objects;
    public Dictionary<TilePosition, int> agents; // Agents
    public int maxSeconds;
    public int maxSecondsD;
    /// <summary>
    /// Counts from 1; the constructor always overwrites artSet, defaulting to 1.
    /// </summary>
    public int artSet = 1;

    public LevelInfo(int numIs, string inName, string inText, Dictionary<TilePosition, int> inAgents, Dictionary<TilePosition, TileContent> inObjects, int inMaxSeconds = 30, int inMaxSecondsD = 30, int inArtSet = 1)
    {
        num = numIs;
        name = inName;
        text = inText;
        // Both dictionaries are stored by reference, so later changes made by the caller show up
        // here.
        agents = inAgents;
        objects = inObjects;
        maxSeconds = inMaxSeconds;
        maxSecondsD = inMaxSecondsD;
        artSet = inArtSet;
    }

}
