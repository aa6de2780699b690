namespace Game
{
	/// <summary>
	/// One batter's turn at the plate: the ball/strike count, the pitches thrown and how the turn
	/// ended. The count rules live here: four balls is a walk, a third strike is a strikeout, a
	/// foul counts as a strike only while the batter has fewer than two strikes, and a pitch that
	/// hits the batter sends him to first base.
	/// </summary>
	public class AtBat
	{
		/// <summary>
		/// How the at bat ended; None while it goes on.
		/// </summary>
		public enum AtBatResult
		{
			None,
			Hit,
			Walk,
			StrikeOut,
			HitByPitch
		}

		private const uint kBallsForWalk = 4;
		private const uint kStrikesForStrikeOut = 3;

		private AtBatCount _count;

		public AtBat(PlayerData batter, PlayerData pitcher)
		{
			Batter = batter;
			Pitcher = pitcher;
			Result = AtBatResult.None;
		}

		public PlayerData Batter { get; set; }

		public PlayerData Pitcher { get; set; }

		public uint Balls
		{
			get { return _count.Balls; }
			set { _count.Balls = value; }
		}

		public uint Strikes
		{
			get { return _count.Strikes; }
			set { _count.Strikes = value; }
		}

		public uint PitchCount
		{
			get { return _count.PitchCount; }
			set { _count.PitchCount = value; }
		}

		public AtBatResult Result { get; private set; }

		/// <summary>
		/// True once a pitch of this at bat has been thrown.
		/// </summary>
		public bool Started { get { return PitchCount > 0; } }

		public bool IsPinchHitter { get; set; }

		public bool WasPinchHitMade { get; set; }

		public bool WasAIPitcherSubMade { get; set; }

		/// <summary>
		/// The side the batter stands on: his batting side, or for a switch hitter the side
		/// opposite the pitcher's throwing hand.
		/// </summary>
		public bool BattingRightHanded
		{
			get
			{
				eHandedness batSide = Batter != null ? Batter.BatSide : eHandedness.Right;
				if (batSide == eHandedness.Switch)
				{
					return Pitcher != null && Pitcher.ThrowSide == eHandedness.Left;
				}
				return batSide != eHandedness.Left;
			}
		}

		/// <summary>
		/// Counts one pitch and its result against the count, and ends the at bat when the count
		/// rules say so. A ball in play is reported again as the play goes on (at contact, when it
		/// lands, when a foul trigger is cancelled): only its first report counts a pitch.
		/// </summary>
		public void ApplyPlayResult(PlayResult playResult)
		{
			if (Result == AtBatResult.Hit && playResult != PlayResult.BallInPlay)
			{
				// The ball in play was called foul after all (a foul, or a bunted foul's strike): the
				// at bat goes on, and its pitch is counted already.
				Result = AtBatResult.None;
			}
			else if (playResult != PlayResult.BallInPlay || Result == AtBatResult.None)
			{
				++PitchCount;
			}

			switch (playResult)
			{
				case PlayResult.Strike:
					++Strikes;
					if (Strikes >= kStrikesForStrikeOut)
					{
						Result = AtBatResult.StrikeOut;
					}
					break;
				case PlayResult.Foul:
					// A foul with two strikes leaves the count as it is.
					if (Strikes + 1 < kStrikesForStrikeOut)
					{
						++Strikes;
					}
					break;
				case PlayResult.Ball:
					++Balls;
					if (Balls >= kBallsForWalk)
					{
						Result = AtBatResult.Walk;
					}
					break;
				case PlayResult.BallInPlay:
					Result = AtBatResult.Hit;
					break;
				case PlayResult.HitByPitch:
					Result = AtBatResult.HitByPitch;
					break;
			}
		}

		public bool IsAtBatComplete()
		{
			return Result != AtBatResult.None;
		}

		/// <summary>
		/// Forgets how the at bat ended, leaving the count as it is.
		/// </summary>
		public void ClearResult()
		{
			Result = AtBatResult.None;
		}
	}
}
