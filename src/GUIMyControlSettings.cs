/*
 * Builds the control mode panel: a 2x2 grid of mode buttons for buttons, joystick, tilt and
 * keyboard, plus an "always accelerate" check button. Picking a mode writes
 * GUIMySettings.ControlMode, refreshes which button shows as selected and rebuilds the CONTROLS
 * and PLAY windows. Slider and side changes write their setting, destroy all PlayerInput objects
 * and stamp m_lastChangeTime; for one second afterwards, DrawActive draws the on-screen input as a
 * preview. On a device with a keyboard but no touchscreen, the constructor only switches to
 * keyboard mode.
 */
using UnityEngine;

public class GUIMyControlSettings : GUIMyElement
{
	private const float CONTROL_PREVIEW_TIME = 1f;
	
	private GUIMyBoxWithHeading m_bgBox;
	private GUIMyControlModeButtonSlider m_buttonCtrlModeBtn;
	private GUIMyControlModeButtonSlider m_joystickCtrlModeBtn;
	private GUIMyControlModeButtonSlider m_tiltCtrlModeBtn;
	private GUIMyControlModeButtonSimple m_keyboardCtrlModeBtn;
	private GUIMyCheckButton m_isAlwaysAccelerateBtn;
	
	private EPlayers m_selectedPlayer;

	/// <summary>
	/// Starting at -10 puts the last change at least 10 s in the past, so nothing is previewed
	/// until the first real change.
	/// </summary>
	private float m_lastChangeTime = -10; //less than -CONTROL_PREVIEW_TIME

