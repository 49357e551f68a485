/*
 * Tracks the score, time and medal results of one level run and reports them through a callback
 * when the level ends. The constructor stores the level name and callback. StartLevel sets the
 * gold targets, from which bronze and silver thresholds are derived, and forces a ghost if one was
 * set with SetSpecificGhost. BeforeLoadLevel sets the mode that decides whether EndLevel grades by
 * score or by time. EndLevel compares the result with the thresholds and with the medal count
 * stored for the level's highscore table, then calls the callback and marks the run complete,
 * while RestartLevel clears the medal flags for another attempt.
 */
using UnityEngine;

/// <summary>
/// This class holds all achievements data for the current level.
/// </summary>
public class GUILevelAchievements
{
  // Datamembers --------------------------------------------------------
  private float m_goldTime;
  /// <summary>
  /// Gold targets set in StartLevel; the bronze and silver thresholds are recomputed from them on
  /// each read.
  /// </summary>
  private int m_goldScore;
  private LevelFinishedCallback m_onLevelFinished;
  private LevelLoader.GUIType m_guiType;
  /// <summary>
  /// A medal counts as new only when the stored medal count is below its rank: 1 for bronze, 2 for
  /// silver, 3 for gold.
  /// </summary>
  private bool m_isNewBronzeMedal;
  private bool m_isNewSilverMedal;
  private bool m_isNewGoldMedal;

  /// <summary>
  /// Earned in this run, independent of medals stored earlier.
  /// </summary>
  private bool m_isBronzeMedal;
  private bool m_isSilverMedal;
  private bool m_isGoldMedal;
  private bool m_isComplete;
  private string m_levelName;
  private string m_ghost;
  private string m_ghostText;
  private GUIMyControlsAnim m_controlsToShow;
  private bool m_isRestarted;
  private bool m_isLevelFinished;
  private int m_scoreWithoutTimeBonus;
  private int m_score;
  private float m_time;
  private string m_tag;

  // Initialization -----------------------------------------------------
  public delegate void LevelFinishedCallback(GUILevelAchievements p_achievements);

  /// <summary>
  /// -1, together with a null ghost and null text, means no specific ghost; IsSpecificGhostSet
  /// checks all three.
  /// </summary>
  private int m_ghostScore = -1;

  public GUILevelAchievements(string p_levelName, LevelFinishedCallback p_onLevelFinished)
  {
    m_levelName = p_levelName;
    m_onLevelFinished += p_onLevelFinished;
  }

  // Properties ---------------------------------------------------------
  public LevelLoader.GUIType GuiType
  {
    get{ return m_guiType; }
  }
  public bool IsNewBronzeMedal
  {
    get { return m_isNewBronzeMedal; }
  }
  public bool IsNewSilverMedal
  {
    get { return m_isNewSilverMedal; }
  }
  public bool IsNewGoldMedal
  {
    get { return m_isNewGoldMedal; }
  }
  public bool IsBronzeMedal
  {
    get { return m_isBronzeMedal; }
  }
  public bool IsSilverMedal
  {
    get { return m_isSilverMedal; }
  }
  public bool IsGoldMedal
  {
    get { return m_isGoldMedal; }
  }
  public bool IsComplete
  {
    get { return m_isComplete; }
  }
  public string LevelName
  {
    get { return m_levelName; }
  }
  public int BronzeScore
  {
    get { return GetBronzeScore(m_goldScore); }
  }
  public int SilverScore
  {
    get { return GetSilverScore(m_goldScore); }
  }
  public int GoldScore
  {
    get { return m_goldScore; }
  }
  public float BronzeTime
  {
    get { return GetBronzeTime(m_goldTime); }
  }
  public float SilverTime
  {
    get { return GetSilverTime(m_goldTime); }
  }
  public float GoldTime
  {
    get { return m_goldTime; }
  }
  public bool IsSpecificGhostSet
  {
    get { return m_ghostScore != -1 || m_ghost != null || m_ghostText != null; }
  }
  public GUIMyControlsAnim ControlsToShow
  {
    get { return m_controlsToShow; }
    set { m_controlsToShow = value; }
  }
  public bool IsRestarted
  {
    get { return m_isRestarted; }
  }
  public bool IsLevelFinished
  {
    get { return m_isLevelFinished; }
    set { m_isLevelFinished = value; }
  }
  public int ScoreWithoutTimeBonus
  {
    get { return m_scoreWithoutTimeBonus; }
    set { m_scoreWithoutTimeBonus = value; }
  }
  public int Score
  {
    get { return m_score; }
    set { m_score = value; }
  }
  public float Time
  {
    get { return m_time; }
    set { m_time = value; }
  }
  public string Tag
  {
    get { return m_tag; }
    set { m_tag = value; }
  }

