/*
 * Holds what occupies one board cell: its type, whether it is marked on a path, tied names and a
 * person index.
 */
using System.Collections.Generic;

public class TileContent
{
    public enum Type
    {
        Empty, Agent, Slave, Block, Liberated
    }

    public Type type;
    public bool marked;
    public List<string> tiedTo = new List<string>();
    public int personIndex;

    public TileContent(Type isType, int ispersonIndex = 0)
    {
        type = isType;
        personIndex = ispersonIndex;
    }
}
