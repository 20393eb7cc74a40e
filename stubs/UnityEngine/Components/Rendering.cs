// Stand-in for Unity's rendering objects: Renderer (with its material property block and shared
// material), SpriteRenderer, MaterialPropertyBlock, Material (colors only), MeshFilter and Mesh
// (bounds only), Texture, Texture2D and Sprite (sizes and rects only), Font (its texture-rebuild
// callback) and Gizmos. They hold state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Shader property values set on one renderer without touching its material.</summary>
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        /// <summary>The color set under that name, else clear black (0, 0, 0, 0).</summary>
        public Color GetColor(string name)
        {
            Color value;
            return m_Colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public bool isEmpty
        {
            get
            {
                return m_Colors.Count == 0;
            }
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Colors.Clear();
            foreach (var pair in other.m_Colors)
            {
                m_Colors[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>A material's colors; a new one has the white "_Color" of Unity's default materials.</summary>
    public sealed class Material : Object
    {
        private readonly MaterialPropertyBlock m_Colors = new MaterialPropertyBlock();

        public Material()
        {
            m_Colors.SetColor("_Color", Color.white);
        }

        /// <summary>The color of that name, else clear black (0, 0, 0, 0).</summary>
        public Color GetColor(string name)
        {
            return m_Colors.GetColor(name);
        }
    }

    public class Renderer : Component
    {
        private readonly MaterialPropertyBlock m_PropertyBlock = new MaterialPropertyBlock();

        [SerializeField]
        private Material m_SharedMaterial = new Material();

        public Material sharedMaterial
        {
            get
            {
                return m_SharedMaterial;
            }
        }

        /// <summary>Copies the values in the block into the renderer's own block.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_PropertyBlock.CopyFrom(properties);
        }

        /// <summary>Replaces what the block holds by the renderer's values.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.CopyFrom(m_PropertyBlock);
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
            }
        }
    }

    public sealed class Mesh : Object
    {
        [SerializeField]
        private Bounds m_Bounds;

        /// <summary>The box around the mesh's vertices, in its local space.</summary>
        public Bounds bounds
        {
            get
            {
                return m_Bounds;
            }
            set
            {
                m_Bounds = value;
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        public Mesh mesh
        {
            get
            {
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
            }
        }
    }

    public class Texture : Object
    {
        [SerializeField]
        private int m_Width;
        [SerializeField]
        private int m_Height;

        internal Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width
        {
            get
            {
                return m_Width;
            }
        }

        public int height
        {
            get
            {
                return m_Height;
            }
        }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>A blank texture of that many pixels.</summary>
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField]
        private Texture2D m_Texture;
        [SerializeField]
        private Rect m_TextureRect;

        private Sprite()
        {
        }

        public Texture2D texture
        {
            get
            {
                return m_Texture;
            }
        }

        /// <summary>The pixels of the texture the sprite shows.</summary>
        public Rect textureRect
        {
            get
            {
                return m_TextureRect;
            }
        }

        /// <summary>A sprite showing the rect of the texture's pixels (the pivot changes nothing here).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null)
            {
                throw new System.ArgumentNullException(nameof(texture));
            }
            if (rect.xMin < 0f || rect.yMin < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                throw new System.ArgumentException("Could not create sprite: the rect lies outside the texture");
            }
            var sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_TextureRect = rect;
            return sprite;
        }
    }

    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();

        /// <summary>Raised when the font's texture has been rebuilt.</summary>
        public event FontTextureRebuildCallback textureRebuildCallback;

        /// <summary>
        /// The host's side (not Unity's API): Unity rebuilds a font's texture when new characters
        /// need room in it and then raises textureRebuildCallback; here the host or a test calls
        /// this to say that happened.
        /// </summary>
        public void RebuildTexture()
        {
            textureRebuildCallback?.Invoke();
        }
    }

    public static class Gizmos
    {
        private static Color s_Color = Color.white;

        public static Color color
        {
            get
            {
                return s_Color;
            }
            set
            {
                s_Color = value;
            }
        }

        /// <summary>Draws nothing: there is no scene view here.</summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
