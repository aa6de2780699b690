/*
 * Chooses the UI language: the account language from Core when it is in the supported list,
 * otherwise the default given at construction.
 */
using UnityEngine;

namespace Game
{
	public class Language : ILanguage
	{
		private SystemLanguage[] _supportedLanguages;
		private SystemLanguage _defaultLanguage;

        public Language( SystemLanguage[] supportedLanguages, SystemLanguage defaultLanguage ) {
            _supportedLanguages = supportedLanguages;
            _defaultLanguage = defaultLanguage;
        }

        public bool IsSupported(SystemLanguage language)
		{
			bool isSupported = false;
			// Scans the whole array without stopping early; any match gives true, and an empty
			// array gives false.
			foreach (SystemLanguage supportedLanguage in _supportedLanguages)
			{
				if (language == supportedLanguage)
				{
					isSupported = true;
				}
			}
			return isSupported;
		} 
		
		public SystemLanguage Get()
		{
			SystemLanguage language = _defaultLanguage;
			SystemLanguage accountLanguage = Core.GetAccountLanguage();
			
			if (IsSupported(accountLanguage))
			{
				language = accountLanguage;
			}
			
			return language;
		}
	}
}
