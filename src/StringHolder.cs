using UnityEngine;

/// <summary>
/// An asset that holds a list of strings (e.g. "Missions/MissionInfo", the web service settings).
/// </summary>
public class StringHolder : ScriptableObject
{
    /// <summary>
    /// The strings.
    /// </summary>
    public string[] content;
}
