using UnityEngine;

/// <summary>
/// The menu tutorial's steps, kept as an int in "LastTutorialState"; 0 is not started.
/// </summary>
public class MenuTutorial : MonoBehaviour
{
	public enum eTutorialState
	{
		eCharacterSelection = 1,
		finished,
	}
}
