using UnityEngine;

public class SkillRatingCalculator 
{	
	//
	// constants
	//
    public static readonly int kInitialSR    = 1000; // match maker starts all players at this value
    public static readonly int kMinSR        = 100;
    public static readonly int kMaxSR        = 100000000; // max rank you can expect a player to have...
    public static readonly int K 			 = 24; // scoring rate modifiers
	public static readonly int kMatchmakingSteps = 50; // number of points to start switching teams
	
    // *
	// main calculation
    // *
    public int ComputeSR(int ar, int playerSR, int opponentSR, int winnerScore, int loserScore)
    {
		// safety check - enforce min rating
		if (0 == playerSR)
		{
			playerSR = kInitialSR;
		}
		
		// compute actual score
		int sr;
		// This is the Elo expected score. For example, a player at 1000 facing 1200 gets ea = 1 /
		// (1 + 10^0.5) ≈ 0.24.
		float ea = 1.0f / ( 1.0f + Mathf.Pow( 10.0f, ( float ) ( opponentSR - playerSR ) / 400.0f ) );
		// Raising the score margin to the power 0 always gives 1, so the margin has no effect. A
		// win (ar = 1) from the example above gives 1000 + 24 × 0.76 ≈ 1018.
		sr = ( int ) Mathf.Round( playerSR + K * Mathf.Pow( (float)( winnerScore - loserScore ), 0 ) * ( ar - ea ) );
		
		// more safety test - enforce min rating
		// max rank is handled by querying the leaderboards and finding your rank
		if ( sr < kMinSR )
		{
			// Only a floor is applied. No cap at kMaxSR is enforced here.
			sr = kMinSR;
		}

		return sr;
    }
	
};
