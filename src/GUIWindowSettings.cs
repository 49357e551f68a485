/*
 * Builds the settings screen: graphics resolution and quality, shadows, global and music volume,
 * the input controls panel and a home button. Rebuild clears the window and lays every element out
 * again from the stored settings. It stacks the boxes and rows top to bottom with fixed pixel
 * offsets from the screen constants. Resolution, quality and shadow clicks write the new value to
 * GUIMySettings and reload the "Menu" scene, but only when the value actually changed. The volume
 * sliders only store their value.
 */
using UnityEngine;

public class GUIWindowSettings : GUIMyWindowBase
{
    // PRIVATE MEMBERS

    private GUIBase m_parent;
    /// <summary>
    /// Kept as a field because ShadowsCheckButtonClick reads its checked state.
    /// </summary>
    private GUIMyCheckButton m_shadowsCheck;

    // PUBLIC METHODS

    public GUIWindowSettings(GUIBase parent) : base(parent)
    {
        this.m_parent = parent;

        Rebuild();
    }

    public override void Rebuild()
    {
        base.Rebuild();

        // Removes the previous elements, so calling Rebuild again does not stack duplicates.
        ClearElements();

        Rect rect;

        // Graphics box top is measured up from the screen bottom. It starts 218 tall and later
        // grows by 159 to fit the quality rows.
        rect = new Rect(20f, MyConst.SCREEN_HEIGHT - 60 - 70f - 10f - 78f - 159f - 159f - 148f, 351f, 218f);

        var graphicsBox = new GUIMyBoxWithHeading(rect, "Graphics", GUIMyBoxWithHeading.Size.BIG);
        AddElement(graphicsBox);

        var container = rect;

        // Rows start below the 39-pixel heading plus a 10-pixel margin. Each row is 48 tall and
        // the next row is 53 lower, leaving a 5-pixel gap.
        var buttonRect = new Rect(container.xMin + 10f, container.yMin + 39f + 10f, container.width - 20f, 48f);
        var graphicsResolutionLayout = new GUIMyRadioButtonContainer();
        graphicsResolutionLayout.Add(new GUIMyCheckButton(buttonRect, MyConst.Resolution.LOW_STRING, () => ResolutionCheckButtonClick(0), GUIMySettings.ScreenResolution == 0));
        buttonRect.y += 53f;
        graphicsResolutionLayout.Add(new GUIMyCheckButton(buttonRect, MyConst.Resolution.MED_STRING, () => ResolutionCheckButtonClick(1), GUIMySettings.ScreenResolution == 1));
        buttonRect.y += 53;
        graphicsResolutionLayout.Add(new GUIMyCheckButton(buttonRect, MyConst.Resolution.HIGH_STRING, () => ResolutionCheckButtonClick(2), GUIMySettings.ScreenResolution == 2));
        buttonRect.y += 53;

        AddElement(graphicsResolutionLayout);

        // PARENT

        rect.yMax += 159f;
        graphicsBox.rect = rect;

        var graphicsQualityLayout = new GUIMyRadioButtonContainer();
        graphicsQualityLayout.Add(new GUIMyCheckButton(buttonRect, "low", () => QualityCheckButtonClick(MyConst.Quality.LEVEL_0), GUIMySettings.Quality == MyConst.Quality.LEVEL_0));
        buttonRect.y += 53f;
        graphicsQualityLayout.Add(new GUIMyCheckButton(buttonRect, "medium", () => QualityCheckButtonClick(MyConst.Quality.LEVEL_1), GUIMySettings.Quality == MyConst.Quality.LEVEL_1));
        buttonRect.y += 53f;
        // The "high" row is split. With a 331-wide row, "high" becomes 148.95 wide and the shadow
        // button starts 148.95 to the right, at 198.6 wide.
        buttonRect.width *= 0.45f;
        graphicsQualityLayout.Add(new GUIMyCheckButton(buttonRect, "high", () => QualityCheckButtonClick(MyConst.Quality.LEVEL_2), GUIMySettings.Quality == MyConst.Quality.LEVEL_2));

        AddElement(graphicsQualityLayout);

        buttonRect.x += buttonRect.width;
        buttonRect.width *= 1.3333334f;
        m_shadowsCheck = new GUIMyCheckButton(buttonRect, "shadow", ShadowsCheckButtonClick, GUIMySettings.IsShadowsEnabled);
        // Shadows can only be toggled while quality is at LEVEL_2.
        m_shadowsCheck.isActive = (GUIMySettings.Quality == MyConst.Quality.LEVEL_2);

        AddElement(m_shadowsCheck);

        var volumeRect = rect;
        // Volume box begins 35 below the grown graphics box and ends 57.5 above the screen bottom.
        volumeRect.yMin = volumeRect.yMax + 30f + 5f;
        volumeRect.yMax = MyConst.SCREEN_HEIGHT - 47.5f - 10f;

        AddElement(new GUIMyBoxWithHeading(volumeRect, "Volume", GUIMyBoxWithHeading.Size.BIG));

        var volumeContainer = new Rect(volumeRect.xMin + 10f, volumeRect.yMin + 39f, volumeRect.width - 20f, 64f);
        var volumeRectLabel = new Rect(volumeContainer);
        // Each volume row gives its left 30% to the text label and the rest to the slider.
        volumeContainer.xMin += volumeContainer.width * 0.3f;
        volumeRectLabel.xMax = volumeContainer.xMin;

        AddElement(new GUIMySlider(volumeContainer, "global volume", SFXSoundSliderClick, GUIMySettings.Volume));
        AddElement(new GUIMyText(volumeRectLabel, "global", "label"));

        // Moves both rectangles down one 64-tall row plus a 10-pixel gap.
        volumeContainer.y = volumeContainer.yMax + 10f;
        volumeRectLabel.y = volumeRectLabel.yMax + 10f;
        AddElement(new GUIMySlider(volumeContainer, "music volume", MusicSoundSliderClick, GUIMySettings.VolumeMusic));
        AddElement(new GUIMyText(volumeRectLabel, "music", "label"));

        var inputRect = new Rect();
        inputRect.xMin = volumeRect.xMax + 10f;
        inputRect.xMax = MyConst.SCREEN_WIDTH - 20f;
        inputRect.yMax = MyConst.Rects.BACK_BUTTON.yMin - 10f;
        // Panel height is half its width plus 64, measured up from its bottom. Its top is clamped
        // so it never rises above the ad clearance line.
        inputRect.yMin = Mathf.Max(MyConst.AD_CLEARANCE_TOP, inputRect.yMax - inputRect.width * 0.5f - 64f);

        AddElement(new GUIMyControlSettings(inputRect, true));

        var backButtonRect = new Rect(volumeRect.xMin + 20f, MyConst.SCREEN_HEIGHT - 95 - 10, 95f, 95f);
        AddElement(new GUIMyButton(backButtonRect, string.Empty, () => { GUIMainMenu.Instance.SetNextWindow(GUIWindowType.MAIN); }, true, "v3_btn_home"));

        // Applies the stored global volume to Unity's audio listener each time the window is
        // rebuilt.
        AudioListener.volume = GUIMySettings.Volume;
    }

