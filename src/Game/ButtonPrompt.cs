/*
 * Holds a button prompt's type and label, plus the label and sprite widgets that draw it.
 * SetUsable recolors both widgets together, and Width and Height report the sprite's size.
 * Subclasses can override SetUsable and SetSprite.
 */
using UnityEngine;


namespace Game
{
    public class ButtonPrompt : MonoBehaviour
    {
        public enum Position
        {
            Left,
            Center,
            Right,
            CenterAlone
        } 

        public PromptType Type;
        public string Label;

        [SerializeField]
        protected UILabel _uiLabel;

        public UILabel TextField 
        {
            get{ return _uiLabel; }
            set{ _uiLabel = value; }
        }

        [SerializeField]
        protected UISprite _uiSprite;

        public UISprite Sprite 
        {
            get{ return _uiSprite; }
            set{ _uiSprite = value; }
        }

        [SerializeField]
        protected Color _inactiveTextColor;

        [SerializeField]
        protected Color _inactiveSpriteColor;

        /// <summary>
        /// Only stores the two values and does not write Label into _uiLabel. It returns the same
        /// instance so the call can be chained.
        /// </summary>
        public ButtonPrompt Init(PromptType type, string label) 
        {
            Type = type;
            Label = label;

            return this;
        }

        /// <summary>
        /// Usable sets both widgets to plain white. Unusable applies the two inactive colors set in
        /// the inspector.
        /// </summary>
        public virtual void SetUsable(bool usable) 
        {
            if (usable)
            {
                _uiSprite.color = Color.white;
                _uiLabel.color = Color.white;
            }else
            {
                _uiSprite.color = _inactiveSpriteColor;
                _uiLabel.color = _inactiveTextColor;
            }
        }

        public float Width
        {
            get { return _uiSprite.width; }
        }

        public float Height
        {
            get { return _uiSprite.height; }
        }

        /// <summary>
        /// Empty in this class, so the Position argument has no effect unless a subclass overrides
        /// it.
        /// </summary>
        public virtual void SetSprite (Position pos) 
        {

        }
    }   // class ButtonPrompt
}   // namespace Game
