/*
 * Filters text typed into GUI fields down to an allowed character set, then truncates it to 75
 * characters by default.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;

public static class GUIMyUtility
{
    private const int MAX_LENGTH = 75;

    public static String CleanUpString(String str)
    {
        return CleanUpString(str, MAX_LENGTH);
    }

    public static String CleanUpString(String str, int max_length)
    {
        // Keeps word characters, '.', '@', '_', '*', '+', '$', '<', '>', '-' and space, and
        // removes everything else before the length cut.
        String tempFinalName = Regex.Replace(str , @"[^\w\.@_*+$<>\- ]", String.Empty);
        return tempFinalName.Substring(0, Mathf.Min(max_length, tempFinalName.Length));
    }
}
