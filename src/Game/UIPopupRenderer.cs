/*
 * Shows one popup button: SetData copies the label text when both exist, and the callout sprite
 * takes the prompts manager's atlas on Awake.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class UIPopupRenderer : UIRenderer<PopupButtonData>
    {
        //UI References
        public UILabel      Label;
        public UISprite     Callout;

        //Data
        public PopupButtonData Data { get; protected set; }

        private void Awake()
        {
            SetPlatformAtlas(ManagerSingleton<PromptsManager>.Instance.PromptAtlas);
        }

        public override void SetData( PopupButtonData obj )
        {
            Data = obj;
            // A null label in the data leaves the current text unchanged.
            if (Label != null && Data.Label != null)
            {
                Label.text = Data.Label;
            }
        }

        public void SetTextColor(Color color)
        {
            Label.color = color;
        }

        public void SetPlatformAtlas(UIAtlas atlas)
        {
            if(Callout != null)
            {
                Callout.atlas = atlas;
            }
        }
    }
}
