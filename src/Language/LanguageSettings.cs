using UnityEngine;

namespace Language
{
	/// <summary>
	/// The current language and the texts in it, read through LocalLanguageDAO; the device's language
	/// is set on first use.
	/// </summary>
	public static class LanguageSettings
	{
		private static ILanguageDAO _languageDAO;

		private static SystemLanguage _currenLanguage;

		public static SystemLanguage currenLanguage
		{
			get
			{
				Load();
				return _currenLanguage;
			}
		}

		private static ILanguageDAO Load()
		{
			if (_languageDAO == null)
			{
				_languageDAO = new LocalLanguageDAO();
				SetLanguage(Application.systemLanguage);
			}
			return _languageDAO;
		}

		public static void SetLanguage(SystemLanguage language)
		{
			_currenLanguage = language;
			Load().SetCurrentLanguage(language);
		}

		public static string GetString(string id)
		{
			return Load().GetString(id);
		}
	}
}
