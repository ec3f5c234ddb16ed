/*
 * Popup for choosing tilt or button controls. Each choice is saved to Configuration at once and
 * toggles paired on/off images. Closing marks the popup as shown, destroys it through GuiManager
 * and then runs the optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiControlSelection : MonoBehaviour
{

	[SerializeField]
	private GameObject _imgTiltOn;

	[SerializeField]
	private GameObject _imgTiltOff;

	[SerializeField]
	private GameObject _imgButtonsOn;

	[SerializeField]
	private GameObject _imgButtonsOff;

	private Action _callback;

	// Use this for initialization
	void Start()
	{
		setImages(Configuration.Instance.getControls());
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(this.gameObject))
		{
			Close();
		}
	}

	public void SetCallback(Action callback)
	{
		_callback = callback;
	}

	public void SelectTilt()
	{
		Configuration.Instance.setControls(eControls.Tilt);
		setImages(eControls.Tilt);
	}

	public void SelectButtons()
	{
		Configuration.Instance.setControls(eControls.Buttons);
		setImages(eControls.Buttons);
	}

	/// <summary>
	/// Exactly one image of each on/off pair is active for any control value.
	/// </summary>
	private void setImages(eControls controls)
	{
		_imgButtonsOn.SetActive(controls == eControls.Buttons);
		_imgButtonsOff.SetActive(controls != eControls.Buttons);

		_imgTiltOn.SetActive(controls == eControls.Tilt);
		_imgTiltOff.SetActive(controls != eControls.Tilt);
	}

	/// <summary>
	/// The callback may be null. It runs after the destroy request, so it should not rely on this
	/// popup's objects.
	/// </summary>
	public void Close()
	{
		Configuration.Instance.SetControlSelectionShowed();
		GuiManager.Instance.DestroyGui(gameObject);
		if (_callback != null)
		{
			_callback();
		}
	}
}
