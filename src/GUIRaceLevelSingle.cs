/// <summary>
/// Runs a single-player race: reaching the end marks the level finished, which stops the base timer
/// update, and hands control to the GUILevelEndRaceSingle created in Awake.
/// </summary>
public class GUIRaceLevelSingle : GUIRaceBase
{
    private GUILevelEndRaceSingle m_levelEndGUI;
    private bool m_isLevelFinished = false;

    public override string GetHighscoresTablePostfix()
    {
        return "Race";
    }

    public override GUILevelEndBase LevelEndGUI
    {
        get { return m_levelEndGUI; }
    }

    public override bool IsLevelFinished
    {
        get { return m_isLevelFinished; }
        protected set { m_isLevelFinished = value; }
    }

    protected override void OnLevelEnd(PlayerController p_playerCtrl)
    {
        m_isLevelFinished = true;

        m_levelEndGUI.EndLevel();
    }

    protected override void Awake()
    {
        base.Awake();

        m_levelEndGUI = new GUILevelEndRaceSingle(this);
    }
}
