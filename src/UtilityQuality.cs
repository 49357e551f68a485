using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A static utility class that contains quality and screen resolution related methods.
/// </summary>
public static class UtilityQuality
{
	public static Single s_currentLoadingProgress = 0.00f;
	public static String s_currentLoadingMessage = String.Empty;

	private static Dictionary<Material, Material> s_cachedMats = new Dictionary<Material, Material>();

	private static HashSet<Camera> s_farClipExtendedCams = new HashSet<Camera>();

	private static Int32 s_latestResolutionChangeFrame = -1;

	/// <summary>
	/// Gets the latest resolution change frame
	/// </summary>
	public static Int32 LatestResolutionChangeFrame
	{
		get
		{
			return s_latestResolutionChangeFrame;
		}
	}

	/// <summary>
	/// Call this method to handle the blob shadow quality for a game object.
	/// Two qualities: no blob shadow and always show blob shadow.
	/// </summary>
	/// <param name="pObjectTransform">The object to handle the blob shadow quality for.</param>
	/// <returns>The instantiated low-quality blob shadow GameObject (for removing from scene for example)</returns>
	public static GameObject HandleBlobShadow(Transform pObjectTransform)
	{
		if (GUIMySettings.Quality != MyConst.Quality.LEVEL_2 || !GUIMySettings.IsShadowsEnabled)
		{
			GameObject blobShadowPrefab = (GameObject)Resources.Load("Prefabs/PlayerBlobShadow");
			GameObject blobShadow = (GameObject)GameObject.Instantiate(blobShadowPrefab);

			blobShadow.transform.parent = pObjectTransform;
			blobShadow.transform.localPosition = blobShadowPrefab.transform.localPosition;
			blobShadow.transform.localRotation = blobShadowPrefab.transform.localRotation;
			blobShadow.transform.localScale = blobShadowPrefab.transform.localScale;

			PlayerModelData playerModelData = pObjectTransform.GetComponentInChildren<PlayerModelData>();

			if (playerModelData != null)
			{
				blobShadow.transform.localPosition += Vector3.up * playerModelData.BlobShadowYOffset;

				if (playerModelData.BlobShadowScale != 1.0f)
				{
					blobShadow.GetComponent<Projector>().fieldOfView *= playerModelData.BlobShadowScale;
				}
			}

			return blobShadow;
		}

		return null;
	}

	/// <summary>
	/// Handles quality, must be called after level initialization.
	/// </summary>
	public static IEnumerator HandleQuality(Boolean p_disableCameras)
	{
		s_currentLoadingProgress = 0.0f;

		foreach (Material m in s_cachedMats.Values)
		{
			if (m != null)
			{
				MonoBehaviour.Destroy(m);
			}
		}

		s_cachedMats.Clear();
		s_farClipExtendedCams.RemoveWhere(c => c == null);

		//deactivate cameras for a while to make the quality handling less visible
		Camera[] cams = MonoBehaviour.FindObjectsOfType<Camera>();
		Int32[] originalCullingMasks = new Int32[cams.Length];

		if (p_disableCameras)
		{
			for (Int32 i = 0; i < cams.Length; i++)
			{
				originalCullingMasks[i] = cams[i].cullingMask;
				cams[i].cullingMask = 0;
			}
		}

		s_currentLoadingProgress = 0.15f;
		s_currentLoadingMessage = "\n\nLOADING...\n15%\n";
		yield return new WaitForEndOfFrame(); //let the screen update

		//extend each camera's far clip once, before the low quality cap and fog are applied to it
		for (Int32 i = 0; i < cams.Length; i++)
		{
			if (cams[i] != null && s_farClipExtendedCams.Add(cams[i])) cams[i].farClipPlane *= 4.0f;
		}

		if (GUIMySettings.Quality != MyConst.Quality.LEVEL_2)
		{
			UtilityQuality.setLowQualityCamera(cams);
		}

		UtilityQuality.handleResolution();
		s_currentLoadingProgress = 0.35f;
		s_currentLoadingMessage = "\n\nLOADING...\n35%\n";
		yield return new WaitForEndOfFrame(); //let the screen update

		if (GUIMySettings.Quality != UnityEngine.QualitySettings.GetQualityLevel())
		{
			UnityEngine.QualitySettings.SetQualityLevel(GUIMySettings.Quality);
		}

		s_currentLoadingProgress = 0.7f;
		s_currentLoadingMessage = "\n\nLOADING...\n50%\n";
		yield return new WaitForEndOfFrame(); //let the screen update

		foreach (Transform obj in MonoBehaviour.FindObjectsOfType(typeof(Transform)))
		{
			if (obj.parent == null)
			{
				UtilityQuality.HandleQualityForGameObject(obj.gameObject);
			}
		}

		s_currentLoadingProgress = 1.0f;
		s_currentLoadingMessage = String.Empty;

		if (p_disableCameras)
		{
			for (Int32 i = 0; i < cams.Length; i++)
			{
				if (cams[i] != null) cams[i].cullingMask = originalCullingMasks[i];
			}
		}
	}

