/// <summary>
/// Animation ids, with MAX one past the last, and player slots.
/// </summary>
public enum EAnim
{
  UNDEFINED = 0,
  ride,
  bomb,
  shaky,
  look,
  flip,
  jump_regular,
  jump_goofy,
  air,
  land,
  grab01,
  grab02,
  land_hard,
  land_soft,
  MAX
}

public enum EPlayers
{
  SINGLE = 0,
  A,
  B,
  C,
  D
}
