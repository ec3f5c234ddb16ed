/*
 * Shows leaderboard rows cloned from one inactive template row under a body container, and closes
 * back to the "UiPlay" screen from a button or Escape. A login failure shows a notification popup
 * whose callback also returns to "UiPlay".
 */
using UnityEngine;



public class UiLeaderboard : MonoBehaviour {
	[SerializeField] private RectTransform _body;
	[SerializeField] private GameObject _lbItem;

	void Start () {
		_lbItem.SetActive (false);
	}

	private void LoginToGetLeaderBoard(bool result) {
		if (result) {
		} else {
			GuiManager.Instance.AddGui ("UiGenericPopUp").GetComponent<UIGenericPopUp> ().SetProperties (
				ePopUpType.Notification, 
				Language.LanguageSettings.GetString ("txtError"), 
				Language.LanguageSettings.GetString ("txtNotLogged"), 
				LoginErrorCallback);
     	}
	}

	private void LoginErrorCallback (bool r) {
		GuiManager.Instance.ChangeGui ("UiPlay");
	}

    

	void Update () {
		if (Input.GetKey (KeyCode.Escape) && GuiManager.Instance.getIsFrontGui (this.gameObject)) {
			goClose ();
		}
	}


	public void goClose() {
		UISoundController.Instance.playButtonSound ();
		GarageBackground _gBackground = FindObjectOfType<GarageBackground>();
		if (_gBackground) {
			// Moves the garage background one step left when it is present in the scene.
			_gBackground.moveLeft();
		}
		GuiManager.Instance.ChangeGui ("UiPlay");
		JPAnalyticsController.Instance.ButtonPress ("goClose");
	}

	private void showLeaderboard(sLeaderboardUserInfo[] pInfo) {
		bool first = true;
		foreach (sLeaderboardUserInfo _leaderBoardUserInfo in pInfo) {
			// Each row is a clone of the template; the first row gets true for its last flag and
			// every later row gets false.
			GameObject _item = Instantiate (_lbItem);
			_item.SetActive (true);
			// Passing false keeps the clone's local layout values instead of its world position
			// under the body.
			_item.transform.SetParent (_body, false);
			_item.transform.localScale = Vector3.one;

			_item.GetComponent<LeaderboardContainer>().setInformation(_leaderBoardUserInfo.name, _leaderBoardUserInfo.points, _leaderBoardUserInfo.rank, first);
			first = false;
		}
		_lbItem.SetActive (false);
	}
}
