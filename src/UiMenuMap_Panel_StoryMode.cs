/*
 * Shows story mode progress, read as a percentage, as text, as an arrow between two markers and as
 * a bar whose width scales with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMenuMap_Panel_StoryMode : MonoBehaviour {
	
	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private Text _progress;
	[SerializeField] private RectTransform _progressLine;
	[SerializeField] private RectTransform _arrowOrigin;
	[SerializeField] private RectTransform _arrowEnd;
	[SerializeField] private RectTransform _arrow;
	// VARIABLES: ----------------------------------------------------
	
	// METHODS: ------------------------------------------------------

	public void Show()
	{
		float progress = Main.Instance.StoryMode.GetProgress ();
		gameObject.SetActive (true);
		_progress.text = progress + " %";
		// Scaling by 0.01 turns the percentage into a fraction: at 40 the arrow sits 40% of the
		// way from origin to end and the bar is 100 wide.
		_arrow.localPosition = Vector3.Lerp (_arrowOrigin.localPosition, _arrowEnd.localPosition, progress * 0.01f );
		_progressLine.sizeDelta = new Vector2( 250f * progress * 0.01f, 13f);
	}

	/// <summary> Función llamada una vez por frame, el tiempo depende del timeScale </summary>
	void Update()
	{
		
	}
	
	// AUXILIAR METHODS: ---------------------------------------------
	
}
