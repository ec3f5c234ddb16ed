using UnityEngine;

/// <summary>
/// Source of the localised texts.
/// </summary>
public interface ILanguageDAO
{
	string GetString(string id);

	void SetCurrentLanguage(SystemLanguage language);

	string GetStringByLanguage(string stringId, SystemLanguage language);
}
