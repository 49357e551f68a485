/*
 * Carries the GameObject of a newly created terrain to OnTerrainCreated listeners, set once at
 * construction.
 */
using System;
using UnityEngine;

public class LE_TerrainCreatedEvent : EventArgs {
	private readonly GameObject m_terrainGameObject;

	public LE_TerrainCreatedEvent(GameObject p_terrainGameObject) {
		m_terrainGameObject = p_terrainGameObject;
	}

	public GameObject TerrainGameObject {
		get { return m_terrainGameObject; }
	}
}
