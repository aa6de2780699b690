/*
 * Turns the reason a roster update is needed into the popup transition that asks the player for
 * permission, and recognizes those popups afterward. GetRosterUpdatePermissionPopup returns one of
 * four AskRosterUpdate transitions or None. IsRosterUpdatePermissionPopup is true for exactly
 * those four, so a new case needs adding in both places.
 */
using UnityEngine;

namespace Game
{
    public static class PopupTransitionExt
    {
        public static bool IsRosterUpdatePermissionPopup(this PopupTransitionMap.ePopupTransition transitionID)
        {
            return transitionID == PopupTransitionMap.ePopupTransition.AskRosterUpdate ||
                transitionID == PopupTransitionMap.ePopupTransition.AskRosterUpdateOnline ||
                transitionID == PopupTransitionMap.ePopupTransition.AskRosterUpdateCorrupted ||
                transitionID == PopupTransitionMap.ePopupTransition.AskRosterUpdateInvalid;
        }

        public static PopupTransitionMap.ePopupTransition GetRosterUpdatePermissionPopup(eRosterUpdateReason reason, bool online)
        {
            PopupTransitionMap.ePopupTransition retVal;

            switch (reason)
            {
                case eRosterUpdateReason.NoLocalRoster:
                case eRosterUpdateReason.CheckForNewRoster:
                    // Missing and check-for-new rosters share the generic prompt, and only this
                    // case depends on the connection: CheckForNewRoster with online true gives
                    // AskRosterUpdateOnline, with false gives AskRosterUpdate.
                    retVal = online ? PopupTransitionMap.ePopupTransition.AskRosterUpdateOnline : PopupTransitionMap.ePopupTransition.AskRosterUpdate;
                    break;

                case eRosterUpdateReason.CorruptedLocalRoster:
                    retVal = PopupTransitionMap.ePopupTransition.AskRosterUpdateCorrupted;
                    break;

                case eRosterUpdateReason.InvalidLocalRosterFormat:
                    retVal = PopupTransitionMap.ePopupTransition.AskRosterUpdateInvalid;
                    break;

                default:
                    // Any other reason yields None, and IsRosterUpdatePermissionPopup reports None
                    // as false.
                    retVal = PopupTransitionMap.ePopupTransition.None;
                    break;
            }

            return retVal;
        }
    }
}
