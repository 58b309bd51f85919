// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>A placeholder shader of that name, the same object for the same name.</summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out var shader) || shader == null)
                s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class ShaderVariantCollection : Object
    {
        public void WarmUp() { }
    }

    /// <summary>Keeps named shader properties (floats, ints, colours, vectors, textures); draws nothing.</summary>
    public class Material : Object
    {
        private Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        private Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetFloat(string name, float value) => m_Properties[name] = value;
        public void SetInteger(string name, int value) => m_Properties[name] = value;
        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public void SetVector(string name, Vector4 value) => m_Properties[name] = value;
        public void SetTexture(string name, Texture value) => m_Properties[name] = value;

        public float GetFloat(string name) => Get<float>(name);
        public int GetInteger(string name) => Get<int>(name);
        public Color GetColor(string name) => Get<Color>(name);
        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public Texture GetTexture(string name) => Get<Texture>(name);

        private T Get<T>(string name) => m_Properties.TryGetValue(name, out var value) && value is T typed ? typed : default;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => m_Properties[name] = value;
        public float GetFloat(string name) => m_Properties.TryGetValue(name, out var value) && value is float f ? f : 0f;
    }

    /// <summary>
    /// Keeps its materials. Reading <see cref="material"/>/<see cref="materials"/> first gives this
    /// renderer its own copies of the shared ones, so setting values on them leaves the assets alone.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_OwnsMaterials;
        private readonly Dictionary<int, MaterialPropertyBlock> m_Blocks = new Dictionary<int, MaterialPropertyBlock>();

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => sharedMaterials = Replaced(value);
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_OwnsMaterials = false; }
        }

        public Material material
        {
            get { var all = materials; return all.Length > 0 ? all[0] : null; }
            set { m_Materials = Replaced(value); m_OwnsMaterials = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_OwnsMaterials)
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null)
                            m_Materials[i] = new Material(m_Materials[i]);
                m_OwnsMaterials = true;
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; m_OwnsMaterials = true; }
        }

        private Material[] Replaced(Material first)
        {
            var copy = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
            copy[0] = first;
            return copy;
        }

        /// <summary>Copies the block's values; index -1 applies to the whole renderer.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) => SetPropertyBlock(properties, -1);

        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            var copy = new MaterialPropertyBlock();
            foreach (var pair in properties.m_Properties)
                copy.m_Properties[pair.Key] = pair.Value;
            m_Blocks[materialIndex] = copy;
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties) => GetPropertyBlock(properties, -1);

        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            properties.m_Properties.Clear();
            if (m_Blocks.TryGetValue(materialIndex, out var block))
                foreach (var pair in block.m_Properties)
                    properties.m_Properties[pair.Key] = pair.Value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum TextAlignment { Left, Center, Right }

    /// <summary>Editor/IMGUI event; only named by the game.</summary>
    public sealed class Event { }
}
