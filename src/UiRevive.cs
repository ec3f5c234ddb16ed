/*
 * Shows the revive offer after the player dies. It shows the distance left to the checkpoint and
 * the score bonus, and lets the player spend a life, buy lives, or watch a video. A countdown,
 * read from the remote "ReviveUiTime" property with a default of 5 seconds, drains a fill image,
 * and when it runs out Close ends the game. Each action clears _active and, except for spending a
 * life, stops the timer. Result popups restore _active, and after a purchase the full countdown
 * starts again. Revive removes the window and resumes play, while Close sets the end state and
 * calls any _callback.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Language;
using Language.Components;


public class UiRevive: MonoBehaviour {
	[SerializeField] private GameObject _VideoButton;
	[SerializeField] private GameObject _ReviveLivesButton;
	[SerializeField] private GameObject _BuyLivesButton;
	[SerializeField] private Text _distance;
	[SerializeField] private StringLanguageSettings _reviveCost;
	[SerializeField] private StringLanguageSettings _reviveBonus;
	[SerializeField] private StringLanguageSettings _revivePackQuantity;
	[SerializeField] private Text _txtRevivesPrice;

	private Action _callback;
	private float _timer;
	private float _totalTime;
	private bool _timerActive;
	[SerializeField]
	private Image _imageTimer;
	private bool _active =  true;

	void Start(){
		// The z gap times 0.001 gives kilometres; for example, 2500 units gives 2.5. It is clamped
		// to at least 0.1 and shown with one decimal.
		float distanceKm = (Game.Instance.Checkpoint.transform.position.z - Game.Instance.getPlayerBike().transform.position.z) * 0.001f ;
		if (distanceKm < 0.1f) {
			distanceKm = 0.1f;
		}
		_distance.text = distanceKm.ToString ("n1") + " Kmts";
		// Bonus = BaseScoreMultiplierCheckpoint × (Checkpoints + 1) × 100; for example, 0.1 × 3 ×
		// 100 shows "30".
		_reviveBonus.SetAttribute(((ScoresManager.Instance.BaseScoreMultiplierCheckpoint * (ScoresManager.Instance.Checkpoints + 1)) * 100f).ToString("n0"));
		// The cost shown is one life, which matches the single life GoReviveLives takes.
		_reviveCost.SetIdString("txtUseRevives", 1) ;
		if (_revivePackQuantity != null)
		{
			_revivePackQuantity.SetIdString("txtQuantityPackLives", PushiapManager.Instance.GetRevivePackLives());
		}

		_txtRevivesPrice.text = MyStore.Instance.FindProduct(eStoreId.Revives).LocalizedPriceString;

		setButtons ();
		_active = true;
		InitTimer ();
	}

	private void Update (){
		if (Input.GetKeyDown (KeyCode.Escape) && GuiManager.Instance.getIsFrontGui (gameObject)){
			Close ();
		}

		UpdateTimer ();
	}

	private void InitTimer(){
		// _totalTime keeps the starting value so UpdateTimer can compute the fill ratio;
		// popupCallback calls this again to restart from full.
		_timer = BxWrapper.Instance.GetIntProperty ("ReviveUiTime", 5);
		_totalTime = _timer;
		_timerActive = true;
	}
		
	private void UpdateTimer(){

		if (_timerActive) {
			_timer -= Time.deltaTime;

			// Fill runs from 1 down to 0; for example, 2 s left of 5 gives 0.4. Once the timer
			// drops below zero, Close is attempted each frame.
			_imageTimer.fillAmount = _timer / _totalTime;
			if (_timer < 0f) {
				Close ();
			}
		}
	}

	/// <summary>
	/// Shows revive-with-lives when there is at least one life and buy-lives otherwise, and shows
	/// the video only while isWatchVideo is false. Without the video button, the buy button is
	/// centred at x = 0.
	/// </summary>
	private void setButtons(){
		bool haveLives = Configuration.Instance.Bike.GetLives () >= 1;
		bool haveVideo = BxWrapper.Instance.isWatchVideo == false;
		bool haveBuyVideo = !haveLives;

		_BuyLivesButton.SetActive(haveBuyVideo);
		_ReviveLivesButton.SetActive (haveLives);


		if (haveBuyVideo){
			// Counted every time the buy button is shown, including the rerun after a purchase.
			Configuration.Instance.Pushiap.RevivesPushedTimes++;
		}

		if (haveVideo){
			_VideoButton.SetActive (true);
			Configuration.Instance.Pushiap.ResetReviveRewardedPlayedTimes();
		}
		else{
			_VideoButton.SetActive (false);
			Vector3 pos = _BuyLivesButton.transform.localPosition;
			pos.x = 0.0f;
			_BuyLivesButton.transform.localPosition = pos;
		}
	}

	public void GoBuyReviveLives(){
		if (_active){
		_active = false;
		_ReviveLivesButton.SetActive (false);
		_BuyLivesButton.SetActive(false);
		_VideoButton.SetActive (false);
		_timerActive =false;
		// Both outcomes go to buyCallback, which ends in a popup whose dismissal reactivates the
		// window.
		MyAdAndPayTool.Purchase(MyAdAndPayTool.PayId[1],
			str =>
				{
				buyCallback(true);
				},
			str => {
				buyCallback(false);
			}
		);

		JPAnalyticsController.Instance.ButtonPress ("BuyReviveLives");
		}
	}

	private void buyCallback(bool p){
		if(p){
			// Adds the pack's lives to the current count.
			Configuration.Instance.Bike.SetLives(Configuration.Instance.Bike.GetLives() + PushiapManager.Instance.GetRevivePackLives());

			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
				ePopUpType.Notification, 
				LanguageSettings.GetString("txtBuySucces"), 
				LanguageSettings.GetString("txtBuyDescription"), popupCallback);
		} else {

			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
				ePopUpType.Warning, 
				LanguageSettings.GetString("txtError"), 
				LanguageSettings.GetString("txtErrorDescription"), popupCallback);
		}
		// Rerun so that, after a successful purchase, the revive-with-lives button replaces the
		// buy button.
		setButtons();

	}

	private void popupCallback(bool p){
		_active = true;
		InitTimer();
	}

	public void GoReviveLives(){
		if (_active){
		_active = false;
		_ReviveLivesButton.SetActive (false);
		_VideoButton.SetActive (false);
		// Spends one life before reviving.
		Configuration.Instance.Bike.SetLives (Configuration.Instance.Bike.GetLives () - 1);
		Revive();
		JPAnalyticsController.Instance.LevelRevive("Lives");
		JPAnalyticsController.Instance.ButtonPress ("ReviveLives");
		}
	}

	public void GoReviveVideo(){
		if (_active){
		_active = false;
		_ReviveLivesButton.SetActive (false);
		_VideoButton.SetActive (false);
		_timerActive = false;
			// On success the player is revived, and isWatchVideo stops the video being offered
			// again. On failure _active is restored first so that Close can run and end the game.
			MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd05, 			
									()=> {onAdRewardedClosed(true); BxWrapper.Instance.isWatchVideo = true;}, 
									()=> {_active = true; Close();});
		JPAnalyticsController.Instance.LevelRevive("Video");
		JPAnalyticsController.Instance.ButtonPress ("ReviveVideo");
		}
	}

	private void Revive (){
		GuiManager.Instance.DestroyGui (gameObject);
		Game.Instance.setRevive ();
	}

	public void Close (){
		if (_active){
			_active = false;
			Game.Instance.setGameState (eGameState.end);
			GuiManager.Instance.DestroyGui (gameObject);
			if (_callback != null)
				_callback ();
			JPAnalyticsController.Instance.ButtonPress ("closeRevive");
			JPAnalyticsController.Instance.LevelDie(Game.Instance.getGameMode().ToString());
		}
	}

	/// <summary>
	/// A false result shows an error popup whose callback restarts the timer and the video button.
	/// </summary>
	public void onAdRewardedClosed (bool value){
		if (value) {
			Revive();
		} else {
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
				ePopUpType.Notification, 
				LanguageSettings.GetString("txtPackRewarded"), 
				LanguageSettings.GetString("txtRewardedError"), RewardedAdPopupCallback);
		}
	}

	public void RewardedAdPopupCallback(bool value)
	{
		_active = true;
		_timerActive = true;
		_VideoButton.SetActive(true);
	}
}
