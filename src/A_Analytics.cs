/// <summary>
/// Access point of the analytics service. Until SetInstance is called, events go nowhere.
/// </summary>
public static class A_Analytics
{
    private static A_IAnalytics s_instance = new NoAnalytics();

    /// <summary>
    /// The analytics service in use; never null.
    /// </summary>
    public static A_IAnalytics Instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// Sets the analytics service that receives all further events.
    /// </summary>
    public static void SetInstance(A_IAnalytics p_instance)
    {
        s_instance = p_instance;
    }

    private class NoAnalytics : A_IAnalytics
    {
        public void LogEvent(string p_eventId) { }
        public void LogEvent(string p_eventId, string p_param1Name, int p_param1Value) { }
        public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value) { }
        public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value) { }
        public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value, string p_param3Name, int p_param3Value) { }
        public void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value, string p_param3Name, int p_param3Value, string p_param4Name, int p_param4Value) { }
    }
}
