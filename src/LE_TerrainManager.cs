using UnityEngine;

/// <summary>
/// Creates the level terrain and applies the brush tools to its heights and texture layers.
/// Brush positions are relative to the terrain (0..1 along x and z); the brush size is its
/// diameter relative to the longer terrain side. Heights stay within 0..1.
/// </summary>
public class LE_TerrainManager
{
	private const float SMOOTH_SPEED = 10f;

	private readonly TerrainData m_terrainData;
	private Texture2D m_brush = null;
	private bool m_isBrushMask = false;

	public LE_TerrainManager(TerrainData p_terrainData)
	{
		m_terrainData = p_terrainData;
	}

	/// <summary>The data of the edited terrain.</summary>
	public TerrainData TerrainData
	{
		get { return m_terrainData; }
	}

	/// <summary>
	/// Makes the terrain object "Terrain" (Terrain + TerrainCollider, the active terrain) centred on
	/// the origin, with the first texture layer covering it.
	/// </summary>
	public static GameObject CreateTerrain(TerrainData p_terrainData)
	{
		GameObject terrainObj = Terrain.CreateTerrainGameObject(p_terrainData);
		terrainObj.name = "Terrain";
		terrainObj.transform.position = new Vector3(-0.5f * p_terrainData.size.x, 0f, -0.5f * p_terrainData.size.z);
		int res = p_terrainData.alphamapResolution;
		int layers = p_terrainData.alphamapLayers;
		if (layers > 0)
		{
			float[,,] alphas = new float[res, res, layers];
			for (int z = 0; z < res; z++)
			{
				for (int x = 0; x < res; x++)
				{
					alphas[z, x, 0] = 1f;
				}
			}
			p_terrainData.SetAlphamaps(0, 0, alphas);
		}
		return terrainObj;
	}

	/// <summary>Raises (positive amount) or lowers (negative amount) the heights under the brush.</summary>
	public void ChangeHeight(Vector2 p_center, float p_size, Texture2D p_brush, float p_amount)
	{
		EditHeights(p_center, p_size, p_brush, delegate(float[,] h, int x, int z, float w)
			{
				return h[z, x] + p_amount * w;
			});
	}

	/// <summary>Moves the heights under the brush towards the target height (0..1).</summary>
	public void PaintHeight(Vector2 p_center, float p_size, Texture2D p_brush, float p_amount, float p_target)
	{
		EditHeights(p_center, p_size, p_brush, delegate(float[,] h, int x, int z, float w)
			{
				return h[z, x] + Mathf.Clamp(p_target - h[z, x], -Mathf.Abs(p_amount) * w, Mathf.Abs(p_amount) * w);
			});
	}

	/// <summary>
	/// Smooths the heights under the brush, with all neighbours or, if directed, only along the
	/// direction at the given angle (degrees from the x axis towards z).
	/// </summary>
	public void SmoothHeight(Vector2 p_center, float p_size, Texture2D p_brush, float p_amount, bool p_isDirected, float p_angle)
	{
		int dx = Mathf.RoundToInt(Mathf.Cos(p_angle * Mathf.Deg2Rad));
		int dz = Mathf.RoundToInt(Mathf.Sin(p_angle * Mathf.Deg2Rad));
		EditHeights(p_center, p_size, p_brush, delegate(float[,] h, int x, int z, float w)
			{
				float sum = 0f;
				int count = 0;
				for (int j = -1; j <= 1; j++)
				{
					for (int i = -1; i <= 1; i++)
					{
						bool isUsed = !p_isDirected || (i == 0 && j == 0) || (i == dx && j == dz) || (i == -dx && j == -dz);
						int nx = x + i;
						int nz = z + j;
						if (isUsed && nx >= 0 && nz >= 0 && nx < h.GetLength(1) && nz < h.GetLength(0))
						{
							sum += h[nz, nx];
							count++;
						}
					}
				}
				return Mathf.Lerp(h[z, x], sum / count, Mathf.Clamp01(Mathf.Abs(p_amount) * w * SMOOTH_SPEED));
			});
	}

	/// <summary>
	/// Moves the weight of the texture layer under the brush towards the target weight (0..1); the
	/// other layers share the rest in their old proportions.
	/// </summary>
	public void PaintTexture(Vector2 p_center, float p_size, Texture2D p_brush, float p_amount, float p_target, int p_layer)
	{
		int res = m_terrainData.alphamapResolution;
		int layers = m_terrainData.alphamapLayers;
		int x0, z0, w, h;
		if (p_layer < 0 || p_layer >= layers || !GetBrushRect(p_center, p_size, res, out x0, out z0, out w, out h))
		{
			return;
		}
		float[,,] alphas = m_terrainData.GetAlphamaps(x0, z0, w, h);
		for (int z = 0; z < h; z++)
		{
			for (int x = 0; x < w; x++)
			{
				float weight = GetBrushWeight(p_brush, p_center, p_size, res, x0 + x, z0 + z);
				if (weight <= 0f)
				{
					continue;
				}
				float oldValue = alphas[z, x, p_layer];
				float newValue = oldValue + Mathf.Clamp(p_target - oldValue, -Mathf.Abs(p_amount) * weight, Mathf.Abs(p_amount) * weight);
				float othersOld = 1f - oldValue;
				for (int l = 0; l < layers; l++)
				{
					if (l != p_layer)
					{
						alphas[z, x, l] = othersOld > 0.0001f ? alphas[z, x, l] * (1f - newValue) / othersOld : 0f;
					}
				}
				if (othersOld <= 0.0001f && layers > 1)
				{
					alphas[z, x, p_layer == 0 ? 1 : 0] = 1f - newValue;
				}
				alphas[z, x, p_layer] = layers > 1 ? newValue : 1f;
			}
		}
		m_terrainData.SetAlphamaps(x0, z0, alphas);
	}

