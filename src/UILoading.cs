using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen, showing one of the tips while the scene loads.
/// </summary>
public class UILoading : MonoBehaviour
{
	private const int TipsCount = 3;

	[SerializeField]
	private Text _textTip;

	public void SetTips()
	{
		_textTip.text = Language.LanguageSettings.GetString("txtTip" + Random.Range(1, TipsCount + 1));
	}
}
