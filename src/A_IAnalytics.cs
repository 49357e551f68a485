/// <summary>
/// Logs an analytics event by id with zero to four named parameters. A lone parameter may be an int
/// or a string. With several, the first is a string and the rest are ints.
/// </summary>
public interface A_IAnalytics
{
  void LogEvent(string p_eventId);
  void LogEvent(string p_eventId, string p_param1Name, int p_param1Value);
  void LogEvent(string p_eventId, string p_param1Name, string p_param1Value);
  void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value);
  void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value, string p_param3Name, int p_param3Value);
  void LogEvent(string p_eventId, string p_param1Name, string p_param1Value, string p_param2Name, int p_param2Value, string p_param3Name, int p_param3Value, string p_param4Name, int p_param4Value);
}