	private delegate float HeightFunction(float[,] p_heights, int p_x, int p_z, float p_weight);

	/// <summary>
	/// Reads the heights under the brush with a border of one sample, gives each sample under the
	/// brush the function's value (clamped to 0..1) and writes them back.
	/// </summary>
	private void EditHeights(Vector2 p_center, float p_size, Texture2D p_brush, HeightFunction p_function)
	{
		int res = m_terrainData.heightmapResolution;
		int x0, z0, w, h;
		if (!GetBrushRect(p_center, p_size, res, out x0, out z0, out w, out h))
		{
			return;
		}
		int bx0 = Mathf.Max(0, x0 - 1);
		int bz0 = Mathf.Max(0, z0 - 1);
		int bw = Mathf.Min(res, x0 + w + 1) - bx0;
		int bh = Mathf.Min(res, z0 + h + 1) - bz0;
		float[,] heights = m_terrainData.GetHeights(bx0, bz0, bw, bh);
		float[,] result = (float[,])heights.Clone();
		for (int z = z0 - bz0; z < z0 - bz0 + h; z++)
		{
			for (int x = x0 - bx0; x < x0 - bx0 + w; x++)
			{
				float weight = GetBrushWeight(p_brush, p_center, p_size, res, bx0 + x, bz0 + z);
				if (weight > 0f)
				{
					result[z, x] = Mathf.Clamp01(p_function(heights, x, z, weight));
				}
			}
		}
		m_terrainData.SetHeights(bx0, bz0, result);
	}

	/// <summary>The samples of a p_res×p_res grid that the brush covers; false if none.</summary>
	private bool GetBrushRect(Vector2 p_center, float p_size, int p_res, out int o_x0, out int o_z0, out int o_w, out int o_h)
	{
		Vector2 radius = GetBrushRadius(p_size, p_res);
		o_x0 = Mathf.Max(0, Mathf.FloorToInt(p_center.x * (p_res - 1) - radius.x));
		o_z0 = Mathf.Max(0, Mathf.FloorToInt(p_center.y * (p_res - 1) - radius.y));
		o_w = Mathf.Min(p_res - 1, Mathf.CeilToInt(p_center.x * (p_res - 1) + radius.x)) - o_x0 + 1;
		o_h = Mathf.Min(p_res - 1, Mathf.CeilToInt(p_center.y * (p_res - 1) + radius.y)) - o_z0 + 1;
		return o_w > 0 && o_h > 0;
	}

	/// <summary>The brush radius in samples of a p_res×p_res grid, along x and z.</summary>
	private Vector2 GetBrushRadius(float p_size, int p_res)
	{
		Vector3 size = m_terrainData.size;
		float diameter = p_size * Mathf.Max(size.x, size.z);
		return new Vector2(0.5f * diameter / size.x * (p_res - 1), 0.5f * diameter / size.z * (p_res - 1));
	}

	/// <summary>
	/// The brush weight at a grid sample: the alpha of the brush texture, or a round falloff if
	/// there is no texture or it is blank (all transparent).
	/// </summary>
	private float GetBrushWeight(Texture2D p_brush, Vector2 p_center, float p_size, int p_res, int p_x, int p_z)
	{
		Vector2 radius = GetBrushRadius(p_size, p_res);
		float u = 0.5f + 0.5f * (p_x - p_center.x * (p_res - 1)) / Mathf.Max(radius.x, 0.5f);
		float v = 0.5f + 0.5f * (p_z - p_center.y * (p_res - 1)) / Mathf.Max(radius.y, 0.5f);
		if (u < 0f || u > 1f || v < 0f || v > 1f)
		{
			return 0f;
		}
		if (p_brush != m_brush)
		{
			m_brush = p_brush;
			m_isBrushMask = p_brush != null && System.Array.Exists(p_brush.GetPixels(), c => c.a > 0f);
		}
		if (m_isBrushMask)
		{
			return p_brush.GetPixel(Mathf.RoundToInt(u * (p_brush.width - 1)), Mathf.RoundToInt(v * (p_brush.height - 1))).a;
		}
		return Mathf.Clamp01(1f - 2f * Vector2.Distance(new Vector2(u, v), new Vector2(0.5f, 0.5f)));
	}
}
