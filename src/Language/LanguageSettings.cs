using UnityEngine;

namespace Language
{
	/// <summary>
	/// The current language and the texts in it.
	/// </summary>
	public static class LanguageSettings
	{
		public static SystemLanguage currenLanguage { get; private set; }

		public static void SetLanguage(SystemLanguage language)
		{
		}

		public static string GetString(string id)
		{
			return string.Empty;
		}
	}
}
