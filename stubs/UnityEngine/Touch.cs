// Stand-in for UnityEngine.Touch (engine): one finger on the screen in a frame. Its values are set by
// the start program (see Input.SetTouchesForNextFrame).
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }
}
