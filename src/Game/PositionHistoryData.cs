/*
 * Records, for each of the eight fielding positions, how familiar a player is with it, and answers
 * whether a given position is unplayed or secondary. Both queries map the position to its stored
 * value through one private switch and treat the ke_None and ke_Count markers as neither. Values
 * are set in the constructor and this class never changes them afterwards.
 */
using System;

namespace Game
{
	[Serializable]
	public class PositionHistoryData
	{
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _catcher;
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _firstBase;
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _secondBase;
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _thirdBase;
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _shortStop;
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _leftField;
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _centerField;
		[UnityEngine.SerializeField]
		private eDefensePositionHistory _rightField;
		
		public PositionHistoryData(eDefensePositionHistory catcher, 
                                    eDefensePositionHistory firstBase, 
                                    eDefensePositionHistory secondBase, 
                                    eDefensePositionHistory thirdBase, 
                                    eDefensePositionHistory shortStop, 
                                    eDefensePositionHistory leftField, 
                                    eDefensePositionHistory centerField, 
                                    eDefensePositionHistory rightField)
		{
			this._catcher = catcher;
			this._firstBase = firstBase;
			this._secondBase = secondBase;
			this._thirdBase = thirdBase;
			this._shortStop = shortStop;
			this._leftField = leftField;
			this._centerField = centerField;
			this._rightField = rightField;
		}
		
		/// <summary>
		/// Any position outside the eight listed, including the two markers, yields None.
		/// </summary>
		private eDefensePositionHistory GetPositionHistory(eDefensePosition defensivePosition)
		{
			switch(defensivePosition)
			{
			case eDefensePosition.ke_Catcher:
				return this._catcher;
			case eDefensePosition.ke_FirstBase:
				return this._firstBase;
			case eDefensePosition.ke_SecondBase:
				return this._secondBase;
			case eDefensePosition.ke_ThirdBase:
				return this._thirdBase;
			case eDefensePosition.ke_Shortstop:
				return this._shortStop;
			case eDefensePosition.ke_LeftField:
				return this._leftField;
			case eDefensePosition.ke_CenterField:
				return this._centerField;
			case eDefensePosition.ke_RightField:
				return this._rightField;
			default:
				return eDefensePositionHistory.None;
			}
		}

        /// <summary>
        /// Converts the team position to a defensive one first; the result then follows the rules
        /// of the overload below.
        /// </summary>
        public bool IsOutOfPosition(eRBITeamPosition pos)
        {
            return this.IsOutOfPosition(pos.GetDefensivePosition());
        }

        public bool IsOutOfPosition(eDefensePosition defPos)
        {
            // Only the two markers are screened out; any other value missing from the switch gets
            // None back and so reads as out of position.
            if(defPos != eDefensePosition.ke_None && defPos != eDefensePosition.ke_Count)
            {
                return this.GetPositionHistory(defPos) == eDefensePositionHistory.None;
            }
            return false;
        }

        /// <summary>
        /// Example: with _shortStop set to Secondary, ke_Shortstop returns true here and false from
        /// IsOutOfPosition; a None entry makes this false and IsOutOfPosition true.
        /// </summary>
        public bool IsSecondaryPosition(eDefensePosition defPos)
        {
            if (defPos != eDefensePosition.ke_None && defPos != eDefensePosition.ke_Count)
            {
                return this.GetPositionHistory(defPos) == eDefensePositionHistory.Secondary;
            }
            return false;
        }
    }
}
