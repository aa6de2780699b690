/*
 * Turns an OnboardingData asset into per-category onboarding pages and shows one page at a time.
 * Initialize must run first: it copies each item's title, mobile description, button bit masks and
 * label pairs into a private entry under that item's category. It then destroys the gamepad
 * objects and highlight sprites and unloads unused assets. ShowOnboarding sets the title and
 * description through localization and gives each mobile button a state decided by its bit in the
 * two masks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ControlsOnboardingPanel : MonoBehaviour
    {
        
        #region Serialized Fields

        [SerializeField]
        private OnboardingData          OnboardingDataObj;
        [SerializeField]
        private UILabel                 Title;
        [SerializeField]
        private UILabel                 Description;
        [SerializeField]
        private GameObject              PS4GamePad;
        [SerializeField]
        private GameObject              XBoxOneGamePad;
        [SerializeField]
        private GameObject              PcGamePad;
        private GameObject              _gamePadImage;

        [SerializeField]
        private UISprite[]              PS4ButtonHighlightsprites = new UISprite[Enum.GetValues(typeof(UIButtonPrompts.PromptType)).Length];
        [SerializeField]
        private UISprite[]              XBoxOneButtonHighlightSprites = new UISprite[Enum.GetValues(typeof(UIButtonPrompts.PromptType)).Length];
        [SerializeField]
        private UISprite[]              PCButtonHighlightsprites = new UISprite[Enum.GetValues(typeof(UIButtonPrompts.PromptType)).Length];
        
        [SerializeField]
        private ControlsOnboardingButton[] MobileButtons = new ControlsOnboardingButton[Enum.GetValues(typeof(UIButtonPrompts.MobilePromptType)).Length];
        #endregion

        #region Private Fields

        /// <summary>
        /// Category to pages in data order; GetCategoryCount and ShowOnboarding read it by category
        /// and position.
        /// </summary>
        private Dictionary<eControlSchemes, List<OnboardingEntry>> _categoryMap = new Dictionary<eControlSchemes, List<OnboardingEntry>>();

        #endregion

        public void Initialize(RuntimePlatform platform)
        {
            // Pages keep the item order of the data asset within each category.
            foreach (OnboardingData.OnboardingItem i in OnboardingDataObj.OnboardingItems)
            {
                OnboardingEntry op = new OnboardingEntry();

                op.Title = i.Title;
                op.Description = i.MobileDescription;
                // The mask enums are stored as plain ints so ShowOnboarding can test single bits.
                op.HighlightedButtons = (int)i.MobileHighlightedButtons;
                op.NormalButtons = (int)i.MobileNormalButtons;
                op.MobileButtonLabelPairs = i.MobileButtonLabelPairs;
                AddItem(i.Category, op);
            }

            //Destroying all the stuff we dont need from memory because this is a static prefab that will never need to update once moved.
            {
                Debug.Log("clearing");
                // DestroyImmediate removes the objects right away rather than at the end of the
                // frame.
                DestroyImmediate(PS4GamePad);
                DestroyImmediate(XBoxOneGamePad);
                DestroyImmediate(PcGamePad);

                foreach (var sprite in PS4ButtonHighlightsprites)
                {
                    DestroyImmediate(sprite);
                }
                foreach (var sprite in XBoxOneButtonHighlightSprites)
                {
                    DestroyImmediate(sprite);
                }
                foreach (var sprite in PCButtonHighlightsprites)
                {
                    DestroyImmediate(sprite);
                }
                // Fields are set to null so they no longer refer to the destroyed objects.
                PS4GamePad = XBoxOneGamePad = PcGamePad = null;
                PS4ButtonHighlightsprites = XBoxOneButtonHighlightSprites = PCButtonHighlightsprites = null;
                // Unloads assets that nothing references any more and then forces a garbage
                // collection.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }

        private void AddItem(eControlSchemes category, OnboardingEntry entry)
        {
            if (!_categoryMap.ContainsKey(category))
            {
                _categoryMap.Add(category, new List<OnboardingEntry>() { entry });
            }
            else
            {
                _categoryMap[category].Add(entry);
            }
        }

        /// <summary>
        /// Returns 0 for a category that has no pages.
        /// </summary>
        public int GetCategoryCount(eControlSchemes category)
        {
            List<OnboardingEntry> list;
            if (_categoryMap.TryGetValue(category, out list))
            {
                return list.Count;
            }
            return 0;
        }

        public void ShowOnboarding(eControlSchemes category, int index)
        {
            // The category must exist and the index must be in range, otherwise the Dictionary or
            // the list indexer throws.
            OnboardingEntry entry = _categoryMap[category][index];
            Title.text = Localization.Get(entry.Title);
            Description.text = Localization.Get(entry.Description);
            int highlightedButtons = entry.HighlightedButtons;
            int normalbuttons = entry.NormalButtons;

            for (int i = 0; i < MobileButtons.Length; ++i)
            {
                if (MobileButtons[i] != null)
                {
                    // Highlight wins over normal, e.g. highlighted 5 (binary 101) and normal 6
                    // (binary 110) highlight buttons 0 and 2, enable button 1 and disable the
                    // rest.
                    if ((highlightedButtons & 1<<i)>0)
                    {
                        // Stays -1 when no label pair names this button.
                        int stringTableId = -1;
                        for (int j = 0; j < entry.MobileButtonLabelPairs.Length; ++j)
                        {
                            // A pair matches only when its ButtonId equals this one bit, so the
                            // first matching pair supplies the string group.
                            if ((int)entry.MobileButtonLabelPairs[j].ButtonId == (1 << i))
                            {
                                stringTableId = entry.MobileButtonLabelPairs[j].ButtonStringGroup;
                                break;
                            }
                        }
                        MobileButtons[i].Highlight(stringTableId);
                    }
                    else if ((normalbuttons & 1 << i)>0)
                    {
                        MobileButtons[i].Enable();
                    }
                    else
                    {
                        MobileButtons[i].Disable();
                    }
                }
            }
        }
        
        /// <summary>
        /// Holds the localization keys, masks and label pairs copied from one data item.
        /// </summary>
        private class OnboardingEntry
        {
            public string Title;
            public string Description;
            public int HighlightedButtons;
            public int NormalButtons;
            public OnboardingData.ButtonLabelPair[] MobileButtonLabelPairs;
        }
    }
}
