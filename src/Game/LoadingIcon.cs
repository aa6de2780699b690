/*
 * Animates a loading indicator as a run of _loadBarNum highlighted sprites that advances one step
 * around the _sprites ring every _loadBarSpeed seconds. It also shows either a loading or a saving
 * label. Awake chooses the label and paints the first run. Update then recolours only the new head
 * sprite and the sprite that drops off the tail.
 */
using UnityEngine;

namespace Game
{
    public class LoadingIcon : MonoBehaviour
    {
        [SerializeField] private bool _showLoadingLabel = true;
        [SerializeField] private UISprite[] _sprites;
        [SerializeField] private UILabel _savingLabel;
        [SerializeField] private UILabel _loadingLabel;
        [SerializeField] private Color _loadColor1 = Color.blue;
        [SerializeField] private Color _loadColor2 = Color.grey;
        [SerializeField] private float _loadBarSpeed = 0.5f;
        [SerializeField] private int _loadBarNum = 3;
        [SerializeField] private bool _showSavingLabel = false;

        //variable member
        private float _timeCounter;
        private int _latestBarIndex;

        public bool ShowLoadingLabel
        {
            get { return _showLoadingLabel; }
            // Each setter updates only its own flag. Setting ShowLoadingLabel to false shows the
            // saving label but leaves _showSavingLabel unchanged.
            set
            {
                _showLoadingLabel = value;
                if (_savingLabel != null) { _savingLabel.gameObject.SetActive(!_showLoadingLabel); }
                if (_loadingLabel != null) { _loadingLabel.gameObject.SetActive(_showLoadingLabel); }
            }
        }

        public bool ShowSavingLabel
        {
            get { return _showSavingLabel; }
            set
            {
                _showSavingLabel = value;
                if (_savingLabel != null) { _savingLabel.gameObject.SetActive(_showSavingLabel); }
                if (_loadingLabel != null) { _loadingLabel.gameObject.SetActive(!_showSavingLabel); }
            }
        }

        protected void Awake()
        {
            // The loading label takes precedence when both flags are set in the inspector.
            if (_showLoadingLabel == true)
            {
                ShowLoadingLabel = true;
            }
            else if (_showSavingLabel == true)
            {
                ShowSavingLabel = true;
            }
            else
            {
                if (_savingLabel != null) { _savingLabel.gameObject.SetActive(false); }
                if (_loadingLabel != null) { _loadingLabel.gameObject.SetActive(false); }
            }

            // A run longer than the ring falls back to a single highlighted sprite.
            if (_loadBarNum > _sprites.Length)
            {
                _loadBarNum = 1;
            }

            _timeCounter = Time.fixedTime;
            _latestBarIndex = 0;
            for (int i = 0; i < _sprites.Length; i++)
            {
                if (i < _loadBarNum)
                {
                    _sprites[i].color = _loadColor1;
                    // Ends on the last highlighted index, _loadBarNum - 1, which is the head that
                    // Update advances from.
                    _latestBarIndex = i;
                }
                else
                {
                    _sprites[i].color = _loadColor2;
                }
            }
        }

        protected void Update()
        {
            if ((Time.fixedTime - _timeCounter) > _loadBarSpeed)
            {
                _timeCounter = Time.fixedTime;
                _latestBarIndex += 1;
                if (_latestBarIndex >= _sprites.Length)
                {
                    _latestBarIndex = 0;
                }

                int index = _latestBarIndex;
                // Walks back _loadBarNum steps from the new head, wrapping around, to find the
                // sprite leaving the run. With 8 sprites and 3 bars, a head moving from 7 to 0
                // gives index 5, which leaves 6, 7 and 0 highlighted.
                for (int i = 0; i < _loadBarNum; i++)
                {
                    index -= 1;
                    if (index < 0)
                    {
                        index = _sprites.Length - 1;
                    }
                }

                _sprites[_latestBarIndex].color = _loadColor1;
                _sprites[index].color = _loadColor2;
            }
        }
    }
}
