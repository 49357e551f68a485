/// <summary>
/// Player balance: centred, normal, or on the edge.
/// </summary>
public enum PlayerBalanceState
{
  Center,
  Normal,
  OnEdge
}
