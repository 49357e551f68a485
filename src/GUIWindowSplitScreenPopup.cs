/*
 * Lets split-screen players 1 to 4 join in order, either by pressing the keyboard jump key bound
 * to the next player or by pressing a button on a joystick that no player with a nonzero ID holds.
 * The join count lives in GUIMySettings.SplitScreenPlayerCount: the constructor resets it, Update
 * increments it, and each player box reads it to show who has joined and who is next. The versus
 * and coop buttons start the matching mode once at least two players have joined.
 */
using UnityEngine;
using System;
using Rewired;

public class GUIWindowSplitScreenPopup : GUIWindowPopupCircleButtons 
{
  // private fields
  private const ButtonType VERSUS_BTN = ButtonType.Cyan;
  private const ButtonType COOP_BTN = ButtonType.White;
  private GUIMyContainer m_playerJoinUI = null;

  /// <summary>
  /// Lets up to four players join and plays p_levelName in the versus or coop mode of p_guiType (TRICK or RACE).
  /// </summary>
  public GUIWindowSplitScreenPopup(GUIBase p_parent, string p_levelName, LevelLoader.GUIType p_guiType, Action<LevelLoader.GUIType> p_onContinue)
    : base(p_parent, MyConst.Rects.SPLIT_SCREEN_POPUP, "Split Screen", new GUIMyContainer(), VERSUS_BTN, COOP_BTN)
  {
    bool isTrick = p_guiType == LevelLoader.GUIType.TRICK;
    m_playerJoinUI = (GUIMyContainer)m_content;
    GUIMySettings.SplitScreenPlayerCount = 0;
    // pads that joined on an earlier visit are released, so that they can join again
    foreach (Player p in ReInput.players.GetPlayers(false)) {
      // For player 0 the loop condition fails at once, so only its joysticks are kept; the others
      // are removed from the last to the first, so removals do not shift entries still to be
      // visited.
      for (int i = p.controllers.joystickCount - 1; p.id != 0 && i >= 0; i--) {
        p.controllers.RemoveController(p.controllers.Joysticks[i]);
      }
    }
    RebuildPlayerJoinUI();
    AddOnButtonFunction(VERSUS_BTN, () => PlaySplitScreenMode(p_parent, p_levelName, isTrick ? LevelLoader.GUIType.TRICK_VS : LevelLoader.GUIType.RACE_VS, p_onContinue));
    AddOnButtonFunction(COOP_BTN, () => PlaySplitScreenMode(p_parent, p_levelName, isTrick ? LevelLoader.GUIType.TRICK_COOP : LevelLoader.GUIType.RACE_COOP, p_onContinue));
  }


  #region GUIWindowPopup overrides
  
  public override void Update()
  {
    base.Update();

    // first check for player join if max players is not yet reached
    if (GUIMySettings.SplitScreenPlayerCount < 4) {
      // The next joining player's ID is the count plus 1; e.g. with two joined, player 3 is waited
      // for.
      EPlayers playerIndex = (EPlayers)GUIMySettings.SplitScreenPlayerCount+1;

      // check keyboard        
      ActionElementMap keyAME = GetPlayerJoinKeyboardElement(playerIndex);
      ControllerPollingInfo[] info = ReInput.controllers.Keyboard.PollForAllKeys();
      foreach (ControllerPollingInfo i in info) {
        // Each pressed key equal to that player's jump key adds a join; None and the cleared
        // placeholder key never count.
        if (keyAME != null && i.keyboardKey != KeyCode.None && i.keyboardKey != GUIWindowSettingsInputPopup.CLEAR_KEY_CODE && i.keyboardKey == keyAME.keyCode) {
          ++GUIMySettings.SplitScreenPlayerCount;
          RebuildPlayerJoinUI();
        }
      }

      // check joystick
      foreach (Joystick joystick in ReInput.controllers.Joysticks) {
        // do not check for already added joysticks
        bool isAlreadyAdded = false;
        foreach (Player p in ReInput.players.GetPlayers(false)) {
          // Joysticks held by player 0 remain available to join.
          if (p.id != 0 && p.controllers.Joysticks.Contains(joystick)) {
            isAlreadyAdded = true;
            break;
          }
        }

        // check for first button press if joystick was not yet added
        if (!isAlreadyAdded && GUIMySettings.SplitScreenPlayerCount < 4) {
          var joystickInfo = joystick.PollForFirstButton();
          if (joystickInfo.success) {
            ++GUIMySettings.SplitScreenPlayerCount;
            // The joystick goes to the player whose ID equals the new count; e.g. at count 0 it
            // goes to player 1.
            ReInput.players.GetPlayer(GUIMySettings.SplitScreenPlayerCount).controllers.AddController(joystick, false);
            RebuildPlayerJoinUI();
          }
        }
      }
    }
  }
  #endregion


