/*
 * Builds a five-tab popup in which each tab shows the keyboard and joystick bindings of one
 * Rewired player as rows of labels and buttons. Each binding button opens a polling popup. Its
 * callback writes the new element into the player's controller map, saves all maps and flags a
 * rebuild, which Update carries out on a later frame by reloading the maps and recreating every
 * element. GetAssignedNames fills a grid with two slots per action row, and GetActionArrayIndex
 * picks the row; both the keyboard and joystick builders read that grid. While the selected player
 * has no joystick, Update attaches the first joystick whose button is pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rewired;

/**
 * Window to rebind input keys from keyboard or a joystick.
 */
public partial class GUIWindowSettingsInputPopup : GUIWindowPopupCircleButtons
{
  /// <summary>
  /// Key written into a keyboard slot that was cleared; slots holding it are shown as empty here
  /// and are never accepted as a join key by the split-screen popup.
  /// </summary>
  public const KeyCode CLEAR_KEY_CODE = KeyCode.F12;
  private GUIMyTabBox m_tabBox = null;
  private EPlayers m_selectedPlayer = 0;
  /// <summary>
  /// Frame number at or after which Update rebuilds the UI; -1 means no rebuild is pending. Setting
  /// it to 1 makes the next Update rebuild, since any frame count of 1 or more passes the check.
  /// </summary>
  private int m_isRebuildNeeded = -1; // late rebuild is needed when the keyboard has a first joystick connected, yielding multiline text
  /// <summary>
  /// Static, so the joystick list keeps its scroll offset across rebuilds and across new instances
  /// of this popup.
  /// </summary>
  private static float s_scrollPos = 0;


  public GUIWindowSettingsInputPopup(GUIBase p_parent, EPlayers p_selectedPlayer) : base(p_parent, MyConst.Rects.INPUT_SETTINGS, "Input Settings", null, new ButtonType[1])
  {
    m_isClosableWithEnterKey = false;
    m_selectedPlayer = p_selectedPlayer;
    Rebuild();

    // Joystick disconnects and reconnects only schedule a delayed rebuild; Close removes both
    // handlers again.
    UtilityRewired.s_onUsedJoystickDisconnect += LateRebuild;
    UtilityRewired.s_onUsedJoystickReconnect += LateRebuild;
	}


  #region GUIWindowPopup overrides
  
  public override void Close()
  {
    base.Close();

    // The static events keep a reference to this instance, so without removing the handlers a
    // closed popup would keep receiving LateRebuild calls.
    UtilityRewired.s_onUsedJoystickDisconnect -= LateRebuild;
    UtilityRewired.s_onUsedJoystickReconnect -= LateRebuild;
  }


