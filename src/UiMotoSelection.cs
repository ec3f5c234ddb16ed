/*
 * Runs the bike-selection garage screen. It spawns one hidden model per bike in a fixed order and
 * builds a snap-scroll with one button per bike. Picking a bike through instantiateMoto sets
 * _selectedCarType and _MotoSelected, and every later display and purchase step reads these two
 * fields. A per-frame coroutine slides the chosen model on screen and sends the others off and
 * hides them. ShowBikeInfo refreshes the coins, stat bars, paint swatches and which buy, get, play
 * and video buttons show. Purchase callbacks write ownership to the configuration and redisplay,
 * and leaving the screen slides the bikes away, plays the exit animation and switches GUI.
 */
#region Usings
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using AlbeTix.Store;
using UnityEngine.UI.Extensions;
using Language;
using Language.Components;
#endregion
public class UiMotoSelection : MonoBehaviour 
{	
	#region Public Variables
    /// <summary>
    /// Shown only for the four bikes that can be unlocked by watching videos, and only when the
    /// unlock chain in IsActiveButtonBuyBikeBuyVideo allows it.
    /// </summary>
    public GameObject ButtonBuyBikeBuyVideo;
    /// <summary>
    /// Shows videos watched against videos required for the selected bike, for example "3/7".
    /// </summary>
    public Text watchVideoText;
	#endregion
	
	#region Private Variables	
	[SerializeField] HorizontalScrollSnap _hsp;
	public HorizontalScrollSnap Hsp { get { return _hsp; }}
	[SerializeField] GameObject _btnPlay;
	[SerializeField] GameObject _btnBack;
	[SerializeField] GameObject _btnBuy;
	[SerializeField] GameObject _btnBuyCash;
	[SerializeField] GameObject _btnStore;
	[SerializeField] GameObject _btnCharacter;
	[SerializeField] GameObject _btnGet;
    [SerializeField] StringLanguageSettings _txtGetBike;
	[SerializeField] Text _textCoins;
	[SerializeField] GameObject _btnPrefab;
	[SerializeField] LevelBar _levelSpeed;
	[SerializeField] LevelBar _levelHandling;
	[SerializeField] LevelBar _levelBrake;
	[SerializeField] LevelBar _levelNitro;
	
	/// <summary>
	/// Replaced in instantiateMotoList with one spawned copy per entry of bikes, in the same order,
	/// so index i refers to the same bike in both lists.
	/// </summary>
	[SerializeField] List<GameObject> _motoList = new List<GameObject>();
	[SerializeField] bool _canDrag;
	[SerializeField] UiMotoColors _uiMotoColors;
	/// <summary>
	/// Cleared by dragMoto and set again only through enableAutoRot.
	/// </summary>
	bool _autoRot = true;
	/// <summary>
	/// Divided by 100 and added to the yaw once per frame, so the default 50 turns the bike 0.5
	/// degrees each frame, whatever the frame time.
	/// </summary>
	[SerializeField] int _rotSpeed = 50;
	Color _color = Color.black;
	/// <summary>
	/// Index in bikes of the last viewed bike, found in createScroll and used by centerPage to open
	/// the scroll on that page.
	/// </summary>
	int startIndex;
	List<eBike> bikes = new List<eBike>();
	/// <summary>
	/// Largest max levels across all bikes. They only grow, and they give the stat bars a common
	/// scale so bikes can be compared.
	/// </summary>
	float _maxEngineLevel;
	float _maxBrakeLevel;
	float _maxNitroLevel;
	float _maxHandlingLevel;
	/// <summary>
	/// Set just before each store purchase and read in buyUpgradeCallback to know what was bought
	/// and at which level, so only one purchase can be in flight at a time.
	/// </summary>
	eAccesory _BuyedAccesory;
	int _nextBuyedAaccesoryIndex;
	DragMouseOrbit _dragMouseOrbit;
	GameObject _orbitTarget;
	eBike _selectedCarType;
	GameObject _MotoSelected;
	Vector3 _offScreenPosition = new Vector3(-7.0f, 0f, -2.5f);
	Vector3 _onScreenPosition = new Vector3(-0.5f,	0f, -2.5f);	
	Vector3 _onScreenRotation = new Vector3(0, 100, 0);	
	/// <summary>
	/// Vector3.zero means no drag has started; dragMoto and resetRotation rely on this.
	/// </summary>
	Vector3 _lastPosition = Vector3.zero;
	Camera cam;
	Animator _animator;

	float _aspect;
	bool _inTutorial;
	static Action<bool> asr;
	#endregion
	

