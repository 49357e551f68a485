/// <summary>
/// Whether the player has no grab or a random grab.
/// </summary>
public enum PlayerGrabState
{
  NO_GRAB,
  RANDOM_GRAB
}
