using UnityEngine;

/// <summary>
/// A tree of placeable objects. A map with prefabs shows them as icons; a map without prefabs
/// shows its sub maps as tabs, captioned with the part of their name before '_'.
/// </summary>
public class LE_ObjectMap : ScriptableObject
{
	/// <summary>The placeable prefabs of this map.</summary>
	public LE_Object[] ObjectPrefabs = new LE_Object[0];
	/// <summary>The Resources path of each prefab, in the order of ObjectPrefabs.</summary>
	public string[] ObjectPrefabResourcePaths = new string[0];
	/// <summary>The child maps, shown as category tabs.</summary>
	public LE_ObjectMap[] SubObjectMaps = new LE_ObjectMap[0];
}
