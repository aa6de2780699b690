/*
 * Maps a font to its localized replacement using the serialized list; non-Font objects and
 * unmatched fonts come back unchanged.
 */
using GameFramework;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game
{
	public class LocalizedFontList : MonoBehaviour
	{
		[SerializeField]
		private List<LocalizedFont> _fonts;
		
		public UnityEngine.Object Get(UnityEngine.Object font)
		{
			UnityEngine.Object destinationFont = font;
			
			LocalizedFont localizedFont = null;
			Font ttf = font as Font;
			
			if(ttf != null)
			{
				// Matches by font name, not by reference, and takes the first entry whose source
				// name matches.
				localizedFont = _fonts.Find(lf => lf.sourceFont.name == ttf.name);
				
				if(localizedFont != null)
				{
					destinationFont = localizedFont.destinationFont;
				}
			}
			
			return destinationFont;
		}
	}

}