  #region private

  private float RebuildPlayerJoinUI()
  {
    m_playerJoinUI.Clear();
    // Maps are reloaded on each rebuild so the join prompts show the currently saved jump keys.
    UtilityRewired.LoadAllMaps();

    Rect topBoxRect = new Rect(MyConst.Rects.SPLIT_SCREEN_POPUP);
    topBoxRect.xMin += 10;
    topBoxRect.xMax -= 20;
    topBoxRect.width *= 0.5f;
    topBoxRect.yMin += 49; 
    topBoxRect.height = 95;

    float height = topBoxRect.yMax;
    for (int i = 0; i < 4; i++) 
    {
      height = Mathf.Max(height, RebuildPlayerJoinUIBox(topBoxRect, i));
    }
    return height;
  }


  private float RebuildPlayerJoinUIBox(Rect p_playerBoxRect, int p_playerIndex)
  {
    int playerID = p_playerIndex + 1;
    ActionElementMap keyAME = GetPlayerJoinKeyboardElement((EPlayers)playerID);

    Rect boxRect = new Rect(p_playerBoxRect);
    // Box 0 is top-left, 1 bottom-left, 2 top-right, 3 bottom-right, each offset by one box size
    // plus 10.
    if (p_playerIndex >= 2) {
      boxRect.x += boxRect.width + 10;
    }
    if (p_playerIndex == 1 || p_playerIndex == 3) {
      boxRect.y += boxRect.height + 10;
    }

    // The box whose index equals the count shows the join prompt, and lower indexes have joined;
    // e.g. at count 1, box 0 shows player 1 as joined, box 1 prompts player 2 and boxes 2 and 3
    // stay blank.
    bool isAdded = GUIMySettings.SplitScreenPlayerCount >= p_playerIndex;
    string text = string.Empty;
    if (isAdded && GUIMySettings.SplitScreenPlayerCount == p_playerIndex) {
      text = "P" + playerID +  ": '" + (keyAME != null ? keyAME.elementIdentifierName : string.Empty) + "'/any joystick button to join";
    }
    else if (isAdded && ReInput.players.GetPlayer(playerID).controllers.joystickCount > 0) {
      text = "<color=#cf3c00ff>" + "P" + playerID + ": joined" + "\n" + ReInput.players.GetPlayer(playerID).controllers.Joysticks[0].name + "</color>";
    }
    else if (isAdded) {
      text = "<color=#cf3c00ff>" + "P" + playerID + ": joined" + "\nKeyboard" + "</color>";
    }
    m_playerJoinUI.Add(new GUIMyBox(boxRect, text, "v3_box_inner", isAdded));
    return boxRect.yMax;
  }


  /// <summary>
  /// Returns the player's keyboard jump element, or null when the map is missing or the slot holds
  /// the cleared placeholder key.
  /// </summary>
  private ActionElementMap GetPlayerJoinKeyboardElement(EPlayers p_playerIndex)
  {
    int playerID = (int)p_playerIndex;
    ControllerMap keyboardMap = ReInput.players.GetPlayer(playerID).controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, playerID);

    if (keyboardMap != null) {
      ActionElementMap keyAME = keyboardMap.GetFirstButtonMapWithAction("jump");
      if (keyAME != null && keyAME.keyCode != GUIWindowSettingsInputPopup.CLEAR_KEY_CODE) {
        return keyAME;
      }
    }
    return null;
  }


  private void PlaySplitScreenMode(GUIBase p_parent, string p_levelName, LevelLoader.GUIType p_guiType, Action<LevelLoader.GUIType> p_onContinue)
  {
    // check if multiple players are assigned
    if (GUIMySettings.SplitScreenPlayerCount >= 2)
    {
      // The callback runs before the level is set, and the same scene name is loaded for every
      // player count.
      if (p_onContinue != null) {
        p_onContinue(p_guiType);
      }

      // set map & GUIType and load scene
      LevelLoader.SetLevelToLoad(p_levelName, p_guiType);
      p_parent.LoadScene("GameSplitScreen2Player");
    }
    else {
      CancelClose();  // make sure the popup stays open!
      UtilityGUI.ShowErrorMessage("At least two players must join to play in split screen mode!");
    }
  }


  #endregion
}
