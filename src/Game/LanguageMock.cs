/*
 * Implements ILanguage by returning whatever language was passed to the constructor, ignoring
 * account settings.
 */
using UnityEngine;

namespace Game
{
	public class LanguageMock : ILanguage
	{
		private SystemLanguage _language;
		
		public LanguageMock( SystemLanguage language )
		{
			_language = language;
		}
		
		public SystemLanguage Get()
		{
			return _language;
		}
	}
}