	/// <summary>
	/// Gets the desired resolution according to the settings.
	/// </summary>
	/// <returns>desired resolution</returns>
	public static Vector2 getDesiredResolution()
	{
		Int32 width;
		Int32 height;

		switch (GUIMySettings.ScreenResolution)
		{
		case 0: width = MyConst.Resolution.LOW_W; height = MyConst.Resolution.LOW_H; break;
		case 1: width = MyConst.Resolution.MED_W; height = MyConst.Resolution.MED_H; break;
		case 2: width = MyConst.Resolution.DEF_X; height = MyConst.Resolution.DEF_Y; break;
		default:
			Debug.LogError("UtilityQuality: GetDesiredResolution: unknown resolution level: " + GUIMySettings.ScreenResolution);
			return new Vector2(Screen.width, Screen.height);
		}

		return new Vector2(width, height);
	}

	/// <summary>
	/// Handles the resolution according to game settings.
	/// </summary>
	public static void handleResolution()
	{
		Vector2 resolution = getDesiredResolution();

		if (Screen.width != resolution.x || Screen.height != resolution.y)
		{
			s_latestResolutionChangeFrame = Time.frameCount;

			Screen.SetResolution((Int32)(resolution.x + 0.00001f),
								 (Int32)(resolution.y + 0.00001),
								 true);
		}
	}

	/// <summary>
	/// Sets low quality to cameras (when the lowest quality level is choosen).
	/// </summary>
	/// <param name="p_cams">cams to handle</param>
	private static void setLowQualityCamera(Camera[] p_cams)
	{
		for (Int32 i = 0; i < p_cams.Length; i++)
		{
			if (p_cams[i] != null && p_cams[i].name != "CharacterCamera" && GUIMySettings.Quality == MyConst.Quality.LEVEL_0)
			{
				//keep the cam far clip at a maximum of 250 so that the game is playable on lower settings
				//do not limit the value however when the Level Editor is loaded since GUIMyLevelEditorCamera sets the value dynamically
				//and we should not fight against its settings
				if (Application.loadedLevelName != MyConst.Scenes.LEVEL_EDITOR)
				{
					p_cams[i].farClipPlane = Mathf.Min(250, p_cams[i].farClipPlane);
				}

				p_cams[i].clearFlags = CameraClearFlags.SolidColor;

				if (!RenderSettings.fog)
				{
					RenderSettings.fog = true;
					RenderSettings.fogDensity = 0.0075f;
					RenderSettings.fogMode = FogMode.Linear;
				}

				RenderSettings.fogColor = p_cams[i].backgroundColor;
				RenderSettings.fogEndDistance = p_cams[i].farClipPlane;
				RenderSettings.fogStartDistance = Mathf.Max(0, RenderSettings.fogEndDistance - 85);

				p_cams[i].renderingPath = RenderingPath.Forward;
			}
		}
	}

	/// <summary>
	/// Handles the quality for a single game object.
	/// </summary>
	/// <param name="pObject">The game object to handle quality for.</param>
	public static void HandleQualityForGameObject(GameObject pObject)
	{
		if (GUIMySettings.Quality == MyConst.Quality.LEVEL_0)
		{
			Light[] lights = pObject.GetComponentsInChildren<Light>();

			foreach (Light l in lights)
			{
				if (l.type == LightType.Directional)
				{
					l.shadows = LightShadows.None;
					l.cullingMask = LayerMask.GetMask("Terrain");
				}
				else
				{
					MonoBehaviour.Destroy(l);
				}
			}

			if (pObject.GetComponent<Terrain>() != null)
			{
				Terrain t = pObject.GetComponent<Terrain>();
				t.heightmapPixelError = 200;
				t.basemapDistance = 50;

				//we'll get an error if no MainCamera tag is found on the current scene
				//and Camera.main will return null!
				if (Camera.main != null)
				{
					t.treeDistance = Mathf.Min(t.treeDistance, Camera.main.farClipPlane * 0.6f);
				}

				t.treeBillboardDistance = 0;
				t.detailObjectDistance = 0;
				t.detailObjectDensity = 0;
			}
		}
		else if (GUIMySettings.Quality == MyConst.Quality.LEVEL_1)
		{
			Light[] lights = pObject.GetComponentsInChildren<Light>();

			foreach (Light l in lights)
			{
				l.shadows = LightShadows.None;
			}

			if (pObject.GetComponent<Terrain>() != null)
			{
				Terrain t = pObject.GetComponent<Terrain>();
				t.heightmapPixelError *= 5;
				t.basemapDistance *= 0.3f; //300 if its 1000 by default
				if (Camera.main != null)
				{
					t.treeDistance = Mathf.Min(t.treeDistance, Camera.main.farClipPlane * 0.7f);
				}
				t.treeBillboardDistance = t.treeDistance * 0.5f;
				t.detailObjectDistance = Mathf.Min(t.detailObjectDistance, t.treeDistance * 0.5f);
				t.treeMaximumFullLODCount = (Int32)(t.treeMaximumFullLODCount * 0.15f);
				t.detailObjectDensity = 0.075f;
			}
		}
		else if (GUIMySettings.Quality == MyConst.Quality.LEVEL_2)
		{
			if (!GUIMySettings.IsShadowsEnabled)
			{
				Light[] lights = pObject.GetComponentsInChildren<Light>();

				foreach (Light l in lights)
				{
					l.shadows = LightShadows.None;
				}
			}
		}
	}
}
