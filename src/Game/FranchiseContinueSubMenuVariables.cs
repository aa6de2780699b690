/*
 * Fills the continue-franchise panel: logo and name from the given team info, the current season's
 * wins, losses and games played, and franchise-wide games, wins, losses and seasons.
 */
using UnityEngine;

namespace Game
{
    public class FranchiseContinueSubMenuVariables : MonoBehaviour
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
        private UILabel seasonWins = null;
        [SerializeField]
        private UILabel seasonLosses = null;
        [SerializeField]
        private UILabel seasonGP = null;

        public void Setup(CYVERATeamInfo teamInfo, Franchise franchise)
        {
            // The sprite name is built as prefix + team abbreviation + small-logo suffix, so that
            // combination must match a sprite name in the atlas.
            teamLogoSprite.spriteName = UIConfig.TeamLogoPrefixPath + teamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath;
            teamTitleLabel.text = teamInfo.Name;

            // The season record is looked up three times, once for each label, each time for
            // franchise.UserTeam.
            seasonWins.text = franchise.CurrentSeason.GetWinLossRecord(franchise.UserTeam).Wins.ToString();
            seasonLosses.text = franchise.CurrentSeason.GetWinLossRecord(franchise.UserTeam).Losses.ToString();
            seasonGP.text = franchise.CurrentSeason.GetWinLossRecord(franchise.UserTeam).GamesPlayed.ToString();

            franchiseGP.text = franchise.GamesPlayed.ToString(); 
            franchiseWins.text = franchise.GamesWon.ToString(); 
            franchiseLosses.text = franchise.GamesLost.ToString(); 
            franchiseSeasons.text = franchise.SeasonsPlayed.ToString();  
        }
    }
}
