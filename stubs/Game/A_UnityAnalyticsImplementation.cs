// Stands in for the Unity Analytics service behind A_IAnalytics: every event is written to the log.
using UnityEngine;

public class A_UnityAnalyticsImplementation : A_IAnalytics
{
    /// <summary>p_appId is the service's app id; the stand-in does not need it.</summary>
    public A_UnityAnalyticsImplementation(string p_appId)
    {
    }

    public void LogEvent(string p_eventId) { Log(p_eventId); }
    public void LogEvent(string p_eventId, string p_param1Name, int p_param1Value) { Log(p_eventId, p_param1Name, p_param1Value); }
    public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value) { Log(p_eventId, p_param1Name, p_param1Value); }
    public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value)
    {
        Log(p_eventId, p_param1Name, p_param1Value, p_param2Name, p_param2Value);
    }
    public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value, string p_param3Name, int p_param3Value)
    {
        Log(p_eventId, p_param1Name, p_param1Value, p_param2Name, p_param2Value, p_param3Name, p_param3Value);
    }
    public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value, string p_param3Name, int p_param3Value, string p_param4Name, int p_param4Value)
    {
        Log(p_eventId, p_param1Name, p_param1Value, p_param2Name, p_param2Value, p_param3Name, p_param3Value, p_param4Name, p_param4Value);
    }

    /// <summary>
    /// Sends nothing to the Unity Analytics service: each event is only written to the Unity log as
    /// the event id followed by name=value pairs, and the app id given to the constructor is never
    /// used.
    /// </summary>
    private static void Log(string p_eventId, params object[] p_namesAndValues)
    {
        string text = "Analytics event: " + p_eventId;
        for (int i = 0; i + 1 < p_namesAndValues.Length; i += 2)
        {
            text += " " + p_namesAndValues[i] + "=" + p_namesAndValues[i + 1];
        }
        Debug.Log(text);
    }
}
