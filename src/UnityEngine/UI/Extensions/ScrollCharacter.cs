/*
 * Enlarges the character button that a HorizontalScrollSnap on this object reports as selected to
 * 1.2 scale, puts the previous one back to 1, and has the selection UI instantiate that button's
 * character.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	public class ScrollCharacter : MonoBehaviour {
		private GameObject _actualButton;
		private GameObject _lastButton;
		[SerializeField] private UiCharacterSelection _ucs;

		// Use this for initialization
		void Start () {

		}

		// Update is called once per frame
		void Update () {

		}

		public void selectCharacter () {

			UISoundController.Instance.playScrollSound();

			// Null on the first call, so there is nothing to restore yet.
			if(_lastButton != null){
				_lastButton.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			
			_actualButton = gameObject.GetComponent<HorizontalScrollSnap>().GetChildrenSelected();
			_actualButton.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

			_lastButton = _actualButton;

			_ucs.instantiateCharacter(_actualButton.GetComponent<ButtonCharacter>().CharacterType);

		}

	}


}
