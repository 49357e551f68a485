// Stands in for UnityEngine.Terrain, TerrainData and SplatPrototype: height fields with real heights,
// alphamaps and splat layers, sampled and ray-cast by the stand-in's physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        static readonly List<Terrain> s_terrains = new List<Terrain>();

        public TerrainData terrainData;
        public bool castShadows = true;
        public float heightmapPixelError = 5f;
        public float basemapDistance = 1000f;
        public float treeDistance = 5000f;
        public float treeBillboardDistance = 50f;
        public float detailObjectDistance = 80f;
        public float detailObjectDensity = 1f;
        public int treeMaximumFullLODCount = 50;

        internal override void OnAddedInternal()
        {
            s_terrains.Remove(this);
            s_terrains.Add(this);
        }

        /// <summary>Enabled terrains with data on active objects, the most recently added last.</summary>
        internal static List<Terrain> Live()
        {
            s_terrains.RemoveAll(t => t == null);
            return s_terrains.FindAll(t => t.enabled && t.terrainData != null && t.gameObject.activeInHierarchy);
        }

        public static Terrain activeTerrain
        {
            get { List<Terrain> live = Live(); return live.Count > 0 ? live[live.Count - 1] : null; }
        }

        /// <summary>A GameObject "Terrain" with a Terrain and a TerrainCollider sharing the data.</summary>
        public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
        {
            GameObject go = new GameObject("Terrain");
            go.AddComponent<Terrain>().terrainData = assignTerrain;
            go.AddComponent<TerrainCollider>().terrainData = assignTerrain;
            return go;
        }

        /// <summary>
        /// Does nothing in this stub, which has no renderer; Unity's Flush makes pending terrain
        /// changes take effect.
        /// </summary>
        public void Flush() { }

        /// <summary>World height and normal of the surface under p; false outside the terrain.</summary>
        internal bool TryGetSurface(Vector3 p, out float height, out Vector3 normal)
        {
            Vector3 pos = transform.position, size = terrainData.size;
            float u = (p.x - pos.x) / size.x, v = (p.z - pos.z) / size.z;
            height = 0f;
            normal = Vector3.up;
            if (!(u >= 0f && u <= 1f && v >= 0f && v <= 1f)) return false;
            height = pos.y + terrainData.GetInterpolatedHeight(u, v);
            normal = terrainData.GetInterpolatedNormal(u, v);
            return true;
        }

        /// <summary>First point where the ray passes from above the surface to below it, by marching and bisection.</summary>
        internal bool RaycastHeightfield(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.up;
            Vector3 size = terrainData.size, pos = transform.position;
            Bounds box = new Bounds(pos + size * 0.5f, size + Vector3.one * 0.02f);
            float t0 = 0f;
            if (!box.Contains(ray.origin) && !box.IntersectRay(ray, out t0, out _)) return false;
            float tEnd = maxDistance;
            Vector3 lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++)
            {
                float d = ray.direction[i];
                if (d > 1e-9f) tEnd = Math.Min(tEnd, (hi[i] - ray.origin[i]) / d);
                else if (d < -1e-9f) tEnd = Math.Min(tEnd, (lo[i] - ray.origin[i]) / d);
            }
            float cell = Math.Min(size.x, size.z) / Math.Max(1, terrainData.heightmapResolution - 1);
            float step = Math.Max(Math.Max(cell * 0.5f, 0.01f), (tEnd - t0) / 20000f);
            bool wasAbove = false;
            float prev = t0;
            for (float t = t0; t <= tEnd + step; t += step)
            {
                float tc = Math.Min(t, tEnd);
                bool above = Above(ray.GetPoint(tc));
                if (wasAbove && !above)
                {
                    float a = prev, b = tc;
                    for (int k = 0; k < 24; k++)
                    {
                        float m = (a + b) * 0.5f;
                        if (Above(ray.GetPoint(m))) a = m; else b = m;
                    }
                    distance = b;
                    TryGetSurface(ray.GetPoint(b), out _, out normal);
                    return distance <= maxDistance;
                }
                wasAbove = above;
                prev = tc;
                if (tc >= tEnd) break;
            }
            return false;
        }

        bool Above(Vector3 p) => !TryGetSurface(p, out float h, out _) || p.y > h;
    }

    /// <summary>Heights are 0..1 of size.y in [z, x] order; alphamaps are [z, x, layer], one layer per splat prototype.</summary>
    public class TerrainData : Object
    {
        Vector3 m_size = new Vector3(32f, 600f, 32f);
        float[,] m_heights = new float[33, 33];
        float[,,] m_alphamaps = new float[16, 16, 0];
        SplatPrototype[] m_splats = new SplatPrototype[0];

        public Vector3 size { get { return m_size; } set { m_size = value; } }

        /// <summary>Rounded up to 2^n+1 within 33..4097; the heights are reset to 0.</summary>
        public int heightmapResolution
        {
            get { return m_heights.GetLength(0); }
            set
            {
                int r = 32;
                while (r + 1 < value && r < 4096) r *= 2;
                m_heights = new float[r + 1, r + 1];
            }
        }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] r = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    r[y, x] = m_heights[yBase + y, xBase + x];
            return r;
        }

        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            for (int y = 0; y < heights.GetLength(0); y++)
                for (int x = 0; x < heights.GetLength(1); x++)
                    m_heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
        }

        /// <summary>Bilinear height in world units at normalized coordinates (0..1, clamped).</summary>
        public float GetInterpolatedHeight(float x, float y)
        {
            int last = heightmapResolution - 1;
            float fx = Mathf.Clamp01(x) * last, fy = Mathf.Clamp01(y) * last;
            int ix = Math.Min((int)fx, last - 1), iy = Math.Min((int)fy, last - 1);
            float tx = fx - ix, ty = fy - iy;
            float h0 = m_heights[iy, ix] + (m_heights[iy, ix + 1] - m_heights[iy, ix]) * tx;
            float h1 = m_heights[iy + 1, ix] + (m_heights[iy + 1, ix + 1] - m_heights[iy + 1, ix]) * tx;
            return (h0 + (h1 - h0) * ty) * m_size.y;
        }

        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            float d = 1f / (heightmapResolution - 1);
            float dx = (GetInterpolatedHeight(x + d, y) - GetInterpolatedHeight(x - d, y)) / (2f * d * m_size.x);
            float dz = (GetInterpolatedHeight(x, y + d) - GetInterpolatedHeight(x, y - d)) / (2f * d * m_size.z);
            return new Vector3(-dx, 1f, -dz).normalized;
        }

        /// <summary>Clamped to 16..2048; the alphamaps are reset (layer 0 full).</summary>
        public int alphamapResolution
        {
            get { return m_alphamaps.GetLength(0); }
            set { m_alphamaps = NewAlphamaps(Mathf.Clamp(value, 16, 2048), alphamapLayers); }
        }

        public int alphamapLayers => m_alphamaps.GetLength(2);

        static float[,,] NewAlphamaps(int res, int layers)
        {
            float[,,] a = new float[res, res, layers];
            if (layers > 0)
                for (int y = 0; y < res; y++)
                    for (int x = 0; x < res; x++)
                        a[y, x, 0] = 1f;
            return a;
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            int layers = alphamapLayers;
            float[,,] r = new float[height, width, layers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers; l++)
                        r[j, i, l] = m_alphamaps[y + j, x + i, l];
            return r;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int layers = Math.Min(alphamapLayers, map.GetLength(2));
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < layers; l++)
                        m_alphamaps[y + j, x + i, l] = map[j, i, l];
        }

        /// <summary>One alphamap layer per prototype: existing layers are kept, added ones are 0 (the first layer ever is 1).</summary>
        public SplatPrototype[] splatPrototypes
        {
            get { return (SplatPrototype[])m_splats.Clone(); }
            set
            {
                m_splats = (SplatPrototype[])(value ?? new SplatPrototype[0]).Clone();
                int res = alphamapResolution, old = alphamapLayers, layers = m_splats.Length;
                if (old == layers) return;
                float[,,] a = NewAlphamaps(res, layers);
                if (old > 0)
                    for (int y = 0; y < res; y++)
                        for (int x = 0; x < res; x++)
                            for (int l = 0; l < layers; l++)
                                a[y, x, l] = l < old ? m_alphamaps[y, x, l] : 0f;
                m_alphamaps = a;
            }
        }
    }

    public class SplatPrototype
    {
        public Texture2D texture;
        public Vector2 tileSize = new Vector2(15f, 15f);
        public Vector2 tileOffset;
    }
}
