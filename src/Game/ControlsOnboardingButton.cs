/*
 * Drives the sprites, connector lines and text labels that make up one on-screen control hint, in
 * three states. Enable shows the button sprites in the default colour with lines and labels
 * hidden. Highlight shows everything in the highlight colour and fills each label from one string
 * group. Disable hides all of it. The methods share no state besides the serialized arrays, and
 * each one sets the active flag of every object it touches, so they can be called in any order.
 */
using UnityEngine;

namespace Game
{
    public class ControlsOnboardingButton : MonoBehaviour
    {
        [System.Serializable]
        public class LabelStrings
        {
            public string[] StringIds;
        }

        /// <summary>
        /// Components are divided by 256, so 194 gives about 0.758 and 253 about 0.988.
        /// </summary>
        [SerializeField]
        public Color ButtonDefaultColour = new Color(194f / 256f, 194f / 256f, 194f / 256f);
        [SerializeField]
        public Color ButtonHighlightColour = new Color( 24f / 256f, 148f / 256f, 253f / 256f);

        [SerializeField]
        public GameObject[]             LabelLines;
        [SerializeField]
        public UILabel[]                LabelTextFields;
        [SerializeField]
        private UISprite[]              ButtonSprites;
        [SerializeField]
        public LabelStrings[]           StringGroup;

        public void Enable()
        {
            for (int i = 0, numButtons = ButtonSprites.Length; i < numButtons; ++i)
            {
                ButtonSprites[i].gameObject.SetActive(true);
                ButtonSprites[i].color = ButtonDefaultColour;
            }
            for (int i = 0, numLines = LabelLines.Length; i < numLines; ++i)
            {
                LabelLines[i].gameObject.SetActive(false);
            }
            for (int i = 0, numLabels = LabelTextFields.Length; i < numLabels; ++i)
            {
                LabelTextFields[i].gameObject.SetActive(false);
            }
        }

        public void Highlight(int stringGroupNum)
        {
            for (int i = 0, numButtons = ButtonSprites.Length; i < numButtons; ++i)
            {
                ButtonSprites[i].gameObject.SetActive(true);
                ButtonSprites[i].color = ButtonHighlightColour;
            }
            for (int i = 0, numLines = LabelLines.Length; i < numLines; ++i)
            {
                LabelLines[i].gameObject.SetActive(true);
            }
            for (int i = 0, numLabels = LabelTextFields.Length; i < numLabels; ++i)
            {
                LabelTextFields[i].gameObject.SetActive(true);
                // Label i takes the i-th id of the chosen group. For example, group 1 with two ids
                // and three labels localizes labels 0 and 1 and puts a not-found message on label
                // 2. A group index out of range writes the group message on every label.
                if (stringGroupNum >= 0 && stringGroupNum < StringGroup.Length)
                {
                    if( i < StringGroup[stringGroupNum].StringIds.Length)
                    {
                        LabelTextFields[i].text = Localization.Get(StringGroup[stringGroupNum].StringIds[i]);
                    }
                    else
                    {
                        LabelTextFields[i].text = "Id " + i + " in string group " + stringGroupNum + " not found";
                    }
                }
                else
                {
                    LabelTextFields[i].text = "String group " + stringGroupNum + " not found";
                }
            }
        }
        
        public void Disable()
        {
            for (int i = 0, numButtons = ButtonSprites.Length; i < numButtons; ++i)
            {
                ButtonSprites[i].gameObject.SetActive(false);
            }
            for (int i = 0, numLines = LabelLines.Length; i < numLines; ++i)
            {
                LabelLines[i].gameObject.SetActive(false);
            }
            for (int i = 0, numLabels = LabelTextFields.Length; i < numLabels; ++i)
            {
                LabelTextFields[i].gameObject.SetActive(false);
            }
        }
    }
}
