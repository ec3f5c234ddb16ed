using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The generic popup: a title, a text and an answer. A decision shows yes and no; a notification or a
/// warning shows one button that answers yes. The answer closes the popup and goes to the callback.
/// </summary>
public class UIGenericPopUp : MonoBehaviour
{
	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _description;

	[SerializeField]
	private GameObject _buttonYes;

	[SerializeField]
	private GameObject _buttonNo;

	[SerializeField]
	private GameObject _buttonOk;

	private Action<bool> _callback;

	public void SetProperties(ePopUpType type, string title, string description, Action<bool> callback)
	{
		_title.text = title;
		_description.text = description;
		_callback = callback;

		bool desition = type == ePopUpType.Desition;
		_buttonYes.SetActive(desition);
		_buttonNo.SetActive(desition);
		_buttonOk.SetActive(!desition);
	}

	public void goYes()
	{
		Answer(true);
	}

	public void goNo()
	{
		Answer(false);
	}

	private void Answer(bool value)
	{
		UISoundController.Instance.playButtonSound();
		GuiManager.Instance.DestroyGui(gameObject);
		if (_callback != null)
		{
			_callback(value);
		}
	}
}
