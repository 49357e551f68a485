/// <summary>
/// How a database variable is stored or shared across devices.
/// </summary>
public enum DBVarType
{
  /// <summary>
  /// Local variable, no synchronization.
  /// </summary>
  LOCAL,
  /// <summary>
  /// Will be synchronized between different devices (using synchronizer).
  /// </summary>
  SYNCHRONIZED,
  HARD_DRIVE,
  SPECIAL_1
}
