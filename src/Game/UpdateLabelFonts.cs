/*
 * When the object starts, asks the UI manager singleton to refresh label fonts.
 */
using UnityEngine;

namespace Game
{
    public class UpdateLabelFonts : MonoBehaviour
    {
        public void Start()
        {
            ManagerSingleton<SellariaUIManager>.Instance.UpdateFonts();
        }
    }
}
