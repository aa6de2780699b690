/*
 * Shows or hides a backdrop by switching the UIPanel on this GameObject and a separate background
 * object together. The panel is fetched lazily and cached.
 */
using UnityEngine;


namespace Game
{
    public class CommonBackground : MonoBehaviour
    {
        [SerializeField]
        GameObject _background;
        public GameObject Background
        {
            get { return _background; }
        }

        UIPanel _uiPanel;
        UIPanel UiPanel
        {
            get
            {
                // GetComponent runs only while the cache is null, so a missing UIPanel is searched
                // for again on every access.
                if(_uiPanel == null)
                {
                    _uiPanel = GetComponent<UIPanel>();
                }

                return _uiPanel;
            }
        }

        public void Show()
        {
            UiPanel.enabled = true;
            Background.SetActive(true);
        }

        public void Hide()
        {
            UiPanel.enabled = false;
            Background.SetActive(false);
        }
    }


} // Game
