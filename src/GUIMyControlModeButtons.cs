/*
 * Builds control-mode buttons that add widgets on top of GUIMyControlModeButtonSimple: a settings
 * button, a slider inside a headed box, a pair of left/right radio checkboxes, and a simple-layout
 * checkbox. Each subclass chains its base constructor and then moves or widens the rects its base
 * built, so the final layout is the sum of every level's offsets. SetIsSelected overrides chain
 * upward and hide unselected widgets by making them transparent and inactive. DrawActive overrides
 * also chain upward, so base widgets are drawn first and later ones on top.
 */
using UnityEngine;

public class GUIMyControlModeButtonWithSettingsMenu : GUIMyControlModeButtonSimple {
	
	private GUIMyButton m_settingsButton;
	
	public GUIMyControlModeButtonWithSettingsMenu(Rect p_rect, string p_text, string p_style, bool p_isSelected, GUIMyButton.ButtonFunction p_onClickBG, GUIMyButton.ButtonFunction p_onClickMenu) : base(p_rect, p_text, p_style, p_isSelected, p_onClickBG) {
		
		// The 95x95 settings button is centered on the mode button's rect.
		Rect btn_rect = new Rect(0, 0, 95, 95);
		btn_rect.center = p_rect.center;
		
		m_settingsButton = new GUIMyButton(btn_rect, string.Empty, p_onClickMenu, true, "v3_btn_settings");
		
	}
	
	#region iGUIMyElement implementation
	
	public override void DrawActive (GUIMyISoundHandler p_sound) {
		base.DrawActive (p_sound);
		
		// The settings button shows only while the base's m_ctrlModeBtn is not active and
		// m_isSupported is set.
		if(!m_ctrlModeBtn.isActive && m_isSupported) {
			m_settingsButton.Draw(p_sound);	
		}
		
	}
	
	#endregion
	
}



public class GUIMyControlModeButtonSlider : GUIMyControlModeButtonSimple {
	
	protected GUIMyBoxWithHeading m_sliderBox;
	protected GUIMySlider m_slider;
	
	public GUIMyControlModeButtonSlider(Rect p_rect, string p_sliderName, string p_style, bool p_isSelected, float p_sliderValue,
										GUIMyButton.ButtonFunction p_onClick, GUIMySlider.SliderFunction p_onSliderClick) : 
											base(p_rect, p_sliderName, p_style, p_isSelected, p_onClick) {
	
		// The box is inset 7% of the width on each side, 20% of the height from the top and 22.5%
		// from the bottom. For example, a 400x300 rect gives a 344x172.5 box that starts 28 px
		// right and 60 px down.
		Rect slider_rect = new Rect(p_rect);
		slider_rect.xMin += 0.07f * p_rect.width;
		slider_rect.xMax -= 0.07f * p_rect.width;
		slider_rect.yMin += 0.2f * p_rect.height;
		slider_rect.yMax -= 0.225f * p_rect.height;
		
		m_sliderBox = new GUIMyBoxWithHeading(slider_rect, this.text, GUIMyBoxWithHeading.Size.SMALL);
		
		// The slider sits 10 px inside each side of the box, 39 px below its top, and is 64 px
		// tall.
		Rect slider_rect_scale = new Rect(slider_rect.xMin + 10, slider_rect.yMin + 39, slider_rect.width - 20, 64);
		m_slider = new GUIMySlider(slider_rect_scale, this.text, p_onSliderClick, p_sliderValue);
		
		this.SetIsSelected(p_isSelected);
		
	}
	
	public override void SetIsSelected(bool p_isSelected) {
		
		base.SetIsSelected(p_isSelected);
		
		// The null guard skips the slider widgets while they are not yet assigned; the constructor
		// calls SetIsSelected again once they exist. Unselected widgets become fully transparent
		// and the slider stops taking input, but both are still drawn.
		if(m_sliderBox != null && m_slider != null) {
			
			m_sliderBox.color = p_isSelected ? Color.white : Color.clear;
			m_slider.color = p_isSelected ? Color.white : Color.clear;
			m_slider.isActive = p_isSelected;
			
		}
		
	}
	
	#region iGUIMyElement implementation
	
	public override void DrawActive (GUIMyISoundHandler p_sound) {
		base.DrawActive (p_sound);
	
		m_sliderBox.Draw(p_sound);
		m_slider.Draw(p_sound);
	}
	
	#endregion
	
}


public class GUIMyControlModeButtonLeftRight : GUIMyControlModeButtonSlider {
	
	protected GUIMyCheckButton m_leftCheck;
	protected GUIMyCheckButton m_rightCheck;
	protected GUIMyRadioButtonContainer m_leftOrRight;
	
