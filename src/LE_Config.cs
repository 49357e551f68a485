/*
 * Holds the editor's inspector-set values for layout sizes, GUI style names, colors, icons, save
 * behaviour and terrain options, and exposes each through a read-only property. The popup
 * rectangles are not stored. Each read computes one from the configured size and the current
 * screen size, so a popup read after a resize is centered on the new screen. Array fields start as
 * empty arrays rather than null when the component is first created.
 */
using UnityEngine;

public class LE_Config : MonoBehaviour
{
	/// <summary>
	/// Icon fields stay null until a texture is assigned in the inspector, and the properties
	/// return them unchecked.
	/// </summary>
	[SerializeField] private Texture2D m_focusButtonIcon;
	[SerializeField] private Texture2D m_duplicateButtonIcon;
	[SerializeField] private Texture2D m_deleteButtonIcon;
	[SerializeField] private Texture2D m_addNewIcon;
	[SerializeField] private Texture2D m_SettingsIcon;
	[SerializeField] private float m_padding = 5f;
	[SerializeField] private float m_buttonHeight = 40f;
	[SerializeField] private float m_buttonWidth = 120f;
	[SerializeField] private float m_popupHeadlineHeight = 30f;
	[SerializeField] private float m_popupHeadlineSeparatorOffset = 2f;
	[SerializeField] private float m_popupHeadlineSeparatorSize = 2f;
	/// <summary>
	/// Each width and height pair here is turned into a screen-centered Rect by CenteredRect. For
	/// example, 680 by 380 on a 1920 by 1080 screen gives x 620 and y 350.
	/// </summary>
	[SerializeField] private float m_popupRectLargeWidth = 680f;
	[SerializeField] private float m_popupRectLargeHeight = 380f;
	[SerializeField] private float m_popupRectNormalWidth = 300f;
	[SerializeField] private float m_popupRectNormalHeight = 220f;
	[SerializeField] private float m_popupRectConfirmWidth = 270f;
	[SerializeField] private float m_popupRectConfirmHeight = 130f;
	[SerializeField] private float m_popupRectMessageWidth = 250f;
	[SerializeField] private float m_popupRectMessageHeight = 80f;
	/// <summary>
	/// These are style names only, and nothing in this component checks that a style with that name
	/// exists.
	/// </summary>
	[SerializeField] private string m_popupHeadlineSeparatorStyle = "Separator";
	[SerializeField] private string m_popupHeadlineStyle = "PopupHeadline";
	[SerializeField] private string m_popupTextStyle = "PopupText";
	[SerializeField] private string m_helpHeadlineStyle = "HelpHeadline";
	[SerializeField] private string m_invisibleStyle = "Invisible";
	[SerializeField] private string m_menuGroupNameStyle = "label";
	[SerializeField] private string m_innerBoxStyle = "BoxDark";
	[SerializeField] private string m_selectionBoxStyle = "SelectionBox";
	[SerializeField] private string m_objectNotPlaceableTextStyle = "RedLabel";
	[SerializeField] private string m_fileListRowStyle1 = "FileListRow1";
	[SerializeField] private string m_fileListRowStyle2 = "FileListRow2";
	[SerializeField] private string m_colorBoxStyle = "ColorBox";
	[SerializeField] private string m_selectedTabButtonsStyle = string.Empty;
	[SerializeField] private float m_menuGroupNameStyleHeight = 24f;
	/// <summary>
	/// The components are red 0.3, green 1, blue 0.3 and alpha 1, a light, fully opaque green.
	/// </summary>
	[SerializeField] private Color m_tabButtonSelectedColor = new Color(0.3f, 1f, 0.3f, 1f);
	[SerializeField] private Color m_selectedObjectIconOutlineColor = Color.green;
	/// <summary>
	/// The property that exposes this field has a different name. Renaming the field itself would
	/// drop values already saved in scenes and prefabs, because Unity serializes by field name.
	/// </summary>
	[SerializeField] private float m_mabButtonNotSelectedFactor = 1f;
	[SerializeField] private string m_backBtnText = "BACK";
	[SerializeField] private float m_rightMenuWidth = 250f;
	[SerializeField] private float m_rightMenuSliderNameWidth = 50f;
	[SerializeField] private string m_rightMenuSliderNameStyle = "label";
	/// <summary>
	/// The number and order of these icons are set only in the inspector, and nothing here checks
	/// them against any tab count.
	/// </summary>
	[SerializeField] private Texture2D[] m_terrainEditTabButtonIcons = new Texture2D[0];
	[SerializeField] private Texture2D[] m_objectEditTabButtonIcons = new Texture2D[0];
	[SerializeField] private bool m_isRemoveDuplicatesOnSave = true;
	/// <summary>
	/// Sizes and resolutions are kept in separate arrays, and there is no length check between
	/// them. Any pairing by index is left to the code that reads them.
	/// </summary>
	[SerializeField] private float[] m_terrainHeightmapResolutionSizes = new float[0];
	[SerializeField] private int[] m_terrainHeightmapResolutions = new int[0];
	[SerializeField] private float[] m_terrainAlphamapResolutionSizes = new float[0];
	[SerializeField] private int[] m_terrainAlphamapResolutions = new int[0];
	[SerializeField] private int m_maxTerrainTexturesCount = 3;
	[SerializeField] private int m_initialTerrainWidth = 500;
	[SerializeField] private int m_initialTerrainHeight = 250;
	[SerializeField] private int m_initialTerrainLength = 500;

