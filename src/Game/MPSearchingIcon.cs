/*
 * Animates a row of sprites as a block of lit bars that moves along the row. Awake colors the
 * first _loadBarNum sprites with the primary color and the rest with the secondary color. Each
 * time more than _loadBarSpeed seconds of fixed time have passed, Update paints the next sprite in
 * the primary color, wrapping to index 0, and paints the sprite _loadBarNum places behind it in
 * the secondary color, so the block keeps its length as it rotates.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Handles the animation of the 3-bar Loading icon when searching for games in Multiplayer.
    /// </summary>
    public class MPSearchingIcon : MonoBehaviour
    {
        [SerializeField] private UISprite[] _sprites;
        [SerializeField] private Color _loadColor1 = Color.blue;
        [SerializeField] private Color _loadColor2 = Color.grey;
        [SerializeField] private float _loadBarSpeed = 0.5f;
        [SerializeField] private int _loadBarNum = 3;

        private float _timeCounter;
        private int _latestBarIndex;

        protected void Awake()
        {
            // If more bars are asked for than there are sprites, the lit block shrinks to a single
            // bar instead of indexing past the array.
            if (_loadBarNum > _sprites.Length)
            {
                _loadBarNum = 1;
            }

            _timeCounter = Time.fixedTime;
            _latestBarIndex = 0;

            for (int barIndex = 0; barIndex < _sprites.Length; barIndex++)
            {
                if (barIndex < _loadBarNum)
                {
                    _sprites[barIndex].color = _loadColor1;
                    // After the loop this holds _loadBarNum - 1, the head of the lit block that
                    // Update advances from.
                    _latestBarIndex = barIndex;
                }
                else
                {
                    _sprites[barIndex].color = _loadColor2;
                }
            }
        }

        protected void Update()
        {
            // Switch the colors when enough time has passed
            if (Time.fixedTime - _timeCounter > _loadBarSpeed)
            {
                _timeCounter = Time.fixedTime;
                _latestBarIndex++;

                if (_latestBarIndex >= _sprites.Length)
                {
                    _latestBarIndex = 0;
                }

                // Find the tail end sprite index and set it to the secondary color
                int markForResetIndex = _latestBarIndex;
                // Stepping back _loadBarNum times with wraparound finds the bar that just left the
                // block. With 5 sprites, 3 bars and the head moving from 4 to 0, the index goes 4,
                // 3, 2, so bar 2 is reset and 3, 4, 0 stay lit.
                for (int i = 0; i < _loadBarNum; i++)
                {
                    markForResetIndex--;
                    if (markForResetIndex < 0)
                    {
                        markForResetIndex = _sprites.Length - 1;
                    }
                }

                _sprites[_latestBarIndex].color = _loadColor1;
                _sprites[markForResetIndex].color = _loadColor2;
            }
        }
    }
}
