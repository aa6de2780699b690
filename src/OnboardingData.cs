/*
 * Asset listing the onboarding hints. Each hint carries title and description text for classic,
 * modern and mobile controls, repeat and duration settings, the button prompts to show or
 * highlight, per-button label groups on mobile, and a control-scheme category.
 */
using UnityEngine;
using Game;

public class OnboardingData : ScriptableObject
{
    public enum eDuration
    {
        UntilPerformed,
        OneSecond,
        TwoSeconds,
        ThreeSeconds,
    }

    public enum eRepeat
    {
        Always,
        Once,
        Twice,
    }

    [System.Serializable]
    public class ButtonLabelPair
    {
        public Game.UIButtonPrompts.MobilePromptType ButtonId;
        public int ButtonStringGroup;
    }

    [System.Serializable]
    public class OnboardingItem
    {
        public string Title;
        public string Description;
        public string ModernDescription;
        public string MobileDescription;
        public eRepeat Repeat;
        public eDuration Duration;
        public bool CheckAfterPitch;
        public UIButtonPrompts.PromptType HighlightedButtons;       //  classic
        public UIButtonPrompts.PromptType ModernHighlightedButtons; //  modern
        public Game.UIButtonPrompts.MobilePromptType MobileNormalButtons;
        public Game.UIButtonPrompts.MobilePromptType MobileHighlightedButtons;
        public ButtonLabelPair[] MobileButtonLabelPairs;
        public eControlSchemes Category;
    }

    [SerializeField]
    public OnboardingItem[] OnboardingItems;
}
