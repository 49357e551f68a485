/*
 * Level files of the editor, written with BinaryWriter (little endian; strings length-prefixed UTF-8).
 * Level data: byte version; byte hasTerrain; if 1: float×3 size, int32 heightmap resolution h,
 * float[h·h] heights ([z][x]), int32 alphamap resolution a, int32 layer count L, int32[L] texture
 * indices, float[a·a·L] weights ([z][x][layer]); int32 object count; per object: string resource
 * path, float×3 position, float×4 rotation, float×3 scale, byte hasColor, if 1: float×4 colour.
 * Level meta: byte version; int32 icon width w, int32 icon height h (0 = no icon), byte[w·h·3]
 * RGB24 pixels (bottom row first); int32 pair count; per pair: string key, string value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class LE_SaveLoad
{
	/// <summary>The version written into every level file.</summary>
	public const byte SERIALIZATION_VERSION = 1;

	/// <summary>The terrain and objects made by loading a level.</summary>
	public class LoadedLevel
	{
		public LoadedLevel(GameObject p_terrainObject, LE_Object[] p_levelObjects)
		{
			TerrainObject = p_terrainObject;
			LevelObjects = p_levelObjects;
		}

		/// <summary>The terrain object, null if the level has none.</summary>
		public GameObject TerrainObject { get; private set; }
		/// <summary>The LE_Object component of every loaded object, never null.</summary>
		public LE_Object[] LevelObjects { get; private set; }
	}

	/// <summary>The meta of a level: file version, level icon and key/value pairs.</summary>
	public class LevelMetaData
	{
		public LevelMetaData(byte p_version, Texture2D p_icon, KeyValuePair<string, string>[] p_metaData)
		{
			Version = p_version;
			Icon = p_icon;
			MetaData = new Dictionary<string, string>();
			for (int i = 0; i < p_metaData.Length; i++)
			{
				MetaData[p_metaData[i].Key] = p_metaData[i].Value;
			}
		}

		public byte Version { get; private set; }
		/// <summary>The level icon (RGB24), null if none was saved or loaded.</summary>
		public Texture2D Icon { get; private set; }
		public Dictionary<string, string> MetaData { get; private set; }

		/// <summary>The current key/value pairs as an array.</summary>
		public KeyValuePair<string, string>[] GetMetaDataArray()
		{
			return new List<KeyValuePair<string, string>>(MetaData).ToArray();
		}
	}

	/// <summary>Versions 1 to SERIALIZATION_VERSION can be read.</summary>
	public static bool IsSerializationVersionSupported(byte p_version)
	{
		return p_version >= 1 && p_version <= SERIALIZATION_VERSION;
	}

	/// <summary>
	/// Destroys at once every level object that equals an earlier one in resource path, position,
	/// rotation and scale; returns how many were removed.
	/// </summary>
	public static int RemoveDuplicatesInCurrentLevel()
	{
		List<LE_Object> kept = new List<LE_Object>();
		int removed = 0;
		foreach (LE_Object levelObject in Object.FindObjectsOfType<LE_Object>())
		{
			Transform t = levelObject.transform;
			if (kept.Exists(k => k.ResourcePath == levelObject.ResourcePath && k.transform.position == t.position
			                     && k.transform.rotation == t.rotation && k.transform.localScale == t.localScale))
			{
				Object.DestroyImmediate(levelObject.gameObject);
				removed++;
			}
			else
			{
				kept.Add(levelObject);
			}
		}
		return removed;
	}

	/// <summary>Serialises the active terrain and all level objects.</summary>
	public static byte[] SaveCurrentLevelDataToByteArray(Texture2D[] p_terrainTextures)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(SERIALIZATION_VERSION);
		Terrain terrain = Terrain.activeTerrain;
		writer.Write((byte)(terrain != null ? 1 : 0));
		if (terrain != null)
		{
			TerrainData data = terrain.terrainData;
			WriteVector(writer, data.size);
			int res = data.heightmapResolution;
			writer.Write(res);
			foreach (float height in data.GetHeights(0, 0, res, res))
			{
				writer.Write(height);
			}
			int alphaRes = data.alphamapResolution;
			SplatPrototype[] splats = data.splatPrototypes;
			writer.Write(alphaRes);
			writer.Write(splats.Length);
			for (int i = 0; i < splats.Length; i++)
			{
				writer.Write(Mathf.Max(0, Array.IndexOf(p_terrainTextures, splats[i].texture)));
			}
			if (splats.Length > 0)
			{
				foreach (float alpha in data.GetAlphamaps(0, 0, alphaRes, alphaRes))
				{
					writer.Write(alpha);
				}
			}
		}
		LE_Object[] objects = Object.FindObjectsOfType<LE_Object>();
		writer.Write(objects.Length);
		for (int i = 0; i < objects.Length; i++)
		{
			Transform t = objects[i].transform;
			writer.Write(objects[i].ResourcePath);
			WriteVector(writer, t.position);
			writer.Write(t.rotation.x);
			writer.Write(t.rotation.y);
			writer.Write(t.rotation.z);
			writer.Write(t.rotation.w);
			WriteVector(writer, t.localScale);
			writer.Write((byte)(objects[i].IsWithColorProperty ? 1 : 0));
			if (objects[i].IsWithColorProperty)
			{
				Color color = objects[i].ColorProperty;
				writer.Write(color.r);
				writer.Write(color.g);
				writer.Write(color.b);
				writer.Write(color.a);
			}
		}
		writer.Flush();
		return stream.ToArray();
	}

	/// <summary>Serialises the level icon (may be null) and the meta key/value pairs.</summary>
	public static byte[] SaveCurrentLevelMetaToByteArray(Texture2D p_icon, KeyValuePair<string, string>[] p_metaData)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(SERIALIZATION_VERSION);
		writer.Write(p_icon != null ? p_icon.width : 0);
		writer.Write(p_icon != null ? p_icon.height : 0);
		if (p_icon != null)
		{
			foreach (Color pixel in p_icon.GetPixels())
			{
				writer.Write((byte)Mathf.RoundToInt(Mathf.Clamp01(pixel.r) * 255f));
				writer.Write((byte)Mathf.RoundToInt(Mathf.Clamp01(pixel.g) * 255f));
				writer.Write((byte)Mathf.RoundToInt(Mathf.Clamp01(pixel.b) * 255f));
			}
		}
		writer.Write(p_metaData.Length);
		for (int i = 0; i < p_metaData.Length; i++)
		{
			writer.Write(p_metaData[i].Key);
			writer.Write(p_metaData[i].Value);
		}
		writer.Flush();
		return stream.ToArray();
	}

	/// <summary>
	/// Builds the level of the given data: the terrain (through LE_TerrainManager) and the objects.
	/// Never throws; null, short or unsupported data logs an error and gives an empty level.
	/// </summary>
	public static LoadedLevel LoadLevelDataFromByteArray(byte[] p_data, Texture2D[] p_terrainTextures, Vector2[] p_terrainTextureSizes, Vector2[] p_terrainTextureOffsets)
	{
		TerrainData terrainData = null;
		float[,] heights = null;
		float[,,] alphas = null;
		List<ObjectRecord> records = new List<ObjectRecord>();
		try
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(p_data));
			byte version = reader.ReadByte();
			if (!IsSerializationVersionSupported(version))
			{
				throw new InvalidDataException("version " + version + " is not supported");
			}
			if (reader.ReadByte() == 1)
			{
				Vector3 size = ReadVector(reader);
				int res = reader.ReadInt32();
				heights = new float[res, res];
				for (int z = 0; z < res; z++)
				{
					for (int x = 0; x < res; x++)
					{
						heights[z, x] = reader.ReadSingle();
					}
				}
				int alphaRes = reader.ReadInt32();
				SplatPrototype[] splats = new SplatPrototype[reader.ReadInt32()];
				for (int i = 0; i < splats.Length; i++)
				{
					int index = reader.ReadInt32();
					index = index >= 0 && index < p_terrainTextures.Length ? index : 0;
					splats[i] = new SplatPrototype();
					splats[i].texture = p_terrainTextures[index];
					splats[i].tileSize = p_terrainTextureSizes[index];
					splats[i].tileOffset = p_terrainTextureOffsets[index];
				}
				alphas = new float[alphaRes, alphaRes, splats.Length];
				for (int z = 0; z < alphaRes && splats.Length > 0; z++)
				{
					for (int x = 0; x < alphaRes; x++)
					{
						for (int l = 0; l < splats.Length; l++)
						{
							alphas[z, x, l] = reader.ReadSingle();
						}
					}
				}
				terrainData = new TerrainData();
				terrainData.heightmapResolution = res;
				terrainData.alphamapResolution = alphaRes;
				terrainData.size = size;
				terrainData.splatPrototypes = splats;
			}
			int objectCount = reader.ReadInt32();
			for (int i = 0; i < objectCount; i++)
			{
				ObjectRecord record = new ObjectRecord();
				record.m_resourcePath = reader.ReadString();
				record.m_position = ReadVector(reader);
				record.m_rotation = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				record.m_scale = ReadVector(reader);
				if (reader.ReadByte() == 1)
				{
					record.m_color = new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				}
				records.Add(record);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("LE_SaveLoad: LoadLevelDataFromByteArray: level data cannot be read: " + e.Message);
			return new LoadedLevel(null, new LE_Object[0]);
		}

		GameObject terrainObj = null;
		if (terrainData != null)
		{
			terrainObj = LE_TerrainManager.CreateTerrain(terrainData);
			terrainData.SetHeights(0, 0, heights);
			if (alphas.GetLength(2) > 0)
			{
				terrainData.SetAlphamaps(0, 0, alphas);
			}
		}
		List<LE_Object> objects = new List<LE_Object>();
		foreach (ObjectRecord record in records)
		{
			LE_Object levelObject = InstantiateObject(record.m_resourcePath, record.m_position, record.m_rotation, record.m_scale);
			if (levelObject != null)
			{
				if (record.m_color.HasValue)
				{
					levelObject.ApplyColor(record.m_color.Value);
				}
				objects.Add(levelObject);
			}
		}
		return new LoadedLevel(terrainObj, objects.ToArray());
	}

	/// <summary>
	/// Reads level meta; the icon only if p_isLoadIcon (a new texture each time). Never throws:
	/// unreadable meta gives version 0 (or the unsupported version read), no icon and no pairs.
	/// </summary>
	public static LevelMetaData LoadLevelMetaFromByteArray(byte[] p_meta, bool p_isLoadIcon)
	{
		byte version = 0;
		try
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(p_meta));
			version = reader.ReadByte();
			if (!IsSerializationVersionSupported(version))
			{
				throw new InvalidDataException("version " + version + " is not supported");
			}
			int width = reader.ReadInt32();
			int height = reader.ReadInt32();
			Color[] pixels = null;
			if (p_isLoadIcon && width > 0 && height > 0)
			{
				pixels = new Color[width * height];
				for (int i = 0; i < pixels.Length; i++)
				{
					byte[] rgb = reader.ReadBytes(3);
					pixels[i] = new Color(rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f, 1f);
				}
			}
			else
			{
				reader.BaseStream.Seek(3L * Math.Max(0, width) * Math.Max(0, height), SeekOrigin.Current);
			}
			KeyValuePair<string, string>[] pairs = new KeyValuePair<string, string>[reader.ReadInt32()];
			for (int i = 0; i < pairs.Length; i++)
			{
				pairs[i] = new KeyValuePair<string, string>(reader.ReadString(), reader.ReadString());
			}
			Texture2D icon = null;
			if (pixels != null)
			{
				icon = new Texture2D(width, height, TextureFormat.RGB24, false);
				icon.SetPixels(pixels);
				icon.Apply(false);
			}
			return new LevelMetaData(version, icon, pairs);
		}
		catch (Exception e)
		{
			Debug.LogError("LE_SaveLoad: LoadLevelMetaFromByteArray: level meta cannot be read: " + e.Message);
			return new LevelMetaData(version, null, new KeyValuePair<string, string>[0]);
		}
	}

	/// <summary>
	/// Instantiates the prefab at the Resources path, names it as the prefab and puts it under
	/// GameObjects named as the path's folders (e.g. "Objects/GameLogic/PlayerStartPosition" goes
	/// under "Objects" → "GameLogic"). Returns null (with an error) for an unknown path.
	/// </summary>
	public static LE_Object InstantiateObject(string p_resourcePath, Vector3 p_position, Quaternion p_rotation, Vector3 p_scale)
	{
		GameObject prefab = Resources.Load(p_resourcePath) as GameObject;
		if (prefab == null || prefab.GetComponent<LE_Object>() == null)
		{
			Debug.LogError("LE_SaveLoad: no level object prefab at the resource path '" + p_resourcePath + "'!");
			return null;
		}
		GameObject instance = (GameObject)Object.Instantiate(prefab, p_position, p_rotation);
		instance.name = prefab.name;
		string[] folders = p_resourcePath.Split('/');
		Transform parent = null;
		for (int i = 0; i < folders.Length - 1; i++)
		{
			Transform folder = parent != null ? parent.Find(folders[i]) : FindRoot(folders[i]);
			if (folder == null)
			{
				folder = new GameObject(folders[i]).transform;
				folder.parent = parent;
			}
			parent = folder;
		}
		instance.transform.parent = parent;
		instance.transform.localScale = p_scale;
		LE_Object levelObject = instance.GetComponent<LE_Object>();
		levelObject.ResourcePath = p_resourcePath;
		return levelObject;
	}

	/// <summary>One object as read from level data.</summary>
	private class ObjectRecord
	{
		public string m_resourcePath;
		public Vector3 m_position;
		public Quaternion m_rotation;
		public Vector3 m_scale;
		public Color? m_color;
	}

	private static Transform FindRoot(string p_name)
	{
		GameObject root = GameObject.Find(p_name);
		return root != null && root.transform.parent == null ? root.transform : null;
	}

	private static void WriteVector(BinaryWriter p_writer, Vector3 p_vector)
	{
		p_writer.Write(p_vector.x);
		p_writer.Write(p_vector.y);
		p_writer.Write(p_vector.z);
	}

	private static Vector3 ReadVector(BinaryReader p_reader)
	{
		return new Vector3(p_reader.ReadSingle(), p_reader.ReadSingle(), p_reader.ReadSingle());
	}
}
