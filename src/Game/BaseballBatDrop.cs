using UnityEngine;

namespace Game
{
    /// <summary>
    /// The bat a batter lets go of when he starts running: one object per game, shown where the
    /// batter's bat was when it is dropped and hidden again when the play is reset.
    /// </summary>
    public class BaseballBatDrop : MonoBehaviour
    {
        /// <summary>
        /// Which drop the batter's animation made (its animation event's number).
        /// </summary>
        private int _dropId;

        private void Awake()
        {
            Reset();
        }

        /// <summary>
        /// Reports its end to the player factory that made it, as the ball and the bases do.
        /// </summary>
        private void OnDestroy()
        {
            if (ManagerSingleton<PlayerFactory>.IsValid())
            {
                ManagerSingleton<PlayerFactory>.Instance.OnInstanceDestroyed(this);
            }
        }

        /// <summary>
        /// Takes the place and orientation of the batter's bat and shows the dropped bat there.
        /// </summary>
        public void Drop(Transform batTransform, int dropId)
        {
            transform.position = batTransform.position;
            transform.rotation = batTransform.rotation;
            _dropId = dropId;
            Utilities.EnableRender(transform, true);
        }

        /// <summary>
        /// Hides the dropped bat.
        /// </summary>
        public void Reset()
        {
            Utilities.EnableRender(transform, false);
        }
    }
}
