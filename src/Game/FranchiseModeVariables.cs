/*
 * Holds scene references for the franchise mode screen, exposing the prompt atlas read-only as a
 * UIAtlas while the labels, menus and sprite are public fields.
 */
using UnityEngine;

namespace Game
{
    public class FranchiseModeVariables : MonoBehaviour
    {
        [SerializeField]
        private PlatformDependentAtlas _promptAtlas = null;

        public UILabel title = null;
        public UILabel teamName = null;
        public GameObject continueFranchiseModeMenu = null;
        public GameObject newFranchiseModeMenu = null;
        public GameObject franchiseStatsPrefab = null;
        public UISprite teamSpriteSmall = null;

        public UIAtlas PromptAtlas
        {
            get { return _promptAtlas; }
        }
    }
}
