// Stand-in for Unity's shaders, materials and renderers (engine not available here): colours are kept, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        internal Shader()
        {
        }

        // Every shader name exists here.
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        // Nothing is drawn here: the value has no effect.
        public static void SetGlobalFloat(string name, float value)
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material() : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "Material";
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // Nothing is drawn here: the texture is not kept.
        public void SetTexture(string name, Texture value)
        {
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }
    }

    public class Renderer : Component
    {
        // The shared material; a blank one until a scene or prefab sets it.
        [SerializeField] private Material m_Material = new Material();
        [System.NonSerialized] private bool instanced;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; instanced = false; }
        }

        // As in the engine, the first access makes a copy for this renderer alone.
        public Material material
        {
            get
            {
                if (!instanced && m_Material != null)
                {
                    string copyName = m_Material.name + " (Instance)";
                    m_Material = new Material(m_Material);
                    m_Material.name = copyName;
                    instanced = true;
                }
                return m_Material;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}
