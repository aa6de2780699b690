using GameFramework;

namespace Game
{
	public static class DeadBallTypeExtension 
	{
		/// <summary>
		/// Indexed by eDeadBallType's numeric value; a type outside this four-entry table throws.
		/// </summary>
		public static readonly uint[] kFreeBaseCounts = { 0, 4, 2, 0 };
		
		//@summary	Constant-time array lookup for the number of bases to award given a dead ball type.
		public static uint FreeBaseCount( this eDeadBallType deadBallType )
		{
			return kFreeBaseCounts[(int)deadBallType];
		}

		public static bool AwardFirstBaseToBatter( this eDeadBallType deadBallType, Runner batter )
		{
			// Only an unswung hit-by-pitch awards first base.
			return ((deadBallType == eDeadBallType.HitByPitch) 
			    && (!batter.Swung));
		}
	}
}