  public override void Rebuild()
  {
    // save values
    if (m_tabBox != null) {
      // Reads back the tab the user is on, so the rebuilt tab box opens on that player instead of
      // the one passed to the constructor.
      m_selectedPlayer = (EPlayers)m_tabBox.mSelectedTab;
    }

    ClearElements();
    base.Rebuild();

    Rect popupRect = new Rect(MyConst.Rects.INPUT_SETTINGS);
    // xMax is set to xMin + 10 before xMin moves 105 left, giving a 115-wide column that overlaps
    // the popup edge by 10; it holds the tab buttons.
    popupRect.xMax = popupRect.xMin + 10;
    popupRect.xMin -= 105;
    popupRect.yMin += 10;
    popupRect.yMax -= 10;
    AddElement(new GUIMyBox(popupRect, string.Empty, "v3_box_outter"), 0);

    // One container per tab; the tab index is cast to EPlayers for its player, tab 0 gets the
    // account style and no caption, tabs 1 to 4 are captioned "1" to "4".
    GUIMyContainer[] tabs = new GUIMyContainer[5];
	  for (int i = 0; i < tabs.Length; i++)
    {
      tabs[i] = new GUIMyContainer();      
    }

    Rect tabBoxRect = new Rect(MyConst.Rects.INPUT_SETTINGS);
    tabBoxRect.xMin += 20;
    tabBoxRect.xMax -= 20;
    tabBoxRect.yMin += 49;
    tabBoxRect.yMax -= 20;
    m_tabBox = new GUIMyTabBox(tabBoxRect, 1.0f, new string[] {
      null, "1","2","3","4"}, tabs, Color.white, MyConst.NOT_SELECTED_TAB_COLOR_FACTOR);
    m_tabBox.mSelectedTab = (int)m_selectedPlayer;
    AddElement(m_tabBox);

    m_tabBox.SetTabButtonStyle(0, "v3_btn_account");
    for (int i = 1; i < 1 + 4; i++)
    {
      m_tabBox.SetTabButtonStyle(i, "v3_btn_circle_text");
    }

    // Five equal square buttons stack down the column; e.g. a column 500 high gives 100-pixel
    // buttons at y offsets 0, 100, 200, 300 and 400.
    float btnSize = popupRect.height / 5.0f;
    Rect btnRect = new Rect(popupRect.xMin + 5, popupRect.yMin, btnSize, btnSize);
    for (int i = 0; i < 5; i++) 
    {
      m_tabBox.SetTabButtonRect(i, btnRect);
      btnRect.y += btnRect.height;
    }

    Rect keyboardBoxRect = new Rect();
    Rect joystickBoxRect = new Rect();
    // Every tab receives the same tabBoxRect, and the box rects left by the last iteration place
    // the shared "Keyboard" and "Joystick" captions below.
    for (int i = 0; i < 5; i++)
    {
      RebuildTabBackground(tabs[i], tabBoxRect, out keyboardBoxRect, out joystickBoxRect);
      RebuildKeyboardUI(tabs[i], i, keyboardBoxRect);
      RebuildJoystickUI(tabs[i], i, joystickBoxRect);
    }


    Rect topLabelRect = new Rect(keyboardBoxRect);
    topLabelRect.height = 35;
    topLabelRect.y -= topLabelRect.height;
    AddElement(new GUIMyText(topLabelRect, "Keyboard", "label"));
    topLabelRect = new Rect(joystickBoxRect);
    topLabelRect.height = 35;
    // The joystick caption sits 55 higher than the keyboard one, above the joystick name label and
    // remove button that RebuildJoystickUI places above the joystick box.
    topLabelRect.y -= topLabelRect.height + 55;
    AddElement(new GUIMyText(topLabelRect, "Joystick", "label"));
  }


  public override void Update()
  {
    base.Update();

    // check if a joystick button was pressed to add that joystick to the current player
    if (ReInput.players.GetPlayer(m_tabBox.mSelectedTab).controllers.joystickCount == 0) {
      foreach (Joystick joystick in ReInput.controllers.Joysticks) {
        if (joystick.PollForFirstButton().success) {
          // add joystick to current player
          ReInput.players.GetPlayer(m_tabBox.mSelectedTab).controllers.AddController(joystick, true);
          // Because 1 is below the current frame count, the check below rebuilds in this same
          // Update.
          m_isRebuildNeeded = 1;
          break;
        }
      }
    } 

    // end timer activated elements
    if (m_isRebuildNeeded != -1 && m_isRebuildNeeded <= Time.frameCount) {
      m_isRebuildNeeded = -1;
      UtilityRewired.LoadAllMaps();
      Rebuild();
    }
  }
  #endregion


  #region private

  private void LateRebuild()
  {
    // Delays the rebuild by five frames; e.g. called on frame 300, the rebuild happens in the
    // first Update on frame 305 or later.
    m_isRebuildNeeded = Time.frameCount + 5;
  }


