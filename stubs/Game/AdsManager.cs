// Stands in for the ads service: the game is ad free, so there is never an instance.
public class AdsManager
{
    /// <summary>Always null: no ads service runs.</summary>
    public static AdsManager Instance
    {
        get { return null; }
    }

    /// <summary>Called before the menu scene loads; nothing to do without ads.</summary>
    public void OnBeforeLoadMenuLevel()
    {
    }
}
