/*
 * Manages the paint color buttons of the bike selection screen. setColorButtons shows one button
 * per given color and hides the rest. selectButton(Color) puts both the selected and bought
 * markers on the button with that color, while selectButton(ButtonColor) moves only the selected
 * marker. The buy button and price show whenever the two markers sit apart. Each selection is
 * passed on to the parent UiMotoSelection, which is found in Start and must exist before any
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiMotoColors : MonoBehaviour {

	// SERIALIZED MEMBERS: -------------------------------------------
	[SerializeField] private List<ButtonColor> _buttons;
	private ButtonColor _buttonSelected;
	[SerializeField] private Image _imageColorSelected;
	[SerializeField] private Image _imageColorBuyed;
	private UiMotoSelection _uiMotoSelection;
	[SerializeField] private GameObject _btnBuy;
	[SerializeField] private GameObject _txtPrice;
	// VARIABLES: ----------------------------------------------------

	public ButtonColor ButtonSelected {
		get {
			return _buttonSelected;
		}
		set {
			_buttonSelected = value;
		}
	}

	// METHODS: ------------------------------------------------------
	/// <summary> Funcion llamada despues de que la escena ha sido inicializada </summary>
	void Start()
	{
		_uiMotoSelection = GetComponentInParent <UiMotoSelection>();
	}
	
	/// <summary> Función llamada una vez por frame, el tiempo depende del timeScale </summary>
	void Update()
	{
		
	}

	public void setColorButtons(List<Color> pColors)
	{
		int count = 0;
		foreach (ButtonColor btn in _buttons) {

			// Buttons beyond the number of colors are hidden; colors beyond the number of buttons
			// are dropped.
			if(count < pColors.Count)
			{
				btn.gameObject.SetActive(true);
				btn.setColor(pColors[count]);
			}else{
				btn.gameObject.SetActive(false);
			}
			count++;
		}
	}

	public void selectButton(Color pColor)
	{
		bool found = false;
		foreach (ButtonColor btn in _buttons) {
			if(btn.PaintColor == pColor)
			{
				_imageColorBuyed.transform.localPosition = btn.transform.localPosition;
				_imageColorSelected.transform.localPosition = btn.transform.localPosition;
				ButtonSelected = btn;
				_btnBuy.SetActive(false);
				_txtPrice.SetActive(false);
				found = true;
			}
		}
		// With no button of that color, both markers fall back to the first button, which must
		// therefore exist.
		if (!found) {
			_imageColorSelected.transform.localPosition = _buttons[0].transform.localPosition;
			_imageColorBuyed.transform.localPosition = _imageColorSelected.transform.localPosition;
			ButtonSelected = _buttons[0];
		}
		if (_imageColorSelected.transform.localPosition == _imageColorBuyed.transform.localPosition) {
			_btnBuy.SetActive(false);
			_txtPrice.SetActive(false);
		} else {
			_btnBuy.SetActive(true);
			_txtPrice.SetActive(true);
		}
		_uiMotoSelection.changeColor (ButtonSelected.PaintColor);
	}

	public void selectButton(ButtonColor pButton)
	{
		foreach (ButtonColor btn in _buttons) {
			if(btn == pButton)
			{
				_imageColorSelected.transform.localPosition = btn.transform.localPosition;
				ButtonSelected = btn;
			}
		}
		// Compares only the x positions of the two markers to decide whether the picked color is
		// the one already bought.
		if (_imageColorSelected.transform.localPosition.x == _imageColorBuyed.transform.localPosition.x) {
			_btnBuy.SetActive(false);
			_txtPrice.SetActive(false);
		} else {
			_btnBuy.SetActive(true);
			_txtPrice.SetActive(true);
		}
		_uiMotoSelection.changeColor (pButton.PaintColor);
	}

	public void buyPaint()
	{
		_uiMotoSelection.goBuyPaintButtons (ButtonSelected.PaintColor);
	}

	/// <summary>
	/// Hides the buy controls once a purchase is handled, without moving either marker.
	/// </summary>
	public void buyPaintAttend()
	{
		_btnBuy.SetActive (false);
		_txtPrice.SetActive (false);
	}

	// AUXILIAR METHODS: ---------------------------------------------
}
