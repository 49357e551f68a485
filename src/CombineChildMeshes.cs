/*
 * Merges the meshes of child objects that share one material into one new object per material, so
 * each group renders with a single material. Start first groups CombineInstance entries by
 * material and removes the renderer and filter from each child it takes. It then builds one object
 * tagged "Combined" for each group. Children with more than one material are skipped with a
 * warning and keep their own renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineChildMeshes : MonoBehaviour 
{
    void Start()
    {
        // sort meshes by materials
        Dictionary<Material, List<CombineInstance>> materialToCombineBunch = new Dictionary<Material, List<CombineInstance>>();
        Dictionary<string, Material> materialNameToMaterial = new Dictionary<string, Material>();
        foreach (MeshFilter child in GetComponentsInChildren<MeshFilter>())
        {
            GameObject childGameObject = child.gameObject;

            MeshRenderer childMeshRenderer = childGameObject.GetComponent<MeshRenderer>();

            if (childMeshRenderer == null)
            {
                continue;
            }

            Material[] sharedMaterials = childMeshRenderer.sharedMaterials;
            if (sharedMaterials.Length > 1)
            {
                Debug.LogWarning("CombineChildMeshes: could not combine mesh because it has multiple materials. " + childGameObject.name);
                continue;
            }

            Material material = sharedMaterials[0];
            // Materials are matched by name, so two distinct materials with the same name fall
            // into one group, rendered with the first one seen.
            if (!materialNameToMaterial.ContainsKey(material.name))
            {
                materialNameToMaterial.Add(material.name, material);
                materialToCombineBunch.Add(material, new List<CombineInstance>());
            }
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = child.sharedMesh;
            // localToWorldMatrix bakes world positions into the vertices; the new object sits at
            // the origin, so the merged mesh appears where the children were.
            combineInstance.transform = childGameObject.transform.localToWorldMatrix;
            materialToCombineBunch[materialNameToMaterial[material.name]].Add(combineInstance);

            Destroy(childMeshRenderer);
            Destroy(childGameObject.GetComponent<MeshFilter>());
        }

        // combine meshes
        foreach (KeyValuePair<Material, List<CombineInstance>> materialToBunch in materialToCombineBunch)
        {
            GameObject combined = new GameObject("_CombMesh");
            // CombineCombinedMeshes finds these objects later by this tag.
            combined.tag = "Combined";
            MeshFilter meshFilter = combined.AddComponent<MeshFilter>();
            MeshRenderer meshRenderer = combined.AddComponent<MeshRenderer>();

            meshFilter.mesh = new Mesh();
            meshFilter.mesh.CombineMeshes(materialToBunch.Value.ToArray());

            meshRenderer.sharedMaterial = materialToBunch.Key;
        }
    }
}
