/*
 * Builds and runs the editor's right-hand panel, an immediate-mode GUI window with four tabs:
 * Terrain, Objects, Level and Help. Rebuild lays out every tab from LE_Config sizes and wires each
 * button, slider and icon strip to delegates that change LE_GUI3dTerrain or LE_GUI3dObject, or
 * that raise LE_EventInterface events. Terrain-tab clicks only set the flags m_doCreateTerrain and
 * m_doRebuildTerrainTab. Update then creates the terrain and rebuilds the terrain tab in place,
 * and refreshes the object tab's enabled state from the current selection every frame. The nested
 * LE_GUIObjectSelection element turns an object map into an icon picker with a draggable preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Holds the layout state and the element groups that are kept across rebuilds. Most Add* helpers
/// take a target container and a rect, append elements to the container, and some return the lowest
/// y they used so that callers can stack the next element below it.
/// </summary>
public class LE_GUIWindowRight : GUIMyWindowBase
{
	/// <summary>
	/// The paint-height button shows this text while idle. While a height is being read, it shows
	/// the next constant instead and turns yellow.
	/// </summary>
	private const string READ_TERRAIN_PAINT_HEIGHT_BTN_TEXT = "Read Terrain Paint Height";
	private const string READ_TERRAIN_PAINT_HEIGHT_BTN_ACTIVE_TEXT = "Click/Touch terrain to read height";
	/// <summary>
	/// Receives the index of the clicked icon within the texture array passed to AddIconSelection.
	/// It is not an index into any other list.
	/// </summary>
	private delegate void OnIconSelected(int p_index);

	// constructor parameters
	private readonly GUISkin m_skin;
	private readonly LE_Config m_conf;

	// data
	private Rect m_GUIRect;
	/// <summary>
	/// Area of the window below the row of main tab buttons, set in Rebuild. Every tab's content is
	/// laid out relative to it.
	/// </summary>
	private Rect m_tabRect;
	/// <summary>
	/// Derived only in OnTabBoxChanged from the selected main tab.
	/// </summary>
	private LE_EEditMode m_editMode;
	/// <summary>
	/// Chooses the sign written to m_GUI3dTerrain.Amount: positive raises the terrain, negative
	/// lowers it.
	/// </summary>
	private bool m_isHeightRaise = true;
	private GUIMyTabBox m_tabBox;
	/// <summary>
	/// Kept so that DeactivateReadPaintHeightBtn can mirror a read height into the slider. It is
	/// reset to null before the terrain tab is rebuilt, because AddBrushTargetValueSlider logs an
	/// error when it is already set.
	/// </summary>
	private GUIMySlider m_targetValueSlider;
	private LE_GUI3dTerrain m_GUI3dTerrain;
	private Texture2D[] m_brushes;
	private Texture2D[] m_textures;
	/// <summary>
	/// Icons shown in the texture-painting strip: the terrain's splat textures in order, optionally
	/// followed by the add-new icon.
	/// </summary>
	private Texture2D[] m_usedTextures;
	/// <summary>
	/// These arrays are parallel to m_textures, and GetTextureIndex results index all three. Sizes
	/// and offsets are copied into each SplatPrototype.
	/// </summary>
	private Vector2[] m_textureSizes;
	private Vector2[] m_textureOffsets;
	private bool m_allowBaseTerrainTexSelection;
	private int m_selectedBrushIndex;
	/// <summary>
	/// In the terrain creation tab this indexes m_textures. In the tools tab it indexes the
	/// terrain's splat prototypes.
	/// </summary>
	private int m_selectedTextureIndex;
	private GUIMyContainer m_terrainTab;
	/// <summary>
	/// Set by the Create Terrain button and consumed once in UpdateTerrainTab.
	/// </summary>
	private bool m_doCreateTerrain;
	/// <summary>
	/// When set, the next Update clears and rebuilds the terrain tab. It is set after terrain
	/// creation, after loading, and after a texture is added.
	/// </summary>
	private bool m_doRebuildTerrainTab;
	/// <summary>
	/// Pending settings for a terrain that has not been created yet. It becomes null after
	/// CreateTerrain, and from then on AddTerrainSettings edits the live terrain data instead.
	/// </summary>
	private TerrainData m_terrainDataToCreate = new TerrainData();
	private LE_ObjectMap m_objectMap;
	private LE_GUI3dObject m_GUI3dObject;
	private GUIMyContainerAdvanced m_colorProperty = new GUIMyContainerAdvanced();
	/// <summary>
	/// Current on-screen area of the color picker, collapsed or expanded. IsOverGUI uses it because
	/// the picker lies outside m_GUIRect.
	/// </summary>
	private Rect m_colorPropertyGUIRect;
	private GUIMyBox m_colorPropertyColorBox;
	private GUIMySlider m_colorPropertySliderRed;
	private GUIMySlider m_colorPropertySliderGreen;
	private GUIMySlider m_colorPropertySliderBlue;
	/// <summary>
	/// Focus and delete buttons. They are enabled only while an object is selected.
	/// </summary>
	private GUIMyContainerAdvanced m_selectedObjectButtons = new GUIMyContainerAdvanced();
	/// <summary>
	/// Clone button. It is enabled only when the selected object can also be placed again.
	/// </summary>
	private GUIMyContainerAdvanced m_createObjectButtons = new GUIMyContainerAdvanced();
	private readonly string[] m_additionalLevelTabButtons;
	private readonly bool m_isIconRendering;
	private readonly int m_iconWidth;
	private readonly int m_iconHeight;
	/// <summary>
	/// Created by AddLevelTabMenuButtons only when icon rendering is on, so every use checks it for
	/// null.
	/// </summary>
	private GUIMyIcon m_levelIcon;
	private GUIMyBox m_levelIconBG;
	private LE_HelpMenu m_helpMenu;

	public LE_GUIWindowRight(GUISkin p_skin,
	                         LE_Config p_LEConf,
	                         GUIMyISoundHandler p_sound,
	                         LE_GUI3dTerrain p_GUI3dTerrain,
	                         LE_GUI3dObject p_GUI3dObject,
	                         Texture2D[] p_brushes,
	                         Texture2D[] p_textures,
	                         Vector2[] p_textureSizes,
	                         Vector2[] p_textureOffsets,
	                         bool p_allowBaseTerrainTexSelection,
	                         LE_ObjectMap p_objectMap,
	                         LE_HelpMenu p_helpMenu,
	                         string[] p_additionalLevelTabButtons,
	                         bool p_isIconRendering,
	                         int p_iconWidth,
	                         int p_iconHeight)
		: base(p_sound)
	{
		m_skin = p_skin;
		m_conf = p_LEConf;
		m_GUI3dTerrain = p_GUI3dTerrain;
		m_GUI3dObject = p_GUI3dObject;
		m_brushes = p_brushes;
		m_textures = p_textures;
		m_textureSizes = p_textureSizes;
		m_textureOffsets = p_textureOffsets;
		m_allowBaseTerrainTexSelection = p_allowBaseTerrainTexSelection;
		m_objectMap = p_objectMap;
		m_helpMenu = p_helpMenu;
		m_additionalLevelTabButtons = p_additionalLevelTabButtons;
		m_isIconRendering = p_isIconRendering;
		m_iconWidth = p_iconWidth;
		m_iconHeight = p_iconHeight;

		// CreateTerrain later reads this size to choose resolutions and then restores it.
		m_terrainDataToCreate.size = new Vector3(m_conf.InitialTerrainWidth,
		                                         m_conf.InitialTerrainHeight,
		                                         m_conf.InitialTerrainLength);
		// Rebuild needs every field above to be assigned already, because it reads the config,
		// object map, help menu and textures.
		Rebuild();
	}

	/// <summary>
	/// Adds one tab per help topic, with the topic buttons stacked vertically instead of in a row.
	/// A topic with one page shows that page directly; a topic with several pages gets an inner tab
	/// box with one tab per page. A null topic or page logs an error and returns before any tab box
	/// is added.
	/// </summary>
	private void AddHelpMenu(GUIMyContainer p_container, Rect p_tabRect, LE_HelpMenu p_helpMenu)
	{
		Rect tabSelectRect = new Rect(p_tabRect);
		tabSelectRect.xMin += m_conf.Padding;
		tabSelectRect.xMax -= m_conf.Padding;
		tabSelectRect.yMin += m_conf.Padding;
		// Each topic button gets a full-width row one button high. The loop below moves this rect
		// down per topic.
		tabSelectRect.height = m_conf.ButtonHeight;

		// Help content covers the whole screen left of the right menu, not just the menu itself.
		Rect innerTabBoxRect = new Rect(0, 0, Screen.width - m_conf.RightMenuWidth, Screen.height);

		string[] tabShortTitles = new string[p_helpMenu.Topics.Length];
		GUIMyContainer[] tabContainers = new GUIMyContainer[tabShortTitles.Length];
		for (int i = 0; i < p_helpMenu.Topics.Length; i++)
		{
			if (p_helpMenu.Topics[i] == null)
			{
				Debug.LogError("LE_GUIWindowRight: AddHelpMenu: help topic at index '" + i + "' is null!");
				return; // abort
			}
			tabShortTitles[i] = p_helpMenu.Topics[i].Title;
			tabContainers[i] = new GUIMyContainer();
			GUIMyBox box = new GUIMyBox(innerTabBoxRect, string.Empty);
			box.AddHeadline(m_conf.ButtonHeight, m_conf.PopupHeadlineSeparatorSize, m_conf.PopupHeadlineSeparatorStyle);
			tabContainers[i].Add(box);
			tabContainers[i].Add(new GUIMyText(innerTabBoxRect, tabShortTitles[i], m_conf.HelpHeadlineStyle));
			Rect contentRect = new Rect(innerTabBoxRect);
			contentRect.yMin += m_conf.ButtonHeight + m_conf.Padding;
			contentRect.xMin += m_conf.Padding;
			contentRect.xMax -= m_conf.Padding;
			if (p_helpMenu.Topics[i].Pages.Length == 0)
			{
				Debug.LogError("LE_GUIWindowRight: AddHelpMenu: help topic '" + tabShortTitles[i] + "' has no pages!");
			}
			else if (p_helpMenu.Topics[i].Pages.Length == 1)
			{
				// Object.Instantiate gives the renderer its own copy of the page asset, and Init
				// then lays that copy out in the content rect.
				LE_GUIHelpPageBase page = (LE_GUIHelpPageBase)Object.Instantiate(p_helpMenu.Topics[i].Pages[0]);
				tabContainers[i].Add(new LE_GUIHelpRenderer(page));
				page.Init(contentRect);
			}
			else
			{
				Rect pageTabContentRect = new Rect(innerTabBoxRect);
				// we have two more buttons so add extra space
				pageTabContentRect.yMin += 2.0f * m_conf.ButtonHeight;
				// Page titles become the inner tab button texts in page order. Each inner renderer
				// is paired with the title at the same index.
				string[] innerTabButtonTexts = new string[p_helpMenu.Topics[i].Pages.Length];
				LE_GUIHelpRenderer[] innerContainers = new LE_GUIHelpRenderer[innerTabButtonTexts.Length];
				for (int j = 0; j < p_helpMenu.Topics[i].Pages.Length; j++)
				{
					if (p_helpMenu.Topics[i].Pages[j] == null)
					{
						Debug.LogError("LE_GUIWindowRight: AddHelpMenu: help topic '"
						               + tabShortTitles[i]
						               + "' has a null page at index '"
						               + j
						               + "'!");
						return; // abort
					}
					innerTabButtonTexts[j] = p_helpMenu.Topics[i].Pages[j].PageTitle;
					LE_GUIHelpPageBase page = (LE_GUIHelpPageBase)Object
						.Instantiate(p_helpMenu.Topics[i].Pages[j]);
					innerContainers[j] = new LE_GUIHelpRenderer(page);
					page.Init(pageTabContentRect);
				}
				// The inner tab box sits in contentRect, below the headline. Its pages were
				// initialised with pageTabContentRect, which leaves room for the inner tab
				// buttons.
				GUIMyTabBox innerTabBox = new GUIMyTabBox(contentRect,
				                                          m_conf.ButtonHeight,
				                                          innerTabButtonTexts,
				                                          innerContainers,
				                                          m_conf.TabButtonSelectedColor,
				                                          m_conf.TabButtonNotSelectedFactor);
				tabContainers[i].Add(innerTabBox);
			}
		}

		GUIMyTabBox tabBox = new GUIMyTabBox(p_tabRect,
		                                     m_conf.ButtonHeight,
		                                     tabShortTitles,
		                                     tabContainers,
		                                     m_conf.TabButtonSelectedColor,
		                                     m_conf.TabButtonNotSelectedFactor);
		// Moves each topic button below the previous one. For example, with padding 5 and button
		// height 30, the first row starts at yMin+5 and the second at yMin+40.
		for (int i = 0; i < p_helpMenu.Topics.Length; i++)
		{
			tabBox.SetTabButtonRect(i, tabSelectRect);
			tabSelectRect.y += m_conf.Padding + tabSelectRect.height;
		}
		p_container.Add(tabBox);
	}

	/// <summary>
	/// Builds the callbacks a load handler calls with saved bytes. The first callback replaces the
	/// scene's level content; the second replaces the level icon from the meta data.
	/// </summary>
	public LE_LoadEvent GetLoadEvent()
	{
		return new LE_LoadEvent(delegate(byte[] p_savedLevelData)
			{
				// Terrains are destroyed with the deferred Object.Destroy, while level objects use
				// DestroyImmediate below.
				Terrain[] terrains = Object.FindObjectsOfType<Terrain>();
				for (int j = 0; j < terrains.Length; j++)
				{
					Object.Destroy(terrains[j].gameObject);
				}
				// DestroyImmediate removes the old objects at once, so the FindObjectsOfType call
				// after loading returns only the newly loaded objects.
				LE_Object[] allObjs = Object.FindObjectsOfType<LE_Object>();
				for (int j = 0; j < allObjs.Length; j++)
				{
					Object.DestroyImmediate(allObjs[j].gameObject);
				}
				// The texture, size and offset arrays are passed together so that the loaded
				// terrain's splats can be built from the editor's texture library.
				LE_SaveLoad.LoadLevelDataFromByteArray(p_savedLevelData,
				                                       m_textures,
				                                       m_textureSizes,
				                                       m_textureOffsets);
				// Each loaded object is passed to the 3D object handler in the same way as one
				// created in the editor.
				LE_Object[] loadedObjs = Object.FindObjectsOfType<LE_Object>();
				for (int j = 0; j < loadedObjs.Length; j++)
				{
					m_GUI3dObject.ProcessNewObject(loadedObjs[j]);
				}
				// A new terrain manager is built only when some terrain is active after loading.
				// Otherwise the existing TerrainManager reference is left as it is.
				if (Terrain.activeTerrain != null)
				{
					m_GUI3dTerrain.TerrainManager = new LE_TerrainManager(Terrain.activeTerrain.terrainData);
				}
				// Rebuilds the terrain tab on the next Update so that it shows tools or creation
				// settings to match the loaded level.
				m_doRebuildTerrainTab = true;
			},
		    delegate(byte[] p_savedLevelMeta)
			{
				LE_SaveLoad.LevelMetaData metaData = LE_SaveLoad.LoadLevelMetaFromByteArray(p_savedLevelMeta, true);
				// A meta file without an icon, or a window without icon rendering, leaves the
				// current icon untouched.
				if (metaData.Icon != null && m_levelIcon != null)
				{
					if (m_levelIcon.texture != null)
					{
						// The previous icon texture is destroyed before being replaced so that
						// only one icon texture stays alive.
						Object.Destroy(m_levelIcon.texture);
					}
					m_levelIcon.texture = metaData.Icon;
					// The loaded icon may have another aspect ratio than the placeholder, so the
					// icon rect is refitted.
					CorrectLevelIconScale();
				}
			});
	}

	/// <summary>
	/// Lays out Save, Load and any extra buttons from the top of the tab, one row each. With icon
	/// rendering on, it adds a render button at the bottom and a level icon above it, shrinking the
	/// icon if it would reach the buttons.
	/// </summary>
	private void AddLevelTabMenuButtons(GUIMyContainer p_container, Rect p_tabRect)
	{
		Rect internalTabRect = new Rect(p_tabRect);
		internalTabRect.xMin += m_conf.Padding;
		internalTabRect.xMax -= m_conf.Padding;
		internalTabRect.yMin += m_conf.Padding;
		internalTabRect.height = m_conf.ButtonHeight;

		// save
		p_container.Add(new GUIMyButton(internalTabRect, "Save", delegate
			{
				// Meta data is collected from event listeners first, before duplicates are removed
				// and both byte arrays are produced.
				LE_CollectMetaDataEvent collectMetaDataEvent = new LE_CollectMetaDataEvent();
				if (LE_EventInterface.OnCollectMetaDataBeforeSave != null)
				{
					LE_EventInterface.OnCollectMetaDataBeforeSave(this, collectMetaDataEvent);
				}
				// Removing duplicates before serialising keeps them out of the saved data. The
				// count removed is reported in the save event and stays 0 when the option is off.
				int duplicatesRemoved = 0;
				if (m_conf.IsRemoveDuplicatesOnSave)
				{
					duplicatesRemoved = LE_SaveLoad.RemoveDuplicatesInCurrentLevel();
				}
				// The level data and the meta data, including the current icon texture when one
				// exists, are serialised here. They are handed to OnSave listeners, which decide
				// where the bytes go.
				LE_SaveEvent saveEvent = new LE_SaveEvent(LE_SaveLoad.SaveCurrentLevelDataToByteArray(m_textures),
				                                          LE_SaveLoad.SaveCurrentLevelMetaToByteArray(
				                                          	                            m_levelIcon != null ? m_levelIcon.texture : null,
				                                          	                            collectMetaDataEvent
					                                          .GetCollectedMetaData()),
				                                          duplicatesRemoved);
				if (LE_EventInterface.OnSave != null)
				{
					LE_EventInterface.OnSave(this, saveEvent);
				}
			}));

		// load
		internalTabRect.y += m_conf.Padding + internalTabRect.height;
		// The load button only builds the callbacks. An OnLoad listener must supply the bytes and
		// invoke them.
		p_container.Add(new GUIMyButton(internalTabRect, "Load", delegate
			{
				if (LE_EventInterface.OnLoad != null)
				{
					LE_EventInterface.OnLoad(this, GetLoadEvent());
				}
			}));

		// additional buttons
		for (int i = 0; i < m_additionalLevelTabButtons.Length; i++)
		{
			internalTabRect.y += m_conf.Padding + internalTabRect.height;
			// A for-loop variable is shared by all closures created in the loop. The per-iteration
			// copy makes each button report its own text.
			int indexCopy = i;
			p_container.Add(new GUIMyButton(internalTabRect,
			                                m_additionalLevelTabButtons[indexCopy],
			                                delegate
				{
					LE_EventInterface.OnAdditionalLevelTabButtonClick(m_additionalLevelTabButtons[indexCopy], this);
			}));
		}

		// level icon
		if (m_isIconRendering)
		{
			// The render button takes the last row of the tab. The icon is then placed directly
			// above it.
			Rect renderIconButtonRect = new Rect(p_tabRect);
			renderIconButtonRect.xMin += m_conf.Padding;
			renderIconButtonRect.xMax -= m_conf.Padding;
			renderIconButtonRect.y = renderIconButtonRect.yMax - m_conf.Padding - m_conf.ButtonHeight;
			renderIconButtonRect.height = m_conf.ButtonHeight;
			// add button before level icon, as level icon gets bigger when resizing
			p_container.Add(new GUIMyButton(renderIconButtonRect,
			                                "Render Level Icon",
			                                delegate { m_GUI3dObject.StartCoroutine(DrawLevelIcon(true)); }));

			// keep the icon of an earlier build
			Texture2D iconTexture = m_levelIcon != null ? m_levelIcon.texture : new Texture2D(m_iconWidth, m_iconHeight, TextureFormat.RGB24, false, true);
			if (m_levelIcon == null)
			{
				// A new texture is filled with black so the placeholder shows a defined colour
				// until an icon is rendered or loaded.
				Color[] iconColors = new Color[m_iconWidth * m_iconHeight];
				for (int i = 0; i < iconColors.Length; i++)
				{
					iconColors[i] = Color.black;
				}
				iconTexture.SetPixels(iconColors);
				iconTexture.Apply(false);
			}
			Rect iconRect = new Rect(p_tabRect);
			// The scale is capped at 1, so the icon is never enlarged. For example, a
			// 256-pixel-wide icon in a 200-wide tab with padding 5 gets the factor (200-20)/256 ≈
			// 0.70.
			float scalingFactor = Mathf.Min(1.0f,
			                                (p_tabRect.width - m_conf.Padding * 4.0f)
			                                / iconTexture.width);
			iconRect.xMin += 2.0f * m_conf.Padding;
			iconRect.width = iconTexture.width * scalingFactor;
			iconRect.height = iconTexture.height * scalingFactor;
			iconRect.y = renderIconButtonRect.yMin - iconRect.height - m_conf.Padding;
			// additional buttons might overlap with icon, so reduce icon size
			if (internalTabRect.yMax + 2.0f * m_conf.Padding > iconRect.yMin)
			{
				// Shrinks the icon by the overlap while keeping its bottom edge fixed. For
				// example, a height of 100 with an overlap of 20 gives the factor 0.8: the height
				// becomes 80, the top moves down 20, and the width is also multiplied by 0.8.
				float scaleFactor = (iconRect.height
				                     - (internalTabRect.yMax + 2.0f * m_conf.Padding - iconRect.yMin))
					/ iconRect.height;
				float newHeight = iconRect.height * scaleFactor;
				iconRect.y = iconRect.yMax - newHeight;
				iconRect.height = newHeight;
				iconRect.width *= scaleFactor;
			}
			Rect boxRect = new Rect(iconRect);
			boxRect.xMin -= m_conf.Padding;
			boxRect.xMax += m_conf.Padding;
			boxRect.yMin -= m_conf.Padding;
			boxRect.yMax += m_conf.Padding;
			// The background box is added before the icon, so the icon is drawn on top of it. The
			// box is one padding larger on every side.
			m_levelIconBG = new GUIMyBox(boxRect, string.Empty, m_conf.InnerBoxStyle);
			m_levelIcon = new GUIMyIcon(iconRect, iconTexture);
			m_levelIcon.scale = ScaleMode.ScaleToFit;
			p_container.Add(m_levelIconBG);
			p_container.Add(m_levelIcon);
		}
	}

	/// <summary>
	/// Renders the main camera into the bottom-left corner of the screen at icon size and copies
	/// those pixels into the icon texture. It runs as a coroutine on the object handler's
	/// MonoBehaviour.
	/// </summary>
	private IEnumerator DrawLevelIcon(bool p_isWPHackShowErrorMessage)
	{
		// ReadPixels copies from the current screen buffer, so the copy waits until the frame's
		// rendering has finished.
		yield return new WaitForEndOfFrame();
		if (m_levelIcon != null && m_levelIcon.texture != null)
		{
			// create new if icon was changed before
			if (m_levelIcon.texture.width != m_iconWidth
			    || m_levelIcon.texture.height != m_iconHeight)
			{
				// After loading an icon of another size, the texture is replaced with a new one of
				// the configured size before pixels are read into it.
				Object.Destroy(m_levelIcon.texture);
				m_levelIcon.texture = new Texture2D(m_iconWidth, m_iconHeight, TextureFormat.RGB24, false, true);
			}
			// The camera rect is shrunk to the icon size at the origin for a single Render call,
			// and then restored. This makes the region read below contain exactly the camera's
			// view at icon size.
			Rect origPixelRect = Camera.main.pixelRect;
			Rect pixelRect = new Rect(0, 0, m_iconWidth, m_iconHeight);
			Camera.main.pixelRect = pixelRect;
			Camera.main.Render();
			m_levelIcon.texture.ReadPixels(pixelRect, 0, 0);
			m_levelIcon.texture.Apply(false);
			Camera.main.pixelRect = origPixelRect;
			CorrectLevelIconScale();
			// Reports the new icon to the level-changed event so that listeners know the level
			// data is now different.
			LE_EventInterface.LevelDataChanged(m_levelIcon.texture);
		}
	}

	/// <summary>
	/// Refits the icon rect to the texture's aspect ratio, keeping the width and bottom edge and
	/// moving the top edge. For example, a 200×150 rect with a 256×256 texture gets yMin = yMax −
	/// 200, so the height becomes 200. The background box top follows, one padding higher.
	/// </summary>
	private void CorrectLevelIconScale()
	{
		if (m_levelIcon != null && m_levelIcon.texture != null)
		{
			float oldScale = m_levelIcon.rect.width / m_levelIcon.rect.height;
			float newScale = (float)m_levelIcon.texture.width / m_levelIcon.texture.height;
			// A tolerance of 0.01 on the width/height ratio prevents refitting for rounding
			// differences.
			if (Mathf.Abs(oldScale - newScale) > 0.01f)
			{
				m_levelIcon.rect.yMin = m_levelIcon.rect.yMax - m_levelIcon.rect.width / newScale;
				m_levelIconBG.rect.yMin = m_levelIcon.rect.yMin - m_conf.Padding;
			}
		}
	}

	/// <summary>
	/// Recursive. A map with prefabs becomes an icon picker; a map without prefabs becomes a tab
	/// box with one tab per sub-map, and each of those tabs is filled by calling this method again.
	/// </summary>
	private void AddObjectMap(GUIMyContainer p_container, Rect p_tabRect, LE_ObjectMap p_objectMap)
	{
		if (p_objectMap.ObjectPrefabs.Length > 0)
		{
			p_container.Add(new LE_GUIObjectSelection(this, m_conf, m_GUI3dObject, p_tabRect, p_objectMap));
		}
		else
		{
			Rect tabSelectRect = new Rect(p_tabRect);
			tabSelectRect.xMin += m_conf.Padding;
			tabSelectRect.xMax -= m_conf.Padding;
			tabSelectRect.yMin += m_conf.Padding;
			// Sub-maps that share the same prefix before the first underscore still get separate
			// tabs, each labelled with that prefix.
			string[] categories = new string[p_objectMap.SubObjectMaps.Length];
			for (int i = 0; i < categories.Length; i++)
			{
				// object categories are separated '_idx' in the name
				string objectCategory = p_objectMap.SubObjectMaps[i].name;
				if (objectCategory.Contains("_"))
				{
					// For example, a sub-map named "Rocks_2" gets the tab title "Rocks". A name
					// without an underscore is used unchanged.
					categories[i] = objectCategory.Substring(0, objectCategory.IndexOf("_"));
				}
				else
				{
					categories[i] = objectCategory;
				}
			}
			// Nested contents start one button height lower, leaving room for this level's row of
			// category buttons.
			Rect tabContainerRect = new Rect(p_tabRect);
			tabContainerRect.yMin += m_conf.ButtonHeight;
			GUIMyContainer[] containers = new GUIMyContainer[categories.Length];
			for (int i = 0; i < containers.Length; i++)
			{
				containers[i] = new GUIMyContainer();
				AddObjectMap(containers[i], tabContainerRect, p_objectMap.SubObjectMaps[i]);
			}
			GUIMyTabBox tabBox;
			// An empty style name falls back to colour-based tab buttons. Otherwise the named skin
			// style is used for the selected tab button.
			if (string.IsNullOrEmpty(m_conf.SelectedTabButtonsStyle))
			{
				tabBox = new GUIMyTabBox(tabSelectRect,
				                         m_conf.ButtonHeight,
				                         categories,
				                         containers,
				                         m_conf.TabButtonSelectedColor,
				                         m_conf.TabButtonNotSelectedFactor);
			}
			else
			{
				tabBox = new GUIMyTabBox(tabSelectRect,
				                         m_conf.ButtonHeight,
				                         categories,
				                         containers,
				                         m_conf.SelectedTabButtonsStyle,
				                         m_conf.TabButtonNotSelectedFactor);
			}
			p_container.Add(tabBox);
		}
	}

	/// <summary>
	/// Adds a bottom row of four untitled tabs whose index is cast directly to LE_EObjectEditMode.
	/// The tab icons come from the config.
	/// </summary>
	private void AddObjectEditModeButtons(GUIMyContainer p_container, Rect p_tabRect)
	{
		// place editModeTabBox at the bottom of the right window
		Rect editModeTabBoxRect = new Rect(p_tabRect);
		// Moves the rect to the bottom of the tab, one padding above the edge, with the height of
		// one button.
		editModeTabBoxRect.yMin = editModeTabBoxRect.yMax - m_conf.Padding - m_conf.ButtonHeight;
		editModeTabBoxRect.height = m_conf.ButtonHeight;
		editModeTabBoxRect.xMin += m_conf.Padding;
		editModeTabBoxRect.xMax -= m_conf.Padding;
		// The tab contents stay empty. Only the selected index matters, so the tab order must
		// match the enum's values.
		string[] tabButtonTitles = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
		GUIMyContainer[] tabButtonContents = new GUIMyContainer[tabButtonTitles.Length];
		for (int i = 0; i < tabButtonContents.Length; i++)
		{
			tabButtonContents[i] = new GUIMyContainer();
		}
		GUIMyTabBox editModeTabBox = new GUIMyTabBox(editModeTabBoxRect,
		                                             m_conf.ButtonHeight,
		                                             tabButtonTitles,
		                                             tabButtonContents,
		                                             m_conf.TabButtonSelectedColor,
		                                             m_conf.TabButtonNotSelectedFactor);
		// Each rebuild resets the object edit mode to MOVE, and the tab box starts on the matching
		// tab.
		m_GUI3dObject.ObjectEditMode = LE_EObjectEditMode.MOVE;
		editModeTabBox.mSelectedTab = (int)m_GUI3dObject.ObjectEditMode;
		// A tab change writes the new index straight into the object handler's edit mode.
		editModeTabBox.mOnTabChanged += delegate
			{
				m_GUI3dObject.ObjectEditMode = (LE_EObjectEditMode)editModeTabBox.mSelectedTab;
			};
		p_container.Add(editModeTabBox);

		AddTabBoxButtonIcons(editModeTabBox, m_conf.ObjectEditTabButtonIcons);
	}

	/// <summary>
	/// Places focus and clone at the left and delete at the right of the row above the edit-mode
	/// tabs. The buttons go into the shared groups, which UpdateObjectTab enables and greys out.
	/// </summary>
	private void AddObjectTabButtons(Rect p_tabRect)
	{
		Rect internalTabRect = new Rect(p_tabRect);
		// Starts two rows up from the bottom, because the bottom row belongs to the edit-mode tab
		// box.
		internalTabRect.yMin = internalTabRect.yMax - 2.0f * (m_conf.Padding + m_conf.ButtonHeight);
		internalTabRect.height = m_conf.ButtonHeight;
		internalTabRect.xMin += m_conf.Padding;
		internalTabRect.xMax -= m_conf.Padding;

		// focus button (f)
		Rect focusButtonRect = new Rect(internalTabRect);
		focusButtonRect.width = m_conf.ButtonHeight;
		// add a transparent button to be active or not, before the icon to allow both rendering over it
		m_selectedObjectButtons.Add(new GUIMyButton(focusButtonRect, string.Empty, m_GUI3dObject.Focus));
		if (m_conf.FocusButtonIcon != null)
		{
			m_selectedObjectButtons.Add(new GUIMyIcon(focusButtonRect, m_conf.FocusButtonIcon));
		}
		else
		{
			Debug.LogError("LE_GUIWindowRight: AddObjectTabButtons: FocusButtonIcon is not set in LE_Config!");
		}

		// clone object button (d)
		Rect cloneObjButtonRect = new Rect(focusButtonRect);
		// The clone button sits one button width plus one padding to the right of the focus
		// button.
		cloneObjButtonRect.x += m_conf.Padding + m_conf.ButtonHeight;
		// Clone goes into the create group, which also requires the selected object to be
		// placeable.
		m_createObjectButtons.Add(new GUIMyButton(cloneObjButtonRect, string.Empty, m_GUI3dObject.CloneObject));
		if (m_conf.DuplicateButtonIcon != null)
		{
			m_createObjectButtons.Add(new GUIMyIcon(cloneObjButtonRect, m_conf.DuplicateButtonIcon));
		}
		else
		{
			Debug.LogError("LE_GUIWindowRight: AddObjectTabButtons: DuplicateButtonIcon is not set in LE_Config!");
		}

		// destroy object button (del)
		Rect deleteObjButtonRect = new Rect(internalTabRect);
		// The delete button is a square at the right end of the row.
		deleteObjButtonRect.xMin = deleteObjButtonRect.xMax - m_conf.ButtonHeight;
		m_selectedObjectButtons.Add(new GUIMyButton(deleteObjButtonRect, string.Empty, delegate
			{
				// remove selection marker
				LE_EObjectEditMode editModeBK = m_GUI3dObject.ObjectEditMode;
				// The edit mode is set to NO_EDIT while the popup is open. Both answers restore
				// the saved mode, so the selection marker returns whether or not the object was
				// deleted.
				m_GUI3dObject.ObjectEditMode = LE_EObjectEditMode.NO_EDIT;
				// The popup is created with a null sound handler, unlike the add-texture popup,
				// which is given m_sound.
				LE_GUIWindowPopupSimple popup = new LE_GUIWindowPopupSimple(null,
				                                                            m_conf,
				                                                            m_conf.PopupRectConfirm,
				                                                            "Delete Object",
				                                                            new GUIMyText(m_conf.PopupRectConfirm,
				                                                                          "Do you really want to delete this object?",
				                                                                          m_conf.PopupTextStyle),
				                                                            new string[] { "Yes", "No" });
				popup.AddOnButtonFunction("Yes", delegate
					{
						m_GUI3dObject.Delete();
						// re-add selection marker
						m_GUI3dObject.ObjectEditMode = editModeBK;
					});
				popup.AddOnButtonFunction("No", delegate
					{
						// re-add selection marker
						m_GUI3dObject.ObjectEditMode = editModeBK;
					});
				// Shows the confirmation popup. Deletion happens only in the Yes callback.
				SetPopup(popup);
			}));
		if (m_conf.DeleteButtonIcon != null)
		{
			m_selectedObjectButtons.Add(new GUIMyIcon(deleteObjButtonRect, m_conf.DeleteButtonIcon));
		}
		else
		{
			Debug.LogError("LE_GUIWindowRight: AddObjectTabButtons: DeleteButtonIcon is not set in LE_Config!");
		}
	}

	/// <summary>
	/// Builds a color picker that hangs outside the window's left edge at the bottom. Clicking its
	/// collapsed box toggles a panel of red, green and blue sliders above it. Each slider writes
	/// one channel of the selected object's ColorProperty.
	/// </summary>
	private void AddObjectTabProperties(GUIMyContainer p_container, Rect p_tabRect)
	{
		// add container
		p_container.Add(m_colorProperty);

		// basic values of selector (bottom left)
		Rect colorPropertyGUIRectCollapsed = new Rect(p_tabRect);
		// Shifts the rect left by one button width, then gives it that width, so the collapsed box
		// lies entirely left of the tab.
		colorPropertyGUIRectCollapsed.xMin -= m_conf.ButtonWidth;
		colorPropertyGUIRectCollapsed.xMax = colorPropertyGUIRectCollapsed.xMin + m_conf.ButtonWidth;
		// The collapsed box is one button high plus padding above and below, aligned to the tab's
		// bottom.
		colorPropertyGUIRectCollapsed.yMin = colorPropertyGUIRectCollapsed.yMax
		                                     - m_conf.ButtonHeight
		                                     - 2.0f * m_conf.Padding;
		m_colorPropertyGUIRect = colorPropertyGUIRectCollapsed;

		// already add main box and color selector around base (clickable)
		m_colorProperty.Add(new GUIMyBox(m_colorPropertyGUIRect, string.Empty));
		Rect innerRect = new Rect(m_colorPropertyGUIRect);
		innerRect.xMin += m_conf.Padding;
		m_colorProperty.Add(new GUIMyText(innerRect, "Color: ", m_conf.MenuGroupNameStyle));
		float paddingForText = 4.0f * m_conf.Padding;
		Rect colorRect = new Rect(innerRect);
		colorRect.xMax -= m_conf.Padding;
		colorRect.yMin += paddingForText;
		colorRect.yMax -= m_conf.Padding;
		m_colorProperty.Add(new GUIMyBox(colorRect, string.Empty, m_conf.InnerBoxStyle));
		m_colorPropertyColorBox = new GUIMyBox(colorRect, string.Empty, m_conf.ColorBoxStyle);
		m_colorProperty.Add(m_colorPropertyColorBox);

		// main sliders (basic inactive/transparent)
		GUIMyContainerAdvanced colorPropertySliderContainer = new GUIMyContainerAdvanced();
		// The slider panel starts hidden. The toggle button at the end shows and hides it.
		colorPropertySliderContainer.isDrawn = false;
		m_colorProperty.Add(colorPropertySliderContainer);
		Rect sliderBoxRect = new Rect(m_colorPropertyGUIRect);
		// The panel box is placed above the collapsed box, two button heights taller than it, and
		// extended left by its own width.
		sliderBoxRect.y -= sliderBoxRect.height
		                   + 2.0f * m_conf.ButtonHeight;
		sliderBoxRect.height += 2.0f * m_conf.ButtonHeight;
		sliderBoxRect.xMin -= sliderBoxRect.width;
		colorPropertySliderContainer.Add(new GUIMyBox(sliderBoxRect, string.Empty));

		// add texts
		Rect colorPropertyGUIRectOpen = new Rect(sliderBoxRect);
		// The open hit-test rect spans from the panel's top down to the collapsed box's bottom.
		colorPropertyGUIRectOpen.yMax = m_colorPropertyGUIRect.yMax;
		// The label column is sized to "Green", the longest of the three labels, plus one padding.
		float textSliderWidth = m_skin.GetStyle(m_conf.MenuGroupNameStyle)
			.CalcSize(new GUIContent("Green")).x
		                        + m_conf.Padding;
		Rect colorSliderRectRed = new Rect(sliderBoxRect);
		colorSliderRectRed.yMin += m_conf.Padding;
		colorSliderRectRed.xMin += textSliderWidth + m_conf.Padding;
		colorSliderRectRed.xMax -= m_conf.Padding;
		colorSliderRectRed.height = m_conf.ButtonHeight;
		Rect textSliderRectRed = new Rect(colorSliderRectRed);
		textSliderRectRed.xMax = textSliderRectRed.xMin;
		textSliderRectRed.xMin -= textSliderWidth;
		// Each slider changes one channel of a copy of the colour and writes the whole colour
		// back, since Color is a struct. Objects without a color property are skipped.
		m_colorPropertySliderRed = new GUIMySlider(colorSliderRectRed, string.Empty, delegate(float p_nextValue)
			{
				if (m_GUI3dObject.SelectedObject != null
				    && m_GUI3dObject.SelectedObject.IsWithColorProperty)
				{
					Color newColor = m_GUI3dObject.SelectedObject.ColorProperty;
					newColor.r = p_nextValue;
					m_GUI3dObject.SelectedObject.ColorProperty = newColor;
				}
			}, 1.0f);
		colorPropertySliderContainer.Add(new GUIMyText(textSliderRectRed, "Red", m_conf.MenuGroupNameStyle));
		// The slider and label rects move down one button height for the next channel.
		colorSliderRectRed.y += colorSliderRectRed.height;
		textSliderRectRed.y += colorSliderRectRed.height;

		// add green
		m_colorPropertySliderGreen = new GUIMySlider(colorSliderRectRed, string.Empty, delegate(float p_nextValue)
			{
				if (m_GUI3dObject.SelectedObject != null
				    && m_GUI3dObject.SelectedObject.IsWithColorProperty)
				{
					Color newColor = m_GUI3dObject.SelectedObject.ColorProperty;
					newColor.g = p_nextValue;
					m_GUI3dObject.SelectedObject.ColorProperty = newColor;
				}
			}, 1.0f);
		colorPropertySliderContainer.Add(new GUIMyText(textSliderRectRed, "Green", m_conf.MenuGroupNameStyle));
		colorSliderRectRed.y += colorSliderRectRed.height;
		textSliderRectRed.y += colorSliderRectRed.height;

		// add blue
		m_colorPropertySliderBlue = new GUIMySlider(colorSliderRectRed, string.Empty, delegate(float p_nextValue)
			{
				if (m_GUI3dObject.SelectedObject != null
				    && m_GUI3dObject.SelectedObject.IsWithColorProperty)
				{
					Color newColor = m_GUI3dObject.SelectedObject.ColorProperty;
					newColor.b = p_nextValue;
					m_GUI3dObject.SelectedObject.ColorProperty = newColor;
				}
			}, 1.0f);
		colorPropertySliderContainer.Add(new GUIMyText(textSliderRectRed, "Blue", m_conf.MenuGroupNameStyle));

		// add sliders to container
		colorPropertySliderContainer.Add(m_colorPropertySliderRed);
		colorPropertySliderContainer.Add(m_colorPropertySliderGreen);
		colorPropertySliderContainer.Add(m_colorPropertySliderBlue);

		// add functional button
		m_colorProperty.Add(new GUIMyButton(m_colorPropertyGUIRect, string.Empty, delegate
			{
				// Switches the hit-test rect along with visibility, so IsOverGUI covers the
				// expanded panel only while it is shown.
				colorPropertySliderContainer.isDrawn = !colorPropertySliderContainer.isDrawn;
				if (colorPropertySliderContainer.isDrawn)
				{
					m_colorPropertyGUIRect = colorPropertyGUIRectOpen;
				}
				else
				{
					m_colorPropertyGUIRect = colorPropertyGUIRectCollapsed;
				}
			}, true, m_conf.InvisibleStyle));
	}

	/// <summary>
	/// Runs every frame. It enables or greys out the object buttons from the current selection and,
	/// if the selection has a color property, shows the picker and syncs it to that colour.
	/// </summary>
	private void UpdateObjectTab()
	{
		m_selectedObjectButtons.isActive = m_GUI3dObject.SelectedObject != null;
		m_selectedObjectButtons.color = m_selectedObjectButtons.isActive ? Color.white : Color.gray;
		// The && short-circuits, so IsObjectPlaceable is called only when an object is selected.
		m_createObjectButtons.isActive = m_selectedObjectButtons.isActive
		                                 && m_GUI3dObject.IsObjectPlaceable(m_GUI3dObject.SelectedObject,
		                                                                    m_GUI3dObject.SelectedObject.name);
		m_createObjectButtons.color = m_createObjectButtons.isActive ? Color.white : Color.gray;
		// Without a selected object that has a color property, the whole picker is hidden, and
		// IsOverGUI then ignores it.
		m_colorProperty.isDrawn = m_GUI3dObject.SelectedObject != null
		                          && m_GUI3dObject.SelectedObject.IsWithColorProperty;
		if (m_colorProperty.isDrawn)
		{
			Color curColor = m_GUI3dObject.SelectedObject.ColorProperty;
			m_colorPropertyColorBox.color = curColor;
			m_colorPropertySliderRed.currentValue = curColor.r;
			m_colorPropertySliderGreen.currentValue = curColor.g;
			m_colorPropertySliderBlue.currentValue = curColor.b;
		}
	}

	/// <summary>
	/// Places the size slider in the first row under the headline.
	/// </summary>
	private void AddBrushSizeSlider(GUIMyContainer p_container, Rect p_tabRect)
	{
		Rect sliderRect = new Rect(p_tabRect);
		sliderRect.height = m_conf.ButtonHeight;
		sliderRect.y += m_conf.MenuGroupNameStyleHeight;
		AddSlider(p_container,
		          sliderRect,
		          "Size",
		          delegate(float newValue)
			{
				// The slider value is squared, which gives finer control at small sizes, and
				// floored at 0.002. For example, 0.5 gives a size of 0.25. The initial slider
				// position is the square root of the current size, so it matches.
				newValue *= newValue;
				newValue = Mathf.Max(0.002f, newValue);
				m_GUI3dTerrain.Size = newValue;
				((LE_IInputHandler)m_GUI3dTerrain).SetCursorPosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			},
		          Mathf.Sqrt(m_GUI3dTerrain.Size));
	}

	/// <summary>
	/// The amount slider takes the second row. It shows the magnitude, and the raise/lower state
	/// supplies the sign.
	/// </summary>
	private void AddBrushAmountSlider(GUIMyContainer p_container, Rect p_tabRect)
	{
		Rect sliderRectAdd = new Rect(p_tabRect);
		sliderRectAdd.height = m_conf.ButtonHeight;
		sliderRectAdd.y += m_conf.MenuGroupNameStyleHeight + sliderRectAdd.height;
		AddSlider(p_container, sliderRectAdd, "Amount", delegate(float newValue)
			{
				// The amount is floored at 0.002, so it is never zero, and is then negated while
				// lowering is chosen.
				newValue = Mathf.Max(0.002f, newValue);
				m_GUI3dTerrain.Amount = m_isHeightRaise ? newValue : -newValue;
			}, Mathf.Abs(m_GUI3dTerrain.Amount));
	}

	/// <summary>
	/// The target value slider shares the third row with the raise/lower checks. Only the
	/// paint-height and texture tools include it.
	/// </summary>
	private void AddBrushTargetValueSlider(GUIMyContainer p_container, Rect p_tabRect)
	{
		Rect sliderRectTargetValue = new Rect(p_tabRect);
		sliderRectTargetValue.height = m_conf.ButtonHeight;
		sliderRectTargetValue.y += m_conf.MenuGroupNameStyleHeight + sliderRectTargetValue.height * 2.0f;
		// The error is only logged; the new slider still replaces the old reference.
		if (m_targetValueSlider != null)
		{
			Debug.LogError("LE_GUIWindowRight.AddBrushTargetValueSlider: " +
			               "target value slider was already defined!");
		}
		m_targetValueSlider = AddSlider(p_container,
		                                sliderRectTargetValue,
		                                "Target\nValue",
		                                delegate(float newValue)
			{
				m_GUI3dTerrain.TargetRelativeValue = newValue;
			},
		                                m_GUI3dTerrain.TargetRelativeValue);
	}

	/// <summary>
	/// Two radio check buttons, each two button heights wide, flip the sign of Amount while keeping
	/// its magnitude.
	/// </summary>
	private void AddBrushRaiseLowerChecks(GUIMyContainer p_container, Rect p_tabRect)
	{
		Rect checkButtonRect = new Rect(p_tabRect);
		checkButtonRect.height = m_conf.ButtonHeight;
		checkButtonRect.width = m_conf.ButtonHeight * 2;
		checkButtonRect.y += m_conf.MenuGroupNameStyleHeight + checkButtonRect.height * 2;
		GUIMyRadioButtonContainer radioContainer = new GUIMyRadioButtonContainer();
		radioContainer.Add(new GUIMyCheckButton(checkButtonRect,
		                                        "Raise",
		                                        delegate
			                                        {
				                                        m_isHeightRaise = true;
				                                        m_GUI3dTerrain.Amount = Mathf.Abs(m_GUI3dTerrain.Amount);
			                                        },
		                                        m_isHeightRaise));
		checkButtonRect.x += checkButtonRect.width;
		radioContainer.Add(new GUIMyCheckButton(checkButtonRect,
		                                        "Lower",
		                                        delegate
			                                        {
				                                        m_isHeightRaise = false;
				                                        m_GUI3dTerrain.Amount = -Mathf.Abs(m_GUI3dTerrain.Amount);
			                                        },
		                                        !m_isHeightRaise));
		p_container.Add(radioContainer);
	}

	/// <summary>
	/// Selecting a brush sets the terrain's alpha texture from m_brushes. m_selectedBrushIndex
	/// keeps the highlight across rebuilds.
	/// </summary>
	private void AddBrushSelection(GUIMyContainer p_container, Rect p_tabRect, int p_elementCount)
	{
		AddIconSelection(p_container,
		                 p_tabRect,
		                 p_elementCount,
		                 m_brushes,
		                 delegate(int p_index)
			{
				m_selectedBrushIndex = p_index;
				m_GUI3dTerrain.BrushAlphaTexture = m_brushes[m_selectedBrushIndex];
				((LE_IInputHandler)m_GUI3dTerrain).SetCursorPosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			},
		                 m_selectedBrushIndex);
	}

	/// <summary>
	/// Adds an "Is directed" toggle in row 5 and an angle slider below it. The slider sits in a
	/// container that is active only while directed smoothing is on.
	/// </summary>
	private void AddDirectedSmoothElements(GUIMyContainer p_container, Rect p_tabRect)
	{
		GUIMyContainerAdvanced directedElementsContainer = new GUIMyContainerAdvanced();
		// The container starts active or inactive to match the current setting. The toggle keeps
		// it in step afterwards.
		directedElementsContainer.isActive = m_GUI3dTerrain.IsDirectedSmooth;
		p_container.Add(directedElementsContainer);

		Rect checkButtonRect = new Rect(p_tabRect);
		checkButtonRect.height = m_conf.ButtonHeight;
		checkButtonRect.width = m_conf.ButtonHeight * 3;
		checkButtonRect.y += m_conf.MenuGroupNameStyleHeight + checkButtonRect.height * 5;
		p_container.Add(new GUIMyCheckButton(checkButtonRect,
		                                     "Is directed",
		                                     delegate
			                                     {
				                                     m_GUI3dTerrain.IsDirectedSmooth = !m_GUI3dTerrain.IsDirectedSmooth;
				                                     directedElementsContainer.isActive
					                                     = m_GUI3dTerrain.IsDirectedSmooth;
				                                     ((LE_IInputHandler)m_GUI3dTerrain).SetCursorPosition(new Vector3(Screen.width / 2,
				                                                                                 Screen.height / 2,
				                                                                                 0));
			                                     },
		                                     m_GUI3dTerrain.IsDirectedSmooth));

		Rect sliderRectAngle = new Rect(p_tabRect);
		sliderRectAngle.height = m_conf.ButtonHeight;
		sliderRectAngle.y = checkButtonRect.yMax + m_conf.Padding;
		AddSlider(directedElementsContainer,
		          sliderRectAngle,
		          "Angle",
		          delegate(float newValue)
			{
				// Maps the slider's 0–1 range to 0–360 degrees. For example, 0.25 gives 90°, and
				// the initial value divides by 360 to match.
				m_GUI3dTerrain.DirectedSmoothAngle = newValue * 360.0f;
				((LE_IInputHandler)m_GUI3dTerrain).SetCursorPosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			},
		          m_GUI3dTerrain.DirectedSmoothAngle / 360f);
	}

	/// <summary>
	/// Shows the terrain's splat textures plus an add-new icon while more textures are allowed.
	/// Picking a texture selects it for painting; picking the add icon opens a popup listing the
	/// library textures not yet on the terrain.
	/// </summary>
	private void AddTextureSelection(GUIMyContainer p_container, Rect p_tabRect, int p_elementCount)
	{
		SplatPrototype[] splatTextures = m_GUI3dTerrain.TerrainManager.TerrainData.splatPrototypes;

		// No add icon is shown once the terrain uses as many textures as the library holds, or as
		// many as the configured maximum.
		bool isAllTexturesUsed = splatTextures.Length >= m_textures.Length
		                         || splatTextures.Length >= m_conf.MaxTerrainTexturesCount;
		m_usedTextures = new Texture2D[splatTextures.Length + (isAllTexturesUsed ? 0 : 1)];

		// add textures
		for (int i = 0; i < splatTextures.Length; i++)
		{
			m_usedTextures[i] = m_GUI3dTerrain.TerrainManager.TerrainData.splatPrototypes[i].texture;
		}

		// add 'add texture' if possible
		if (!isAllTexturesUsed)
		{
			m_usedTextures[m_usedTextures.Length - 1] = m_conf.AddNewIcon;
		}

		// selection
		m_selectedTextureIndex = isAllTexturesUsed ? m_usedTextures.Length - 1 : Mathf.Max(0, m_usedTextures.Length - 2);
		m_GUI3dTerrain.SelectedSplatPrototype = m_selectedTextureIndex;
		AddIconSelection(p_container,
		                 p_tabRect,
		                 p_elementCount,
		                 m_usedTextures,
		                 delegate(int p_index)
			{
				// add new texture
				if (!isAllTexturesUsed && m_usedTextures.Length == p_index + 1)
				{
					// determine possible textures: textures - used textures
					SplatPrototype[] splatTexturesOld = m_GUI3dTerrain.TerrainManager.TerrainData.splatPrototypes;
					// Textures are compared by reference against the splats captured at click
					// time. Only library textures not already on the terrain are offered.
					List<Texture2D> selectableTexturesList = new List<Texture2D>();
					for (int i = 0; i < m_textures.Length; i++)
					{
						bool isTextureAlreadySelected = false;
						for (int j = 0; j < splatTexturesOld.Length; j++)
						{
							if (splatTexturesOld[j].texture == m_textures[i])
							{
								isTextureAlreadySelected = true;
								break;
							}
						}
						if (!isTextureAlreadySelected)
						{
							selectableTexturesList.Add(m_textures[i]);
						}
					}
					Texture2D[] selectableTextures = selectableTexturesList.ToArray();
					// The popup opens at the tab's left edge, level with the top of this icon
					// strip.
					Vector2 screenPositionForAddTexWindow = new Vector2();
					screenPositionForAddTexWindow.x = p_tabRect.xMin - m_conf.Padding;
					screenPositionForAddTexWindow.y = p_tabRect.yMin
					                                  + m_conf.MenuGroupNameStyleHeight
					                                  + m_conf.ButtonHeight * p_elementCount
					                                  + m_conf.Padding;
					SetPopup(new LE_GUIWindowPopupAddTerrainTexture(m_sound,
					                                                m_conf,
					                                                screenPositionForAddTexWindow,
					                                                selectableTextures,
					                                                delegate(int p_selectedTextureIndex)
						                                                {
							                                                // enlarge
							                                                SplatPrototype[] splatTexturesNew
								                                                = new SplatPrototype[splatTexturesOld
									                                                .Length + 1];
							                                                // Splat prototypes are assigned as a whole array.
							                                                // The old entries are copied into an array one
							                                                // longer, and the new texture is appended last.
							                                                System.Array.Copy(splatTexturesOld,
							                                                           splatTexturesNew,
							                                                           splatTexturesOld.Length);

							                                                // set new texture
							                                                int textureIndex = GetTextureIndex(
							                                                	selectableTextures[p_selectedTextureIndex]);
							                                                // The new prototype takes its texture, tile size and
							                                                // tile offset from the library at the chosen
							                                                // texture's index.
							                                                splatTexturesNew[splatTexturesNew.Length
							                                                                 - 1]
								                                                = new SplatPrototype();
							                                                splatTexturesNew[splatTexturesNew.Length
							                                                                 - 1]
								                                                .texture = m_textures[textureIndex];
							                                                splatTexturesNew[splatTexturesNew.Length
							                                                                 - 1]
								                                                .tileSize = m_textureSizes[textureIndex];
							                                                splatTexturesNew[splatTexturesNew.Length
							                                                                 - 1]
								                                                .tileOffset
								                                                = m_textureOffsets[textureIndex];

							                                                // edit terrain data
							                                                m_GUI3dTerrain.TerrainManager.TerrainData.splatPrototypes
								                                                = splatTexturesNew;

							                                                // re-build tab
							                                                m_doRebuildTerrainTab = true;
							                                                // The tab is rebuilt on the next Update so that the
							                                                // strip shows the new texture, and listeners are
							                                                // told the level changed.
							                                                LE_EventInterface.LevelDataChanged(this);
						                                                }));
				}
				else // use texture
				{
					// A normal pick selects that splat index for painting.
					m_selectedTextureIndex = p_index;
					m_GUI3dTerrain.SelectedSplatPrototype = m_selectedTextureIndex;
				}
			},
		                 m_selectedTextureIndex);
	}

	/// <summary>
	/// Linear search by reference in m_textures. Returns the first matching index, or -1 when the
	/// texture is absent.
	/// </summary>
	private int GetTextureIndex(Texture2D p_texture)
	{
		for (int i = 0; i < m_textures.Length; i++)
		{
			if (p_texture == m_textures[i])
			{
				return i;
			}
		}
		return -1;
	}

	private void AddSetTerrainPaintHeightElements(GUIMyContainer p_container, Rect p_tabRect)
	{
		Rect readPaintHeightBtnRect = new Rect(p_tabRect);
		readPaintHeightBtnRect.height = m_conf.ButtonHeight;
		readPaintHeightBtnRect.y += (m_conf.MenuGroupNameStyleHeight + readPaintHeightBtnRect.height * 5);
		// The variable is declared before it is assigned so that the click delegate can refer to
		// the button it belongs to.
		GUIMyButton readPaintHeightBtn = null; // needed to change btn text
		readPaintHeightBtn = new GUIMyButton(readPaintHeightBtnRect, READ_TERRAIN_PAINT_HEIGHT_BTN_TEXT, delegate
			{
				readPaintHeightBtn.color = Color.yellow;
				readPaintHeightBtn.text = READ_TERRAIN_PAINT_HEIGHT_BTN_ACTIVE_TEXT;
				readPaintHeightBtn.isActive = false;
				m_GUI3dTerrain.IsReadingTerrainPaintHeight = true;
				// Clicking disables the button and raises the reading flag. The coroutine then
				// restores the button once the terrain handler clears that flag.
				m_GUI3dTerrain.StartCoroutine(DeactivateReadPaintHeightBtn(readPaintHeightBtn));
			});
		p_container.Add(readPaintHeightBtn);
	}

	/// <summary>
	/// Each frame while the flag is set, it copies the terrain handler's target value into the
	/// slider, and it copies it once more after the flag is cleared. It relies on
	/// m_targetValueSlider, which the paint-height tool also builds.
	/// </summary>
	private IEnumerator DeactivateReadPaintHeightBtn(GUIMyButton p_btn)
	{
		WaitForEndOfFrame wait = new WaitForEndOfFrame();
		// This loop ends only when other code sets IsReadingTerrainPaintHeight back to false.
		while (m_GUI3dTerrain.IsReadingTerrainPaintHeight)
		{
			m_targetValueSlider.currentValue = m_GUI3dTerrain.TargetRelativeValue;
			yield return wait;
		}
		p_btn.color = Color.white;
		p_btn.text = READ_TERRAIN_PAINT_HEIGHT_BTN_TEXT;
		p_btn.isActive = true;
		m_targetValueSlider.currentValue = m_GUI3dTerrain.TargetRelativeValue;
	}

	/// <summary>
	/// Adds width, length and height fields in rows 0–2 and returns the bottom of the height field
	/// for the next element. Before creation they show config values and edit the pending data;
	/// afterwards they show and edit the live terrain size.
	/// </summary>
	private float AddTerrainSettings(GUIMyContainer p_container, Rect p_tabRect)
	{
		int initialTerrainWidth;
		if (m_terrainDataToCreate != null)
		{
			initialTerrainWidth = m_conf.InitialTerrainWidth;
		}
		else
		{
			initialTerrainWidth = (int)m_GUI3dTerrain.TerrainManager.TerrainData.size.x;
		}
		AddNumberInputField(p_container,
		                    p_tabRect,
		                    "Terrain Width",
		                    initialTerrainWidth.ToString(),
		                    0,
		                    delegate(GUIMyInputBox p_inputBox)
			{
				// Every dimension is clamped to at least 32. The input box has already reduced the
				// text to a parsed integer string, so int.Parse receives digits only, possibly
				// with a sign.
				int terrainWidth = Mathf.Max(32, int.Parse(p_inputBox.mInputText));
				if (m_terrainDataToCreate != null)
				{
					m_terrainDataToCreate.size = new Vector3(terrainWidth,
					                                         m_terrainDataToCreate.size.y,
						                                     m_terrainDataToCreate.size.z);
				}
				else
				{
					m_GUI3dTerrain.TerrainManager.TerrainData.size
						= new Vector3(terrainWidth,
						              m_GUI3dTerrain.TerrainManager.TerrainData.size.y,
						              m_GUI3dTerrain.TerrainManager.TerrainData.size.z);
				}
			});
		// each terrain is N meters long
		int initialTerrainLength;
		if (m_terrainDataToCreate != null)
		{
			initialTerrainLength = m_conf.InitialTerrainLength;
		}
		else
		{
			initialTerrainLength = (int)m_GUI3dTerrain.TerrainManager.TerrainData.size.z;
		}
		AddNumberInputField(p_container,
		                    p_tabRect,
		                    "Terrain Length",
		                    initialTerrainLength.ToString(),
		                    1,
		                    delegate(GUIMyInputBox p_inputBox)
			{
				int terrainLength = Mathf.Max(32, int.Parse(p_inputBox.mInputText));
				if (m_terrainDataToCreate != null)
				{
					m_terrainDataToCreate.size = new Vector3(m_terrainDataToCreate.size.x,
					                                         m_terrainDataToCreate.size.y,
					                                         terrainLength);
				}
				else
				{
					m_GUI3dTerrain.TerrainManager.TerrainData.size
						= new Vector3(m_GUI3dTerrain.TerrainManager.TerrainData.size.x,
						              m_GUI3dTerrain.TerrainManager.TerrainData.size.y,
						              terrainLength);
				}
			});
		// METER height of the terrain (think about it as altitude above sea-level)
		int initialTerrainHeight;
		if (m_terrainDataToCreate != null)
		{
			initialTerrainHeight = m_conf.InitialTerrainHeight;
		}
		else
		{
			initialTerrainHeight = (int)m_GUI3dTerrain.TerrainManager.TerrainData.size.y;
		}
		return AddNumberInputField(p_container,
		                           p_tabRect,
		                           "Terrain Height",
		                           initialTerrainHeight.ToString(),
		                           2,
		                           delegate(GUIMyInputBox p_inputBox)
			{
				int terrainHeight = Mathf.Max(32, int.Parse(p_inputBox.mInputText));
				if (m_terrainDataToCreate != null)
				{
					m_terrainDataToCreate.size = new Vector3(m_terrainDataToCreate.size.x,
					                                         terrainHeight,
					                                         m_terrainDataToCreate.size.z);
				}
				else
				{
					m_GUI3dTerrain.TerrainManager.TerrainData.size
						= new Vector3(m_GUI3dTerrain.TerrainManager.TerrainData.size.x,
						              terrainHeight,
						              m_GUI3dTerrain.TerrainManager.TerrainData.size.z);
				}
			});
	}

	/// <summary>
	/// Changing the heightmap resolution also changes the terrain size, so the previous size is
	/// restored afterwards. Nothing happens when the resolution is already equal.
	/// </summary>
	private void SetTerrainResolution(TerrainData p_data, int p_resolution)
	{
		// set heightmap
		if (p_data.heightmapResolution != p_resolution)
		{
			Vector3 prevTerrainSize = p_data.size;
			p_data.heightmapResolution = p_resolution;
			p_data.size = prevTerrainSize;
		}
	}

	/// <summary>
	/// Picks the heightmap and alphamap resolutions from the larger of width and length, gives the
	/// terrain one splat from the selected library texture, creates it, and switches the terrain
	/// handler to a manager for the new data.
	/// </summary>
	private void CreateTerrain()
	{
		// set height/alpha map resolution according to x/z sizes
		Vector3 terrainSize = m_terrainDataToCreate.size;
		float maxTerrainSize = Mathf.Max(terrainSize.x, terrainSize.z);
		// Entry i is chosen when the size reaches threshold i−1, and the search stops at the first
		// threshold not reached. For example, with thresholds {200, 400, 800}, a 500-wide terrain
		// passes 200 and 400 and gets resolution entry 2. The loop never goes past
		// thresholds.Length−1.
		int heightmapResolution = m_conf.TerrainHeightmapResolutions[0];
		for (int i = 1; i < m_conf.TerrainHeightmapResolutionSizes.Length; i++)
		{
			if (maxTerrainSize >= m_conf.TerrainHeightmapResolutionSizes[i - 1])
			{
				heightmapResolution = m_conf.TerrainHeightmapResolutions[i];
			}
			else
			{
				break;
			}
		}
		m_terrainDataToCreate.heightmapResolution = heightmapResolution;
		// The alphamap resolution uses the same threshold rule with its own two config arrays.
		int alphamapResolution = m_conf.TerrainAlphamapResolutions[0];
		for (int i = 1; i < m_conf.TerrainAlphamapResolutionSizes.Length; i++)
		{
			if (maxTerrainSize >= m_conf.TerrainAlphamapResolutionSizes[i - 1])
			{
				alphamapResolution = m_conf.TerrainAlphamapResolutions[i];
			}
			else
			{
				break;
			}
		}
		m_terrainDataToCreate.alphamapResolution = alphamapResolution;

		// set back because in Unity setting the resolution resets it to 0/1/0
		m_terrainDataToCreate.size = terrainSize;

		// set texture
		SplatPrototype[] splatTextures = new SplatPrototype[1];
		splatTextures[0] = new SplatPrototype();
		// In the creation tab, m_selectedTextureIndex indexes m_textures. It is 0 unless the user
		// picked another base texture.
		splatTextures[0].texture = m_textures[m_selectedTextureIndex];
		splatTextures[0].tileSize = m_textureSizes[m_selectedTextureIndex];
		splatTextures[0].tileOffset = m_textureOffsets[m_selectedTextureIndex];
		m_terrainDataToCreate.splatPrototypes = splatTextures;

		// create terrain
		GameObject terrainObj = LE_TerrainManager.CreateTerrain(m_terrainDataToCreate);
		m_GUI3dTerrain.TerrainManager = new LE_TerrainManager(terrainObj.GetComponent<Terrain>().terrainData);
		LE_EventInterface.LevelDataChanged(terrainObj);
		if (LE_EventInterface.OnTerrainCreated != null)
		{
			LE_EventInterface.OnTerrainCreated(this, new LE_TerrainCreatedEvent(terrainObj));
		}
	}

	/// <summary>
	/// Runs the deferred terrain work from Update. It creates the terrain at most once, then
	/// rebuilds the terrain tab as creation or tool UI, depending on whether a terrain manager
	/// exists.
	/// </summary>
	private void UpdateTerrainTab()
	{
		// After creation, m_terrainDataToCreate is set to null. This blocks further creation and
		// switches the size fields to the live terrain.
		if (m_doCreateTerrain && m_terrainDataToCreate != null)
		{
			m_doCreateTerrain = false;
			CreateTerrain();
			m_terrainDataToCreate = null;
		}
		if (m_doRebuildTerrainTab)
		{
			m_doRebuildTerrainTab = false;

			// clear and add background
			m_terrainTab.Clear();
			// The tab container is cleared in place rather than replaced, because the main tab box
			// holds this same container object.
			m_targetValueSlider = null;
			m_terrainTab.Add(new GUIMyBox(m_tabRect, string.Empty));

			// build terrain or editor based on terrain availability
			if (m_GUI3dTerrain.TerrainManager == null)
			{
				RebuildTerrainTabCreation();
			}
			else
			{
				RebuildTerrainTabTools();
			}
		}
	}

	/// <summary>
	/// Each new tab starts with a background box covering m_tabRect.
	/// </summary>
	private GUIMyContainer GetNewTab()
	{
		GUIMyContainer container = new GUIMyContainer();
		container.Add(new GUIMyBox(m_tabRect, string.Empty));
		return container;
	}

	/// <summary>
	/// The text is wrapped in &lt;b&gt; tags, which bold it when the style renders rich text.
	/// </summary>
	private void AddHeadlineLabel(GUIMyContainer p_container, Rect p_tabRect, string p_headLine)
	{
		Rect headLinelabelRect = new Rect(p_tabRect);
		headLinelabelRect.height = m_conf.MenuGroupNameStyleHeight;
		GUIMyText headLine = new GUIMyText(headLinelabelRect,
		                                   "<b>" + p_headLine + "</b>",
		                                   m_conf.MenuGroupNameStyle);
		p_container.Add(headLine);
	}

	/// <summary>
	/// A fixed-width name label sits on the left, and the slider fills the rest of the row. The
	/// slider is returned so that callers can update its value later.
	/// </summary>
	private GUIMySlider AddSlider(GUIMyContainer p_container,
	                              Rect pRect,
	                              string pName,
	                              GUIMySlider.SliderFunction pFunct,
	                              float pDefault)
	{
		Rect sliderNameRect = new Rect(pRect);
		sliderNameRect.width = m_conf.RightMenuSliderNameWidth;
		p_container.Add(new GUIMyText(sliderNameRect, pName, m_conf.RightMenuSliderNameStyle));
		GUIMySlider slider = new GUIMySlider(new Rect(pRect) { xMin = sliderNameRect.xMax },
		                                     string.Empty,
		                                     pFunct,
		                                     pDefault);
		p_container.Add(slider);
		return slider;
	}

	/// <summary>
	/// Places an input box in row p_elementCount below the headline and returns its bottom y. On
	/// each change the text is reduced to digits and minus signs, parsed with a fallback of 0, and
	/// written back before the caller's callback runs.
	/// </summary>
	private float AddNumberInputField(GUIMyContainer p_container,
	                                  Rect p_tabRect,
	                                  string p_name,
	                                  string p_content,
	                                  int p_elementCount,
	                                  GUIMyInputBox.OnTextChanged p_onTextChanged)
	{
		Rect rect = new Rect(p_tabRect);
		rect.yMin += (m_conf.MenuGroupNameStyleHeight + m_conf.ButtonHeight * p_elementCount + m_conf.Padding);
		rect.height = m_conf.ButtonHeight;
		GUIMyInputBox inputBox = new GUIMyInputBox(rect, p_name, m_conf.MenuGroupNameStyle,
		                                           delegate(GUIMyInputBox p_inputBox)
			{
				// For example, "12a3" becomes "123", while "1-2" or a bare "-" fails to parse and
				// becomes "0".
				p_inputBox.mInputText = Regex.Replace(p_inputBox.mInputText, @"[^0-9\-]", string.Empty);
				int newValue = 0;
				int.TryParse(p_inputBox.mInputText, out newValue);
				p_inputBox.mInputText = newValue.ToString();
				if (p_onTextChanged != null)
				{
					p_onTextChanged(p_inputBox);
				}
			});
		inputBox.mInputText = p_content;
		p_container.Add(inputBox);
		return rect.yMax;
	}

	/// <summary>
	/// Draws each icon as a square centred in tab button i, inset by one padding top and bottom.
	/// For example, a 100×30 button with padding 5 gives a 20×20 icon starting 40 from the button's
	/// left. There is one icon per tab index, starting at 0.
	/// </summary>
	private void AddTabBoxButtonIcons(GUIMyTabBox p_tabBox, Texture2D[] p_icons)
	{
		for (int i = 0; i < p_icons.Length; i++)
		{
			Rect iconRect = new Rect(p_tabBox.GetTabButtonRect(i));
			iconRect.yMin += m_conf.Padding;
			iconRect.yMax -= m_conf.Padding;
			iconRect.xMin += iconRect.width * 0.5f - 0.5f * iconRect.height;
			iconRect.width = iconRect.height;
			GUIMyIcon icon = new GUIMyIcon(iconRect, p_icons[i]);
			p_tabBox.mAdditionalElements.Add(icon);
		}
	}

	/// <summary>
	/// Overloads without a selected index highlight the first icon.
	/// </summary>
	private float AddIconSelection(GUIMyContainer p_container,
	                               Rect p_tabRect,
	                               float p_elementCount,
	                               Texture2D[] p_icons,
	                               OnIconSelected p_function)
	{
		return AddIconSelection(p_container, p_tabRect, p_elementCount, p_icons, p_function, 0);
	}

	private float AddIconSelection(GUIMyContainer p_container,
	                               Rect p_tabRect,
	                               float p_elementCount,
	                               Texture2D[] p_icons,
	                               OnIconSelected p_function,
	                               int p_selectedIconIndex)
	{
		// Moves the strip down by the headline plus p_elementCount button rows. A fractional count
		// such as 3.225 places it part of a row lower.
		Rect rect = new Rect(p_tabRect);
		rect.yMin += m_conf.MenuGroupNameStyleHeight + m_conf.ButtonHeight * p_elementCount + m_conf.Padding;
		return AddIconSelection(p_container, rect, p_icons, p_function, p_selectedIconIndex);
	}

	private float AddIconSelection(GUIMyContainer p_container,
	                               Rect p_tabRect,
	                               Texture2D[] p_icons,
	                               OnIconSelected p_function)
	{
		return AddIconSelection(p_container, p_tabRect, p_icons, p_function, 0);
	}

	/// <summary>
	/// Builds a one-row horizontal scroll strip of square icons and returns its bottom y. Each icon
	/// adds three elements in a fixed order: icon, highlight box and invisible button. The click
	/// handler relies on that order.
	/// </summary>
	private float AddIconSelection(GUIMyContainer p_container,
	                               Rect p_tabRect,
	                               Texture2D[] p_icons,
	                               OnIconSelected p_function,
	                               int p_selectedIconIndex)
	{
		Rect rect = new Rect(p_tabRect);
		// The strip is one button high plus padding above and below, plus room for the horizontal
		// scrollbar.
		rect.height = m_conf.ButtonHeight + m_conf.Padding * 2 + GetScrollbarHeight();
		p_container.Add(new GUIMyBox(rect, string.Empty, m_conf.InnerBoxStyle));
		Rect innerRect = new Rect(rect);
		// border
		innerRect.xMin += m_conf.Padding;
		innerRect.yMin += m_conf.Padding;
		innerRect.xMax -= m_conf.Padding;
		innerRect.yMax -= m_conf.Padding;
		Rect scrollRegionRect = new Rect(innerRect);
		scrollRegionRect.height -= GetScrollbarHeight();
		// The scroll content is as wide as all icons plus their gaps. For example, 4 icons with a
		// height of 40 and padding 5 give a width of 180.
		scrollRegionRect.width = p_icons.Length * (scrollRegionRect.height + m_conf.Padding);
		GUIMyScrollView scrollView = new GUIMyScrollView(innerRect, scrollRegionRect);
		p_container.Add(scrollView);

		Rect iconInnerRect = new Rect(scrollRegionRect);
		iconInnerRect.width = iconInnerRect.height;
		// A 1-pixel inset on each side keeps neighbouring icons from touching their highlight
		// frames.
		iconInnerRect.xMin += 1;
		iconInnerRect.xMax -= 1;
		iconInnerRect.yMin += 1;
		iconInnerRect.yMax -= 1;
		for (int i = 0; i < p_icons.Length; i++)
		{
			scrollView.Add(new GUIMyIcon(iconInnerRect, p_icons[i]));
			GUIMyBox highlighting = new GUIMyBox(iconInnerRect, string.Empty, m_conf.SelectionBoxStyle);
			// Only the initially selected icon gets the outline colour. Every other icon's
			// highlight is transparent.
			highlighting.color = i == p_selectedIconIndex ? m_conf.SelectedObjectIconOutlineColor : Color.clear;
			scrollView.Add(highlighting);
			int indexCopy = i;
			// After the callback runs, the scroll view's elements are walked in steps of 3. The
			// box at j+1 is highlighted, and the button at j+2 is disabled, for the clicked icon
			// j/3 only, so the current choice cannot be clicked again.
			scrollView.Add(new GUIMyButton(iconInnerRect, string.Empty, delegate
				{
					// change selection
					p_function(indexCopy);
					// change selection graphic
					for (int j = 0; j < scrollView.Elements.Count; j += 3)
					{
						GUIMyBox curBox = (GUIMyBox)scrollView.Elements.Get(j + 1);
						curBox.color = j / 3 == indexCopy
							? m_conf.SelectedObjectIconOutlineColor
							: Color.clear;
						GUIMyButton curButton = (GUIMyButton)scrollView.Elements.Get(j + 2);
						curButton.isActive = j / 3 != indexCopy;
					}
				}, i != p_selectedIconIndex, m_conf.InvisibleStyle));
			// The next icon starts one icon width plus one padding to the right.
			iconInnerRect.x += iconInnerRect.width + m_conf.Padding;
		}
		return rect.yMax;
	}

	/// <summary>
	/// Reads the height from the skin's "horizontalscrollbar" style, fixed height plus top margin,
	/// so layouts leave room for the scrollbar.
	/// </summary>
	private float GetScrollbarHeight()
	{
		return m_skin.GetStyle("horizontalscrollbar").fixedHeight
		       + m_skin.GetStyle("horizontalscrollbar").margin.top;
	}

	public LE_EEditMode EditMode
	{
		get { return m_editMode; }
	}

	/// <summary>
	/// The main tab index maps directly to LE_EGUIWindowRightTabs. The setter calls OnTabBoxChanged
	/// itself, so the edit mode and object selection follow the new tab.
	/// </summary>
	public LE_EGUIWindowRightTabs SelectedTab
	{
		get { return (LE_EGUIWindowRightTabs)m_tabBox.mSelectedTab; }
		set
		{
			m_tabBox.mSelectedTab = (int)value;
			OnTabBoxChanged(this, System.EventArgs.Empty);
		}
	}

	/// <summary>
	/// Recreates all four tabs for the current screen size. The tab order 0–3 must match
	/// OnTabBoxChanged and LE_EGUIWindowRightTabs. The object tab's shared groups are cleared and
	/// re-added, because those field instances are reused across rebuilds.
	/// </summary>
	public override void Rebuild()
	{
		// call before ClearElements
		base.Rebuild();
		ClearElements();
		// GUI init
		GUIMyContainer[] tabContainers = new GUIMyContainer[4];
		// boxRect is the full-height strip of RightMenuWidth at the right screen edge.
		string[] tabTitles = new string[] { "Terrain", "Objects", "Level", "Help" };
		Rect boxRect = new Rect(Screen.width - m_conf.RightMenuWidth, 0, m_conf.RightMenuWidth, Screen.height);
		m_tabRect = new Rect(boxRect);
		m_tabRect.yMin += m_conf.ButtonHeight;
		// Terrain
		m_terrainTab = GetNewTab();
		tabContainers[0] = m_terrainTab;
		if (m_GUI3dTerrain.TerrainManager == null)
		{
			RebuildTerrainTabCreation();
		}
		else
		{
			RebuildTerrainTabTools();
		}
		// Objects
		tabContainers[1] = GetNewTab();
		// hold objects tab elements here
		m_selectedObjectButtons.Clear();
		m_createObjectButtons.Clear();
		m_colorProperty.Clear();
		// These groups are added before the object map and buttons, so they are drawn underneath
		// them. The buttons themselves are filled in by AddObjectTabButtons.
		tabContainers[1].Add(m_selectedObjectButtons);
		tabContainers[1].Add(m_createObjectButtons);
		AddObjectMap(tabContainers[1], m_tabRect, m_objectMap);
		AddObjectEditModeButtons(tabContainers[1], m_tabRect);
		AddObjectTabButtons(m_tabRect);
		AddObjectTabProperties(tabContainers[1], m_tabRect);
		// Level
		tabContainers[2] = GetNewTab();
		AddLevelTabMenuButtons(tabContainers[2], m_tabRect);
		// Help
		tabContainers[3] = GetNewTab();
		AddHelpMenu(tabContainers[3], m_tabRect, m_helpMenu);
		// TabBox - background first - alpha locking forces us to use another box
		GUIMyBox boxBackground = new GUIMyBox(boxRect, string.Empty);
		// The background box is added to the window before the tab box, so it is drawn behind it.
		boxBackground.color = new Color(0, 0, 0, 10); // Color.clear is not good enough
		AddElement(boxBackground);
		// TabBox
		if (string.IsNullOrEmpty(m_conf.SelectedTabButtonsStyle))
		{
			m_tabBox = new GUIMyTabBox(boxRect,
			                           m_conf.ButtonHeight,
			                           tabTitles,
			                           tabContainers,
			                           m_conf.TabButtonSelectedColor,
			                           m_conf.TabButtonNotSelectedFactor);
		}
		else
		{
			m_tabBox = new GUIMyTabBox(boxRect,
			                           m_conf.ButtonHeight,
			                           tabTitles,
			                           tabContainers,
			                           m_conf.SelectedTabButtonsStyle,
			                           m_conf.TabButtonNotSelectedFactor);
		}
		// A user tab change goes through the same handler as the SelectedTab setter.
		m_tabBox.mOnTabChanged += OnTabBoxChanged;
		AddElement(m_tabBox);
		// overall GUI hull
		m_GUIRect = new Rect(boxRect);
		// The hull is 2 pixels larger than the menu on every side and is used by IsOverGUI.
		m_GUIRect.xMin -= 2;
		m_GUIRect.yMin -= 2;
		m_GUIRect.xMax += 2;
		m_GUIRect.yMax += 2;
	}

	/// <summary>
	/// Besides the base elements and the menu hull, the position also counts as over the GUI when
	/// it lies on the visible color picker left of the menu.
	/// </summary>
	public override bool IsOverGUI(Vector3 p_position)
	{
		return base.IsOverGUI(p_position)
		       || m_GUIRect.Contains(p_position)
		       || (m_colorProperty.isDrawn && m_colorPropertyGUIRect.Contains(p_position));
	}

	/// <summary>
	/// Deferred terrain work runs before the object tab refresh, after the base update.
	/// </summary>
	public override void Update()
	{
		base.Update();
		UpdateTerrainTab();
		UpdateObjectTab();
	}

	public override void Destroy()
	{
		base.Destroy();
		m_targetValueSlider = null;
		// destroy own created Texture2D - only one is ever existing
		if (m_levelIcon != null)
		{
			// The level icon texture is created or adopted by this window, so it is destroyed here
			// with it.
			Object.Destroy(m_levelIcon.texture);
		}
	}

	/// <summary>
	/// Tab 0 maps to terrain editing, tab 1 to object editing, and tabs 2 and 3 to no edit mode.
	/// </summary>
	private void OnTabBoxChanged(object p_sender, System.EventArgs p_args)
	{
		switch (m_tabBox.mSelectedTab)
		{
			case 0:
				m_editMode = LE_EEditMode.TERRAIN;
				break;
			case 1:
				m_editMode = LE_EEditMode.OBJECT;
				break;
			default:
				m_editMode = LE_EEditMode.NONE;
				break;
		}
		// Entering terrain or object mode hides the terrain brush cursor.
		if (m_editMode != LE_EEditMode.NONE)
		{
			m_GUI3dTerrain.HideCursor();
		}
		// Leaving the objects tab clears the object selection, so no selection stays active
		// elsewhere.
		if (m_editMode != LE_EEditMode.OBJECT)
		{
			m_GUI3dObject.RemoveSelection();
		}
	}

	/// <summary>
	/// Fills the terrain tab for a level without a terrain: a headline, size fields, an optional
	/// base-texture strip and a Create Terrain button below the lowest element.
	/// </summary>
	private void RebuildTerrainTabCreation()
	{
		Rect tabContainerRect = new Rect(m_tabRect);
		tabContainerRect.xMin += m_conf.Padding;
		tabContainerRect.xMax -= m_conf.Padding;
		tabContainerRect.yMin += m_conf.Padding;

		AddHeadlineLabel(m_terrainTab, tabContainerRect, "Terrain Settings");
		float yRectMax = AddTerrainSettings(m_terrainTab, tabContainerRect);
		// select terrain texture
		m_selectedTextureIndex = 0;
		if (m_allowBaseTerrainTexSelection)
		{
			// The strip sits 3.225 rows down, just below the third size field, and its bottom
			// replaces yRectMax for the button placement.
			yRectMax = AddIconSelection(m_terrainTab,
			                            tabContainerRect,
			                            3.225f,
			                            m_textures,
			                            delegate(int p_index)
				{
					m_selectedTextureIndex = p_index;
					// no re-build, as this only applies for terrain creation
				});
		}
		// create terrain button
		Rect terrainCreateButtonRect = tabContainerRect;
		terrainCreateButtonRect.yMin = yRectMax + m_conf.Padding;
		terrainCreateButtonRect.height = m_conf.ButtonHeight;
		m_terrainTab.Add(new GUIMyButton(terrainCreateButtonRect,
		                                 "Create Terrain",
		                                 delegate
			{
				// Both flags are set, so the next Update creates the terrain and then rebuilds
				// this tab with the tool UI.
				m_doCreateTerrain = true;
				m_doRebuildTerrainTab = true;
			}));
	}

	/// <summary>
	/// Builds four terrain tool tabs. Size, amount and brush selection are shared by all four,
	/// target value is added to tabs 1 and 3, and each tab then gets its own extra controls and
	/// headline. The tab index is cast directly to LE_ETerrainEditMode.
	/// </summary>
	private void RebuildTerrainTabTools()
	{
		Rect tabContainerRect = new Rect(m_tabRect);
		tabContainerRect.xMin += m_conf.Padding;
		tabContainerRect.xMax -= m_conf.Padding;
		tabContainerRect.yMin += m_conf.Padding;
		Rect tabSelectRect = new Rect(tabContainerRect);
		// Tool contents start one button height lower than the tab box, which leaves room for its
		// tab buttons.
		tabSelectRect.yMin += m_conf.ButtonHeight;

		// tab button titles are empty because they only give a visual reference
		string[] tabButtonTitles = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
		GUIMyContainer[] tabButtonContents = new GUIMyContainer[tabButtonTitles.Length];
		for (int i = 0; i < tabButtonContents.Length; i++)
		{
			tabButtonContents[i] = new GUIMyContainer();
		}

		// One container instance is added to several tabs, so changes on one tab show on the
		// others.
		GUIMyContainer elemSize = new GUIMyContainer();
		AddBrushSizeSlider(elemSize, tabSelectRect);
		for (int i = 0; i < tabButtonContents.Length; i++)
		{
			tabButtonContents[i].Add(elemSize);
		}

		GUIMyContainer elemAmount = new GUIMyContainer();
		AddBrushAmountSlider(elemAmount, tabSelectRect);
		for (int i = 0; i < tabButtonContents.Length; i++)
		{
			tabButtonContents[i].Add(elemAmount);
		}

		// Only tabs 1 and 3 use a target value. The slider is also what the paint-height reader
		// updates.
		GUIMyContainer elemTargetValue = new GUIMyContainer();
		AddBrushTargetValueSlider(elemTargetValue, tabSelectRect);
		tabButtonContents[1].Add(elemTargetValue);
		tabButtonContents[3].Add(elemTargetValue);

		GUIMyContainer elemBrushSelection = new GUIMyContainer();
		// The brush strip sits 3 rows below the headline, under the size, amount and target or
		// raise/lower rows.
		AddBrushSelection(elemBrushSelection, tabSelectRect, 3);
		for (int i = 0; i < tabButtonContents.Length; i++)
		{
			tabButtonContents[i].Add(elemBrushSelection);
		}

		// additional elements - raise/lower
		AddSetTerrainPaintHeightElements(tabButtonContents[1], tabSelectRect);
		// Tabs 1 and 2 place their extra controls in row 5. Tab 3 places its texture strip at
		// element 5, and tab 0 places the raise/lower checks in row 2.
		AddDirectedSmoothElements(tabButtonContents[2], tabSelectRect);
		AddBrushRaiseLowerChecks(tabButtonContents[0], tabSelectRect);
		AddTextureSelection(tabButtonContents[3], tabSelectRect, 5);

		// headlines
		AddHeadlineLabel(tabButtonContents[0], tabSelectRect, "Raise/Lower Height");
		AddHeadlineLabel(tabButtonContents[1], tabSelectRect, "Paint Height");
		AddHeadlineLabel(tabButtonContents[2], tabSelectRect, "Smooth Height");
		AddHeadlineLabel(tabButtonContents[3], tabSelectRect, "Paint Textures");

		// add all terrain tools
		GUIMyTabBox editModeTabBox = new GUIMyTabBox(tabContainerRect,
		                                             m_conf.ButtonHeight,
		                                             tabButtonTitles,
		                                             tabButtonContents,
		                                             m_conf.TabButtonSelectedColor,
		                                             m_conf.TabButtonNotSelectedFactor);
		// The tool tab box starts on the terrain handler's current edit mode. Tab changes write it
		// back.
		editModeTabBox.mSelectedTab = (int)m_GUI3dTerrain.EditMode;
		editModeTabBox.mOnTabChanged += delegate
			{
				m_GUI3dTerrain.EditMode = (LE_ETerrainEditMode)editModeTabBox.mSelectedTab;
			};
		m_terrainTab.Add(editModeTabBox);

		AddTabBoxButtonIcons(editModeTabBox, m_conf.TerrainEditTabButtonIcons);
	}

	/// <summary>
	/// Object picker for a map that has prefabs. It shows an icon strip and a large draggable
	/// preview of the chosen prefab, and hands the preview and prefab to the 3D object handler on
	/// every draw.
	/// </summary>
	private class LE_GUIObjectSelection : GUIMyElementBase
	{
		private LE_GUI3dObject m_GUI3dObject;
		private GUIMyContainer m_selection = new GUIMyContainer();
		private GUIMyDraggableIconWithText m_bigIcon;
		private LE_Object m_objectPrefab;
		private string m_objectPrefabResourcePath;

		public LE_GUIObjectSelection(LE_GUIWindowRight p_window,
		                             LE_Config p_conf,
		                             LE_GUI3dObject p_GUI3dObject,
		                             Rect p_tabRect,
		                             LE_ObjectMap p_objectMap)
		{
			m_GUI3dObject = p_GUI3dObject;

			// preview area
			Rect selectionRect = new Rect(p_tabRect);
			selectionRect.xMin += p_conf.Padding;
			selectionRect.xMax -= p_conf.Padding;
			selectionRect.yMin += p_conf.Padding;
			// icon selection area
			List<Texture2D> icons = new List<Texture2D>();
			// Prefabs whose icon fails to load are left out. This list maps each icon index back
			// to its prefab index; for example, with prefabs A, B, C and B's icon missing, the
			// icons are [A, C], the indices are [0, 2], and clicking icon 1 chooses prefab 2.
			List<int> iconPrefabIndices = new List<int>();
			for (int i = 0; i < p_objectMap.ObjectPrefabs.Length; i++)
			{
				Texture2D iconTex = (Texture2D)Resources.Load(p_objectMap.ObjectPrefabs[i].IconPath);
				if (iconTex != null)
				{
					icons.Add(iconTex);
					iconPrefabIndices.Add(i);
				}
				else
				{
					Debug.LogError("LE_GUIObjectSelection: object '"
					               + p_objectMap.ObjectPrefabs[i].name
					               + "' has an invalid icon resource path and will not work! Path: '"
					               + p_objectMap.ObjectPrefabs[i].IconPath
					               + "'");
				}
			}
			// The click delegate reads m_bigIcon when it runs, so it works although the big icon
			// is only created further down.
			float yRectMax = p_window.AddIconSelection(m_selection,
			                                           selectionRect,
			                                           icons.ToArray(),
			                                           delegate(int p_index)
				                                           {
					                                           // update
					                                           m_bigIcon.texture = icons[p_index];
					                                           m_objectPrefab = p_objectMap.ObjectPrefabs[iconPrefabIndices[p_index]];
					                                           m_objectPrefabResourcePath
						                                           = p_objectMap.ObjectPrefabResourcePaths[iconPrefabIndices[p_index]];
				                                           });
			// only setup rest if icons are available
			if (icons.Count > 0)
			{
				// big icon
				Rect bigIconRect = new Rect(selectionRect);
				bigIconRect.yMin = yRectMax;
				// The preview's right edge is kept at least 100 pixels from the screen edge.
				if (bigIconRect.xMax + 100 > Screen.width)
				{
					bigIconRect.xMax = Screen.width - 100;
				}
				// preserve aspect ratio
				bigIconRect.height = bigIconRect.width;
				// do not overlap button part
				float maxYPos = p_tabRect.yMax - 3.0f * p_conf.Padding - 2.0f * p_conf.ButtonHeight;
				// The preview starts square at full width. If it would reach the two button rows
				// at the bottom, its bottom edge is raised and its width reduced, so it stays
				// square.
				if (bigIconRect.yMax > maxYPos)
				{
					float yOff = bigIconRect.yMax - maxYPos;
					bigIconRect.yMax -= yOff;
					bigIconRect.width = bigIconRect.height;
				}
				m_selection.Add(new GUIMyBox(bigIconRect, string.Empty, p_conf.InnerBoxStyle));
				// setup not-placeable rectangle
				Rect dragAreaRect = new Rect(bigIconRect);
				// Setting x keeps the width, which moves the drag area to start at the preview's
				// right edge. The area is then clipped to the screen.
				dragAreaRect.x = dragAreaRect.xMax;
				dragAreaRect.xMax = Mathf.Min(dragAreaRect.xMax, Screen.width);
				// add paddings on correct side
				bigIconRect.xMin += p_conf.Padding;
				bigIconRect.xMax -= p_conf.Padding;
				bigIconRect.yMin += p_conf.Padding;
				bigIconRect.yMax -= p_conf.Padding;
				m_bigIcon = new GUIMyDraggableIconWithText(bigIconRect,
				                                           icons[0],
				                                           dragAreaRect,
				                                           string.Empty,
				                                           p_conf.ObjectNotPlaceableTextStyle);
				// setup default prefab
				m_objectPrefab = p_objectMap.ObjectPrefabs[iconPrefabIndices[0]];
				// The first icon that loaded is the default choice, before any click.
				m_objectPrefabResourcePath = p_objectMap.ObjectPrefabResourcePaths[iconPrefabIndices[0]];
				m_selection.Add(m_bigIcon);
				m_selection.Add(new GUIMyText(bigIconRect, "drag&drop to place into level", p_conf.MenuGroupNameStyle));
			}
		}

		public override void Draw(GUIMyISoundHandler p_sound)
		{
			// The current preview and prefab are pushed to the object handler on every draw,
			// before the selection elements are drawn.
			m_GUI3dObject.SetDraggableObject(m_bigIcon, m_objectPrefab, m_objectPrefabResourcePath);
			m_selection.Draw(p_sound);
		}
	}
}
