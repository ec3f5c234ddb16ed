/*
 * Shows one story level on the map: SetValues reads the level's state and game mode, shows the
 * matching state and mode icons, and points the Button's target image at the visible state image,
 * then clears the highlight. A press forwards the level number to the scene's UiMenuMap, whose
 * CenterMap matches buttons by Level and sets or clears each highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMenuMap_LevelButton : MonoBehaviour {

	[SerializeField] GameObject	_imgDisabled;
	[SerializeField] GameObject	_imgAvailable;
	[SerializeField] GameObject	_imgCompleted;

	[SerializeField] GameObject	_imgMode_Race;
	[SerializeField] GameObject	_imgMode_EndlessOneWay;
	[SerializeField] GameObject	_imgMode_EndlessTwoWay;

	[SerializeField] GameObject	_img_bgSelected;

	StoryModeLevel				_StoryLevel;
	int							_level;

	#region Public properties

	public int Level { get { return _level; } }

	#endregion

	#region Unity methods

	void Start () {}

	void Update () {}

	#endregion

	#region Public methods

	public void SetValues(int level)
	{
		_level = level;
		_StoryLevel = Main.Instance.StoryMode.GetStoryLevel (_level);

		_imgDisabled.SetActive(_StoryLevel.State == eStoryLevelState.disabled);
		_imgAvailable.SetActive (_StoryLevel.State == eStoryLevelState.available);
		_imgCompleted.SetActive (_StoryLevel.State == eStoryLevelState.finished);

		_imgMode_Race.SetActive(_StoryLevel.GameMode == eGameMode.Race);
		_imgMode_EndlessOneWay.SetActive(_StoryLevel.GameMode == eGameMode.OneWay);
		_imgMode_EndlessTwoWay.SetActive(_StoryLevel.GameMode == eGameMode.TwoWay);

		switch (_StoryLevel.State) {
		case eStoryLevelState.disabled:
			// Pointing the Button at the visible image makes its transition tint the icon the
			// player actually sees.
			GetComponent<Button> ().image = _imgDisabled.GetComponent<Image> ();
			break;
		case eStoryLevelState.available:
			GetComponent<Button> ().image = _imgAvailable.GetComponent<Image> ();
			break;
		case eStoryLevelState.finished:
			GetComponent<Button> ().image = _imgCompleted.GetComponent<Image> ();
			break;
		}
		// Every refresh starts unselected; only CenterMap turns the highlight on.
		SetSelected (false);
	}

	public void OnPress()
	{
		FindObjectOfType<UiMenuMap>().SelectStoryLevel(_level);
	}

	public void SetSelected(bool p) {
		_img_bgSelected.SetActive (p);
	}

	#endregion
}
