/*
 * Fills a vital-stats block (birthplace, height/weight, bat/throw hands and secondary positions)
 * from a PlayerData. It then shows either the pitcher or the position-player layout. Secondary
 * positions become a comma-separated short-name list in which a full outfield is collapsed to one
 * outfield abbreviation, and "--" is shown when the list is empty.
 */
using UnityEngine;
using System;

namespace Game
{
public class PlayerInfoPanelJustifiedVitalStatsVariables : MonoBehaviour
{
	[SerializeField] private UILabel _birthplaceLabel= null;
	[SerializeField] private UILabel _birthplaceValue = null;
	
	[SerializeField] private UILabel _heightWeightLabel = null;
	[SerializeField] private UILabel _heightWeightValue = null;
	
	[SerializeField] private UILabel _pitcherHandednessLabel = null;
	[SerializeField] private UILabel _pitcherHandednessValue = null;
	
	[SerializeField] private UILabel _playerHandednessLabel= null;
	[SerializeField] private UILabel _playerHandednessValue= null;
	
	[SerializeField] private UILabel _secondPositionLabel= null;
	[SerializeField] private UILabel _secondPositionValue= null;
	
	[SerializeField] private GameObject _justifiedPitcher= null;
	[SerializeField] private GameObject _justifiedPlayer= null;
	
	public void UpdateWithPlayerData( PlayerData playerData )
	{
		_birthplaceLabel.text = UILocalization.kBirthplace+":";
		_heightWeightLabel.text = UILocalization.kHeightWeight+":";
		_pitcherHandednessLabel.text = UILocalization.kBatThrowHandedness+":";
		_playerHandednessLabel.text = UILocalization.kBatThrowHandedness+":";
		_secondPositionLabel.text= UILocalization.kSecondPosition + ":";
		
		// Players whose country is "USA" show the state after the city and everyone else shows the
		// country, e.g. "CITY, STATE" once upper-cased.
		string location = playerData.BirthCity+", ";
		if(playerData.BirthCountry == "USA")
		{
			location+= playerData.BirthState;
		}
		else
		{
			location+= playerData.BirthCountry;
		}
		_birthplaceValue.text= location.ToUpper();	
		
		// Height is stored in inches: 74 becomes 6 feet and 2 inches, shown as 6' 2"/ followed by
		// the weight.
		int feet= playerData.Height/12;
		int inches= playerData.Height - (feet*12);
		string heightWeight= (feet)+"' "+(inches)+"\"/"+ playerData.Weight;	
		_heightWeightValue.text = heightWeight;
		
		// Secondary positions are shown only in the non-pitcher layout; pitchers get only the
		// handedness value.
		bool bIsPitcher= playerData.NaturalPosition.IsPitcher();
		if(!bIsPitcher)
		{
			_secondPositionValue.text= GetSecondaryPositions(playerData.PositionHistoryData);
			_playerHandednessValue.text= playerData.BatSide.GetHandednessString()+"/"+playerData.ThrowSide.GetHandednessString();
		}
		else
		{
			_pitcherHandednessValue.text= playerData.BatSide.GetHandednessString()+"/"+playerData.ThrowSide.GetHandednessString();
		}
		
		_justifiedPitcher.SetActive(bIsPitcher);
		_justifiedPlayer.SetActive(!bIsPitcher);
	}
	private string GetSecondaryPositions( PositionHistoryData data )
	{
		string str= string.Empty;
		bool combined= false;
		// When left, centre and right field are all secondary, one outfield abbreviation stands in
		// for all three.
		if(data.IsSecondaryPosition(eDefensePosition.ke_LeftField) && data.IsSecondaryPosition(eDefensePosition.ke_RightField) && data.IsSecondaryPosition(eDefensePosition.ke_CenterField))
		{
			combined= true;
			str+= UILocalization.kOutFieldAbbreviation;
		}
		
		// Walks every enum value in ascending underlying-value order, so that order is the display
		// order.
		foreach( eDefensePosition value in (eDefensePosition[])Enum.GetValues( typeof(eDefensePosition)) )
		{
			// Skips the three outfield spots once they have been collapsed into the outfield
			// abbreviation.
			if(combined && (value == eDefensePosition.ke_LeftField || value == eDefensePosition.ke_RightField || value == eDefensePosition.ke_CenterField))
				continue;
			
			if(data.IsSecondaryPosition( value ))
			{		
				// A separator is added only once the string already holds an entry, so the list
				// has no leading comma.
				if(str != string.Empty)
				{
					str+= ", ";
				}
				str+= DefensionPositionExt.GetOffensePosition( value ).GetPositionShortName( false );
			}
		}
		if(str == string.Empty)
		{
			str= "--";
		}
		
		return str;
	}
}
}
