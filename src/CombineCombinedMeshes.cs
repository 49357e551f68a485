/*
 * Sorts the objects tagged "Combined" into box volumes, then adds a CombineChildMeshes to every
 * volume. A combined object whose renderer bounds lie fully inside a volume is reparented under it
 * and destroyed. Objects that fit no volume get an underscore put in front of their name.
 */
using UnityEngine;

public class CombineCombinedMeshes : MonoBehaviour
{
    public GameObject[] BoundingVolumes = new GameObject[0];

	// Use this for initialization
	void Start () 
    {
        if (BoundingVolumes.Length == 0)
        {
            Debug.LogError("No BoundingVolumes specified!");
            return;
        }

        // put meshes into bounding volumes
        GameObject[] combinedObjects = GameObject.FindGameObjectsWithTag("Combined");
        Bounds[] bounds = new Bounds[BoundingVolumes.Length];
        for (int i = 0; i < bounds.Length; i++)
        {
            // Each box is centered at the volume's position and sized by its localScale, so
            // rotation and parent scale are not taken into account.
            bounds[i] = new Bounds(BoundingVolumes[i].transform.position, BoundingVolumes[i].transform.localScale);
        }

        for (int i = 0; i < combinedObjects.Length; i++)
        {
            for (int j = 0; j < bounds.Length; j++)
            {
                Renderer renderer = combinedObjects[i].renderer;
                // Testing only the min and max corners is enough, since both boxes are
                // axis-aligned and a box lies inside another exactly when both corners do.
                if (bounds[j].Contains(renderer.bounds.min))
                {
                    if (bounds[j].Contains(renderer.bounds.max))
                    {
                        renderer.gameObject.transform.parent = BoundingVolumes[j].transform;
                        Destroy(combinedObjects[i]);
                        combinedObjects[i] = null;
                        // The first volume that contains the object wins, and later volumes are
                        // not checked.
                        break;
                    }
                }
            }

            if (combinedObjects[i] != null)
            {
                combinedObjects[i].name = "_" + combinedObjects[i].name;
            }
        }

        // combine meshes which are in bounding volumes
        for (int i = 0; i < bounds.Length; i++)
        {
            BoundingVolumes[i].AddComponent<CombineChildMeshes>();
        }
	}
}
