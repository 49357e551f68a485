/// <summary>
/// Player phases: locked, ground, take-off, air, dead, level end.
/// </summary>
public enum PlayerState
{
  Locked,
  Ground,
  TakeOff,
  Air,
  Dead,
  LevelEnd
}
