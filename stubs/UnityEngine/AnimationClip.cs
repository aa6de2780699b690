// Stand-in for UnityEngine.AnimationClip (engine): an animation clip. Its curves are art and absent; a
// clip asset (object form of AssetJson.cs) holds its name, length in seconds and the events on it,
// which an Animation playing it sends (see Animation.cs):
//   { "type": "UnityEngine.AnimationClip", "name": "Swoosh", "fields": { "length": 0.3,
//     "events": [ { "time": 0.3, "functionName": "OnAnimationCallback", "intParameter": 0 } ] } }
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }

        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }
}
