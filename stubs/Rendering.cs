// Stand-in for Unity's rendering types (renderers, sprites, textures, meshes, materials, shaders,
// particles, canvas, Gizmos, GUI): nothing is drawn; values are kept. Only what the game's
// scripts use. State a prefab must carry over to its Instantiate copy lives in serialized fields.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight
    }

    // ---- assets -------------------------------------------------------------------------------

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        /// <summary>Every name is found: the same Shader object for the same name.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader shader;
            if (!found.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                found[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private int m_RenderQueue = 2000;

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>Copies shader, colour, render queue and name (a null source gives a default material).</summary>
        public Material(Material source)
        {
            if (source == null) return;
            m_Shader = source.m_Shader;
            m_Color = source.m_Color;
            m_RenderQueue = source.m_RenderQueue;
            name = source.name;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int renderQueue { get { return m_RenderQueue; } set { m_RenderQueue = value; } }
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width;
        [SerializeField] protected int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    /// <summary>Holds real pixels (row by row from the bottom, as Unity): GlassEdge measures its mask from them.</summary>
    public class Texture2D : Texture
    {
        [SerializeField] private Color[] m_Pixels;

        /// <summary>A new texture is fully transparent (0,0,0,0).</summary>
        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D: negative size");
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>Coordinates outside the texture are clamped to its edge.</summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return new Color(0, 0, 0, 0);
            x = Math.Max(0, Math.Min(m_Width - 1, x));
            y = Math.Max(0, Math.Min(m_Height - 1, y));
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        /// <summary>The block row by row from its bottom row; a block outside the texture throws.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 ||
                x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture2D.GetPixels: rectangle is out of bounds");
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(m_Pixels, (y + row) * m_Width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture");
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        /// <summary>Nothing to upload: pixels are read straight from the kept array.</summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f); // normalized, within rect
        [SerializeField] private float m_PixelsPerUnit = 100f;

        /// <summary>pivot is normalized (0..1 within rect), as in Unity's Sprite.Create.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.m_Pivot = pivot;
            sprite.m_PixelsPerUnit = pixelsPerUnit > 0 ? pixelsPerUnit : 100f;
            sprite.name = texture != null ? texture.name : "";
            return sprite;
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        internal Vector2 normalizedPivot { get { return m_Pivot; } }

        /// <summary>Size in world units (rect / pixelsPerUnit), local to the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                float w = m_Rect.width / m_PixelsPerUnit, h = m_Rect.height / m_PixelsPerUnit;
                return new Bounds(new Vector3((0.5f - m_Pivot.x) * w, (0.5f - m_Pivot.y) * h, 0f), new Vector3(w, h, 0f));
            }
        }
    }

    public class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private int[] m_Triangles = new int[0];
        [SerializeField] private Vector2[] m_Uv = new Vector2[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Bounds m_Bounds;

        public Mesh() { }

        internal Mesh(Mesh source)
        {
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Triangles = (int[])source.m_Triangles.Clone();
            m_Uv = (Vector2[])source.m_Uv.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_Bounds = source.m_Bounds;
            name = source.name;
        }

        /// <summary>Get and set copy the array, as in Unity.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        /// <summary>Setting the triangles recalculates the bounds, as Unity does.</summary>
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; RecalculateBounds(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public int vertexCount { get { return m_Vertices.Length; } }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            m_Uv = new Vector2[0];
            m_Normals = new Vector3[0];
            m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            for (int i = 1; i < m_Vertices.Length; i++)
            {
                Vector3 v = m_Vertices[i];
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Nothing is lit: every normal is set facing the camera (0,0,-1).</summary>
        public void RecalculateNormals()
        {
            m_Normals = new Vector3[m_Vertices.Length];
            for (int i = 0; i < m_Normals.Length; i++) m_Normals[i] = new Vector3(0f, 0f, -1f);
        }
    }

    // ---- renderers ----------------------------------------------------------------------------

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";

        // Materials this renderer made for itself (not carried to an Instantiate copy, which
        // makes its own on first access, as in Unity).
        [NonSerialized] private List<Material> owned;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value ?? "Default"; } }

        bool Owns(Material m)
        {
            if (owned == null) return false;
            foreach (Material o in owned) if (ReferenceEquals(o, m)) return true;
            return false;
        }

        void Own(Material m)
        {
            if (m == null) return;
            if (owned == null) owned = new List<Material>();
            if (!Owns(m)) owned.Add(m);
        }

        Material Instanced(int i)
        {
            Material m = m_Materials[i];
            if ((object)m != null && !Owns(m))
            {
                Material copy = new Material(m);
                copy.name = m.name + " (Instance)";
                m_Materials[i] = copy;
                Own(copy);
                m = copy;
            }
            return m;
        }

        /// <summary>The shared material, no copy.</summary>
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>As Unity: the first read makes this renderer its own copy of the shared
        /// material ("name (Instance)"), so changes do not reach other renderers. A material set
        /// here is used as is.</summary>
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instanced(0) : null; }
            set { sharedMaterial = value; Own(value); }
        }

        /// <summary>Copies of the array; its materials are this renderer's own (as material).</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Instanced(i);
                return (Material[])m_Materials.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in m_Materials) Own(m);
            }
        }

        /// <summary>World bounds; a plain renderer has a point at its position.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The axis-aligned world box around a local rectangle at z 0.</summary>
        internal Bounds WorldBoundsOfLocalRect(float x0, float y0, float x1, float y1)
        {
            Transform t = transform;
            Vector3[] corners =
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)), t.TransformPoint(new Vector3(x1, y1, 0f)),
            };
            Vector3 min = corners[0], max = corners[0];
            for (int i = 1; i < corners.Length; i++)
            {
                Vector3 c = corners[i];
                min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
                max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Vector2 m_Size;
        [SerializeField] private SpriteDrawMode m_DrawMode = SpriteDrawMode.Simple;
        [SerializeField] private SpriteMaskInteraction m_MaskInteraction = SpriteMaskInteraction.None;

        /// <summary>Setting a sprite in Simple mode (or while no size is set) takes the sprite's size.</summary>
        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                if ((object)value != null && (m_DrawMode == SpriteDrawMode.Simple || (m_Size.x == 0f && m_Size.y == 0f)))
                {
                    Vector3 s = value.bounds.size;
                    m_Size = new Vector2(s.x, s.y);
                }
            }
        }

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        public SpriteDrawMode drawMode { get { return m_DrawMode; } set { m_DrawMode = value; } }
        public SpriteMaskInteraction maskInteraction { get { return m_MaskInteraction; } set { m_MaskInteraction = value; } }

        /// <summary>The box of size (around the sprite's pivot, centre without a sprite) through
        /// the transform's position, rotation and lossy scale.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector2 pivot = (object)m_Sprite != null ? m_Sprite.normalizedPivot : new Vector2(0.5f, 0.5f);
                float x0 = -pivot.x * m_Size.x, y0 = -pivot.y * m_Size.y;
                return WorldBoundsOfLocalRect(x0, y0, x0 + m_Size.x, y0 + m_Size.y);
            }
        }
    }

    public class SpriteMask : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private int m_FrontSortingOrder;
        [SerializeField] private int m_BackSortingOrder;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public int frontSortingOrder { get { return m_FrontSortingOrder; } set { m_FrontSortingOrder = value; } }
        public int backSortingOrder { get { return m_BackSortingOrder; } set { m_BackSortingOrder = value; } }

        public override Bounds bounds
        {
            get
            {
                if ((object)m_Sprite == null) return base.bounds;
                Bounds b = m_Sprite.bounds;
                return WorldBoundsOfLocalRect(b.min.x, b.min.y, b.max.x, b.max.y);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        /// <summary>The mesh's local bounds (of the MeshFilter beside it) through the transform.</summary>
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                if ((object)mesh == null) return base.bounds;
                Bounds b = mesh.bounds;
                return WorldBoundsOfLocalRect(b.min.x, b.min.y, b.max.x, b.max.y);
            }
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        [NonSerialized] private Mesh ownMesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        /// <summary>As Unity: the first read gives this filter its own copy of the shared mesh (a
        /// new empty mesh when there is none); later reads return that copy.</summary>
        public Mesh mesh
        {
            get
            {
                if ((object)m_Mesh != null && ReferenceEquals(m_Mesh, ownMesh)) return m_Mesh;
                Mesh copy = (object)m_Mesh != null ? new Mesh(m_Mesh) : new Mesh();
                if ((object)m_Mesh != null) copy.name = m_Mesh.name + " Instance";
                m_Mesh = copy;
                ownMesh = copy;
                return copy;
            }
            set { m_Mesh = value; ownMesh = value; }
        }
    }

    // ---- particles ----------------------------------------------------------------------------

    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        [NonSerialized] private bool m_Playing;

        /// <summary>Played systems stay playing until Stop (no particles are simulated).</summary>
        public bool isPlaying { get { return m_Playing; } }

        /// <summary>Plays this system and, as Unity does by default, the systems below it.</summary>
        public void Play(bool withChildren = true)
        {
            if (withChildren)
                foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>()) ps.m_Playing = true;
            m_Playing = true;
        }

        public void Stop(bool withChildren = true)
        {
            if (withChildren)
                foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>()) ps.m_Playing = false;
            m_Playing = false;
        }

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>A view of the system's main settings; writes go to the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor
            {
                get { return system.m_StartColor; }
                set { system.m_StartColor = value; }
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public Color colorMin;
            public Color colorMax;

            public MinMaxGradient(Color color) { this.color = color; colorMin = color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) { color = max; colorMin = min; colorMax = max; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    // ---- canvas -------------------------------------------------------------------------------

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        /// <summary>False makes every Selectable below it not interactable (Selectable.IsInteractable).</summary>
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    // ---- immediate-mode drawing -----------------------------------------------------------------

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>Texts drawn by GUI.Label since the host last cleared the list (it clears it
        /// each frame before OnGUI, and prints it on `screen`).</summary>
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text) { labels.Add(text ?? ""); }
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text ?? ""); }
    }
}
