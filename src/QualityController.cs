/*
 * Acts once in Awake on the chosen quality. With DESTROY_ON_LOW_QUALITY set and quality at
 * LEVEL_0, the whole object is destroyed at once. Otherwise only this component removes itself.
 * removeOutline swaps outline toon shaders on child renderers for matching shaders without an
 * outline.
 */
using UnityEngine;

/// <summary>
/// Disables attached game object if the correct quality setting is selected.
/// Or calls some functions.
/// Or disable container and all containees if correct quality setting is selected.
/// </summary>
public class QualityController : MonoBehaviour
{
    public bool DESTROY_ON_MOBILE_LOW_QUALITY;

    public bool DESTROY_ON_MOBILE;
    public bool DESTROY_ON_LOW_QUALITY;

    public bool REMOVE_OUTLINE_ON_MOBILE;

    public bool REMOVE_LIGHT_ON_MOBILE;

    public bool BASEMAP_ONLY_ON_MOBILE_MEDIUM_QUALITY;

    public float FAR_PLANE_ON_MOBILE_MEDIUM_QUALITY = -1f;

	// Use this for initialization
	void Awake ()
    {
        // destroy?
        if (DESTROY_ON_LOW_QUALITY && GUIMySettings.Quality == MyConst.Quality.LEVEL_0)
        {
            // DestroyImmediate removes the object within Awake, and return skips Destroy(this) on
            // a component that is already gone.
            DestroyImmediate(gameObject);
            return;
        }

        Destroy(this);
	}

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset. It clears four flags
    /// and leaves the other flags and the far plane value as they are.
    /// </summary>
    public void Reset()
    {
        DESTROY_ON_MOBILE_LOW_QUALITY = false;
        DESTROY_ON_MOBILE = false;
        DESTROY_ON_LOW_QUALITY = false;
        REMOVE_OUTLINE_ON_MOBILE = false;
    }

    private void removeOutline()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in renderers)
        {
            // Renderer.materials gives per-renderer instances, so the shader swap does not change
            // the shared material assets.
            Material[] materials = rend.materials;

            foreach (Material mat in materials)
            {
                string shaderName = null;
                if (mat.shader.name == "Toon/Lighted Outline")
                {
                    shaderName = "Toon/Lighted";
                }
                else if (mat.shader.name == "Toon/Lighted Outline Bumped")
                {
                    shaderName = "Toon/Lighted Bumped";
                }
                else if (mat.shader.name == "Toon/Lighted Outline Color" || mat.shader.name == "Toon/Unlit Outline Color")
                {
                    shaderName = "VertexLit Simple";
                }

                if (shaderName != null)
                {
                    mat.shader = Shader.Find(shaderName);

                    // Logs both the requested name and the resulting shader name when the
                    // replacement cannot run on this hardware.
                    if (!mat.shader.isSupported)
                    {
                        Debug.LogError("Shader(" + shaderName + "-" + mat.shader.name + ") not found or not supported");
                    }
                }
            }
        }
    }
}
