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

    /// <summary>A shader and its name; the shader properties set on it are dropped, since nothing is drawn.</summary>
    public class Material : Object
    {
        private Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public Color color { set { } }

        public void SetFloat(string name, float value) { }
        public void SetInteger(string name, int value) { }
        public void SetColor(string name, Color value) { }
        public void SetVector(string name, Vector4 value) { }
        public void SetTexture(string name, Texture value) { }
    }

    /// <summary>Per-renderer shader values, dropped as a material's are.</summary>
    public class MaterialPropertyBlock
    {
        public void SetFloat(string name, float value) { }
    }

    /// <summary>Keeps its materials; since no values are kept on them, its own materials are the shared ones.</summary>
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                var copy = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                copy[0] = value;
                m_Materials = copy;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
        }

        public Material material { get => sharedMaterial; set => sharedMaterial = value; }

        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { }

        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) { }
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
