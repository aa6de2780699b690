/*
 * Plays a scrolling credits roll by reusing a fixed pool of labels taken from CreditsVariables. A
 * label whose text is "NULL" counts as free and waits below the screen. Each Update moves every
 * other label upward and frees any that pass the top edge. Every frameGap calls it gives the next
 * CreditsLabel entry to the first free label, styled for its type. When the list is used up and
 * every label is free again, the view dispatches eNavContinue and resets, which starts the list
 * over. ResolveAssets must have filled _menuVariables, and SetData must have supplied the list,
 * before Update runs.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using System;

namespace Game
{
    public class CreditsView : UIScreenView
    {
        /// <summary>
        /// Extra distance beyond half the screen height, used both for the start position of free
        /// labels and for the line at the top where labels are freed.
        /// </summary>
        private const int kScreenOffset = 250;

        /// <summary>
        /// Position for free labels, computed once when the view is created, using integer
        /// division: at a screen height of 1080 this is y = -(540 + 250) = -790.
        /// </summary>
        public Vector3 begin = new Vector3(0f, -(Screen.height / 2 + kScreenOffset), 0f);

        private List<CreditsLabel> _labelList;
        /// <summary>
        /// Index of the next _labelList entry to place; it only moves forward until Reset sets it
        /// back to 0.
        /// </summary>
        private int _nextInList;
        private bool _inputIsAllowed;

        protected CreditsVariables _menuVariables;

        /// <summary>
        /// Counts calls since the last label was placed; a new label is placed only when this count
        /// is a multiple of frameGap.
        /// </summary>
        private int frameIterator;
        private int frameGap;

        private bool endCondition;

        public CreditsView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {

        }

        /// <summary>
        /// Moves every pooled label to begin and marks it free, then sets frameGap to 1 so the
        /// first entry is placed on the very next Update.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();

            for (int a = 0; a < _menuVariables.LabelArray.Length; a++)
            {
                _menuVariables.LabelArray[a].transform.localPosition = begin; // set labels for direct offscreen view
                _menuVariables.LabelArray[a].text = "NULL";
            }
            frameGap = 1;
            _nextInList = 0;

            endCondition = false;
            ManagerSingleton<PromptsManager>.Instance.Clear();
        }

        public void Update()
        {
            for (int a = 0; a < _menuVariables.LabelArray.Length; a++)
            {
                // Free labels stay where they are; only labels holding an entry move, each by
                // ScrollSpeed in world y per call, with world x forced to 0.
                if (!_menuVariables.LabelArray[a].text.Equals("NULL")) // only set the labels that are "in play"
                {
                    _menuVariables.LabelArray[a].transform.position = new Vector3(0f, _menuVariables.LabelArray[a].transform.position.y + _menuVariables.ScrollSpeed, 0f);
                }
                // The top check compares local y against the same margin used for begin, so at a
                // screen height of 1080 a label above 790 is freed and moved back to begin.
                if (_menuVariables.LabelArray[a].transform.localPosition.y > (Screen.height / 2 + kScreenOffset)) // if its off screen, reset to default state
                {
                    _menuVariables.LabelArray[a].text = "NULL";
                    _menuVariables.LabelArray[a].transform.localPosition = begin;
                }
            }
            frameIterator++;
            if (_nextInList < _labelList.Count) // There is a label that needs to be displayed
            {
                // Example: after an entry sets frameGap to 30, frameIterator is set to 1, so the
                // next placement comes when it reaches 30, which is 29 calls later. If no label is
                // free at that point, the entry waits and is tried again at 60, 90 and so on. A
                // gap of zero would make the modulo throw.
                if (frameIterator % frameGap == 0)
                {
                    for (int i = 0; i < _menuVariables.LabelArray.Length; i++)
                    {
                        if (_menuVariables.LabelArray[i].text.Equals("NULL")) // So long as this container is inactive
                        {
                            _menuVariables.LabelArray[i].text = _labelList[_nextInList].text; // Set label text to next string
                            // The font, size and frameGap chosen here depend on the entry type;
                            // the gap set here decides how long to wait before the next entry.
                            switch (_labelList[_nextInList].type) // Different types of labels require different styling
                            {
                                case CreditsLabel.LabelType.eTitle:
                                    _menuVariables.LabelArray[i].trueTypeFont = _menuVariables.TitleFont;
                                    _menuVariables.LabelArray[i].fontSize = _menuVariables.TitleFontSize;
                                    frameGap = _menuVariables.TitleFrameGap;
                                    break;
                                case CreditsLabel.LabelType.eSub_Title:
                                    _menuVariables.LabelArray[i].trueTypeFont = _menuVariables.TitleFont;
                                    _menuVariables.LabelArray[i].applyGradient = true;
                                    _menuVariables.LabelArray[i].gradientTop = _menuVariables.TopGradient;
                                    _menuVariables.LabelArray[i].gradientBottom = _menuVariables.BottomGradient;
                                    _menuVariables.LabelArray[i].fontSize = _menuVariables.SubTitleFontSize;
                                    frameGap = _menuVariables.SubTitleFrameGap;
                                    break;
                                case CreditsLabel.LabelType.eName:
                                    _menuVariables.LabelArray[i].trueTypeFont = _menuVariables.NameFont;
                                    _menuVariables.LabelArray[i].applyGradient = true;
                                    _menuVariables.LabelArray[i].gradientTop = _menuVariables.TopGradient;
                                    _menuVariables.LabelArray[i].gradientBottom = _menuVariables.BottomGradient;
                                    _menuVariables.LabelArray[i].fontSize = _menuVariables.NameFontSize;
                                    frameGap = _menuVariables.NameFrameGap;
                                    break;
                                // A space entry still takes a pooled label: its text becomes empty
                                // rather than "NULL", so it scrolls up as blank spacing and counts
                                // as in play.
                                case CreditsLabel.LabelType.eSpace:
                                    _menuVariables.LabelArray[i].trueTypeFont = _menuVariables.TitleFont;
                                    _menuVariables.LabelArray[i].text = string.Empty;
                                    _menuVariables.LabelArray[i].fontSize = _menuVariables.SpaceFontSize;
                                    frameGap = _menuVariables.SpaceFrameGap;
                                    break;
                            }
                            // Restarts the gap count and places only one label per placement.
                            _nextInList++;
                            frameIterator = 1;
                            break;
                        }
                    }
                }
            }
            else // no more labels need to be displayed
            {
                // The end flag is true only if every label is free; the first label still in play
                // clears it and stops the scan. With an empty label array the flag stays false.
                for (int i = 0; i < _menuVariables.LabelArray.Length; i++)
                {
                    if (_menuVariables.LabelArray[i].text.Equals("NULL"))
                    {
                        endCondition = true;
                    }
                    else
                    {
                        endCondition = false;
                        break;
                    }
                }
            }
            // Reset after the dispatch frees all labels and goes back to the first entry, so
            // further Update calls play the credits again.
            if(endCondition == true)
            {
                this.DispatchEvent(UIEventID.eNavContinue, this);
                Reset();
            }
        }

        public override void Show()
        {
            base.Show();

            // Reset reads _menuVariables, so ResolveAssets must already have run for this UI
            // object.
            Reset();
            SetCommonBackgroundVisibility(true);
            UIScreenViewMgr.Instance.FocusController.Activate();
            AddInputBackListener(OnBackInput);

            OnEntered();
        }

        public override void Hide()
        {
            base.Hide();
            RemoveInputBackListener();
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            //prompts manager manages the UI
            ManagerSingleton<PromptsManager>.Instance.Clear();
            OnLeft();
        }

        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<CreditsVariables>();
            Transform panel2 = uiObject.transform.FindChild("CreditsFrontPanel");

            _menuVariables.ScreenTitle.text = UILocalization.kCreditsTitle;
        }
        public void ResolvePromptsBar()
        {
            Transform panel2 = uiObject.transform.FindChild("CreditsFrontPanel");
        }

        /// <summary>
        /// Back acts only on the press, not the release, and only after AllowInput(true).
        /// </summary>
        private void OnBackInput(bool isDown, Device device)
        {
            if (isDown && _inputIsAllowed)
            {
                OnBackSelected(null, true);
            }
        }

        public override void Destroy()
        {   
            // Drops the reference to the scene component before the base class takes down the UI
            // object.
            _menuVariables = null;
            base.Destroy();
        }

        public void SetData(List<CreditsLabel> data)
        {
            this._labelList = data;
        }
        public void AllowInput(bool isAllowed)
        {
            _inputIsAllowed = isAllowed;
        }
    }
}
