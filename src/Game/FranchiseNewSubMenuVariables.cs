/*
 * Fills the new-franchise panel. When the franchise is initialized, it shows the given team's logo
 * and name plus franchise games, wins, losses and seasons; otherwise it hides both the team and
 * stats sections.
 */
using UnityEngine;

namespace Game
{
    public class FranchiseNewSubMenuVariables : MonoBehaviour
    {
        [SerializeField]
        private UISprite teamLogoSprite = null;

        [SerializeField]
        private UILabel teamTitleLabel = null;

        [SerializeField]
        private UILabel franchiseGP = null;
        [SerializeField]
        private UILabel franchiseWins = null;
        [SerializeField]
        private UILabel franchiseLosses = null;
        [SerializeField]
        private UILabel franchiseSeasons = null;

        [SerializeField]
        private GameObject teamRoot = null;
        [SerializeField]
        private GameObject statsRoot = null;


        public void Setup(eTeam team, Franchise franchise)
        {
            // Team info is looked up only in this branch, so an uninitialized franchise never
            // calls the simulation data manager; the hidden sections keep whatever text they last
            // had.
            if (franchise.Initialized)
            {
                CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team);
                teamRoot.SetActive(true);
                statsRoot.SetActive(true);
                // Built the same way as in the continue panel: prefix + abbreviation + small-logo
                // suffix.
                teamLogoSprite.spriteName = UIConfig.TeamLogoPrefixPath + teamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath;
                teamTitleLabel.text = teamInfo.Name;

                franchiseGP.text = franchise.GamesPlayed.ToString(); 
                franchiseWins.text = franchise.GamesWon.ToString(); 
                franchiseLosses.text = franchise.GamesLost.ToString();         
                franchiseSeasons.text = franchise.SeasonsPlayed.ToString(); 
            }
            else
            {
                teamRoot.SetActive(false);
                statsRoot.SetActive(false);
            }
        }   
    }
}
