// Stand-in for UnityEngine.Material (engine): a shader with values. Nothing is drawn: the shader and the
// named colours, textures, offsets, scales and numbers are held. color, mainTexture, mainTextureOffset
// and mainTextureScale are the "_Color" and "_MainTex" values, as in the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>The engine compiles the source; here it only names the shader (its first quoted name).</summary>
        public Material(string contents)
        {
            string name = contents ?? "";
            int a = name.IndexOf('"');
            int b = a >= 0 ? name.IndexOf('"', a + 1) : -1;
            shader = Shader.Find(b > a ? name.Substring(a + 1, b - a - 1) : "");
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, Color> kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Texture> kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector2> kv in source.m_Offsets) m_Offsets[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector2> kv in source.m_Scales) m_Scales[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, float> kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
        }

        private Material() : this((Shader)null) { }

        public Shader shader { get; set; }

        /// <summary>
        /// Here the default queue is a fixed 2000 whatever the shader is, while in the engine a
        /// material left at its default takes the queue its shader names.
        /// </summary>
        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset("_MainTex");
            set => SetTextureOffset("_MainTex", value);
        }

        public Vector2 mainTextureScale
        {
            get => GetTextureScale("_MainTex");
            set => SetTextureScale("_MainTex", value);
        }

        public void SetColor(string name, Color value) => m_Colors[name] = value;
        public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;

        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out Texture t) ? t : null;

        public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => m_Offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;

        public void SetTextureScale(string name, Vector2 value) => m_Scales[name] = value;
        public Vector2 GetTextureScale(string name) => m_Scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one;

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float f) ? f : 0f;

        /// <summary>Sets every colour and number held by either material to the blend of the two at t (0..1).</summary>
        public void Lerp(Material start, Material end, float t)
        {
            t = Mathf.Clamp01(t);
            Dictionary<string, Color> colors = new Dictionary<string, Color>();
            foreach (string key in Keys(start.m_Colors, end.m_Colors)) {
                Color a = start.GetColor(key), b = end.GetColor(key);
                colors[key] = new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
            }
            Dictionary<string, float> floats = new Dictionary<string, float>();
            foreach (string key in Keys(start.m_Floats, end.m_Floats)) floats[key] = Mathf.Lerp(start.GetFloat(key), end.GetFloat(key), t);
            foreach (KeyValuePair<string, Color> kv in colors) m_Colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, float> kv in floats) m_Floats[kv.Key] = kv.Value;
        }

        private static HashSet<string> Keys<T>(Dictionary<string, T> a, Dictionary<string, T> b)
        {
            HashSet<string> keys = new HashSet<string>(a.Keys);
            keys.UnionWith(b.Keys);
            return keys;
        }

        /// <summary>Nothing is drawn, so there is no pass to set up; the pass is there.</summary>
        public bool SetPass(int pass) => true;
    }
}