	public float Padding { get { return m_padding; } }
	public float ButtonHeight { get { return m_buttonHeight; } }
	public float ButtonWidth { get { return m_buttonWidth; } }
	public float PopupHeadlineHeight { get { return m_popupHeadlineHeight; } }
	public float PopupHeadlineSeparatorOffset { get { return m_popupHeadlineSeparatorOffset; } }
	public float PopupHeadlineSeparatorSize { get { return m_popupHeadlineSeparatorSize; } }

	/// <summary>
	/// The rect is rebuilt on every read, so callers that cache it keep the old position after the
	/// screen size changes.
	/// </summary>
	public Rect PopupRectLarge
	{
		get { return CenteredRect(m_popupRectLargeWidth, m_popupRectLargeHeight); }
	}

	public Rect PopupRectNormal
	{
		get { return CenteredRect(m_popupRectNormalWidth, m_popupRectNormalHeight); }
	}

	public Rect PopupRectConfirm
	{
		get { return CenteredRect(m_popupRectConfirmWidth, m_popupRectConfirmHeight); }
	}

	public Rect PopupRectMessage
	{
		get { return CenteredRect(m_popupRectMessageWidth, m_popupRectMessageHeight); }
	}

	public string PopupHeadlineSeparatorStyle { get { return m_popupHeadlineSeparatorStyle; } }
	public string PopupHeadlineStyle { get { return m_popupHeadlineStyle; } }
	public string PopupTextStyle { get { return m_popupTextStyle; } }
	public string HelpHeadlineStyle { get { return m_helpHeadlineStyle; } }
	public string InvisibleStyle { get { return m_invisibleStyle; } }
	public string MenuGroupNameStyle { get { return m_menuGroupNameStyle; } }
	public string InnerBoxStyle { get { return m_innerBoxStyle; } }
	public string SelectionBoxStyle { get { return m_selectionBoxStyle; } }
	public string ObjectNotPlaceableTextStyle { get { return m_objectNotPlaceableTextStyle; } }
	public string FileListRowStyle1 { get { return m_fileListRowStyle1; } }
	public string FileListRowStyle2 { get { return m_fileListRowStyle2; } }
	public string ColorBoxStyle { get { return m_colorBoxStyle; } }
	public string SelectedTabButtonsStyle { get { return m_selectedTabButtonsStyle; } }
	public float MenuGroupNameStyleHeight { get { return m_menuGroupNameStyleHeight; } }
	public Color TabButtonSelectedColor { get { return m_tabButtonSelectedColor; } }
	public Color SelectedObjectIconOutlineColor { get { return m_selectedObjectIconOutlineColor; } }
	public float TabButtonNotSelectedFactor { get { return m_mabButtonNotSelectedFactor; } }
	public string BackBtnText { get { return m_backBtnText; } }
	public float RightMenuWidth { get { return m_rightMenuWidth; } }
	public float RightMenuSliderNameWidth { get { return m_rightMenuSliderNameWidth; } }
	public string RightMenuSliderNameStyle { get { return m_rightMenuSliderNameStyle; } }
	/// <summary>
	/// These array properties return the serialized arrays themselves, so writing into an element
	/// changes this config's data for every reader.
	/// </summary>
	public Texture2D[] TerrainEditTabButtonIcons { get { return m_terrainEditTabButtonIcons; } }
	public Texture2D[] ObjectEditTabButtonIcons { get { return m_objectEditTabButtonIcons; } }
	public Texture2D FocusButtonIcon { get { return m_focusButtonIcon; } }
	public Texture2D DuplicateButtonIcon { get { return m_duplicateButtonIcon; } }
	public Texture2D DeleteButtonIcon { get { return m_deleteButtonIcon; } }
	public Texture2D AddNewIcon { get { return m_addNewIcon; } }
	public bool IsRemoveDuplicatesOnSave { get { return m_isRemoveDuplicatesOnSave; } }
	public Texture2D SettingsIcon { get { return m_SettingsIcon; } }
	public float[] TerrainHeightmapResolutionSizes { get { return m_terrainHeightmapResolutionSizes; } }
	public int[] TerrainHeightmapResolutions { get { return m_terrainHeightmapResolutions; } }
	public float[] TerrainAlphamapResolutionSizes { get { return m_terrainAlphamapResolutionSizes; } }
	public int[] TerrainAlphamapResolutions { get { return m_terrainAlphamapResolutions; } }
	public int MaxTerrainTexturesCount { get { return m_maxTerrainTexturesCount; } }
	public int InitialTerrainWidth { get { return m_initialTerrainWidth; } }
	public int InitialTerrainHeight { get { return m_initialTerrainHeight; } }
	public int InitialTerrainLength { get { return m_initialTerrainLength; } }

	// A rectangle of the given size in the middle of the screen
	private static Rect CenteredRect(float width, float height)
	{
		// If the size is larger than the screen, x or y goes negative and the rect overhangs both
		// edges equally. For example, width 680 on a 600-wide screen gives x = -40.
		return new Rect((Screen.width - width) * 0.5f, (Screen.height - height) * 0.5f, width, height);
	}
}
