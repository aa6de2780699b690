/*
 * Displays a screen holding a logo child and a legal-text child, shown one at a time as callers
 * switch between them with ShowRBILogo and ShowLegalScreen.
 */
using UnityEngine;

namespace Game
{
    public class LegalScreenView : UIScreenView
    {
        private GameObject _RBILogo;
        private GameObject _LegalScreen;


        public LegalScreenView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
        {
        }

        public override void Show()
        {
            base.Show();
            OnEntered();
        }

        /// <summary>
        /// Both children are hidden on Hide, so the next Show starts blank.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            _RBILogo.SetActive(false);
            _LegalScreen.SetActive(false);

            OnLeft();
        }

        public void ShowRBILogo()
        {
            _RBILogo.SetActive(true);
            _LegalScreen.SetActive(false); 
        }

        public void ShowLegalScreen()
        {
            _RBILogo.SetActive(false);
            _LegalScreen.SetActive(true);
        }

        /// <summary>
        /// Finds both children by name and starts them hidden, so nothing shows until a caller
        /// picks one.
        /// </summary>
        protected override void ResolveAssets()
        {
            _RBILogo = uiObject.transform.FindChild("Logo").gameObject;

            _LegalScreen = uiObject.transform.FindChild("LegalScreen").gameObject;

            _RBILogo.SetActive(false);
            _LegalScreen.SetActive(false);
        }
    }
}
