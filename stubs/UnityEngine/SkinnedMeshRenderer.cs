// Stand-in for UnityEngine.SkinnedMeshRenderer (engine): draws a mesh bent by bones. Nothing is drawn:
// the mesh, bones and blend shape weights are held.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> m_BlendShapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }

        public Transform[] bones { get; set; } = new Transform[0];

        public Transform rootBone { get; set; }

        public void SetBlendShapeWeight(int index, float value) => m_BlendShapeWeights[index] = value;

        public float GetBlendShapeWeight(int index) => m_BlendShapeWeights.TryGetValue(index, out float v) ? v : 0f;
    }
}
