// Stand-in for Unity's renderers, materials, shaders, lights, sprites and meshes: state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        private Material[] mats = new Material[0];

        // As in Unity: reading `materials` gives this renderer its own copy of each material it does not own yet,
        // so changing one (materials[0].color = c) changes only this renderer. Setting keeps the given materials.
        public Material[] materials
        {
            get
            {
                var own = new Material[mats.Length];
                for (int i = 0; i < mats.Length; i++)
                    own[i] = mats[i] == null || mats[i].owner == this ? mats[i]
                        : new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
                mats = own;
                return (Material[])own.Clone();
            }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader here, made and kept on first use; Unity's Shader.Find returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!known.TryGetValue(name, out var shader))
                known[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public Material(Shader shader) { this.shader = shader; name = ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }

        public void CopyPropertiesFromMaterial(Material source)
        {
            color = source.color;
            keywords.Clear();
            keywords.UnionWith(source.keywords);
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class LensFlare : Behaviour { }

    public class Sprite : Object { }

    public class Mesh : Object { }
}