  // Methods ------------------------------------------------------------
  public void RestartLevel()
  {
    // Clears the finish and medal flags but keeps score, time, ghost settings and IsComplete.
    m_isLevelFinished  = false;
    m_isRestarted      = true;
    m_isNewBronzeMedal = false;
    m_isNewSilverMedal = false;
    m_isNewGoldMedal   = false;
    m_isBronzeMedal    = false;
    m_isSilverMedal    = false;
    m_isGoldMedal      = false;
  }

  public void SetSpecificGhost(int p_ghostScore, string p_ghost, string p_ghostText)
  {
    m_ghostScore = p_ghostScore;
    m_ghost      = p_ghost;
    m_ghostText  = p_ghostText;
  }

  public void BeforeLoadLevel(LevelLoader.GUIType p_guiType)
  {
    m_guiType = p_guiType;
  }

  public static int GetBronzeScore(int p_goldScore)
  {
    // Bronze needs 15% of the gold score, truncated; e.g. gold 1000 gives 150, gold 10 gives 1.
    return (int)(p_goldScore * 0.15f);
  }

  public static int GetSilverScore(int p_goldScore)
  {
    // Silver needs half the gold score, truncated; e.g. gold 1001 gives 500.
    return (int)(p_goldScore * 0.5f);
  }

  public static float GetBronzeTime(float p_goldTime)
  {
    // In race modes lower is better, so bronze allows three times the gold time; e.g. 40 s gives
    // 120 s.
    return p_goldTime * 3f;
  }

  public static float GetSilverTime(float p_goldTime)
  {
    // Silver allows 1.5 times the gold time; e.g. 40 s gives 60 s.
    return p_goldTime * 1.5f;
  }

  public void StartLevel(float p_goldTime, int p_goldScore)
  {
    m_goldTime  = p_goldTime;
    m_goldScore = p_goldScore;

    // If a ghost is specific set it as forced ghost.
    if (IsSpecificGhostSet)
    {
      // The forced ghost uses the LOCAL category, the PC platform and the current highscores table
      // name.
      ForcedGhostData forcedGhostData = new ForcedGhostData(GhostData.Category.LOCAL, UtilityGhost.GetHighscoresTableName(), m_ghostText, m_ghostScore, MyConst.Platform.PC);
      forcedGhostData.Force(m_ghost);
      UtilityGhost.ForceGhost(forcedGhostData);
    }
  }

  public void EndLevel()
  {
    // Does nothing unless IsLevelFinished was set to true before the call.
    if (m_isLevelFinished)
    {
      string highscoreTableName = DatabaseHelper.GetHighscoreTableName(LevelName, m_guiType);
      int medals = DB.GetInt(DBVars.Medals(highscoreTableName));

      // Trick modes grade by score; each threshold is checked on its own, so a gold score also
      // earns silver and bronze.
      if (m_guiType == LevelLoader.GUIType.TRICK || m_guiType == LevelLoader.GUIType.TRICK_VS || m_guiType == LevelLoader.GUIType.TRICK_COOP)
      {
        if (Score >= BronzeScore)
        {
          m_isBronzeMedal = true;
          if (medals < 1)
          {
            m_isNewBronzeMedal = true;
          }
        }
        if (Score >= SilverScore)
        {
          m_isSilverMedal = true;
          if (medals < 2)
          {
            m_isNewSilverMedal = true;
          }
        }
        if (Score >= GoldScore)
        {
          m_isGoldMedal = true;
          if (medals < 3)
          {
            m_isNewGoldMedal = true;
          }
        }
      }
      else if (m_guiType == LevelLoader.GUIType.RACE || m_guiType == LevelLoader.GUIType.RACE_VS || m_guiType == LevelLoader.GUIType.RACE_COOP)
      {
        // A time of -1 skips grading, so no medals are set.
        if (Time != -1)
        {
          // E.g. 60.9 s floors to 60 and still earns silver against a 40 s gold time, whose silver
          // limit is 60.
          float time = Mathf.Floor(Time); // floor to complement time measurment in sec
          if (time <= BronzeTime)
          {
            m_isBronzeMedal = true;
            if (medals < 1)
            {
              m_isNewBronzeMedal = true;
            }
          }
          if (time <= SilverTime)
          {
            m_isSilverMedal = true;
            if (medals < 2)
            {
              m_isNewSilverMedal = true;
            }
          }
          if (time <= GoldTime)
          {
            m_isGoldMedal = true;
            if (medals < 3)
            {
              m_isNewGoldMedal = true;
            }
          }
        }
      }

      // The callback runs before m_isComplete is set, so it sees IsComplete as false.
      if (m_onLevelFinished != null)
      {
        m_onLevelFinished(this);
      }
      else
      {
        Debug.LogError("GUILevelAchievements: m_onLevelFinished is null!");
      }

      m_isComplete = true;
    }
  }
}