	public GUIMyControlModeButtonLeftRight(Rect p_rect, string p_sliderName, string p_style, bool p_isSelected, float p_sliderValue,
										GUIMyButton.ButtonFunction p_onClick, GUIMySlider.SliderFunction p_onSliderClick,
										bool p_isOnRight, GUIMyButton.ButtonFunction p_onLeftClick, GUIMyButton.ButtonFunction p_onRightClick) :
	 										base(p_rect, p_sliderName, p_style, p_isSelected, p_sliderValue, p_onClick, p_onSliderClick)	{
			
		// The box and slider move up by 5% of the height and narrow by 10% of the width on each
		// side. The slider then moves 72 px further left to leave room for the checkboxes on its
		// right.
		Rect tmp_rect = m_sliderBox.rect;
		tmp_rect.y -= 0.05f * p_rect.height;
		tmp_rect.xMin += 0.1f * p_rect.width;
		tmp_rect.xMax -= 0.1f * p_rect.width;
		
		m_sliderBox.rect = tmp_rect;
		
		m_slider.rect.y -= 0.05f * p_rect.height;
		m_slider.rect.xMin += 0.1f * p_rect.width;
		m_slider.rect.xMax -= 0.1f * p_rect.width;
		m_slider.rect.x -= 72;
		
		
		// The left checkbox starts 10 px right of the slider, level with it; the right checkbox
		// goes 5 px below it.
		Rect check_rect = new Rect(m_slider.rect.xMax + 10, m_sliderBox.rect.yMin + 39, 134, 48);
		m_leftCheck = new GUIMyCheckButton(check_rect, "left", p_onLeftClick);
		m_leftCheck.IsChecked = !p_isOnRight;
		
		Rect check_rect_bot = new Rect(check_rect);
		check_rect_bot.y = check_rect_bot.yMax + 5;
		m_rightCheck = new GUIMyCheckButton(check_rect_bot, "right", p_onRightClick);
		m_rightCheck.IsChecked = p_isOnRight;
		
		// The radio container groups the two checkboxes, and DrawActive draws only the container,
		// not the checkboxes directly.
		m_leftOrRight = new GUIMyRadioButtonContainer();
		m_leftOrRight.Add(m_leftCheck);
		m_leftOrRight.Add(m_rightCheck);
		
		// Setting x shifts the whole rect 72 px left, then xMax grows by 144, so the box extends
		// 72 px further on each side; its bottom reaches at least 10 px below the lower checkbox.
		tmp_rect.x -= 72;
		tmp_rect.xMax += 144;
		tmp_rect.yMax = Mathf.Max(tmp_rect.yMax, check_rect_bot.yMax + 10);
		
		m_sliderBox.rect = tmp_rect;
			
		SetIsSelected(p_isSelected);
		
	}
	
	public override void SetIsSelected(bool p_isSelected) {
		
		base.SetIsSelected(p_isSelected);
		
		if(m_rightCheck != null && m_leftCheck != null) {
			
			m_rightCheck.color = p_isSelected ? Color.white : Color.clear;
			m_rightCheck.isActive = p_isSelected;
			m_leftCheck.color = p_isSelected ? Color.white : Color.clear;
			m_leftCheck.isActive = p_isSelected;
			
		}
		
	}
	
	#region iGUIMyElement implementation
	public override void DrawActive (GUIMyISoundHandler p_sound) {
		base.DrawActive (p_sound);
		
		m_leftOrRight.Draw(p_sound);
	}
	
	#endregion
	
	
}


public class GUIMyControlModeButtonLeftRightSimple : GUIMyControlModeButtonLeftRight {
	
	protected GUIMyCheckButton m_isSimple;
	
	public GUIMyControlModeButtonLeftRightSimple(Rect p_rect, string p_sliderName, string p_style, bool p_isSelected, float p_sliderValue,
										GUIMyButton.ButtonFunction p_onClick, GUIMySlider.SliderFunction p_onSliderClick,
										bool p_isOnRight, bool p_isSimple,
										GUIMyButton.ButtonFunction p_onLeftClick, GUIMyButton.ButtonFunction p_onRightClick, GUIMyButton.ButtonFunction p_onSimpleClick) :
	 										base(p_rect, p_sliderName, p_style, p_isSelected, p_sliderValue, p_onClick, p_onSliderClick, p_isOnRight, p_onLeftClick, p_onRightClick) {
	
		// The slider and checkboxes move 12 px up to make room below the slider for the
		// simple-layout checkbox. That checkbox spans the slider's width and takes the right
		// checkbox's height.
		m_leftCheck.rect.y -= 12;
		m_rightCheck.rect.y -= 12;
		m_slider.rect.y -= 12;
	
		
		Rect check_rect_simple = new Rect(m_rightCheck.rect);
		check_rect_simple.xMin = m_slider.rect.xMin;
		check_rect_simple.xMax = m_slider.rect.xMax;
		check_rect_simple.y = m_slider.rect.yMax;
		
		m_isSimple = new GUIMyCheckButton(check_rect_simple, "simple layout", p_onSimpleClick);
		m_isSimple.IsChecked = p_isSimple;
		
		// This call is needed because m_isSimple was still null when the base constructors ran
		// SetIsSelected.
		this.SetIsSelected(p_isSelected);
		
		// The box top rises 12 px to follow the moved widgets, and its bottom reaches at least 10
		// px below the new checkbox.
		Rect tmp_rect = m_sliderBox.rect;
		tmp_rect.yMin -= 12;
		tmp_rect.yMax = Mathf.Max(tmp_rect.yMax, check_rect_simple.yMax + 10);
		
		m_sliderBox.rect = tmp_rect;
		
	}
	
	public override void SetIsSelected(bool p_isSelected) {
		base.SetIsSelected(p_isSelected);
	
		if(m_isSimple != null) {
		
			m_isSimple.color = p_isSelected ? Color.white : Color.clear;
			m_isSimple.isActive = p_isSelected;	
			
		}
		
	}
	
	#region iGUIMyElement implementation
	
	public override void DrawActive (GUIMyISoundHandler p_sound) {
		base.DrawActive (p_sound);
		
		m_isSimple.Draw(p_sound);
	}
	
	#endregion
	
}
