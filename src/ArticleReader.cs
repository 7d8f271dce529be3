/*
 * Loads quiz articles from the XML text asset named articles in Resources. Each child of its root
 * articles element becomes an Article with title, body, link, question, numeric id and answer
 * options. GetNodeChild finds direct children by name; a missing expected element gives null, and
 * the InnerText or attribute access that follows throws, so the file must follow this layout
 * exactly. Each call replaces the shared static list and returns it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ArticleReader
{
    public struct Article
    {
        public int id;
        public string title;
        public string body;
        public string small;
        public string url;
        public string question;
        public int correct;
        public List<Option> options;
    }

    public struct Option
    {
        public int id;
        public string text;
    }


    static List<Article> list = new List<Article>();


    public static List<Article> ParseInResources()
    {
        TextAsset articles = Resources.Load<TextAsset>("articles");
        XmlDocument doc = new XmlDocument();
        // With the resolver set to null, XmlDocument does not fetch external resources such as
        // DTDs while loading.
        doc.XmlResolver = null;
        doc.LoadXml(articles.text);
        list = new List<Article>();
        XmlNode root = GetNodeChild(doc, "articles");

        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            XmlNode n = root.ChildNodes[i];
            if (n == null) continue;
            string title = GetNodeChild(n, "title").InnerText;
            // InnerXml keeps any markup inside body, unlike the InnerText used for the other
            // fields.
            string body = GetNodeChild(n, "body").InnerXml;
            string url = GetNodeChild(n, "url").InnerText;
            string question = GetNodeChild(n, "question").InnerText;
            int id = int.Parse(GetNodeChild(n, "id").InnerText);


            Article art = new Article();
            art.id = id;
            art.title = title;
            art.body = body;
            art.url = url;
            // The ellipsis is appended even to short bodies: a 50-character body gives a
            // 53-character preview, and a 300-character one is cut to 120 characters plus three
            // dots.
            art.small = (body.Length > 120 ? body.Substring(0, 120) : body) + "...";
            art.question = question;
            art.options = new List<Option>();

            XmlNode opts = GetNodeChild(n, "options");
            for (int o = 0; o < opts.ChildNodes.Count; o++)
            {
                XmlNode no = opts.ChildNodes[o];
                Option op = new Option();
                // Each option element needs an integer id attribute; int.Parse throws on a missing
                // or non-numeric value.
                op.id = int.Parse(no.Attributes["id"].Value);
                op.text = no.InnerText;
                art.options.Add(op);
            }

            // Holds the correct attribute's value as written, with no check against the option
            // ids.
            art.correct = int.Parse(opts.Attributes["correct"].Value);
            list.Add(art);
        }

        return list;
    }

    /// <summary>
    /// Returns the first direct child whose name matches exactly, or null when there is none or
    /// node is null; it does not search deeper.
    /// </summary>
    static XmlNode GetNodeChild(XmlNode node, string name)
    {
        if (node == null) return null;
        XmlNode ret = null;
        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            if (node.ChildNodes[i].Name == name)
            {
                ret = node.ChildNodes[i];
                break;
            }
        }
        return ret;
    }
}
