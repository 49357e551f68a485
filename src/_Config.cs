/// <summary>
/// Build-wide constant flag that marks this as the ads version.
/// </summary>
public static class _Config
{
  public const bool IS_ADS_VERSION = true;
}
