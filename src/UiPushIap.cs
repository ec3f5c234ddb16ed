/*
 * Shows a popup that offers one store pack: a coin pack, a starter pack, remove-ads, a coin
 * multiplier, or a coin pack earned by watching a rewarded video. SetPack has to run before Unity
 * calls Start, because Start reads the pack type, the starter flag and the callback that SetPack
 * stores. Buy and WatchVideo send their results back through buyCallback or onAdRewardedClosed.
 * Those grant coins or a starter pack and open a result popup. The _active flag keeps more than
 * one action from running at a time. The caller's callback gets _bought when the popup closes and
 * is then cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Language;

public class UiPushIap : MonoBehaviour {

	[SerializeField] private GameObject[] _PackIcons;
	[SerializeField] private Text _title;
	[SerializeField] private Text _textPrice;
	[SerializeField] private Text _textCoins;
	[SerializeField] private GameObject _bodyPushiap;
	[SerializeField] private GameObject _bodyStarterpack;
	[SerializeField] private GameObject _bodyRemoveAds;
	[SerializeField] private GameObject _bodyX2Coins;
	[SerializeField] private GameObject _buttonBuy;
	[SerializeField] private GameObject _buttonWatch;
	[SerializeField] private GameObject _itemRemoveAds;


	private eStoreId _packType;
	private int _coins;
	private bool _isStarterPack;
	private bool _videoReward;
	private Action<bool> _callback;
	private bool _bought;
	/// <summary>
	/// Buy, WatchVideo and Close each clear this on entry, so repeated taps are ignored until
	/// ConfirmCallback or RewardedAdPopupCallback sets it back.
	/// </summary>
	private bool _active =  true;


	// Use this for initialization
	private void Start () {
		_active = true;
		// Both buttons start hidden, and the layout method turns on the one that applies.
		_buttonBuy.SetActive(false);
		_buttonWatch.SetActive(false);

		GetPlayerStatTypeCallback();
	}

	/// <summary>
	/// Hides all four bodies first and then shows exactly one. The starter-pack branch sets neither
	/// the price nor _coins, so _coins stays 0 for starter packs.
	/// </summary>
	private void GetPlayerStatTypeCallback()
	{
		_bodyStarterpack.SetActive(false);
		_bodyPushiap.SetActive(false);
		_bodyRemoveAds.SetActive(false);
		_bodyX2Coins.SetActive(false);

		// Buy is the default button; only the rewarded case below swaps it for Watch.
		_buttonBuy.SetActive(true);
		if (_isStarterPack)
		{
			_bodyStarterpack.SetActive(true);
			_bodyStarterpack.GetComponent<StarterPackLabels_like>().SetPack(_packType);

			switch (_packType)
			{
				case eStoreId.StarterPack1: _title.text = LanguageSettings.GetString("txtStarter1"); break;
				case eStoreId.StarterPack2: _title.text = LanguageSettings.GetString("txtStarter2"); break;
			}


		} else {
			bool isRemoveAds = false;

			// Deshabilita la opcion si es Remover Ads y ya se vieron todos los videos
			if (_packType == eStoreId.RemoveAds && !Configuration.Instance.GetAdsEnabled()) {
				_packType = eStoreId.PackCoins1;
			}

			// With no rewarded ad ready, the offer falls back to PackCoins1, which can be bought
			// instead.
			if (_packType == eStoreId.PackRewarded && !BxWrapper.Instance.IsRewardedAdAvailableToShow())
			{
				_packType = eStoreId.PackCoins1;
			}

			switch (_packType)
			{
				case eStoreId.PackRewarded: _title.text = LanguageSettings.GetString("txtPackRewarded"); _buttonBuy.SetActive(false);  _buttonWatch.SetActive(true);break;
				case eStoreId.PackCoins1: _title.text = LanguageSettings.GetString("txtPackCoins1"); break;
				case eStoreId.PackCoins2: _title.text = LanguageSettings.GetString("txtPackCoins2"); break;
				case eStoreId.PackCoins3: _title.text = LanguageSettings.GetString("txtPackCoins3"); break;
				case eStoreId.PackCoins4: _title.text = LanguageSettings.GetString("txtPackCoins4"); break;
				case eStoreId.StarterPack1: _title.text = LanguageSettings.GetString("txtStarter1"); break;
				case eStoreId.StarterPack2: _title.text = LanguageSettings.GetString("txtStarter2"); break;
				// Remove-ads and the multiplier leave the title empty because they show their own
				// bodies.
				case eStoreId.RemoveAds: isRemoveAds = true; _title.text = string.Empty; break;
				case eStoreId.MultiplicadorCoins: _title.text = string.Empty; break;
				default: _title.text = string.Empty; break;
			}

			// The rewarded pack is not looked up in the store, so its price stays blank and the
			// remove-ads item is hidden.
			if (_packType != eStoreId.PackRewarded)
			{
				_textPrice.text = MyStore.Instance.FindProduct(_packType).LocalizedPriceString;
			} else {
				_textPrice.text = string.Empty;
				_itemRemoveAds.SetActive(false);
			}
			_coins = PushiapManager.Instance.GetPackCoins(_packType);
			_textCoins.text = _coins.ToString();

			bool isX2Coins = _packType == eStoreId.MultiplicadorCoins;

			_bodyRemoveAds.SetActive(isRemoveAds);
			_bodyX2Coins.SetActive(isX2Coins);
			_bodyPushiap.SetActive(!isRemoveAds && !isX2Coins);

			// Shows the icon whose GameObject name equals the enum name, for example a child named
			// "PackCoins2" for PackCoins2, and hides the rest; if no name matches, no icon is
			// shown.
			foreach (GameObject _packIcon in _PackIcons)
			{
				if (_packIcon.name == _packType.ToString()) {
					_packIcon.SetActive(true);

				} else {
					_packIcon.SetActive(false);
				}
			}
		}
	}

	private void Update(){
		// Escape only closes this popup when GuiManager reports it as the front GUI.
		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject)){
			Close ();
		}

		// prueba de stock para los starter packs
		ProductIAP product = MyStore.Instance.FindProduct(eStoreId.StarterPack1);
		Debug.Log(product.stock);

		ProductIAP product2 = MyStore.Instance.FindProduct(eStoreId.StarterPack2);
		Debug.Log(product2.stock);
	}

	public void WatchVideo()
	{
		if (_active){
			_active = false;
			_videoReward = true;
			_buttonWatch.SetActive (false);

			// onAdRewardedClosed pays out only because _videoReward was set just above.
			BxWrapper.Instance.ShowRewardedAd("ShowRewardedAd", onAdRewardedClosed);
		}
	}


	public void Buy(){
		if (_active){

			_active = false;

			_buttonBuy.SetActive (false);
			UISoundController.Instance.playScrollSound();

			// Chooses the MyAdAndPayTool.PayId entry: StarterPack1 uses 6, StarterPack2 uses 7,
			// and every other pack uses 0.
			int index = 0;
			if (_packType == eStoreId.StarterPack1) {
				index = 6;
			} else if (_packType == eStoreId.StarterPack2) {
				index = 7;
			}
			MyAdAndPayTool.Purchase(MyAdAndPayTool.PayId[index],
				str =>
					{
					// On success the product's stock is raised and buyCallback runs before the
					// PlayerPrefs flag is written, and the flag is written for any pack type.
					ProductIAP product = MyStore.Instance.FindProduct(_packType);
					product.stock++;
					buyCallback(true);
					PlayerPrefs.SetInt("StarterPack_tordero", 1);
					},
				str => {
					buyCallback (false);
				}
			);

		}
	}

	/// <summary>
	/// Handles a purchase result: a starter pack is granted and confirmed with a popup, coins are
	/// granted and the window closes at once, and a failure shows an error popup.
	/// </summary>
	private void buyCallback(bool p){
		if(p){
			_bought =  true;
			if (_isStarterPack)
			{
				Debug.Log("GiveStarterPack");
				PushiapManager.Instance.GiveStarterPack(_packType);
				// These are the two numbers formatted into the confirmation text: 1 and 1 for
				// StarterPack1, and 2 and 2 for any other starter pack.
				var monedas = 0;
				var bombas = 0;
				if (_packType == eStoreId.StarterPack1) 
				{
					monedas = 1;
					bombas = 1;

				} else  {
					monedas = 2;
					bombas = 2;
				}
				GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
					ePopUpType.Notification, 
					LanguageSettings.GetString("txtBuySucces"), 
					string.Format(LanguageSettings.GetString("txtBuyStarterConfirm"), monedas, bombas), ConfirmCallback);
			} else {
				// No popup here, so ConfirmCallback runs right away and reports _bought as true.
				MyStore.Instance.GiveCoins(_coins, eCurrency.coin1);
				ConfirmCallback(_bought);
			}
		} else {
			// Dismissing the error also goes to ConfirmCallback, so a failed purchase closes the
			// window too, with _bought still false.
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
				ePopUpType.Warning, 
				LanguageSettings.GetString("txtError"), 
				LanguageSettings.GetString("txtErrorDescription"), ConfirmCallback);
		}
	}

	/// <summary>
	/// Restores _active, reports to the caller once, then removes the popup.
	/// </summary>
	private void ConfirmCallback(bool p){
		_active = true;
		if (_callback != null){
			_callback(_bought);
			_callback = null;
		}
		GuiManager.Instance.DestroyGui(gameObject);
	}

	/// <summary>
	/// Does nothing while a purchase or video is pending, because _active is false then.
	/// </summary>
	public void Close(){
		if (_active){
			_active = false;
			UISoundController.Instance.playScrollSound();
			GuiManager.Instance.DestroyGui(gameObject);
			if (_callback != null){
				_callback(_bought);
				_callback = null;
			} 
		}
	}

	/// <summary>
	/// Unless opened from a button, records that a starter pack or a push offer was shown. Both
	/// starter pack IDs set _isStarterPack, and it is never cleared here.
	/// </summary>
	public void SetPack(eStoreId pack, Action<bool> callback, bool fromBtn = false){
		if (pack == eStoreId.StarterPack1 || pack == eStoreId.StarterPack2) {
			if (!fromBtn)
			{
				Configuration.Instance.Pushiap.SetStarterPackPushed();
			}
			_isStarterPack = true;
		}
		else {
			if (!fromBtn)
			{
				Configuration.Instance.Pushiap.SetPushIapShowed();
			}
		}
		_callback = callback;
		_packType = pack;
	}

	public void onAdRewardedClosed(bool value) 
	{
		// Only a reward started by WatchVideo is paid, and the flag is reset so a second call pays
		// nothing.
		if (_videoReward)
		{
			_videoReward = false;
			if (value)
			{
				MyStore.Instance.GiveCoins(_coins, eCurrency.coin1);

				GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
					ePopUpType.Notification, 
					LanguageSettings.GetString("txtPackRewarded"), 
					LanguageSettings.GetString("txtRewardedOK"), RewardedAdPopupCallback);
			} else {
				GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
					ePopUpType.Notification, 
					LanguageSettings.GetString("txtPackRewarded"), 
					LanguageSettings.GetString("txtRewardedError"), RewardedAdPopupCallback);
			}
		}
	}


	/// <summary>
	/// Closes when the reward was given or no further ad is available; otherwise shows Watch again
	/// so the player can retry.
	/// </summary>
	public void RewardedAdPopupCallback(bool value)
	{
		_active = true;
		if (value || !BxWrapper.Instance.IsRewardedAdAvailableToShow())
		{
			Close();
		} else {
			_buttonWatch.SetActive(true);
		}
	}

}
