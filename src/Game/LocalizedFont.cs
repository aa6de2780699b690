/*
 * Serializable pair mapping a source font to its replacement font.
 */
using UnityEngine;
using System;

namespace Game
{
	
	[Serializable]
	public class LocalizedFont
	{
		public Font sourceFont;
		public Font destinationFont;
	}

}