	public GUIMyControlSettings(Rect p_rect, bool p_isWithBackground) : base( p_rect, "Control Mode", true )
	{
		bool touchscreenSupport;
		bool keyboardSupport;
		UtilityPlatform.GetSupportedInputDevices( out keyboardSupport, out touchscreenSupport );
		//check if no touch and but keyboard - just disable gui and activate keyboard
		if( keyboardSupport && !touchscreenSupport && GUIMySettings.ControlMode != ControlModeType.KEYBOARD )
		{
			KeyboardCtrlModeBtnClick();
			return;
		}
		
		if( p_isWithBackground )
		{
			m_bgBox = new GUIMyBoxWithHeading( this.rect, this.text, GUIMyBoxWithHeading.Size.BIG );
		}
		
		//Controls
		{
			float inBetweenYMargins = 10;
			
			//button
			Rect buttonCtrlModeBtnRect = new Rect( rect.xMin+10, rect.yMin+39, p_rect.width*0.5f-20, ((p_rect.height-39)-64-inBetweenYMargins)*0.5f );
			m_buttonCtrlModeBtn = new GUIMyControlModeButtonLeftRightSimple( buttonCtrlModeBtnRect, "button size", "v3_button_ctrl_mode", GUIMySettings.ControlMode == ControlModeType.BUTTONS, GUIMySettings.ButtonControlSize, ButtonsCtrlModeBtnClick, ButtonsSizeSliderClick, GUIMySettings.IsButtonControlOnRight, GUIMySettings.IsButtonControlSimple, ButtonsOnLeftClick, ButtonsOnRightClick, ButtonsOnSimpleClick );
			if( !touchscreenSupport )
				m_buttonCtrlModeBtn.SetAsNotSupported("touchscreen not found");
		
			//joystick
			Rect joystickCtrlModeBtnRect = new Rect( buttonCtrlModeBtnRect.xMax, buttonCtrlModeBtnRect.yMin, buttonCtrlModeBtnRect.width, buttonCtrlModeBtnRect.height );
			m_joystickCtrlModeBtn = new GUIMyControlModeButtonLeftRight( joystickCtrlModeBtnRect, "joystick size", "v3_touch_ctrl_mode", GUIMySettings.ControlMode == ControlModeType.JOYSTICK, GUIMySettings.JoystickControlSize, JoystickCtrlModeBtnClick, JoystickSizeSliderClick, GUIMySettings.IsJoystickControlOnRight, JoystickOnLeftClick, JoystickOnRightClick );
			if( !touchscreenSupport )
				m_joystickCtrlModeBtn.SetAsNotSupported("touchscreen not found");
			
			//tilt
			Rect tiltCtrlModeBtnRect = new Rect( buttonCtrlModeBtnRect.xMin, buttonCtrlModeBtnRect.yMax, buttonCtrlModeBtnRect.width, buttonCtrlModeBtnRect.height );
			m_tiltCtrlModeBtn = new GUIMyControlModeButtonSlider( tiltCtrlModeBtnRect, "tilt sensitivity", "v3_tilt_ctrl_mode", GUIMySettings.ControlMode == ControlModeType.TILT, GUIMySettings.TiltSensitivity, TiltCtrlModeBtnClick, TiltSensitivitySliderClick );
			if( !touchscreenSupport )
				m_tiltCtrlModeBtn.SetAsNotSupported("touchscreen not found");
			
			//keyboard
			Rect keyboardCtrlModeBtnRect = new Rect( buttonCtrlModeBtnRect.xMax, buttonCtrlModeBtnRect.yMax, buttonCtrlModeBtnRect.width, buttonCtrlModeBtnRect.height );
			m_keyboardCtrlModeBtn = new GUIMyControlModeButtonWithSettingsMenu( keyboardCtrlModeBtnRect, "keyboard", "v3_keyboard_ctrl_mode", GUIMySettings.ControlMode == ControlModeType.KEYBOARD, KeyboardCtrlModeBtnClick, KeyboardCtrlModeSettingsBtnClick );
			if( !keyboardSupport )
				m_keyboardCtrlModeBtn.SetAsNotSupported("keyboard not found");
			
			//IsAlwaysAccelerate checkbox
			Rect isAlwaysAccelerateBtnRect = new Rect(tiltCtrlModeBtnRect.xMin, tiltCtrlModeBtnRect.yMax, 300, 64);
			if( p_isWithBackground)
				isAlwaysAccelerateBtnRect.x = tiltCtrlModeBtnRect.xMax - isAlwaysAccelerateBtnRect.width * 0.5f;  //if background show, select label should be in center
			m_isAlwaysAccelerateBtn = new GUIMyCheckButton( isAlwaysAccelerateBtnRect, "always accelerate", AlwaysAccelerateBtnCheckButtonClick, GUIMySettings.IsAlwaysAccelerate );

		}
		
	}

	
	public override void DrawActive( GUIMyISoundHandler p_sound )
	{
		if( m_bgBox != null )
			m_bgBox.Draw( p_sound );
		
		// Null means the keyboard-only path in the constructor ran.
		if( m_buttonCtrlModeBtn == null )
			return;
		
		m_buttonCtrlModeBtn.Draw( p_sound );
		m_joystickCtrlModeBtn.Draw( p_sound );
		m_tiltCtrlModeBtn.Draw( p_sound );
		m_keyboardCtrlModeBtn.Draw( p_sound );
		
		m_isAlwaysAccelerateBtn.Draw( p_sound );
		
		// Within one second of the last change, PlayerInput.Create and Draw are called for
		// m_selectedPlayer every frame, on top of the panel.
		if( Time.realtimeSinceStartup - m_lastChangeTime < CONTROL_PREVIEW_TIME )
		{
			PlayerInput.Create( m_selectedPlayer );
			PlayerInput.Draw();
		}
	}

	
	private void UpdateSelectedStates()
	{
		ControlModeType ctrlMode = GUIMySettings.ControlMode;
		// Guards the constructor's keyboard-only path, which reaches this method before any button
		// exists.
		if( m_buttonCtrlModeBtn != null )
		{
			m_buttonCtrlModeBtn.SetIsSelected( ctrlMode == ControlModeType.BUTTONS );
			m_joystickCtrlModeBtn.SetIsSelected( ctrlMode == ControlModeType.JOYSTICK );
			m_tiltCtrlModeBtn.SetIsSelected( ctrlMode == ControlModeType.TILT );
			m_keyboardCtrlModeBtn.SetIsSelected( ctrlMode == ControlModeType.KEYBOARD );
		}
			
		// Destroys existing inputs and stamps the time, which starts the one-second preview in
		// DrawActive.
		PlayerInput.DestroyAll();
		
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	
	//Control mode
	
	private void ButtonsCtrlModeBtnClick()
	{
		// The four mode handlers differ only in the mode they write; CONTROLS and PLAY are rebuilt
		// after the selection update.
		GUIMySettings.ControlMode = ControlModeType.BUTTONS;
		UpdateSelectedStates();
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.CONTROLS );
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.PLAY );
	}
	
	private void JoystickCtrlModeBtnClick()
	{
		GUIMySettings.ControlMode = ControlModeType.JOYSTICK;
		UpdateSelectedStates();
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.CONTROLS );
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.PLAY );
	}
	
	private void TiltCtrlModeBtnClick()
	{
		GUIMySettings.ControlMode = ControlModeType.TILT;
		UpdateSelectedStates();
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.CONTROLS );
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.PLAY );
	}
	
	private void KeyboardCtrlModeBtnClick()
	{
		GUIMySettings.ControlMode = ControlModeType.KEYBOARD;
		UpdateSelectedStates();
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.CONTROLS );
		GUIMainMenu.Instance.RebuildWindow( GUIWindowType.PLAY );
	}
	
	private void KeyboardCtrlModeSettingsBtnClick()
	{
		// Walks from the current window down through drawn popups whose sound handler is a
		// GUIBase. It opens the keyboard input popup for EPlayers.SINGLE on the deepest one,
		// passing that window's handler as the popup's GUIBase.
		GUIMyWindowBase currentWindow = GUIMainMenu.Instance.GetWindow( GUIMainMenu.CurrentWindowType );
		if( currentWindow.SoundHandler is GUIBase )  //for bad style all popupactivator elements work on this condition
		{
			while( currentWindow.IsPopupDrawn && currentWindow.Popup.SoundHandler is GUIBase )
				currentWindow = currentWindow.Popup;
			
			currentWindow.SetPopup( new GUIWindowSettingsInputPopup( (GUIBase)currentWindow.SoundHandler, EPlayers.SINGLE ) );
		}
		else
			Debug.LogError( "GUIMyControlSettings: KeyboardCtrlModeSettingsBtnClick: current window's sound handler is not derived from GUIBase!" );
	}
	
	private void ButtonsSizeSliderClick( float nextValue/* value used is given by nextValue, not for this.value, unlike most other VoidFunction-defined things*/ )
	{
		// Out-of-range slider values are clamped, so 1.3 is stored as 1 and -0.2 as 0; the same
		// holds for the joystick and tilt handlers.
		GUIMySettings.ButtonControlSize = Mathf.Clamp01( nextValue );
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	private void JoystickSizeSliderClick( float nextValue/* value used is given by nextValue, not for this.value, unlike most other VoidFunction-defined things*/ )
	{
		GUIMySettings.JoystickControlSize = Mathf.Clamp01( nextValue );
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	private void TiltSensitivitySliderClick( float nextValue/* value used is given by nextValue, not for this.value, unlike most other VoidFunction-defined things*/ )
	{
		GUIMySettings.TiltSensitivity = Mathf.Clamp01( nextValue );
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	
	private void ButtonsOnLeftClick()
	{
		GUIMySettings.IsButtonControlOnRight = false;
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	private void ButtonsOnRightClick()
	{
		GUIMySettings.IsButtonControlOnRight = true;
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	private void ButtonsOnSimpleClick()
	{
		// Toggles rather than sets, so each click flips the stored value.
		GUIMySettings.IsButtonControlSimple = !GUIMySettings.IsButtonControlSimple;
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	
	private void JoystickOnLeftClick()
	{
		GUIMySettings.IsJoystickControlOnRight = false;
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	private void JoystickOnRightClick()
	{
		GUIMySettings.IsJoystickControlOnRight = true;
		
		PlayerInput.DestroyAll();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	
	private void AlwaysAccelerateBtnCheckButtonClick()
	{
		// The check button is then set from the stored value, keeping the two in step.
		GUIMySettings.IsAlwaysAccelerate = !GUIMySettings.IsAlwaysAccelerate;
		m_isAlwaysAccelerateBtn.IsChecked = GUIMySettings.IsAlwaysAccelerate;
	}

}
