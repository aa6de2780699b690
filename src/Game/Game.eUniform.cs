namespace Game {
	/// <summary>
	/// Values run in blocks of five per team in a fixed order (home, away, alternate, alternate02,
	/// retro), starting at ARI_home = 0, so inserting or reordering entries shifts every value
	/// after it.
	/// </summary>
	public enum eUniform {
		None = -1, // Used for pre-game jersey color select

		// -------------------------------------------------------------------------------
		// NL West: Arizona Diamondbacks
#region Arizona Diamondbacks
		ARI_home = 0,
		/// <summary>
		/// Each team block follows the eUniformType order, so a team's base value plus an
		/// eUniformType offset gives its uniform; for example ATL_home is 5 and ATL_retro is 9.
		/// </summary>
		ARI_away,
		ARI_alternate,
		ARI_alternate02,
		ARI_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL East: Atlanta Braves
#region Atlanta Braves
		ATL_home,
		ATL_away,
		ATL_alternate,
		ATL_alternate02,
		ATL_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL East: Baltimore Orioles
#region Baltimore Orioles
		BAL_home,
		BAL_away,
		BAL_alternate,
		BAL_alternate02,
		BAL_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL East: Boston Red Sox
#region Boston Red Sox
		BOS_home,
		BOS_away,
		BOS_alternate,
		BOS_alternate02,
		BOS_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL Central: Chicago Cubs
#region Chicago Cubs
		CHC_home,
		CHC_away,
		CHC_alternate,
		CHC_alternate02,
		CHC_retro,
#endregion
		
		// -------------------------------------------------------------------------------
		// NL Central: Cincinnati Reds
#region Cincinnati Reds
		CIN_home,
		CIN_away,
		CIN_alternate,
		CIN_alternate02,
		CIN_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL Central: Cleveland Indians
#region Cleveland Indians
		CLE_home,
		CLE_away,
		CLE_alternate,
		CLE_alternate02,
		CLE_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL West: Colorado Rockies
#region Colorado Rockies
		COL_home,
		COL_away,
		COL_alternate,
		COL_alternate02,
		COL_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL Central: Chicago White Sox
#region Chicago White Sox
		CWS_home,
		CWS_away,
		CWS_alternate,
		CWS_alternate02,
		CWS_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL Central: Detroit Tigers
#region Detroit Tigers
		DET_home,
		DET_away,
		DET_alternate,
		DET_alternate02,
		DET_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL West: Houston Astros
#region Houston Astros
		HOU_home,
		HOU_away,
		HOU_alternate,
		HOU_alternate02,
		HOU_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL Central: Kansas City Royals
#region Kansas City Royals
		KC_home,
		KC_away,
		KC_alternate,
		KC_alternate02,
		KC_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL West: Anaheim Angels
#region Anaheim Angels
		LAA_home,
		LAA_away,
		LAA_alternate,
		LAA_alternate02,
		LAA_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL West: Los Angeles Dodgers
#region Los Angeles Dodgers
		LAD_home,
		LAD_away,
		LAD_alternate,
		LAD_alternate02,
		LAD_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL East: Miami Marlins
#region Miami Marlins
		MIA_home,
		MIA_away,
		MIA_alternate,
		MIA_alternate02,
		MIA_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL Central: Milwaukee Brewers
#region Milwaukee Brewers
		MIL_home,
		MIL_away,
		MIL_alternate,
		MIL_alternate02,
		MIL_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL Central: Minnesota Twins
#region Minnesota Twins
		MIN_home,
		MIN_away,
		MIN_alternate,
		MIN_alternate02,
		MIN_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL East: New York Mets
#region New York Mets
		NYM_home,
		NYM_away,
		NYM_alternate,
		NYM_alternate02,
		NYM_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL East: New York Yankees
#region New York Yankees
		NYY_home,
		NYY_away,
		NYY_alternate,
		NYY_alternate02,
		NYY_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL West: Oakland Athletics
#region Oakland Athletics
		OAK_home,
		OAK_away,
		OAK_alternate,
		OAK_alternate02,
		OAK_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL East: Philadelphia Phillies
#region Philadelphia Phillies
		PHI_home,
		PHI_away,
		PHI_alternate,
		PHI_alternate02,
		PHI_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL Central: Pittsburgh Pirates
#region  Pittsburgh Pirates
		PIT_home,
		PIT_away,
		PIT_alternate,
		PIT_alternate02,
		PIT_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL West: San Diego Padres
#region San Diego Padres
		SD_home,
		SD_away,
		SD_alternate,
		SD_alternate02,
		SD_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL West: Seattle Mariners
#region Seattle Mariners
		SEA_home,
		SEA_away,
		SEA_alternate,
		SEA_alternate02,
		SEA_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL West: San Francisco Giants
#region San Francisco Giants
		SF_home,
		SF_away,
		SF_alternate,
		SF_alternate02,
		SF_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL Central: St. Louis Cardinals
#region St. Louis Cardinals
		STL_home,
		STL_away,
		STL_alternate,
		STL_alternate02,
		STL_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL East: Tampa Bay Rays
#region Tampa Bay Rays
		TB_home,
		TB_away,
		TB_alternate,
		TB_alternate02,
		TB_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL West: Texas Rangers
#region Texas Rangers
		TEX_home,
		TEX_away,
		TEX_alternate,
		TEX_alternate02,
		TEX_retro,
#endregion

		// -------------------------------------------------------------------------------
		// AL East: Toronto Blue Jays
#region Toronto Blue Jays
		TOR_home,
		TOR_away,
		TOR_alternate,
		TOR_alternate02,
		TOR_retro,
#endregion

		// -------------------------------------------------------------------------------
		// NL East: Washington Nationals
#region Washington Nationals
		WSH_home,
		WSH_away,
		WSH_alternate,
		WSH_alternate02,
		WSH_retro,
#endregion
		
		// -------------------------------------------------------------------------------
		// Pre-game jersey only
#region Pre-game only (only selectable in Jersey Color Select)
		AL_home,
		AL_away,
		AL_alternate,
		AL_retro,

		/// <summary>
		/// NL_home follows AL_retro directly, so it is four values after AL_home.
		/// </summary>
		NL_home,
		NL_away,
		NL_alternate,
		NL_retro
#endregion
	}
}
