/*
 * Loads rider models for replays. InstantiatePlayerGhost picks the model from the stored
 * single-player character, loads it at the current quality setting, and points the main camera's
 * CameraFollow at the model's hips bone in replay-cinematic state. The loader sets the quality
 * level around instantiation, puts the whole model on the ignore-raycast layer, turns colliders
 * off for negative quality, and adds a blob shadow unless told not to.
 */
using UnityEngine;

/// <summary>
/// Utility functions for player-related business.
/// Just for some ugly-code optimization, i dont use a proper "Player.cs".
/// </summary>
public static class UtilityPlayer
{
    ///<summary>creates and initializes a player-ghost for replay-cinematic</summary>
    public static GameObject InstantiatePlayerGhost()
    {
        string modelResourcePath = DatabaseHelper.GetModelResourcePath(DB.GetInt(DBVars.CharacterIDSinglePlayer));
        GameObject playerGhost = InstantiatePlayerModel(modelResourcePath, GUIMySettings.Quality);
        // Needs a main camera that has a CameraFollow; otherwise this is a null reference.
        CameraFollow cameraFollow = Camera.main.GetComponent<CameraFollow>();
        cameraFollow.target = PlayerAnimationHelper.GetHipsBone(playerGhost);
        cameraFollow.cameraState = CameraFollow.State.ReplayCinematic;
        return playerGhost;
    }

    ///<summary>instantiates a player-model</summary>
    ///<param name="pMaterialQuality"> -1 => Graphic.RenderMode.NOTHING, [0..3] => MaterialQuality</param>
    public static GameObject InstantiatePlayerModel(string pModelResourcePath, int pMaterialQuality)
    {
        // This overload always keeps the blob shadow on.
        return InstantiatePlayerModel(pModelResourcePath, pMaterialQuality, false);
    }

    ///<summary>instantiates a player-model</summary>
    ///<param name="pMaterialQuality"> -1 => Graphic.RenderMode.NOTHING, [0..3] => MaterialQuality</param>
    public static GameObject InstantiatePlayerModel(string pModelResourcePath, int pMaterialQuality, bool pDisableBlobShadow)
    {
        if (pMaterialQuality < 0)
        {
            QL_PrefabQualityLoader.CustomQualityLevel = 0; // set highest quality, to avoid textures being null prematurely
        }

        // The cast expects the resource at this path to be a GameObject prefab.
        GameObject playerPrefab = (GameObject)Object.Instantiate(Resources.Load(pModelResourcePath));

        if (pMaterialQuality < 0)
            QL_PrefabQualityLoader.CustomQualityLevel = -1; // negative quality => render nothing

        //make player none-raycast-hittable
        int ignoreRaycastLayerInt = MyConst.Layers.IGNORE_RAYCAST;
        // With the default arguments this skips inactive children, so they keep their layer.
        Transform[] allTransforms = playerPrefab.GetComponentsInChildren<Transform>();
        foreach (Transform t in allTransforms)
            t.gameObject.layer = ignoreRaycastLayerInt;
        // in portal editor we have other raycast layers, and hence no Colliders left.
        if (pMaterialQuality < 0)
        {
            // Only active colliders are found here, so inactive ones stay enabled.
            Collider[] allColliders = playerPrefab.GetComponentsInChildren<Collider>();
            foreach (Collider c in allColliders)
            {
                c.enabled = false; //GUI-avatar has no colliders
                c.isTrigger = true;
            }
        }

        // The test is for exactly -1. A quality of -2 passes the negative checks above and still
        // gets a blob shadow.
        if (pMaterialQuality != -1 && !pDisableBlobShadow)
        {
            GameObject blob = UtilityQuality.HandleBlobShadow(playerPrefab.transform);
            if (blob != null) // will be null in LOW-Qualities 
            {
                blob.AddComponent<FreezeLocalPosition>();
            }
        }

        return playerPrefab;
    }

    ///<summary>creates and initializes a player object from configuration string</summary>
    public static GameObject InstantiatePedestrianModel(string pGeneratorConfig)
    {
        // The config is ignored; every caller gets null.
        Debug.LogWarning("TODO: remove all pedestrian code");
        return null; 
    }
}