  /// <summary>
  /// Builds six keyboard rows, each a label and two 190-wide buttons for the two binding slots,
  /// each row 65 below the previous (60 high plus a 5 gap). Row i reads column i of the slot grid,
  /// so the switch order up, down, right, left, jump, grab has to match the keyboard rows in
  /// GetActionArrayIndex.
  /// </summary>
  private void RebuildKeyboardUI(GUIMyContainer p_tab, int p_tabIndex, Rect p_keyboardBoxRect)
  {
    Rect labelRect = new Rect(p_keyboardBoxRect);
    // The label ends 400 left of the box's right edge (width minus 395, then 5 more from xMin), so
    // the two 190-wide buttons with a 5 gap end 5 inside the box.
    labelRect.width -= 395;
    labelRect.height = 60;
    labelRect.xMin += 5;
    labelRect.y += 10;

    Rect btn1Rect = new Rect(labelRect);
    btn1Rect.x = btn1Rect.xMax;
    btn1Rect.width = 190;

    Rect btn2Rect = new Rect(btn1Rect);
    btn2Rect.x = btn2Rect.xMax + 5;
    // get key input, build multiline string if more than one keyMap
    EPlayers player = (EPlayers)p_tabIndex;
    ActionElementMap[,] keyMapElements = GetAssignedKeyNames(player);
    string[,] keyNames = AddSizeModifiersToKeyNames(keyMapElements);

    // rebuild key input line for keyboard
    for (int i = 0; i < 6; i++)
    {
      // A for loop variable is shared by every lambda created in the loop; the copy gives each
      // button its own row index.
      int indexCopy = i;
      string actionName = string.Empty;
      InputAction action = null;
      Pole pole = Pole.Positive;

      switch (i)
      {
        case 0: actionName = "up"; action = ReInput.mapping.GetAction("axisY"); break;
        // Down and left use the negative pole of the same axis action that up and right use
        // positively.
        case 1: actionName = "down"; action = ReInput.mapping.GetAction("axisY"); pole = Pole.Negative; break;
        case 2: actionName = "right"; action = ReInput.mapping.GetAction("axisX"); break;
        case 3: actionName = "left"; action = ReInput.mapping.GetAction("axisX"); pole = Pole.Negative; break;
        case 4: actionName = "jump"; action = ReInput.mapping.GetAction("jump"); break;
        case 5: actionName = "grab"; action = ReInput.mapping.GetAction("grab"); break;
      }
      p_tab.Add(new GUIMyText(labelRect, actionName, "v3_label_middle_left"));
      // The slot's current element map is passed along and is null for an empty slot.
      p_tab.Add(new GUIMyButton(btn1Rect, keyNames[0, i], () => OnReassignKeyboard(player, keyMapElements[0, indexCopy], action, pole)));
      p_tab.Add(new GUIMyButton(btn2Rect, keyNames[1, i], () => OnReassignKeyboard(player, keyMapElements[1, indexCopy], action, pole)));

      float offset = labelRect.height + 5;
      labelRect.y += offset;
      btn1Rect.y += offset;
      btn2Rect.y += offset;
    }
  }


