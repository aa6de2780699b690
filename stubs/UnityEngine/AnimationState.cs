// Stand-in for UnityEngine.AnimationState (engine, legacy animation): the play state of one clip of an
// Animation. Nothing moves: the values are held.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool enabled { get; set; }

        public float time { get; set; }

        public float speed { get; set; } = 1f;
    }
}
