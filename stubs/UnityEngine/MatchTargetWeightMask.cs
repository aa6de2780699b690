// Stand-in for UnityEngine.MatchTargetWeightMask (engine): how much of a target Animator.MatchTarget matches.
namespace UnityEngine
{
    public struct MatchTargetWeightMask
    {
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            this.positionXYZWeight = positionXYZWeight;
            this.rotationWeight = rotationWeight;
        }

        public Vector3 positionXYZWeight { get; set; }

        public float rotationWeight { get; set; }
    }
}
