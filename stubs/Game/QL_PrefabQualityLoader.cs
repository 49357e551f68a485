// Stands in for the quality loader asset's QL_PrefabQualityLoader: only its quality override setting.
using UnityEngine;

public class QL_PrefabQualityLoader : MonoBehaviour
{
    /// <summary>Material quality that newly instantiated prefabs use (0 = highest, negative = render nothing).</summary>
    public static int CustomQualityLevel;
}
