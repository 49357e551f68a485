// Stands in for UnityEngine's rendering components and settings as plain state holders (nothing is drawn):
// renderers, materials, shaders, meshes, lights, projectors, quality, fog, gizmos and cloth.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_materials = new Material[0];
        bool m_instanced;

        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                Material[] m = m_materials.Length > 0 ? (Material[])m_materials.Clone() : new Material[1];
                m[0] = value;
                m_materials = m;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = (Material[])(value ?? new Material[0]).Clone(); m_instanced = false; }
        }

        /// <summary>The first material, copied for this renderer on first use (as Unity does).</summary>
        public Material material
        {
            get { return materials.Length > 0 ? m_materials[0] : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_instanced)
                {
                    Material[] m = m_materials.Length > 0 ? new Material[m_materials.Length] : new Material[1];
                    for (int i = 0; i < m.Length; i++)
                        m[i] = i < m_materials.Length && m_materials[i] != null ? new Material(m_materials[i]) : new Material();
                    m_materials = m;
                    m_instanced = true;
                }
                return (Material[])m_materials.Clone();
            }
            set { sharedMaterials = value; m_instanced = true; }
        }

        /// <summary>World bounds of the mesh (MeshFilter or skinned mesh); a point at the position without one.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = this is SkinnedMeshRenderer s ? s.sharedMesh : filter != null ? filter.sharedMesh : null;
                return mesh != null ? mesh.bounds.ToWorld(transform) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        /// <summary>
        /// Always true in this stub, whereas Unity reports whether the shader can run on the
        /// current graphics hardware.
        /// </summary>
        public bool isSupported => true;

        /// <summary>Every shader name is known: one Shader object per name.</summary>
        public static Shader Find(string name)
        {
            // Unity returns null for a shader name it cannot find, but here any name, even a
            // misspelled one, yields a Shader, cached so the same name always gives the same
            // object.
            if (!s_shaders.TryGetValue(name, out Shader s)) s_shaders[name] = s = new Shader(name);
            return s;
        }

        /// <summary>Nothing renders, so nothing reads it.</summary>
        public static void SetGlobalFloat(string propertyName, float value) { }
    }

    /// <summary>A shader and its named properties.</summary>
    public class Material : Object
    {
        Dictionary<string, object> m_props = new Dictionary<string, object>();
        object m_propsOwner;

        public Shader shader;
        public Vector2 mainTextureOffset;

        internal Material() { shader = Shader.Find("Diffuse"); }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
            m_props = new Dictionary<string, object>(source.m_props);
            m_propsOwner = this;
        }

        public Color color
        {
            get { return m_props.TryGetValue("_Color", out object v) ? (Color)v : Color.white; }
            set { Set("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return m_props.TryGetValue("_MainTex", out object v) ? (Texture)v : null; }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture value) { Set(propertyName, value); }

        // Copies made field by field (Instantiate) get their own property table on their first write.
        void Set(string propertyName, object value)
        {
            if (!ReferenceEquals(m_propsOwner, this))
            {
                m_props = new Dictionary<string, object>(m_props);
                m_propsOwner = this;
            }
            m_props[propertyName] = value;
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    /// <summary>Only a mesh's bounds are kept: nothing is drawn.</summary>
    public class Mesh : Object
    {
        public Bounds bounds;

        /// <summary>This mesh becomes the union of the meshes (their bounds transformed by their matrices).</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            bool first = true;
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                Bounds b = ci.mesh.bounds;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = ci.transform.MultiplyPoint3x4(b.center + Vector3.Scale(b.extents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f)));
                    if (first) bounds = new Bounds(p, Vector3.zero); else bounds.Encapsulate(p);
                    first = false;
                }
            }
        }

        internal Mesh Copy() => new Mesh { name = name + " Instance", bounds = bounds };
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_mesh;
        bool m_instanced;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_instanced = false; } }

        /// <summary>This filter's own mesh: the shared one is copied on first use (an empty one is made if there is none).</summary>
        public Mesh mesh
        {
            get
            {
                if (!m_instanced)
                {
                    m_mesh = m_mesh != null ? m_mesh.Copy() : new Mesh();
                    m_instanced = true;
                }
                return m_mesh;
            }
            set { m_mesh = value; m_instanced = true; }
        }
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public LightShadows shadows = LightShadows.None;
        public int cullingMask = -1;
    }

    public class Projector : Behaviour
    {
        public Material material;
        public float fieldOfView = 60f;
        public float aspectRatio = 1f;
        public bool orthographic;
        public float orthographicSize = 10f;
    }

    /// <summary>Three quality levels, 0..2.</summary>
    public static class QualitySettings
    {
        static int s_level = 2;

        public static int antiAliasing;

        public static int GetQualityLevel() => s_level;
        /// <summary>
        /// applyExpensiveChanges is ignored here, and only the clamped level number is stored,
        /// whereas in Unity the argument decides whether costly settings changes are applied.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_level = Mathf.Clamp(index, 0, 2); }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
    }

    /// <summary>Nothing is drawn, so there is nothing to batch.</summary>
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }

    /// <summary>Nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public class Cloth : Component
    {
        public bool enabled = true;
    }

    public class InteractiveCloth : Cloth
    {
    }
}