  /// <summary>
  /// Builds the joystick half of one tab for the player's first joystick, with a name label and a
  /// remove button above the box. With a joystick, a scroll view holds two axis lines, then jump
  /// and grab, then restart and continue, then up, down, right and left; without one, a prompt is
  /// shown while Update waits for a button press.
  /// </summary>
  private void RebuildJoystickUI(GUIMyContainer p_tab, int p_tabIndex, Rect p_joystickBoxRect)
  {
    EPlayers player = (EPlayers)p_tabIndex;
    bool hasJoystickAssigned = ReInput.players.GetPlayer(p_tabIndex).controllers.Joysticks.Count != 0;
    Joystick joystick = hasJoystickAssigned ? ReInput.players.GetPlayer(p_tabIndex).controllers.Joysticks[0] : null;
    
    // Joystick Name
    Rect joystickLabelRect = new Rect(p_joystickBoxRect);
    joystickLabelRect.height = 60;
    joystickLabelRect.y -= joystickLabelRect.height;
    joystickLabelRect.xMax -= 60;
    p_tab.Add(new GUIMyText(joystickLabelRect, joystick != null ? joystick.name : "not assigned", "label"));

    // Remove joystick button
    Rect btnRect = new Rect(p_joystickBoxRect);
    btnRect.width = 55;
    btnRect.height = 55;
    btnRect.x = p_joystickBoxRect.xMax - btnRect.width;
    btnRect.y -= btnRect.height;
    // Detaches the player's first joystick and rebuilds on the next Update.
    GUIMyButton removeBtn = new GUIMyButton(btnRect, string.Empty, () => {
      Player rewiredPlayer = ReInput.players.GetPlayer((int)player);
      if (rewiredPlayer.controllers.Joysticks.Count > 0) {
        rewiredPlayer.controllers.RemoveController(rewiredPlayer.controllers.Joysticks[0]);
      }
      m_isRebuildNeeded = 1;
    }, true, "v3_btn_close");
    removeBtn.isActive = hasJoystickAssigned;
    p_tab.Add(removeBtn);

    // joystick buttons
    if (hasJoystickAssigned) 
    {
      float vertScrollbarSize = MyConst.FBGUISkin.verticalScrollbar.fixedWidth;
      Rect viewRect = new Rect(p_joystickBoxRect);
      viewRect.yMin += 5;
      viewRect.yMax -= 5;
      Rect contentRect = new Rect(p_joystickBoxRect);
      contentRect.height = 670;
      GUIMyScrollView scrollView = new GUIMyScrollView(viewRect, contentRect);
      // The scroll view and the scrollbar both start from the static offset, and the scrollbar's
      // change handler writes the new offset into both; the view's own bars are hidden, so only
      // this scrollbar moves it.
      scrollView.m_scrollPos = Vector2.up * s_scrollPos;
      scrollView.m_isHideBars = true;

      Rect scrollbarRect = new Rect(p_joystickBoxRect.xMin - vertScrollbarSize, p_joystickBoxRect.yMin, vertScrollbarSize, p_joystickBoxRect.height - 47.5f + 10f);
      // Scroll range is 0 to 640, the content height of 670 minus 30.
      GUIMyVerticalScrollbar scrollbar = new GUIMyVerticalScrollbar(scrollbarRect, scrollbarRect.height, 0, contentRect.height - 30);
      scrollbar.m_scrollPos = s_scrollPos;
      scrollbar.m_onChanged += (float p_newScrollPos) => {
        scrollView.m_scrollPos.y = p_newScrollPos;
        s_scrollPos = p_newScrollPos;
      };
      p_tab.Add(scrollbar);

      p_tab.Add(scrollView);
      // From here on, rows go into the scroll view, so the label rect starts at local 0,0 instead
      // of the box position.
      p_tab = scrollView.Elements;

      Rect labelRect = new Rect(p_joystickBoxRect);
      labelRect.x = 0;
      labelRect.y = 0;
      labelRect.width -= 395;
      labelRect.height = 60;
      labelRect.xMin += 5;
      labelRect.y += 10;

      Rect btn1Rect = new Rect(labelRect);
      btn1Rect.x = btn1Rect.xMax;
      btn1Rect.width = 190;

      Rect btn2Rect = new Rect(btn1Rect);
      btn2Rect.x = btn2Rect.xMax + 5;

      // Axis lines use one wide button spanning from 60 right of slot 1's left edge to 30 left of
      // slot 2's right edge.
      Rect axisAdjustmentArrowBtnRect = new Rect(btn1Rect);
      axisAdjustmentArrowBtnRect.xMin += 60;
      axisAdjustmentArrowBtnRect.xMax = btn2Rect.xMax - 30;

      ////////////////////////////////////////////////////
      // rebuild joystick assignment ui
      DrawInputLine_Joystick(p_tab, p_tabIndex, ref labelRect, ref axisAdjustmentArrowBtnRect, "axisY", true, joystick);
      DrawInputLine_Joystick(p_tab, p_tabIndex, ref labelRect, ref axisAdjustmentArrowBtnRect, "axisX", true, joystick);

      // get input of action
      btn1Rect.y = axisAdjustmentArrowBtnRect.y;
      btn2Rect.y = axisAdjustmentArrowBtnRect.y;

      ActionElementMap[,] joystickMapElements = GetAssignedJoystickNames(player, joystick.id);
      string[,] joystickNames = AddSizeModifiersToKeyNames(joystickMapElements);

      int joystickInputCount = 6;
      for (int i = 0; i < joystickInputCount; i++)
      {
        // Before the up row, the restart and continue lines are inserted and the slot buttons move
        // below them, giving the order axisY, axisX, jump, grab, restart, continue, up, down,
        // right, left.
        if (i == 2) { // reset input index without axes labels
          axisAdjustmentArrowBtnRect.y = btn1Rect.y;

          // restart
          DrawInputLine_Joystick(p_tab, p_tabIndex, ref labelRect, ref axisAdjustmentArrowBtnRect, "restart", false , joystick);
          // continue
          DrawInputLine_Joystick(p_tab, p_tabIndex, ref labelRect, ref axisAdjustmentArrowBtnRect, "continue", false, joystick);          

          btn1Rect.y = axisAdjustmentArrowBtnRect.y;
          btn2Rect.y = axisAdjustmentArrowBtnRect.y;
        }
        
        int indexCopy = i;

        // draw action key name
        string actionName = string.Empty;
        InputAction action = null;
        bool isInvertPole = false;
        switch (i) {
          case 0: actionName = "jump"; action = ReInput.mapping.GetAction("jump"); break;
          case 1: actionName = "grab"; action = ReInput.mapping.GetAction("grab"); break;
          case 2: actionName = "up"; action = ReInput.mapping.GetAction("axisY"); break;
          // For down and left, OnReassignJoystick flips the polled pole so a button assigned here
          // drives the negative side of the axis.
          case 3: actionName = "down"; action = ReInput.mapping.GetAction("axisY"); isInvertPole = true; break;
          case 4: actionName = "right"; action = ReInput.mapping.GetAction("axisX"); break;
          case 5: actionName = "left"; action = ReInput.mapping.GetAction("axisX"); isInvertPole = true; break;
        }

        if (action != null)
        {
          p_tab.Add(new GUIMyText(labelRect, actionName, "v3_label_middle_left"));
          // Slot buttons always poll for a joystick button; axes are edited only through the axis
          // lines above.
          p_tab.Add(new GUIMyButton(btn1Rect, joystickNames[0, i], () => OnReassignJoystick(p_tabIndex, false, joystickMapElements[0, indexCopy], joystick.id, action, isInvertPole)));
          p_tab.Add(new GUIMyButton(btn2Rect, joystickNames[1, i], () => OnReassignJoystick(p_tabIndex, false, joystickMapElements[1, indexCopy], joystick.id, action, isInvertPole)));

          float offset = labelRect.height + 5;
          labelRect.y += offset;
          btn1Rect.y += offset;
          btn2Rect.y += offset;
        }
        else
        {
          Debug.LogError("GUIWindowSettingsInputPopup: RebuildJoystickUI: action for '" + actionName + "' was not found!");
        }
      }
    }
    else // Windows Store App warning text
    {
      // Shown until Update attaches a joystick to this player.
      string text = "Press any joystick button...";
      text += "\n\nWindows Store Apps\nsupport only XInput (XBox) controllers";
      p_tab.Add(new GUIMyText(p_joystickBoxRect, text, "v3_popup_text_big"));
    }
  }


