// Stands in for UnityEngine.LayerMask: the fixed layer names of the project.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Only these names exist; Unity reads them from project settings.
        /// </summary>
        static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain" };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_layers, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }
}
