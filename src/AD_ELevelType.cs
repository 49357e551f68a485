/// <summary>
/// Kinds of level for analytics: menu, gameplay or intermediate.
/// </summary>
public enum AD_ELevelType
{
  MENU,
  GAME,
  INTERMEDIATE
}
