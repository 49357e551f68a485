/// <summary>
/// Values of the animator's "pose" parameter that the werewolf mouth reacts to; they are the EAnim poses.
/// </summary>
public enum WWAnimState
{
    THROW_BOMB = (int)EAnim.bomb,
    LAND = (int)EAnim.land,
    GRAB_1 = (int)EAnim.grab01,
    GRAB_2 = (int)EAnim.grab02
}
