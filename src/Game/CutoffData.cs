/*
 * Describes a cutoff: the base to cut off and the distance from it as a percent, both fixed by the
 * constructor, plus a play location that stays settable.
 */
namespace Game
{
	public class CutoffData
	{
		#region data
		public eBaseType BaseToCutoff { get; private set; }
		public float PercentDistanceFromBase { get; private set; }
		public eDefensePosition PlayLocation { get; set; }
		#endregion

		public CutoffData(eBaseType baseToCutoff, float percentDistanceFromBase)
		{
			BaseToCutoff = baseToCutoff;
			PercentDistanceFromBase = percentDistanceFromBase;
		}

		public CutoffData()
		{

		}
	}
}
