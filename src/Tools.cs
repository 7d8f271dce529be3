/*
 * Converts between separator-delimited strings and lists of ints or strings; SplitToInts reverses
 * JoinInts when both use the same separator.
 */
using System.Collections.Generic;

public static class Tools
{
    public static List<int> SplitToInts(string str, char separator = ',')
    {
        List<int> resultList = new List<int>();

        string[] splitStr = str.Split(separator);
        foreach(string strValue in splitStr)
        {
            // Empty pieces are dropped, so "1,,2," gives [1, 2]; pieces that fail to parse are
            // kept as 0, so "1,a" gives [1, 0].
            if(strValue != "")
            {
                int intValue = 0;
                int.TryParse(strValue, out intValue);
                resultList.Add(intValue);
            }
        }

        return resultList;
    }

    public static string JoinInts(List<int> list, string separator = ",")
    {
        return string.Join(separator, list);
    }
    
    public static string Join(List<string> list, string separator = ",")
    {
        return string.Join(separator, list);
    }
}
