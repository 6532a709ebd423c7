/*
 * Null-tolerant string helpers: a test for null, empty or whitespace, and a conversion that
 * renders null as the text null.
 */
using System;
using UnityEngine;
public class TextUtil {
    public static bool Empty(string text)
    {
        return text == null || text.Trim().Equals(string.Empty);
    }

    public static string ToString(System.Object value)
    {
        return value == null ? "null" : Convert.ToString(value);
    }
}