  // draws a text and a button to display and edit the given button axis
  private void DrawInputLine_Joystick(GUIMyContainer p_tab, int p_tabPlayerIndex, ref Rect p_labelRect, ref Rect p_btnRect, string p_actionName, bool p_isAxis, Joystick p_joystick)
  {
    // Looks up the action, the joystick's current axis or button element for it, and shows the
    // element name, with " (inverted)" appended when the element is inverted; the button polls
    // again for that element.
    InputAction action = ReInput.mapping.GetAction(p_actionName);
    if (action == null) {
      Debug.LogError("GUIWindowSettingsInputPopup: DrawInputLine_Joystick: action with name '" + p_actionName + "' was not found!");
      return;
    }
    ActionElementMap elementMap = GetAssignedElementMap(p_tabPlayerIndex, p_joystick.id, p_actionName, p_isAxis);
    string buttonName = string.Empty;
    if (elementMap != null) {
      buttonName = AddSizeModifierToInputName(elementMap.elementIdentifierName + (elementMap.invert ? " (inverted)" : string.Empty));
    }
    
    // elementMap is captured and may be null, which OnReassignJoystick treats as creating a new
    // element map.
    DrawInputLine(p_tab, ref p_labelRect, ref p_btnRect, action.descriptiveName, buttonName, () => OnReassignJoystick(p_tabPlayerIndex, p_isAxis, elementMap, p_joystick.id, action));
  }


  // draws a text and a buttom to display and edit a button or control axis
  private void DrawInputLine(GUIMyContainer p_tab, ref Rect p_labelRect, ref Rect p_btnRect, string p_labelText, string p_btnText, GUIMyButton.ButtonFunction p_btnFunct)
  {
    p_tab.Add(new GUIMyText(p_labelRect, p_labelText, "v3_label_middle_left"));
    p_tab.Add(new GUIMyButton(p_btnRect, p_btnText, p_btnFunct));

    // Both rects move down by their own height plus 5, so the next call draws the following line.
    p_labelRect.y += p_labelRect.height + 5;
    p_btnRect.y += p_btnRect.height + 5;
  }