	#region Unity Start
	void Start()
	{			
		// Any tutorial state other than finished counts as in tutorial, and the back button is
		// hidden for it.
		_inTutorial = (Configuration.Instance.GetTutorialState() != MenuTutorial.eTutorialState.finished);
		_btnBack.SetActive(!_inTutorial);
		
		
		// Must run before createScroll, which walks the bikes list filled here.
		instantiateMotoList();		
		RefreshTextCoins();
		// First guess only; iShowBikeInfo later sets this button from ownership of the selected
		// bike.
		_btnCharacter.SetActive(PlayerPrefs.GetInt("CharacterSelected",0) != 0);		
		_selectedCarType = Configuration.Instance.Bike.LastViewedBike;		
		_dragMouseOrbit = FindObjectOfType<DragMouseOrbit>();
		createScroll();		
		// Deferred by 0.01 s so centering runs on a later frame, after createScroll has added its
		// buttons.
		Invoke("centerPage", 0.01f);		
		// The template was cloned while still active, so the clones start active and only the
		// template is hidden.
		_btnPrefab.SetActive(false);
		StartCoroutine(iMoveBikes());
		

		cam = GameObject.Find("Camera").GetComponent<Camera>();
		_aspect = cam.aspect;
		// Raises the camera on screens narrower than 16:9. At aspect 1.33, move = |1.33 - 1.77| /
		// 2 = 0.22, so y becomes 1.52; at 1.77, y stays 1.3.
		float move = Mathf.Abs(_aspect - 1.77f) / 2;
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 1.3f + move, cam.transform.localPosition.z);
		_animator = GetComponent<Animator>();
        ShowDailyGift();
	}
		
	void Update()
	{				
		// Escape acts only when this GUI is the front one and the tutorial is finished.
		if(Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject) && !_inTutorial)
		{			
			goBack();		
		}


		if (_autoRot && _MotoSelected != null)
        {
			_MotoSelected.transform.eulerAngles = new Vector3(_MotoSelected.transform.eulerAngles.x, _MotoSelected.transform.eulerAngles.y + _rotSpeed/100f, _MotoSelected.transform.eulerAngles.z);
		}
		
	}	
	/// <summary>
	/// Runs every frame for the life of the screen. The selected bike eases toward the on-screen
	/// spot, covering 4 * deltaTime of the remaining distance (about 6.7% per frame at 60 fps).
	/// Every other active bike eases back off screen and is hidden once its x drops below -5,
	/// within 2 units of the off-screen x of -7.
	/// </summary>
	IEnumerator iMoveBikes()
	{
		while (true)
		{
			yield return null;
			foreach (GameObject m in _motoList)
			{
				if (m.activeSelf) {
					if (m == _MotoSelected) {
						m.transform.position = Vector3.Lerp(m.transform.position, _onScreenPosition, 4f * Time.deltaTime);
					}
					else
					{
						m.transform.position = Vector3.Lerp(m.transform.position, _offScreenPosition, 4f * Time.deltaTime);
						m.transform.eulerAngles = Vector3.Lerp(m.transform.eulerAngles, _onScreenRotation, 4f * Time.deltaTime);
						if (m.transform.position.x < _offScreenPosition.x + 2)
						{
							m.SetActive(false);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Started on leaving the screen. It eases every bike, active or not, toward x = -12 at half
	/// the speed of iMoveBikes, and it never ends on its own.
	/// </summary>
	IEnumerator iMoveBikesBack()
	{ 
		while (true)
		{ 
			yield return null;
			foreach (GameObject m in _motoList)
			{
				m.transform.position = Vector3.Lerp(m.transform.position, _offScreenPosition-new Vector3(5,0,0), 2f * Time.deltaTime);
				m.transform.eulerAngles = Vector3.Lerp(m.transform.eulerAngles, _onScreenRotation, 4f * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// The order of these adds sets both the scroll order and the indexes stored in _motoList and
	/// startIndex.
	/// </summary>
	void instantiateMotoList()
	{
		bikes.Add(eBike.Vespa);
		bikes.Add(eBike.YamahaXmax);
		bikes.Add(eBike.HusqvarnaNuda);
		bikes.Add(eBike.KawasakiVn900);
		bikes.Add(eBike.HondaXR650L);
		bikes.Add(eBike.HarleyChopper);
		bikes.Add(eBike.YamahaXv750);
		bikes.Add(eBike.DucatiM1200);
		bikes.Add(eBike.HondaVt750);
		bikes.Add(eBike.BmwR1200);
		bikes.Add(eBike.KTMDakar);
		bikes.Add(eBike.YamahaR1);
		bikes.Add(eBike.YamahaYZR);
		bikes.Add(eBike.DucatiPanigale1199);
		bikes.Add(eBike.LotusC01);
		bikes.Add(eBike.Confederate);
		
		
	
		
		
		
		_motoList = new List<GameObject>();
		cam = FindObjectOfType<Camera>();
		_aspect = cam.aspect;
		// Scales bikes with screen width. At aspect 1.77, scale = 0.77/5 + 1, which is about 1.154.
		float scale = (_aspect - 1) / 5+1;
		for(int i = 0; i < bikes.Count; i++)
		{
			// Each copy starts off screen, already turned to the on-screen rotation.
			var b = Instantiate(PrefabsList.Instance.getBike(bikes[i]), _offScreenPosition, Quaternion.Euler(_onScreenRotation));	
			// For bikes whose base paint (index 0) has not been bought, the stored color is reset
			// to the prefab default every time the screen opens.
			if (!MyStore.Instance.FindAccesory(bikes[i],eAccesory.Paint,0).IsBought())
				Configuration.Instance.Bike.SetCarColorRGB(bikes[i],b.GetComponent<CarAccesories>().DefaultColor);

			// Removes the AudioListener from each copy so these models add no listener to the
			// scene.
			Destroy(b.GetComponent<AudioListener>());
			b.transform.localScale = Vector3.one * scale;
			_motoList.Add(b);	
			b.SetActive(false);
			// Kinematic bodies are left alone by physics, so only the coroutines move the models.
			Rigidbody r = b.GetComponent<Rigidbody>();
			if (r != null) r.isKinematic = true;	
		}
	}

	/// <summary>
	/// Linear search by CarController type. The match is activated so that iMoveBikes starts moving
	/// it; null is returned when no copy matches.
	/// </summary>
	GameObject getMoto(eBike pType)
	{
		GameObject go = null;
		foreach (GameObject b in _motoList)
        {
			if (b.GetComponent<CarController>().getCarType() == pType)
            {
				go = b;
				go.SetActive(true);
				return go;
			}
		}	
		return go;	
	}
	#endregion
	

	#region Functions	
	/// <summary>
	/// Called from a scroll button. Each call parents a new empty object under the bike and uses it
	/// as the orbit target, destroying the previous one.
	/// </summary>
	public void instantiateMoto(eBike pMoto)
	{	
		_selectedCarType = pMoto;
		_MotoSelected = getMoto(pMoto);
		Configuration.Instance.Bike.LastViewedBike = _selectedCarType;

		// Only one orbit target exists at a time; the previous one is destroyed before the new one
		// is made.
		if (_orbitTarget) Destroy(_orbitTarget);
		// A new GameObject starts at the world origin, and assigning a parent keeps its world
		// position, so the orbit point stays at that spot relative to the bike and then moves with
		// it.
		GameObject temporalTarget = new GameObject();
		temporalTarget.transform.parent = _MotoSelected.transform;
		_dragMouseOrbit.setTarget(temporalTarget.transform);
		_orbitTarget = temporalTarget;

		ShowBikeInfo();		
	}

	public void RefreshTextCoins()
	{
        // "n0" prints the stock with group separators and no decimals, so 12345 shows as "12,345"
        // in an English culture.
        _textCoins.text = MyStore.Instance.FindCurrency(eCurrency.coin1).stock.ToString("n0");       
	}

    public void ShownTutorialCoins()
    {
        ShowBikeInfo();
    }
	
	void ShowBikeInfo()
	{
        Debug.Log("3333333333");
		RefreshTextCoins();
		StartCoroutine(iShowBikeInfo());	
	}

    /// <summary>
    /// Unlock chain for the four video bikes. The check switches on _selectedCarType. Each bike is
    /// available only when the bike before it in the chain is owned and neither it nor any later
    /// one is owned. For example, the third bike returns true only when the second is owned and the
    /// third and fourth are not. The first bike needs none of the four owned, and any other bike
    /// falls through to true.
    /// </summary>
    bool IsActiveButtonBuyBikeBuyVideo(eBike pType)
    {
        ProductCar HusqvarnaNuda = MyStore.Instance.FindCar(eBike.HusqvarnaNuda);
        ProductCar HarleyChopper = MyStore.Instance.FindCar(eBike.HarleyChopper);
        ProductCar BmwR1200 = MyStore.Instance.FindCar(eBike.BmwR1200);
        ProductCar DucatiPanigale1199 = MyStore.Instance.FindCar(eBike.DucatiPanigale1199);

        switch (_selectedCarType)
        {
            case eBike.HusqvarnaNuda:
                if (HusqvarnaNuda.stock > 0 || HarleyChopper.stock > 0 || BmwR1200.stock > 0 || DucatiPanigale1199.stock > 0) return false;
                break;
            case eBike.HarleyChopper:
                if (HusqvarnaNuda.stock <= 0) return false;
                if (BmwR1200.stock > 0 || DucatiPanigale1199.stock > 0 || HarleyChopper.stock > 0)
                {
                    return false;
                }
                break;
            case eBike.BmwR1200:
                if (HarleyChopper.stock <= 0) return false;
                if (DucatiPanigale1199.stock > 0 || BmwR1200.stock > 0) {
                    return false;
                }
                break;
            case eBike.DucatiPanigale1199:
                if (BmwR1200.stock <= 0) return false;
                if (DucatiPanigale1199.stock > 0) return false;
                break;
        }
        return true;
    }

	/// <summary>
	/// Waits one frame before building the display. The max levels are recomputed over all spawned
	/// bikes on every call.
	/// </summary>
	IEnumerator iShowBikeInfo()
	{
		yield return null;
		foreach (GameObject m in _motoList)
		{
			CarController cc = m.GetComponent<CarController>();
			if (cc.getMaxSpeedLevel() > _maxEngineLevel)
			{
				 _maxEngineLevel = cc.getMaxSpeedLevel();
			}
			if (cc.Handling.getMaxLevel() > _maxHandlingLevel)
			{
				 _maxHandlingLevel = cc.Handling.getMaxLevel();
			}
			if (cc.BreakSystem.getMaxLevel() > _maxBrakeLevel)
			{
				 _maxBrakeLevel = cc.BreakSystem.getMaxLevel();
			}
			if (cc.getNitro().getMaxLevel() > _maxNitroLevel)
			{
				 _maxNitroLevel = cc.getNitro().getMaxLevel();
			}
		}
		
		CarController moto = _MotoSelected.GetComponent<CarController>();
		
		// Each bar gets the bike's current level, its own max, its next level and the max over all
		// bikes.
		_levelSpeed.setLevel(moto.getSpeedLevel(), moto.getMaxSpeedLevel(), moto.getNextSpeedLevel(), _maxEngineLevel);
		_levelHandling.setLevel(moto.Handling.getLevel(), moto.Handling.getMaxLevel(), moto.Handling.getNextLevel(), _maxHandlingLevel);
		_levelBrake.setLevel(moto.BreakSystem.getLevel(), moto.BreakSystem.getMaxLevel(), moto.BreakSystem.getNextLevel(), _maxBrakeLevel);
		_levelNitro.setLevel(moto.getNitro().getLevel(), moto.getNitro().getMaxLevel(), moto.getNitro().getNextLevel(), _maxNitroLevel);
		
			
		ProductCar carTicket = MyStore.Instance.FindCar(_selectedCarType);
		
		// A bike counts as owned when its store stock is above zero.
		bool buyed = (carTicket.stock > 0);		
		
		// Play needs both ownership and a finished tutorial, so during the tutorial it stays
		// hidden even after a purchase.
		_btnPlay.SetActive(buyed && Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.finished);
		_btnCharacter.SetActive(buyed);

        ButtonBuyBikeBuyVideo.SetActive(false);
        // Defaults for bikes outside the video chain. For those bikes the label reads the first
        // chain bike's counter, but the button stays hidden.
        int totalNum = 4;
        string key = "HusqvarnaNuda_tordero";
        switch (_selectedCarType)
        {
            case eBike.HusqvarnaNuda:
                totalNum = 4;
                key = "HusqvarnaNuda_tordero";
                ButtonBuyBikeBuyVideo.SetActive(!buyed && IsActiveButtonBuyBikeBuyVideo(eBike.HusqvarnaNuda));
                break;
            case eBike.HarleyChopper:
                totalNum = 7;
                key = "HarleyChopper_tordero";
                ButtonBuyBikeBuyVideo.SetActive(!buyed && IsActiveButtonBuyBikeBuyVideo(eBike.HarleyChopper));
                break;
            case eBike.BmwR1200:
                totalNum = 12;
                key = "BmwR1200_tordero";
                ButtonBuyBikeBuyVideo.SetActive(!buyed && IsActiveButtonBuyBikeBuyVideo(eBike.BmwR1200));
                break;
            case eBike.DucatiPanigale1199:
                totalNum = 15;
                key = "DucatiPanigale1199_tordero";
                ButtonBuyBikeBuyVideo.SetActive(!buyed && IsActiveButtonBuyBikeBuyVideo(eBike.DucatiPanigale1199));
                break;
        }
        // Counters live in PlayerPrefs, so progress survives restarts.
        watchVideoText.text = PlayerPrefs.GetInt(key, 0) + "/" + totalNum;

		CarAccesories carAcc = _MotoSelected.GetComponent<CarAccesories>();		
		// Owned bikes show their saved color as the selected swatch; unowned ones show the prefab
		// default.
		if (buyed) 
		{			
			setButtonsColors(carAcc.PaintsColors, Configuration.Instance.Bike.GetCarColorRGB(moto.getCarType()));
		}else 
		{
			setButtonsColors(carAcc.PaintsColors, carAcc.DefaultColor);
		}
		// While any free-bike credits remain, the Get button replaces both buy buttons for unowned
		// bikes. Otherwise the price currency decides between the coin button and the in-app cash
		// button.
		bool freebike = (Configuration.Instance.Bike.GetFreeBikes() > 0);
		
		_btnBuy.SetActive(!buyed && !freebike && carTicket.Price.Currency == eCurrency.coin1);
		_btnBuyCash.SetActive(!buyed && !freebike && carTicket.Price.Currency == eCurrency.IapCash);
		_btnGet.SetActive(!buyed && freebike);
		_txtGetBike.SetAttribute(Configuration.Instance.Bike.GetFreeBikes());
		
		
		setUpgradeCoins(eAccesory.Speed, buyed);
		setUpgradeCoins(eAccesory.Brake, buyed);
		setUpgradeCoins(eAccesory.Handling, buyed);
		setUpgradeCoins(eAccesory.Nitro, buyed);
		
		UiMoto_UpgradesCoins upgradesCoins = GetComponent<UiMoto_UpgradesCoins>();		
		
		// Paint price is shown only for owned bikes; it is 0 otherwise.
		int paintcoins = 0;

		if (buyed)
			paintcoins = (MyStore.Instance.FindAccesory(_selectedCarType,eAccesory.Paint,0).Price.Quantity);
		upgradesCoins.SetCoins(paintcoins,eAccesory.Paint,buyed);
		
		// The price label follows whichever buy button is now active: a coin quantity, or the
		// store's localized price string.
		if (_btnBuy.activeSelf)
			upgradesCoins.SetBikeCoins(carTicket.Price.Quantity,buyed);
		else if(_btnBuyCash.activeSelf){
			eStoreId mId = carTicket.Price.StoreId;
			var product = MyStore.Instance.FindProduct(mId);			
			upgradesCoins.SetBikeCash(product.LocalizedPriceString,buyed);
		}		
		yield break;
	}
	
	/// <summary>
	/// Looks up the price of the next level, which is the current level + 1. Levels above 3 have no
	/// store item, so a maxed part shows 0; for example, current level 3 gives index 4 and 0 coins.
	/// </summary>
	void setUpgradeCoins(eAccesory acc, bool buyed)
	{
		int upgradeIndex = Configuration.Instance.Bike.GetAccesory(_selectedCarType, acc)+1;
		
		int coins;
		if (upgradeIndex <= 3) {
			coins = (MyStore.Instance.FindAccesory(_selectedCarType, acc, upgradeIndex).Price.Quantity);
		}else
			coins = 0;
		
		UiMoto_UpgradesCoins upgradesCoins = GetComponent<UiMoto_UpgradesCoins>();		
		upgradesCoins.SetCoins(coins,acc,buyed);
		
	}
		
	/// <summary>
	/// The spawned models are not children of this object, so they are destroyed by hand.
	/// </summary>
	void OnDestroy()
	{
		for(int i = 0; i < _motoList.Count; i++)
		{
			Destroy(_motoList[i]);
		}
	}

    #region Scroll
    /// <summary>
    /// Builds one button per bike in bikes order and records startIndex for the last viewed bike.
    /// sp keeps the previous bike's icon when no icon entry matches the current type.
    /// </summary>
    void createScroll()
    {
        Sprite sp = null;
        for (int i = 0; i < bikes.Count; i++)
        {
            var temporalBtn = Instantiate(_btnPrefab);
            eBike type = bikes[i];
            if (type == _selectedCarType)
            {
                startIndex = i;
            }
            foreach (var item in PrefabsList.Instance.GetBikeIcons())
            {
                if (item.type == type) {
                    sp = item.image;
                }
            }
            temporalBtn.GetComponent<ButtonMoto>().createButton(type.ToString(), type, this, i,sp);

            Hsp.AddChild(temporalBtn);
        }
    }

    void centerPage() {
        _hsp.centerPage(startIndex);
    }
    #endregion
	#endregion


	#region Buy
	/// <summary>
	/// Paint is always store item index 0. The color to apply is in _color, set beforehand by
	/// goBuyPaintButtons.
	/// </summary>
	void buyPaint()
	{
		_BuyedAccesory = eAccesory.Paint;
		MyStore.Instance.BuyAccesory(_selectedCarType, _BuyedAccesory, 0, buyUpgradeCallback);
	}

	void buyUpgrade(eAccesory pType)
	{
		_nextBuyedAaccesoryIndex = Configuration.Instance.Bike.GetAccesory(_selectedCarType, pType) + 1;
		Debug.Log("_selectedCarType "+_selectedCarType+ "pType"+ pType+" " +_nextBuyedAaccesoryIndex	);
		// At level 3 or above nothing is bought and no callback runs.
		if (_nextBuyedAaccesoryIndex <= 3) {
			_BuyedAccesory = pType;
			MyStore.Instance.BuyAccesory(_selectedCarType, pType, _nextBuyedAaccesoryIndex, buyUpgradeCallback);
		}		
	}

	/// <summary>
	/// On success with paint, the color in _color is saved and the swatches are told. The braceless
	/// else covers only the SetAccesory line, so only upgrades write a new level; both cases then
	/// reload upgrades and redisplay. On failure, a popup offers the store.
	/// </summary>
	void buyUpgradeCallback(bool p)
	{
		if (p)
		{
			
		UISoundController.Instance.playBuySound();
		
		if (_BuyedAccesory == eAccesory.Paint)
		{
			Configuration.Instance.Bike.SetCarColorRGB(_selectedCarType,new Color(_color.r, _color.g, _color.b ));
			_uiMotoColors.buyPaintAttend();
		}
		else
		
		Configuration.Instance.Bike.SetAccesory(_selectedCarType,_BuyedAccesory, _nextBuyedAaccesoryIndex);

		_MotoSelected.GetComponent<CarAccesories>().loadUpgrades();
		ShowBikeInfo();
		}
		else
		{
            var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
			uiPopUp.SetProperties(ePopUpType.Desition,LanguageSettings.GetString("txtInsufficientCoins"),LanguageSettings.GetString("txtNotEnought")+"\n"+LanguageSettings.GetString("txtGoStore"),NotEnoughtCallback);
		}
	}
    /// <summary>
    /// Only asks for confirmation; GetMotoConfirm does the unlock.
    /// </summary>
    public void goGetFreeBike()
    {
        UISoundController.Instance.playButtonSound();
        var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
        uiPopUp.SetProperties(ePopUpType.Desition, LanguageSettings.GetString("txtUnlock"), LanguageSettings.GetString("txtAreYouSure"), GetMotoConfirm);
        JPAnalyticsController.Instance.ButtonPress("goGetFreeBike" + _selectedCarType.ToString());
    }
    void GetMotoConfirm(bool confirm)
    {
        if (confirm)
        {
            MyStore.Instance.GiveCar(_selectedCarType);
			// Spends one free-bike credit after the bike is given.
			Configuration.Instance.Bike.SetFreeBikes(Configuration.Instance.Bike.GetFreeBikes() - 1);
			ShowBikeInfo();
        }
    }
	/// <summary>
	/// Runs once the video counter reaches its threshold: grants the bike and makes it the current
	/// bike.
	/// </summary>
	void WatchVideoByMoto(eBike type) {
		MyStore.Instance.GiveCar(type);
		Configuration.Instance.Bike.SetBike(type);
		ShowBikeInfo();
	}

	public void goBuyMoto()
	{
		ProductCar carTicket = MyStore.Instance.FindCar(_selectedCarType);
		bool enought = false;
		// Affordability is checked here in the price's own currency. When it falls short, no popup
		// asks to confirm, and the failure path of BuyMotoCallback runs directly with a null
		// transaction.
		enought = carTicket.Price.Quantity <= MyStore.Instance.FindCurrency(carTicket.Price.Currency).stock;
		if (enought)
		{
            UISoundController.Instance.playButtonSound();
            var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
			uiPopUp.SetProperties(ePopUpType.Desition, LanguageSettings.GetString("txtUnlock")+" "+carTicket.description, LanguageSettings.GetString("txtPrice")+" "+ carTicket.Price.Quantity.ToString("n0")+"\n"+LanguageSettings.GetString("txtAreYouSure"), BuyMotoConfirm);
		}else
		{
			BuyMotoCallback(null, false);
		}
		 JPAnalyticsController.Instance.ButtonPress("goBuyMoto"+_selectedCarType.ToString());
		 			
	}

	void BuyMotoConfirm(bool confirm)
	{
		if(confirm)
		{
			ProductCar carTicket = MyStore.Instance.FindCar(_selectedCarType);
			MyStore.Instance.BuyCar(_selectedCarType,carTicket.Price.Quantity,carTicket.Price.Currency, BuyMotoCallback);
		}
	}

	/// <summary>
	/// On success the bike becomes current, the coin animation starts at the buy button, and in
	/// tutorial the flow moves on to character selection. The bike is then painted with the
	/// selected swatch and given paint index 0, which ShowBikeInfo treats as a paid paint. The
	/// transaction is read only on this branch, for the spend event.
	/// </summary>
	void BuyMotoCallback(TransactionVirtual transaction, bool success)
	{
		if(success)
		{
			ProductCar carTicket = MyStore.Instance.FindCar(_selectedCarType);
			Configuration.Instance.Bike.SetBike(_selectedCarType);

			if (!_inTutorial)
			{
				// The coin amount is negated so the animation shows coins leaving.
				FindObjectOfType<UiCoinPool>().ShowCoins(-MyStore.Instance.FindCar(_selectedCarType).Price.Quantity, _btnBuy.gameObject.transform.position);
				_btnPlay.SetActive(Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.finished);
				_btnCharacter.SetActive(PlayerPrefs.GetInt("CharacterSelected",0) != 0);
			}
			else
			{
                FindObjectOfType<UiCoinPool>().ShowCoins(-MyStore.Instance.FindCar(_selectedCarType).Price.Quantity, _btnBuy.gameObject.transform.position);
				showGoCharacterSelection(true);
			}

			_btnBuy.SetActive(false);
				
			_color = _uiMotoColors.ButtonSelected.PaintColor;				
			Configuration.Instance.Bike.SetCarColorRGB(_selectedCarType,new Color(_color.r, _color.g, _color.b ));			
			_BuyedAccesory = eAccesory.Paint;
			MyStore.Instance.GiveAccesory(_selectedCarType, _BuyedAccesory, 0);
			_uiMotoColors.buyPaintAttend();
			ShowBikeInfo();

            FirebaseManager.Instance.Analytics.SendEvent("spend_virtual_currency", "item_name", _selectedCarType.ToString(),
                                    "virtual_currency_name", "coin1",
                                    "value", (int)transaction.price);
		}else
		{
            var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
			uiPopUp.SetProperties(ePopUpType.Desition, LanguageSettings.GetString("txtInsufficientCoins"), LanguageSettings.GetString("txtNotEnought")+"\n"+LanguageSettings.GetString("txtGoStore"), NotEnoughtCallback);
		}
	}
	void NotEnoughtCallback(bool p)
	{
		if(p)
		{
			goStore();
		}
	}

	/// <summary>
	/// The cash button is hidden while the purchase runs; buyCallback shows it again on failure.
	/// </summary>
	public void goBuyMotoCash()
	{
		if(Configuration.Instance.GetInternetConnectionAvailable())
		{
			ProductCar carTicket = MyStore.Instance.FindCar(_selectedCarType);
			eStoreId mId = carTicket.Price.StoreId;		
			_btnBuyCash.SetActive(false);
			MyStore.Instance.BuyIAPProduct(mId, buyCallback);
		}
		else
		{
            var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
			uiPopUp.SetProperties(ePopUpType.Warning, LanguageSettings.GetString("txtNoInternetTitle"), LanguageSettings.GetString("txtConectionLost"),(bool a)=>{});
		}
	}
	/// <summary>
	/// Follows the same steps as the success path of BuyMotoCallback. Here the store reports only a
	/// bool, so this method grants the car itself and then shows a success notice.
	/// </summary>
	void buyCallback(bool p)
	{
		if(p)
		{
			ProductCar carTicket = MyStore.Instance.FindCar(_selectedCarType);
			MyStore.Instance.GiveCar(_selectedCarType);
			Configuration.Instance.Bike.SetBike(_selectedCarType);

			if (!_inTutorial)
			{
				_btnPlay.SetActive(Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.finished);
				_btnCharacter.SetActive(PlayerPrefs.GetInt("CharacterSelected",0) != 0);
			}
			else
			{
				showGoCharacterSelection(true);
			}
		
			_btnBuy.SetActive(false);
				
			_color = _uiMotoColors.ButtonSelected.PaintColor;				
			Configuration.Instance.Bike.SetCarColorRGB(_selectedCarType,new Color(_color.r, _color.g, _color.b ));			
			_BuyedAccesory = eAccesory.Paint;
			MyStore.Instance.GiveAccesory(_selectedCarType, _BuyedAccesory, 0);
			_uiMotoColors.buyPaintAttend();
			ShowBikeInfo();

			var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
			uiPopUp.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtBuySucces"),LanguageSettings.GetString("txtBuyDescription"),null);
		}else
		{
			_btnBuyCash.SetActive(true);
            var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
			uiPopUp.SetProperties(ePopUpType.Warning, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtErrorDescription"),null);
		}
	}
	#endregion
	
	#region Buttons
	public void goDragMoto(bool pValue)
	{
		_canDrag = pValue;
	}

	/// <summary>
	/// The first event only records the press position. Each later event turns the bike by half a
	/// degree per pixel of horizontal movement, against the drag: moving 40 px right turns it -20
	/// degrees.
	/// </summary>
	public void dragMoto(BaseEventData pValue)
	{
		_autoRot = false;
		if (_lastPosition == Vector3.zero){
			var e = (PointerEventData)pValue;
			_lastPosition = e.pressPosition;
		}else{
			var e = (PointerEventData)pValue;
			float rotValue = _MotoSelected.transform.eulerAngles.y + (_lastPosition.x - e.position.x) * 0.5f;		
		 	_MotoSelected.transform.eulerAngles = new Vector3(_MotoSelected.transform.eulerAngles.x,rotValue, _MotoSelected.transform.eulerAngles.z);
			_lastPosition = e.position;
		}
	}
	public void enableAutoRot(bool rot)
	{
		_autoRot = rot;
	}
    public void goStore()
    {
        UISoundController.Instance.playButtonSound();
        StartCoroutine(iMoveBikesBack());
        GuiManager.Instance.LastGui = ("UiMotoSelection");
        GarageBackground gb = FindObjectOfType<GarageBackground>();

        if (gb)
        {
            gb.moveLeft();
        }       
        StartCoroutine(animAndChangeGui("UiStore"));
        JPAnalyticsController.Instance.ButtonPress("goStore");
    }

	/// <summary>
	/// Must run when a drag ends; otherwise the next drag measures from the last point of the old
	/// one and the bike jumps.
	/// </summary>
	public void resetRotation()
	{
		_lastPosition = Vector3.zero;
	}

	public void changeColor(float pValue)
	{
	}

	public void changeColor(Color pColor)
	{
		CarAccesories carAcc = _MotoSelected.GetComponent<CarAccesories>();
		carAcc.SetCarColor(pColor);
	}

	public void setButtonsColors(List<Color> pColors, Color pColorSelected)
	{		
	
		_uiMotoColors.setColorButtons(pColors);
		_uiMotoColors.selectButton(pColorSelected);
	}

	/// <summary>
	/// Plays the exit animation and waits half of the length reported for layer 0's current state,
	/// counted down with deltaTime, before switching GUI.
	/// </summary>
	IEnumerator animAndChangeGui(string _targetGui){
		
		_animator.Play("exit");
		
		float _time  = _animator.GetCurrentAnimatorStateInfo(0).length /2;
		while (_time > 0)
		{
			_time -= Time.deltaTime;
			yield return null;
		}
		GuiManager.Instance.ChangeGui(_targetGui);
	}

	/// <summary>
	/// Goes back to the play screen, with the background moving left as the bikes leave.
	/// </summary>
	public void goBack()
	{
		UISoundController.Instance.playButtonSound();
		GarageBackground gb = FindObjectOfType<GarageBackground>();
		if (gb)
		{
			gb.moveLeft();
		}
		StartCoroutine(iMoveBikesBack());
		StartCoroutine(animAndChangeGui("UiPlay"));
		 JPAnalyticsController.Instance.ButtonPress("goBack");
	}

	/// <summary>
	/// During the tutorial, next leads to character selection instead of play.
	/// </summary>
	public void goNext()
	{
		if(Configuration.Instance.GetTutorialState() != MenuTutorial.eTutorialState.finished)
		{
			goCharacter();
		}else
		{
			goPlay();
		}
	}

    public void goCharacter()
    {
		UISoundController.Instance.playButtonSound();
        GarageBackground gb = FindObjectOfType<GarageBackground>();
        if (gb)
        {
            gb.moveRight();
        }
        // The selected bike is saved as the current bike before leaving.
        Configuration.Instance.Bike.SetBike(_selectedCarType);
        StartCoroutine(iMoveBikesBack());
        StartCoroutine(animAndChangeGui("UiCharacterSelection"));
        JPAnalyticsController.Instance.ButtonPress("goNext");
    }

    /// <summary>
    /// Grants 1000 coins only when the video callback fires, then refreshes the label.
    /// </summary>
    public void ClickVideoBtn()
    {
        MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd01, () => {
            MyStore.Instance.GiveCoins(1000, eCurrency.coin1);
            RefreshTextCoins();
        }, null);
    }

	/// <summary>
	/// Moves the background right twice and opens the mode-selection GUI named by the
	/// configuration.
	/// </summary>
	public void goPlay()
	{
		UISoundController.Instance.playButtonSound();
		GarageBackground gb = FindObjectOfType<GarageBackground>();
		if (gb)
		{
			gb.moveRight();
			gb.moveRight();
		}
		StartCoroutine(iMoveBikesBack());
		Configuration.Instance.Bike.SetBike(_selectedCarType);
		StartCoroutine(animAndChangeGui(Configuration.Instance.GetUiModeSelectionName()));
		 JPAnalyticsController.Instance.ButtonPress("goNext");
	}

	public void goBuyUpgradeSpeed()
	{
		buyUpgrade(eAccesory.Speed);
		JPAnalyticsController.Instance.ButtonPress("goBuyUpgradeSpeed");
	}

	public void goBuyUpgradeHandling()
	{
		buyUpgrade(eAccesory.Handling);
		JPAnalyticsController.Instance.ButtonPress("goBuyUpgradeHandling");
	}

	public void goBuyUpgradeBrake()
	{
		buyUpgrade(eAccesory.Brake);
		JPAnalyticsController.Instance.ButtonPress("goBuyUpgradeBrake");
	}

	public void goBuyUpgradeNitro()
	{
		buyUpgrade(eAccesory.Nitro);
		JPAnalyticsController.Instance.ButtonPress("goBuyUpgradeNitro");
	}

	/// <summary>
	/// Stores the chosen color for buyUpgradeCallback, which saves it once the paint purchase
	/// succeeds.
	/// </summary>
	public void goBuyPaintButtons(Color pColor)
	{
		_color = pColor;
		buyPaint();
		JPAnalyticsController.Instance.ButtonPress("goBuyPaintButtons");
	}
	
	public void PressButton(string pString)
	{
	}

	#endregion

	#region Tutorial state 

	/// <summary>
	/// Can be called before Start; the coroutine polls each frame until Start has assigned
	/// _animator.
	/// </summary>
	public void setInTutorial()
	{		
		StartCoroutine(setInTutorialDelay());		
	}

	IEnumerator setInTutorialDelay()
	{
		while (!_animator) 
		{
			yield return null;
		}

		_animator.SetTrigger("BuyAnimation");
		_inTutorial = true;		
		_btnPlay.SetActive(false);
		_btnBack.SetActive(false);
		_btnStore.SetActive(false);
		_animator.enabled = true;
		// YES it is intentional this false, is true when the character gui appears
		_btnCharacter.SetActive(false);

		yield break;
	}


	/// <summary>
	/// Moves the tutorial to the character-selection step and leaves the character button as the
	/// only way forward.
	/// </summary>
	void showGoCharacterSelection(bool pValue)
	{		
		Configuration.Instance.SetTutorialState(MenuTutorial.eTutorialState.eCharacterSelection);
		_animator.SetTrigger("CharacterSelection");
		var uiPopUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();									
		uiPopUp.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtTutorialTitle"), LanguageSettings.GetString("txtTutorialBuyCharacter"),acceptBuyCharacter);
        // YES it is intentional this true, is false when the bike buy
		_btnCharacter.SetActive(true);
		_btnPlay.SetActive(false);
		_btnBack.SetActive(false);
	}

	void acceptBuyCharacter(bool pValue)
	{		
		_btnCharacter.SetActive(true);
		_btnPlay.SetActive(false);
		_btnBack.SetActive(false);
	}

    /// <summary>
    /// With no stored time (DateTime.MinValue), the gift shows only if a game was played this
    /// session. Otherwise it shows once the stored time has passed, or when the app was opened from
    /// the daily-gift notification. That notification is checked once per run through
    /// OpenFromNotificationShowed. An unfinished tutorial suppresses the gift in every case.
    /// </summary>
    void ShowDailyGift()
    {
        var dailyGiftshow = false;
        var lastTime = DailyGiftManager.Instance.GetTime();

        if (lastTime == DateTime.MinValue)
        {
            if (Configuration.Instance.GameMode.GamesPlayedSession > 0)
            {
                dailyGiftshow = true;
            }
        }
        else
        {
            if (lastTime < DateTime.Now)
            {
                dailyGiftshow = true;
            }

            if(!Configuration.Instance.OpenFromNotificationShowed)
            {
                Configuration.Instance.OpenFromNotificationShowed = true;
                var msg = NotificationsAdapter.GetInstance().GameOpenedFromNotification();
                if(msg == "NotificationDailyGift")
                {
                    FirebaseManager.Instance.Analytics.SendEvent("OpenFromNotification", "NotificationId", msg);
                    dailyGiftshow = true;
                }
            }
        }

        if (Configuration.Instance.GetTutorialState() != MenuTutorial.eTutorialState.finished)
        {
            dailyGiftshow = false;
        }

        if (dailyGiftshow)
        {
            GuiManager.Instance.AddGui("UiDailyGift");
        }
    }
    /// <summary>
    /// Each completed video raises the selected bike's saved counter by one. Reaching the threshold
    /// (4, 7, 12 or 15) grants the bike, and the counter keeps rising after that. Other bikes fall
    /// through the switch unchanged.
    /// </summary>
    public void ClickBuyBikeByVideo()
    {
        MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd06, () => {
            int num = 0;
            switch (_selectedCarType)
            {
                case eBike.HusqvarnaNuda:
                    num = PlayerPrefs.GetInt("HusqvarnaNuda_tordero", 0);
                    num += 1;
                    PlayerPrefs.SetInt("HusqvarnaNuda_tordero", num);
                    if (num >= 4)
                    {
                        WatchVideoByMoto(eBike.HusqvarnaNuda);
                    }
                    watchVideoText.text = num + "/" + 4;
                    break;
                case eBike.HarleyChopper:
                    num = PlayerPrefs.GetInt("HarleyChopper_tordero", 0);
                    num += 1;
                    PlayerPrefs.SetInt("HarleyChopper_tordero", num);
                    if (num >= 7)
                    {
                        WatchVideoByMoto(eBike.HarleyChopper);
                    }
                    watchVideoText.text = num + "/" + 7;
                    break;
                case eBike.BmwR1200:
                    num = PlayerPrefs.GetInt("BmwR1200_tordero", 0);
                    num += 1;
                    PlayerPrefs.SetInt("BmwR1200_tordero", num);
                    if (num >= 12)
                    {
                        WatchVideoByMoto(eBike.BmwR1200);
                    }
                    watchVideoText.text = num + "/" + 12;
                    break;
                case eBike.DucatiPanigale1199:
                    num = PlayerPrefs.GetInt("DucatiPanigale1199_tordero", 0);
                    num += 1;
                    PlayerPrefs.SetInt("DucatiPanigale1199_tordero", num);
                    if (num >= 15)
                    {
                        WatchVideoByMoto(eBike.DucatiPanigale1199);
                    }
                    watchVideoText.text = num + "/" + 15;
                    break;
            }
        }, null);
    }
    #endregion
}
