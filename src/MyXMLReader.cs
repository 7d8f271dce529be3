/*
 * Describes the expected layout of a question XML file as a serializable tree of element and
 * attribute names, and loads a named text asset from Resources.
 */
using UnityEngine;


[System.Serializable]
public class MyXMLReader {

    [System.Serializable]
    public class Node
    {
        public string name; //could be Tag or attribute name
        public string[] attributes; //attributes
        public Node[] children; //children
    }

    /// <summary>
    /// A Question element with a number attribute holds a text element and an options element;
    /// options has a correct attribute and holds option elements, each with a number attribute.
    /// </summary>
    public Node structure = new Node()
    {
        name = "Question",
        attributes = new string[] { "number" },
        children = new Node[]
        {
            new Node(){name="text"},
            new Node()
            {
                name = "options",
                attributes = new string[] { "correct" },
                children = new Node[] 
                {
                    new Node() { name="option",attributes=new string[] {"number"} },
                }
            }
        }
    };


    public TextAsset GetFromResources(string fileName)
    {
        // Resources.Load returns null when no asset of that name and type exists.
        return Resources.Load<TextAsset>(fileName);
    }
}
