/*
 * Passes a click on a stats-screen button to the shared stats view held by UIScreenFactory. Team
 * and year buttons play an increase or decrease sound and step the view. Every other button id is
 * turned into a stat column that the view both sorts by and focuses.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A button in the player stats screen
    /// </summary>
    public class PlayerStatsButton : MonoBehaviour   
    {
        // The type of button, selectable in unity
        [SerializeField] private PlayerStatsButtons buttonId;

        /// <summary>
        /// Called when the player clicks the hitbox for the this panel
        /// </summary>
        private void OnClick()
        {
            // Only the four navigation ids have their own cases; any other id goes to the sort
            // branch, including ids ConvertButtonToSort does not map.
            switch (buttonId)
            {
                case PlayerStatsButtons.NextTeam:
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease, true);
                    UIScreenFactory.PlayerStatsViewInstance.GoToNextTeam();
                    break;
                case PlayerStatsButtons.PreviousTeam:
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease, true);
                    UIScreenFactory.PlayerStatsViewInstance.GoToPreviousTeam();
                    break;
                case PlayerStatsButtons.NextYear:
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease, true);
                    UIScreenFactory.PlayerStatsViewInstance.GetNextYear();
                    break;
                case PlayerStatsButtons.PreviousYear:
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease, true);
                    UIScreenFactory.PlayerStatsViewInstance.GetPreviousYear();
                    break;
                default:
                    // The same converted column goes to UpdateSortColumn and then SetColumnFocus,
                    // so focus lands on the column just used for sorting.
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric, true);
                    PlayerStatsView.eSortingStat sortingStat 
                        = ConvertButtonToSort(buttonId);
                    UIScreenFactory.PlayerStatsViewInstance.UpdateSortColumn(
                        sortingStat);
                    UIScreenFactory.PlayerStatsViewInstance.SetColumnFocus(
                        sortingStat);
                    break;
            }
        }

        /// <summary>
        /// Converts the button gameobject to the sorting stat
        /// </summary>
        /// <returns>The Converted Sorting Stat</returns>
        private PlayerStatsView.eSortingStat ConvertButtonToSort(
            PlayerStatsButtons buttonId)
        {
            // Maps each sort button to one stat column in the order listed, from SortGames to
            // Stat1 through SortOPS to Stat15. An unmapped id yields Count, which OnClick passes
            // on to the view as it is.
            switch (buttonId)
            {
                case PlayerStatsButtons.SortGames:
                    return PlayerStatsView.eSortingStat.Stat1;
                case PlayerStatsButtons.SortAtBat:
                    return PlayerStatsView.eSortingStat.Stat2;
                case PlayerStatsButtons.SortRuns:
                    return PlayerStatsView.eSortingStat.Stat3;
                case PlayerStatsButtons.SortHits:
                    return PlayerStatsView.eSortingStat.Stat4;
                case PlayerStatsButtons.SortDoubles:
                    return PlayerStatsView.eSortingStat.Stat5;
                case PlayerStatsButtons.SortTriples:
                    return PlayerStatsView.eSortingStat.Stat6;
                case PlayerStatsButtons.SortHR:
                    return PlayerStatsView.eSortingStat.Stat7;
                case PlayerStatsButtons.SortRBI:
                    return PlayerStatsView.eSortingStat.Stat8;
                case PlayerStatsButtons.SortBB:
                    return PlayerStatsView.eSortingStat.Stat9;
                case PlayerStatsButtons.SortSO:
                    return PlayerStatsView.eSortingStat.Stat10;
                case PlayerStatsButtons.SortSB:
                    return PlayerStatsView.eSortingStat.Stat11;
                case PlayerStatsButtons.SortCS:
                    return PlayerStatsView.eSortingStat.Stat12;
                case PlayerStatsButtons.SortAVG:
                    return PlayerStatsView.eSortingStat.Stat13;
                case PlayerStatsButtons.SortOBP:
                    return PlayerStatsView.eSortingStat.Stat14;
                case PlayerStatsButtons.SortOPS:
                    return PlayerStatsView.eSortingStat.Stat15;
                default:
                    // Should never be reached
                    return PlayerStatsView.eSortingStat.Count;
            }
        }
    }
}
