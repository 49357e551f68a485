using UnityEngine;

/// <summary>
/// The terrain tool: while the cursor action is held over the terrain it raises/lowers, paints the
/// height, smooths or paints the selected texture layer under the brush, and shows the brush with
/// a projector. Every change raises the level change event.
/// </summary>
public class LE_GUI3dTerrain : LE_GUI3dBase
{
	private const float PROJECTOR_HEIGHT = 100f;

	private bool m_isBrushHit = false;
	private Vector3 m_brushHitPoint;
	private bool m_isStrokeBlocked = false;

	/// <summary>Shows the brush on the terrain; hidden while there is nothing to edit.</summary>
	public Projector BrushProjector { get; set; }
	/// <summary>The brush falloff mask (alpha channel).</summary>
	public Texture2D BrushAlphaTexture { get; set; }
	/// <summary>Brush diameter relative to the longer terrain side.</summary>
	public float Size { get; set; } = 0.04f;
	/// <summary>Strength per second; negative lowers the terrain.</summary>
	public float Amount { get; set; } = 0.1f;
	/// <summary>Target height (relative to the terrain height) or target texture weight, 0..1.</summary>
	public float TargetRelativeValue { get; set; } = 0.5f;
	/// <summary>While true, the next click on the terrain reads its height into TargetRelativeValue.</summary>
	public bool IsReadingTerrainPaintHeight { get; set; }
	/// <summary>Whether smoothing only works along DirectedSmoothAngle.</summary>
	public bool IsDirectedSmooth { get; set; }
	/// <summary>Smoothing direction in degrees.</summary>
	public float DirectedSmoothAngle { get; set; }
	/// <summary>The active terrain tool.</summary>
	public LE_ETerrainEditMode EditMode { get; set; }
	/// <summary>The texture layer painted by DRAW_TEXTURE.</summary>
	public int SelectedSplatPrototype { get; set; }
	/// <summary>The edited terrain; null while there is none.</summary>
	public LE_TerrainManager TerrainManager { get; set; }

	public override LE_EEditMode ActiveEditMode
	{
		get { return LE_EEditMode.TERRAIN; }
	}

	public override bool IsInteractable
	{
		get { return base.IsInteractable; }
		set
		{
			base.IsInteractable = value;
			if (!value)
			{
				HideCursor();
			}
		}
	}

	public override void SetCursorPosition(Vector3 p_cursorScreenCoords)
	{
		base.SetCursorPosition(p_cursorScreenCoords);
		// the nearest terrain hit; objects do not hide the terrain from the brush
		float nearest = float.MaxValue;
		foreach (RaycastHit hit in Physics.RaycastAll(GetCursorRay()))
		{
			if (hit.collider is TerrainCollider && hit.distance < nearest)
			{
				nearest = hit.distance;
				m_brushHitPoint = hit.point;
			}
		}
		m_isBrushHit = TerrainManager != null && nearest < float.MaxValue;
		if (!m_isBrushHit)
		{
			HideCursor();
		}
		else if (BrushProjector != null)
		{
			BrushProjector.enabled = true;
			BrushProjector.orthographic = true;
			if (BrushProjector.material != null)
			{
				BrushProjector.material.SetTexture("_ShadowTex", BrushAlphaTexture);
			}
			BrushProjector.orthographicSize = 0.5f * Size * Mathf.Max(TerrainManager.TerrainData.size.x, TerrainManager.TerrainData.size.z);
			BrushProjector.transform.position = m_brushHitPoint + Vector3.up * PROJECTOR_HEIGHT;
			float yaw = EditMode == LE_ETerrainEditMode.SMOOTH_HEIGHT && IsDirectedSmooth ? -DirectedSmoothAngle : 0f;
			BrushProjector.transform.rotation = Quaternion.Euler(90f, yaw, 0f);
		}
	}

	public override void SetIsCursorAction(bool p_isCursorAction)
	{
		base.SetIsCursorAction(p_isCursorAction);
		// a press that starts over the GUI is no stroke
		m_isStrokeBlocked = p_isCursorAction && !IsInteractable;
	}

	/// <summary>Hides the brush projector.</summary>
	public void HideCursor()
	{
		m_isBrushHit = false;
		if (BrushProjector != null)
		{
			BrushProjector.enabled = false;
		}
	}

	private void Update()
	{
		Terrain terrain = Terrain.activeTerrain;
		if (!IsInteractable || !m_isCursorAction || m_isStrokeBlocked || !m_isBrushHit || TerrainManager == null || terrain == null)
		{
			return;
		}
		Vector3 size = TerrainManager.TerrainData.size;
		Vector3 local = m_brushHitPoint - terrain.transform.position;
		if (IsReadingTerrainPaintHeight)
		{
			TargetRelativeValue = Mathf.Clamp01(local.y / size.y);
			IsReadingTerrainPaintHeight = false;
			m_isStrokeBlocked = true;
			return;
		}
		Vector2 center = new Vector2(local.x / size.x, local.z / size.z);
		float amount = Amount * Time.deltaTime;
		switch (EditMode)
		{
			case LE_ETerrainEditMode.CHANGE_HEIGHT:
				TerrainManager.ChangeHeight(center, Size, BrushAlphaTexture, amount);
				break;
			case LE_ETerrainEditMode.CHANGE_HEIGHT_TO_TARGET_VALUE:
				TerrainManager.PaintHeight(center, Size, BrushAlphaTexture, amount, TargetRelativeValue);
				break;
			case LE_ETerrainEditMode.SMOOTH_HEIGHT:
				TerrainManager.SmoothHeight(center, Size, BrushAlphaTexture, amount, IsDirectedSmooth, DirectedSmoothAngle);
				break;
			default:
				TerrainManager.PaintTexture(center, Size, BrushAlphaTexture, amount, TargetRelativeValue, SelectedSplatPrototype);
				break;
		}
		LE_EventInterface.LevelDataChanged(this);
	}
}
