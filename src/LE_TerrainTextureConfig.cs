using UnityEngine;

/// <summary>
/// The textures a level terrain can use, with their tile sizes and offsets. The three arrays are
/// parallel, and saved levels store indices into them, so every scene must use the same asset.
/// </summary>
public class LE_TerrainTextureConfig : ScriptableObject
{
	public Texture2D[] TERRAIN_TEXTURES = new Texture2D[0];
	public Vector2[] TERRAIN_TEXTURE_SIZES = new Vector2[0];
	public Vector2[] TERRAIN_TEXTURE_OFFSETS = new Vector2[0];
}
