// Stand-in for UnityEngine.Renderer (engine): draws its object with materials. Nothing is drawn: the
// materials and settings are held. As in the engine, material/materials give this renderer its own
// copies of the shared materials the first time they are asked for; sharedMaterial(s) give the shared
// ones. A renderer with no material gets a blank one, as missing art does.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private bool[] m_Owned = new bool[0];

        public bool enabled { get; set; } = true;

        public bool receiveShadows { get; set; } = true;

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;

        public int lightmapIndex { get; set; } = -1;

        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) sharedMaterials = new[] { value };
                else
                {
                    m_Materials[0] = value;
                    m_Owned[0] = false;
                }
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Owned = new bool[m_Materials.Length];
            }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) sharedMaterials = new[] { new Material((Shader)null) { name = "Default-Material" } };
                return Own(0);
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++) result[i] = Own(i);
                return result;
            }
            set => sharedMaterials = value;
        }

        /// <summary>The renderer's own copy of material i, made on first use.</summary>
        private Material Own(int i)
        {
            if (!m_Owned[i] && m_Materials[i] != null)
            {
                Material copy = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                m_Materials[i] = copy;
                m_Owned[i] = true;
            }
            return m_Materials[i];
        }
    }
}
