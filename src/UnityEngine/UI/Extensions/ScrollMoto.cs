/*
 * Plays the scroll sound, shrinks the previously chosen bike button and grows the one the
 * HorizontalScrollSnap reports as selected through ButtonMoto, then passes its BikeType to the
 * moto selection UI.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	public class ScrollMoto : MonoBehaviour {
		private GameObject _actualButton;
		private GameObject _lastButton;
		[SerializeField] private UiMotoSelection _ums;

		// Use this for initialization
		void Start () {

		}

		// Update is called once per frame
		void Update () {

		}

		public void selectMoto () {

			UISoundController.Instance.playScrollSound();

			if(_lastButton != null){
				_lastButton.GetComponent<ButtonMoto>().scaleToSmall();
			}

			_actualButton = gameObject.GetComponent<HorizontalScrollSnap>().GetChildrenSelected();
			ButtonMoto buttonMoto = _actualButton.GetComponent<ButtonMoto>();
			buttonMoto.scaleToBig();

			// Remembered so the next call can shrink this button again.
			_lastButton = _actualButton;

			_ums.instantiateMoto(buttonMoto.BikeType);

		}

	}


}
