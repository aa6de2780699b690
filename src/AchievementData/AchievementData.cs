/*
 * Plain data classes that define achievements and are read from and written to XML with
 * XmlSerializer. Each achievement carries its unlock rules: a threshold, a type, optional game
 * conditions and flags. Its Name and Desc text and its Icon are left out of the XML. The Mode
 * value goes into the XML as a plain integer through IntMode. SerializedAchievements wraps the
 * list, and of its fields only that list is serialized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GameFramework;

namespace AchievementData
{
	public class AchievementText
	{
		public string[] Texts;

		public AchievementText()
		{
			// A new instance always starts with four slots, each holding an empty string, so
			// reading any slot from 0 to 3 never returns null.
			Texts = new string[4];
			for(int i = 0; i < 4; i++)
			{
				Texts[i] = string.Empty;
			}
		}
	}
	
	public class PlayGameCondition
	{
		public enum MustWin
		{
			/// <summary>
			/// DoesNotMatter is 0, the default enum value, so a new PlayGameCondition puts no
			/// requirement on the winner or the roster.
			/// </summary>
			DoesNotMatter = 0,
			Yes,
			No,
		};
		public enum RosterSize
		{
			DoesNotMatter = 0,
			Classic = 16,
			Full = 25,
		};
		
		public MustWin WinCondition;
		public RosterSize TargetRosterSize;
		public bool Complete;
		public bool Mercy;
	}

	public class Achievement
	{
		[XmlIgnore]
		public AchievementText Name;
		
		[XmlIgnore]
		public AchievementText Desc;
		
		public int Threshold;
		
		public SecondPlayer SecondPlayer; 

		public AchievementType Type;
		
		public PlayGameCondition GameCondition;
		
		public bool IncludePostseason;
		
		public bool StrikeOutSide;
		
		public bool SamePlayer;
		
		public bool BackToBack;
		
		public bool MustBePitcher;
		
		public bool NoStrikeOutsRequired;
		
		public int InningThreshold;

		public int PitchCountThreshold;
		
		public int PercentPlayedRqd;
		
		public int InningScoreThreshold;
		
		/// <summary>
		/// XmlSerializer writes and reads this integer under the element name "Mode". The setter
		/// casts any integer without checking its range, so a number with no named member becomes
		/// an unnamed AchievementMode value.
		/// </summary>
		[HideInInspector]
		[XmlElement("Mode")]
		public int IntMode
		{ get{ return (int)Mode; } set{ Mode = (AchievementMode)value; } }
		[XmlIgnore]
		public AchievementMode Mode;
		
		public AchievementSpanTime SpanTime;
		
		public bool Hidden;
		
		public TrophyValue SonyValue;

		[XmlIgnore] 
		public Texture2D Icon;

		/// <summary>
		/// XmlSerializer calls this constructor and then sets only the elements it finds, so these
		/// defaults apply to any element missing from the XML. GameCondition is not set here and
		/// stays null unless the XML supplies it.
		/// </summary>
		public Achievement()
		{
			Name = new AchievementText();
			Desc = new AchievementText();
			Threshold = 1;
			Type = AchievementType.RBI;
			StrikeOutSide = false;
			Mode = AchievementMode.INVALID;
			SpanTime = AchievementSpanTime.Any;
			Hidden = false;
			SonyValue = TrophyValue.Bronze;
			Icon = null;
		}
	}

	public class SerializedAchievements
	{
		public static readonly string _kAchivementFile = "Sources/Networking/Achievement/Achievements.xml";
		
		/// <summary>
		/// Every field but _achievements is XmlIgnore, so only the achievement list takes part in
		/// the XML round trip.
		/// </summary>
		[XmlIgnore]
		public AchievementText _title;
		
		[XmlIgnore]
		public AchievementText _titleDescription;
		
		[XmlIgnore]
		public string _titleIcon;

		[XmlIgnore]
		public string _psnIdentifier;

		public List<Achievement> _achievements;
	}
}
