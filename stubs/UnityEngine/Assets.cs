// Stand-in for Unity's art, rendering and small engine services. Art and sound are blank
// placeholders that keep only a name; nothing is drawn. PlayerPrefs are kept in a JSON file in
// the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public class Material : Object
    {
        public Color color;
        public Vector2 mainTextureOffset;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }

        /// <summary>Only the main colour, "_Color", is kept; the shader's other colours are not drawn here.</summary>
        public void SetColor(string name, Color value)
        {
            if (name == "_Color") color = value;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 256;
        public virtual int height { get; set; } = 256;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        public RenderTexture(RenderTexture textureToCopy) { name = textureToCopy.name; width = textureToCopy.width; height = textureToCopy.height; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool instanced;

        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }

        /// <summary>Copies the shared materials into this renderer's own on first read, as Unity does.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m));
                instanced = true;
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value; instanced = true; }
        }

        public Material material
        {
            get { if (m_Materials.Length == 0) materials = new[] { new Material() }; return materials[0]; }
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 0.1f;

        /// <summary>
        /// Clear does nothing here, while Unity's TrailRenderer.Clear removes every point of the
        /// trail.
        /// </summary>
        public void Clear() { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool emitting = true;

        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public sealed class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Editor-only drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The bounds are dropped here, while Unity's RangeAttribute keeps them in its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    /// <summary>
    /// Only three of Unity's languages are listed.
    /// </summary>
    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

    public static class PlayerPrefs
    {
        private const string File = "PlayerPrefs.json";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static void DeleteAll() => Values.Clear();
        internal static void Reload() => values = null;
        /// <summary>
        /// Changes reach the file only through Save, while Unity also writes PlayerPrefs to disk
        /// when the application quits.
        /// </summary>
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
    }
}