    public void ResolutionCheckButtonClick(int resolutionLevel)
    {
        if (GUIMySettings.ScreenResolution != resolutionLevel)
        {
            GUIMySettings.ScreenResolution = resolutionLevel;
            // Resolution changes also destroy all player input before the menu scene is reloaded.
            PlayerInput.DestroyAll();
            m_parent.LoadScene("Menu");
        }
    }

    public void QualityCheckButtonClick(int qualityLevel)
    {
        if (GUIMySettings.Quality != qualityLevel)
        {
            GUIMySettings.Quality = qualityLevel;
            m_parent.LoadScene("Menu");
        }
    }

    public void ShadowsCheckButtonClick()
    {
        // Reads the checkbox after its toggle. The menu is reloaded only if that differs from the
        // stored setting.
        if (GUIMySettings.IsShadowsEnabled != m_shadowsCheck.IsChecked)
        {
            GUIMySettings.IsShadowsEnabled = m_shadowsCheck.IsChecked;
            m_parent.LoadScene("Menu");
        }
    }

    public void SFXSoundSliderClick(float nextValue)
    {
        GUIMySettings.Volume = nextValue;
    }

    public void MusicSoundSliderClick(float nextValue)
    {
        GUIMySettings.VolumeMusic = nextValue;
    }
}
