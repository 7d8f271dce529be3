/*
 * Holds a fixed bank of 21 three-option quiz questions and gives them out in two ways: at random,
 * or in order with wrap-around. The static constructor fills the dictionary once, keyed 1 to 21,
 * before any member is first used. Next keeps its place in the shared lastShown field, so
 * successive calls walk through the keys. Answer checks a chosen option key against the stored
 * correct key of the question looked up by its key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Questions
{
    /// <summary>
    /// Keys must run without gaps from 1 to Count. GetRandomQuestion draws from that range and Next
    /// steps through it by adding one, so a gap would make either method hit a missing key.
    /// </summary>
    public static Dictionary<int, Question> list;
    public static List<int> allShown;
    /// <summary>
    /// Key of the question most recently returned by Next. Starting at 0 makes the first call to
    /// Next return question 1.
    /// </summary>
    public static int lastShown;
    /// <summary>
    /// Runs once, before the first access to any static member, so list is never null when the
    /// methods below use it.
    /// </summary>
    static Questions()
    {
        // For each entry, the dictionary key matches the Question's first argument. The options
        // are keyed 1 to 3, and the last argument is the key of the correct option. For example,
        // question 8's correct value 3 selects "Totalitarianism".
        list = new Dictionary<int, Question>()
        {{1, new Question(1,
                "Modern liberty is _______ liberty in private Life. ",
                new Dictionary<int, string>()
                    {{1, "Group"},  {2, "Individual"},  {3, "Semi-individual"}}
                ,2)},
        {2, new Question(2,
                "Political liberty is to have a ___________.",
                new Dictionary<int, string>()
                    {{1, "Integration of power"},  {2, "Separation of power"}, {3, "Substitution of power"}}
                ,2)},
        {3, new Question(3,
                "Democracy needs _________ of conditions to be successful.",
                new Dictionary<int, string>()
                    {{1, "Equality"},  {2, "Hierarchy"}, {3, "Levels"}}
                ,1)},
        {4, new Question(4,
                "The only limitation of liberty is the harm principle (my liberty ______ when I harm another individual).",
                new Dictionary<int, string>()
                    {{1, "Does not stop"},  {2, "Stops"}, {3, "Delays"}}
                ,2)},
        {5, new Question(5,
                "Karl Marx sees that human History is a History of ___________. ",
                new Dictionary<int, string>()
                    {{1, "Power struggles"},  {2, "Class struggles"}, {3, "Power corruption"}}
                ,2)},
        {6, new Question(6,
                "‘The white man’s burden’ is inspired by ___________ (eg. John Stuart Mill). ",
                new Dictionary<int, string>()
                    {{1, "Dark Age ideas"},  {2, "Enlightenment ideas"}, {3, "Modern ideas"}}
                ,2)},
        {7, new Question(7,
                "Germany under Hitler practiced __________.",
                new Dictionary<int, string>()
                    {{1, "Nazism"},  {2, "Fascism"}, {3, "Communism"}}
                ,1)},
        {8, new Question(8,
                "__________ means absolute authoritarianism.  ",
                new Dictionary<int, string>()
                    {{1, "Democracy"},  {2, "Liberalism"}, {3, "Totalitarianism"}}
                ,3)},
        {9, new Question(9,
                "A liberal democracy is a political system and form of society in which there is ____________ among individuals. ",
                new Dictionary<int, string>()
                    {{1, "Equality and freedom"},  {2, "Hierarchy and corruption"}, {3, "Discrimination and limitation "}}
                ,1)},
        {10, new Question(10,
                "Totalitarianism is the absolute evil because it has ________ human freedom and politics. ",
                new Dictionary<int, string>()
                    {{1, "Built"},  {2, "Destroyed"}, {3, "Fixed"}}
                ,2)},
        {11, new Question(11,
                "______ is the way in which the western countries construct their ideas about the east.",
                new Dictionary<int, string>()
                    {{1, "Liberalism"},  {2, "Orientalism"}, {3, "Fascism"}}
                ,2)},
        {12, new Question(12,
                "_________ was adopted on 10 December 1948 at Resolution 217 at the United Nations General Assembly.",
                new Dictionary<int, string>()
                    {{1, "Genocide Convention"},  {2, "The Universal Human Rights Declaration"}, {3, "United States Declaration of Independence"}}
                ,2)},
        {13, new Question(13,
                "_________ are rights inherent to all human beings, regardless of race, sex, nationality, ethnicity, language, religion, or any other status. ",
                new Dictionary<int, string>()
                    {{1, "Civil rights"},  {2, "Human rights"}, {3, "Citizen rights"}}
                ,2)},
        {14, new Question(14,
                "_________ means the absence of tariff and non-tariff barriers that affect imports and exports. ",
                new Dictionary<int, string>()
                    {{1, "Trade Freedom"},  {2, "B) Economic Freedom"}, {3, "Human Freedom"}}
                ,1)},
        {15, new Question(15,
                "___________ allows you to form groups freely.",
                new Dictionary<int, string>()
                    {{1, "Freedom of religion"},  {2, "Freedom of association"}, {3, "Freedom of speech"}}
                ,2)},
        {16, new Question(16,
                "Freedom of assembly allows you to _____________ rallies.",
                new Dictionary<int, string>()
                    {{1, "Condemm"},  {2, "Avoid"}, {3, "Participate in"}}
                ,3)},
        {17, new Question(17,
                "Freedom of religion _____________ freely. ",
                new Dictionary<int, string>()
                    {{1, "Manifest religion and belief"},  {2, "Manifest faith and misinterpretation"}, {3, "Manifest political thought"}}
                ,1)},
        {18, new Question(18,
                "Freedom of thought encourages you to hold _____________ ideas. ",
                new Dictionary<int, string>()
                    {{1, "Individual"},  {2, "Group"}, {3, "State"}}
                ,1)},
        {19, new Question(19,
                "Freedom of the press encourages free _______________. ",
                new Dictionary<int, string>()
                    {{1, "Misinterpretation of news"},  {2, "Communication and expression "}, {3, "Biases"}}
                ,2)},
        {20, new Question(20,
                "__________ is one of the causes of human rights violation.",
                new Dictionary<int, string>()
                    {{1, "Failure to guarantee good governance"},  {2, "Good governance"}, {3, "Transparency"}}
                ,1)},
        {21, new Question(21,
                "Freedom of information is also called ____________.",
                new Dictionary<int, string>()
                    {{1, "Right to illegal information"},  {2, "Right to official information"}, {3, "Right to media"}}
                ,2)},
                    
        };
        allShown = new List<int>();
        lastShown = 0;
    }
    public static Question GetRandomQuestion()
    {
        // With the 21 entries above, length is 21.
        int length = list.Count;
        var random = new System.Random();
        // System.Random.Next excludes its upper bound, so length + 1 makes the draw cover 1 to 21
        // inclusive, one value per key.
        int number = random.Next(1, length + 1);
        // This check matters only if keys stop running 1 to Count. In that case a drawn number
        // with no entry gives null rather than an exception.
        if (list.ContainsKey(number))
        {
            return list[number];
        }
        else
        {
            return null;
        }
    }
    public static Question Next()
    {
        // The candidate is the key after the last one shown. For example, lastShown 5 gives 6,
        // which exists, so question 6 is returned and becomes the new lastShown.
        int next = lastShown + 1;
        if (list.ContainsKey(next))
        {
            lastShown = next;
            return list[next];
        }
        else
        {
            // Past the last key (lastShown 21 gives 22, which is absent), the sequence wraps to
            // question 1. The following call then continues with 2, 3 and so on.
            lastShown = 1;
            return list[1];
        }
    }
    /// <summary>
    /// Returns true only when answered equals the stored correct option key. For example, Answer(3,
    /// 1) is true and Answer(3, 2) is false. The indexer throws KeyNotFoundException if
    /// questionIndex is not a key in list.
    /// </summary>
    public static bool Answer(int questionIndex, int answered)
    {
        if (list[questionIndex].correct == answered)
        {
            return true;
        }
        return false;
    }
}
