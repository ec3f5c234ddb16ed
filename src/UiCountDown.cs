/*
 * Traffic-light countdown: setCount lights lamps for 3, 2 and 1, clears them at 0, and plays a
 * matching countdown sound each step.
 */
using UnityEngine;

public class UiCountDown : MonoBehaviour
{
	[SerializeField]
	private GameObject _red;
	[SerializeField]
	private GameObject _green;
	[SerializeField]
	private GameObject _yellow;
	[SerializeField]
	private GameObject _bg;

	private EnviromentSoundController soundController;

	// Use this for initialization
	void Start ()
	{
		init();
	}

	/// <summary>
	/// All three lamps start hidden; the background stays as placed until the count reaches 0.
	/// </summary>
	private void init()
	{
		_red.SetActive(false);
		_green.SetActive(false);
		_yellow.SetActive(false);
		soundController = SoundManager.Instance.EnviromentSoundController;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Expects counts from 3 down to 0. Red lights at 3, yellow is added at 2, only green stays at
	/// 1, and 0 hides green and the background. The sound index is 4 minus the count, and other
	/// values are ignored.
	/// </summary>
	public void setCount(int pCount) {
		switch (pCount)
		{
			case 0:
				_green.SetActive(false);
				_bg.SetActive(false);
				soundController.playContDown(4);
				break;
			case 1:
				_red.SetActive(false);
				_yellow.SetActive(false);
				_green.SetActive(true);
				soundController.playContDown(3);
				break;
			case 2:
				_yellow.SetActive(true);
				soundController.playContDown(2);
				break;
			case 3:
				_red.SetActive(true);
				soundController.playContDown(1);
				break;
		}
	}
}
