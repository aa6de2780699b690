// Stand-in for UnityEngine.AnimatorCullingMode (engine): when an Animator animates.
namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        BasedOnRenderers = 1,
        CullCompletely = 2
    }
}
