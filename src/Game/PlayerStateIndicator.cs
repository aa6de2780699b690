/*
 * Shows one player's slot in the UI, switching between a joined object and a not-joined object.
 * For a joined player, it also switches between a ready look and a team-selection look.
 * SetPlayerJoined chooses which of the two objects is active. SetPlayerReady restyles the joined
 * object's label, backing sprite, input icon and backing anchor. While the component is active in
 * the hierarchy, that restyle is deferred by a coroutine to the end of the frame; otherwise it is
 * applied at once. Awake fills in the not-joined label, and SetPlatformAtlas swaps the atlas for
 * both input icons.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class PlayerStateIndicator : MonoBehaviour
    {
        [SerializeField]
        private GameObject _playerJoinedObj;

        [SerializeField]
        private GameObject _playerNotJoinedObj;

        [SerializeField]
        private UILabel _playerJoinedLabel;

        [SerializeField]
        private UISprite _playerJoinedBacking;

        [SerializeField]
        private UISprite _playerJoinedInputSprite;

        [SerializeField]
        private UILabel _playerNotJoinedLabel;

        [SerializeField]
        private UISprite _playerNotJoinedInputSprite;

        private static readonly string kReadyBackingSpriteName = "MainButtonReady";
        private static readonly string kNotReadyBackingSpriteName = "MainButtonSelected";
        private static readonly Color kReadyTextColor = new Color(2 / 255f, 30 / 255f, 58 / 255f);
        private static readonly Color kNotReadyTextColor = new Color(2 / 255f, 30 / 255f, 58 / 255f);
        /// <summary>
        /// Absolute offsets for the backing's left anchor: with the icon shown, the edge sits 40
        /// units further left (-86 versus -46) to make room for it.
        /// </summary>
        private static readonly int kIconLeftAnchor = -86;
        private static readonly int kNoIconLeftAnchor = -46;

        public void SetPlatformAtlas(UIAtlas atlas)
        {
            // Both input icons share the given atlas, and MakePixelPerfect runs after the
            // assignment so each sprite is resized against the new atlas.
            _playerJoinedInputSprite.atlas = atlas;
            _playerNotJoinedInputSprite.atlas = atlas;

            _playerJoinedInputSprite.MakePixelPerfect();
            _playerNotJoinedInputSprite.MakePixelPerfect();
        }

        public void SetPlayerReady(bool isReady)
        {
            //If the GameObject is active, only change Player Ready Status upon the end of UI rendering
            if (gameObject.activeInHierarchy)
            {
                // Each call starts its own coroutine, and the state it was given is applied only
                // after the frame finishes rendering.
                StartCoroutine(WaitUntilEndofFrameThenRender(isReady));
            }
            //If game object is inactive in hierarchy, calling Start Coroutine will just throw an error, so do the logic normally.
            else
            {
                if (isReady)
                {
                    _playerJoinedLabel.text = UILocalization.kReadyLabel.ToUpperAndBold();
                    _playerJoinedInputSprite.gameObject.SetActive(false);
                    _playerJoinedBacking.spriteName = kReadyBackingSpriteName;
                    _playerJoinedLabel.color = kReadyTextColor;
                     
                    // Ready hides the input icon, so the label moves to x = 0 with y and z kept,
                    // and the backing's left edge is pulled in to -46.
                    _playerJoinedLabel.gameObject.transform.localPosition = new Vector3(0f, _playerJoinedLabel.gameObject.transform.localPosition.y, _playerJoinedLabel.gameObject.transform.localPosition.z);
                    _playerJoinedBacking.leftAnchor.absolute = kNoIconLeftAnchor;
                }
                else
                {
                    _playerJoinedLabel.text = UILocalization.kSelectTeamLabel.ToUpperAndBold();
                    _playerJoinedInputSprite.gameObject.SetActive(true);
                    _playerJoinedBacking.spriteName = kNotReadyBackingSpriteName;
                    _playerJoinedLabel.color = kNotReadyTextColor;

                    // With the icon shown, the label shifts to x = 20 and the backing's left
                    // anchor extends to -86, leaving the icon 40 more units on the left.
                    _playerJoinedLabel.gameObject.transform.localPosition = new Vector3(20f, _playerJoinedLabel.gameObject.transform.localPosition.y, _playerJoinedLabel.gameObject.transform.localPosition.z);
                    _playerJoinedBacking.leftAnchor.absolute = kIconLeftAnchor;
                }
            }
        }

        /// <summary>
        /// Sets the same values as the inactive path of SetPlayerReady. If the object is
        /// deactivated or destroyed before the frame ends, Unity stops the coroutine and the change
        /// is never applied.
        /// </summary>
        IEnumerator WaitUntilEndofFrameThenRender(bool isReady)
        {
            yield return new WaitForEndOfFrame();

            if (isReady)
            {
                _playerJoinedLabel.text = UILocalization.kReadyLabel.ToUpperAndBold();
                _playerJoinedInputSprite.gameObject.SetActive(false);
                _playerJoinedBacking.spriteName = kReadyBackingSpriteName;
                _playerJoinedLabel.color = kReadyTextColor;

                _playerJoinedLabel.gameObject.transform.localPosition = new Vector3(0f, _playerJoinedLabel.gameObject.transform.localPosition.y, _playerJoinedLabel.gameObject.transform.localPosition.z);
                _playerJoinedBacking.leftAnchor.absolute = kNoIconLeftAnchor;
            }
            else
            {
                _playerJoinedLabel.text = UILocalization.kSelectTeamLabel.ToUpperAndBold();
                _playerJoinedInputSprite.gameObject.SetActive(true);
                _playerJoinedBacking.spriteName = kNotReadyBackingSpriteName;
                _playerJoinedLabel.color = kNotReadyTextColor;

                _playerJoinedLabel.gameObject.transform.localPosition = new Vector3(20f, _playerJoinedLabel.gameObject.transform.localPosition.y, _playerJoinedLabel.gameObject.transform.localPosition.z);
                _playerJoinedBacking.leftAnchor.absolute = kIconLeftAnchor;
            }
        }

        public void SetPlayerJoined(bool isJoined)
        {
            // After this call exactly one of the two objects is active; the ready styling of the
            // joined object is left as it was.
            _playerNotJoinedObj.SetActive(!isJoined);
            _playerJoinedObj.SetActive(isJoined);
        }

        private void Awake()
        {
            // The single "{0}" placeholder just turns P2Join into a string before it is uppercased
            // and bolded; this text is set once here and not changed afterwards.
            _playerNotJoinedLabel.text = string.Format("{0}",UILocalization.P2Join).ToUpperAndBold();
        }
    }
}
