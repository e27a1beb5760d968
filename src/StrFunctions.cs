/*
 * Provides a static string helper on a component class.
 */
using UnityEngine;

public class StrFunctions : MonoBehaviour
{

    public StrFunctions()
    {

    }

    /// <summary>
    /// Builds a new string from str one character at a time. Each character is appended whatever
    /// its case, so "aB" yields "aB". A null str throws on str.Length.
    /// </summary>
    public static string CreateString(string str, int size)
    {
        string newStr = string.Empty;
        for (int i = 0; i < str.Length; i++)
        {
            if (char.IsLower(str[i]))
            {
                newStr += str[i];
            }
            else
            {
                newStr += str[i];
            }
        }
        return newStr;
    }
}