  // p_keyMapElement is null for a slot without a key; the new key then gets a new element map (id -1)
  private void OnReassignKeyboard(EPlayers p_player, ActionElementMap p_keyMapElement, InputAction p_action, Pole p_axisContribution)
  {
    // A null result from polling clears the slot by writing CLEAR_KEY_CODE instead of deleting it.
    // With id -1 a new element map is created, otherwise the existing one is replaced; then the
    // maps are saved and a rebuild is flagged.
    SetPopup(new GUIWindowSettingsInputPollInputPopup(m_sound, GUIWindowSettingsInputPollInputPopup.EInputType.KEYBOARD_KEY, (ControllerPollingInfo? p_keyInfo) => {
      int playerID = (int)p_player;
      int elementMapID = p_keyMapElement != null ? p_keyMapElement.id : -1;
      // The player's ID also serves as the map category ID in every map lookup in this class.
      ControllerMap keyboardMap = ReInput.players.GetPlayer(playerID).controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, playerID);
      if (p_keyInfo != null) {
        keyboardMap.ReplaceOrCreateElementMap(new ElementAssignment(p_keyInfo.Value.keyboardKey, ModifierKeyFlags.None, p_action.id, p_axisContribution, elementMapID));
      } else {
        keyboardMap.ReplaceOrCreateElementMap(new ElementAssignment(CLEAR_KEY_CODE, ModifierKeyFlags.None, p_action.id, p_axisContribution, elementMapID));
      }
      m_isRebuildNeeded = 1;
      UtilityRewired.SaveAllMaps();
    }));
  }

  
  private void OnReassignJoystick(int p_playerIndex, bool p_isAxis, ActionElementMap p_joystickMapElement, int p_joystickID, InputAction p_action)
  {
    OnReassignJoystick(p_playerIndex, p_isAxis, p_joystickMapElement, p_joystickID, p_action, false);
  }


  private void OnReassignJoystick(int p_playerIndex, bool p_isAxis, ActionElementMap p_joystickMapElement, int p_joystickID, InputAction p_action, bool p_invertAxisPole)
  {
    SetPopup(new GUIWindowSettingsInputPollInputPopup(m_sound, p_isAxis ? GUIWindowSettingsInputPollInputPopup.EInputType.JOYSTICK_AXIS : GUIWindowSettingsInputPollInputPopup.EInputType.JOYSTICK_BUTTON, (ControllerPollingInfo? p_joystickInfo) =>
    {
      ControllerMap joystickMap = ReInput.players.GetPlayer(p_playerIndex).controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, p_joystickID, p_playerIndex);

      if (p_joystickInfo != null) {
        // Example: a polled Negative pole with p_invertAxisPole true gives a Positive
        // contribution, while the invert flag below is still taken from the polled pole, not the
        // flipped one.
        Pole pole = p_joystickInfo.Value.axisPole;
        if (p_invertAxisPole) {
          pole = (pole == Pole.Positive) ? Pole.Negative : Pole.Positive;
        }

        // An existing slot is replaced by its element map id; an empty slot gets a new element
        // map.
        if (p_joystickMapElement != null) {
          joystickMap.ReplaceOrCreateElementMap(new ElementAssignment(ControllerType.Joystick, p_joystickInfo.Value.elementType, p_joystickInfo.Value.elementIdentifierId, AxisRange.Full, KeyCode.None, ModifierKeyFlags.None, p_action.id, pole, p_joystickInfo.Value.axisPole != Pole.Positive, p_joystickMapElement.id));
        }
        else {
          joystickMap.ReplaceOrCreateElementMap(new ElementAssignment(ControllerType.Joystick, p_joystickInfo.Value.elementType, p_joystickInfo.Value.elementIdentifierId, AxisRange.Full, KeyCode.None, ModifierKeyFlags.None, p_action.id, pole, p_joystickInfo.Value.axisPole != Pole.Positive));
        }
      } 
      else if (p_joystickMapElement != null) {
        joystickMap.DeleteElementMap(p_joystickMapElement.id);
      }
      m_isRebuildNeeded = 1;
      UtilityRewired.SaveAllMaps();
    }));
  }


  /// <summary>
  /// Turns the slot grid into button captions: an empty string for an empty slot or the cleared
  /// placeholder key, otherwise the element name wrapped in a size tag.
  /// </summary>
  private string[,] AddSizeModifiersToKeyNames(ActionElementMap[,] p_keyMapElements)
  {
    string[,] names = new string[p_keyMapElements.GetLength(0), p_keyMapElements.GetLength(1)];
    for (int x = 0; x < p_keyMapElements.GetLength(0); x++) {
      for (int y = 0; y < p_keyMapElements.GetLength(1); y++) {
        names[x, y] = string.Empty;
        if (p_keyMapElements[x, y] != null && p_keyMapElements[x, y].keyCode != CLEAR_KEY_CODE) {
          names[x, y] = AddSizeModifierToInputName(p_keyMapElements[x, y].elementIdentifierName);
        }        
      }
    }

    return names;
  }

  /// <summary>
  /// Names up to 9 characters keep size 27 whatever they contain. Longer names lose ceil((length -
  /// 9) * 1.5) down to a floor of 21, then 3 more per 'w' or 'W' with no floor; e.g. 12 characters
  /// give 27 - 5 = 22, or 19 with one 'w'.
  /// </summary>
  private string AddSizeModifierToInputName(string p_inputName)
  {
    int size = 27;
    if (p_inputName.Length > 9) {
      size = Mathf.Max(21, size - Mathf.CeilToInt((p_inputName.Length - 9) * 1.5f));
      string inputName = p_inputName.ToLower();
      while (inputName.Contains("w")) {
        inputName = inputName.Remove(inputName.IndexOf("w"), 1);
        size -= 3;
      }
    }
    return "<size=" + size + ">" + p_inputName + "</size>";
  }


  private ActionElementMap[,] GetAssignedKeyNames(EPlayers p_player)
  {
    // Two slots by six rows; a null entry means the slot is unbound.
    ActionElementMap[,] mapElements = new ActionElementMap[2, 6];
    // The keyboard is looked up as controller id 0.
    GetAssignedNames(ref mapElements, ControllerType.Keyboard, (int)p_player, 0);
    return mapElements;
  }


  private ActionElementMap[,] GetAssignedJoystickNames(EPlayers p_player, int p_controllerID)
  {
    ActionElementMap[,] mapElements = new ActionElementMap[2, 6];
    GetAssignedNames(ref mapElements, ControllerType.Joystick, (int)p_player, p_controllerID);
    return mapElements;
  }

  /// <summary>
  /// Returns the first axis element (for an axis) or the first button element mapped to the action
  /// in the player's joystick map. It logs an error and returns null when that map is missing or an
  /// axis is requested from a map without axes.
  /// </summary>
  private ActionElementMap GetAssignedElementMap(int p_playerID, int p_controllerID, string p_actionName, bool p_isAxis)
  {
    ControllerMap map = ReInput.players.GetPlayer(p_playerID).controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, p_controllerID, p_playerID);
    
    if (map != null) {
      if (p_isAxis) {
        if (map is ControllerMapWithAxes) {
          return ((ControllerMapWithAxes)map).GetFirstAxisMapWithAction(p_actionName);
        }
        else {
          Debug.LogError("GUIWindowSettingsInputPopup: GetAssignedElementMap: p_isAxis is true, but given map is not of type ControllerMapWithAxes!");
        }
      }
      else {
        return map.GetFirstButtonMapWithAction(p_actionName);
      }
    }
    else {
      Debug.LogError("GUIWindowSettingsInputPopup: GetAssignedElementMap: could not find a joystick map for player '" + p_playerID + "' and controlledID '" + p_controllerID + "'!");
    }
    return null;
  }


  /// <summary>
  /// Fills r_mapElements[slot, row] from the player's first map of the given controller type. A
  /// missing map or category logs an error and leaves the array as it was, all null for a fresh
  /// grid.
  /// </summary>
  private void GetAssignedNames(ref ActionElementMap[,] r_mapElements, ControllerType p_controllerType, int p_playerID, int p_controllerID)
  {
    // get existent maps for player and category
    ControllerMap map = ReInput.players.GetPlayer(p_playerID).controllers.maps.GetFirstMapInCategory(p_controllerType, p_controllerID, p_playerID);
    InputMapCategory category = ReInput.mapping.GetMapCategory(p_playerID);

    if (map == null || category == null) {
      Debug.LogError("GUIWindowSettingsInputPopup: GetAssignedNames: could not get rewired data for player '" + (EPlayers)p_playerID + "' playerMap(" + map + ") mapCategory(" + category + ")");
      return;
    }

    // iterate over actions
    foreach (InputAction action in ReInput.mapping.ActionsInCategory(0))
    {
      // Axis actions resolve here through the bare "axisX" and "axisY" names only to pass this
      // check; their real row is chosen per element below.
      int actionArrayIndex = GetActionArrayIndex(action.name, p_controllerType == ControllerType.Joystick);
      if (actionArrayIndex == -1) {
        // restart and continue are ignored by the settings ui
        if (action.name != "restart" && action.name != "continue") { 
          Debug.LogError("GUIWindowSettingsInputPopup: GetAssignedNames: found an unexpected action '" + action.name + "'!");
        }
        continue;
      }
      
      // find action assigned to player and in category
      int keyBtnIndexNow = 0;
      int axisPosAmount = 0;
      int axisNegAmount = 0;
      foreach (ActionElementMap elementMap in map.AllMaps)
      {
        // is this element map associated with the action
        if (elementMap.actionId == action.id)
        {
          // key binding found, save it and check if current slot is already filled
          if (action.type == InputActionType.Button)
          {
            // Button actions fill slot 0, then slot 1, after which the loop stops reading further
            // elements.
            r_mapElements[keyBtnIndexNow, actionArrayIndex] = elementMap;
            if (++keyBtnIndexNow > 1) {
              break;
            }
            continue;
          }
          
          if (action.type == InputActionType.Axis)
          {
            // find which name of the action (axis+/axis-) this element map is for
            bool isAxisPos = elementMap.axisContribution == Pole.Positive;
            // The row is chosen by pole: the positive descriptive name for a Positive
            // contribution, the negative one otherwise.
            actionArrayIndex = GetActionArrayIndex(isAxisPos ? action.positiveDescriptiveName : action.negativeDescriptiveName, p_controllerType == ControllerType.Joystick);
            // Separate counters per pole give, e.g., up and down two slots each.
            int keyIndexNow = isAxisPos ? axisPosAmount : axisNegAmount;

            // check if current key slot is already filled
            if (keyIndexNow > 1) {
              Debug.LogError("GUIWindowSettingsInputPopup: GetAssignedNames: too many actions for '" + action.name + "'! Ignoring '" + elementMap.elementIdentifierName + "'!");
              continue;
            }

            // key binding found, save it
            bool isKeyAdded = false;
            // Keyboard elements are always stored; joystick elements without a keyboard key are
            // stored only when they are buttons, since joystick axes are shown by the axis lines.
            if (elementMap.keyboardKeyCode == KeyboardKeyCode.None) {
              if (elementMap.elementType == ControllerElementType.Button) {
                r_mapElements[keyIndexNow, actionArrayIndex] = elementMap;
                isKeyAdded = true;
              }
            }
            else {
              r_mapElements[keyIndexNow, actionArrayIndex] = elementMap;
              isKeyAdded = true;
            }
                        
            if (isKeyAdded) {
              if (elementMap.axisContribution == Pole.Positive) { // positive means right/up
                ++axisPosAmount;
              }
              else { // negative
                ++axisNegAmount;
              }
              keyBtnIndexNow = 1;
              if (keyBtnIndexNow > 1) {
                break;
              }
            }
          }
        }
      }
    }
  }


  /// <summary>
  /// Keyboard rows are up 0, down 1, right 2, left 3, jump 4, grab 5; joystick rows are jump 0,
  /// grab 1, up 2, down 3, right 4, left 5. Any other name gives -1.
  /// </summary>
  private int GetActionArrayIndex(string p_actionName, bool p_isJoystick)
  {
    switch (p_actionName) {
      case "axisX+": return p_isJoystick ? 4 : 2;
      case "axisX-": return p_isJoystick ? 5 : 3;
      case "axisY+": return p_isJoystick ? 2 : 0;
      case "axisY-": return p_isJoystick ? 3 : 1;

      // Bare axis names map to the row of their positive side.
      case "axisX": return p_isJoystick ? 4 : 2;
      case "axisY": return p_isJoystick ? 2 : 0;
      case "jump": return p_isJoystick ? 0 : 4;
      case "grab": return p_isJoystick ? 1 : 5;
    }
    return -1;
  }


  #endregion
}
